/*
 * Runs the local database and the services that fill it against FakeServer, which returns fixed
 * JSON whose placeholders it fills from its public fields. Each test opens a new database file in
 * its own temp folder, so no rows carry over between tests. DownloadListing is the shared setup:
 * it stores the listing info, builds a candidate whose active code points at that listing, then
 * downloads the listing's data. Tests change FakeServer's fields between calls to simulate a newer
 * version, a changed base version or a failed download, and then read the results back through the
 * repositories.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PriviMex.Data;
using PriviMex.Exceptions;
using PriviMex.GeoCoordinate;
using PriviMex.Model.Entities;
using PriviMex.Model.Entities.Badge;
using PriviMex.Model.Entities.Candidate;
using PriviMex.Model.Entities.Sheet;
using PriviMex.Notifications;
using PriviMex.Repository;
using PriviMex.Services;
using PriviMex.Services.Interface;
using PriviMex.Services.MobileMgr;
using PriviMex.SettingsService;
using PriviMex.Util;
using Xunit;

/// <summary>
/// The local database and settings on real files: listing and language downloads, sheets and
/// their quiz rows, badges, settings.
/// </summary>
public class DataTests
{
    /// <summary>
    /// ListingId matches "IDListato" and every "lst" in the JSON below. CodeId is the active code's
    /// id, which the sheet and badge tests query by.
    /// </summary>
    private const int ListingId = 5;
    private const int CodeId = 7;

    /// <summary>
    /// FakeServer.GetInfoListati replaces VER with ListingVersion and BASE with BaseVersion. The
    /// tests look up Kid 6 with GetListatoByKid and language 0 with LinguaRepository.
    /// </summary>
    private const string InfoListatiJson = "{\"_listati\":[{\"IDListato\":5,\"Nome\":\"Patente AB\",\"Kid\":6,\"VerData\":VER,\"LastVerData\":BASE,\"Lingue\":[0]}]}";

    /// <summary>
    /// LEZ becomes FakeServer.LessonId. The data holds one lesson, one topic (arg 3) and question
    /// 900 with three answers, 9001 to 9003, where only 9001 has es 1.
    /// </summary>
    private const string UpdData2Json = "{\"_lez\":[{\"id\":LEZ,\"lez\":1,\"descr\":\"Segnali\",\"icon\":\"/lez.png\"}],\"_topics\":[{\"arg\":3,\"descr\":\"Segnali di pericolo\"}]," +
        "\"_list\":[{\"qst\":900,\"d2\":\"Il segnale raffigurato\",\"arg\":3,\"asws\":[" +
        "{\"aswx\":9001,\"es\":1,\"r2\":\"indica una curva\",\"cm\":\"vero\"},{\"aswx\":9002,\"es\":0,\"r2\":\"obbliga a fermarsi\",\"cm\":\"falso\"},{\"aswx\":9003,\"es\":0,\"r2\":\"vale di notte\",\"cm\":\"falso\"}]}]}";

    /// <summary>
    /// Two sheets, told apart by ids_lw 1 and 2. They hold three quiz rows (1001 to 1003) and one
    /// (2001), all on question 900. The book with idb 0 is the one the duplicate insert below must
    /// not replace.
    /// </summary>
    private const string UpdSchede2Json = "{\"_bookInfo\":[{\"idb\":0,\"name\":\"Quiz per argomento\",\"corsi\":[{\"name\":\"Corso\",\"gruppi\":[{\"name\":\"Segnali\",\"lezione\":101}]}]}]," +
        "\"_modiQuiz\":[{\"mcrm\":0,\"mqm\":0,\"mqd\":1,\"mqqq\":3,\"mqmn\":2,\"mqtq\":30}]," +
        "\"_statschede2\":[" +
        "{\"ids_hw\":1,\"ids_lw\":1,\"lst\":5,\"idb\":0,\"idc\":0,\"idg\":0,\"num\":1,\"t1\":2,\"mcrm\":0,\"qz\":[{\"id\":1001,\"e\":1,\"q\":900,\"a\":9001},{\"id\":1002,\"e\":1,\"q\":900,\"a\":9002},{\"id\":1003,\"e\":1,\"q\":900,\"a\":9003}]}," +
        "{\"ids_hw\":1,\"ids_lw\":2,\"lst\":5,\"idb\":0,\"idc\":0,\"idg\":0,\"num\":2,\"t1\":2,\"mcrm\":0,\"qz\":[{\"id\":2001,\"e\":1,\"q\":900,\"a\":9003}]}]}";

    /// <summary>
    /// Runs once before the class is first used. Wait blocks until Forms is initialised, so no test
    /// reads Device.RuntimePlatform before that.
    /// </summary>
    static DataTests()
    {
        // Lingua and Gruppo read Device.RuntimePlatform, which needs Forms started; the UI
        // thread it claims is a pool thread, left without its context again.
        Task.Run(() =>
        {
            Xamarin.Forms.Forms.Init(null, null);
            SynchronizationContext.SetSynchronizationContext(null);
        }).Wait();
    }

    private static string NewTempDir()
    {
        // The "N" format gives 32 hex digits without hyphens, so each call makes a fresh, empty
        // folder.
        var dir = Path.Combine(Path.GetTempPath(), "privimex-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>
    /// Every caller gets a database on a new file, so tests never see each other's rows.
    /// </summary>
    private static SDatabase NewDatabase() => new SDatabase(Path.Combine(NewTempDir(), "privimex.db3"));

    /// <summary>
    /// The order matters: GetInfoListati must store the listing before GetListatoById can read it
    /// back for the code, and UpdateListato then downloads through UpdData2 for that code.
    /// </summary>
    private static async Task<FullAccessCandidate> DownloadListing(SDatabase db, FakeServer server)
    {
        var listatoService = new ListatoService(db, server);
        await listatoService.GetInfoListati();
        var candidate = new FullAccessCandidate(db, server)
        {
            CodiceAttivo = new Codice { IdCodice = CodeId, IdCandidato = 1, IdListato = ListingId, Listato = await listatoService.GetListatoById(ListingId) }
        };
        await listatoService.UpdateListato(candidate, false);
        return candidate;
    }

    [Fact]
    public async Task ListingDownloadReplacesOldRowsAndKeepsLessonsFindable()
    {
        var db = NewDatabase();
        var server = new FakeServer { ListingVersion = 2, LessonId = 101 };
        var candidate = await DownloadListing(db, server);
        var lessons = new LezioneRepository(db);

        // After the first download, lesson 101 can be found by listing and id, and language 0 of
        // the listing has Salvata set to 1.
        Assert.Equal("Segnali", (await lessons.GetFromListatoAndIdDravofenAsync(ListingId, 101)).Descr);
        Assert.Equal(1, (await new LinguaRepository(db).GetFromListatoAsync(0, ListingId)).Salvata);

        // A newer version of the listing flags the language; the next update replaces its rows.
        server.ListingVersion = 3;
        server.LessonId = 102;
        var listatoService = new ListatoService(db, server);
        await listatoService.GetInfoListati();
        // A download the service answers with an error stores nothing.
        server.UpdDataError = 1;
        await Assert.ThrowsAsync<ConnectivityException>(() => listatoService.UpdateListato(candidate, false));
        // The failed download left lesson 101 in place, so the old rows are only removed when the
        // data arrives without an error.
        Assert.NotNull(await lessons.GetFromListatoAndIdDravofenAsync(ListingId, 101));
        server.UpdDataError = 0;
        await listatoService.UpdateListato(candidate, false);

        // Lesson 101 is gone, 102 is present and the listing has exactly one lesson, so the update
        // replaced the rows rather than adding to them.
        Assert.Null(await lessons.GetFromListatoAndIdDravofenAsync(ListingId, 101));
        Assert.NotNull(await lessons.GetFromListatoAndIdDravofenAsync(ListingId, 102));
        Assert.Single(await lessons.GetListFromListatoAsync(ListingId));
        // VerData comes from the second GetInfoListati, which served version 3.
        Assert.Equal(3, (await listatoService.GetListatoById(ListingId)).VerData);
        Assert.Equal(new[] { 0 }, (await listatoService.GetListatoByKid(6)).Lingue);

        // The listing's base version now the one downloaded: nothing is flagged for download again.
        server.BaseVersion = 3;
        await listatoService.GetInfoListati();
        Assert.Equal(0, (await new LinguaRepository(db).GetFromListatoAsync(0, ListingId)).Aggiorna);
    }

    [Fact]
    public async Task SheetQuizzesAreStoredUpdatedAndReadBack()
    {
        var db = NewDatabase();
        var server = new FakeServer { ListingVersion = 2, LessonId = 101 };
        var candidate = await DownloadListing(db, server);
        var sheetsService = new SheetsService(db, server);
        var quizzes = new QuizRepository(db);

        // ShouldUpdate must be true for the sheets to be downloaded. The app version "1.0" is
        // passed on to UpdSchede2, which ignores it here.
        await sheetsService.UpdateSheets(candidate, new SheetUpdateInfo { CodeId = CodeId, ShouldUpdate = true }, "1.0");

        // Each sheet gets its own row id, and its quiz rows point to it.
        var stored = (await new SchedaRepository(db).GetListFromCodeAsync(CodeId)).OrderBy(s => s.IdsLw).ToList();
        // Ordering by IdsLw puts the sheet with ids_lw 1 first, matching the JSON order of the
        // quiz ids asserted next.
        Assert.Equal(2, stored.Count);
        Assert.NotEqual(stored[0].Id, stored[1].Id);
        Assert.Equal(new long[] { 1001, 1002, 1003 }, (await quizzes.GetListFromSchedaIdAsync(stored[0].Id)).Select(q => q.IdQeStatQuiz));
        Assert.Equal(new long[] { 2001 }, (await quizzes.GetListFromSchedaIdAsync(stored[1].Id)).Select(q => q.IdQeStatQuiz));

        // The book's unique index (Idb, Listato) keeps a second copy out.
        var books = new BookRepository(db);
        // The await must not throw: the conflicting insert inside the transaction is absorbed, and
        // the name stored from the JSON stays.
        await db.Database.RunInTransactionAsync(tran => books.Insert(new Book { Idb = 0, Name = "Copia", Listato = ListingId }, tran));
        Assert.Equal("Quiz per argomento", (await books.GetListFromListatoAsync(ListingId)).Single().Name);

        // InitSheet rebuilds the sheet from its stored row. Question 0 has three answers because
        // sheet 1's three quiz rows all point to question 900.
        var sheet = await sheetsService.InitSheet(stored[0], db, candidate);
        Assert.Equal(3, sheet.Questions.Get(0).GetAnswers().Length);
        // Answers N1 and N2 of question 0 are both marked Vero, and N3 is left unanswered. Correct
        // grades the sheet before it is saved.
        sheet.StoreAnswer(0, ERisposta.Vero, EIndexRisposta.N1);
        sheet.StoreAnswer(0, ERisposta.Vero, EIndexRisposta.N2);
        sheet.Correct();
        await sheetsService.SaveSchedaLocal(sheet.GetScheda(), sheet.NeedsInsert(), sheet.IsRipassoDemo());

        // There is one EsitoX per quiz row, in the order 1001, 1002, 1003, and it is written back
        // by SaveSchedaLocal.
        Assert.Equal(new[] { 3, 4, 1 }, (await quizzes.GetListFromSchedaIdAsync(stored[0].Id)).Select(q => q.EsitoX));
        var saved = await sheetsService.LoadScheda(stored[0].Id);
        // LoadScheda reads the saved sheet row back. The five values are Fatta, Count, Errori,
        // Saltate and Idoneo, in that order.
        Assert.Equal(new[] { 1, 1, 1, 1, 0 }, new[] { saved.Fatta, saved.Count, saved.Errori, saved.Saltate, saved.Idoneo });

        // Reopened as done, the sheet shows the stored outcome.
        var reopened = new Sheet(saved, db);
        await reopened.Init(candidate.CodiceAttivo, true, false, false);
        // The second answer, marked Vero in the first session, shows as wrong when the sheet is
        // reopened as done.
        Assert.True(reopened.Questions.Get(0).IsAnswerWrong(1));
        Assert.Equal(1, reopened.Statistics.Right);
    }

    [Fact]
    public async Task BadgesFollowLevelsAndCounters()
    {
        var db = NewDatabase();
        var code = new Codice { IdCodice = CodeId, IdCandidato = 1, IdListato = ListingId };
        await new CodiceRepository(db).InsertAsync(code);
        var topics = new TopicBadgeRepository(db);
        await topics.InsertFirstAsync(CodeId);
        await topics.InsertFirstAsync(CodeId);
        await new FacSimileBadgeRepository(db).InsertFirstAsync(CodeId);
        // Both InsertFirstAsync calls ran, yet the list holds each level from 1 to Levels just
        // once, so repeating the call adds no duplicate rows.
        Assert.Equal(Enumerable.Range(1, TopicsBadge.Levels), (await topics.GetListFromCodiceAsync(CodeId)).Select(b => b.Level));

        // 14 topic sheets give two sheets per level.
        TopicsBadge.Config(14);
        var badges = new BadgeService(db);
        // Each topic sheet adds 1/2 of a level. This first sheet has an error and completes
        // nothing, so the call returns null while level 1 stands at 0.5.
        Assert.Null(await badges.UpdateBadgeAndReturnIfCompleted(await NewSheet(db, code, tipo1: 2, errori: 1)));
        Assert.Equal(0.5f, (await topics.GetFromCodiceIdAndLevel(CodeId, 1)).PercentageCompleted);
        // The second sheet brings level 1 to 1.0, and the call returns the TopicsBadge it
        // completed.
        var conquered = await badges.UpdateBadgeAndReturnIfCompleted(await NewSheet(db, code, tipo1: 2, errori: 0));
        Assert.Equal(1, ((TopicsBadge)conquered).Level);
        Assert.Equal(1, (await topics.GetFromCodiceIdAndLevel(CodeId, 1)).IsConquest);
        // The third sheet goes to level 2, which stands at 0.5.
        await badges.UpdateBadgeAndReturnIfCompleted(await NewSheet(db, code, tipo1: 2, errori: 0));
        Assert.Equal(0.5f, (await topics.GetFromCodiceIdAndLevel(CodeId, 2)).PercentageCompleted);

        // A passed fac-simile adds to the counters, a failed one resets them.
        await badges.UpdateBadgeAndReturnIfCompleted(await NewSheet(db, code, tipo1: 1, errori: 2, idoneo: 1));
        // After three topic sheets and one passed fac-simile with 2 errors, the counters are 3, 0,
        // 1 and 2.
        var stored = await new CodiceRepository(db).GetFromCandidatoAsync(CodeId, 1);
        Assert.Equal(new[] { 3, 0, 1, 2 }, new[] { stored.TopicsSheetCount, stored.TopicsErrorCount, stored.FacSimileSheetCount, stored.FacSimileErrorCount });
        // A fac-simile with Idoneo 0 sets both fac-simile counters back to 0.
        await badges.UpdateBadgeAndReturnIfCompleted(await NewSheet(db, code, tipo1: 1, errori: 5, idoneo: 0));
        stored = await new CodiceRepository(db).GetFromCandidatoAsync(CodeId, 1);
        Assert.Equal(new[] { 0, 0 }, new[] { stored.FacSimileSheetCount, stored.FacSimileErrorCount });
    }

    /// <summary>
    /// Builds a sheet that is not stored and already marked Fatta, with the given Tipo1, Errori and
    /// Idoneo, and initialises it against the code.
    /// </summary>
    private static async Task<Sheet> NewSheet(SDatabase db, Codice code, int tipo1, int errori, int idoneo = 0)
    {
        var sheet = new Sheet(new Scheda { Tipo1 = tipo1, Errori = errori, Idoneo = idoneo, Fatta = 1 }, db);
        await sheet.Init(code, false, false, false);
        return sheet;
    }

    /// <summary>
    /// The server's replies the data jobs read; every other call is not part of these tests.
    /// </summary>
    private class FakeServer : IMobileMgrService
    {
        /// <summary>
        /// The fields can be changed between calls: each reply reads their current values.
        /// </summary>
        public int ListingVersion;
        public int BaseVersion;
        public int LessonId;
        /// <summary>
        /// UpdData2 copies this into the reply's Error. A nonzero value makes UpdateListato throw
        /// ConnectivityException.
        /// </summary>
        public int UpdDataError;

        public Task<JsonMessageResult> GetInfoListati() =>
            Task.FromResult(new JsonMessageResult { Json = InfoListatiJson.Replace("VER", ListingVersion.ToString()).Replace("BASE", BaseVersion.ToString()) });
        public JsonMessageResult UpdData2(int candidateId, int activeCodeId, int languageId) =>
            new JsonMessageResult { Json = UpdData2Json.Replace("LEZ", LessonId.ToString()), Error = UpdDataError };
        /// <summary>
        /// Returns the same sheets whatever the candidate, code, language or version.
        /// </summary>
        public JsonMessageResult UpdSchede2(int candidateId, int codeId, int language, string appVersion) =>
            new JsonMessageResult { Json = UpdSchede2Json };

        /// <summary>
        /// Every call these tests don't expect throws NotSupportedException, so unexpected server
        /// use fails the test at once.
        /// </summary>
        public List<Autoscuola> SearchSchool(SGeoCoordinate coordinates, int kid) => throw new NotSupportedException();
        public MessageResult RescuePassword(RescuePassword rescuePassword) => throw new NotSupportedException();
        public Task<FirstLoginMessageResult> Login2(Credentials credentials, string deviceInfo, int codeId = 0) => throw new NotSupportedException();
        public Task<LoginMessageResult> Login3(Credentials credentials, Codice activeCode, NotificationSettings notificationSettings, string deviceInfo) => throw new NotSupportedException();
        public CreateAccountMessageResult CheckLogin(Credentials credentials) => throw new NotSupportedException();
        public CreateAccountMessageResult CreateAccount(Credentials credentials, NotificationSettings notificationSettings, string deviceInfo) => throw new NotSupportedException();
        public Task<RegisterCodeMessageResult> RegisterCode(int userId, string codeStringToRegister) => throw new NotSupportedException();
        public JsonMessageResult UpdMedia(int candidateId, int activeCodeId, bool demoMode) => throw new NotSupportedException();
        public ByteArrayMessageResult GetAudio(int kid, int id, int type, int language) => throw new NotSupportedException();
        public JsonMessageResult GetManual(int idlw, int idhw, int sheetId, int kid, int questionNumber, int language) => throw new NotSupportedException();
        public MessageResult SaveSheet(int candidateId, int codeId, string json) => throw new NotSupportedException();
        public JsonMessageResult LoadScheda(int candidateId, int codeId, int idshw, int idslw) => throw new NotSupportedException();
        public DrivingSchoolMessageResult GetDrivingSchool(int candidateId, int drivingSchoolId) => throw new NotSupportedException();
        public JsonMessageResult GetStats(int candidateId, int activeCodeId) => throw new NotSupportedException();
        public ErrorQuizMessageResult GetErrTra(int errorId, int kid, int requestType, int language) => throw new NotSupportedException();
        public UrlMessageResult GetUrl(int resourceId, int listingId, int languageId = 0) => throw new NotSupportedException();
        public Task<JsonMessageResult> GetRipassoErrori(int candidateId, int codeId, int[] lessons, int courseId, string quizBufferJson) => throw new NotSupportedException();
        public MessageResult SaveNotificationData(int candidateId, NotificationSettings ns, string deviceInfo) => throw new NotSupportedException();
    }
}
