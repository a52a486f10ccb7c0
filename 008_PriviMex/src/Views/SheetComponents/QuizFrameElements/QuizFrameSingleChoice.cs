/*
 * Lays out one answer row of a quiz as a grid. The row holds an optional image, a text block, an
 * alert image and a button that shows the answer's text. In bilingual mode the text block stacks
 * the text above its translation in an inner grid. The public properties let the sheet fill and
 * bind each part after construction. When the image's visibility changes, the image's width moves
 * to the text column or comes back from it.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace PriviMex.Views.SheetComponents.QuizFrameElements
{
    public class QuizFrameSingleChoice : Grid
    {
        /// <summary>
        /// These are star weights, not fractions. The four columns sum to 1.1, so the text column
        /// gets 0.7/1.1, about 64% of the row width.
        /// </summary>
        private const double AlertButtonColumnWidth = 0.1; 
        private const double AnswerButtonColumnWidth = 0.15;
        private const double ImageColumnWidth = 0.15; 
        private const double TextContainerColumnWidth = 0.7; 

        /// <summary>
        /// These widths apply while the image is hidden. The image's 0.15 moves to the text column
        /// (0.7 + 0.15 = 0.85), so the total stays 1.1 and the alert and answer columns keep their
        /// widths.
        /// </summary>
        private const double ImageColumnWithNoImageWidth = 0;
        private const double TextContainerColumnWithNoImageWidth = 0.85; 

        private const double TextHeight = 1;
        /// <summary>
        /// In bilingual mode the inner grid gets two 0.5-star rows, which split its height evenly
        /// between Text and Traduction.
        /// </summary>
        private const double TextHeightWithTraduction = 0.5;

        public AlertImage AlertButton { get; set; }
        public SSheetButton AnswerButton { get; set; }
        public CachedImage Image { get; set; }
        public MagicLabel Text { get; set; }
        public MagicLabel Traduction { get; set; }

        public QuizFrameSingleChoice(ERisposta answer, bool isBilingue, bool isTextRightToLeft)
        {
            this.MinimumHeightRequest = 50;
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.VerticalOptions = LayoutOptions.FillAndExpand;

            this.AlertButton = new AlertImage { };
            // The button label comes from the answer it represents, in white.
            this.AnswerButton = new SSheetButton { Text = answer.Text, TextColor = Color.FromHex("#FFFFFF") };
            this.Image = new CachedImage() { Aspect = Aspect.AspectFit };
            this.Text = new MagicLabel
            {
                IsRightToLeft = isTextRightToLeft,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000"),
                ScaleFont = true
                
            };
            // Unlike Text, this label gets no right-to-left setting.
            this.Traduction = new MagicLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000"),
                ScaleFont = true
            };

            var row1 = new RowDefinition { Height = new GridLength(TextHeight, GridUnitType.Star) };
            this.RowDefinitions.Add(row1);

            var alertColumn = new ColumnDefinition { Width = new GridLength(AlertButtonColumnWidth, GridUnitType.Star) };
            var answerColumn = new ColumnDefinition { Width = new GridLength(AnswerButtonColumnWidth, GridUnitType.Star) };
            var imageColumn = new ColumnDefinition { Width = new GridLength(ImageColumnWidth, GridUnitType.Star) };
            var textContainerColumn = new ColumnDefinition { Width = new GridLength(TextContainerColumnWidth, GridUnitType.Star) };
            // The columns are added in this order, so the indices are 0 image, 1 text grid, 2
            // alert, 3 answer button. The Children.Add calls below depend on these indices.
            this.ColumnDefinitions.Add(imageColumn);
            this.ColumnDefinitions.Add(textContainerColumn);
            this.ColumnDefinitions.Add(alertColumn);
            this.ColumnDefinitions.Add(answerColumn);

            Grid grid = new Grid() { RowSpacing = 2 };
            grid.HorizontalOptions = LayoutOptions.FillAndExpand;
            grid.VerticalOptions = LayoutOptions.FillAndExpand;

            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // Without bilingual mode the inner grid has a single row, and Traduction is never
            // added to the layout.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(isBilingue ? TextHeightWithTraduction : TextHeight, GridUnitType.Star) });
            if (isBilingue)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(TextHeightWithTraduction, GridUnitType.Star) });
            }

            grid.Children.Add(this.Text, 0, 0);
            if (isBilingue)
            {
                grid.Children.Add(this.Traduction, 0, 1);
            }

            this.Children.Add(this.Image, 0, 0);
            this.Children.Add(grid, 1, 0);
            this.Children.Add(this.AlertButton, 2, 0);
            this.Children.Add(this.AnswerButton, 3, 0);

            // The handler reacts only to IsVisible. The initial widths assume a visible image, so
            // hiding the image later is what widens the text. The lambda captures the local column
            // definitions, which lets it resize them after the constructor returns.
            this.Image.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == IsVisibleProperty.PropertyName)
                {
                    if (!this.Image.IsVisible)
                    {
                        imageColumn.Width = new GridLength(ImageColumnWithNoImageWidth, GridUnitType.Star);
                        textContainerColumn.Width = new GridLength(TextContainerColumnWithNoImageWidth, GridUnitType.Star);
                    }
                    else
                    {
                        imageColumn.Width = new GridLength(ImageColumnWidth, GridUnitType.Star);
                        textContainerColumn.Width = new GridLength(TextContainerColumnWidth, GridUnitType.Star);
                    }
                }
            };
        }
    }
}
