using System;
using System.IO;
using System.Net;
using System.Text;
using PriviMex.Pages;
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
    public class ScanTests : IClassFixture<AccountFixture>
    {
        private const string Sessions = "/firebase/aula-interattiva-database.example/aula_interattiva/sessioni_aula/";
        private readonly AccountFixture _f;

        public ScanTests(AccountFixture f)
        {
            _f = f;
        }

        private string Picture(string code)
        {
            var file = Path.Combine(_f.Dir, Guid.NewGuid().ToString("N") + ".png");
            var writer = new BarcodeWriter { Format = BarcodeFormat.QR_CODE, Options = new EncodingOptions { Width = 300, Height = 300, Margin = 2 } };
            using (var bitmap = writer.Write(code))
                bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            return file;
        }

        /// <summary>The teacher's write, as curl sends it.</summary>
        private string Teacher(string method, string path, string json)
        {
            var request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + _f.Server.Port + Sessions + path + ".json");
            request.Proxy = null;
            request.Method = method;
            if (json != null)
            {
                var bytes = Encoding.UTF8.GetBytes(json);
                using (var s = request.GetRequestStream())
                    s.Write(bytes, 0, bytes.Length);
            }
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
                return reader.ReadToEnd();
        }

        [Fact]
        public void InvalidAndTooNewClassroomCodesGetTheAppsMessage()
        {
            AccountFixture.OnScreen(() => new SNavigationPage(new ScanPage()), () =>
            {
                var screen = AccountFixture.Until("scan " + Picture("aula1.1-corto"), "ALERT");
                Assert.Contains("Codice non valido.", screen);
                AccountFixture.Until("alert 1", "scanning");

                screen = AccountFixture.Until("scan " + Picture("aula2.0-Mnuova0000000000001"), "ALERT");
                Assert.Contains("Aggiornare Quiz App per poter utilizzare l'aula interattiva.", screen);
                Assert.DoesNotContain("Attendi", screen);
            });
        }

        [Fact]
        public void ClassroomFollowsTheTeacherAndSendsTheAnswer()
        {
            _f.ResetApp();
            var user = _f.NewAccount(1);
            const string id = "-Maula00000000000001";
            Teacher("PUT", id, "{\"stato_sessione\":0,\"kid\":6,\"id_risorsa\":0}");
            AccountFixture.OnScreen(() => new Xamarin.Forms.ContentPage(), () =>
            {
                AccountFixture.LogIn(user);
                Xamarin.Forms.Application.Current.MainPage = new SNavigationPage(new ScanPage());
                AccountFixture.Until(null, "ScanPage");
                var screen = AccountFixture.Until("scan " + Picture("aula1.1" + id), "Segui la lezione");
                Assert.Contains(App.Candidate.GetId().ToString(), Teacher("GET", id + "/terminali_connessi", null));

                Assert.Contains("Immagine", Wait(() => Teacher("PATCH", id, "{\"stato_sessione\":4,\"id_risorsa\":123}"), "AulaImagePage"));

                screen = Wait(() => Teacher("PATCH", id, "{\"stato_sessione\":3,\"sondaggio\":{\"testo_domanda\":\"IT: Il semaforo giallo impone di fermarsi\",\"idx_risposta_corretta\":1,\"possibili_risposte\":{\"testo_risposte\":\"IT:VERO_FALSO\"}}}"), "SondaggioPage");
                screen = AccountFixture.Until("tap " + AccountFixture.N(screen, "[ VERO ]"), "VERO");
                for (int i = 0; i < 50 && !Teacher("GET", id + "/sondaggio/risposte", null).Contains("esito"); i++)
                    TextScreen.Command("wait 0.1");
                Assert.Contains("\"esito\":true", Teacher("GET", id + "/sondaggio/risposte/" + App.Candidate.GetId(), null).Replace(" ", ""));

                Assert.Contains("Segui la lezione", Wait(() => Teacher("PATCH", id, "{\"stato_sessione\":0}"), "Segui la lezione"));
                screen = Wait(() => Teacher("PATCH", id, "{\"stato_sessione\":8}"), "ScanPage");
                Assert.DoesNotContain("AulaInterattivaPage", screen);
            });
        }

        private static string Wait(Action teacher, string text)
        {
            teacher();
            return AccountFixture.Until(null, text);
        }
    }
}
