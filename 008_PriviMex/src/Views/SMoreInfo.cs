using Xamarin.Forms;

namespace PriviMex.Views
{
    /// <summary>
    /// A card line that leads to more: the text on the left and an arrow on the right; the card
    /// holding it takes the tap.
    /// </summary>
    public class SMoreInfo : ContentView
    {
        public SMoreInfo(string text)
        {
            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            grid.Children.Add(new Label
            {
                Text = text,
                TextColor = Color.FromHex("#004E90"),
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            }, 0, 0);
            grid.Children.Add(new Label
            {
                Text = "›",
                TextColor = Color.FromHex("#004E90"),
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
            }, 1, 0);

            Content = grid;
        }
    }
}
