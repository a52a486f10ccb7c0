/*
 * Shows a full-screen popup for the view model's Sondaggio: a question area with an image and
 * optional translated text, two answer buttons, and an icon that toggles the translation.
 * ButtonQuestionManager styles the buttons from the view model's Stato, the answer index already
 * sent and the correct answer index. This styling runs at construction, when a button is clicked,
 * in OnAppearing and again whenever the view model reports a new Sondaggio. The page listens to
 * PropertyChanged only between OnAppearing and OnDisappearing. When Sondaggio becomes null, it
 * clears the previous answer and calls the base disappearing logic instead of refreshing.
 */
using System.Threading.Tasks;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Pages;
using PriviMex.Services;
using PriviMex.Util;
using PriviMex.ViewModels;
using PriviMex.Views;
using PriviMex.Views.SheetComponents.QuizFrameElements;
using Xamarin.Forms;
using static FFImageLoading.Forms.CachedImage;
using static PriviMex.Views.SheetComponents.QuizFrameElements.QuestionArea;

namespace PriviMex.Pages.Popup
{
    public class SondaggioPopupPage<T> : PopupPage

    {
        /// <summary>
        /// Null if BindingContext is anything other than an AulaWebViewModel.
        /// </summary>
        AulaWebViewModel ViewModel => BindingContext as AulaWebViewModel;
        QuestionArea imageAndTextArea;
        /// <summary>
        /// Replaced whenever a new Sondaggio arrives, so the texts read from it always belong to
        /// the current question.
        /// </summary>
        QuestionParser questionParser;
        SSheetButton trueButton;
        SSheetButton falseButton;
        const string SwitchLanguageIconPath = "ic_earth_144_blue.png";
        public TabBarView _tabBar;
        
        
        public SondaggioPopupPage(AulaWebViewModel viewModel)
        {
            BindingContext = viewModel;
            PageClosedTaskCompletionSource = new TaskCompletionSource<T>();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            // Reads Sondaggio at construction, so the view model must already hold one when the
            // page is created.
            questionParser = new QuestionParser(ViewModel.Sondaggio.TestoDomanda, ViewModel.Sondaggio.Opzioni.TestoRisposte);

            // A LinguaAttiva of 0 means one language: the translation text is then hidden and no
            // translated text is shown.
            bool twoLanguages = ViewModel.LinguaAttiva != 0;

            // The second argument is true only when LinguaAttiva equals ELingua.ARABO.
            imageAndTextArea = new QuestionArea(twoLanguages, ViewModel.LinguaAttiva == (int)ELingua.ARABO , EOrientationValue.Portrait, true)
            {
                Margin = new Thickness(8, 0)
             
            };
            imageAndTextArea.QuestionAlertButton.IsVisible = false;
            imageAndTextArea.Image.SetBinding(CachedImage.SourceProperty, "ImagePath");
            imageAndTextArea.QuestionText.Text = questionParser.GetQuestionText();
            imageAndTextArea.QuestionTextTraduction.Text = questionParser.GetQuestionTextTra(ViewModel.LinguaAttiva);
            imageAndTextArea.QuestionTextTraduction.IsVisible = twoLanguages;
            imageAndTextArea.Image.GestureRecognizers.Add(new TapGestureRecognizer());

            trueButton = new SSheetButton { Margin = new Thickness(0, 0, 0, 16) };
            falseButton = new SSheetButton { Margin = new Thickness(0, 0, 0, 16) };
            trueButton.SetBinding(Button.TextProperty, "TrueButtonInfo");
            falseButton.SetBinding(Button.TextProperty, "FalseButtonInfo");

            // Only the Question and EndQuestion states get state-based styling at construction; in
            // other states the buttons keep just their bound texts until OnAppearing.
            if (ViewModel.Stato == EStatoAulaInterattiva.Question || ViewModel.Stato == EStatoAulaInterattiva.EndQuestion)
            {
                var buttonQuestionManager = new ButtonQuestionManager(ViewModel.Stato, ViewModel.Sondaggio.GetSentAnswerIndex(), (int)ViewModel.Sondaggio.CorrectAnswerIndex);
                trueButton.SetFromButtonInfo(buttonQuestionManager.GetTrueButtonInfo());
                falseButton.SetFromButtonInfo(buttonQuestionManager.GetFalseButtonInfo());
            }

            trueButton.Clicked += (s, e) =>
            {
                // The true button sends index 0 and the false button index 1 as the chosen answer.
                // The buttons are restyled as if that answer were already sent, then the command
                // runs with the matching bool.
                var buttonSet = new ButtonQuestionManager(ViewModel.Stato, 0, (int)ViewModel.Sondaggio.CorrectAnswerIndex);
                trueButton.SetFromButtonInfo(buttonSet.GetTrueButtonInfo());
                falseButton.SetFromButtonInfo(buttonSet.GetFalseButtonInfo());
                ViewModel.InviaRispostaCommand.Execute(true);
            };

            falseButton.Clicked += (s, e) =>
            {
                var buttonSet = new ButtonQuestionManager(ViewModel.Stato, 1, (int)ViewModel.Sondaggio.CorrectAnswerIndex);
                trueButton.SetFromButtonInfo(buttonSet.GetTrueButtonInfo());
                falseButton.SetFromButtonInfo(buttonSet.GetFalseButtonInfo());
                ViewModel.InviaRispostaCommand.Execute(false);
            };

            // The icon shows only when LinguaAttiva is 1 or 3. Its tap flips the translation
            // visibility, overriding what was set from twoLanguages.
            var switchLanguageImage = new CachedImage()
            {
                IsVisible = (ViewModel.LinguaAttiva == 1 || ViewModel.LinguaAttiva == 3),
                Source = MediaService.ResolveOSImagePath(SwitchLanguageIconPath),
                Aspect = Aspect.AspectFit,
            };
            var switchLanguageTapGesture = new TapGestureRecognizer();
            switchLanguageTapGesture.Tapped += (s, e) =>
            {
                imageAndTextArea.QuestionTextTraduction.IsVisible = !imageAndTextArea.QuestionTextTraduction.IsVisible;
            };
            switchLanguageImage.GestureRecognizers.Add(switchLanguageTapGesture);
    

            //RISPOSTE
            var answersLayout = new Grid
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.35, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.35, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) }
                },
                RowSpacing = 1,
                ColumnSpacing = 3,
                Padding = new Thickness(3, 0, 3, 3)
            };
           


            answersLayout.Children.Add(trueButton, 1, 0);
            answersLayout.Children.Add(falseButton, 2, 0);
            answersLayout.Children.Add(switchLanguageImage, 3, 0);

            _tabBar = new TabBarView("Verifica", "");
            // The tab bar takes its natural height, and the remaining height is split 80/20
            // between the question area and the answer row.
            var content = new Grid
            {
                



                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                BackgroundColor = Color.White,
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                },
                RowDefinitions =
                {
                    new RowDefinition{ Height = GridLength.Auto },
                    new RowDefinition{ Height = new GridLength(0.8, GridUnitType.Star) },
                    new RowDefinition{ Height = new GridLength(0.2, GridUnitType.Star) },
                },

            };

           
            content.Children.Add(_tabBar, 0, 0);
            content.Children.Add(imageAndTextArea, 0, 1);
            content.Children.Add(answersLayout, 0, 2);
            

            Content = content;
            this.BackgroundColor = Color.White;
           
           
        }

        /// <summary>
        /// Animates opacity to 1 over 250 ms once the appearing animation has finished.
        /// </summary>
        protected override void OnAppearingAnimationEnd()
        {
           
            Content.FadeTo(1, 250);
          
            base.OnAppearingAnimationEnd();
        }

        protected override void OnDisappearingAnimationBegin()
        {
          
            Content.FadeTo(1, 250);
          
            base.OnDisappearingAnimationBegin();
        }

        /// <summary>
        /// Returning true marks the hardware back press as handled, so it does not trigger default
        /// back navigation.
        /// </summary>
        protected override bool OnBackButtonPressed() => true;

        // Invoked when background is clicked
        protected override bool OnBackgroundClicked() => true;


        /// <summary>
        /// The handler is attached here and detached in OnDisappearing, so updates reach the page
        /// only while it is shown.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;

            ViewModel.CurrentPage = EStatoAulaInterattiva.Question;
            var sentIndex = ViewModel.Sondaggio.GetSentAnswerIndex();
            int currentCorrectIndex = (int)ViewModel.Sondaggio.CorrectAnswerIndex;
            // The plain answer texts with a 150 width are applied first. The ButtonQuestionManager
            // info is applied after them, so the state-dependent info is the last one set on each
            // button.
            var trueInfo = new SButtonInfo()
            {
                Text = questionParser.GetAnswerText(ViewModel.LinguaAttiva, (int)AnswerTextIndex.TrueAnswer),
                WidthRequest = 150
            };

            var falseInfo = new SButtonInfo()
            {
                Text = questionParser.GetAnswerText(ViewModel.LinguaAttiva, (int)AnswerTextIndex.FalseAnswer),
                WidthRequest = 150
            };
   

            trueButton.SetFromButtonInfo(trueInfo);
            falseButton.SetFromButtonInfo(falseInfo);
        
            var buttonSub = new ButtonQuestionManager(ViewModel.Stato, sentIndex, currentCorrectIndex);
            trueButton.SetFromButtonInfo(buttonSub.GetTrueButtonInfo());
            falseButton.SetFromButtonInfo(buttonSub.GetFalseButtonInfo());
        }

        /// <summary>
        /// Reacts only to Sondaggio or AnswerButtonsVisibility changes.
        /// Device.BeginInvokeOnMainThread runs the work on the UI thread, which Xamarin.Forms
        /// requires for changing views.
        /// </summary>
        void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AulaWebViewModel.Sondaggio) || e.PropertyName == nameof(AulaWebViewModel.AnswerButtonsVisibility))
            {
                Device.BeginInvokeOnMainThread(() => {
                    if (ViewModel.Sondaggio != null)
                     UpdateSondaggioPage();
                    else
                    {
                        ViewModel.OldSondaggio.Risposta = null;
                        // This calls the base class's OnDisappearing, not this class's override,
                        // so the handler detach in the override does not run on this path.
                        base.OnDisappearing();
                    }
                });
            }
        }

        /// <summary>
        /// Replaces the parsed texts and the answer labels, restyles the buttons from the new poll's
        /// sent and correct indices, then replaces the question and translation texts. Translation
        /// visibility is left as the user set it.
        /// </summary>
        void UpdateSondaggioPage()
        {
            // Replacing the field also changes what a later OnAppearing reads for the answer
            // texts.
            questionParser = new QuestionParser(ViewModel.Sondaggio.TestoDomanda, ViewModel.Sondaggio.Opzioni.TestoRisposte);

            var sentIndex = ViewModel.Sondaggio.GetSentAnswerIndex();
            int currentCorrectIndex = (int)ViewModel.Sondaggio.CorrectAnswerIndex;
            trueButton.SetFromButtonInfo(new SButtonInfo { Text = questionParser.GetAnswerText(ViewModel.LinguaAttiva, (int)AnswerTextIndex.TrueAnswer), WidthRequest = 150 });
            falseButton.SetFromButtonInfo(new SButtonInfo { Text = questionParser.GetAnswerText(ViewModel.LinguaAttiva, (int)AnswerTextIndex.FalseAnswer), WidthRequest = 150 });
            var buttonSub = new ButtonQuestionManager(ViewModel.Stato, sentIndex, currentCorrectIndex);
            trueButton.SetFromButtonInfo(buttonSub.GetTrueButtonInfo());
            falseButton.SetFromButtonInfo(buttonSub.GetFalseButtonInfo());

            imageAndTextArea.QuestionText.Text = questionParser.GetQuestionText();
            imageAndTextArea.QuestionTextTraduction.Text = questionParser.GetQuestionTextTra(ViewModel.LinguaAttiva);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }

        /// <summary>
        /// Same branch as the PropertyChanged handler, but it runs on the caller's thread instead
        /// of being posted to the main thread.
        /// </summary>
        private void UpdateOrCloseSondaggioPage() {
            if (ViewModel.Sondaggio != null)
                UpdateSondaggioPage();
            else {
                ViewModel.OldSondaggio.Risposta = null;
                base.OnDisappearing();
            }
        }
       

        /// <summary>
        /// Exposes the task of the completion source created in the constructor, so callers can
        /// await it.
        /// </summary>
        public Task<T> PageClosedTask { get { return PageClosedTaskCompletionSource.Task; } }
        public TaskCompletionSource<T> PageClosedTaskCompletionSource { get; set; }
    }
  
}
