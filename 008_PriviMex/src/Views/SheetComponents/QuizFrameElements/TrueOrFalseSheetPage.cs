/*
 * Builds a true-or-false quiz sheet as a grid of three rows: a swipeable carousel of questions, a
 * comment area, and a footer with a fixed height. Each carousel cell pairs the question image and
 * text from the base class with a row of true/false answer buttons, an audio icon and an alert
 * icon. These controls get their content through bindings to the view model and send taps to its
 * commands. Orientation is read each time a cell is built, so portrait and landscape cells get
 * different grids and different button labels.
 */
using System;
using FFImageLoading.Forms;
using PriviMex.Model.Entities.Sheet;
using PriviMex.Services;
using PriviMex.ViewModels;
using PriviMex.Views.CarouselView;
using Xamarin.Forms;
namespace PriviMex.Views.SheetComponents.QuizFrameElements
{
    public class TrueOrFalseSheetPage : SheetContainer
    {
        private const string AudioIconPath = "ic_volume_black.png";
        public TrueOrFalseSheetPage(bool isBilingue, bool isTextRightToLeft, bool isFacSimile,
                                    BaseViewModel viewModel)
            : base(viewModel)
        {
            // The base constructor has already run, so the progress bar and font-size map exist;
            // these flags must be set before the Make* calls below, which read them.
            _isBilingue = isBilingue;
            _isTextRightToLeft = isTextRightToLeft;
            _isFacSimile = isFacSimile;

            RowSpacing = 0;

            //Columns Definition
            AddColumn(1, GridUnitType.Star);

            //Rows Definition
            AddRow(_isFacSimile ? 0.7 : 0.67, GridUnitType.Star);
            // Star rows share whatever height the absolute footer row leaves. With 700 units of
            // height and a tab bar of 50, a facsimile sheet splits the remaining 650 into 455 for
            // the carousel and 195 for the comment area.
            AddRow(_isFacSimile ? 0.3 : 0.33, GridUnitType.Star);
            AddRow(App.TabBarHeight, GridUnitType.Absolute);

            // The carousel is built before the comment area, so the comment area's visibility
            // handler finds _carouselView set instead of taking its null early return.
            AddView(MakeCarouselArea(), 0, 0);
            AddView(MakeCommentArea(), 0, 1);
            AddView(MakeFooterArea(), 0, 2);
        }

        protected override View MakeCarouselArea()
        {
            // The template lambda runs once for each cell the carousel creates and reads
            // _currentOrientationValue at that moment, so only cells built after an orientation
            // change pick up the new layout.
            _carouselView = new CarouselViewControl
            {
                ItemTemplate = new DataTemplate(() =>
                {
                    Grid cell = new Grid
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        RowSpacing = 0
                    };

                    // Portrait stacks the question over the answers in a 7:3 height split; the
                    // else branch places them side by side in an 8:2 width split.
                    if (_currentOrientationValue == EOrientationValue.Portrait)
                    {
                        cell.ColumnDefinitions.Add(new ColumnDefinition
                        {
                            Width = new GridLength(1, GridUnitType.Star)
                        });

                        cell.RowDefinitions.Add(new RowDefinition
                        {
                            Height = new GridLength(0.7, GridUnitType.Star)
                        });

                        cell.RowDefinitions.Add(new RowDefinition
                        {
                            Height = new GridLength(0.3, GridUnitType.Star)
                        });

                        cell.Children.Add(MakeImageAndTextArea(false), 0, 0);
                        cell.Children.Add(MakeAnswerArea(), 0, 1);
                    }
                    else
                    {
                        cell.ColumnDefinitions.Add(new ColumnDefinition
                        {
                            Width = new GridLength(0.8, GridUnitType.Star)
                        });

                        cell.ColumnDefinitions.Add(new ColumnDefinition
                        {
                            Width = new GridLength(0.2, GridUnitType.Star)
                        });

                        cell.RowDefinitions.Add(new RowDefinition
                        {
                            Height = new GridLength(1, GridUnitType.Star)
                        });

                        cell.Children.Add(MakeImageAndTextArea(false), 0, 0);
                        cell.Children.Add(MakeAnswerArea(), 1, 0);
                    }

                    return cell;
                }),
                Position = _currentCarouselViewPosition,
                ItemsSource = ViewModel.SheetItemsList,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BindingContext = ViewModel,
                Orientation = CarouselViewOrientation.Horizontal
            };

            // These bindings are set after the initializer, so the view model's QuestionFocused
            // drives the position from here on, not the 0 held in _currentCarouselViewPosition.
            _carouselView.SetBinding(CarouselViewControl.PositionProperty, "QuestionFocused");
            _carouselView.SetBinding(IsEnabledProperty, "UITouchEnabled");

            // IsEnabled is bound to UITouchEnabled, so touch is turned back on once the carousel
            // settles on a position after a swipe or a position change.
            _carouselView.PositionSelected += (s, e) =>
            {
                ViewModel.SetTouchEnabled(true);
            };

