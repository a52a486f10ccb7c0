/*
 * Builds the tile for one sheet in a grid of sheets: a single-cell grid that stacks the sheet icon
 * under small labels for the item name, the repetition count and the mistake count. The tile width
 * is App.DisplayScreenWidth divided by NumberOfColoums, so that property and
 * CurrentOrientationValue must be set on the instance before CreateSheetItemGrid is called. The
 * method returns a new SheetItemGrid and does not fill the instance it is called on.
 */
using PriviMex.Util;
using Xamarin.Forms;

namespace PriviMex.Views
{
    public class SheetItemGrid : Grid
    {
        public EOrientationValue CurrentOrientationValue { get; set; }
        public double NumberOfColoums { get; set; }

        public SheetItemGrid CreateSheetItemGrid(SheetItem sheetItem, bool sheetRepetitionEnabled, int itemNumber, bool isDemo)
        {
            var canRepeat = false;

            // The repeat-style icons appear only when repetition is enabled and the sheet itself
            // allows it.
            if (sheetRepetitionEnabled)
                canRepeat = sheetItem.CanRepeat();

            var grid = new SheetItemGrid();

            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var cachedImage = new SheetCachedImage().NewCachedImage(sheetItem, canRepeat, sheetItem.IsEnabled(isDemo));
            // Each icon gets an equal share of the screen width; for example, a width of 400 with
            // 5 columns requests 80 units.
            cachedImage.WidthRequest = App.DisplayScreenWidth / NumberOfColoums;

            int horizontalInset;
            // Portrait uses a fixed 4-unit inset. Other orientations use a quarter of the tile
            // width: a width of 800 with 5 columns gives 800 / 5 / 4 = 40.
            if (CurrentOrientationValue == EOrientationValue.Portrait)
                horizontalInset = 4;
            else
                horizontalInset = (int)(App.DisplayScreenWidth / NumberOfColoums / 4);

            var labelNumber = new Label
            {
                Margin = new Thickness(0, 0, horizontalInset, 1),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = sheetItem.GetName(itemNumber),
                TextColor = Color.FromHex(Colors.SheetItemTextColor),
                FontSize = Device.Idiom == TargetIdiom.Tablet ? Device.GetNamedSize(NamedSize.Small, typeof(SheetItemGrid)) : Device.GetNamedSize(NamedSize.Micro, typeof(SheetItemGrid))
            };

            // The count label shows the sheet's Count over a fixed total of 4, for example "2/4".
            var labelPage = new Label
            {
                Margin = new Thickness(horizontalInset, 0, 0, 1),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = sheetItem.Count.ToString() + "/" + 4,
                TextColor = Color.FromHex(Colors.SheetItemTextColor),
                FontSize = Device.Idiom == TargetIdiom.Tablet ? Device.GetNamedSize(NamedSize.Small, typeof(SheetItemGrid)) : Device.GetNamedSize(NamedSize.Micro, typeof(SheetItemGrid))
            };

            var labelErrori = new Label
            {
                Margin = new Thickness(0, -2, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.FromHex(Colors.SheetItemTextColor),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
            };

            // An Errori value of -1 leaves the label blank. Otherwise it shows Errori plus
            // Saltate: 2 and 1 show "3".
            if (sheetItem.Errori == -1)
                labelErrori.Text = "";
            else
                labelErrori.Text = (sheetItem.Errori + sheetItem.Saltate).ToString();

            grid.BackgroundColor = Color.Transparent;
            // All children go into cell (0,0), so the labels overlay the icon and are placed by
            // their alignment options and margins. The count and mistake labels are added only
            // when they apply.
            grid.Children.Add(cachedImage, 0, 0);
            grid.Children.Add(labelNumber, 0, 0);

            if (sheetRepetitionEnabled)
                grid.Children.Add(labelPage, 0, 0);

            if (sheetItem.IsDone())
                grid.Children.Add(labelErrori, 0, 0);

            return grid;
        }
    }
}
