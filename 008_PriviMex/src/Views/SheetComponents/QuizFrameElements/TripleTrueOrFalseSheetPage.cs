/*
 * Builds a quiz sheet with three rows: a swipeable carousel of questions over a thin progress
 * strip, a comment area, and a footer as tall as the tab bar. Each carousel item pairs the picture
 * and question text with a stack of three true/false answer frames. Every answer button sends a
 * fixed AnswerWithIndex to ViewModel.AnswerCommand and takes its tint from a bound color property,
 * and tapping a frame sends that frame's index to ShowRemarksCommand. Carousel position and
 * enabled state are bound to the view model's QuestionFocused and UITouchEnabled.
 */
using FFImageLoading.Forms;
using PriviMex.Model.Entities.Sheet;
using PriviMex.ViewModels;
using PriviMex.Views.CarouselView;
using Xamarin.Forms;

namespace PriviMex.Views.SheetComponents.QuizFrameElements
{
    public class TripleTrueOrFalseSheetPage : SheetContainer
    {
        public TripleTrueOrFalseSheetPage(bool isBilingue, bool isTextRightToLeft, bool isFacSimile, BaseViewModel viewModel) : base(viewModel)
        {
            // The flags are stored before the Make* calls below so that the views built from them,
            // including frames made later by the item template, see these values.
            _isBilingue = isBilingue;
            _isTextRightToLeft = isTextRightToLeft;
            _isFacSimile = isFacSimile;
            AddColumn(1, GridUnitType.Star);
            // Star rows share whatever height is left after the absolute footer row: 75% for the
            // carousel and 25% for the comments.
            AddRow(0.75, GridUnitType.Star);
            AddRow(0.25, GridUnitType.Star);
            AddRow(App.TabBarHeight, GridUnitType.Absolute);
            AddView(MakeCarouselArea(), 0, 0);
            AddView(MakeCommentArea(), 0, 1);
            AddView(MakeFooterArea(), 0, 2);
        }

