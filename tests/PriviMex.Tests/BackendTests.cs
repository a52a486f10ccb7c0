/*
 * Runs MobileMgrService against a stub server in this process and checks what reaches the server
 * and what comes back into SQLite. The fixture is created once for the test class and shared by
 * its tests. It owns one temporary directory that holds the server's files and a separate database
 * file for each test, and it deletes that directory on dispose. Because the server is shared,
 * every test makes a new random user. A code is given to that user through the admin call before
 * the login or sheet calls that need one.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using PriviMex.Data;
using PriviMex.Model;
using PriviMex.Model.Entities.Candidate;
using PriviMex.Notifications;
using PriviMex.Repository;
using PriviMex.Services;
using PriviMex.Services.MobileMgr;
using PriviMex.Util;
using Xunit;

namespace PriviMex.Tests
{
    /// <summary>
    /// The stub server in this process on a free port, reached by the app's proxies through the
    /// default web proxy as a run reaches it through http_proxy.
    /// </summary>
    public class BackendFixture : IDisposable
    {
        /// <summary>
        /// The name is unique to this fixture instance. Guid format "N" gives 32 hex digits with no
        /// hyphens. Dispose deletes this tree recursively, including the server data and every
        /// database.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "privimex-backend-" + Guid.NewGuid().ToString("N"));
        public readonly StubServer.Server Server;

        public BackendFixture()
        {
            // The server keeps its data under Dir, so the same recursive delete removes it.
            Server = AccountFixture.StartServer(Path.Combine(Dir, "server"));
            Xamarin.Forms.Forms.Init(null, null);
        }

        /// <summary>
        /// Each call opens a new database file, so tests sharing the fixture never see each other's
        /// rows.
        /// </summary>
        public SDatabase NewDatabase() => new SDatabase(Path.Combine(Dir, Guid.NewGuid().ToString("N") + ".db3"));

        /// <summary>The test's own setup call: the admin API gives the account a code (the app never can).</summary>
        public JObject GiveCode(string user)
        {
            // The JSON body is built by concatenation and the user is not escaped. Usernames from
            // NewUser contain only letters and hex digits. The reply is read by its "Codice" and
            // "IDCodice" fields.
            return JObject.Parse(AccountFixture.Send(Server, "POST", "/admin/account-code", "{\"user\":\"" + user + "\",\"kid\":6}"));
        }

        public void Dispose()
        {
            // The server is stopped before its directory is deleted underneath it.
            Server.Stop();
            Directory.Delete(Dir, true);
        }
    }

    public class BackendTests : IClassFixture<BackendFixture>
    {
        private readonly BackendFixture _f;

        public BackendTests(BackendFixture f)
        {
            _f = f;
        }

        /// <summary>
        /// The name is "u" plus the first 10 hex digits of a new Guid, 11 characters in all. This
        /// keeps accounts distinct on the shared server.
        /// </summary>
        private static Credentials NewUser() =>
            new Credentials { Username = "u" + Guid.NewGuid().ToString("N").Substring(0, 10), Password = "segreta1", Mail = "candidato@mail.example" };

        [Fact]
        public async Task AccountIsCreatedOnceAndLoginReturnsItsCodes()
        {
            var db = _f.NewDatabase();
            var service = new MobileMgrService(db, ETipoMobileMgr.Milano);
            // The listings are downloaded before any account or login call uses them.
            await new ListatoService(db, service).GetInfoListati();
            var user = NewUser();

            var created = service.CreateAccount(user, new NotificationSettings(), "test");
            Assert.True(created.Success());
            Assert.True(created.IdCandidato > 0);

            // Creating the same username a second time fails. The reply suggests the name with "1"
            // appended.
            var taken = service.CreateAccount(user, new NotificationSettings(), "test");
            Assert.False(taken.Success());
            Assert.Equal(user.Username + "1", taken.Suggest);

            // A wrong password fails and returns no codes at all, not an empty list.
            var wrong = await service.Login2(new Credentials { Username = user.Username, Password = "sbagliata" }, "test");
            Assert.False(wrong.Success());
            Assert.Null(wrong.Codes);

            // The code is given between account creation and login, so this login returns exactly
            // that one code, on listing 2.
            var code = _f.GiveCode(user.Username);
            var login = await service.Login2(user, "test");
            Assert.True(login.Success());
            Assert.Equal(created.IdCandidato, login.IdCandidato);
            var codice = Assert.Single(login.Codes);
            Assert.Equal((string)code["Codice"], codice.StringaCodice);
            Assert.Equal(2, codice.Listato.Id);
        }

        [Fact]
        public async Task ListingContentDownloadsIntoSQLite()
        {
            var db = _f.NewDatabase();
            var service = new MobileMgrService(db, ETipoMobileMgr.Milano);
            var listati = new ListatoService(db, service);
            await listati.GetInfoListati();
            var user = NewUser();
            service.CreateAccount(user, new NotificationSettings(), "test");
            _f.GiveCode(user.Username);
            var candidate = new FullAccessCandidate(db, service);
            Assert.True((await candidate.FirstLogin(user)).Success());
            // The active language is set before the download. The two lookups below differ only in
            // their second argument, and they return English and Italian text for the same
            // question.
            candidate.CodiceAttivo.IdLinguaAttiva = 2;

            await listati.UpdateListato(candidate, false);

            var domande = new DomandaRepository(db);
            Assert.Equal("The sign shows a dangerous bend to the right ahead", (await domande.GetFromLinguaAndListatoAsync(5001, 2, 2)).Text);
            Assert.StartsWith("Il segnale raffigurato preannuncia", (await domande.GetFromLinguaAndListatoAsync(5001, 0, 2)).Text);
        }

        [Fact]
        public void SavedSheetComesBackAndCountsInStats()
        {
            var service = new MobileMgrService(_f.NewDatabase(), ETipoMobileMgr.Milano);
            var user = NewUser();
            int id = service.CreateAccount(user, new NotificationSettings(), "test").IdCandidato;
            int codeId = (int)_f.GiveCode(user.Username)["IDCodice"];

            // The Json of the reply holds a "_statschede2" array. The sheet whose ids_lw is 17 is
            // the one saved and reloaded.
            var sheets = JObject.Parse(service.UpdSchede2(id, codeId, 0, "1.0").Json)["_statschede2"];
            var sheet = sheets.First(s => (int)s["ids_lw"] == 17);
            // The first question is answered with e 3 and every other question with 4. With three
            // questions, the reload gives [3, 4, 4].
            var qz = sheet["qz"].Select((q, i) => new JObject { ["id"] = q["id"], ["e"] = i == 0 ? 3 : 4 });
            var saved = new JObject
            {
                ["_saveSchede2"] = new JArray(new JObject
                {
                    ["ids_hw"] = sheet["ids_hw"], ["ids_lw"] = 17, ["salt"] = 0, ["err"] = 2, ["tott"] = 95, ["tm"] = "2026-01-10 10:00:00", ["lng"] = 0, ["qz"] = new JArray(qz)
                })
            };
            Assert.True(service.SaveSheet(id, codeId, saved.ToString()).Success());

            // The sheet is loaded back by the same ids_hw and ids_lw pair. It must return the
            // saved err and the answers in question order.
            var loaded = JObject.Parse(service.LoadScheda(id, codeId, (int)sheet["ids_hw"], 17).Json);
            Assert.Equal(2, (int)loaded["err"]);
            Assert.Equal(new[] { 3, 4, 4 }, loaded["qz"].Select(q => (int)q["e"]));

            // Stats are read after the save, so the ErrData point with x 1 reflects the sheet just
            // stored.
            var stats = JObject.Parse(service.GetStats(id, codeId).Json);
            var lesson1 = stats["ErrData"].First(x => (int)x["x"] == 1);
            Assert.Equal(66, (int)lesson1["v"]);
        }
    }
}
