/*
 * Shared base grid for quiz sheet pages: it holds the carousel, footer, comment area and progress
 * bar that subclasses build and place. Subclasses supply the carousel and answer areas, and they
 * use the helpers here to lay out rows and columns and to build the question, timer, footer and
 * comment parts. Every part binds to the SheetViewModel held as BindingContext and sends taps to
 * its commands. A font-size map is filled as question labels report their native size. The comment
 * area reads from that map when it becomes visible, so its text size is capped by the size
 * recorded for the current question.
 */
using System;
using System.Collections.Generic;
using FFImageLoading.Forms;
using PriviMex.Model.Entities.Sheet;
using PriviMex.ViewModels;
using PriviMex.Views.CarouselView;
using PriviMex.Views.SheetComponents.QuizFrameElements;
using PriviMex.Views.SheetComponents.SheetElements;
using Xamarin.Forms;
namespace PriviMex.Views.SheetComponents
{
    public abstract class SheetContainer : Grid
    {
        protected CarouselViewControl _carouselView;
        protected FooterArea _footerArea;
        protected CommentArea _commentArea;
        protected ProgressBar _progressBar;
        protected bool _isBilingue = false;
        protected bool _isTextRightToLeft = false;
        protected bool _isFacSimile = false;
        protected bool _footerExitButton = false;

        /// <summary>
        /// Maps question text to the native font size its label first reported. Questions with the
        /// same text share the first recorded size.
        /// </summary>
        protected Dictionary<string, float> _labelNativeFontSize;
        protected EOrientationValue _currentOrientationValue;
        protected int _currentCarouselViewPosition;

        protected abstract View MakeAnswerArea();

        //Main Area Form to override
        protected abstract View MakeCarouselArea();
        /// <summary>
        /// The constructor accepts any BaseViewModel, but every member that reads ViewModel needs a
        /// SheetViewModel; any other type makes this property null.
        /// </summary>
        protected SheetViewModel ViewModel { get { return BindingContext as SheetViewModel; } }

