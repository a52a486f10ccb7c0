/*
 * Tests of the QR scan page: each code is encoded as a QR picture with ZXing, and the file is
 * handed to the text screen's scan command through AccountFixture's helpers. The classroom and
 * simulator tests read and write the stub server's database paths through the fixture's Send,
 * playing the teacher's side. Device replaces Android's activity starter so that started
 * activities run their lifecycle in this process and are recorded for inspection. Tests that
 * install the starter set it back to null when they end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Text;
using PriviMex.Pages;
using Xamarin.Forms;
using PriviMex.Views;
using Xamarin.Forms.Platform.Android;
using Xunit;
using ZXing;
using ZXing.Common;

namespace PriviMex.Tests
{
    /// <summary>
    /// The DRAVOFEN QR scanner: codes handed to the scan page as pictures, the classroom driven by
    /// the teacher's writes into the stub database.
    /// </summary>
    [Collection("App statics")]
    public class ScanTests : IClassFixture<AccountFixture>
    {
        /// <summary>
        /// Session paths are this prefix plus the session id; Db adds the "/firebase/" prefix and
        /// ".json" suffix.
        /// </summary>
        private const string Sessions = "aula-interattiva-database.example/aula_interattiva/sessioni_aula/";
        private readonly AccountFixture _f;

        public ScanTests(AccountFixture f)
        {
            _f = f;
        }

        private string Picture(string code)
        {
            // Unique file name in the fixture's folder, so pictures from different tests never
            // clash.
            var file = Path.Combine(_f.Dir, Guid.NewGuid().ToString("N") + ".png");
            // 300×300 QR with a margin of 2, saved as PNG.
            var writer = new BarcodeWriter { Format = BarcodeFormat.QR_CODE, Options = new EncodingOptions { Width = 300, Height = 300, Margin = 2 } };
            using (var bitmap = writer.Write(code))
                bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            return file;
        }

        /// <summary>The teacher's (or simulator's) read or write in the stub database, as curl sends it.</summary>
        private string Db(string method, string path, string json = null) => _f.Send(method, "/firebase/" + path + ".json", json);

        [Fact]
        public void InvalidAndTooNewClassroomCodesGetTheAppsMessage()
        {
            // OnScreen supplies the root page and runs the body on the text screen; Until sends a
            // command and waits for the given text.
            AccountFixture.OnScreen(() => new SNavigationPage(new ScanPage()), () =>
            {
                // A too-short classroom code shows an alert; "alert 1" dismisses it and scanning
                // resumes.
                var screen = AccountFixture.Until("scan " + Picture("aula1.1-corto"), "ALERT");
                Assert.Contains("Codice non valido.", screen);
                AccountFixture.Until("alert 1", "scanning");

                // A well-formed code with a newer prefix asks for an update and never reaches the
                // waiting step.
                screen = AccountFixture.Until("scan " + Picture("aula2.0-Mnuova0000000000001"), "ALERT");
                Assert.Contains("Aggiornare Quiz App per poter utilizzare l'aula interattiva.", screen);
                Assert.DoesNotContain("Attendi", screen);
            });
        }

        /// <summary>A candidate with a code signed in, on the scan page opened from the home's DRAVOFEN QR.</summary>
        private string OpenScanPage()
        {
            // A reset app and a new account, logged in, so each call starts from a home screen.
            _f.ResetApp();
            AccountFixture.LogIn(_f.NewAccount(1));
            var screen = TextScreen.Command(null);
            // With one code the home may open straight on its quiz list; back shows the home's items.
            if (screen.Contains("(page BooksListPage)"))
                screen = AccountFixture.Until("back", "DRAVOFEN QR");
            // The screen text is passed as the failure message.
            Assert.True(screen.Contains("DRAVOFEN QR"), screen);
            // N finds the item number that the tap command needs.
            return AccountFixture.Until("tap " + AccountFixture.N(screen, "DRAVOFEN QR"), "scanning");
        }

        /// <summary>
        /// As the device does, a started activity (a video player) comes in front of the app and ends when it
        /// finishes; the 360° player is the app's registered dependency.
        /// </summary>
        private static List<Android.App.Activity> Device()
        {
            DependencyService.Register<PriviMex.Dependencies.IVideoWidgetView, PriviMex.Droid.Dependencies.VideoWidgetViewImplementation>();
            var started = new List<Android.App.Activity>();
            // Each started activity is created from the intent's component type and taken through
            // create, start and resume at once; finishing posts pause, stop and destroy to the UI
            // thread.
            Android.Content.Context.ActivityStarter = (from, intent, requestCode) =>
            {
                var activity = (Android.App.Activity)Activator.CreateInstance(intent.Component);
                activity.Intent = intent;
                activity.Finished += (s, e) => UiThread.Post(() =>
                {
                    activity.PerformPause();
                    activity.PerformStop();
                    activity.PerformDestroy();
                });
                // Recorded so that tests can read each activity's intent extras and IsFinishing.
                started.Add(activity);
                activity.PerformCreate(null);
                activity.PerformStart();
                activity.PerformResume();
            };
            return started;
        }

        /// <summary>Job 3: web, video and 360° codes open their players; scanning resumes when the 360° player closes.</summary>
        [Fact]
        public void WebVideoAndVrCodesOpenTheirPlayers()
        {
            const string videos = "http://mobilemgr.quizserver.example/wwwcommon/video/";
            var players = Device();
            string web = null, video = null, vr = null;
            AccountFixture.OnScreen(() => new SNavigationPage(new ScanPage()), () =>
            {
                // A web link opens a modal WebViewMediaPage; MainPage is then replaced with a new
                // scan page so the next code starts from scanning.
                web = AccountFixture.Until("scan " + Picture("http://www.centrale.example/orari"), "(modal page WebViewMediaPage)");
                Application.Current.MainPage = new SNavigationPage(new ScanPage());
                AccountFixture.Until(null, "scanning");
                AccountFixture.Until("scan " + Picture(videos + "curva.mp4?from=/qr&type=1"), "(modal page VideoPlayerPage)");
                // The modal video page holds the scanned URL unchanged.
                video = ((VideoPlayerPage)Application.Current.MainPage.Navigation.ModalStack.Single()).UrlVideo;
                Application.Current.MainPage = new SNavigationPage(new ScanPage());
                AccountFixture.Until(null, "scanning");
                // A 360° code pauses the scanner and starts the player activity. The loop waits up
                // to 100 × 0.1 s for that single activity to be finishing before scanning resumes.
                AccountFixture.Until("scan " + Picture(videos + "curva360.mp4?from=/qr&type=5"), "paused");
                for (int i = 0; i < 100 && !(players.Count == 1 && players[0].IsFinishing); i++)
                    TextScreen.Command("wait 0.1");
                vr = AccountFixture.Until(null, "scanning");
            });
            // Cleared so that later tests do not start activities through this starter.
            Android.Content.Context.ActivityStarter = null;

            Assert.Contains("Web http://www.centrale.example/orari", web);
            Assert.Equal(videos + "curva.mp4?from=/qr&type=1", video);
            // The player's url extra is the scanned URL with "&app=true" appended; StartsWith
            // allows further text after it.
            Assert.StartsWith(videos + "curva360.mp4?from=/qr&type=5&app=true", players.Single().Intent.GetStringExtra("url"));
            Assert.Contains("Camera scanner (scanning", vr);
        }

        /// <summary>Job 1: the classroom follows the teacher: waiting, image, true/false poll answered, video (played and moved), end.</summary>
        [Fact]
        public void ClassroomFollowsTheTeachersChanges()
        {
            // "-Mtest" plus 14 hex characters: a new session per run.
            var id = "-Mtest" + Guid.NewGuid().ToString("N").Substring(0, 14);
            // The session exists before the scan; each later PATCH changes stato_sessione and the
            // test waits for the screen that follows.
            Db("PUT", Sessions + id, "{\"stato_sessione\":0,\"kid\":6,\"id_risorsa\":0}");
            var players = Device();
            AccountFixture.OnScreen(() => new ContentPage(), () =>
            {
                OpenScanPage();
                var screen = AccountFixture.Until("scan " + Picture("aula1.1" + id), "Segui la lezione");
                Assert.Contains("AulaInterattivaPage", screen);
                // Joining registers the candidate under the session's terminali_connessi.
                Assert.Contains("\"id_candidato\":" + App.Candidate.GetId(), Db("GET", Sessions + id + "/terminali_connessi"));

                Db("PATCH", Sessions + id, "{\"stato_sessione\":4,\"id_risorsa\":123}");
                screen = AccountFixture.Until(null, "AulaImagePage");
                // Resource 123 is shown as an image whose URL contains /123g.jpg.
                Assert.Contains("/123g.jpg", screen);

                // A two-answer poll with correct index 0; tapping Vero disables the choices and
                // stores esito true under the candidate's id.
                Db("PATCH", Sessions + id, "{\"stato_sessione\":3,\"sondaggio\":{\"testo_domanda\":\"Il segnale indica una curva\",\"idx_risposta_corretta\":0,"
                    + "\"possibili_risposte\":{\"testo_risposte\":\"Vero_Falso\",\"tipo_risposta\":0}}}");
                screen = AccountFixture.Until(null, "[ Falso ]");
                AccountFixture.Until("tap " + AccountFixture.N(screen, "[ Vero ]"), "(disabled)");
                Assert.Contains("\"esito\":true", Db("GET", Sessions + id + "/sondaggio/risposte/" + App.Candidate.GetId()));

                Db("PATCH", Sessions + id, "{\"stato_sessione\":5,\"id_risorsa\":1,\"video\":{\"posizione_frame\":0,\"audio_muto\":false}}");
                // Waits up to 10 s for the app to report its player ready under player_pronti.
                for (int i = 0; i < 100 && Db("GET", Sessions + id + "/player_pronti/" + App.Candidate.GetId()) != "true"; i++)
                    TextScreen.Command("wait 0.1");
                Assert.Contains("curva.mp4", players.Single().Intent.GetStringExtra("url"));
                Assert.Equal("true", Db("GET", Sessions + id + "/player_pronti/" + App.Candidate.GetId()));

                // The teacher plays the video, then moves it back: the playing video follows.
                var video = Java.Interop.VrVideoViewJava.Active.Single(v => v.Uri.EndsWith("/curva.mp4"));
                Db("PATCH", Sessions + id, "{\"stato_sessione\":1}");
                // First waits until the playing video passes 1500 ms, so that the later move back
                // can be seen.
                for (int i = 0; i < 100 && video.PositionMs < 1500; i++)
                    TextScreen.Command("wait 0.1");
                // Setting posizione_frame to 10 should bring the position below 1500 ms; the loop
                // allows up to 2 s.
                Db("PATCH", Sessions + id + "/video", "{\"posizione_frame\":10}");
                for (int i = 0; i < 20 && video.PositionMs >= 1500; i++)
                    TextScreen.Command("wait 0.1");
                Assert.True(video.PositionMs < 1500 && video.State == Java.Interop.VrVideoViewJava.PlayerState.Playing, video.ScreenText);

                // Ending the session returns to the home page and finishes the player activity.
                Db("PATCH", Sessions + id, "{\"stato_sessione\":8}");
                AccountFixture.Until(null, "(page HomePage)");
                Assert.True(players.Single().IsFinishing);
            });
            Android.Content.Context.ActivityStarter = null;
        }

        /// <summary>
        /// Job 2: a simulator login code writes the candidate's id into the simulator's request, after the sign-in;
        /// the simulator's instructions show first (the back key closes them and the sign-in goes on) until "Non mostrare
        /// più" is ticked.
        /// </summary>
        [Fact]
        public void SimulatorLoginCodeWritesTheCandidate()
        {
            var id = "-Mtest" + Guid.NewGuid().ToString("N").Substring(0, 14);
            var settings = new PriviMex.SettingsService.LocalSettingsService();
            // The "don't show again" flag is cleared so that the instructions appear on the first
            // scans.
            settings.SetBool(PriviMex.SettingsService.LocalSettingsService.DontShowAuthInstructionAgain, false);
            string instructions = null, again = null;
            AccountFixture.OnScreen(() => new ContentPage(), () =>
            {
                OpenScanPage();
                AccountFixture.Until("scan " + Picture("login1.1" + id), "Non mostrare più");
                // Back closes the instructions and the sign-in still completes, landing on the
                // home page.
                var home = AccountFixture.Until("back", "(page HomePage)");
                AccountFixture.Until("tap " + AccountFixture.N(home, "DRAVOFEN QR"), "scanning");
                instructions = AccountFixture.Until("scan " + Picture("login1.1" + id), "Non mostrare più");
                // Ticking the "[ ]" box before Ok stores the choice, so the third scan goes
                // straight to the home page.
                TextScreen.Command("toggle " + AccountFixture.N(instructions, "[ ]"));
                home = AccountFixture.Until("tap " + AccountFixture.N(instructions, "[ Ok ]"), "(page HomePage)");
                Assert.DoesNotContain("ScanPage", home);
                AccountFixture.Until("tap " + AccountFixture.N(home, "DRAVOFEN QR"), "scanning");
                again = AccountFixture.Until("scan " + Picture("login1.1" + id), "(page HomePage)");
            });
            Assert.Contains("Connessione al simulatore DRAVOFEN Drive.", instructions);
            Assert.DoesNotContain("Non mostrare più", again);
            // The simulator's request now holds exactly the candidate's id under idweb.
            Assert.Equal("{\"idweb\":" + App.Candidate.GetId() + "}", Db("GET", "authentication-database.example/authentication_request/" + id));
        }
    }
}
