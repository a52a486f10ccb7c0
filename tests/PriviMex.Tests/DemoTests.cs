/*
 * Drives the demo-mode flows end to end through the text screen: each test resets the app through
 * the fixture, starts from the wizard or from a ready-made demo learner, then sends text commands
 * (tap, type, toggle, back, yes/no, wait) and keeps the screen text they return. Remote state
 * lives in a stub realtime database reached by REST under one fixed database name, and RestOnce
 * polls it because the app's database writes are queued. The tests share app statics, so they sit
 * in one xUnit collection and do not run in parallel. Most assertions run after OnScreen returns,
 * against screen snapshots captured inside it.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using PriviMex.Droid.GeoLocationDatabase;
using PriviMex.GeoLocationDatabase;
using PriviMex.Model.Entities.Candidate;
using PriviMex.Notifications.DravofenNotification;
using PriviMex.Pages;
using PriviMex.SettingsService;
using PriviMex.Util;
using PriviMex.ViewModels;
using PriviMex.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace PriviMex.Tests
{
    /// <summary>
    /// Demo mode ("Trovami e Provami"): the wizard into the demo, the school search, the school's
    /// demo contact over the stub database and the upgrade to an account, on the text screen.
    /// </summary>
    [Collection("App statics")]
    public class DemoTests : IClassFixture<AccountFixture>
    {
        /// <summary>
        /// Database name segment placed in every REST path that Rest builds, between "/firebase/"
        /// and the node path.
        /// </summary>
        private const string GeoDb = "geolocalizzazione-database.example";
        private readonly AccountFixture _f;

        public DemoTests(AccountFixture f)
        {
            _f = f;
        }

        /// <summary>
        /// Takes a screen snapshot and a text; its result is appended to the tap, type and toggle
        /// commands in every test.
        /// </summary>
        private static string N(string screen, string text) => AccountFixture.N(screen, text);

        /// <summary>The page on top is laid out on the device's portrait screen, as Android does.</summary>
        private static string LaidOut(string pageName)
        {
            // With no command this only waits for the page marker, so the page taken next is the
            // one that has just arrived on top of the stack.
            AccountFixture.Until(null, "(page " + pageName + ")");
            var page = Application.Current.MainPage.Navigation.NavigationStack.Last();
            // Sizes the top page at 411 by 683 before the screen is read again, so the returned
            // snapshot reflects the laid-out page.
            page.Layout(new Rectangle(0, 0, 411, 683));
            // A null command reads the current screen without acting on it.
            return TextScreen.Command(null);
        }

        /// <summary>A REST call to the stub database, as curl sends it.</summary>
        private string Rest(string method, string path, string body = null) => _f.Send(method, "/firebase/" + GeoDb + "/" + path + ".json", body);

        /// <summary>The node once the app's queued database writes have reached it or it is still unchanged after ten seconds.</summary>
        private string RestOnce(string path, bool present)
        {
            // Polls up to 100 times with 0.1 s waits, about ten seconds. With present true, a
            // "null" reply keeps the loop going until the node appears; with present false, any
            // other reply keeps it going until the node is removed.
            for (int i = 0; i < 100 && (Rest("GET", path) == "null") == present; i++)
                TextScreen.Command("wait 0.1");
            // Reads once more even if time ran out, so the caller asserts on the final state and
            // not on a stale loop value.
            return Rest("GET", path);
        }

        /// <summary>
        /// Job 1: an empty name and a missing consent stop the wizard; then the position is published and the demo content
        /// downloaded for a demo learner. The next start takes the stored demo learner up again without a server login and
        /// publishes the position again; Esci removes it.
        /// </summary>
        [Fact]
        public void WizardChecksNameAndConsentThenStartsTheDemo()
        {
            // Consent is marked not given so the wizard must show the consent step, and a fixed
            // AppId makes the node path of this learner known in advance.
            _f.ResetApp();
            var settings = new LocalSettingsService();
            settings.SetBool(LocalSettingsService.PrivacyAccepted, false);
            settings.SetString(LocalSettingsService.AppId, "demo-wizard-app");
            // Snapshots are kept here and checked after OnScreen, outside the screen session.
            string emptyName = null, consentOff = null, privacy = null, resumed = null, published = null, exit = null;
            AccountFixture.OnScreen(() => new SNavigationPage(new LoginPage()), () =>
            {
                var screen = AccountFixture.Until(null, "(page LoginPage)");
                TextScreen.Command("tap " + N(screen, "Trovami e Provami"));
                screen = LaidOut("DemoPage");
                TextScreen.Command("tap " + N(screen, "ic_ab.png"));
                screen = LaidOut("WizardDemoPage");
                // Avanti with an empty name must raise an alert; "yes" dismisses it before the
                // name is typed.
                emptyName = AccountFixture.Until("tap " + N(screen, "[ Avanti ]"), "ALERT");
                TextScreen.Command("yes");
                TextScreen.Command("type " + N(screen, "Entry (Username)") + " Giulia");
                privacy = AccountFixture.Until("tap " + N(screen, "[ Avanti ]"), "Accetto");
                // Avanti with the consent box still unchecked must leave the wizard on its page.
                consentOff = TextScreen.Command("tap " + N(privacy, "[ Avanti ]"));
                TextScreen.Command("toggle " + N(privacy, "[ ]"));
                screen = AccountFixture.Until("tap " + N(privacy, "[ Avanti ]"), "Abilita localizzazione");
                screen = TextScreen.Command("tap " + N(screen, "Abilita localizzazione"));
                // Waits up to 900 times 0.1 s, about 90 seconds, for the demo content to load,
                // stopping early if an alert appears.
                for (int i = 0; i < 900 && !App.BookInfo.Loaded && !screen.Contains("ALERT"); i++)
                    screen = TextScreen.Command("wait 0.1");
                Assert.IsType<DemoCandidate>(App.Candidate);
                Assert.True(App.BookInfo.Loaded);

                // Deletes the published node so that publishing again on the next start can be
                // seen.
                Rest("DELETE", "apps/demo-wizard-app");
                // A fresh StartPage stands for the next app start, which must take up the stored
                // demo learner without a server login.
                Application.Current.MainPage = new StartPage();
                resumed = AccountFixture.Until(null, "tabs: (1) Home*");
                published = RestOnce("apps/demo-wizard-app/info/username", true);
                var home = ((NavigationPage)((MenuPage)Application.Current.MainPage).CurrentPage).CurrentPage;
                home.Layout(new Rectangle(0, 0, 411, 683));
                screen = AccountFixture.Until(null, "Esci");
                TextScreen.Command("tap " + N(screen, "Esci"));
                // "yes" confirms Esci, which must take the app back to the login page and remove
                // the node.
                exit = AccountFixture.Until("yes", "LoginPage");
                Assert.Equal("null", RestOnce("apps/demo-wizard-app", false));
            });

            Assert.Contains("Inserisci il tuo nome", emptyName);
            Assert.Contains("(page WizardDemoPage)", consentOff);
            Assert.DoesNotContain("Abilita localizzazione", consentOff);
            Assert.True(settings.GetBool(LocalSettingsService.PrivacyAccepted));
            Assert.Contains("tabs: (1) Home*", resumed);
            // The node holds a JSON string, so the REST reply keeps its quotes.
            Assert.Equal("\"Giulia\"", published);
            Assert.Contains("(page LoginPage)", exit);
        }

        /// <summary>The home shows the privacy update, the demo's welcome and what's new, once each and one after the other.</summary>
        [Fact]
        public void HomeShowsItsNoticesOnceEach()
        {
            _f.ResetApp();
            DemoLearner();
            var settings = new LocalSettingsService();
            // All three notices are made due: privacy not accepted, demo welcome not accepted and
            // an empty what's-new version.
            settings.SetBool(LocalSettingsService.PrivacyAccepted, false);
            settings.SetBool(LocalSettingsService.InfoDemoAccepted, false);
            settings.SetString(LocalSettingsService.WhatsNewVersion, "");
            // As MainActivity does: the bottom sheet shown over the main activity.
            DependencyService.Register<Dependencies.IBottomSheet, Droid.Dependencies.BottomSheetImplementation>();
            // The bottom sheet needs a current activity, so one is initialised here.
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Init(new Droid.MainActivity(), null);
            string privacy = null, welcome = null, whatsNew = null, again = null;
            AccountFixture.OnScreen(() => new SNavigationPage(new HomePage()), () =>
            {
                privacy = AccountFixture.Until(null, "[ Ok ]");
                welcome = AccountFixture.Until("tap " + N(privacy, "[ Ok ]"), "Benvenuto nella modalità demo!");
                // Each Ok reveals the next notice in turn: privacy, then welcome, then the
                // what's-new bottom sheet.
                whatsNew = AccountFixture.Until("tap " + N(welcome, "[ Ok ]"), "BottomSheetDialog");
                TextScreen.Command("back");
                // A second HomePage with the flags now set must show none of the notices, which
                // the assertions on "again" check.
                Application.Current.MainPage = new SNavigationPage(new HomePage());
                again = AccountFixture.Until("wait 0.5", "(page HomePage)");
            });

            Assert.Contains("Abbiamo aggiornato la nostra informativa sulla privacy", privacy);
            Assert.Contains("Aula Interattiva - DRAVOFEN Meet", whatsNew);
            Assert.DoesNotContain("Ok", again);
            Assert.DoesNotContain("BottomSheetDialog", again);
            Assert.True(settings.GetBool(LocalSettingsService.PrivacyAccepted) && settings.GetBool(LocalSettingsService.InfoDemoAccepted));
        }

        /// <summary>A demo learner trying the AB course, as the wizard leaves it.</summary>
        private static void DemoLearner()
        {
            // Both the candidate and its active code point at course 2 of kind AB; the upgrade
            // test checks that this course id carries over to the account.
            App.Candidate = new DemoCandidate(App.Database, App.MobileMgrManager)
            {
                Listato = new Model.Entities.Listato { Id = 2, Kid = (int)EKid.AB },
                CodiceAttivo = new Model.Entities.Codice { IdListato = 2, Listato = new Model.Entities.Listato { Id = 2, Kid = (int)EKid.AB } }
            };
        }

        /// <summary>Job 2: schools by distance from the device (CercaScuoleProdotti); the card opens the mail app; location off offers the settings.</summary>
        [Fact]
        public void SchoolSearchListsTheNearestAndTheCardOpensMail()
        {
            _f.ResetApp();
            DemoLearner();
            string list = null, card = null, mail = null, off = null;
            // The location variable is saved here and restored after the session, since the test
            // changes it twice.
            var location = Environment.GetEnvironmentVariable("PRIVIMEX_DEVICE_LOCATION");
            AccountFixture.OnScreen(() => new SNavigationPage(new ContentPage()), () =>
            {
                // A fixed device position makes the distance order of the schools predictable, so
                // one known school must lead the list.
                Environment.SetEnvironmentVariable("PRIVIMEX_DEVICE_LOCATION", "45.4642,9.1900");
                Application.Current.MainPage.Navigation.PushAsync(new SearchDrivingSchoolPage());
                list = AccountFixture.Until(null, "Autoscuola Centrale");
                card = AccountFixture.Until("tap " + N(list, "Autoscuola Centrale"), "(page DrivingSchoolPage)");
                mail = TextScreen.Command("tap " + N(card, "info@centrale.example"));

                // "off" stands for location disabled, which must raise an alert offering the
                // settings; "no" declines it.
                Environment.SetEnvironmentVariable("PRIVIMEX_DEVICE_LOCATION", "off");
                Application.Current.MainPage.Navigation.PushAsync(new SearchDrivingSchoolPage());
                off = AccountFixture.Until(null, "ALERT");
                TextScreen.Command("no");
            });
            Environment.SetEnvironmentVariable("PRIVIMEX_DEVICE_LOCATION", location);

            // Keeps only the screen lines that name a school, so names[0] is the first school
            // listed.
            var names = list.Split('\n').Where(l => l.Contains("Autoscuola ")).ToList();
            Assert.Contains("Autoscuola Centrale", names[0]);
            Assert.Contains("opened mailto:info@centrale.example", mail);
            Assert.Contains("Geolocalizzazione disabilitata", off);
        }

        /// <summary>Job 3: the published position draws a school's offer (written from outside); the learner says yes and chats with the school both ways.</summary>
        [Fact]
        public void SchoolOfferOpensTheContactPageAndTheChatRunsBothWays()
        {
            _f.ResetApp();
            DemoLearner();
            // Replaces the app's notification manager with the stub through reflection on the
            // static property.
            typeof(App).GetProperty(nameof(App.NotificationManager)).SetValue(null, new SNotificationManager());
            // A random eight-character AppId keeps this run's nodes apart from those left in the
            // stub database by other runs.
            var appId = "demo-contact-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var settings = new LocalSettingsService();
            settings.SetString(LocalSettingsService.AppId, appId);
            // The answered contact id is reset to 0 before the contact with id 1 is written below.
            settings.SetInt(LocalSettingsService.DemoContactIdAnswered, 0);
            // Push settings saved as they are: the next NotificationSettings carries no AppId (gaps §7.2).
            Notifications.NotificationSettings.CreateAsync(settings, true).Result.Save();
            string offer = null, chat = null;
            AccountFixture.OnScreen(() => new MenuPage(), () =>
            {
                AccountFixture.Until(null, "tabs: (1) Home*");
                // Publishes the position directly, as the demo does, with empty notification
                // settings.
                new GeolocatorService().TrackPosition(new GeolocationEntry
                {
                    Username = "Giulia", Kid = (int)EKid.AB, Coordinates = new GeoCoordinate.SGeoCoordinate(45.4642, 9.19),
                    NotificationSettings = new Notifications.NotificationSettings()
                });
                // Waits for the published username before writing the contact, so the offer goes
                // to an app node that already exists.
                RestOnce("apps/" + appId + "/info/username", true);
                // An outside write of contact id 1 is what must bring up the offer dialog.
                Rest("PUT", "apps/" + appId + "/contact", "{\"id\":1}");
                offer = AccountFixture.Until(null, "Vuoi essere contattato?");
                var screen = AccountFixture.Until("tap " + N(offer, "[ Sì ]"), "Scrivi per primo");
                // Typing ends with the keyboard's done key, which sends as the Invia button does.
                TextScreen.Command("type " + N(screen, "Entry (Scrivi") + " Vorrei informazioni");
                // The school's message goes to the "out" list; the ".sv" value asks the database
                // to fill in its server timestamp.
                Rest("POST", "chats/1/" + appId + "/out", "{\"timestamp\":{\".sv\":\"timestamp\"},\"text\":\"Passa in sede\"}");
                chat = AccountFixture.Until(null, "Passa in sede");
                // Waits for both messages so the chat is shown to run in both directions.
                chat = AccountFixture.Until(null, "Vorrei informazioni");
            });

            Assert.Contains("Autoscuola Centrale", offer);
            // Saying yes must mark this app as interested under the school's customers.
            Assert.Contains("interested", Rest("GET", "customers/1/" + appId));
            Assert.Contains("Vorrei informazioni", Rest("GET", "chats/1/" + appId + "/in"));
            Assert.Contains("Passa in sede", chat);
            Assert.Contains("Vorrei informazioni", chat);
        }

        /// <summary>Job 4: the demo becomes an account on the course it tried; the demo's published position goes.</summary>
        [Fact]
        public void UpgradeCreatesTheAccountFromTheDemo()
        {
            _f.ResetApp();
            DemoLearner();
            new LocalSettingsService().SetString(LocalSettingsService.AppId, "demo-upgrade-app");
            // The published info node is created first, so its removal by the upgrade can be
            // observed.
            Rest("PUT", "apps/demo-upgrade-app/info", "{\"username\":\"Giulia\"}");
            // Counts the two completion messages; the waits below use it to order validation
            // before sign-up.
            var steps = 0;
            AccountFixture.OnScreen(() => new SNavigationPage(new ContentPage()), () =>
            {
                MessagingCenter.Subscribe<UpgradeAccountViewModel>(this, MessagingProtocol.SignUpUsernameValidationCompleted, s => steps++);
                MessagingCenter.Subscribe<UpgradeAccountViewModel>(this, MessagingProtocol.SignUpAccountCompleted, s => steps++);
                var upgrade = new UpgradeAccountViewModel(Application.Current.MainPage.Navigation)
                {
                    Username = "d" + Guid.NewGuid().ToString("N").Substring(0, 8), Password = "segreta1", Email = "demo@mail.it", RepeatEmail = "demo@mail.it"
                };
                upgrade.CheckLoginCommand.Execute(null);
                // Waits up to 600 times 0.2 s, about two minutes, for the username check before
                // signing up.
                for (int i = 0; i < 600 && steps < 1; i++)
                    TextScreen.Command("wait 0.2");
                upgrade.SignUpCommand.Execute(null);
                for (int i = 0; i < 600 && steps < 2; i++)
                    TextScreen.Command("wait 0.2");
                // Unsubscribes both messages so later tests do not bump this counter.
                MessagingCenter.Unsubscribe<UpgradeAccountViewModel>(this, MessagingProtocol.SignUpUsernameValidationCompleted);
                MessagingCenter.Unsubscribe<UpgradeAccountViewModel>(this, MessagingProtocol.SignUpAccountCompleted);
                // After sign-up, the demo's published node must be gone.
                Assert.Equal("null", RestOnce("apps/demo-upgrade-app", false));
            });

            Assert.Equal(2, steps);
            Assert.IsType<FullAccessCandidate>(App.Candidate);
            // A positive id shows the account was created on the server side and not only locally.
            Assert.True(App.Candidate.GetId() > 0);
            Assert.Equal(2, App.Candidate.Listato.Id);
        }
    }
}
