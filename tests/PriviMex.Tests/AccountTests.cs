using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using PriviMex.Data;
using PriviMex.Dependencies;
using PriviMex.Model.Entities.Candidate;
using PriviMex.Model.Managers;
using PriviMex.Notifications;
using PriviMex.Pages;
using PriviMex.Repository;
using PriviMex.Services;
using PriviMex.Services.MobileMgr;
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
    /// The stub server in this process and the app's statics on a fresh database; each test drives
    /// the app's pages on the text screen from its own UI thread.
    /// </summary>
    public class AccountFixture : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "privimex-account-" + Guid.NewGuid().ToString("N"));
        public readonly StubServer.Server Server;
        private readonly string[] _proxies = { "http_proxy", "https_proxy" };
        private readonly string[] _savedProxies;

        public AccountFixture()
        {
            Server = StartServer(Path.Combine(Dir, "server"));
            // As the start does: the proxy settings (HTTPS service and token service, Firebase).
            _savedProxies = _proxies.Select(Environment.GetEnvironmentVariable).ToArray();
            foreach (var name in _proxies)
                Environment.SetEnvironmentVariable(name, "http://127.0.0.1:" + Server.Port);

            // As the device and MainActivity do: the application context, the activity, the device's notification state.
            Android.App.Application.Context = Android.App.Application.Context ?? new Android.App.Application();
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Init(new Android.App.Activity(), null);
            var app = typeof(App).Assembly;
            typeof(DependencyService).GetMethods().First(m => m.Name == "Register" && m.GetGenericArguments().Length == 2)
                .MakeGenericMethod(app.GetType("PriviMex.Dependencies.IDeviceInfo"), app.GetType("PriviMex.Droid.Dependencies.DeviceInfo"))
                .Invoke(null, null);
        }

        /// <summary>
        /// A stub server of the test class's own, reached through the default web proxy. It knows none of the
        /// Firebase sign-ins made on the servers of earlier classes, so the app's users are signed out, as in a new process.
        /// </summary>
        public static StubServer.Server StartServer(string dir)
        {
            var server = StubServer.Program.Start(0, dir);
            // As the start does: the server's CA in Mono's trust store, for the hosts answered over HTTPS.
            System.Diagnostics.Process.Start("cert-sync", "--quiet --user " + new StubServer.Certificates(dir).CaPath).WaitForExit();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + server.Port);
            var users = (System.Collections.IDictionary)typeof(Firebase.Auth.FirebaseAuth)
                .GetField("instances", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            lock (users)
                foreach (Firebase.Auth.FirebaseAuth user in users.Values)
                    user.SignOut();
            return server;
        }

        /// <summary>A fresh database and service as the app's statics, no learner kept on the device.</summary>
        public MobileMgrService ResetApp()
        {
            var db = new SDatabase(Path.Combine(Dir, Guid.NewGuid().ToString("N") + ".db3"));
            var service = new MobileMgrService(db, ETipoMobileMgr.Milano);
            typeof(App).GetProperty(nameof(App.Database)).SetValue(null, db);
            typeof(App).GetProperty(nameof(App.MobileMgrManager)).SetValue(null, service);
            typeof(App).GetProperty(nameof(App.RemoteConfig)).SetValue(null, new Config());
            App.BookInfo = new BookInfo(db);
            App.Candidate = null;
            var settings = new LocalSettingsService();
            settings.SetInt(LocalSettingsService.CandidateId, -1);
            settings.SetInt(LocalSettingsService.CodeId, -1);
            // Home's one-time notices as a learner who has seen them (DemoTests.HomeShowsItsNoticesOnceEach shows them).
            settings.SetBool(LocalSettingsService.PrivacyAccepted, true);
            settings.SetBool(LocalSettingsService.InfoDemoAccepted, true);
            settings.SetString(LocalSettingsService.WhatsNewVersion, Util.Config.VERSION_FOR_DISPLAY_WHATS_NEW.ToString());
            return service;
        }

        /// <summary>A new account on the server; withCodes codes given by the admin call (the app never can).</summary>
        public Credentials NewAccount(int withCodes = 0)
        {
            var user = new Credentials { Username = "a" + Guid.NewGuid().ToString("N").Substring(0, 10), Password = "segreta1", Mail = "account@mail.example" };
            Assert.True(new MobileMgrService(new SDatabase(Path.Combine(Dir, Guid.NewGuid().ToString("N") + ".db3")), ETipoMobileMgr.Milano)
                .CreateAccount(user, new NotificationSettings(), "test").Success());
            for (int i = 0; i < withCodes; i++)
                Send("POST", "/admin/account-code", "{\"user\":\"" + user.Username + "\",\"kid\":6,\"name\":\"Patente B " + (i + 1) + "\"}");
            return user;
        }

        public string Send(string method, string path, string body = null) => Send(Server, method, path, body);

        /// <summary>A call straight to the server's loopback port (admin calls, the stub database), as curl sends it.</summary>
        public static string Send(StubServer.Server server, string method, string path, string body = null)
        {
            var request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + server.Port + path);
            request.Proxy = null;
            request.Method = method;
            if (body != null)
            {
                var bytes = Encoding.UTF8.GetBytes(body);
                using (var s = request.GetRequestStream())
                    s.Write(bytes, 0, bytes.Length);
            }
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
                return reader.ReadToEnd();
        }

        /// <summary>Runs the body on a UI thread of its own with the text screen attached to an app showing the page.</summary>
        public static void OnScreen(Func<Page> firstPage, Action body)
        {
            Exception failure = null;
            var ui = new Thread(() =>
            {
                UiThread.Claim();
                try
                {
                    Forms.Init(null, null);
                    var app = new Application();
                    Application.Current = app;
                    app.MainPage = firstPage();
                    TextScreen.Attach(app, null);
                    TextScreen.Command(null);
                    body();
                }
                catch (Exception e)
                {
                    failure = e;
                }
                finally
                {
                    // The app closes: its pages disappear and leave no subscriptions to later tests.
                    try { Application.Current.MainPage = new ContentPage(); TextScreen.Command(null); } catch (Exception) { }
                    UiThread.Release();
                }
            });
            ui.Start();
            ui.Join();
            if (failure != null)
                throw new Exception(failure.Message, failure);
        }

        /// <summary>Runs the command, then lets the app work until the screen shows the text or an alert (at most a few minutes).</summary>
        public static string Until(string command, string text)
        {
            var screen = TextScreen.Command(command);
            // An alert the test did not wait for stops the app too: the screen then tells why.
            for (int i = 0; i < 600 && !screen.Contains(text) && !screen.Contains("ALERT"); i++)
            {
                // Some UI work lets the screen see a page the app switched to on its own.
                UiThread.Post(() => { });
                screen = TextScreen.Command("wait 0.2");
            }
            return screen;
        }

        /// <summary>
        /// Signs in on the login screen as a user would (picking the named code when the account has
        /// several) and waits until the app has the code's content downloaded and shows the menu.
        /// </summary>
        public static void LogIn(Credentials user, string pickCode = null)
        {
            Application.Current.MainPage = new SNavigationPage(new LoginPage());
            var screen = Until(null, "LoginPage");
            TextScreen.Command("type " + N(screen, "Entry (Username)") + " " + user.Username);
            // The keyboard's done key on the password signs in.
            var password = "type " + N(screen, "Entry (Password)") + " " + user.Password;
            if (pickCode != null)
            {
                screen = Until(password, pickCode);
                TextScreen.Command("tap " + N(screen, pickCode));
            }
            else
            {
                TextScreen.Command(password);
            }
            // The content comes first, then the menu opens on its home tab.
            screen = Until("wait 0.1", "tabs: (1) Home*");
            Assert.True(App.BookInfo.Loaded, screen);
        }

        /// <summary>Number of the first element on the screen whose line contains the text.</summary>
        public static string N(string screen, string text)
        {
            var line = screen.Split('\n').First(l => l.Contains(text));
            return Regex.Match(line, @"\[(\d+)\]").Groups[1].Value;
        }

        public void Dispose()
        {
            for (int i = 0; i < _proxies.Length; i++)
                Environment.SetEnvironmentVariable(_proxies[i], _savedProxies[i]);
            Server.Stop();
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }

        /// <summary>Remote config values a test switches, as the stub server would send them.</summary>
        public class Config : IRemoteConfig
        {
            public bool Maintenance;
            public bool ForceUpdate;
            public bool LoginCheck;
            public event EventHandler FetchCompletedEventHandler;
            public void Init(ILocalSettingsService settingsService) { }
            public Task FetchData() => Task.CompletedTask;
            public void ShowServerDownMessage() { }
            public bool ForceUpdateEnabled() => ForceUpdate;
            public void ShowForceUpdateMessage() { }
            public string GetForceUpdateMessage() => "Aggiorna l'app";
            public bool ServerMaintenanceEnabled() => Maintenance;
            public void ShowServerMaintenanceMessage() { }
            public string GetServerMaintenanceMessage() => "Server in manutenzione";
            public int GetDemoVideoMaxCount() => 3;
            public int GetGeolocationDistance() => 0;
            public int GetGeolocationTrackingInterval() => 0;
            public int GetAgendaMinVersionRequired() => 0;
            public int GetAulaMinVersionRequired() => 0;
            public int GetQuizMinVersionRequired() => 0;
            public int GetVideoMinVersionRequired() => 0;
            public bool LoginCheckEnabled() => LoginCheck;
        }
    }

    [Collection("App statics")]
    public class AccountTests : IClassFixture<AccountFixture>
    {
        private readonly AccountFixture _f;

        public AccountTests(AccountFixture f)
        {
            _f = f;
        }

        private static string N(string screen, string text) => AccountFixture.N(screen, text);

        /// <summary>Job 1: remote-config maintenance stops the start; without it and with no learner kept, the login comes.</summary>
        [Fact]
        public void StartShowsMaintenanceOrTheLogin()
        {
            _f.ResetApp();
            var config = (AccountFixture.Config)App.RemoteConfig;
            string maintenance = null, login = null;
            config.Maintenance = true;
            AccountFixture.OnScreen(() => new StartPage(), () =>
            {
                maintenance = AccountFixture.Until(null, "ServerMaintenancePage");
                config.Maintenance = false;
                Application.Current.MainPage = new StartPage();
                login = AccountFixture.Until(null, "LoginPage");
            });

            Assert.Contains("Server in manutenzione", maintenance);
            Assert.Contains("(page ServerMaintenancePage)", maintenance);
            Assert.Contains("(page LoginPage)", login);
        }

        /// <summary>Job 2: empty fields and a wrong password get the app's alert; an account without codes is asked for one.</summary>
        [Fact]
        public void LoginRefusesEmptyFieldsAndWrongPasswordThenAsksForACode()
        {
            _f.ResetApp();
            var user = _f.NewAccount();
            string empty = null, wrong = null, noCode = null;
            AccountFixture.OnScreen(() => new SNavigationPage(new LoginPage()), () =>
            {
                var screen = TextScreen.Command(null);
                empty = TextScreen.Command("tap " + N(screen, "[ Accedi ]"));
                TextScreen.Command("yes");
                TextScreen.Command("type " + N(screen, "Entry (Username)") + " " + user.Username);
                // The keyboard's done key on the password signs in.
                wrong = AccountFixture.Until("type " + N(screen, "Entry (Password)") + " errata1", "ALERT");
                TextScreen.Command("yes");
                noCode = AccountFixture.Until("type " + N(screen, "Entry (Password)") + " " + user.Password, "CodeRegistrationPage");
            });

            Assert.Contains("Campi non compilati correttamente", empty);
            Assert.Contains("Nome utente o password errati", wrong);
            Assert.Contains("(page CodeRegistrationPage)", noCode);
            Assert.Equal(user.Username, App.Candidate.GetUsername());
        }

        /// <summary>Job 2: an account with several codes picks one of them after the login.</summary>
        [Fact]
        public void LoginWithSeveralCodesOffersTheChoice()
        {
            _f.ResetApp();
            var user = _f.NewAccount(withCodes: 2);
            string choice = null;
            AccountFixture.OnScreen(() => new SNavigationPage(new LoginPage()), () =>
            {
                var screen = TextScreen.Command(null);
                TextScreen.Command("type " + N(screen, "Entry (Username)") + " " + user.Username);
                choice = AccountFixture.Until("type " + N(screen, "Entry (Password)") + " " + user.Password, "Patente B 2");
            });

            Assert.Contains("(page CodeChoicePage)", choice);
            Assert.Contains("Patente B 1", choice);
            Assert.Contains("Patente B 2", choice);
        }

        /// <summary>Job 3: the password rescue reaches the server (Recupero) and reports its answer.</summary>
        [Fact]
        public void PasswordRescueAsksTheServer()
        {
            _f.ResetApp();
            var user = _f.NewAccount();
            string unknown = null, sent = null;
            AccountFixture.OnScreen(() => new SNavigationPage(new PasswordRescuePage()), () =>
            {
                var screen = TextScreen.Command(null);
                // Either field is enough; the keyboard's done key sends the request.
                unknown = AccountFixture.Until("type " + N(screen, "Entry (Email)") + " altro@mail.example", "ALERT");
                TextScreen.Command("yes");
                sent = AccountFixture.Until("type " + N(screen, "Entry (Email)") + " " + user.Mail, "ALERT");
            });

            Assert.Contains("Nome utente o email non trovati", unknown);
            Assert.Contains("Ti abbiamo inviato una email con i dati richiesti!", sent);
        }

        /// <summary>Job 4: a taken username is answered with the server's suggestion; the account is created.</summary>
        [Fact]
        public void SignUpSuggestsAFreeNameAndCreatesTheAccount()
        {
            _f.ResetApp();
            var taken = _f.NewAccount();
            string takenScreen = null;
            var steps = 0;
            AccountFixture.OnScreen(() => new SNavigationPage(new ContentPage()), () =>
            {
                MessagingCenter.Subscribe<SignUpViewModel>(this, MessagingProtocol.SignUpUsernameValidationCompleted, s => steps++);
                MessagingCenter.Subscribe<SignUpViewModel>(this, MessagingProtocol.SignUpAccountCompleted, s => steps++);
                var signUp = new SignUpViewModel(Application.Current.MainPage.Navigation) { Username = taken.Username, Password = "segreta1" };

                signUp.CheckLoginCommand.Execute(null);
                takenScreen = AccountFixture.Until(null, "ALERT");
                TextScreen.Command("yes");

                signUp.Username = taken.Username + "x";
                signUp.CheckLoginCommand.Execute(null);
                for (int i = 0; i < 600 && steps < 1; i++)
                    TextScreen.Command("wait 0.2");
                signUp.Email = "nuovo@mail.it";
                signUp.RepeatEmail = "nuovo@mail.it";
                signUp.SignUpCommand.Execute(null);
                for (int i = 0; i < 600 && steps < 2; i++)
                    TextScreen.Command("wait 0.2");
                MessagingCenter.Unsubscribe<SignUpViewModel>(this, MessagingProtocol.SignUpUsernameValidationCompleted);
                MessagingCenter.Unsubscribe<SignUpViewModel>(this, MessagingProtocol.SignUpAccountCompleted);
            });

            Assert.Contains("Prova con: " + taken.Username + "1", takenScreen);
            Assert.Equal(2, steps);
            Assert.True(App.Candidate.GetId() > 0);
            Assert.Null(App.Candidate.CodiceAttivo);
        }

        /// <summary>Job 5: the home of a full account shows its items and the avatar opens the account tab.</summary>
        [Fact]
        public void HomeShowsTheFullAccountItems()
        {
            _f.ResetApp();
            var user = _f.NewAccount(withCodes: 1);
            string home = null;
            var accountOpened = false;
            AccountFixture.OnScreen(() => new ContentPage(), () =>
            {
                AccountFixture.LogIn(user);
                MessagingCenter.Subscribe<HomeViewModel>(this, MessagingProtocol.OpenAccountSettingsPage, s => accountOpened = true);
                var page = new HomePage();
                Application.Current.MainPage = new SNavigationPage(page);
                AccountFixture.Until(null, "(page HomePage)");
                // The device lays the page out on its portrait screen.
                page.Layout(new Rectangle(0, 0, 411, 683));
                home = AccountFixture.Until(null, "DRAVOFEN QR");
                ((HomeViewModel)page.BindingContext).OpenAccountSettingsCommand.Execute(null);
                MessagingCenter.Unsubscribe<HomeViewModel>(this, MessagingProtocol.OpenAccountSettingsPage);
            });

            foreach (var item in new[] { "Quiz", "Videolezioni", "Aula", "Agenda", "DRAVOFEN QR", "Autoscuola" })
                Assert.Contains(item, home);
            Assert.DoesNotContain("Registra codice", home);
            Assert.True(accountOpened);
        }

        /// <summary>Job 6: the listing's languages are listed; picking English downloads it and makes it the active one.</summary>
        [Fact]
        public void PickingALanguageDownloadsItAndSwitches()
        {
            _f.ResetApp();
            var user = _f.NewAccount(withCodes: 1);
            string languages = null;
            var switched = false;
            AccountFixture.OnScreen(() => new ContentPage(), () =>
            {
                AccountFixture.LogIn(user);
                MessagingCenter.Subscribe<LanguageSettingsViewModel>(this, MessagingProtocol.SwitchLanguageCompleted, s => switched = true);
                Application.Current.MainPage = new SNavigationPage(new LanguageSettingsPage());
                languages = AccountFixture.Until(null, "(page LanguageSettingsPage)");
                var screen = TextScreen.Command("tap " + N(languages, "Inglese"));
                for (int i = 0; i < 900 && !switched && !screen.Contains("ALERT"); i++)
                    screen = TextScreen.Command("wait 0.1");
                languages += screen;
                MessagingCenter.Unsubscribe<LanguageSettingsViewModel>(this, MessagingProtocol.SwitchLanguageCompleted);
            });

            Assert.Contains("Italiano", languages);
            Assert.True(switched, languages);
            Assert.Equal(2, App.Candidate.CodiceAttivo.IdLinguaAttiva);
            Assert.Equal("The sign shows a dangerous bend to the right ahead",
                new DomandaRepository(App.Database).GetFromLinguaAndListatoAsync(5001, 2, App.Candidate.CodiceAttivo.Listato.Id).Result.Text);
        }

        /// <summary>
        /// Job 7: a new code is refused with the server's message; the account's other code becomes the active one, and a
        /// login with it on another device (its app id written to the code's cloud record) logs this one out.
        /// </summary>
        [Fact]
        public void CodesRefuseANewCodeAndSwitchToTheOtherOne()
        {
            _f.ResetApp();
            var user = _f.NewAccount(withCodes: 2);
            new LocalSettingsService().SetString(LocalSettingsService.AppId, "device-A");
            string refused = null, switchAsked = null, loggedOut = null;
            var switched = false;
            AccountFixture.OnScreen(() => new ContentPage(), () =>
            {
                AccountFixture.LogIn(user, "Patente B 1");
                MessagingCenter.Subscribe<CodeSettingsViewModel>(this, MessagingProtocol.SwitchCodeCompleted, s => switched = true);
                var page = new CodeSettingsPage();
                Application.Current.MainPage = new SNavigationPage(page);
                var codes = AccountFixture.Until(null, "(page CodeSettingsPage)");
                // The keyboard's done key of the code entry registers it.
                refused = AccountFixture.Until("type " + N(codes, "Entry (XXXXX-XXXX-XXXX)") + " ABCDE1234FGHI", "ALERT");
                TextScreen.Command("yes");
                switchAsked = AccountFixture.Until("tap " + N(codes, "Patente B 2"), "ALERT");
                TextScreen.Command("yes");
                for (int i = 0; i < 900 && !switched; i++)
                    TextScreen.Command("wait 0.1");
                MessagingCenter.Unsubscribe<CodeSettingsViewModel>(this, MessagingProtocol.SwitchCodeCompleted);
                Assert.Equal("Patente B 2", App.Candidate.CodiceAttivo.NomeCd);
                Assert.Equal("Patente B 1", Assert.Single(App.Candidate.AltriCodici).NomeCd);
                Assert.Equal(App.Candidate.CodiceAttivo.IdCodice, new LocalSettingsService().GetInt(LocalSettingsService.CodeId));

                var record = "/firebase/quizapp-services-database.example/" + Uri.EscapeDataString(FirebaseDatabaseFields.QuizAppServices)
                    + "/" + App.Candidate.CodiceAttivo.StringaCodice + "/app_id.json";
                Assert.Equal("\"device-A\"", _f.Send("GET", record));
                ((AccountFixture.Config)App.RemoteConfig).LoginCheck = true;
                _f.Send("PUT", record, "\"device-B\"");
                loggedOut = AccountFixture.Until(null, "ALERT");
                AccountFixture.Until("yes", "LoginPage");
                ((AccountFixture.Config)App.RemoteConfig).LoginCheck = false;
            });

            Assert.Contains("Il codice inserito non è valido", refused);
            Assert.Contains("Vuoi fare i quiz del codice Patente B 2?", switchAsked);
            Assert.True(switched);
            Assert.Contains("E' stato eseguito l'accesso da un altro dispositivo", loggedOut);
        }

        /// <summary>Job 8: results sync answers with the app's message; disconnecting resets the device and shows the login.</summary>
        [Fact]
        public void AccountSyncsAndDisconnects()
        {
            _f.ResetApp();
            var user = _f.NewAccount(withCodes: 1);
            string synced = null, login = null;
            AccountFixture.OnScreen(() => new ContentPage(), () =>
            {
                AccountFixture.LogIn(user);
                Application.Current.MainPage = new SNavigationPage(new AccountSettingsPage());
                var account = AccountFixture.Until(null, "(page AccountSettingsPage)");
                synced = AccountFixture.Until("tap " + N(account, "Sincronizza risultati"), "ALERT");
                TextScreen.Command("yes");
                var asked = AccountFixture.Until("tap " + N(account, "ic_sign_out.png"), "ALERT");
                login = AccountFixture.Until("yes", "LoginPage");
            });

            Assert.Contains("I tuoi risultati sono stati sincronizzati con l'autoscuola.", synced);
            Assert.Contains("(page LoginPage)", login);
            Assert.Null(App.Candidate);
            Assert.Equal(-1, new LocalSettingsService().GetInt(LocalSettingsService.CandidateId));
        }
    }
}
