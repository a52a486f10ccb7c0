/*
 * Builds a list cell row: an image in a fixed 48-wide column beside a column of two labels. The
 * first label shows the title text in #004E90, and the second shows the detail text in black.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace PriviMex.Views
{
    public class SViewCell : ViewCell
    {
        public SViewCell(FileImageSource imageSource, string label, string detail)
        {
            // With AspectFit and a height of 48 inside a 48-wide column, the image fits within a
            // 48 by 48 box without cropping.
            var image = new CachedImage
            {
                HeightRequest = 48,
                Source = imageSource,
                Aspect = Aspect.AspectFit
            };
            // Thickness(4, 0) means 4 on the left and right and none on top and bottom. With a row
            // height of 60 and the 48-high image centered, about 6 is left above and below it.
            var stack = new StackLayout
            {
                HeightRequest = 60,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(4, 0),
                Spacing = 10,
                Children =
                {
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        WidthRequest = 48,
                        Children = { image },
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
                                // The text column takes the width left over after the 48-wide
                                // image column, the 10 of spacing and the 4 side margins.
                                Text = label,
                                TextColor = Color.FromHex("#004E90")
                            },
                            new Label
                            {
                                TextColor = Color.FromHex("#000000"),
                                Text = detail,
                            },
                        },
                    },
                },
            };
            View = stack;
        }
    }
}