        public SheetContainer(BaseViewModel viewModel)
        {
            BindingContext = viewModel;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            Margin = new Thickness(0);
            RowSpacing = 0;

            // The carousel starts at position 0 unless a subclass changes this value before
            // building the carousel.
            _currentCarouselViewPosition = 0;
            _labelNativeFontSize = new Dictionary<string, float>();

            _progressBar = new ProgressBar()
            {
                ProgressColor = Color.FromHex("#004E90"),
                HeightRequest = 2,
                BackgroundColor = Color.FromHex("#EAEAEA"),
            };

            // Created here, before any subclass builds its layout, so that MakeCarouselArea can
            // place the bar under the carousel.
            _progressBar.SetBinding(ProgressBar.ProgressProperty, "PercentageCompletion");
        }
        protected void AddColumn(double value, GridUnitType type)
        {
            ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(value, type)
            });
        }
        protected void AddRow(double value, GridUnitType type)
        {
            RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(value, type)
            });
        }
        /// <summary>
        /// Places the view in the given column (left) and row (top) of this grid.
        /// </summary>
        protected void AddView(View view, int left, int top)
        {
            Children.Add(view, left, top);
        }
        protected Grid MakeImageAndTextArea(bool onlyPortrait = true)
        {
            QuestionArea _imageAndTextArea = new QuestionArea(_isBilingue, _isTextRightToLeft,
                                                              _currentOrientationValue, onlyPortrait);

            _imageAndTextArea.Image.SetBinding(CachedImage.SourceProperty, "Image");
            _imageAndTextArea.Image.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = ViewModel.PopUpImageCommand
            });
            _imageAndTextArea.QuestionText.SetBinding(Label.TextProperty, "QuestionText");

            _imageAndTextArea.QuestionTextTraduction.SetBinding(Label.TextProperty, "QuestionTextTraduction");
            _imageAndTextArea.QuestionTextTraduction.SetBinding(IsVisibleProperty, "IsQuestionTextTraductionVisible");

            _imageAndTextArea.QuestionNumberLabel.SetBinding(Label.TextProperty, "QuestionCountNumber");

            // Records a label's native font size the first time it changes, keyed by the label's
            // text. Changes that arrive before MakeCommentArea has run are ignored, because
            // _commentArea is still null then.
            _imageAndTextArea.QuestionText.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == MagicLabel.NativeFontSizeProperty.PropertyName)
                {
                    if (_commentArea == null || _imageAndTextArea == null)
                        return;
                    var _label = sender as MagicLabel;
                    if (!_labelNativeFontSize.ContainsKey(_label.Text))
                    {
                        _labelNativeFontSize.Add(_label.Text, _label.NativeFontSize);
                    }
                }
            };

            _imageAndTextArea.QuestionAlertButton.SetBinding(IsVisibleProperty, "IsQuestionAlertButtonVisible");
            _imageAndTextArea.QuestionAlertButton.SetBinding(CachedImage.SourceProperty, 
                                                             "AlertQuestionSourceImage");

            var _alertTapGestureRecognizer = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
                Command = ViewModel.PopUpAlertTextCommand,
                CommandParameter = new ErrTra
                {
                    ErrorType = ETipoErroreScheda.ERRORE_DOMANDA,
                    Index = 0
                }
            };

            _imageAndTextArea.QuestionAlertButton.GestureRecognizers.Add(_alertTapGestureRecognizer);
            return _imageAndTextArea;
        }
        /// <summary>
        /// The label is bound to TimerText and shown only while IsTimerVisible is true.
        /// </summary>
        protected View MakeTimerArea()
        {
            var _timerLabel = new MagicLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                IsTimer = true,
                TextColor = Color.FromHex("#000000"),
            };
            _timerLabel.SetBinding(Label.TextProperty, "TimerText");
            _timerLabel.SetBinding(IsVisibleProperty, "IsTimerVisible");
            return _timerLabel;
        }
        /// <summary>
        /// Needs MakeFooterArea to have run first. The flag makes a footer that is rebuilt later
        /// start with its exit button showing.
        /// </summary>
        public void ShowExitButton()
        {
            _footerArea.ShowExitButton();
            _footerExitButton = true;
        }

        public void Refresh()
        {
            // Clearing ItemsSource before setting it again makes the carousel see a change even
            // though the list reference is the same, so it reloads its cells; it then goes back to
            // the first item.
            _carouselView.ItemsSource = null;
            _carouselView.ItemsSource = ViewModel.SheetItemsList;
            _carouselView.Position = 0;
        }

        protected FooterArea MakeFooterArea()
        {
            _footerArea = new FooterArea(_isFacSimile, _isBilingue, _footerExitButton);

            _footerArea.ExitButton.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = ViewModel.ExitCommand
            });

            _footerArea.ManualButton.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = ViewModel.GetManualCommand
            });

            _footerArea.SwitchLanguageButton.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = ViewModel.SwitchLanguageCommand
            });

            // Previous is ignored on the first item (position 0). Next always runs and leaves any
            // limit to the view model's NextCommand.
            TapGestureRecognizer _backTapGestureRecognizer = new TapGestureRecognizer();
            _backTapGestureRecognizer.Tapped += (s, e) =>
            {
                if(_carouselView.Position > 0)
                    ViewModel.PreviousCommand.Execute(null);
            };
            _footerArea.PreviousButton.GestureRecognizers.Add(_backTapGestureRecognizer);

            TapGestureRecognizer _forwardTapGestureRecognizer = new TapGestureRecognizer();
            _forwardTapGestureRecognizer.Tapped += (s, e) =>
            {
                ViewModel.NextCommand.Execute(null);
            };
            _footerArea.NextButton.GestureRecognizers.Add(_forwardTapGestureRecognizer);

            return _footerArea;
        }
        protected CommentArea MakeCommentArea()
        {
            _commentArea = new CommentArea(_currentOrientationValue);

            _commentArea.Image.SetBinding(CachedImage.SourceProperty, "CommentImageSource");
            _commentArea.Image.SetBinding(IsVisibleProperty, "IsCommentImageVisible");
            _commentArea.Image.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = ViewModel.PopUpCommentImageCommand
            });
            _commentArea.Text.VerticalTextAlignment = TextAlignment.Center;
            _commentArea.Text.SetBinding(Label.TextProperty, "CommentText");

            _commentArea.SetBinding(IsVisibleProperty, "IsCommentVisible");

            {
                // When the comment area becomes visible, its text size is capped by the native
                // size recorded for the current question's text, or 0 when no size was recorded
                // for that text.
                _commentArea.PropertyChanged += (s, a) =>
                {
                    if (a.PropertyName == CommentArea.IsVisibleProperty.PropertyName)
                    {
                        if (_carouselView == null || _commentArea == null)
                            return;
                        if (_commentArea.IsVisible)
                        {
                            var _sheetItems = ViewModel.SheetItemsList;
                            // Indexes the item list with the carousel's current position, so the
                            // comment area is tied to the question on screen.
                            var _currentItem = _sheetItems[_carouselView.Position];
                            _commentArea.Text.MaxNativeFontSize = 
                                _labelNativeFontSize.TryGetValue(_currentItem.QuestionText, out var fontSize) ? fontSize : 0;
                        }
                    }
                };
            }

            return _commentArea;
        }
        /// <summary>
        /// Stores the new orientation for builders called later and passes it to the carousel if
        /// one exists. Views already built are not rebuilt here.
        /// </summary>
        public virtual void OnOrientationChanged(EOrientationValue newOrientation)
        {
            _currentOrientationValue = newOrientation;

            if (_carouselView != null)
            {
                _carouselView.ScreenOrientation = newOrientation;
            }
        }
    }
}
