/*
 * Drives the interactive classroom page. On construction it hooks the session manager's
 * state-change and close events, subscribes to the given session and saves its id in settings
 * under AulaInterattivaActiveSession. Each state change goes through Current_OnStateChanged: it
 * resends the candidate subscription when needed, copies the session data into bindable properties
 * through SetProperties, and then dispatches on Stato to show or hide the question popup bound to
 * this view model. Answers go out through InviaRispostaCommand. Leaving through the exit button or
 * the EndSession state asks for confirmation and then runs Dispose, which unhooks the handlers,
 * clears the stored id and disconnects.
 */
using System;
using System.Threading.Tasks;
using PriviMex.Enum;
using PriviMex.Model.Entities;
using PriviMex.Model.Entities.Media;
using PriviMex.Pages;
using PriviMex.Pages.Popup;
using PriviMex.RealtimeDatabase;
using PriviMex.RealtimeDatabase.Interface;
using PriviMex.RealtimeDatabase.Model;
using PriviMex.SettingsService;
using Application = Xamarin.Forms.Application;
using Rg.Plugins.Popup.Services;
using PriviMex.Util.HomeNotification;
using Xamarin.Forms;
using static PriviMex.Views.SheetComponents.QuizFrameElements.QuestionArea;

namespace PriviMex.ViewModels
{
    public class AulaWebViewModel : BaseViewModel
    {
        // Attributes
        private readonly int _candidateId;
        /// <summary>
        /// Set to true once SendSubscription has gone out for this candidate. A reconnect state
        /// that reports zero connected terminals clears it, so the next state change subscribes
        /// again.
        /// </summary>
        private bool _subscribeDone;
        /// <summary>
        /// Last state recorded by the HandleState methods; it can lag behind Stato and tells
        /// whether a question was already in progress.
        /// </summary>
        private EStatoAulaInterattiva _currentStatus;
        private QuestionParser questionParser;
        /// <summary>
        /// Nothing in this class sets it to anything but Waiting. HandleStateEndQuestion compares
        /// it with _currentStatus.
        /// </summary>
        public EStatoAulaInterattiva CurrentPage = EStatoAulaInterattiva.Waiting;

        // -  QUESTION - 
        public Sondaggio OldSondaggio { get; private set; }

        // - UI -
        public const string DisposeWebViewPropertyName = "DisposeWebView";
        bool _disposeWebView = false;

        public const string IdRisorsaPropertyName = "IdRisorsa";
        int _idRisorsa = 0;

        public const string KidPropertyName = "Kid";
        int _kid = 0;

        public const string ImagePathPropertyName = "ImagePath";
        string _imagePath = string.Empty;

        public const string SondaggioTextTraductionPropertyName = "SondaggioTextTraduction";
        string _sondaggioTextTraduction = null;

        public const string SondaggioTextPropertyName = "SondaggioText";
        string _sondaggioText = null;

        public const string FalseButtonInfoPropertyName = "FalseButtonInfo";
        string _falseButtonInfo = null;

        public const string TrueButtonInfoPropertyName = "TrueButtonInfo";
        string _trueButtonInfo = null;

        public const string AnswerButtonsVisibilityPropertyName = "AnswerButtonsVisibility";
        bool _answerButtonsVisibility = false;

        // -  QUESTION - 
        public const string SondaggioPropertyName = "Sondaggio";
        Sondaggio _sondaggio = null;
        public const string LinguaAttivaPropertyName = "LinguaAttiva";
        /// <summary>
        /// Language index passed to the question parser; 0 is the fallback that GetLinguaAttiva
        /// returns.
        /// </summary>
        private int _linguaAttiva = 0;
        public const string StatoPropertyName = "Stato";
        EStatoAulaInterattiva _stato = EStatoAulaInterattiva.Waiting;
        private Command _exitSessionCommand;
        private Command _inviaRispostaCommand;
        public const string InviaRispostaPropertyName = "InviaRispostaCommand";

