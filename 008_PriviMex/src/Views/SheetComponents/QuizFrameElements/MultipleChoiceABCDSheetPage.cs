/*
 * Builds a quiz sheet that shows one question at a time in a horizontal carousel, with four
 * lettered answer choices placed below or beside the question. The constructor stores the
 * bilingual, right-to-left and facsimile flags first, then defines the page rows and fills them
 * through the Make* factory methods. Those factory methods read the flags, so the assignments must
 * stay ahead of the AddView calls. Inside each carousel item, controls bind by property name
 * against their binding context. Answer presses, image taps and alert taps go to view-model
 * commands, and each carries a parameter naming the answer slot it came from.
 */
using System;
using PriviMex.ViewModels;
using Xamarin.Forms;
using PriviMex.Views.SheetComponents;
using PriviMex.Model.Entities.Sheet;
using PriviMex.Views.CarouselView;

namespace PriviMex.Views.SheetComponents.QuizFrameElements
{
    /// <summary>
    /// Quiz sheet with four answer choices (A to D), each with its own text, optional translation,
    /// optional image and alert icon.
    /// </summary>
    public class MultipleChoiceABCDSheetPage : SheetContainer
    {
        /// <summary>
        /// The flags are copied into fields before any area is built, because MakeAnswerArea passes
        /// _isBilingue and _isTextRightToLeft to every choice control it creates.
        /// </summary>
        public MultipleChoiceABCDSheetPage(bool isBilingue, bool isTextRightToLeft, bool isFacSimile, BaseViewModel viewModel)
            : base(viewModel)
        {
            _isBilingue = isBilingue;
            _isTextRightToLeft = isTextRightToLeft;
            _isFacSimile = isFacSimile;
            
            // The 0.85 and 0.15 star rows split whatever height remains after the absolute tab-bar
            // row. For example, with 600 units left, the carousel row gets 510 and the comment row
            // gets 90.
            AddColumn(1, GridUnitType.Star);
            AddRow(0.85, GridUnitType.Star);
            AddRow(0.15, GridUnitType.Star);
            // Tab bar height
            AddRow(App.TabBarHeight, GridUnitType.Absolute);

            // The areas are added in the same order the rows were defined: carousel, comment area,
            // then footer above the tab-bar space.
            AddView(MakeCarouselArea(), 0, 0);
            AddView(MakeCommentArea(), 0, 1);
            AddView(MakeFooterArea(), 0, 2);

        }

