/*
 * Connects this device to an interactive classroom session through CrossSessionManager and mirrors
 * every state the session reports. The constructor attaches the state and close handlers and the
 * player-ready listener, then subscribes to the session and saves its id in local settings. Each
 * state change is moved to the main thread and handled by HandleSession. HandleSession re-sends
 * this terminal's subscription when needed, refreshes the bound properties, and uses ShowPage,
 * HandleVideo or BackToAula so that at most one page sits over the waiting root, tracked in
 * CurrentPage. Leaving, whether the teacher ends the session or the user confirms, goes through
 * CloseSession, which returns to the root, calls Dispose and pops the modal page.
 */
using System;
using System.Threading.Tasks;
using PriviMex.Dependencies;
using PriviMex.Droid;
using PriviMex.Model.Entities.Media;
using PriviMex.Pages;
using PriviMex.Pages.Popup;
using PriviMex.RealtimeDatabase;
using PriviMex.RealtimeDatabase.Interface;
using PriviMex.RealtimeDatabase.Model;
using PriviMex.Services;
using PriviMex.SettingsService;
using PriviMex.Util;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// Drives the interactive classroom opened by a scanned code: follows the session the teacher
    /// changes and shows over the waiting page the image, the true/false poll or the classroom
    /// video of the current state; answers and the player state go back to the session.
    /// </summary>
    public class SessioneViewModel : BaseViewModel
    {
        /// <summary>
        /// Read once from App.Candidate. It identifies this terminal in every subscription, answer
        /// and player status sent.
        /// </summary>
        private readonly int _candidateId;
        /// <summary>
        /// Records whether SendSubscription has run for the current connection. HandleSession
        /// clears it on a reconnect with no terminals, so the subscription is sent again.
        /// </summary>
        private bool _subscribeDone;
        /// <summary>
        /// Set by Dispose. It makes later HandleSession and CloseSession calls do nothing.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// The mute state last applied to the player, so muteAudio is sent only when the session
        /// changes it.
        /// </summary>
        private bool _audioMuto;
        /// <summary>
        /// The frame last received for the video. A PlayVideo state with a different position
        /// triggers a seek before resuming.
        /// </summary>
        private long _posizioneFrame;

        /// <summary>
        /// The page shown over the waiting page: Waiting (none), Image, Question or LoadingVideo.
        /// </summary>
        public EStatoAulaInterattiva CurrentPage = EStatoAulaInterattiva.Waiting;

        /// <summary>
        /// The poll last answered, set in SendAnswer. HandleSession clears it when a Question state
        /// brings a different poll.
        /// </summary>
        public Sondaggio OldSondaggio { get; private set; }

        private string _imagePath = string.Empty;
        private Sondaggio _sondaggio;
        private int _linguaAttiva;
        /// <summary>
        /// Stays StartingSession until the first session state arrives.
        /// </summary>
        private EStatoAulaInterattiva _stato = EStatoAulaInterattiva.StartingSession;
        private Command _exitSessionCommand;
        private Command _inviaRispostaCommand;
        private Command _popUpImageCommand;

        public SessioneViewModel(INavigation navigation, string idSessione, ILocalSettingsService settingsService)
        {
            Navigation = navigation;
            SettingsService = settingsService;
            // App.Candidate must already be set when this view model is built.
            _candidateId = App.Candidate.GetId();

            // These handlers are attached before subscribing to the session. Dispose detaches the
            // same two.
            CrossSessionManager.Current.OnStateChanged += Current_OnStateChanged;
            CrossSessionManager.Current.OnSessionClosed += Current_OnSessionClosed;
            // The classroom player reports when the video is loaded; the teacher waits for every
            // terminal to be ready before playing.
            MessagingCenter.Subscribe<S360VideoPlayerActivity.VRActivityEventListener>(this, "playerReady", (sender) =>
            {
                CrossSessionManager.Current.SendPlayerStatus(_candidateId);
            });
            CrossSessionManager.Current.SubscribeToSession(idSessione);
            // This stored id is cleared again in Dispose.
            SettingsService.SetString(LocalSettingsService.AulaInterattivaActiveSession, idSessione);
        }

        public string ImagePath { get => _imagePath; set => SetProperty(ref _imagePath, value, nameof(ImagePath)); }

        public int LinguaAttiva { get => _linguaAttiva; set => SetProperty(ref _linguaAttiva, value, nameof(LinguaAttiva)); }

        public EStatoAulaInterattiva Stato { get => _stato; set => SetProperty(ref _stato, value, nameof(Stato)); }

        /// <summary>
        /// A poll with the same question keeps the object shown, and with it the answer sent.
        /// </summary>
        public Sondaggio Sondaggio
        {
            get => _sondaggio;
            set
            {
                if (value != null && !value.Equals(_sondaggio))
                {
                    _sondaggio = value;
                }
                // The notification is raised even when the old object is kept or the value is
                // null, so bindings refresh on every incoming poll.
                OnPropertyChanged(nameof(Sondaggio));
            }
        }

        public Command ExitSessionCommand
        {
            get { return _exitSessionCommand ?? (_exitSessionCommand = new Command(async () => await ExecuteExitSessionCommand())); }
        }

        public Command InviaRispostaCommand
        {
            // The bool parameter is the true/false answer coming from the view.
            get { return _inviaRispostaCommand ?? (_inviaRispostaCommand = new Command<bool>((answer) => SendAnswer(answer))); }
        }

        public Command PopUpImageCommand
        {
            // Opens the current ImagePath in a popup over the navigation stack.
            get { return _popUpImageCommand ?? (_popUpImageCommand = new Command(async () => await PushPopupOverNavigationStack(new ImagePopupPage(ImagePath)))); }
        }

        private void Current_OnStateChanged(object source, SessioneEventArgs e)
        {
            // The work runs on the main thread because it navigates and updates bound properties.
            // Any exception is shown as an alert instead of leaving the handler.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await HandleSession(e.Session);
                }
                catch (Exception ex)
                {
                    DisplayErrorAlert(ex.Message);
                }
            });
        }

        private void Current_OnSessionClosed(object source, SessioneEventArgs e)
        {
            // Uses the same main-thread hop. CloseSession itself does nothing if the session is
            // already disposed.
            Device.BeginInvokeOnMainThread(async () => await CloseSession());
        }

        private async Task HandleSession(Sessione session)
        {
            // Calls queued before Dispose that run after it stop here.
            if (_disposed)
            {
                return;
            }
            // A reconnect without terminals means this device's subscription was lost.
            if (session.Stato == EStatoAulaInterattiva.RiconnessioneDispositivo && session.TerminaliConnessi.Count == 0)
            {
                // The flag is set before sending, so the subscription goes out once per
                // connection: once on the first state after opening, and again after a lost
                // subscription.
                _subscribeDone = false;
            }
            if (!_subscribeDone)
            {
                _subscribeDone = true;
                CrossSessionManager.Current.SendSubscription(_candidateId);
            }

            // Both properties are refreshed on every state, whichever page follows.
            LinguaAttiva = await GetLinguaAttiva((int)session.Kid);
            ImagePath = new SDravofenVGA((int)session.IdRisorsa, (int)session.Kid, true).Path;
            // A different question in Question state clears OldSondaggio, so it no longer matches
            // the poll shown.
            if (session.Stato == EStatoAulaInterattiva.Question && session.Sondaggio != null && !session.Sondaggio.Equals(OldSondaggio))
            {
                OldSondaggio = null;
            }
            // Stato is set before the switch. SendAnswer accepts answers only while it is
            // Question, so an EndQuestion state closes answering at once.
            Stato = session.Stato;

            switch (session.Stato)
            {
                case EStatoAulaInterattiva.Image:
                    await ShowPage(EStatoAulaInterattiva.Image, () => new AulaImagePage(this));
                    break;
                case EStatoAulaInterattiva.Question:
                case EStatoAulaInterattiva.EndQuestion:
                    // A question state without poll data leaves the current page as it is.
                    if (session.Sondaggio == null)
                    {
                        break;
                    }
                    // When coming from another page, the stack returns to the root and _sondaggio
                    // is reset. This lets the setter below store the new poll even if it equals
                    // the old one. While the poll page stays up, an equal poll keeps the shown
                    // object and its answer.
                    if (CurrentPage != EStatoAulaInterattiva.Question)
                    {
                        await BackToAula();
                        _sondaggio = null;
                    }
                    Sondaggio = session.Sondaggio;
                    // ShowPage does nothing when the poll page is already up, so EndQuestion
                    // updates that same page through the Sondaggio binding.
                    await ShowPage(EStatoAulaInterattiva.Question, () => new SondaggioPage(this));
                    break;
                case EStatoAulaInterattiva.LoadingVideo:
                case EStatoAulaInterattiva.PlayVideo:
                case EStatoAulaInterattiva.PauseVideo:
                    // HandleVideo returns void and is not awaited, so HandleSession carries on
                    // without waiting for the player to be set up.
                    HandleVideo(session);
                    break;
                case EStatoAulaInterattiva.EndSession:
                    await CloseSession();
                    break;
                case EStatoAulaInterattiva.RiconnessioneDispositivo:
                    // Reconnection keeps the current page; only the subscription check above
                    // applies to it.
                    break;
                default:
                    // Any other state, such as Waiting or StartingSession, returns to the waiting
                    // page.
                    await BackToAula();
                    break;
            }
        }

        private async Task ShowPage(EStatoAulaInterattiva page, Func<Page> create)
        {
            // If the requested page is already shown, it is kept, so repeated states push nothing.
            if (CurrentPage == page)
            {
                return;
            }
            await BackToAula();
            await Navigation.PushAsync(create());
            // CurrentPage is set after the push, because BackToAula has just reset it to Waiting.
            CurrentPage = page;
        }

        /// <summary>
        /// The video opens paused in the classroom player; play, pause (at the teacher's frame)
        /// and mute follow the session.
        /// </summary>
        private async void HandleVideo(Sessione session)
        {
            // A missing Video becomes a new Video, so the checks below read its default fields.
            var video = session.Video ?? new Video();
            // The player is opened once per video: the first loading, play or pause state opens
            // it, and later states only adjust it.
            if (CurrentPage != EStatoAulaInterattiva.LoadingVideo)
            {
                await BackToAula();
                bool lowResolution = !SettingsService.GetBool(LocalSettingsService.VideoResolution);
                // The last argument asks for the 360° version of the resource, at the resolution
                // chosen in settings.
                var url = MediaService.GetDravofenMPG((int)session.IdRisorsa, App.Candidate.CodiceAttivo.IdListato, lowResolution, true).Path;
                _audioMuto = video.AudioMuto;
                _posizioneFrame = 0;
                await Navigation.PushAsync(new AulaVideoPlayerPage(url, video.AudioMuto) { BindingContext = this });
                CurrentPage = EStatoAulaInterattiva.LoadingVideo;
                // The native 360° view is started after the page is pushed, with the URL, the mute
                // flag and the cardboard setting.
                DependencyService.Get<IVideoWidgetView>().InitializeVideoviewAula(url, video.AudioMuto, SettingsService.GetBool(LocalSettingsService.CardboardIsEnabled));
            }
            if (video.AudioMuto != _audioMuto)
            {
                _audioMuto = video.AudioMuto;
                // The message carries 0 when muted and 1 otherwise.
                MessagingCenter.Send<SessioneViewModel, int>(this, "muteAudio", _audioMuto ? 0 : 1);
            }
            if (session.Stato == EStatoAulaInterattiva.PlayVideo)
            {
                // The teacher moved the playing video.
                if (video.PosizioneFrame != _posizioneFrame)
                {
                    // Example: the last frame seen was 0 and the teacher resumes at 1500. A seek
                    // to 1500 is sent, then resumeVideo with 1500, and 1500 is recorded.
                    MessagingCenter.Send<SessioneViewModel, int>(this, MessagingProtocol.SeekVideo, (int)video.PosizioneFrame);
                }
                MessagingCenter.Send<SessioneViewModel, int>(this, "resumeVideo", (int)video.PosizioneFrame);
                _posizioneFrame = video.PosizioneFrame;
            }
            else if (session.Stato == EStatoAulaInterattiva.PauseVideo)
            {
                // A pause also records the teacher's frame, so a later PlayVideo at that same
                // frame sends no seek.
                MessagingCenter.Send<SessioneViewModel, int>(this, "pauseVideo", (int)video.PosizioneFrame);
                _posizioneFrame = video.PosizioneFrame;
            }
        }

        /// <summary>
        /// Stops the classroom video if it plays and goes back to the waiting page.
        /// </summary>
        private async Task BackToAula()
        {
            // stopVideo is sent only while the classroom player is the current page.
            if (CurrentPage == EStatoAulaInterattiva.LoadingVideo)
            {
                MessagingCenter.Send<SessioneViewModel>(this, "stopVideo");
            }
            // The root is the waiting page, so popping is skipped when nothing sits over it.
            if (Navigation.NavigationStack.Count > 1)
            {
                await Navigation.PopToRootAsync();
            }
            CurrentPage = EStatoAulaInterattiva.Waiting;
        }

        private async Task<int> GetLinguaAttiva(int kid)
        {
            // Kid -1 marks the course closing images, which are in Italian only.
            if (kid == -1)
            {
                // Returns the same fallback value used below when the language is not found.
                return 0;
            }
            int currentLanguage = App.Candidate.CodiceAttivo.IdLinguaAttiva;
            // The active code's language is used only if LanguageExists confirms it for this Kid;
            // otherwise 0 is returned.
            return await ListingService.LanguageExists(kid, currentLanguage) ? currentLanguage : 0;
        }

        /// <summary>
        /// Answers are taken while the poll is open; the answer stays on the poll shown.
        /// </summary>
        private void SendAnswer(bool answer)
        {
            // Answers are ignored in EndQuestion and before the first poll arrives.
            if (Stato != EStatoAulaInterattiva.Question || Sondaggio == null)
            {
                return;
            }
            // The value returned by SendAnswer is kept on the poll, and the poll is recorded as
            // OldSondaggio until a different question arrives.
            Sondaggio.Risposta = CrossSessionManager.Current.SendAnswer(answer, _candidateId);
            OldSondaggio = Sondaggio;
        }

        protected async Task ExecuteExitSessionCommand()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            // Asks for confirmation; answering NO only clears IsBusy.
            var result = await Application.Current.MainPage.DisplayAlert("Attenzione", "Sei sicuro di voler uscire dalla lezione?", "SI", "NO");
            if (result)
            {
                // RemoveSubscription is sent only when the user leaves; a session ended by the
                // teacher closes without it.
                CrossSessionManager.Current.RemoveSubscription(_candidateId);
                await CloseSession();
            }
            IsBusy = false;
        }

        private async Task CloseSession()
        {
            if (_disposed)
            {
                return;
            }
            // The steps run in order. The video is stopped and the pages popped while CurrentPage
            // is still set, then the handlers are detached, then the modal page on the main page's
            // navigation is closed.
            await BackToAula();
            Dispose();
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }

        /// <summary>
        /// Leaves the session: the stored session id is cleared, the handlers detached and the
        /// classroom database disconnected. A second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            // The flag is set first, so a repeated call stops at the check above, and queued
            // HandleSession calls stop at their own check.
            _disposed = true;
            SettingsService.SetString(LocalSettingsService.AulaInterattivaActiveSession, string.Empty);
            MessagingCenter.Unsubscribe<S360VideoPlayerActivity.VRActivityEventListener>(this, "playerReady");
            CrossSessionManager.Current.OnStateChanged -= Current_OnStateChanged;
            CrossSessionManager.Current.OnSessionClosed -= Current_OnSessionClosed;
            CrossSessionManager.Current.Disconnect();
        }
    }
}
