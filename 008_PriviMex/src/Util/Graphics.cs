/*
 * Provides a separator factory. Each MakeLine call returns a new half-unit-high LightGrey BoxView
 * that stretches horizontally with a 5-unit side margin.
 */
using Xamarin.Forms;

namespace PriviMex.Util
{
    public static class Graphics
    {
        public static BoxView MakeLine()
        {
            BoxView bwLine = new BoxView
            {
                HeightRequest = 0.5,
                BackgroundColor = Color.FromHex(Colors.LightGrey),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(5, 0)
            };
            return bwLine;
        }
    }
}
