/*
 * Backs the home springboard. The items come from SHomePageItemSource once, at construction.
 * Badges reach them two ways: HomeNotification messages while the view model lives, and stored
 * flags checked on every appearing. Selecting an item clears its badge and switches on IdBook to
 * open that feature. The classroom item joins a running lesson, waits for one about to start or
 * lists the coming ones. DisplayPolicyPopupAndWhatsNew shows the privacy, demo-info and what's-new
 * popups in turn, each only until its settings key is stored. IsBusy keeps item taps from
 * overlapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PriviMex.Dependencies;
using PriviMex.Enum;
using PriviMex.Pages;
using PriviMex.Pages.Popup;
using PriviMex.Services;
using PriviMex.SettingsService;
using PriviMex.Util;
using PriviMex.Util.HomeNotification;
using PriviMex.Views;
using PriviMex.Views.Item;
using PriviMex.Views.PopupContentView;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// Home springboard: one item per feature of the learner's access (full or demo), the avatar
    /// and the school's banner. Each item opens its feature's page; "Esci" ends the demo.
    /// </summary>
    public class HomeViewModel : BaseViewModel
    {
        /// <summary>
        /// Property names passed to SetProperty; each must match its property's name for the
        /// binding to refresh.
        /// </summary>
        public const string AvatarPathPropertyName = "AvatarPath";
        public const string DrivingSchoolImagePropertyName = "DrivingSchoolImage";

        private const string HomeTitle = "Home";
        private const string DefaultAvatarImage = "ic_account.png";
        private const string ExitAlertTitle = "Esci";
        private const string ExitAlertText = "Vuoi uscire dalla modalità demo?";
        private const string NoAulaRoomsText = "Non ci sono lezioni in programma.";
        /// <summary>
        /// Interval between the lesson polls in WaitAndJoinMeeting: one request to LoadAulaRooms
        /// every 5 seconds.
        /// </summary>
        private const int WaitingRefreshMilliseconds = 5000;

        private string _avatarPath = string.Empty;
        private string _drivingSchoolImage = string.Empty;

        private Command _bookSelectedCommand;
        private Command _openBadgePageCommand;
        private Command _openMessagingPageCommand;
        private Command _openAccountSettingsCommand;
        private Command _openDrivingSchoolPageCommand;
        private Command _displayPolicyPopupAndWhatsNewCommand;
        /// <summary>
        /// Set while the popups run, so a second call from another appearing returns instead of
        /// showing them twice.
        /// </summary>
        private bool _displayingPolicyPopups;

        public HomeViewModel(INavigation navigation, ILocalSettingsService settingsService)
        {
            Navigation = navigation;
            SettingsService = settingsService;
            Title = HomeTitle;
            // Items are fixed here; a later change of the candidate's access does not rebuild the
            // list.
            DravofenBooks = SHomePageItemSource.GetSource(App.Candidate);
            // Each HomeNotification message sets the badge and count on the items whose IdBook
            // matches the message's BookItem.
            MessagingCenter.Subscribe<SHomeNotification, SHomeNotificationParam>(this, MessagingProtocol.HomeNotification, (sender, param) => ShowNotification(param.BookItem, param.Enabled, param.Count));
        }

        public IEnumerable<BookItem> DravofenBooks { get; }

        public bool ChatEnabled => App.Candidate != null && App.Candidate.ChatEnabled();

        public string AvatarPath
        {
            get => _avatarPath;
            set => SetProperty(ref _avatarPath, value, AvatarPathPropertyName);
        }

        public string DrivingSchoolImage
        {
            get => _drivingSchoolImage;
            set => SetProperty(ref _drivingSchoolImage, value, DrivingSchoolImagePropertyName);
        }

        public Command BookSelectedCommand
        {
            get { return _bookSelectedCommand ?? (_bookSelectedCommand = new Command<BookItem>(async (book) => await ExecuteBookSelectedCommand(book))); }
        }

        public Command OpenBadgePageCommand
        {
            get { return _openBadgePageCommand ?? (_openBadgePageCommand = new Command(async () => await Navigation.PushAsync(new BadgePage()))); }
        }

        public Command OpenMessagingPageCommand
        {
            get { return _openMessagingPageCommand ?? (_openMessagingPageCommand = new Command(async () => await ExecuteOpenMessagingPageCommand())); }
        }

        public Command OpenAccountSettingsCommand
        {
            get { return _openAccountSettingsCommand ?? (_openAccountSettingsCommand = new Command(() => MessagingCenter.Send(this, MessagingProtocol.OpenAccountSettingsPage))); }
        }

        public Command OpenDrivingSchoolPageCommand
        {
            get { return _openDrivingSchoolPageCommand ?? (_openDrivingSchoolPageCommand = new Command(async () => await PushDrivingSchoolPage())); }
        }

        public Command DisplayPolicyPopupAndWhatsNewCommand
        {
            get { return _displayPolicyPopupAndWhatsNewCommand ?? (_displayPolicyPopupAndWhatsNewCommand = new Command(() => DisplayPolicyPopupAndWhatsNew())); }
        }

        /// <summary>
        /// The avatar and the school's banner may have changed on another tab, and badges may have
        /// been stored meanwhile (e.g. the school's new quiz sheets).
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();

            var homeNotification = new SHomeNotification(SettingsService);
            foreach (var book in DravofenBooks)
            {
                // Only a set flag updates the badge; otherwise the item keeps its current badge,
                // since ShowNotification is not called with false here. The count is read only
                // when the flag is set.
                if (homeNotification.GetEnabledAndReset((EBookItem)book.IdBook))
                {
                    ShowNotification((EBookItem)book.IdBook, true, homeNotification.GetCountAndReset((EBookItem)book.IdBook));
                }
            }

            var avatar = SettingsService.GetString(LocalSettingsService.Avatar);
            // An empty stored avatar falls back to the default icon, with its path resolved for
            // the current platform.
            AvatarPath = string.IsNullOrEmpty(avatar) ? (string)MediaService.ResolveOSImagePath(DefaultAvatarImage) : avatar;
            DrivingSchoolImage = DrivingSchoolService.GetDrivingSchoolImageUrl(SettingsService);
        }

        protected async Task ExecuteBookSelectedCommand(BookItem book)
        {
            if (IsBusy || book == null)
                return;
            try
            {
                IsBusy = true;
                // The badge is cleared before navigating, even for an IdBook that matches no case.
                ShowNotification((EBookItem)book.IdBook, false, 0);
                // An IdBook that matches no case only clears the badge and opens nothing.
                switch (book.IdBook)
                {
                    case (int)EBookItem.QUIZ:
                        await Navigation.PushAsync(new BooksListPage(new BooksListViewModel(Navigation)));
                        break;
                    case (int)EBookItem.MEDIA:
                        await Navigation.PushAsync(new MediaListPage());
                        break;
                    case (int)EBookItem.AULA:
                        await PushAulaPage();
                        break;
                    case (int)EBookItem.AGENDA:
                        await OpenAgendaPage();
                        break;
                    case (int)EBookItem.DRAVOFEN_QR:
                        await OpenScanPage();
                        break;
                    case (int)EBookItem.SCHOOL:
                        await PushDrivingSchoolPage();
                        break;
                    case (int)EBookItem.STATISTICS:
                        await OpenStatsPage();
                        break;
                    case (int)EBookItem.UNLOCK:
                        await Navigation.PushAsync(new UpgradeAccountPage(new UpgradeAccountViewModel(Navigation)));
                        break;
                    case (int)EBookItem.EXIT_DEMO:
                        await ExitDemo();
                        break;
                }
            }
            catch (Exception e)
            {
                DisplayErrorAlert(e.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Leaves the demo for the login screen; the demo's downloaded quizzes stay on the device,
        /// its published position goes.
        /// </summary>
        private async Task ExitDemo()
        {
            // Answering No leaves the demo untouched.
            if (!await Application.Current.MainPage.DisplayAlert(ExitAlertTitle, ExitAlertText, Strings.Yes, Strings.No))
            {
                return;
            }

            // The published position is removed before the reset; the new MainPage replaces the
            // whole navigation stack, so Back cannot return to the demo.
            await WizardDemoViewModel.RemovePosition(SettingsService);
            await ResetApp(App.Candidate, false);
            Application.Current.MainPage = new SNavigationPage(new LoginPage());
        }

        /// <summary>
        /// The learner's school card or, in the demo, the search for a school nearby.
        /// </summary>
        private async Task PushDrivingSchoolPage()
        {
            if (AppInDemo())
            {
                await Navigation.PushAsync(new SearchDrivingSchoolPage());
            }
            else
            {
                await Navigation.PushAsync(new DrivingSchoolPage(App.Candidate.Autoscuola, true));
            }
        }

        private void ShowNotification(EBookItem bookItem, bool enabled, int count)
        {
            // Every item with the matching IdBook is updated, not just the first one.
            foreach (var book in DravofenBooks)
            {
                if (book.IdBook == (int)bookItem)
                {
                    book.NotificationCount = count;
                    book.HasNotification = enabled;
                }
            }
        }

        /// <summary>
        /// The learner's classroom lessons: one under way in its time window is joined, one about
        /// to start is waited for, otherwise the coming ones are shown as cards.
        /// </summary>
        private async Task PushAulaPage()
        {
            var rooms = await LoadAulaRooms();
            // Both lookups use the same list and AulaDeltaTime; a running lesson takes priority
            // over one about to start.
            var started = rooms.ConnectToMeetingStartedFromList(AulaDeltaTime);
            var starting = rooms.ConnectToMeetingNotStartedFromList(AulaDeltaTime);
            // Lessons not terminated that start from today's midnight on, earliest first. For
            // example, at 10:00 a lesson that began at 08:00 today is still listed unless it is
            // terminated.
            var coming = rooms.ListaAulaRoom.Where(room => !room.IsTerminated() && room.StartTime >= DateTime.Today).OrderBy(room => room.StartTime).ToList();
            if (started != null)
            {
                await JoinMeeting(started);
            }
            else if (starting != null)
            {
                await WaitAndJoinMeeting(starting);
            }
            else if (coming.Count == 0)
            {
                await Application.Current.MainPage.DisplayAlert(Strings.AulaInterattivaTitle, NoAulaRoomsText, "Chiudi");
            }
            else
            {
                var cards = new StackLayout();
                foreach (var room in coming)
                {
                    var card = new AulaRoomCardView(room);
                    // Each tap command captures its own room, so a card always opens its own
                    // lesson.
                    card.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(async () => await AnswerOrJoinMeeting(room)) });
                    cards.Children.Add(card);
                }
                await Navigation.PushAsync(new ContentPage { Title = Strings.AulaInterattivaTitle, Content = new ScrollView { Content = cards } });
            }
        }

        /// <summary>
        /// The waiting popup counts down to the lesson's start until the teacher starts a lesson of
        /// the learner's, which is then joined; Annulla stops waiting.
        /// </summary>
        private async Task WaitAndJoinMeeting(AulaRoom room)
        {
            var waitingView = new SWaitingView(room.StartTime);
            // This closing handler pops the popup when the view closes.
            waitingView.SWaitingViewClosingEventHandler = async (s, e) => await PopPopupFromNavigationStack();
            await PushPopupOverNavigationStack(new WaitingPopupPage<bool>(waitingView));
            AulaRoom started = null;
            // The first check comes after a 5-second delay; polling ends when a lesson has started
            // or the view is dismissed.
            while (started == null && !waitingView.Dismiss)
            {
                await Task.Delay(WaitingRefreshMilliseconds);
                started = (await LoadAulaRooms()).ConnectToMeetingStartedFromList(AulaDeltaTime);
            }
            // On dismissal there is no pop here; the closing handler set above pops the popup.
            if (waitingView.Dismiss)
                return;

            // The countdown is stopped before the popup is popped and the lesson is joined.
            waitingView.StopUpdate();
            await PopPopupFromNavigationStack();
            await JoinMeeting(started);
        }

        /// <summary>
        /// On each appearing of the home: the privacy notice update, the demo's welcome note and
        /// what's new in this version, each until its key is stored, one after the other.
        /// </summary>
        private async void DisplayPolicyPopupAndWhatsNew()
        {
            // async void, so callers cannot await it; the flag is their only protection against
            // overlapping runs.
            if (_displayingPolicyPopups)
                return;

            _displayingPolicyPopups = true;
            if (!SettingsService.GetBool(LocalSettingsService.PrivacyAccepted))
            {
                var privacyView = new SPrivacyView();
                // Awaits until the popup closes, then stores the key, so closing the popup in any
                // way counts as accepted.
                await ShowPopupUntilClosed(new MobileMgrPopupPage<bool>(privacyView), closing => privacyView.SPrivacyViewClosingEventHandler = closing);
                SettingsService.SetBool(LocalSettingsService.PrivacyAccepted, true);
            }
            if (AppInDemo() && !SettingsService.GetBool(LocalSettingsService.InfoDemoAccepted))
            {
                var infoDemoView = new SInfoDemoView();
                // Shown only in demo mode; the same accept-on-close rule applies.
                await ShowPopupUntilClosed(new MobileMgrPopupPage<bool>(infoDemoView), closing => infoDemoView.SPrivacyViewClosingEventHandler = closing);
                SettingsService.SetBool(LocalSettingsService.InfoDemoAccepted, true);
            }
            // A new version constant makes the sheet show once; the stored string is compared
            // exactly.
            var whatsNewVersion = Config.VERSION_FOR_DISPLAY_WHATS_NEW.ToString();
            if (SettingsService.GetString(LocalSettingsService.WhatsNewVersion) != whatsNewVersion)
            {
                var bottomSheet = DependencyService.Get<IBottomSheet>();
                bottomSheet.SetContent(WhatsNew.Items());
                // The sheet is not awaited: the version key is stored right after Show, whether or
                // not the learner reads it.
                bottomSheet.Show();
                SettingsService.SetString(LocalSettingsService.WhatsNewVersion, whatsNewVersion);
            }
            _displayingPolicyPopups = false;
        }
    }
}
