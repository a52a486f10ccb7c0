/*
 * Shows one true/false poll question from a SessioneViewModel: an image, the question text with an
 * optional translation, a true and a false button, and an icon that toggles the translation.
 * QuestionParser turns the poll's question and answer strings into per-language texts.
 * ButtonQuestionManager is built from the view model's state, an answer index and the correct
 * index, and supplies the buttons' look. That look is applied when the page appears, right after
 * each button click, and whenever the view model reports a change of Sondaggio. The page listens
 * to PropertyChanged only between OnAppearing and OnDisappearing.
 */
using System;
using FFImageLoading.Forms;
using PriviMex.Services;
using PriviMex.Util;
using PriviMex.ViewModels;
using PriviMex.Views;
using PriviMex.Views.SheetComponents.QuizFrameElements;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using static PriviMex.Views.SheetComponents.QuizFrameElements.QuestionArea;

namespace PriviMex.Pages
{
    public class SondaggioPage : BasePage
    {
        private QuestionArea imageAndTextArea;
        private QuestionParser questionParser;

        private SSheetButton trueButton;
        private SSheetButton falseButton;

        /// <summary>
        /// Null when the BindingContext is not a SessioneViewModel; the constructor sets the
        /// context first so the lines below can read it.
        /// </summary>
        private SessioneViewModel ViewModel => BindingContext as SessioneViewModel;
        private const string SwitchLanguageIconPath = "ic_earth_144_blue.png";

        public SondaggioPage(SessioneViewModel viewModel)
        {
            Title = "Verifica";
            BindingContext = viewModel;
            BackgroundColor = Color.White;

            // The constructor reads Sondaggio and its Opzioni at once, so the view model must
            // already hold a poll with both strings set.
            questionParser = new QuestionParser(
                ViewModel.Sondaggio.TestoDomanda,
                ViewModel.Sondaggio.Opzioni.TestoRisposte);

            // LinguaAttiva is also the entry index used in QuestionParser: 0 means the first entry
            // only, and any other value turns on the translation line.
            bool twoLanguages = ViewModel.LinguaAttiva != 0;

            imageAndTextArea = new QuestionArea(
                twoLanguages,
                ViewModel.LinguaAttiva == (int)ELingua.ARABO,
                EOrientationValue.Portrait,
                true);

            // The alert button of the question area is not used on this page.
            imageAndTextArea.QuestionAlertButton.IsVisible = false;

            // The image source follows the view model's ImagePath property, so a new poll's image
            // arrives through the binding rather than through UpdateSondaggioPage.
            imageAndTextArea.Image.SetBinding(CachedImage.SourceProperty, "ImagePath");
            imageAndTextArea.QuestionText.Text = questionParser.GetQuestionText();
            imageAndTextArea.QuestionTextTraduction.Text = questionParser.GetQuestionTextTra(ViewModel.LinguaAttiva);
            imageAndTextArea.QuestionTextTraduction.IsVisible = twoLanguages;

            imageAndTextArea.Image.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = ViewModel.PopUpImageCommand
            });
            trueButton = new SSheetButton();
            falseButton = new SSheetButton();

            // Index 0 stands for the true answer here. Both buttons are restyled for that choice
            // before InviaRispostaCommand runs.
            trueButton.Clicked += (s, e) =>
            {
                var buttonQuestionManager = new ButtonQuestionManager(
                    ViewModel.Stato,
                    0,
                    (int)ViewModel.Sondaggio.CorrectAnswerIndex);

                trueButton.SetFromButtonInfo(buttonQuestionManager.GetTrueButtonInfo());
                falseButton.SetFromButtonInfo(buttonQuestionManager.GetFalseButtonInfo());
                ViewModel.InviaRispostaCommand.Execute(true);
            };

            // Same as the true button, but with answer index 1 and false sent to the command.
            falseButton.Clicked += (s, e) =>
            {
                var buttonQuestionManager = new ButtonQuestionManager(
                    ViewModel.Stato,
                    1,
                    (int)ViewModel.Sondaggio.CorrectAnswerIndex);

                trueButton.SetFromButtonInfo(buttonQuestionManager.GetTrueButtonInfo());
                falseButton.SetFromButtonInfo(buttonQuestionManager.GetFalseButtonInfo());
                ViewModel.InviaRispostaCommand.Execute(false);
            };
            
