/*
 * Table cell that shows an icon, a blue title with a detail line under it, and a Switch supplied
 * by the caller on the right. The detail text lives in a two-way bindable property so it can be
 * data-bound. A PropertyChanged subscription made in the constructor copies each new Detail value
 * into the private label. The switch is placed as given, so its state and events stay with the
 * caller.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace PriviMex.Views
{
    public class SSwitchViewCell : ViewCell
    {
        public const string DetailPropertyName = "Detail";

        public static readonly BindableProperty DetailProperty = BindableProperty.Create(
            propertyName: DetailPropertyName,
            returnType: typeof(string),
            declaringType: typeof(SSwitchViewCell),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: HandleDetailChanged);

        private Label _detailLabel;

        /// <summary>
        /// Runs after the property already holds newValue. Setting the same value again is treated
        /// as no change by BindableObject, so this does not loop.
        /// </summary>
        private static void HandleDetailChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SSwitchViewCell)bindable).Detail = newValue.ToString();
        }

        public string Detail
        {
            get { return (string)GetValue(DetailProperty); }
            set { SetValue(DetailProperty, value); }
        }

        public SSwitchViewCell(FileImageSource imageSource, string label, string detail, Switch switchView)
        {
            var image = new CachedImage()
            {
                Source = imageSource,
                HeightRequest = 48,
                Aspect = Aspect.AspectFit
            };

            _detailLabel = new Label() { TextColor = Color.FromHex("#000000") };

            // Detail is set before the PropertyChanged subscription below exists, so the label
            // text is copied by hand here.
            Detail = detail;
            _detailLabel.Text = Detail;

            var stackLayout1 = new StackLayout
            {
                HeightRequest = 60,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(4, 0),
                Spacing = 10,
                Children =
                {
                    new StackLayout
                    {
                        // The fixed 48-unit column matches the image's height request of 48, which
                        // keeps the icons aligned across cells.
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        WidthRequest = 48,
                        Children =
                        {
                            image
                        }
                    },
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Center,
                        Spacing = 5,
                        Children =
                        {
                             new Label
                             {
                                 Text = label,
                                 TextColor = Color.FromHex("#004E90")
                             },
                             _detailLabel
                        }
                    },
                     switchView
                }
                
            };

            View = stackLayout1;

            // Later Detail changes, including those coming from bindings, reach the label only
            // through this handler.
            PropertyChanged += (object s, System.ComponentModel.PropertyChangedEventArgs e) =>
            {
                if (e.PropertyName == DetailProperty.PropertyName) {
                    _detailLabel.Text = Detail;
                }
            }; 
        }
    }
}