        /// <summary>
        /// The handlers are attached before SubscribeToSession, so any event raised by the
        /// subscription call reaches them. The session id saved here is cleared again in Dispose.
        /// </summary>
        public AulaWebViewModel(string idSessione, ILocalSettingsService settingsService)
        {
            _candidateId = App.Candidate.GetId();
            DisposeWebView = false;
            SettingsService = settingsService;
            CrossSessionManager.Current.OnStateChanged += Current_OnStateChanged;
            CrossSessionManager.Current.OnSessionClosed += Current_OnSessionClosed;
            CrossSessionManager.Current.SubscribeToSession(idSessione);
            SettingsService.SetString("AulaInterattivaActiveSession", idSessione);
        }

        /// <summary>
        /// Rebuilds the parser from the current Sondaggio and refreshes the question text, its
        /// translation and the true/false button labels in LinguaAttiva. With no Sondaggio it
        /// builds an empty parser and leaves the text properties as they were.
        /// </summary>
        internal void InitializeQuestionParser()
        {
            if (Sondaggio != null)
            {
                questionParser = new QuestionParser(Sondaggio.TestoDomanda, Sondaggio.Opzioni.TestoRisposte);
                SondaggioText = questionParser.GetQuestionText();
                SondaggioTextTraduction = questionParser.GetQuestionTextTra(LinguaAttiva);
                TrueButtonInfo = questionParser.GetAnswerText(LinguaAttiva, (int)AnswerTextIndex.TrueAnswer);
                FalseButtonInfo = questionParser.GetAnswerText(LinguaAttiva, (int)AnswerTextIndex.FalseAnswer);
            }
            else
            {
                questionParser = new QuestionParser(string.Empty, string.Empty);
            }
        }

        // - UI PROPERTIES -
        public bool DisposeWebView { get { return _disposeWebView; } set { _disposeWebView = value; OnPropertyChanged(DisposeWebViewPropertyName); } }
        public int IdRisorsa { get { return _idRisorsa; } set { _idRisorsa = value; OnPropertyChanged(IdRisorsaPropertyName); } }
        public int Kid { get { return _kid; } set { _kid = value; OnPropertyChanged(KidPropertyName); } }
        public string ImagePath { get { return _imagePath; } set { _imagePath = value; OnPropertyChanged(ImagePathPropertyName); } }
        public string SondaggioTextTraduction { get { return _sondaggioTextTraduction; } set { _sondaggioTextTraduction = value; OnPropertyChanged(SondaggioTextTraductionPropertyName); } }
        public string SondaggioText { get { return _sondaggioText; } set { _sondaggioText = value; OnPropertyChanged(SondaggioTextPropertyName); } }
        public string FalseButtonInfo { get { return _falseButtonInfo; } set { _falseButtonInfo = value; OnPropertyChanged(FalseButtonInfoPropertyName); } }
        public string TrueButtonInfo { get { return _trueButtonInfo; } set { _trueButtonInfo = value; OnPropertyChanged(TrueButtonInfoPropertyName); } }
        public bool AnswerButtonsVisibility { get { return _answerButtonsVisibility; } set { _answerButtonsVisibility = value; OnPropertyChanged(AnswerButtonsVisibilityPropertyName); } }

        // -  QUESTION - 
        public Sondaggio Sondaggio
        {
            get { return _sondaggio; }
            set
            {
                // A value is taken only when one side is null or the question text differs. A
                // Sondaggio with the same TestoDomanda is ignored, so the parser and bound text
                // are not rebuilt and the stored instance keeps any Risposta set by SendAnswer.
                if (_sondaggio == null || value == null || _sondaggio.TestoDomanda != value.TestoDomanda)
                {
                    _sondaggio = value;
                    InitializeQuestionParser();
                    OnPropertyChanged(SondaggioPropertyName);
                }
            }
        }

        public int LinguaAttiva { get { return _linguaAttiva; } set { _linguaAttiva = value; OnPropertyChanged(LinguaAttivaPropertyName); } }

        /// <summary>
        /// Notifies only on a real change, so Stato being set both in Current_OnStateChanged and in
        /// SetProperties raises the event at most once per update.
        /// </summary>
        public EStatoAulaInterattiva Stato { get { return _stato; } set { if (value != _stato) { _stato = value; OnPropertyChanged(StatoPropertyName); } } }

