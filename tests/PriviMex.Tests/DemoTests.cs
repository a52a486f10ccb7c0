using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using PriviMex.Droid.GeoLocationDatabase;
using PriviMex.Model.Entities.Candidate;
using PriviMex.Notifications.DravofenNotification;
using PriviMex.Pages;
using PriviMex.SettingsService;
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
        private const string GeoDb = "geolocalizzazione-database.example";
        private readonly AccountFixture _f;

        public DemoTests(AccountFixture f)
        {
            _f = f;
        }

        private static string N(string screen, string text) => AccountFixture.N(screen, text);

        /// <summary>The page on top is laid out on the device's portrait screen, as Android does.</summary>
        private static string LaidOut(string pageName)
        {
            AccountFixture.Until(null, "(page " + pageName + ")");
            var page = Application.Current.MainPage.Navigation.NavigationStack.Last();
            page.Layout(new Rectangle(0, 0, 411, 683));
            return TextScreen.Command(null);
        }

        /// <summary>A REST call to the stub database, as curl sends it.</summary>
        private string Rest(string method, string path, string body = null)
        {
            var request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + _f.Server.Port + "/firebase/" + GeoDb + "/" + path + ".json");
            request.Proxy = null;
            request.Method = method;
            if (body != null)
            {
                var bytes = Encoding.UTF8.GetBytes(body);
                using (var stream = request.GetRequestStream())
                    stream.Write(bytes, 0, bytes.Length);
            }
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
                return reader.ReadToEnd();
        }

        private static void Log(string name, string screen) => File.AppendAllText("/tmp/demo-helper/screens.txt", "==== " + name + "\n" + screen + "\n");

        /// <summary>Job 1: an empty name and a missing consent stop the wizard; then the position is published and the demo content downloaded for a demo learner.</summary>
        [Fact]
        public void WizardChecksNameAndConsentThenStartsTheDemo()
        {
            _f.ResetApp();
            var settings = new LocalSettingsService();
            settings.SetString(LocalSettingsService.AppId, "demo-wizard-app");
            string emptyName = null, consentOff = null, privacy = null;
            AccountFixture.OnScreen(() => new SNavigationPage(new LoginPage()), () =>
            {
                var screen = AccountFixture.Until(null, "(page LoginPage)");
                TextScreen.Command("tap " + N(screen, "Trovami e Provami"));
                screen = LaidOut("DemoPage");
                Log("demo", screen);
                TextScreen.Command("tap " + N(screen, "AB"));
                screen = LaidOut("WizardDemoPage");
                Log("wizard", screen);
                emptyName = AccountFixture.Until("tap " + N(screen, "[ Avanti ]"), "ALERT");
                TextScreen.Command("yes");
                TextScreen.Command("type " + N(screen, "Entry (Username)") + " Giulia");
                privacy = AccountFixture.Until("tap " + N(screen, "[ Avanti ]"), "Accetto");
                Log("privacy", privacy);
                consentOff = TextScreen.Command("tap " + N(privacy, "[ Avanti ]"));
                TextScreen.Command("toggle " + N(privacy, "Accetto"));
                screen = AccountFixture.Until("tap " + N(privacy, "[ Avanti ]"), "Abilita localizzazione");
                Log("geo", screen);
                screen = TextScreen.Command("tap " + N(screen, "Abilita localizzazione"));
                for (int i = 0; i < 900 && !App.BookInfo.Loaded && !screen.Contains("ALERT"); i++)
                    screen = TextScreen.Command("wait 0.1");
                Log("end", screen);
            });

            Assert.Contains("Inserisci il tuo nome", emptyName);
            Assert.Contains("(page WizardDemoPage)", consentOff);
            Assert.DoesNotContain("Abilita localizzazione", consentOff);
            Assert.True(settings.GetBool(LocalSettingsService.PrivacyAccepted));
            Assert.IsType<DemoCandidate>(App.Candidate);
            Assert.True(App.BookInfo.Loaded);
            var info = JObject.Parse(Rest("GET", "apps/demo-wizard-app/info"));
            Assert.Equal("Giulia", (string)info["username"]);
            Assert.Equal(6, (int)info["kid"]);
        }
    }
}
