using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Content;
using PriviMex.Dependencies;
using PriviMex.Droid.Dependencies;
using PriviMex.Droid.Notifications.DravofenNotification;
using PriviMex.Droid.Notifications.LocalNotifications;
using PriviMex.Notifications.DravofenNotification;
using PriviMex.SettingsService;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static PriviMex.Tests.AccountFixture;

namespace PriviMex.Tests
{
    /// <summary>
    /// The settings tab of the menu, the reminder, review and feedback, and a tapped notification's or push's
    /// route, on the text screen of a signed-in learner.
    /// </summary>
    [Collection("App statics")]
    public class SettingsTests : IClassFixture<AccountFixture>
    {
        private readonly AccountFixture _f;

        public SettingsTests(AccountFixture f)
        {
            _f = f;
            // xUnit builds a new instance for each test, so every test starts from a reset app.
            _f.ResetApp();
            // As MainActivity does; a tapped notification's intent reaches the single-top activity's handler.
            DependencyService.Register<ILocalNotification, LocalNotificationsImplementation>();
            DependencyService.Register<IMailComposer, MailComposerImplementation>();
            DependencyService.Register<IInvokeMarket, InvokeMarketImplementation>();
            // The starter's return value is discarded; only the intent passed to OnOpened matters.
            Context.ActivityStarter = (from, intent, code) => new DravofenNotificationHandler().OnOpened(intent);
            // Static property set by reflection; each test gets a new SNotificationManager.
            typeof(App).GetProperty(nameof(App.NotificationManager)).SetValue(null, new SNotificationManager());
        }

        /// <summary>Signs a new learner in and shows the menu's settings tab.</summary>
        private string SettingsTab()
        {
            // Signing in ends on the menu (its home tab).
            LogIn(_f.NewAccount(1));
            // Waits for the tab line with Home marked current, then opens the fourth tab.
            Until(null, "tabs: (1) Home*");
            return Until("tab 4", "SettingsPage");
        }

        private static List<AlarmManager.ScheduledAlarm> ReminderAlarms()
        {
            // Only alarms whose intent targets the reminder's broadcast receiver.
            return AlarmManager.Scheduled.Where(a => a.Operation.Intent.Component == typeof(AlarmNotificationBroadcastReceiver)).ToList();
        }

        [Fact]
        public void Settings_tab_shows_info_and_privacy_and_sets_the_daily_reminder()
        {
            OnScreen(() => new ContentPage(), () =>
            {
                var screen = SettingsTab();
                screen = TextScreen.Command("tap " + N(screen, "Informazioni sull'applicazione"));
                Assert.Contains("AppInfoPage", screen);
                Assert.Contains("Versione ", screen);
                screen = TextScreen.Command("back");
                screen = TextScreen.Command("tap " + N(screen, "Informativa sulla privacy"));
                Assert.Contains("Web https://www.quizsite.example/privacy.html", screen);
                screen = TextScreen.Command("back");

                // The switch's starting state is unknown, so it is forced off first; off shows
                // "Non ricordare." and leaves no reminder alarm.
                if (screen.Contains("Switch: on"))
                    screen = TextScreen.Command("toggle " + N(screen, "Switch:"));
                Assert.Contains("Non ricordare.", screen);
                Assert.Empty(ReminderAlarms());

                screen = TextScreen.Command("toggle " + N(screen, "Switch:"));
                // The row opens the hidden time picker's dialog; the chosen time reaches the view model through the binding.
                screen = TextScreen.Command("tap " + N(screen, "Ricordami di fare i quiz"));
                // Answers the time dialog with 07:30.
                screen = TextScreen.Command("alert 1 07:30");
                Assert.Contains("Alle 07:30", screen);
                var alarm = Assert.Single(ReminderAlarms());
                // One alarm repeating every day at the chosen time.
                Assert.Equal(AlarmManager.IntervalDay, alarm.IntervalMillis);
                Assert.Equal("07:30", alarm.TriggerAt.ToString("HH:mm"));

                // The device's clock reaches the alarm: the reminder shows in the notification list with the text kept for it.
                var text = new LocalSettingsService().GetString(LocalSettingsService.CurrentReminderText);
                Assert.NotEmpty(text);
                // Firing the alarm shows a notification titled PriviMex with the stored reminder
                // text.
                AlarmManager.Fire(alarm);
                Assert.Contains(NotificationManager.Shown, n => n.Value.Title == "PriviMex" && n.Value.Text == text);

                // After a reboot the job rebuilds the reminder with the same text.
                new AlarmBootReceiver().OnReceive(Android.App.Application.Context, new Intent(Intent.ActionBootCompleted));
                // The boot receiver leaves the rebuilding job pending; running it and waiting up
                // to 10 s for it to finish schedules a new alarm.
                var job = Android.App.Job.JobScheduler.Run(Android.App.Job.JobScheduler.Pending.Single(j => j.Id == 69000));
                for (int i = 0; i < 100 && job.FinishedNeedsReschedule == null; i++)
                    TextScreen.Command("wait 0.1");
                AlarmManager.Fire(ReminderAlarms().Last());
                // The rebuilt reminder uses the same text under the title DRAVOFEN QuizApp.
                Assert.Contains(NotificationManager.Shown, n => n.Value.Title == "DRAVOFEN QuizApp" && n.Value.Text == text);
            });
        }

