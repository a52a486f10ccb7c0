using System.Collections.Generic;
using PriviMex.Views;
using Xamarin.Forms;

namespace PriviMex.Views.HomePage
{
    /// <summary>
    /// Grid of the home springboard buttons: three per row in portrait, six per row in landscape.
    /// Its height follows the number of rows, so the views placed under it can read Height.
    /// </summary>
    public class HomePageGrid : Grid
    {
        private const int PortraitColumns = 3;
        private const int LandscapeColumns = 6;
        private const double RowHeight = 110;
        private const double GridSpacing = 2;

        public HomePageGrid()
        {
            RowSpacing = GridSpacing;
            ColumnSpacing = GridSpacing;
            Padding = new Thickness(GridSpacing);
            BackgroundColor = Color.Transparent;
        }

        public void Clear()
        {
            Children.Clear();
            RowDefinitions.Clear();
            ColumnDefinitions.Clear();
        }

        public void SetContent(List<SpringboardButton> buttons, EOrientationValue orientation)
        {
            var columns = orientation == EOrientationValue.Portrait ? PortraitColumns : LandscapeColumns;
            var rows = (buttons.Count + columns - 1) / columns;

            for (var c = 0; c < columns; c++)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }

            for (var r = 0; r < rows; r++)
            {
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(RowHeight, GridUnitType.Absolute) });
            }

            for (var i = 0; i < buttons.Count; i++)
            {
                Children.Add(buttons[i], i % columns, i / columns);
            }

            HeightRequest = rows * RowHeight + (rows + 1) * GridSpacing;
        }
    }
}
