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

        private static string Wait(Action teacher, string text)
        {
            teacher();
            return AccountFixture.Until(null, text);
        }
    }
}
