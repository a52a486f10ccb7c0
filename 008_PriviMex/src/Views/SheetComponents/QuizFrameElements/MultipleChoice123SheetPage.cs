/*
 * Builds a quiz sheet page that offers three single-choice answers per question, inside a
 * horizontal carousel that is bound to the view model's sheet items. The constructor stores the
 * language and layout flags and then stacks three rows: the carousel area, the comment area and
 * the footer. Each item the carousel builds gets its own grid from the item template, which places
 * the image-and-text area beside or above a fresh answer area depending on orientation. Each
 * answer frame is wired to view model commands, and its text, colours, images and alert buttons
 * are bound by property name.
 */
using System;
using FFImageLoading.Forms;
using Microcharts;
using PriviMex.Model.Entities.Sheet;
using PriviMex.ViewModels;
using PriviMex.Views.CarouselView;
using Xamarin.Forms;

namespace PriviMex.Views.SheetComponents.QuizFrameElements
{
    public class MultipleChoice123SheetPage : SheetContainer
    {
        /// <summary>
        /// These fields are reassigned every time MakeAnswerArea runs, and the carousel template
        /// calls it once for each item it builds, so they refer to the frames of the most recently
        /// built item.
        /// </summary>
        private QuizFrameSingleChoice answer1;
        private QuizFrameSingleChoice answer2;
        private QuizFrameSingleChoice answer3;

        /// <summary>
        /// The flags are stored before any area is built because MakeAnswerArea reads _isBilingue
        /// and _isTextRightToLeft when it creates each frame, including when the carousel template
        /// creates items later.
        /// </summary>
        public MultipleChoice123SheetPage(bool isBilingue, bool isTextRightToLeft, bool isFacSimile, BaseViewModel viewModel) : base(viewModel)
        {
            _isBilingue = isBilingue;
            _isTextRightToLeft = isTextRightToLeft;
            _isFacSimile = isFacSimile;
            
            AddColumn(1, GridUnitType.Star);
            // The 0.75 and 0.25 star rows share whatever height is left after the absolute tab bar
            // row. For example, a 1000-unit page with a 50-unit tab bar leaves 950, giving 712.5
            // to the carousel and 237.5 to the comments.
            AddRow(0.75, GridUnitType.Star);
            AddRow(0.25, GridUnitType.Star);
            AddRow(App.TabBarHeight, GridUnitType.Absolute);

            // The row indexes 0, 1 and 2 match the order in which the rows were added above.
            AddView(MakeCarouselArea(), 0, 0);
            AddView(MakeCommentArea(), 0, 1);
            AddView(MakeFooterArea(), 0, 2);
        }

        protected override View MakeCarouselArea()
        {
            // The template lambda runs whenever the carousel needs to build an item. Each item
            // therefore gets its own grid and its own set of answer frames, not shared views.
            _carouselView = new CarouselViewControl()
            {
                ItemTemplate = new DataTemplate(() =>
                {
                    Grid questions = new Grid()
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };

                    // The orientation is read when an item is built, so an item keeps the layout
                    // it was created with until the carousel rebuilds it.
                    if (_currentOrientationValue == EOrientationValue.Portrait)
                    {
                        questions.ColumnDefinitions.Add(new ColumnDefinition()
                        {
                            Width = new GridLength(1, GridUnitType.Star)
                        });
                        questions.RowDefinitions.Add(new RowDefinition()
                        {
                            Height = new GridLength(0.5, GridUnitType.Star)
                        });
                        questions.RowDefinitions.Add(new RowDefinition()
                        {
                            Height = new GridLength(0.5, GridUnitType.Star)
                        });

                        // In portrait the two areas get equal halves of the item's height, with
                        // the question above the answers.
                        questions.Children.Add(MakeImageAndTextArea(true), 0, 0);
                        questions.Children.Add(MakeAnswerArea(), 0, 1);
                    }
                    else
                    {
                        // In landscape the question takes 40% of the width on the left and the
                        // answers take 60% on the right.
                        questions.ColumnDefinitions.Add(new ColumnDefinition()
                        {
                            Width = new GridLength(0.4, GridUnitType.Star)
                        });
                        questions.ColumnDefinitions.Add(new ColumnDefinition()
                        {
                            Width = new GridLength(0.6, GridUnitType.Star)
                        });
                        questions.RowDefinitions.Add(new RowDefinition()
                        {
                            Height = new GridLength(1, GridUnitType.Star)
                        });

                        questions.Children.Add(MakeImageAndTextArea(true), 0, 0);
                        questions.Children.Add(MakeAnswerArea(), 1, 0);
                    }

                    return questions;
                }),
                Position = 0,
                ItemsSource = ViewModel.SheetItemsList,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = CarouselViewOrientation.Horizontal,
            };
            