        protected override View MakeCarouselArea()
        {
            _carouselView = new CarouselViewControl
            {
                ItemTemplate = new DataTemplate(() =>
                {
                    // This lambda runs once for each item the carousel creates, so the orientation
                    // is read when the item is built, not when the page is built.
                    var itemGrid = new Grid { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };

                    if (_currentOrientationValue == EOrientationValue.Portrait)
                    {
                        itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) });
                        itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) });
                        // Portrait stacks picture and text above the answers, half the height
                        // each; the landscape branch puts them side by side, half the width each.
                        itemGrid.Children.Add(MakeImageAndTextArea(true), 0, 0);
                        itemGrid.Children.Add(MakeAnswerArea(), 0, 1);
                    }
                    else
                    {
                        itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                        itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                        itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                        itemGrid.Children.Add(MakeImageAndTextArea(true), 0, 0);
                        itemGrid.Children.Add(MakeAnswerArea(), 1, 0);
                    }

                    return itemGrid;
                }),
                Position = 0,
                ItemsSource = ViewModel.SheetItemsList,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = CarouselViewOrientation.Horizontal
            };

            // Swiping changes Position, which is bound to QuestionFocused, and UITouchEnabled
            // switches the whole carousel on or off.
            _carouselView.SetBinding(CarouselViewControl.PositionProperty, "QuestionFocused");
            _carouselView.SetBinding(IsEnabledProperty, "UITouchEnabled");
            // After each position selection, touch is switched back on through the view model.
            _carouselView.PositionSelected += (s, e) =>
            {
                ViewModel.SetTouchEnabled(true);
            };

            var barAndCarousel = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0),
                Padding = new Thickness(3, 3),
                BackgroundColor = Color.FromHex("#FFFFFF")
            };

            barAndCarousel.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // The 0.98/0.02 split leaves a thin strip under the carousel for _progressBar; Padding
            // 3 keeps both off the white background's edges.
            barAndCarousel.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.98, GridUnitType.Star) });
            barAndCarousel.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.02, GridUnitType.Star) });
            barAndCarousel.Children.Add(_carouselView, 0, 0);
            barAndCarousel.Children.Add(_progressBar, 0, 1);

            return barAndCarousel;
        }

        protected override View MakeAnswerArea()
        {
            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 2
            };

            // Heights of 0.33, 0.34 and 0.33 sum to 1, so the middle frame is slightly taller;
            // RowSpacing 2 separates the frames.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.33, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.34, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.33, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Each frame is built with the same bilingual and right-to-left flags that were set in
            // the constructor.
            var quiz1 = new QuizFrameSingleHorizontalTrueOrFalse(_isBilingue, _isTextRightToLeft);
            var quiz2 = new QuizFrameSingleHorizontalTrueOrFalse(_isBilingue, _isTextRightToLeft);
            var quiz3 = new QuizFrameSingleHorizontalTrueOrFalse(_isBilingue, _isTextRightToLeft);

            // Each recognizer captures a fixed index, so a tap on frame 1, 2 or 3 runs
            // ShowRemarksCommand with N1, N2 or N3.
            var remarksTap1 = new TapGestureRecognizer();
            remarksTap1.Tapped += (s, e) =>
            {
                ViewModel.ShowRemarksCommand.Execute(EIndexRisposta.N1);
            };

            var remarksTap2 = new TapGestureRecognizer();
            remarksTap2.Tapped += (s, e) =>
            {
                ViewModel.ShowRemarksCommand.Execute(EIndexRisposta.N2);
            };

            var remarksTap3 = new TapGestureRecognizer();
            remarksTap3.Tapped += (s, e) =>
            {
                ViewModel.ShowRemarksCommand.Execute(EIndexRisposta.N3);
            };

            quiz1.GestureRecognizers.Add(remarksTap1);
            quiz2.GestureRecognizers.Add(remarksTap2);
            quiz3.GestureRecognizers.Add(remarksTap3);

            // Property paths are resolved against the binding context that the template gives each
            // carousel item; each frame's translation is shown or hidden by its own
            // IsAnswerNTraductionVisible.
            quiz1.Text.SetBinding(Label.TextProperty, "Answer1Text");
            quiz1.Traduction.SetBinding(Label.TextProperty, "Answer1Traduction");
            quiz1.Traduction.SetBinding(IsVisibleProperty, "IsAnswer1TraductionVisible");
            quiz2.Text.SetBinding(Label.TextProperty, "Answer2Text");
            quiz2.Traduction.SetBinding(Label.TextProperty, "Answer2Traduction");
            quiz2.Traduction.SetBinding(IsVisibleProperty, "IsAnswer2TraductionVisible");
            quiz3.Text.SetBinding(Label.TextProperty, "Answer3Text");
            quiz3.Traduction.SetBinding(Label.TextProperty, "Answer3Traduction");
            quiz3.Traduction.SetBinding(IsVisibleProperty, "IsAnswer3TraductionVisible");

            // Every button shares AnswerCommand and differs only in its parameter. Tint bindings
            // follow the pattern AnswerNkColor, where N is the frame number and k is 1 for Vero
            // and 0 for Falso; for example, the false button of frame 2 binds Answer20Color.
            quiz1.TrueButton.Command = ViewModel.AnswerCommand;
            // The parameter object is created once per frame and reused on every press of that
            // button.
            quiz1.TrueButton.CommandParameter = new AnswerWithIndex { Index = EIndexRisposta.N1, Answer = ERisposta.Vero };
            quiz1.TrueButton.SetBinding(SSheetButton.TintColorProperty, "Answer11Color");

            quiz1.FalseButton.Command = ViewModel.AnswerCommand;
            quiz1.FalseButton.CommandParameter = new AnswerWithIndex { Index = EIndexRisposta.N1, Answer = ERisposta.Falso };
            quiz1.FalseButton.SetBinding(SSheetButton.TintColorProperty, "Answer10Color");

            quiz2.TrueButton.Command = ViewModel.AnswerCommand;
            quiz2.TrueButton.CommandParameter = new AnswerWithIndex { Index = EIndexRisposta.N2, Answer = ERisposta.Vero };
            quiz2.TrueButton.SetBinding(SSheetButton.TintColorProperty, "Answer21Color");

            quiz2.FalseButton.Command = ViewModel.AnswerCommand;
            quiz2.FalseButton.CommandParameter = new AnswerWithIndex { Index = EIndexRisposta.N2, Answer = ERisposta.Falso };
            quiz2.FalseButton.SetBinding(SSheetButton.TintColorProperty, "Answer20Color");

            quiz3.TrueButton.Command = ViewModel.AnswerCommand;
            quiz3.TrueButton.CommandParameter = new AnswerWithIndex { Index = EIndexRisposta.N3, Answer = ERisposta.Vero };
            quiz3.TrueButton.SetBinding(SSheetButton.TintColorProperty, "Answer31Color");

            quiz3.FalseButton.Command = ViewModel.AnswerCommand;
            quiz3.FalseButton.CommandParameter = new AnswerWithIndex { Index = EIndexRisposta.N3, Answer = ERisposta.Falso };
            quiz3.FalseButton.SetBinding(SSheetButton.TintColorProperty, "Answer30Color");

            // Frames fill rows 0 to 2 in order, so frame N sits in row N−1.
            grid.Children.Add(quiz1, 0, 0);
            grid.Children.Add(quiz2, 0, 1);
            grid.Children.Add(quiz3, 0, 2);

            return grid;
        }
    }
}
