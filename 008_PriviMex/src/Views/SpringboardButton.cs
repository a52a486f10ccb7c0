/*
 * Card-style launcher tile for a BookItem, showing its icon, its name below it and a notification
 * badge near the top right of the icon. Build creates the three child views once, fills them
 * through SetProperties and arranges them in a RelativeLayout whose constraints read the image's
 * current position and size. The constructor subscribes to the book's PropertyChanged. When
 * HasNotification changes, it reapplies all the properties on the main thread because they update
 * UI elements. The subscribing lambda captures this button, so the book holds a reference to it
 * for as long as the subscription exists.
 */
using FFImageLoading.Forms;
using System.ComponentModel;
using PriviMex.Views.Item;
using Xamarin.Forms;

namespace PriviMex.Views
{
	public class SpringboardButton : CardView
    {
        private CachedImage springboardButtonImage;
        private Label springboardButtonLabel;
        private NotificationCircle notificationCircle;

        /// <summary>
        /// Build must run before the subscription so that the fields SetProperties uses already
        /// exist when the first notification arrives.
        /// </summary>
        public SpringboardButton(BookItem book)
        {
            Build(book);
            book.PropertyChanged += (object sender, PropertyChangedEventArgs args) =>
            {
                if (args.PropertyName == nameof(BookItem.HasNotification))
                {
                    // Only HasNotification triggers a refresh, so a change to IconSource, Name or
                    // NotificationCount alone is not shown until HasNotification changes too.
                    var bookItem = sender as BookItem;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SetProperties(bookItem);
                    });
                }
            };
        }

        private void SetProperties(BookItem book)
        {
            springboardButtonImage.Source = book.IconSource;
            springboardButtonLabel.Text = book.Name;
            notificationCircle.IsVisible = book.HasNotification;
            // The badge falls back to "1" when NotificationCount is 0 or less: with
            // HasNotification true, a count of 0 shows 1 and a count of 3 shows 3.
            notificationCircle.Label = book.NotificationCount > 0 ? book.NotificationCount.ToString() : "1";
        }

        private void Build(BookItem book)
        {
            Margin = new Thickness(0, 0);
            Padding = new Thickness(4, 4);
            HeightRequest = 100;

            springboardButtonImage = new CachedImage()
            {
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 56,
                Aspect = global::Xamarin.Forms.Aspect.AspectFit,
                DownsampleToViewSize = true
            };

            springboardButtonLabel = new Label()
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000"),
            };

            // The initial "1" is overwritten by the SetProperties call right after.
            notificationCircle = new NotificationCircle("1");

            SetProperties(book);

            var relativeLayout = new RelativeLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            // The image spans the layout's full width at x 0 and y 4; AspectFit keeps the icon
            // inside its 56-unit height request.
            relativeLayout.Children.Add(springboardButtonImage,
                                           Constraint.RelativeToParent((RelativeLayout parent) =>
                                           {
                                               return 0;
                                           }),
                                           Constraint.RelativeToParent((RelativeLayout parent) =>
                                           {
                                               return 4;
                                           }),
                                           Constraint.RelativeToParent((RelativeLayout parent) =>
                                           {
                                               return parent.Width;
                                           }));

            // The label's y is the image's measured height plus 12 and does not include the
            // image's Y offset of 4. With a 56-high image the label starts at 68 while the image
            // ends at 60, which leaves an 8-unit gap.
            relativeLayout.Children.Add(springboardButtonLabel,
                                        Constraint.RelativeToParent((RelativeLayout parent) =>
                                        {
                                            return 0;
                                        }),
                                        Constraint.RelativeToView(springboardButtonImage, (parent, sibling) =>
                                        {
                                            return sibling.Height + 12;
                                        }),
                                        Constraint.RelativeToParent((RelativeLayout parent) =>
                                        {
                                            return parent.Width;
                                        }));

            // The badge's x is the image's X plus two thirds of its 56 height request, about 37.3
            // units, and its y matches the top of the image. Its width and height are the parent's
            // dimensions minus the circle's WidthRequest.
            relativeLayout.Children.Add(notificationCircle,
                                        Constraint.RelativeToParent((RelativeLayout parent) =>
                                        {
                                            return
                                                    springboardButtonImage.X + springboardButtonImage.HeightRequest / 1.5;
                                        }),
                                        Constraint.RelativeToParent((RelativeLayout parent) =>
                                        {
                                            return springboardButtonImage.Y;
                                        }),
                                        Constraint.RelativeToParent((RelativeLayout parent) =>
                                        {
                                            return parent.Width - notificationCircle.WidthRequest;
                                        }),
                                        Constraint.RelativeToParent((RelativeLayout parent) =>
                                        {
                                            return parent.Height - notificationCircle.WidthRequest;
                                        })
                                        );

            Content = relativeLayout;
        }
    }
}
