using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using PriviMex.CommonInterface;
using PriviMex.ContactDemo;
using PriviMex.Dependencies;
using PriviMex.FacebookClient;
using PriviMex.Model.Entities.Badge;
using PriviMex.Model.Entities.Candidate;
using PriviMex.Model.Entities.Sheet;
using PriviMex.Pages;
using PriviMex.Pages.Popup;
using PriviMex.RealtimeDatabase;
using PriviMex.RealtimeDatabase.Interface;
using PriviMex.Repository;
using PriviMex.Services;
using PriviMex.SettingsService;
using PriviMex.Util;
using PriviMex.Views;
using PriviMex.Views.PopupContentView;
using PriviMex.Views.SheetComponents.QuizFrameBuilder;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// Base of every view model: property change notification, title and busy state, the page's
    /// navigation and the alerts and popups the view models share.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        private const string ErrorAlertTitle = "Attenzione";
        private const string ErrorAlertCancel = "Chiudi";
        private const string ShareBadgeErrorText = "Non è stato possibile condividere il badge su Facebook.";

        /// <summary>
        /// From this rating up the learner is sent to the store; below it the feedback form opens.
        /// </summary>
        private const int MinStarsForStore = 4;

        private string _title = string.Empty;
        private bool _isBusy;
        private DrivingSchoolService _drivingSchoolService;
        private SheetsService _sheetsService;
        private ListatoService _listingService;
        private Command _openReviewCommand;

        protected IProgressDialog _customProgressDialog = new SProgressDialog();

        public event PropertyChangedEventHandler PropertyChanged;

        public BaseViewModel()
        {
        }

        public INavigation Navigation { get; set; }

        public ILocalSettingsService SettingsService { get; set; }

        public DrivingSchoolService DrivingSchoolService
        {
            get => _drivingSchoolService ?? (_drivingSchoolService = new DrivingSchoolService(App.Database, App.MobileMgrManager));
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value, nameof(Title));
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value, nameof(IsBusy));
        }

        public virtual void OnAppearing()
        {
        }

        public virtual void OnDisappearing()
        {
        }

        /// <summary>
        /// Stores the value and notifies only when it changed and, if a validation is given, when
        /// the validation accepts it.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "",
            Action onChanged = null, Func<T, T, bool> validateValue = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            if (validateValue != null && !validateValue(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected async void DisplayErrorAlert(string message)
        {
            await Application.Current.MainPage.DisplayAlert(ErrorAlertTitle, message, ErrorAlertCancel);
        }

        protected Task PushPopupOverNavigationStack(PopupPage page)
        {
            return PopupNavigation.Instance.PushAsync(page);
        }

        protected Task PopPopupFromNavigationStack()
        {
            return PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// Shows the web-service picker and returns the chosen endpoint once its OK button is
        /// pressed.
        /// </summary>
        protected async Task<ETipoMobileMgr> OpenMobileMgrPopup()
        {
            var mobileMgrView = new MobileMgrView();
            var popup = new MobileMgrPopupPage<ETipoMobileMgr>(mobileMgrView);

            mobileMgrView.SelectedServiceEventHandler = async (sender, args) =>
            {
                await PopPopupFromNavigationStack();
                popup.PageClosedTaskCompletionSource.TrySetResult(mobileMgrView.tipoMobileMgr);
            };

            await PushPopupOverNavigationStack(popup);
            return await popup.PageClosedTask;
        }

        /// <summary>
        /// True while the learner uses the demo ("Trovami e Provami") rather than an account.
        /// </summary>
        public bool AppInDemo()
        {
            return App.Candidate is DemoCandidate;
        }

        /// <summary>
        /// Logs the learner out of this device: the stored candidate and code, the home menu and
        /// the school's start image are forgotten; deleteLocalSheets also drops the sheets stored
        /// for the active code (the server keeps the results).
        /// </summary>
        protected async Task ResetApp(ICandidate candidate, bool deleteLocalSheets)
        {
            var settingsService = SettingsService ?? new LocalSettingsService();
            settingsService.SetInt(LocalSettingsService.CandidateId, -1);
            settingsService.SetInt(LocalSettingsService.CodeId, -1);
            settingsService.SetString(LocalSettingsService.StartImageSource, Util.Strings.QuizAppLogoPath);

            if (candidate != null)
            {
                if (deleteLocalSheets && candidate.CodiceAttivo?.Listato != null)
                {
                    await new SheetsService(App.Database, App.MobileMgrManager).ResetSchede(candidate);
                }
                candidate.Reset();
            }

            App.CloudServicesManager?.DismissCloudServices();
            App.CloudServicesManager = null;
            App.BookInfo.Reset();
            App.Candidate = null;
        }

        /// <summary>
        /// The agenda, which a lesson notification and the home item open.
        /// </summary>
        protected async Task OpenAgendaPage()
        {
            await Navigation.PushAsync(new AgendaPage());
        }

        /// <summary>
        /// The school's offer, which a demo notification opens.
        /// </summary>
        protected async Task OpenDemoContact()
        {
            var viewModel = new DemoContactViewModel(Navigation, SettingsService ?? new LocalSettingsService(),
                DependencyService.Get<IContactDemo>(), DependencyService.Get<IContactDemoChatService>());
            await Navigation.PushAsync(new DemoContactPage(viewModel));
        }

        /// <summary>
        /// The chat, which a message notification and the home toolbar open.
        /// </summary>
        protected async Task ExecuteOpenMessagingPageCommand()
        {
            await Navigation.PushAsync(new MessagingPage());
        }

        /// <summary>
        /// The DRAVOFEN QR / code scanner page.
        /// </summary>
        protected async Task OpenScanPage()
        {
            await Navigation.PushAsync(new ScanPage());
        }

        /// <summary>
        /// The classroom is shown modally in its own navigation page, so the teacher's image, poll
        /// and video pages are pushed over it and popped back to it; the view models pop the modal
        /// when the session ends.
        /// </summary>
        protected async Task OpenAulaInterattivaPage(string idSessione)
        {
            await Navigation.PushModalAsync(new SNavigationPage(new AulaInterattivaPage(idSessione)));
        }

        /// <summary>
        /// Seconds the device clock is ahead of the classroom's token server, from the last
        /// LoadAulaRooms; a lesson's time window is checked with it.
        /// </summary>
        protected double AulaDeltaTime { get; private set; }

        /// <summary>
        /// The classroom lessons of the learner's school that invite the learner, read once.
        /// </summary>
        protected async Task<SAulaRoomList> LoadAulaRooms()
        {
            var rooms = new List<AulaRoom>();
            SessioneRoomsEventHandler onRooms = (source, e) => rooms = e.Rooms ?? rooms;
            CrossSessionManager.Current.OnSessionRooms += onRooms;
            try
            {
                AulaDeltaTime = await CrossSessionManager.Current.Authenticate();
                await CrossSessionManager.Current.HasInvitedToRoom(App.Candidate.IdMultisede);
            }
            finally
            {
                CrossSessionManager.Current.OnSessionRooms -= onRooms;
            }
            return new SAulaRoomList(rooms);
        }

        /// <summary>
        /// A lesson tapped in the agenda or on the home's Aula cards: a running one in its time
        /// window is joined, otherwise the learner answers the invite. True when an answer was sent.
        /// </summary>
        protected async Task<bool> AnswerOrJoinMeeting(AulaRoom aulaRoom)
        {
            if (aulaRoom.IsStarted() && aulaRoom.IsInRange(AulaDeltaTime))
            {
                await JoinMeeting(aulaRoom);
                return false;
            }

            var inviteStatusView = new InviteStatusView(aulaRoom);
            await ShowPopupUntilClosed(new PopupPage { Content = inviteStatusView }, closing => inviteStatusView.SelectedInviteStatusEventHandler = closing);
            var newStatus = inviteStatusView.NewStatus;
            if (newStatus == -1)
                return false;

            // The "IN AUTOSCUOLA" answer asks for a seat at the school.
            var checking = newStatus == (int)EMeetingResponse.Aula;
            if (checking)
                await PushPopupOverNavigationStack(new PopupPage { Content = new SCheckingView() });
            CrossSessionManager.Current.SendInviteStatus(App.Candidate.GetId(), newStatus, aulaRoom.AulaSessionId);
            aulaRoom.UpdateInviteStatus(newStatus);
            if (checking)
                await PopPopupFromNavigationStack();
            return true;
        }

        /// <summary>
        /// Once the DRAVOFEN Meet terms are accepted, asks the classroom provider to join the
        /// meeting as attendee (Annulla on the connection popup stops it) and opens its room page.
        /// </summary>
        protected async Task JoinMeeting(AulaRoom aulaRoom)
        {
            if (!await AcceptAulaDisclaimer())
                return;

            var connectionView = new SConnectionView();
            connectionView.SConnectionViewClosingEventHandler = async (s, e) => await PopPopupFromNavigationStack();
            try
            {
                IsBusy = true;
                var bbbManager = new BBBManager(aulaRoom.Id, App.Candidate.GetUsername(), App.Candidate.GetId().ToString());
                JObject json;
                await PushPopupOverNavigationStack(new PopupPage { Content = connectionView });
                try
                {
                    json = await bbbManager.RequestMeeting();
                }
                finally
                {
                    if (!connectionView.Dismiss)
                        await PopPopupFromNavigationStack();
                }
                if (connectionView.Dismiss)
                    return;

                var meeting = json == null ? new BBBMeeting() : bbbManager.BuildMeetingFromJson(new ParserJson(json));
                if (!meeting.IsValid())
                {
                    DisplayErrorAlert("Non è possibile entrare nella lezione: " + (json?["response"]?["message"] ?? "nessuna risposta dal server"));
                    return;
                }

                var roomUrl = meeting.GetUrl(aulaRoom.Id, App.AulaHttpController.Value.CounterRedirect++);
                await Navigation.PushModalAsync(new AulaWebPage(aulaRoom.AulaSessionId, roomUrl));
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The DRAVOFEN Meet terms, until the learner accepts them; the answer is stored.
        /// </summary>
        private async Task<bool> AcceptAulaDisclaimer()
        {
            var settings = SettingsService ?? new LocalSettingsService();
            if (settings.GetBool(LocalSettingsService.ShowAulaWebDisclaimer))
                return true;

            var disclaimerView = new AulaDisclaimerView();
            await ShowPopupUntilClosed(new AulaDisclaimerPopupPage<bool>(disclaimerView), closing => disclaimerView.DisclaimerAcceptedEventHandler = closing);
            settings.SetBool(LocalSettingsService.ShowAulaWebDisclaimer, disclaimerView.DisclaimerAccepted);
            return disclaimerView.DisclaimerAccepted;
        }

        /// <summary>
        /// Shows the popup until its view raises the closing event it is handed, or until the
        /// popup goes (the back button), which leaves the view's answer as it was.
        /// </summary>
        protected async Task ShowPopupUntilClosed(PopupPage popup, Action<EventHandler> setClosingHandler)
        {
            var closed = new TaskCompletionSource<bool>();
            setClosingHandler(async (s, e) =>
            {
                await PopPopupFromNavigationStack();
                closed.TrySetResult(true);
            });
            popup.Disappearing += (s, e) => closed.TrySetResult(true);
            await PushPopupOverNavigationStack(popup);
            await closed.Task;
        }

        /// <summary>
        /// Shares the badge's picture on Facebook and, once the post is published, marks the badge
        /// shared on the device. True when it was shared.
        /// </summary>
        protected async Task<bool> ShareBadgeOnFacebook(Badge badge)
        {
            badge.Init();
            var status = await DependencyService.Get<IFacebookHelper>().ShareLinkAsync(badge.ShareImageUri);
            if (status != FacebookActionStatus.Completed)
            {
                if (status == FacebookActionStatus.Error)
                {
                    DisplayErrorAlert(ShareBadgeErrorText);
                }
                return false;
            }

            badge.SetShared();
            if (badge is FacSimileBadge facSimileBadge)
            {
                await new FacSimileBadgeRepository(App.Database).UpdateSharedAsync(facSimileBadge);
            }
            else
            {
                await new TopicBadgeRepository(App.Database).UpdateSharedAsync((TopicsBadge)badge);
            }
            return true;
        }

        /// <summary>
        /// The tap on a badge of the badge pages: once shared, its Facebook icon turns to colour.
        /// </summary>
        protected async Task ShareBadgeView(BadgeView badgeView)
        {
            if (IsBusy)
            {
                return;
            }
            try
            {
                IsBusy = true;
                if (await ShareBadgeOnFacebook(badgeView.Badge))
                {
                    badgeView.UpdateFacebookImageStatus();
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The permission's status; one not yet granted is asked of the user first (the system
        /// question), and the answer is returned.
        /// </summary>
        protected async Task<PermissionStatus> CheckPermission(Permission permission)
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
            if (status != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(permission);
                if (results.ContainsKey(permission))
                {
                    status = results[permission];
                }
            }
            return status;
        }

        /// <summary>
        /// Opens the review popup. The parameter is true when the learner asked for it (settings):
        /// otherwise it shows only when PopupReview says it is time.
        /// </summary>
        public Command OpenReviewCommand
        {
            get
            {
                return _openReviewCommand ?? (_openReviewCommand = new Command<bool>(async askedByUser => await ExecuteOpenReviewCommand(askedByUser)));
            }
        }

        protected async Task ExecuteOpenReviewCommand(bool askedByUser)
        {
            var settings = SettingsService ?? new LocalSettingsService();

            if (!askedByUser)
            {
                if (!settings.GetBool(LocalSettingsService.ShowReview))
                    return;

                long.TryParse(settings.GetString(LocalSettingsService.LastShow), out long lastShow);
                var popupReview = new PopupReview(settings.GetString(LocalSettingsService.ReviewFirstShow), lastShow);
                if (!popupReview.ShowPopup())
                    return;

                settings.SetString(LocalSettingsService.LastShow, popupReview.GetLastShow().ToString());
                settings.SetString(LocalSettingsService.ReviewFirstShow, Strings.FirstReviewPopupShowed);
            }

            var reviewView = new ReviewView();
            var popup = new MobileMgrPopupPage<string>(reviewView);

            reviewView.ClosingEventHandler = async (sender, args) =>
            {
                await PopPopupFromNavigationStack();
                popup.PageClosedTaskCompletionSource.TrySetResult(null);
            };
            reviewView.NotNowEventHandler = async (sender, args) =>
            {
                // "Not now" starts the wait for the next popup again.
                settings.SetString(LocalSettingsService.LastShow, DateTime.Now.Ticks.ToString());
                await PopPopupFromNavigationStack();
                popup.PageClosedTaskCompletionSource.TrySetResult(null);
            };
            reviewView.FeedbackEventHandler = async (sender, args) =>
            {
                await PopPopupFromNavigationStack();
                popup.PageClosedTaskCompletionSource.TrySetResult(reviewView.StarInputResult);
            };

            await PushPopupOverNavigationStack(popup);
            var stars = await popup.PageClosedTask;
            if (stars == null)
                return;

            // A rating given is not asked for again.
            settings.SetBool(LocalSettingsService.ShowReview, false);

            if (int.Parse(stars) >= MinStarsForStore)
                DependencyService.Get<IInvokeMarket>().InvokeMarketPlace(true);
            else
                await OpenReviewFeedback(stars);
        }

        /// <summary>
        /// Asks a learner who rated poorly what is missing; Cancel (empty text) sends nothing.
        /// </summary>
        private async Task OpenReviewFeedback(string stars)
        {
            var feedBackView = new FeedBackView();
            await ShowPopupUntilClosed(new MobileMgrPopupPage<string>(feedBackView), closing => feedBackView.FeedbackViewClosingEventHandler = closing);
            if (string.IsNullOrEmpty(feedBackView.FeedBackText))
                return;

            ComposeFeedbackMail("Valutazione: " + stars + "/5\r\n" + feedBackView.FeedBackText);
        }

        /// <summary>
        /// Opens the feedback editor. "Not now" (null) sends nothing; "Send" mails the text as
        /// typed, an empty one included, with the ticket line support needs.
        /// </summary>
        protected async Task OpenFeedbackEditor()
        {
            var feedBackBodyView = new FeedBackBodyView();
            await ShowPopupUntilClosed(new MobileMgrPopupPage<string>(feedBackBodyView), closing => feedBackBodyView.FeedbackBodyViewClosingEventHandler = closing);
            if (feedBackBodyView.FeedBackExtraBody == null)
                return;

            ComposeFeedbackMail(feedBackBodyView.FeedBackExtraBody);
        }

        private void ComposeFeedbackMail(string body)
        {
            var ticket = App.Candidate != null ? Config.BuildTicket(App.Candidate) : string.Empty;
            DependencyService.Get<IMailComposer>().ComposeMail(body + ticket, Strings.HelpMailSubject, new[] { Strings.HelpMailTo });
        }

        public SheetsService SheetsService
        {
            get => _sheetsService ?? (_sheetsService = new SheetsService(App.Database, App.MobileMgrManager));
        }

        public ListatoService ListingService
        {
            get => _listingService ?? (_listingService = new ListatoService(App.Database, App.MobileMgrManager));
        }

        /// <summary>
        /// Builds the page of the sheet: statements (one or three per question) to mark true or
        /// false, letters A-D, or numbers 1-3. Its navigation is set by the caller.
        /// </summary>
        protected SheetPageCreator MakeSheetPageCreator(Sheet sheet)
        {
            var viewModel = new SheetViewModel(sheet);

            SheetPageBuilder builder;
            if (sheet.IsDoubleMode())
            {
                builder = viewModel.AnswersCount == 1 ? (SheetPageBuilder)new TrueOrFalseQuizFrameBuilder(viewModel)
                                                      : new TripleTrueOrFalseQuizFrameBuilder(viewModel);
            }
            else if (sheet.IsLetterMode())
            {
                builder = new MultipleChoiceABCDQuizFrameBuilder(viewModel);
            }
            else
            {
                builder = new MultipleChoice123QuizFrameBuilder(viewModel);
            }

            var creator = new SheetPageCreator();
            creator.SetSheetPageBuilder(builder);
            creator.CreateSheetPage(viewModel.IsBilingue, sheet.NeedsRightToLeftText(), sheet.IsFacSimile());
            return creator;
        }

        /// <summary>
        /// Opens the statistics of the active code once they are downloaded; the demo has none.
        /// </summary>
        protected async Task OpenStatsPage()
        {
            if (AppInDemo())
            {
                DisplayErrorAlert(Strings.StatsNotAvailableInDemoModeErrorText);
                return;
            }

            var viewModel = new StatsViewModel(Navigation);
            try
            {
                await viewModel.LoadStats();
            }
            catch (Exception)
            {
                DisplayErrorAlert(Strings.DownloadStatsErrorText);
                return;
            }
            await Navigation.PushAsync(new StatsPage(viewModel));
        }
    }
}
