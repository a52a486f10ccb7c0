/*
 * Shows a comment as an image beside a text label in a single row. The split between the two
 * columns depends first on the orientation passed in. After construction it depends on whether the
 * image is visible.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace PriviMex.Views.SheetComponents.SheetElements
{
    public class CommentArea : Grid
    {
        public CachedImage Image;
        public MagicLabel Text;

        public CommentArea(EOrientationValue newOrientation)
        {
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.VerticalOptions = LayoutOptions.FillAndExpand;
            this.Padding = new Thickness(3, 3);

            var row1 = new RowDefinition { Height = new GridLength(1, GridUnitType.Star) };
            this.RowDefinitions.Add(row1);

            // Portrait gives the image 0.3 against 0.7 for the text. Any other orientation gives
            // 0.2 against 0.8.
            var imageColumn = new ColumnDefinition { Width = new GridLength(newOrientation == EOrientationValue.Portrait? 0.3 : 0.2, GridUnitType.Star) };
            var textColumn = new ColumnDefinition { Width = new GridLength(newOrientation == EOrientationValue.Portrait ? 0.7 : 0.8, GridUnitType.Star) };
            this.ColumnDefinitions.Add(imageColumn);
            this.ColumnDefinitions.Add(textColumn);

            Image = new CachedImage();
            Text = new MagicLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000")
            };

            this.Children.Add(Image, 0, 0);
            this.Children.Add(Text, 1, 0);

            // Once IsVisible changes, the split follows visibility instead of orientation. Hidden
            // gives 0 and 1, and visible gives 0.4 and 0.6 in either orientation. Showing the
            // image again therefore does not bring back the orientation-based widths.
            this.Image.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == IsVisibleProperty.PropertyName)
                {
                    if (!this.Image.IsVisible)
                    {
                        imageColumn.Width = new GridLength(0, GridUnitType.Star);
                        textColumn.Width = new GridLength(1, GridUnitType.Star);
                    }
                    else
                    {
                        imageColumn.Width = new GridLength(0.4, GridUnitType.Star);
                        textColumn.Width = new GridLength(0.6, GridUnitType.Star);
                    }
                }
            };
        }
    }
}