            // The icon appears only for LinguaAttiva 1 or 3, while the translation line shows for
            // any non-zero value, so other values get a translation with no toggle.
            CachedImage switchLanguageImage = new CachedImage
            {
                IsVisible = ViewModel.LinguaAttiva == 1 || ViewModel.LinguaAttiva == 3,
                Source = MediaService.ResolveOSImagePath(SwitchLanguageIconPath),
                Aspect = Aspect.AspectFit
            };
            
            var switchLanguageTap = new TapGestureRecognizer();
            // Tapping flips only the visibility; the translated text itself stays set.
            switchLanguageTap.Tapped += (sender, e) =>
            {
                imageAndTextArea.QuestionTextTraduction.IsVisible =
                    !imageAndTextArea.QuestionTextTraduction.IsVisible;
            };
            
            switchLanguageImage.GestureRecognizers.Add(switchLanguageTap);
            
            // Column 0 stays empty as a left margin matching the icon's column 3, and the buttons
            // share the two middle 0.35 columns. In each child entry the column comes before the
            // row.
            var buttonArea = new Grid
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(3, 0, 3, 3),
                RowSpacing = 1,
                ColumnSpacing = 3,
                RowDefinitions =
                {
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Star)}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = new GridLength(0.15, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(0.35, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(0.35, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(0.15, GridUnitType.Star)},
                },
                Children =
                {
                    {trueButton, 1, 0},
                    {falseButton, 2, 0},
                    {switchLanguageImage,3,0}
                }
            };

            // The question area takes 70% of the height and the buttons take 30%.
            var mainLayout = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                Margin = new Thickness(5),
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(0.7, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(0.3, GridUnitType.Star) }
                },
                Children =
                {
                    {imageAndTextArea,0,0},
                    {buttonArea,0,1}
                }
            };
            Content = mainLayout;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribed here and removed in OnDisappearing, so each appearance adds exactly one
            // handler.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            ViewModel.CurrentPage = EStatoAulaInterattiva.Question;

            // Passed to ButtonQuestionManager together with the correct index, unlike the click
            // handlers, which pass a fixed 0 or 1.
            var answerIndex = ViewModel.Sondaggio.GetSentAnswerIndex();
            var correctIndex = (int)ViewModel.Sondaggio.CorrectAnswerIndex;

            // Answer texts are set first with a fixed width of 150, then the manager's info is
            // applied over them for the current state.
            SButtonInfo sQuizButtonInfoTrue = new SButtonInfo
            {
                Text = questionParser.GetAnswerText(ViewModel.LinguaAttiva, (int)AnswerTextIndex.TrueAnswer),
                WidthRequest = 150
            };

            SButtonInfo sQuizButtonInfoFalse = new SButtonInfo
            {
                Text = questionParser.GetAnswerText(ViewModel.LinguaAttiva, (int)AnswerTextIndex.FalseAnswer),
                WidthRequest = 150
            };

            trueButton.SetFromButtonInfo(sQuizButtonInfoTrue);
            falseButton.SetFromButtonInfo(sQuizButtonInfoFalse);


            var buttonQuestionManager = new ButtonQuestionManager(ViewModel.Stato, answerIndex, correctIndex);

            trueButton.SetFromButtonInfo(buttonQuestionManager.GetTrueButtonInfo());
            falseButton.SetFromButtonInfo(buttonQuestionManager.GetFalseButtonInfo());
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other property changes are ignored; the work is posted to the main thread because it
            // touches the page's views.
            if (e.PropertyName == "Sondaggio")
                Device.BeginInvokeOnMainThread(() =>
                {
                    if(ViewModel.Sondaggio != null)
                        UpdateSondaggioPage();
                    else
                    {
                        // With no current poll, the previous poll's answer is cleared and
                        // OnDisappearing removes this handler, leaving the last poll on screen.
                        ViewModel.OldSondaggio.Risposta = null;
                        OnDisappearing();
                    }
                });
        }

        /// <summary>
        /// Repeats the text and button setup of the constructor and OnAppearing for the new poll;
        /// the translation's visibility is left as it was.
        /// </summary>
        private void UpdateSondaggioPage()
        {
            // A new poll replaces the parsed texts and the answer labels.
            questionParser =
                new QuestionParser(ViewModel.Sondaggio.TestoDomanda, ViewModel.Sondaggio.Opzioni.TestoRisposte);

            var answerIndex = ViewModel.Sondaggio.GetSentAnswerIndex();
            var correctIndex = (int)ViewModel.Sondaggio.CorrectAnswerIndex;

            trueButton.SetFromButtonInfo(new SButtonInfo { Text = questionParser.GetAnswerText(ViewModel.LinguaAttiva, (int)AnswerTextIndex.TrueAnswer), WidthRequest = 150 });
            falseButton.SetFromButtonInfo(new SButtonInfo { Text = questionParser.GetAnswerText(ViewModel.LinguaAttiva, (int)AnswerTextIndex.FalseAnswer), WidthRequest = 150 });

            var buttonQuestionManager = new ButtonQuestionManager(ViewModel.Stato, answerIndex, correctIndex);

            trueButton.SetFromButtonInfo(buttonQuestionManager.GetTrueButtonInfo());
            falseButton.SetFromButtonInfo(buttonQuestionManager.GetFalseButtonInfo());

            imageAndTextArea.QuestionText.Text = questionParser.GetQuestionText();
            imageAndTextArea.QuestionTextTraduction.Text = questionParser.GetQuestionTextTra(ViewModel.LinguaAttiva);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }
    }
    
    /// <summary>
    /// The "||"-separated entries form parallel per-language lists, with the question at index n
    /// matching the answers at index n.
    /// </summary>
    public class QuestionParser
    {
        private string[] _questionsArray;
        private string[] _answersArray;

        public QuestionParser(string domande, string risposte)
        {
            // Empty pieces are dropped, so "Q: a||||T: b" still gives two entries. Null strings
            // throw here, outside the try blocks of the getters.
            _questionsArray = domande.Split(new string[] {"||"}, StringSplitOptions.RemoveEmptyEntries);
            _answersArray = risposte.Split(new string[] {"||"}, StringSplitOptions.RemoveEmptyEntries);
        }

        public string GetQuestionText()
        {
            try
            {
                // The text after the first ':' is trimmed and returned. Without a ':', IndexOf
                // gives -1, so n is 0 and the whole entry is kept. An empty list throws, and the
                // catch turns that into an empty string.
                int n = _questionsArray[0].IndexOf(':') + 1;
                return _questionsArray[0].Substring(n).Trim();
            }
            catch
            {
                return string.Empty;
            }
            
        }

        /// <summary>
        /// Language 0 gives the same text as GetQuestionText, and an index past the last entry
        /// returns an empty string.
        /// </summary>
        public string GetQuestionTextTra(int lingua)
        {
            try
            {
                // The cut offset comes from the entry of the chosen language and is applied to it.
                int n = _questionsArray[lingua].IndexOf(':') + 1;
                return _questionsArray[lingua].Substring(n).Trim();
            }
            catch
            {
                return string.Empty;
            }
        }

        public string GetAnswerText(int lingua, int pos)
        {
            try
            {
                // Example: the question entry "Q: x" gives n = 2, and the answers entry "A:
                // yes_no" becomes " yes_no", which splits into " yes" and "no". The pieces are not
                // trimmed. Any out-of-range index or too-short entry returns "".
                int n = _questionsArray[lingua].IndexOf(':') + 1;
                // The answers entry is cut by the prefix offset of the same language's question and
                // then split on '_'.
                // pos 0 is the true answer and pos 1 the false one.
                return _answersArray[lingua].Substring(n).Split('_')[pos];
            }
            catch
            {
                return "";
            }
        }
    }
}
