/*
 * Lays out one true-or-false statement as a grid row. The statement text sits on the left and two
 * buttons labelled with the true and false answer values sit on the right. The text area is an
 * inner grid that always has two rows, the second holding the translation. The translation row
 * takes half the height in bilingual mode and none otherwise. When the translation label's
 * visibility changes, the two row heights are switched.
 */
using Xamarin.Forms;

namespace PriviMex.Views.SheetComponents.QuizFrameElements
{
    public class QuizFrameSingleHorizontalTrueOrFalse : Grid
    {
        /// <summary>
        /// The widths sum to 1.0 (0.7 + 0.15 + 0.15), so the text takes 70% and each button 15%.
        /// </summary>
        private const double AnswerButtonColumnWidth = 0.15;
        private const double TextContainerColumnWidth = 0.7;

        private const double TextHeight = 1;
        private const double TextHeightWithTraduction = 0.5;

        public SSheetButton TrueButton { get; set; }
        public SSheetButton FalseButton { get; set; }
        public MagicLabel Text { get; set; }
        public MagicLabel Traduction { get; set; }

        public QuizFrameSingleHorizontalTrueOrFalse(bool isBilingue, bool isTextRightToLeft)
        {
            // The button labels come from the Value of ERisposta.Vero and ERisposta.Falso.
            this.TrueButton = new SSheetButton { Text = ERisposta.Vero.Value, TextColor = Color.FromHex("#FFFFFF") };
            this.FalseButton = new SSheetButton { Text = ERisposta.Falso.Value, TextColor = Color.FromHex("#FFFFFF") };

            this.Text = new MagicLabel
            {
                IsRightToLeft = isTextRightToLeft,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000"),
                ScaleFont = true

            };
            // The label starts visible, so no IsVisible change fires during construction. The
            // heights set from isBilingue apply until something toggles this label.
            this.Traduction = new MagicLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000"),
                IsVisible = true,
                ScaleFont = true
            };

            this.MinimumHeightRequest = 50;
            var row1 = new RowDefinition { Height = new GridLength(TextHeight, GridUnitType.Star) };
            this.RowDefinitions.Add(row1);

            var textColumn = new ColumnDefinition { Width = new GridLength(TextContainerColumnWidth, GridUnitType.Star) };
            var trueAnswerColumn = new ColumnDefinition { Width = new GridLength(AnswerButtonColumnWidth, GridUnitType.Star) };
            var falseAnswerColumn = new ColumnDefinition { Width = new GridLength(AnswerButtonColumnWidth, GridUnitType.Star) };

            this.ColumnDefinitions.Add(textColumn);
            this.ColumnDefinitions.Add(trueAnswerColumn);
            this.ColumnDefinitions.Add(falseAnswerColumn);

            this.VerticalOptions = LayoutOptions.FillAndExpand;
            this.HorizontalOptions = LayoutOptions.FillAndExpand;

            Grid grid = new Grid { RowSpacing = 2 };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            RowDefinition textRow = new RowDefinition { Height = new GridLength(isBilingue ? TextHeightWithTraduction : TextHeight, GridUnitType.Star) };
            // Both rows always exist. Without bilingual mode the translation row has 0 stars, so
            // the text row takes the whole height.
            RowDefinition textTraductionRow = new RowDefinition { Height = new GridLength(isBilingue ? TextHeightWithTraduction : 0, GridUnitType.Star) };
            grid.RowDefinitions.Add(textRow);
            grid.RowDefinitions.Add(textTraductionRow);
            grid.HorizontalOptions = LayoutOptions.FillAndExpand;
            grid.VerticalOptions = LayoutOptions.FillAndExpand;
            grid.Children.Add(this.Text, 0, 0);
            // The translation label is placed in row 1 only in bilingual mode.
            if (isBilingue)
            {
                grid.Children.Add(this.Traduction, 0, 1);
            }

            this.Children.Add(grid, 0, 0);
            this.Children.Add(this.TrueButton, 1, 0);
            this.Children.Add(this.FalseButton, 2, 0);

            // Hiding the translation gives the text row all the height (1 and 0), and showing it
            // restores the 0.5 and 0.5 split. The handler looks only at the label's IsVisible, not
            // at isBilingue.
            this.Traduction.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == IsVisibleProperty.PropertyName)
                {
                    if (!this.Traduction.IsVisible)
                    {
                        textRow.Height = new GridLength(TextHeight, GridUnitType.Star);
                        textTraductionRow.Height = new GridLength(0, GridUnitType.Star);
                    }
                    else
                    {
                        textRow.Height = new GridLength(TextHeightWithTraduction, GridUnitType.Star);
                        textTraductionRow.Height = new GridLength(TextHeightWithTraduction, GridUnitType.Star);
                    }
                }
            };
        }
    }
}
