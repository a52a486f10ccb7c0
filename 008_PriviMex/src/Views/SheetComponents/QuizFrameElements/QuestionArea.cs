/*
 * Builds the header of one quiz question: a number label and a cached picture sit in an inner
 * grid, and the question text, with an optional translation below it, sits beside an alert image.
 * In portrait, or when onlyPortrait is set, the picture block is stacked above the text block;
 * otherwise they sit side by side in one row. The translation row's height tracks the translation
 * label's IsVisible through a PropertyChanged handler that keeps the two row objects it resizes.
 * The child views are public fields so that callers can fill in text and image source after
 * construction.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace PriviMex.Views.SheetComponents.QuizFrameElements
{
    public class QuestionArea : Grid
    {
        public CachedImage Image;
        public MagicLabel QuestionText;
        public MagicLabel QuestionTextTraduction;
        public MagicLabel QuestionNumberLabel;
        public AlertImage QuestionAlertButton;

        /// <summary>
        /// Which of the two poll answers a text belongs to.
        /// </summary>
        public enum AnswerTextIndex
        {
            TrueAnswer = 0,
            FalseAnswer = 1
        }

        /// <summary>
        /// Set from the constructor argument; in this class it only picks the alert image width.
        /// </summary>
        protected EOrientationValue _currentOrientationValue;
        private bool _isBilingue;

        public QuestionArea(bool isBilingue, bool isTextRightToLeft, EOrientationValue newOrientation, bool onlyPortrait)
        {
            _isBilingue = isBilingue;
            _currentOrientationValue = newOrientation;
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;

            QuestionNumberLabel = new MagicLabel
            {
                VerticalTextAlignment = TextAlignment.Start,
                TextColor = Color.FromHex("#000000"),
                FontAttributes = FontAttributes.Bold
            };

            Image = new CachedImage
            {
                Aspect = Aspect.AspectFit,
                DownsampleToViewSize = true,
                DownsampleWidth = App.DisplayScreenWidth,
                DownsampleUseDipUnits = true
            };

            // The width follows newOrientation alone: with onlyPortrait true on a landscape device
            // the layout is the portrait one, but the alert image still gets 30 rather than 40.
            QuestionAlertButton = new AlertImage()
            {
                WidthRequest = (_currentOrientationValue == EOrientationValue.Portrait) ? 40 : 30
            };

            QuestionText = new MagicLabel()
            {
                IsRightToLeft = isTextRightToLeft,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#000000"),
                AutomationId = "QuestionText"
            };

            QuestionTextTraduction = new MagicLabel()
            {
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Italic,
                IsVisible = true,
                TextColor = Color.FromHex("#000000"),
                AutomationId = "QuestionTextTraduction"
            };

            var textGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            textGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Bilingual text splits the text grid 0.5/0.5; otherwise the rows are 1 and 0 stars,
            // so the translation row takes no height.
            var textRow = new RowDefinition { Height = new GridLength(isBilingue ? 0.5 : 1, GridUnitType.Star) };
            var textTraductionRow = new RowDefinition { Height = new GridLength(isBilingue ? 0.5 : 0, GridUnitType.Star) };
            textGrid.RowDefinitions.Add(textRow);
            textGrid.RowDefinitions.Add(textTraductionRow);

            textGrid.Children.Add(QuestionText, 0, 0);
            // The translation label is placed only when bilingual, although the visibility handler
            // below is attached either way.
            if (isBilingue) { textGrid.Children.Add(QuestionTextTraduction, 0, 1); }

            // The text grid expands to fill the horizontal stack, so the alert image keeps its
            // requested width at the right edge.
            var textAlertStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children = { textGrid, QuestionAlertButton }
            };

            var internallGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };

            // onlyPortrait forces the stacked layout whatever orientation is passed.
            if (newOrientation == EOrientationValue.Portrait || onlyPortrait)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // Outer rows give the picture block 50% of the height when bilingual and 60% when
                // not, leaving the text 50% or 40%.
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(_isBilingue ? 0.5 : 0.6, GridUnitType.Star) });
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(_isBilingue ? 0.5 : 0.4, GridUnitType.Star) });

                // Number column 15%, picture 70%; the last 15% column has no child and acts as a
                // right margin that keeps the picture centred.
                internallGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });
                internallGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.7, GridUnitType.Star) });
                internallGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });
                internallGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                internallGrid.Children.Add(QuestionNumberLabel, 0, 0);
                internallGrid.Children.Add(Image, 1, 0);

                Children.Add(internallGrid, 0, 0);
                Children.Add(textAlertStackLayout, 0, 1);
            }

            else
            {
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                // Landscape puts the number and picture on the left 35% and the text grid on the
                // right 65%, the alert button beside the text as in portrait.
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.35, GridUnitType.Star) });
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.65, GridUnitType.Star) });

                // These fractions split only the outer left 35% column, so the number gets 0.2 ×
                // 0.35 = 7% and the picture 0.8 × 0.35 = 28% of the full width.
                internallGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });
                internallGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.8, GridUnitType.Star) });
                internallGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                internallGrid.Children.Add(QuestionNumberLabel, 0, 0);
                internallGrid.Children.Add(Image, 1, 0);

                Children.Add(internallGrid, 0, 0);
                Children.Add(textAlertStackLayout, 1, 0);
            }

            // Changing Height on the captured RowDefinition objects makes textGrid lay out again,
            // so hiding the translation gives the question text the whole height and showing it
            // returns both rows to half each.
            QuestionTextTraduction.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == IsVisibleProperty.PropertyName)
                {
                    if (!QuestionTextTraduction.IsVisible)
                    {
                        textRow.Height = new GridLength(1, GridUnitType.Star);
                        textTraductionRow.Height = new GridLength(0, GridUnitType.Star);
                    }
                    else
                    {
                        textRow.Height = new GridLength(0.5, GridUnitType.Star);
                        textTraductionRow.Height = new GridLength(0.5, GridUnitType.Star);
                    }
                }
            };
        }
    }
}
