/*
 * Tests the statistics pages by driving view models through real navigation and reading the chart
 * entries they build. WaitForPage polls the navigation stack until a page of the wanted type is on
 * top. DoTopicSheet starts a sheet, answers it and corrects it. Both are internal static, so other
 * test classes can call them with their own navigation.
 */
using System.Linq;
using System.Threading.Tasks;
using Microcharts.Forms;
using PriviMex.Exceptions;
using PriviMex.Model.Entities.Sheet;
using PriviMex.Pages;
using PriviMex.Services;
using PriviMex.SettingsService;
using PriviMex.ViewModels;
using PriviMex.Views.Item;
using PriviMex.Views.SheetComponents;
using Xamarin.Forms;
using Xunit;

namespace PriviMex.Tests
{
    public class StatsTests : IClassFixture<QuizFixture>
    {
        /// <summary>
        /// Fixture shared by every test in the class; StartApp gives each test a started app and
        /// its navigation.
        /// </summary>
        private readonly QuizFixture _f;

        public StatsTests(QuizFixture f)
        {
            _f = f;
        }

        internal static async Task<T> WaitForPage<T>(INavigation navigation) where T : Page
        {
            // Polls at most 200 times at 25 ms, about five seconds. Last() throws if the stack is
            // ever empty.
            for (int i = 0; i < 200 && !(navigation.NavigationStack.Last() is T); i++)
            {
                await Task.Delay(25);
            }
            // Fails the test if the top page is still not a T once polling ends; otherwise returns
            // it already cast.
            return Assert.IsType<T>(navigation.NavigationStack.Last());
        }

        /// <summary>
        /// The topic sheet of lesson 1 (four of its seven questions) with one right, one wrong and
        /// two jumped answers.
        /// </summary>
        internal static async Task DoTopicSheet(INavigation navigation, params ERisposta[] answers)
        {
            // Lesson 1's group: first group of the first course of book 0.
            var group = App.BookInfo.GetBook(new BookItem { IdBook = 0 }).Corsi[0].Gruppi[0];
            new SheetListViewModel(navigation, group).StartSheetCommand.Execute(group.Schede[0]);
            var sheet = (SheetViewModel)(await WaitForPage<SheetPage>(navigation)).BindingContext;
            foreach (var answer in answers)
            {
                // Each answer goes to option N1 of whichever question the sheet is showing, so the
                // params order is the answering order.
                sheet.AnswerCommand.Execute(new AnswerWithIndex { Index = EIndexRisposta.N1, Answer = answer });
            }
            // Correction must finish before waiting for the review page, which it opens.
            await sheet.CorrectSheet();
            await WaitForPage<SheetReviewPage>(navigation);
        }

        /// <summary>
        /// Statistics from the home page: empty before any sheet; after a topic sheet, completion
        /// and errors of its lesson, in the bars and in the error donut.
        /// </summary>
        [Fact]
        public async Task StatsShowTheSheetsDone()
        {
            var navigation = await _f.StartApp();
            var home = new HomeViewModel(navigation, new LocalSettingsService());

            // Selecting book 51 on the home view model opens a StatsPage, whose view model holds
            // the figures read below.
            home.BookSelectedCommand.Execute(new BookItem { IdBook = 51 });
            var empty = (StatsViewModel)(await WaitForPage<StatsPage>(navigation)).BindingContext;
            Assert.Equal(new[] { "Segnali di pericolo", "Segnali di precedenza" }, empty.ArgumentsName);
            Assert.Equal(new[] { 0f, 0f }, empty.ArgumentsCompletionEntries.Select(e => e.Value));
            Assert.Empty(empty.FacSimileErrorEntries);

            await DoTopicSheet(navigation, ERisposta.Vero, ERisposta.Vero);
            // The book is selected again to get a fresh StatsPage and view model loaded after the
            // sheet; the earlier one is not reread.
            home.BookSelectedCommand.Execute(new BookItem { IdBook = 51 });
            var stats = (StatsViewModel)(await WaitForPage<StatsPage>(navigation)).BindingContext;
            Assert.Equal(new[] { 22f, 0f }, stats.ArgumentsCompletionEntries.Select(e => e.Value));
            Assert.Equal(new[] { 50f, 0f }, stats.ArgumentsPercentageErrorEntries.Select(e => e.Value));
            Assert.Equal("/wwwcommon/icons/l1.png", stats.LessonList[0].Icon);

            stats.OpenDetailsCommand.Execute(EStatsType.Error);
            var details = await WaitForPage<StatsDetailsPage>(navigation);
            // Lays the page out at phone size so its content tree and charts exist before it is
            // walked.
            details.Layout(new Rectangle(0, 0, 360, 640));
            // Each child of the scroll view's stack is a ContentView wrapping a StackLayout with
            // exactly one ChartView; the first chart is the error donut.
            var donut = ((StackLayout)((ScrollView)details.Content).Content).Children.Select(c => ((StackLayout)((ContentView)c).Content).Children.OfType<ChartView>().Single()).First();
            Assert.Equal(new[] { 50f, 50f }, donut.Chart.Entries.Select(e => e.Value));
        }

        /// <summary>
        /// The server refuses the statistics of a code that is not the candidate's.
        /// </summary>
        [Fact]
        public async Task StatsOfAnotherCodeAreNotAvailable()
        {
            await _f.StartApp();
            // Adding 1000 to the active code's id asks for a code that is not the candidate's own;
            // the service must throw StatsException.
            await Assert.ThrowsAsync<StatsException>(() => new StatsService(App.MobileMgrManager).LoadStats(App.Candidate.GetId(), App.Candidate.CodiceAttivo.IdCodice + 1000));
        }
    }
}
