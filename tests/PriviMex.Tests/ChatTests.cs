/*
 * Drives the chat page through the text-screen commands against the stub server's chat service.
 * The admin helper posts school replies, marks messages read and reads back what the candidate
 * sent. InChat resets the app and logs in. It then installs a certificate check that accepts only
 * chains ending at the fixture's CA, pushes the chat page over a Home page and runs the test body.
 * Afterwards it goes back and removes the check. The "App statics" collection keeps these tests
 * from running in parallel with others that share the static application, the certificate
 * callback, WebSocketWrapper.Instance and the PRIVIMEX_OFFLINE variable.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Newtonsoft.Json.Linq;
using PriviMex.Pages;
using PriviMex.Views;
using PriviMex.WebSocketClient;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static PriviMex.Tests.AccountFixture;

namespace PriviMex.Tests
{
    /// <summary>
    /// The chat with the driving school on the text screen, against the stub server's chat service
    /// (wss through the proxy; the test trusts the fixture server's own CA as the start script does).
    /// </summary>
    [Collection("App statics")]
    public class ChatTests : IClassFixture<AccountFixture>
    {
        private readonly AccountFixture _f;

        public ChatTests(AccountFixture f)
        {
            _f = f;
        }

        private JToken Admin(string call, string body)
        {
            // A null body selects GET. The reply is parsed as a JToken because the messages call
            // returns an array.
            return JToken.Parse(_f.Send(body == null ? "GET" : "POST", "/admin/" + call, body));
        }

        /// <summary>A logged-in candidate of the chat school with the chat page open; runs the body, then leaves it.</summary>
        private void InChat(string user, Action body)
        {
            _f.ResetApp();
            var ca = new X509Certificate2(Path.Combine(_f.Dir, "server", "ca.crt"));
            OnScreen(() => new ContentPage(), () =>
            {
                LogIn(new Util.Credentials { Username = user, Password = "segreta1" });
                // The callback is process-wide. It builds its own chain with the fixture CA as an
                // extra store, without a revocation check. It then requires the last chain
                // element, the root, to be that CA. An unknown authority is allowed only if it is
                // this one.
                ServicePointManager.ServerCertificateValidationCallback = (s, cert, chain, errors) =>
                {
                    var own = new X509Chain();
                    own.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                    own.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
                    own.ChainPolicy.ExtraStore.Add(ca);
                    return own.Build(new X509Certificate2(cert)) && own.ChainElements[own.ChainElements.Count - 1].Certificate.Thumbprint == ca.Thumbprint;
                };
                try
                {
                    // The Home page under the chat gives "back" a page to return to, which the
                    // finally step waits for.
                    Application.Current.MainPage = new SNavigationPage(new ContentPage { Title = "Home" });
                    Application.Current.MainPage.Navigation.PushAsync(new MessagingPage());
                    body();
                }
                finally
                {
                    // Back closes the chat's socket, as leaving the page does.
                    Until("back", "(page ContentPage)");
                    // Reset in finally so later tests run with the default certificate validation,
                    // even when the body throws.
                    ServicePointManager.ServerCertificateValidationCallback = null;
                }
            });
        }

        private string NewChatUser()
        {
            var user = _f.NewAccount().Username;
            // Unlike BackendFixture.GiveCode, this code carries a school. The chat page needs that
            // school, and its name appears in the page title.
            Admin("account-code", "{\"user\":\"" + user + "\",\"kid\":6,\"school\":1}");
            return user;
        }

        [Fact]
        public void CandidateSendsTwoMessagesGetsTheSchoolsReplyAndLoadsOlderOnes()
        {
            var user = NewChatUser();
            // The timestamps run from an hour ago plus 1 to plus 11 seconds, so "Vecchio 11." is
            // the newest and "Vecchio 1." the oldest.
            var past = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 3600;
            for (int i = 1; i <= 11; i++)
                Admin("chat/reply", "{\"user\":\"" + user + "\",\"msg\":\"Vecchio " + i + ".\",\"time\":" + (past + i) + "}");

            InChat(user, () =>
            {
                // The ten newest come first; "Meno recenti" puts the eleventh above them.
                var screen = Until(null, "Vecchio 11.");
                Assert.True(screen.Contains("Autoscuola Centrale   (page MessagingPage)"), screen);
                Assert.DoesNotContain("Vecchio 1.", screen);
                screen = Until("tap " + N(screen, "[ Meno recenti ]"), "Vecchio 1.");
                Assert.True(screen.IndexOf("Vecchio 1.") < screen.IndexOf("Vecchio 2."));

                TextScreen.Command("type " + N(screen, "Entry (Scrivi") + " Posso prenotare una guida?");
                // Waiting for "Inviato" confirms the first message before the blank and second
                // sends follow.
                screen = Until("tap " + N(screen, "[ Invia ]"), "Inviato");
                TextScreen.Command("type " + N(screen, "Entry (Scrivi") + "    ");
                TextScreen.Command("tap " + N(screen, "[ Invia ]"));
                TextScreen.Command("type " + N(screen, "Entry (Scrivi") + " Giovedì va bene?");
                TextScreen.Command("tap " + N(screen, "[ Invia ]"));

                Admin("chat/reply", "{\"user\":\"" + user + "\",\"msg\":\"Sì, alle 15.\"}");
                screen = Until(null, "Sì, alle 15.");
                Admin("chat/read", "{\"user\":\"" + user + "\"}");
                screen = Until(null, "Letto");

                Assert.True(screen.IndexOf("Giovedì va bene?") < screen.IndexOf("Sì, alle 15."), screen);
                // Messages addressed to the school's id are the candidate's own; the school's
                // replies are excluded.
                var mine = Admin("chat/messages?user=" + user, null).Where(m => (string)m["recvid"] == "autoscuola-1").ToList();
                // The blank text is not sent.
                Assert.Equal(new[] { "Posso prenotare una guida?", "Giovedì va bene?" }, mine.Select(m => (string)m["msg"]));

                // No network closes the socket; when it returns the chat connects again on its own.
                // A reply written meanwhile is not added to a list already loaded; the next one is pushed.
                Environment.SetEnvironmentVariable("PRIVIMEX_OFFLINE", "1");
                // Polls up to 100 waits of 0.1 s, about 10 s, for the socket to close.
                for (int i = 0; i < 100 && WebSocketWrapper.Instance.IsOpen; i++)
                    TextScreen.Command("wait 0.1");
                Assert.False(WebSocketWrapper.Instance.IsOpen);
                Admin("chat/reply", "{\"user\":\"" + user + "\",\"msg\":\"Scritto offline.\"}");
                Environment.SetEnvironmentVariable("PRIVIMEX_OFFLINE", null);
                // Waits until the socket is open again and the page title is back on screen, so
                // the next reply is pushed to a live chat.
                for (int i = 0; i < 100 && !(WebSocketWrapper.Instance.IsOpen && screen.Contains("Autoscuola Centrale   (page")); i++)
                    screen = TextScreen.Command("wait 0.1");
                Admin("chat/reply", "{\"user\":\"" + user + "\",\"msg\":\"Di nuovo in linea.\"}");
                screen = Until(null, "Di nuovo in linea.");
                Assert.DoesNotContain("Scritto offline.", screen);
            });
        }

        [Fact]
        public void LongTextGoesOutInPiecesOf1024()
        {
            var user = NewChatUser();
            // The text is 250 copies of "abcdefghi ", 2500 characters ending in a space. Trimmed
            // it is 2499, which is 1024 + 1024 + 451.
            var text = string.Concat(Enumerable.Range(0, 250).Select(i => "abcdefghi "));

            InChat(user, () =>
            {
                var screen = Until(null, "Autoscuola Centrale   (page MessagingPage)");
                Assert.True(screen.Contains("Autoscuola Centrale   (page MessagingPage)"), screen);
                TextScreen.Command("type " + N(screen, "Entry (Scrivi") + " " + text);
                TextScreen.Command("tap " + N(screen, "[ Invia ]"));
                // Polls until the server has stored all three pieces, for at most about 10 s.
                for (int i = 0; i < 100 && Admin("chat/messages?user=" + user, null).Count() < 3; i++)
                    TextScreen.Command("wait 0.1");
            });

            // Read after leaving the chat. Joining the pieces with no separator must give back the
            // trimmed text, so nothing is added or lost at the split points.
            var sent = Admin("chat/messages?user=" + user, null).Select(m => (string)m["msg"]).ToList();
            Assert.Equal(new[] { 1024, 1024, 451 }, sent.Select(m => m.Length));
            Assert.Equal(text.Trim(), string.Concat(sent));
        }
    }
}
