/*
 * Tests for the quiz flow, run against a stub server in this process. The fixture rewrites the
 * server's seed state so that sheet 17 holds four one-statement questions. Each test then calls
 * StartApp to get a fresh account and local database, logs in, downloads listing and sheets, and
 * installs them into App's static properties. The tests drive view models by executing their
 * commands and poll the navigation stack for the page each command pushes. Because App's statics
 * and the data-folder environment variable are process-wide, the assembly turns off test
 * parallelization.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using PriviMex.Data;
using PriviMex.Model.Entities;
using PriviMex.Model.Entities.Candidate;
using PriviMex.Model.Entities.Sheet;
using PriviMex.Model.Managers;
using PriviMex.Notifications;
using PriviMex.Pages;
using PriviMex.Repository;
using PriviMex.Services;
using PriviMex.Services.MobileMgr;
using PriviMex.SettingsService;
using PriviMex.Util;
using PriviMex.ViewModels;
using PriviMex.Views.Item;
using PriviMex.Views.SheetComponents;
using Xamarin.Forms;
using Xunit;

// The tests share the process-wide web proxy and the app's statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PriviMex.Tests
{
    /// <summary>
    /// The stub server in this process with a quiz listing of three-statement questions (sheet 17:
    /// four questions of one statement, 5007-5010), and an app whose candidate is logged in behind a code.
    /// </summary>
    public class QuizFixture : IDisposable
    {
        /// <summary>
        /// Unique temp folder per fixture: the device data and the server state both live under it,
        /// and Dispose deletes it recursively.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "privimex-quiz-" + Guid.NewGuid().ToString("N"));
        public readonly StubServer.Server Server;
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the variable's
        /// value before the constructor overwrites it, and Dispose restores it.
        /// </summary>
        private readonly string _dataDir = Environment.GetEnvironmentVariable("PRIVIMEX_DATA_DIR");

        public QuizFixture()
        {
            // The app's files (settings among them) go to this fixture's folder.
            Environment.SetEnvironmentVariable("PRIVIMEX_DATA_DIR", Path.Combine(Dir, "device"));
            var serverDir = Path.Combine(Dir, "server");
            Directory.CreateDirectory(serverDir);
            // The shared seed file is parsed and edited in memory; only the copy in this fixture's
            // server folder is written.
            var state = JObject.Parse(File.ReadAllText(StubServer.Program.SeedPath()));
            state["ModiQuiz"][0]["mqm"] = 0;
            state["ModiQuiz"][0]["mqqq"] = 1;
            state["ModiQuiz"][0]["mqmn"] = 3;
            var domande = (JArray)state["Domande"];
            domande.Add(Question(5007, "Il segnale raffigurato indica una curva", 1));
            domande.Add(Question(5008, "Il segnale raffigurato vale solo di notte", 0));
            domande.Add(Question(5009, "Il segnale raffigurato si trova prima del pericolo", 1));
            domande.Add(Question(5010, "Il segnale raffigurato obbliga a fermarsi", 0));
            // The sheet whose IdsLw is 17 gets exactly these four ids in this order. The tests
            // rely on that order: 5007 comes first, and 5008 is the false statement that an answer
            // of Vero gets wrong.
            state["Schede"].First(s => (int)s["IdsLw"] == 17)["Q"] = new JArray(5007, 5008, 5009, 5010);
            File.WriteAllText(Path.Combine(serverDir, "state.json"), state.ToString());

            // state.json is written before the server is started on that folder.
            Server = AccountFixture.StartServer(serverDir);
            // Forms is initialised on a pool thread, and the constructor blocks on Wait until that
            // finishes.
            Task.Run(() =>
            {
                Forms.Init(null, null);
                SynchronizationContext.SetSynchronizationContext(null);
            }).Wait();
        }

        /// <summary>
        /// A question of one true/false statement, the statement being its answer's text.
        /// </summary>
        private static JObject Question(int id, string statement, int es)
        {
            // One answer per question, with id id*10 (5007 gives 50070); Es 1 makes the statement
            // true and 0 false, as the expected right and wrong counts in the tests show.
            return new JObject
            {
                ["Qst"] = id, ["Arg"] = 1, ["Img"] = 0, ["Text"] = new JObject { ["0"] = "Vero o falso?" },
                ["Risposte"] = new JArray(new JObject { ["Aswx"] = id * 10, ["Es"] = es, ["Text"] = new JObject { ["0"] = statement }, ["Cm"] = new JObject { ["0"] = "commento " + id } })
            };
        }

        /// <summary>
        /// A new account given a code by the server's admin call, logged in, with listing and
        /// sheets downloaded, set as the app's candidate on a navigation page of its own.
        /// </summary>
        public async Task<INavigation> StartApp(int ripete = 1, int school = 0)
        {
            // A new database file per call, so each test starts with empty local data while
            // sharing the one server.
            var db = new SDatabase(Path.Combine(Dir, Guid.NewGuid().ToString("N") + ".db3"));
            var service = new MobileMgrService(db, ETipoMobileMgr.Milano);
            var listati = new ListatoService(db, service);
            // Listing information is fetched before any account exists, and is updated for the
            // candidate only after login.
            await listati.GetInfoListati();

            // "q" plus 10 hex characters gives each call its own username on the shared server.
            var user = new Credentials { Username = "q" + Guid.NewGuid().ToString("N").Substring(0, 10), Password = "segreta1", Mail = "quiz@mail.example" };
            service.CreateAccount(user, new NotificationSettings(), "test");
            // The code must be given before FirstLogin, so that the login finds an active code
            // (CodiceAttivo is read later).
            GiveCode(user.Username, ripete, school);
            var candidate = new FullAccessCandidate(db, service);
            Assert.True((await candidate.FirstLogin(user)).Success());
            // Order matters: the listing is updated for the logged-in candidate, then the sheets
            // are checked for updates and downloaded.
            await listati.UpdateListato(candidate, false);
            var sheets = new SheetsService(db, service);
            await sheets.UpdateSheets(candidate, await sheets.CheckForUpdate(candidate), "test");

            // These are static properties, so SetValue takes a null target; they are set by
            // reflection rather than by assignment.
            typeof(App).GetProperty(nameof(App.Database)).SetValue(null, db);
            typeof(App).GetProperty(nameof(App.MobileMgrManager)).SetValue(null, service);
            App.Candidate = candidate;
            // BookInfo is loaded from the same database, and TopicGroup and the view models read
            // books and groups from it.
            App.BookInfo = new BookInfo(db);
            await App.BookInfo.Load(candidate);

            // A blank root page lets the pushed pages stack above it; Application.Current is
            // replaced on every call.
            var navigationPage = new NavigationPage(new ContentPage());
            Application.Current = new Application { MainPage = navigationPage };
            return navigationPage.Navigation;
        }

        private void GiveCode(string user, int ripete, int school)
        {
            // JSON built by concatenation; the school key is added only when school > 0, e.g.
            // ripete 0, school 1 gives {"user":"q…","kid":6,"ripete":0,"school":1}.
            AccountFixture.Send(Server, "POST", "/admin/account-code", "{\"user\":\"" + user + "\",\"kid\":6,\"ripete\":" + ripete + (school > 0 ? ",\"school\":" + school : "") + "}");
        }

        /// <summary>
        /// Restores the environment variable first, then stops the server and removes every file
        /// the fixture and the tests created.
        /// </summary>
        public void Dispose()
        {
            Environment.SetEnvironmentVariable("PRIVIMEX_DATA_DIR", _dataDir);
            Server.Stop();
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>
    /// One QuizFixture (one server) serves every test in the class; isolation comes from each
    /// test's own account and database.
    /// </summary>
    public class QuizTests : IClassFixture<QuizFixture>
    {
        private readonly QuizFixture _f;

        public QuizTests(QuizFixture f)
        {
            _f = f;
        }

        private static async Task<T> WaitForPage<T>(INavigation navigation) where T : Page
        {
            // Polls the top of the stack every 25 ms, up to 200 times (about 5 s); if T never
            // appears, the IsType assertion fails.
            for (int i = 0; i < 200 && !(navigation.NavigationStack.Last() is T); i++)
            {
                await Task.Delay(25);
            }
            return Assert.IsType<T>(navigation.NavigationStack.Last());
        }

        /// <summary>
        /// Read fresh from App.BookInfo on each call, so later values such as Fatta after a
        /// correction are visible.
        /// </summary>
        private static Gruppo TopicGroup() => App.BookInfo.GetBook(new BookItem { IdBook = 0 }).Corsi[0].Gruppi[0];

        private static async Task<SheetViewModel> OpenTopicSheet(INavigation navigation)
        {
            new SheetListViewModel(navigation, TopicGroup()).StartSheetCommand.Execute(TopicGroup().Schede[0]);
            return (SheetViewModel)(await WaitForPage<SheetPage>(navigation)).BindingContext;
        }

        private static void Answer(SheetViewModel sheet, ERisposta answer)
        {
            // Always answers statement N1, since every question here has a single statement.
            sheet.AnswerCommand.Execute(new AnswerWithIndex { Index = EIndexRisposta.N1, Answer = answer });
        }

        /// <summary>
        /// Books, the course of the topics book, its groups, a group's sheets, a sheet.
        /// </summary>
        [Fact]
        public async Task BrowseOpensBookGroupsSheetsAndASheet()
        {
            var navigation = await _f.StartApp();

            var books = new BooksListViewModel(navigation);
            books.SelectedItem = books.DravofenBooks.First(b => b.IdBook == 0);
            books.BookSelectedCommand.Execute(null);
            var groups = (GroupSheetListViewModel)(await WaitForPage<GroupSheetListPage>(navigation)).BindingContext;
            Assert.Equal(new[] { "Pericolo", "Precedenza" }, groups.Groups.Select(g => g.Name));

            groups.OpenSheetListCommand.Execute(groups.Groups[0]);
            var sheets = (SheetListViewModel)(await WaitForPage<SheetListPage>(navigation)).BindingContext;
            sheets.StartSheetCommand.Execute(groups.Groups[0].Group.Schede[0]);

            var sheet = (SheetViewModel)(await WaitForPage<SheetPage>(navigation)).BindingContext;
            // Four items: the four questions the fixture placed on sheet 17.
            Assert.Equal(4, sheet.SheetItemsList.Count);
            Assert.Equal("Il segnale raffigurato indica una curva", sheet.SheetItemsList[0].QuestionText);
        }

        /// <summary>
        /// A right and a wrong answer, a jumped question and one left empty: the correction counts
        /// them, stores the sheet locally and on the server, and the review lists the wrong ones.
        /// </summary>
        [Fact]
        public async Task TakingASheetCorrectsSavesAndReviews()
        {
            var navigation = await _f.StartApp();
            var sheet = await OpenTopicSheet(navigation);

            // Answering moves the focus on: after the first answer the focus is question 1.
            Answer(sheet, ERisposta.Vero);
            Assert.Equal(1, sheet.QuestionFocused);
            Answer(sheet, ERisposta.Vero);
            // Next skips question 2 without answering it, so the focus lands on 3.
            sheet.NextCommand.Execute(null);
            Assert.Equal(3, sheet.QuestionFocused);
            // Questions 2 and 3 still need an answer, so 2 of 4 are answered, giving 0.5.
            Assert.Equal(2, sheet.Sheet.Questions.Source.Count(q => q.NeedAnswer()));
            Assert.Equal(0.5, sheet.PercentageCompletion);

            await sheet.CorrectSheet();

            Assert.True(sheet.IsCorrected);
            // Trace: 5007 (Es 1) answered Vero is right, 5008 (Es 0) answered Vero is wrong, and
            // 5009 and 5010 are unanswered, so Jumped is 2.
            Assert.Equal(1, sheet.Sheet.Statistics.Right);
            Assert.Equal(1, sheet.Sheet.Statistics.Wrong);
            Assert.Equal(2, sheet.Sheet.Statistics.Jumped);

            // The stored local record: the sheet is done, saved, and has one error.
            var scheda = await new SchedaRepository(App.Database).GetAsync(TopicGroup().Schede[0].Id);
            Assert.Equal(1, scheda.Fatta);
            Assert.Equal(1, scheda.Errori);
            Assert.Equal(1, scheda.Salvata);
            Assert.Equal(1, TopicGroup().Schede[0].Fatta);

            // The server's copy is fetched by candidate id, active code and the sheet's
            // IdsHw/IdsLw; err and salt match Wrong 1 and Jumped 2.
            var remote = JObject.Parse(App.MobileMgrManager.LoadScheda(App.Candidate.GetId(), App.Candidate.CodiceAttivo.IdCodice, scheda.IdsHw, scheda.IdsLw).Json);
            Assert.Equal(1, (int)remote["err"]);
            Assert.Equal(2, (int)remote["salt"]);

            // Correction pushes the review page.
            var review = (SheetReviewViewModel)(await WaitForPage<SheetReviewPage>(navigation)).BindingContext;
            Assert.Equal("1", review.SheetRightNumberText);
            Assert.Equal("NON SUFFICIENTE", review.ResultMessageText);
            // Three entries: the one wrong answer and the two jumped questions together.
            Assert.Equal(3, review.WrongQuestionsList.Count);
        }

        /// <summary>
        /// After a sheet with an error, a revision of the group builds a sheet of the wrong answer.
        /// </summary>
        [Fact]
        public async Task RevisionBuildsASheetOfTheWrongAnswers()
        {
            var navigation = await _f.StartApp();
            var sheet = await OpenTopicSheet(navigation);
            // 5007 Vero is right, 5008 Vero is wrong, 5009 Vero is right, and 5010 Falso is right
            // (Es 0), so only 5008 is wrong.
            Answer(sheet, ERisposta.Vero);
            Answer(sheet, ERisposta.Vero);
            Answer(sheet, ERisposta.Vero);
            Answer(sheet, ERisposta.Falso);
            await sheet.CorrectSheet();

            // The revision is built over the topics book's first course.
            var revision = new RevisionSelectionViewModel(App.BookInfo.GetBook(new BookItem { IdBook = 0 }).Corsi[0], false);
            revision.SetNavigation(navigation);
            revision.Groups[0].Selected = true;
            revision.StartRevisionCommand.Execute(null);

            var revisionSheet = (SheetViewModel)(await WaitForPage<SheetPage>(navigation)).BindingContext;
            Assert.True(revisionSheet.Sheet.IsRipassoErroriGenerata());
            // The revision sheet holds only 5008, the single wrong answer.
            Assert.Equal("Il segnale raffigurato vale solo di notte", Assert.Single(revisionSheet.SheetItemsList).QuestionText);
        }

        /// <summary>
        /// A sheet done on another device comes back corrected when the code allows no repetition.
        /// </summary>
        [Fact]
        public async Task SheetDoneElsewhereComesBackCorrected()
        {
            // ripete 0 goes into the admin call's body.
            var navigation = await _f.StartApp(ripete: 0);
            var sheet = await OpenTopicSheet(navigation);
            // Only 5007 is answered (right), so three questions are left jumped.
            Answer(sheet, ERisposta.Vero);
            await sheet.CorrectSheet();

            // A second "device": its own database and service, following StartApp's steps with the
            // same credentials but without creating an account or touching App's statics.
            var db = new SDatabase(Path.Combine(_f.Dir, Guid.NewGuid().ToString("N") + ".db3"));
            var service = new MobileMgrService(db, ETipoMobileMgr.Milano);
            var listati = new ListatoService(db, service);
            await listati.GetInfoListati();
            var other = new FullAccessCandidate(db, service);
            Assert.True((await other.FirstLogin(new Credentials { Username = App.Candidate.GetUsername(), Password = App.Candidate.GetPassword() })).Success());
            await listati.UpdateListato(other, false);
            var sheets = new SheetsService(db, service);
            await sheets.UpdateSheets(other, await sheets.CheckForUpdate(other), "test");

            var scheda = (await new SchedaRepository(db).GetListFromCodeAsync(other.CodiceAttivo.IdCodice)).First(s => s.IdsLw == 17);
            // With this code, the sheet is returned already corrected, and its statistics come
            // from the first device's correction (1 right, 3 jumped).
            var done = await sheets.InitSheetWithCheckRepeat(scheda, db, other);
            Assert.True(done.Status.Corrected);
            Assert.Equal(1, done.Statistics.Right);
            Assert.Equal(3, done.Statistics.Jumped);
        }

        /// <summary>
        /// The sheets a driving school made for the learner come into the school book's group of
        /// their kind, with a badge; Home's quiz item shows a badge until it is opened.
        /// </summary>
        [Fact]
        public async Task SchoolSheetsAppearInTheirGroup()
        {
            // school 1 adds the school key to the code.
            var navigation = await _f.StartApp(school: 1);

            // Custom sheets are downloaded after StartApp, and BookInfo then shows them in the
            // book with IdBook -1.
            await new SheetsService(App.Database, App.MobileMgrManager).UpdateCustomSheets(App.Candidate, "test");

            var topicGroup = App.BookInfo.GetBook(new BookItem { IdBook = -1 }).Corsi[0].Gruppi[0];
            Assert.Single(topicGroup.Schede);
            Assert.True(new GroupItem(topicGroup, true).HasNotification);

            var home = new HomeViewModel(navigation, new LocalSettingsService());
            // OnAppearing is where Home's badges are refreshed; it is called again after opening
            // the book to see the badge cleared.
            home.OnAppearing();
            var quiz = home.DravofenBooks.First(b => b.IdBook == 54);
            Assert.True(quiz.HasNotification);
            home.BookSelectedCommand.Execute(quiz);
            await WaitForPage<BooksListPage>(navigation);
            home.OnAppearing();
            Assert.False(quiz.HasNotification);
        }

        [Theory]
        [InlineData(0, 0, true)]
        [InlineData(1, 3, true)]
        [InlineData(1, 4, false)]
        public void SheetCanBeRepeatedUntilDoneFourTimes(int fatta, int count, bool canRepeat)
        {
            // Fatta 0, Count 0 can repeat; Fatta 1 can repeat at Count 3 but not at Count 4.
            Assert.Equal(canRepeat, new SheetItem { Fatta = fatta, Count = count }.CanRepeat());
        }

        [Theory]
        [InlineData(true, 1, 0, true)]
        [InlineData(true, 0, 1, false)]
        [InlineData(false, 0, 1, true)]
        [InlineData(false, 1, 0, false)]
        public void DemoSheetsAreThoseMarkedProva(bool demo, int prova, int abilitata, bool enabled)
        {
            // In demo mode only Prova enables a sheet; otherwise only Abilitata does. Each case
            // sets one of the two flags.
            Assert.Equal(enabled, new SheetItem { Prova = prova, Abilitata = abilitata }.IsEnabled(demo));
        }
    }
}