        /// <summary>
        /// Runs on the UI thread. It pops the top modal page from this view model's Navigation when
        /// that exists and has modals, and otherwise pops from the main page. It does not call
        /// Dispose.
        /// </summary>
        private void Current_OnSessionClosed(object source, SessioneEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (Navigation != null)
                {
                    if (Navigation.ModalStack != null && Navigation.ModalStack.Count > 0)
                    {
                        Navigation.PopModalAsync();
                    }
                }
                else
                {
                    Application.Current.MainPage.Navigation.PopModalAsync();
                }
            });
        }

        /// <summary>
        /// Removes the candidate's subscription and then runs Dispose whether or not that call
        /// throws; an exception is only written to the console.
        /// </summary>
        internal async Task ResetSubscription()
        {
            try
            {
                CrossSessionManager.Current.RemoveSubscription(_candidateId);
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.StackTrace);
            }
            finally
            {
                Dispose();
            }
        }

        #region EXIT BUTTON EVENT
        public Command ExitSessionCommand
        {
            // Created on first read and cached.
            get { return _exitSessionCommand ?? (_exitSessionCommand = new Command(async () => await ExecuteExitSessionCommand())); }
        }

        /// <summary>
        /// IsBusy blocks a second tap while the dialog is open. ShowExitDialog clears it when the
        /// dialog closes, and because it is async void this method returns before that happens.
        /// </summary>
        protected async Task ExecuteExitSessionCommand()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            ShowExitDialog();
        }

        /// <summary>
        /// Only SI leaves the session, running ResetSubscription and then ExitSession; both reach
        /// Dispose. NO only releases IsBusy.
        /// </summary>
        internal async void ShowExitDialog()
        {
            var result = await Application.Current.MainPage.DisplayAlert("Attenzione", "Sei sicuro di voler uscire dalla lezione?", "SI", "NO");
            if (result)
            {
                await ResetSubscription();
                await ExitSession();
            }
            IsBusy = false;
        }
        #endregion

        /// <summary>
        /// Disposes the session link, raises DisposeWebView for bound views, closes any question
        /// popup and pops the modal page from the main page's navigation.
        /// </summary>
        protected async Task ExitSession()
        {
            Dispose();
            DisposeWebView = true;
            HideSondaggioPopup();
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }

        private void ResetHomeNotification()
        {
            new SHomeNotification(SettingsService).ResetHomeNotification(EBookItem.AULA);
        }

        /// <summary>
        /// Undoes the constructor: it resets the classroom home notification, clears the stored
        /// active session id, removes both event handlers and disconnects the session manager.
        /// </summary>
        public void Dispose()
        {
            ResetHomeNotification();
            SettingsService.SetString("AulaInterattivaActiveSession", string.Empty);
            CrossSessionManager.Current.OnStateChanged -= Current_OnStateChanged;
            CrossSessionManager.Current.OnSessionClosed -= Current_OnSessionClosed;
            CrossSessionManager.Current.Disconnect();
        }

        /// <summary>
        /// Order matters here. The reconnect check may clear _subscribeDone so that the
        /// subscription is resent within the same event. A Question state stores the new Sondaggio
        /// before Stato changes. SetProperties is awaited before HandleStateChanged, so the
        /// handlers see the new Kid, IdRisorsa and language. Example: RiconnessioneDispositivo with
        /// zero connected terminals clears the flag, and SendSubscription runs again.
        /// </summary>
        private async void Current_OnStateChanged(object source, SessioneEventArgs e)
        {
            if (e.Session.Stato == EStatoAulaInterattiva.RiconnessioneDispositivo)
            {
                if (e.Session.TerminaliConnessi.Count == 0)
                {
                    _subscribeDone = false;
                }
            }
            if (!_subscribeDone)
            {
                SubscribeToSession(e.Session);
            }
            if (e.Session.Stato == EStatoAulaInterattiva.Question)
            {
                Sondaggio = e.Session.Sondaggio;
            }
            Stato = e.Session.Stato;
            await SetProperties(e.Session);
            HandleStateChanged(e.Session);
        }

        /// <summary>
        /// Routes on Stato, which SetProperties has just refreshed; any state not listed is handled
        /// like Waiting.
        /// </summary>
        private async void HandleStateChanged(Sessione session)
        {
            if (Stato == EStatoAulaInterattiva.Waiting)
            {
                await HandleStateWaiting();
            }
            else if (Stato == EStatoAulaInterattiva.Question)
            {
                await HandleStateQuestion();
            }
            else if (Stato == EStatoAulaInterattiva.RiconnessioneDispositivo)
            {
                HandleStateReconnectDevice();
            }
            else if (Stato == EStatoAulaInterattiva.EndQuestion)
            {
                await HandleStateEndQuestion();
            }
            else if (Stato == EStatoAulaInterattiva.EndSession)
            {
                await HandleStateEndSession();
            }
            else if (Stato == EStatoAulaInterattiva.Image)
            {
                await HandleStateImage();
            }
            else
            {
                await HandleStateWaiting();
            }
        }

        /// <summary>
        /// A negative Kid skips this state. Otherwise it records Image and closes any open question
        /// popup.
        /// </summary>
        private async Task HandleStateImage()
        {
            if (Kid < 0)
            {
                return;
            }

            _currentStatus = EStatoAulaInterattiva.Image;
            HideSondaggioPopup();
        }

        /// <summary>
        /// When a question was current and CurrentPage matches it, this re-raises the Sondaggio
        /// change so bindings reread the question. It then records EndQuestion and opens the popup
        /// if none is open.
        /// </summary>
        private async Task HandleStateEndQuestion()
        {
            if (_currentStatus == EStatoAulaInterattiva.Question && CurrentPage == _currentStatus)
            {
                OnPropertyChanged(SondaggioPropertyName);
            }
            _currentStatus = EStatoAulaInterattiva.EndQuestion;
            if (!IsSondaggioPageShowed())
            {
                ShowSondaggioPopup();
            }
        }

        private async Task HandleStateWaiting()
        {
            _currentStatus = EStatoAulaInterattiva.Waiting;
            HideSondaggioPopup();
        }

        /// <summary>
        /// Counts any popup on the plugin's stack, not only the question popup.
        /// </summary>
        private bool IsSondaggioPageShowed()
        {
            return PopupNavigation.Instance.PopupStack.Count > 0;
        }

        /// <summary>
        /// Keeps at most one popup open by returning early when the stack is not empty.
        /// </summary>
        internal async void ShowSondaggioPopup()
        {
            if (IsSondaggioPageShowed())
            {
                return;
            }
            await OpenSondaggioPopup();
        }

        /// <summary>
        /// Handler for the popup's back tap: it resets CurrentPage and pops without first checking
        /// the stack.
        /// </summary>
        internal async Task ExitFromQuestionPopup()
        {
            CurrentPage = EStatoAulaInterattiva.Waiting;
            await PopPopupFromNavigationStack();
        }

        /// <summary>
        /// Does nothing when no popup is open.
        /// </summary>
        internal async void HideSondaggioPopup()
        {
            if (!IsSondaggioPageShowed())
            {
                return;
            }
            CurrentPage = EStatoAulaInterattiva.Waiting;
            await PopPopupFromNavigationStack();
        }

        /// <summary>
        /// Builds the popup bound to this view model and wires its back tap to
        /// ExitFromQuestionPopup. It then pushes the popup and waits for PageClosedTask, so the
        /// caller resumes only after the page closes.
        /// </summary>
        protected async Task OpenSondaggioPopup()
        {
            var popup = new SondaggioPopupPage<bool>(this);
            popup._tabBar.Back.GestureRecognizers.Add(new Xamarin.Forms.TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    await ExitFromQuestionPopup();
                })
            });

            await PushPopupOverNavigationStack(popup);
            await popup.PageClosedTask;
        }

        /// <summary>
        /// True while the last handled state is Question or EndQuestion.
        /// </summary>
        internal bool Questioning()
        {
            return _currentStatus == EStatoAulaInterattiva.Question || _currentStatus == EStatoAulaInterattiva.EndQuestion;
        }

        /// <summary>
        /// Skipped for a negative Kid. Otherwise it sets the image path from IdRisorsa and Kid. If
        /// a question was already in progress, it re-raises the Sondaggio change when there is no
        /// answer yet or when the answer belongs to this candidate. It then records Question and
        /// lets CheckStato show the popup.
        /// </summary>
        private async Task HandleStateQuestion()
        {
            if (Kid < 0)
            {
                return;
            }

            ImagePath = new SDravofenVGA(IdRisorsa, Kid, true).Path;

            if (Questioning())
            {
                if (Sondaggio != null && Sondaggio.Risposta != null)
                {
                    if (Sondaggio.Risposta.IdCandidato == _candidateId)
                    {
                        OnPropertyChanged(SondaggioPropertyName);
                    }
                }
                else
                {
                    OnPropertyChanged(SondaggioPropertyName);
                }
            }

            _currentStatus = EStatoAulaInterattiva.Question;
            CheckStato();
        }

        /// <summary>
        /// Shows the popup for Question or EndQuestion and hides it for every other state.
        /// </summary>
        private void CheckStato()
        {
            if (Stato == EStatoAulaInterattiva.Question || Stato == EStatoAulaInterattiva.EndQuestion)
            {
                ShowSondaggioPopup();
            }
            else if (Stato != EStatoAulaInterattiva.Question && Stato != EStatoAulaInterattiva.EndQuestion)
            {
                HideSondaggioPopup();
            }
        }

        private async Task HandleStateReconnectDevice()
        {
            _currentStatus = EStatoAulaInterattiva.RiconnessioneDispositivo;
        }

        private async Task HandleStateEndSession()
        {
            await ExecuteExitSessionCommand();
        }

        /// <summary>
        /// Returns the candidate's active language when ListingService has it for this kid, and 0
        /// otherwise. A kid of -1 gives 0 without any lookup.
        /// </summary>
        private async Task<int> GetLinguaAttiva(int kid)
        {
            //Controllo che il kid sia diverso da -1 perchè le immagini di conclusione corso
            //sono in italiano.

            if (kid == -1)
            {
                return 0;
            }

            int currentLanguage = App.Candidate.CodiceAttivo.IdLinguaAttiva;

            if (await ListingService.LanguageExists(kid, currentLanguage))
            {
                return currentLanguage;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// The language is resolved first so that the later Sondaggio assignment builds the parser
        /// in that language. OldSondaggio is dropped when the incoming question differs from the
        /// one last answered.
        /// </summary>
        private async Task SetProperties(Sessione session)
        {
            LinguaAttiva = await GetLinguaAttiva((int)session.Kid);
            IdRisorsa = (int)session.IdRisorsa;
            Kid = (int)session.Kid;
            Stato = session.Stato;

            if (Stato == EStatoAulaInterattiva.Question && Sondaggio != null)
            {
                if (!session.Sondaggio.Equals(OldSondaggio))
                {
                    OldSondaggio = null;
                }
            }
            // Answer buttons follow the new state; _currentStatus is still the one from before this
            // update until HandleStateChanged runs.
            AnswerButtonsVisibility = Stato == EStatoAulaInterattiva.Question || Stato == EStatoAulaInterattiva.EndQuestion;
            // Because the setter ignores a question with unchanged text, a resent copy of the same
            // question keeps the existing parser and answer.
            Sondaggio = session.Sondaggio;
        }

        /// <summary>
        /// Marks the subscription as done before sending, so later state changes skip it until a
        /// reconnect clears the flag.
        /// </summary>
        private void SubscribeToSession(Sessione session)
        {
            _subscribeDone = true;
            CrossSessionManager.Current.SendSubscription(_candidateId);
        }

        #region INVIA RISPOSTA BUTTON EVENT
        public Command InviaRispostaCommand
        {
            // Command<bool> receives the answer, true or false, as its parameter from the bound
            // button.
            get { return _inviaRispostaCommand ?? (_inviaRispostaCommand = new Command<bool>(async (bool param) => await ExecuteInviaRispostaCommand(param))); }
        }

        /// <summary>
        /// Sends on a worker thread. Any exception from SendAnswer is swallowed, so a failed send
        /// gives the user no feedback.
        /// </summary>
        protected async Task ExecuteInviaRispostaCommand(bool answer)
        {
            try
            {
                await Task.Run(() =>
                {
                    SendAnswer(answer);
                });
            }
            catch
            {
                // ignored
            }
        }
        #endregion

        /// <summary>
        /// Stores the returned reply on the current question and keeps the session's question as
        /// OldSondaggio, which SetProperties compares against incoming questions.
        /// </summary>
        private void SendAnswer(bool answer)
        {
            RealtimeDatabase.Model.Risposta risp = CrossSessionManager.Current.SendAnswer(answer, _candidateId);
            Sondaggio.Risposta = risp;
            OldSondaggio = CrossSessionManager.Current.CurrentSession.Sondaggio;
        }
    }
}