            // Binding Position to QuestionFocused lets the view model move the carousel, and lets
            // swipes report the current question back to it.
            _carouselView.SetBinding(CarouselViewControl.PositionProperty, "QuestionFocused");
            // While UITouchEnabled is false the whole carousel ignores input, which blocks swipes
            // and answer taps together.
            _carouselView.SetBinding(IsEnabledProperty, "UITouchEnabled");
            // Once a swipe settles on a position, touch is switched back on, so anything that
            // disabled touch is undone at the end of each move.
            _carouselView.PositionSelected += (s, e) =>
            {
                ViewModel.SetTouchEnabled(true);
            };

            Grid questionGrid = new Grid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0),
                Padding = new Thickness(3, 3),
                BackgroundColor = Color.FromHex("#FFFFFF"),
            };

            questionGrid.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(1, GridUnitType.Star)
            });
            // The 0.98 and 0.02 star rows give the progress bar a thin strip under the carousel.
            // For example, 700 units of height gives 686 to the carousel and 14 to the bar.
            questionGrid.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(0.98, GridUnitType.Star)
            });
            questionGrid.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(0.02, GridUnitType.Star)
            });

            questionGrid.Children.Add(_carouselView, 0, 0);
            questionGrid.Children.Add(_progressBar, 0, 1);

            return questionGrid;
        }
        
        protected override View MakeAnswerArea()
        {
            Grid answersLayout = new Grid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // The three 0.33 star rows are proportional to each other, so each answer gets an
            // equal third of the height; the values do not need to add up to 1.
            answersLayout.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(0.33, GridUnitType.Star)
            });
            answersLayout.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(0.33, GridUnitType.Star)
            });
            answersLayout.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(0.33, GridUnitType.Star)
            });
            answersLayout.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(1, GridUnitType.Star)
            });
            
            // Each frame receives its answer value together with the bilingual and right-to-left
            // flags stored by the constructor.
            answer1 = new QuizFrameSingleChoice(ERisposta.R1, _isBilingue, _isTextRightToLeft);
            answer2 = new QuizFrameSingleChoice(ERisposta.R2, _isBilingue, _isTextRightToLeft);
            answer3 = new QuizFrameSingleChoice(ERisposta.R3, _isBilingue, _isTextRightToLeft);
            
            // These binding paths are resolved against each frame's inherited BindingContext, so
            // the properties must exist on whatever object the carousel item is bound to.
            answer1.Text.SetBinding(Label.TextProperty, $"Answer1Text");
            answer1.AlertButton.SetBinding(IsVisibleProperty, $"IsAlert1ButtonVisible");
            answer1.AlertButton.SetBinding(CachedImage.SourceProperty, $"Alert1SourceImage");
            // The alert parameter uses a zero-based Index (0, 1, 2 for the three answers), while
            // the answer and image commands use EIndexRisposta values. Keep both numbering schemes
            // in step if answers are reordered.
            TapGestureRecognizer tapGestureAlertRecognizer1 = new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1,
                Command = ViewModel.PopUpAlertTextCommand,
                CommandParameter = new ErrTra()
                {
                    ErrorType = ETipoErroreScheda.ERRORE_RISPOSTA,
                    Index = 0 // Index necessario per la traduzione degli errori
                }
            };
            answer1.AlertButton.GestureRecognizers.Add(tapGestureAlertRecognizer1);
            // A fixed AutomationId gives UI test tools a stable handle for this button.
            answer1.AnswerButton.AutomationId = "Answer1Button";
            answer1.AnswerButton.SetBinding(SSheetButton.TintColorProperty, $"Answer11Color");
            answer1.AnswerButton.Command = ViewModel.AnswerCommand;
            // AnswerCommand receives the position index paired with the answer value. Here
            // position N1 carries R1, and the same pairing is repeated for N2 with R2 and for N3
            // with R3.
            answer1.AnswerButton.CommandParameter = new AnswerWithIndex()
            {
                Index = EIndexRisposta.N1,
                Answer = ERisposta.R1
            };
            answer1.Traduction.SetBinding(Label.TextProperty, $"Answer1Traduction");
            answer1.Traduction.SetBinding(IsVisibleProperty, $"IsAnswer1TraductionVisible");
            answer1.Image.SetBinding(CachedImage.SourceProperty, $"Answer1ImageSource");
            answer1.Image.SetBinding(IsVisibleProperty, $"IsAnswer1ImageVisible");
            // Tapping the answer image sends only the position index, not the answer value.
            answer1.Image.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = ViewModel.PopUpAnswerImageCommand,
                CommandParameter = EIndexRisposta.N1
            });
           
            answer2.Text.SetBinding(Label.TextProperty, $"Answer2Text");
            answer2.AlertButton.SetBinding(IsVisibleProperty, $"IsAlert2ButtonVisible");
            answer2.AlertButton.SetBinding(CachedImage.SourceProperty, $"Alert2SourceImage");
            TapGestureRecognizer tapGestureAlertRecognizer2 = new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1,
                Command = ViewModel.PopUpAlertTextCommand,
                CommandParameter = new ErrTra()
                {
                    ErrorType = ETipoErroreScheda.ERRORE_RISPOSTA,
                    Index = 1 // Index necessario per la traduzione degli errori
                }
            };
            // The second frame repeats the first frame's wiring, with alert index 1, position N2
            // and answer R2.
            answer2.AlertButton.GestureRecognizers.Add(tapGestureAlertRecognizer2);
            answer2.AnswerButton.AutomationId = "Answer2Button";
            answer2.AnswerButton.SetBinding(SSheetButton.TintColorProperty, $"Answer21Color");
            answer2.AnswerButton.Command = ViewModel.AnswerCommand;
            answer2.AnswerButton.CommandParameter = new AnswerWithIndex()
            {
                Index = EIndexRisposta.N2,
                Answer = ERisposta.R2
            };
            answer2.Traduction.SetBinding(Label.TextProperty, $"Answer2Traduction");
            answer2.Traduction.SetBinding(IsVisibleProperty, $"IsAnswer2TraductionVisible");
            answer2.Image.SetBinding(CachedImage.SourceProperty, $"Answer2ImageSource");
            answer2.Image.SetBinding(IsVisibleProperty, $"IsAnswer2ImageVisible");
            answer2.Image.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = ViewModel.PopUpAnswerImageCommand,
                CommandParameter = EIndexRisposta.N2
            });
           
            answer3.Text.SetBinding(Label.TextProperty, $"Answer3Text");
            answer3.AlertButton.SetBinding(IsVisibleProperty, $"IsAlert3ButtonVisible");
            answer3.AlertButton.SetBinding(CachedImage.SourceProperty, $"Alert3SourceImage");
            TapGestureRecognizer tapGestureAlertRecognizer3 = new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1,
                Command = ViewModel.PopUpAlertTextCommand,
                CommandParameter = new ErrTra()
                {
                    ErrorType = ETipoErroreScheda.ERRORE_RISPOSTA,
                    Index = 2 // Index necessario per la traduzione degli errori
                }
            };
            // The third frame uses alert index 2, position N3 and answer R3; its binding names
            // follow the same per-answer pattern.
            answer3.AlertButton.GestureRecognizers.Add(tapGestureAlertRecognizer3);
            answer3.AnswerButton.AutomationId = "Answer3Button";
            answer3.AnswerButton.SetBinding(SSheetButton.TintColorProperty, $"Answer31Color");
            answer3.AnswerButton.Command = ViewModel.AnswerCommand;
            answer3.AnswerButton.CommandParameter = new AnswerWithIndex()
            {
                Index = EIndexRisposta.N3,
                Answer = ERisposta.R3
            };
            answer3.Traduction.SetBinding(Label.TextProperty, $"Answer3Traduction");
            answer3.Traduction.SetBinding(IsVisibleProperty, $"IsAnswer3TraductionVisible");
            answer3.Image.SetBinding(CachedImage.SourceProperty, $"Answer3ImageSource");
            answer3.Image.SetBinding(IsVisibleProperty, $"IsAnswer3ImageVisible");
            answer3.Image.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = ViewModel.PopUpAnswerImageCommand,
                CommandParameter = EIndexRisposta.N3
            });

            // Frames are placed top to bottom in answer order, one per row of the single column.
            answersLayout.Children.Add(answer1, 0, 0);
            answersLayout.Children.Add(answer2, 0, 1);
            answersLayout.Children.Add(answer3, 0, 2);
            
            return answersLayout;
        }
    }
}