        [Fact]
        public void Reminder_switch_shows_off_when_the_app_resumes_with_notifications_refused()
        {
            OnScreen(() => new ContentPage(), () =>
            {
                var screen = SettingsTab();
                // Forced on first, so that "off" can only come from the resume.
                if (screen.Contains("Switch: off"))
                    screen = TextScreen.Command("toggle " + N(screen, "Switch:"));
                // The finally block restores Enabled for the tests that follow.
                NotificationManager.Enabled = false;
                try
                {
                    new Droid.MainActivity().PerformResume();
                    screen = Until(null, "Switch: off");
                }
                finally
                {
                    NotificationManager.Enabled = true;
                }
                Assert.Contains("Switch: off", screen);
            });
        }

        [Fact]
        public void Feedback_mails_even_an_empty_text_and_not_now_mails_nothing()
        {
            OnScreen(() => new ContentPage(), () =>
            {
                var screen = SettingsTab();
                screen = TextScreen.Command("tap " + N(screen, "Segnala un problema"));
                // NON ADESSO closes the prompt without composing any mail.
                screen = TextScreen.Command("tap " + N(screen, "[ NON ADESSO ]"));
                Assert.DoesNotContain("mail app", screen);

                screen = TextScreen.Command("tap " + N(screen, "Segnala un problema"));
                // INVIA with nothing typed still opens the mail app with the help address and
                // subject.
                screen = Until("tap " + N(screen, "[ INVIA ]"), "mail app");
                Assert.Contains("mail app: to " + Util.Strings.HelpMailTo + ", subject \"" + Util.Strings.HelpMailSubject + "\"", screen);
                Assert.Contains("   TicketNumber: ", screen);
            });
        }

        [Fact]
        public void Review_with_five_stars_opens_the_store()
        {
            OnScreen(() => new ContentPage(), () =>
            {
                var screen = SettingsTab();
                screen = TextScreen.Command("tap " + N(screen, "Valuta DRAVOFEN QuizApp"));
                // Each empty star is on its own line; the fifth such line is passed to N so that
                // only that star is matched.
                var fifthStar = screen.Split('\n').Where(l => l.Contains("ic_star_empty.png")).ElementAt(4);
                screen = TextScreen.Command("tap " + N(fifthStar, "ic_star_empty.png"));
                Assert.Contains("Eccezionale", screen);
                // No store app on the device: the store's web page opens in the browser.
                screen = Until("tap " + N(screen, "[ VALUTA ]"), "browser");
                Assert.Contains("browser: http://play.google.com/store/apps/details?id=" + Android.App.Application.Context.PackageName, screen);
            });
        }

        /// <summary>
        /// An agenda reminder, or a push of the school's chat or of a demo contact, tapped while
        /// the menu shows another tab.
        /// </summary>
        [Theory]
        [InlineData("guida", "true", ENotificationType.AGENDA_GUIDE, "AgendaPage")]
        [InlineData(DravofenNotificationHandler.NotificationTypeExtra, "DEMO_CHAT", ENotificationType.DEMO_CHAT, "DemoContactPage")]
        public void Tapped_notification_opens_its_page_on_the_home_tab(string extra, string value, ENotificationType type, string page)
        {
            OnScreen(() => new ContentPage(), () =>
            {
                SettingsTab();
                var intent = new Intent(Android.App.Application.Context, typeof(Droid.MainActivity));
                intent.PutExtra(extra, value);
                // OnOpened returns the type it read from the extras; the page then opens on the
                // home tab, and the current type is reset to NONE.
                Assert.Equal(type, new DravofenNotificationHandler().OnOpened(intent));
                var screen = Until(null, page);
                Assert.Contains("(1) Home*", screen);
                Assert.Equal(ENotificationType.NONE, App.NotificationManager.CurrentNotificationType);
            });
        }

        [Fact]
        public void Chat_push_to_the_stored_token_tapped_in_the_notification_list_opens_the_chat()
        {
            OnScreen(() => new ContentPage(), () =>
            {
                SettingsTab();
                // As the device does: its push connection delivers this install's pushes.
                Firebase.Messaging.PushReceiver.Start(typeof(Droid.MainActivity));
                var push = "{\"token\":\"" + Notifications.FirebasePushNotification.CrossFirebasePushNotification.Current.Token
                    + "\",\"title\":\"Autoscuola\",\"text\":\"Nuovo messaggio\",\"data\":{\"notificationType\":\"MESSENGER\"}}";
                // The push service knows the token once the device has asked for its pushes.
                for (int i = 0; ; i++)
                {
                    // Proxy null bypasses the process-wide proxy. The filter catches only while i
                    // < 150, so the 151st failure is rethrown, after about 30 s of 200 ms waits.
                    try { using (var web = new WebClient { Proxy = null }) web.UploadString("http://127.0.0.1:" + _f.Server.Port + "/admin/push", push); break; }
                    catch (WebException) when (i < 150) { Thread.Sleep(200); }
                }
                var list = TextScreen.Command("notifications");
                // Re-reads the notification list up to 50 more times until the push's line
                // appears.
                for (int i = 0; i < 50 && !list.Contains("Autoscuola: Nuovo messaggio"); i++)
                    list = TextScreen.Command("notifications");
                // The number after '#' on the push's line selects it in the list.
                var screen = Until("notifications tap " + Regex.Match(list, @"#(\d+) Autoscuola").Groups[1].Value, "MessagingPage");
                Assert.Contains("(1) Home*", screen);
            });
        }
    }
}