            // Wraps the carousel over the progress bar, giving the bar 2% of the height in a 98:2
            // row split.
            Grid _panelGird = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                Margin = new Thickness(0, 0),
                Padding = new Thickness(3, 3),
                BackgroundColor = Color.FromHex("#FFFFFF"),
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star)} },
                RowDefinitions = {
                    new RowDefinition { Height = new GridLength (0.98, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength (0.02, GridUnitType.Star) } }
            };

            _panelGird.Children.Add(_carouselView, 0, 0);
            // The progress bar is the single instance created in the base constructor, already
            // bound to PercentageCompletion.
            _panelGird.Children.Add(_progressBar, 0, 1);

            return _panelGird;
        }
        protected override View MakeAnswerArea()
        {
            // In landscape the label is cut to the first character of the answer text, because the
            // answers sit in a narrow side column there.
            SSheetButton _trueButton = new SSheetButton
            {
                Text = _currentOrientationValue == EOrientationValue.Portrait ?
                                                   ERisposta.Vero.Text : ERisposta.Vero.Text.Substring(0,1),
                TextColor = Color.FromHex("#FFFFFF"),
                Command = ViewModel.AnswerCommand,
                CommandParameter = new AnswerWithIndex { Index = EIndexRisposta.N1, Answer = ERisposta.Vero },
                AutomationId = "TrueButton",
            };
            if (_currentOrientationValue == EOrientationValue.Portrait)
            {
                _trueButton.WidthRequest = 150;
            }
            // Each button's tint is bound to its own view model color property so the view model
            // can color each answer on its own; both buttons send an AnswerWithIndex with index N1
            // to AnswerCommand and differ only in the answer value.
            _trueButton.SetBinding(SSheetButton.TintColorProperty, "Answer11Color");

            SSheetButton _falseButton = new SSheetButton
            {
                Text = _currentOrientationValue == EOrientationValue.Portrait ?
                                                   ERisposta.Falso.Text : ERisposta.Falso.Text.Substring(0, 1),
                TextColor = Color.FromHex("#FFFFFF"),
                WidthRequest = _currentOrientationValue == EOrientationValue.Portrait ? 150 : 50,
                Command = ViewModel.AnswerCommand,
                CommandParameter = new AnswerWithIndex { Index = EIndexRisposta.N1, Answer = ERisposta.Falso },
                AutomationId = "FalseButton",
            };
            if (_currentOrientationValue == EOrientationValue.Portrait)
            {
                _falseButton.WidthRequest = 150;
            }
            _falseButton.SetBinding(SSheetButton.TintColorProperty, "Answer10Color");

            CachedImage _audioImage = new CachedImage
            {
                Source = MediaService.ResolveOSImagePath(AudioIconPath),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center
            };
            // The audio icon is shown only when the view model reports audio, and a tap on it runs
            // AudioCommand.
            _audioImage.SetBinding(IsVisibleProperty, "IsAudioButtonVisible");
            _audioImage.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = ViewModel.AudioCommand
            });

            // Tapping the answer alert sends an ERRORE_RISPOSTA error at index 0 to the pop-up
            // command; the question alert in the base class sends ERRORE_DOMANDA instead.
            TapGestureRecognizer _alert1TapGestureRecognizer = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
                Command = ViewModel.PopUpAlertTextCommand,
                CommandParameter = new ErrTra
                {
                    ErrorType = ETipoErroreScheda.ERRORE_RISPOSTA,
                    Index = 0
                }
            };

            AlertImage _answerAlertButton = new AlertImage();
            _answerAlertButton.SetBinding(IsVisibleProperty, "IsAlert1ButtonVisible");
            _answerAlertButton.SetBinding(CachedImage.SourceProperty, "Alert1SourceImage");
            _answerAlertButton.GestureRecognizers.Add(_alert1TapGestureRecognizer);

            Grid rispostaChiusa = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(3, 0),
                RowSpacing = 1,
                ColumnSpacing = 3
            };
            // Portrait lays out one row of four columns in a 1:4:4:1 ratio: alert, true, false,
            // audio. On facsimile sheets the row is given a 0.65 star height.
            if (_currentOrientationValue == EOrientationValue.Portrait)
            {
                rispostaChiusa.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength (_isFacSimile ? 0.65 : 1, GridUnitType.Star)
                });
                rispostaChiusa.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(0.1, GridUnitType.Star)
                });
                rispostaChiusa.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(0.4, GridUnitType.Star)
                });
                rispostaChiusa.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(0.4, GridUnitType.Star)
                });
                rispostaChiusa.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(0.1, GridUnitType.Star)
                });
                rispostaChiusa.Children.Add(_answerAlertButton, 0, 0);
                rispostaChiusa.Children.Add(_trueButton, 1, 0);
                rispostaChiusa.Children.Add(_falseButton, 2, 0);
                rispostaChiusa.Children.Add(_audioImage, 3, 0);
            }
            else
            {
                // Landscape lays out one column with the same controls in four rows. The row
                // heights of 0.2, 0.4, 0.4 and 0.2 act as a 1:2:2:1 ratio, since star values are
                // relative.
                rispostaChiusa.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                });
                rispostaChiusa.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(0.2, GridUnitType.Star)
                });
                rispostaChiusa.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(0.4, GridUnitType.Star)
                });
                rispostaChiusa.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(0.4, GridUnitType.Star)
                });
                rispostaChiusa.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(0.2, GridUnitType.Star)
                });
                rispostaChiusa.Children.Add(_answerAlertButton, 0, 0);
                rispostaChiusa.Children.Add(_trueButton, 0, 1);
                rispostaChiusa.Children.Add(_falseButton, 0, 2);
                rispostaChiusa.Children.Add(_audioImage, 0, 3);
            }

            // The card hugs the bottom edge in portrait and the right edge in landscape, and fills
            // the other direction.
            return new CardView
            {
                Content = rispostaChiusa,
                Margin = new Thickness(0),
                Padding = new Thickness(0, 3),
                VerticalOptions = _currentOrientationValue == EOrientationValue.Portrait ? 
                                  LayoutOptions.End : LayoutOptions.FillAndExpand,
                HorizontalOptions = _currentOrientationValue == EOrientationValue.Landscape ? 
                                    LayoutOptions.End : LayoutOptions.FillAndExpand,
            };
        }
    }
}