        /// <summary>
        /// Wraps the question carousel in a white grid, with a thin progress-bar row underneath it.
        /// </summary>
        protected override View MakeCarouselArea()
        {
            _carouselView = new CarouselViewControl()
            {
                ItemTemplate = new DataTemplate(() =>
                {
                    var grid = new Grid()
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.CenterAndExpand
                    };

                    // _currentOrientationValue is read each time the template creates an item
                    // view, not once when the page is built, so the layout chosen depends on the
                    // orientation at the moment that item is created.
                    if (_currentOrientationValue == EOrientationValue.Portrait)
                    {
                        // Portrait layout uses one column, with the question on the top half and
                        // the answers on the bottom half.
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) });
                        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.50, GridUnitType.Star) });
                        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.50, GridUnitType.Star) });
                        grid.Children.Add(MakeImageAndTextArea(true), 0, 0);
                        grid.Children.Add(MakeAnswerArea(), 0, 1);
                    }
                    else
                    {
                        // Landscape layout places the question and answers side by side, giving
                        // the question 40% of the width and the answers 60%.
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.40, GridUnitType.Star) });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.60, GridUnitType.Star) });
                        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.0, GridUnitType.Star) });
                        grid.Children.Add(MakeImageAndTextArea(true), 0, 0);
                        grid.Children.Add(MakeAnswerArea(), 1, 0);
                    }
                    return grid;
                }),
                Position = 0,
                ItemsSource = ViewModel.SheetItemsList,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = CarouselViewOrientation.Horizontal
            };

            // The position follows the bound QuestionFocused value, so changing that value
            // elsewhere scrolls the carousel. Position = 0 above only applies until the binding
            // supplies a value.
            _carouselView.SetBinding(CarouselViewControl.PositionProperty, new Binding("QuestionFocused"));
            // Swiping and tapping in the carousel are disabled whenever UITouchEnabled is false.
            _carouselView.SetBinding(CarouselViewControl.IsEnabledProperty, new Binding("UITouchEnabled"));

            _carouselView.PositionSelected += (s, e) =>
            {
                // SetTouchEnabled(true) is called after every settled selection. If it updates
                // UITouchEnabled, the carousel bound above becomes usable again once a swipe
                // completes.
                ViewModel.SetTouchEnabled(true);
            };

            var gridForCarousel = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0),
                Padding = new Thickness(3, 3),
                BackgroundColor = Color.FromHex("#FFFFFF"),
            };

            gridForCarousel.ColumnDefinitions.Add(
                new ColumnDefinition
                {
                    Width = new GridLength(1.0, GridUnitType.Star)
                });

            // The 0.98 and 0.02 star rows give the carousel almost all the height. For example,
            // 500 units become 490 for the carousel and 10 for the progress bar.
            gridForCarousel.RowDefinitions.Add(
                new RowDefinition
                {
                    Height = new GridLength(0.98, GridUnitType.Star)
                });

            gridForCarousel.RowDefinitions.Add(
                new RowDefinition
                {
                    Height = new GridLength(0.02, GridUnitType.Star)
                });

            gridForCarousel.Children.Add(_carouselView, 0, 0);
            // _progressBar is not created in this method, so it must already be set by the time
            // MakeCarouselArea runs.
            gridForCarousel.Children.Add(_progressBar, 0, 1);

            return gridForCarousel;
        }

        /// <summary>
        /// Called once per carousel item by the item template. It builds a fresh set of four choice
        /// controls each time, all bound to that item's properties.
        /// </summary>
        protected override View MakeAnswerArea()
        {
            var grid = new Grid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 2.0
            };

            // Four equal quarter rows with 2 units of spacing. In a 400-unit area that leaves 394
            // units, about 98.5 per choice.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.25, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.25, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.25, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.25, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });


            // Each choice receives its letter plus the language and direction flags from the
            // constructor.
            QuizFrameSingleChoice A = new QuizFrameSingleChoice(ERisposta.A, _isBilingue, _isTextRightToLeft);
            QuizFrameSingleChoice B = new QuizFrameSingleChoice(ERisposta.B, _isBilingue, _isTextRightToLeft);
            QuizFrameSingleChoice C = new QuizFrameSingleChoice(ERisposta.C, _isBilingue, _isTextRightToLeft);
            QuizFrameSingleChoice D = new QuizFrameSingleChoice(ERisposta.D, _isBilingue, _isTextRightToLeft);

            #region Question 1
            // The four regions follow one pattern, differing only in the numeric suffix of the
            // bound property names (1 to 4). Adding or renaming a choice means keeping those names
            // in step with the bound source's properties.
            A.Text.SetBinding(Label.TextProperty, new Binding("Answer1Text"));

            A.Traduction.SetBinding(Label.TextProperty, new Binding("Answer1Traduction"));
            A.Traduction.SetBinding(Label.IsVisibleProperty, new Binding("IsAnswer1TraductionVisible"));
            
            // The tint binds to Answer11Color. The other blocks use Answer21Color, Answer31Color
            // and Answer41Color, so the suffix pattern here differs from the text bindings.
            A.AnswerButton.SetBinding(SSheetButton.TintColorProperty, new Binding("Answer11Color"));

            // All four buttons share AnswerCommand. The parameter tells it which slot was pressed:
            // N1 with A here, through N4 with D.
            A.AnswerButton.Command = ViewModel.AnswerCommand;
            A.AnswerButton.CommandParameter = new AnswerWithIndex()
            {
                Index = EIndexRisposta.N1,
                Answer = ERisposta.A
            };

            // The image shows only when IsAnswer1ImageVisible is true. Tapping it sends slot N1 to
            // PopUpAnswerImageCommand.
            A.Image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("Answer1ImageSource"));
            A.Image.SetBinding(Image.IsVisibleProperty, new Binding("IsAnswer1ImageVisible"));
            A.Image.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = ViewModel.PopUpAnswerImageCommand,
                CommandParameter = EIndexRisposta.N1
            });

            // Label.IsVisibleProperty is the inherited VisualElement property, so binding it on
            // the alert image works like any IsVisible binding.
            A.AlertButton.SetBinding(Label.IsVisibleProperty, new Binding("IsAlert1ButtonVisible"));
            A.AlertButton.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("Alert1SourceImage"));
            // The alert parameter uses a zero-based Index (0 to 3), while answer slots use N1 to
            // N4. Choice A pairs 0 with N1, and the other blocks keep the same one-off mapping.
            var gestureAlertButton1 = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
                Command = ViewModel.PopUpAlertTextCommand,
                CommandParameter = new ErrTra
                {
                    ErrorType = ETipoErroreScheda.ERRORE_RISPOSTA,
                    Index = 0
                }
            };

            A.AlertButton.GestureRecognizers.Add(gestureAlertButton1);
            #endregion

            #region Question 2
            // Same wiring as choice A, using the "2" properties, slot N2 and alert index 1.
            B.Text.SetBinding(Label.TextProperty, new Binding("Answer2Text"));

            B.Traduction.SetBinding(Label.TextProperty, new Binding("Answer2Traduction"));
            B.Traduction.SetBinding(Label.IsVisibleProperty, new Binding("IsAnswer2TraductionVisible"));
            
            B.AnswerButton.SetBinding(SSheetButton.TintColorProperty, new Binding("Answer21Color"));

            B.AnswerButton.Command = ViewModel.AnswerCommand;
            B.AnswerButton.CommandParameter = new AnswerWithIndex()
            {
                Index = EIndexRisposta.N2,
                Answer = ERisposta.B
            };

            B.Image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("Answer2ImageSource"));
            B.Image.SetBinding(Image.IsVisibleProperty, new Binding("IsAnswer2ImageVisible"));
            B.Image.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = ViewModel.PopUpAnswerImageCommand,
                CommandParameter = EIndexRisposta.N2
            });


            B.AlertButton.SetBinding(Label.IsVisibleProperty, new Binding("IsAlert2ButtonVisible"));
            B.AlertButton.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("Alert2SourceImage"));
            var gestureAlertButton2 = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
                Command = ViewModel.PopUpAlertTextCommand,
                CommandParameter = new ErrTra
                {
                    ErrorType = ETipoErroreScheda.ERRORE_RISPOSTA,
                    Index = 1
                }
            };

            B.AlertButton.GestureRecognizers.Add(gestureAlertButton2);
            #endregion

            #region Question 3
            // Same wiring as choice A, using the "3" properties, slot N3 and alert index 2.
            C.Text.SetBinding(Label.TextProperty, new Binding("Answer3Text"));

            C.Traduction.SetBinding(Label.TextProperty, new Binding("Answer3Traduction"));
            C.Traduction.SetBinding(Label.IsVisibleProperty, new Binding("IsAnswer3TraductionVisible"));

            C.AnswerButton.SetBinding(SSheetButton.TintColorProperty, new Binding("Answer31Color"));

            C.AnswerButton.Command = ViewModel.AnswerCommand;
            C.AnswerButton.CommandParameter = new AnswerWithIndex()
            {
                Index = EIndexRisposta.N3,
                Answer = ERisposta.C
            };

            C.Image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("Answer3ImageSource"));
            C.Image.SetBinding(Image.IsVisibleProperty, new Binding("IsAnswer3ImageVisible"));
            C.Image.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = ViewModel.PopUpAnswerImageCommand,
                CommandParameter = EIndexRisposta.N3
            });


            C.AlertButton.SetBinding(Label.IsVisibleProperty, new Binding("IsAlert3ButtonVisible"));
            C.AlertButton.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("Alert3SourceImage"));
            var gestureAlertButton3 = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
                Command = ViewModel.PopUpAlertTextCommand,
                CommandParameter = new ErrTra
                {
                    ErrorType = ETipoErroreScheda.ERRORE_RISPOSTA,
                    Index = 2
                }
            };

            C.AlertButton.GestureRecognizers.Add(gestureAlertButton3);
            #endregion

            #region Question 4
            // Same wiring as choice A, using the "4" properties, slot N4 and alert index 3.
            D.Text.SetBinding(Label.TextProperty, new Binding("Answer4Text"));

            D.Traduction.SetBinding(Label.TextProperty, new Binding("Answer4Traduction"));
            D.Traduction.SetBinding(Label.IsVisibleProperty, new Binding("IsAnswer4TraductionVisible"));

            D.AnswerButton.SetBinding(SSheetButton.TintColorProperty, new Binding("Answer41Color"));

            D.AnswerButton.Command = ViewModel.AnswerCommand;
            D.AnswerButton.CommandParameter = new AnswerWithIndex()
            {
                Index = EIndexRisposta.N4,
                Answer = ERisposta.D
            };

            D.Image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("Answer4ImageSource"));
            D.Image.SetBinding(Image.IsVisibleProperty, new Binding("IsAnswer4ImageVisible"));
            D.Image.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = ViewModel.PopUpAnswerImageCommand,
                CommandParameter = EIndexRisposta.N4
            });


            D.AlertButton.SetBinding(Label.IsVisibleProperty, new Binding("IsAlert4ButtonVisible"));
            D.AlertButton.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("Alert4SourceImage"));
            var gestureAlertButton4 = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
                Command = ViewModel.PopUpAlertTextCommand,
                CommandParameter = new ErrTra
                {
                    ErrorType = ETipoErroreScheda.ERRORE_RISPOSTA,
                    Index = 3
                }
            };

            D.AlertButton.GestureRecognizers.Add(gestureAlertButton4);
            #endregion

            // Grid.Children.Add takes (view, column, row), so the choices stack top to bottom as
            // A, B, C, D in the single column.
            grid.Children.Add(A, 0, 0);
            grid.Children.Add(B, 0, 1);
            grid.Children.Add(C, 0, 2);
            grid.Children.Add(D, 0, 3);

            return grid;
        }
    }
}
