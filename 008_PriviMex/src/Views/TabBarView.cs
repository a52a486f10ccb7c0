/*
 * Builds a coloured header bar split into three equal columns: a back arrow image on the left, a
 * centred title and a bold continue label on the right. The three parts are exposed as properties,
 * and the view itself attaches no tap handling to them. Sizes depend on the device idiom: phones
 * get smaller padding, height and fonts than any other idiom.
 */
using PriviMex.Services;
using Xamarin.Forms;

namespace PriviMex.Views
{
    public class TabBarView : Grid
    {
        /*  properties */
        public Xamarin.Forms.Label Continue { get; set; }

        public Xamarin.Forms.Image Back { get; set; }

        public Label TabBarTitle { get; set; }

        /*  constructor */
        public TabBarView(string titleText, string continueText)
        {
            // Phones get 12 units of side padding and a height of 50; every other idiom gets 18
            // and 100.
            Padding = Device.Idiom == TargetIdiom.Phone ? new Thickness(12, 0) : new Thickness(18, 0);
            HorizontalOptions = LayoutOptions.FillAndExpand;
            HeightRequest = Device.Idiom == TargetIdiom.Phone ? 50 : 100;
            BackgroundColor = Color.FromHex("#004E90");

            // The same star-width definition is added three times, giving three columns of equal
            // width.
            var columnDefinition = new ColumnDefinition { Width = GridLength.Star };

            /*  setup */
            ColumnDefinitions.Add(columnDefinition);
            ColumnDefinitions.Add(columnDefinition);
            ColumnDefinitions.Add(columnDefinition);

            /*  #layout */
            var btnContinue = new Label()
            {
                BackgroundColor = Color.FromHex("#004E90"),
                HeightRequest = Device.Idiom == TargetIdiom.Phone ? 50 : 100,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Text = continueText,
                FontAttributes = Xamarin.Forms.FontAttributes.Bold,
                FontSize = Device.Idiom == TargetIdiom.Phone ? Device.GetNamedSize(Xamarin.Forms.NamedSize.Default, typeof(Xamarin.Forms.Label)) : Device.GetNamedSize(Xamarin.Forms.NamedSize.Large, typeof(Xamarin.Forms.Label))
            };

            Continue = btnContinue;

            var btnBack = new Xamarin.Forms.Image()
            {
                BackgroundColor = Color.FromHex("#004E90"),
                HeightRequest = Device.Idiom == TargetIdiom.Phone ? 50 : 100,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Rotation = 180,
                Source = MediaService.ResolveOSImagePath("ic_arrow_right_toolbar.png"),
            };

            Back = btnBack;

            TabBarTitle = new Label()
            {
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Text = titleText,
                FontSize = Device.Idiom == TargetIdiom.Phone ? Device.GetNamedSize(Xamarin.Forms.NamedSize.Title, typeof(Xamarin.Forms.Label)) : Device.GetNamedSize(Xamarin.Forms.NamedSize.Large, typeof(Xamarin.Forms.Label))
            };

            // The arguments are column, then row: back goes in column 0, title in column 1 and
            // continue in column 2, all in row 0.
            Children.Add(Back, 0, 0);
            Children.Add(TabBarTitle, 1, 0);
            Children.Add(Continue, 2, 0);
            /*  #end */
        }
    }
}
