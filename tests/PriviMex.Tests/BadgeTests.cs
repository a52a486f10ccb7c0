using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using PriviMex.Model.Entities.Badge;
using PriviMex.Pages;
using PriviMex.Pages.Popup;
using PriviMex.Repository;
using PriviMex.Services;
using PriviMex.ViewModels;
using PriviMex.Views;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace PriviMex.Tests
{
    public class BadgeTests : IClassFixture<QuizFixture>
    {
        private readonly QuizFixture _f;

        public BadgeTests(QuizFixture f)
        {
            _f = f;
        }

        private static async Task Until(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
            {
                await Task.Delay(25);
            }
            Assert.True(condition());
        }

        /// <summary>
        /// The listing has two topic sheets, so each level of belt takes one: a topic sheet done
        /// conquers the first belt. The badge page shows the belts with the first one marked
        /// (full, tappable) and the others dimmed, and the medal in progress.
        /// </summary>
        [Fact]
        public async Task BadgePageMarksTheBeltConqueredByASheet()
        {
            var navigation = await _f.StartApp();
            // As the login stores them, with the badges of the code.
            await App.Candidate.StoreCodes();
            await StatsTests.DoTopicSheet(navigation, ERisposta.Vero, ERisposta.Falso, ERisposta.Vero, ERisposta.Falso);

            var page = new BadgePage();
            await Until(() => page.Children.Count == 2);
            var medals = (BadgeFacSimileViewModel)page.Children[0].BindingContext;
            Assert.Equal(0, Assert.Single(medals.Badges).IsConquest);

            var beltsPage = (BadgeTopicsPage)page.Children[1];
            beltsPage.Layout(new Rectangle(0, 0, 360, 640));
            var grid = ((StackLayout)((ScrollView)beltsPage.Content).Content).Children.OfType<Grid>().Single();
            await Until(() => grid.Children.Count == TopicsBadge.Levels);
            var belts = grid.Children.Cast<BadgeView>().ToList();
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, belts.Select(b => ((TopicsBadge)b.Badge).Level));
            Assert.Equal(new[] { 1.0, 0.4, 0.4, 0.4, 0.4, 0.4, 0.4 }, belts.Select(b => b.Opacity));
            Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0 }, belts.Select(b => b.GestureRecognizers.Count));
        }

        /// <summary>
        /// The popup of the belt a sheet conquers, shown by its review: CONDIVIDI cancelled on
        /// Facebook leaves it unshared and open; shared, the belt is marked shared and the popup closes.
        /// </summary>
        [Fact]
        public async Task SharingTheBadgeOfThePopupMarksItShared()
        {
            var navigation = await _f.StartApp();
            // As the login stores them, with the badges of the code.
            await App.Candidate.StoreCodes();
            await StatsTests.DoTopicSheet(navigation, ERisposta.Vero);
            var code = App.Candidate.CodiceAttivo;
            var belt = (await new BadgeService(App.Database).GetTopicsBadges(code)).First();
            Assert.Equal(1, belt.IsConquest);

            // The review of the sheet, appearing, shows the belt just conquered.
            ((IPageController)navigation.NavigationStack.Last()).SendAppearing();
            await Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is BadgePopup);
            var popup = (BadgePopup)PopupNavigation.Instance.PopupStack.Last();
            var viewModel = (BadgePopupViewModel)popup.BindingContext;
            Assert.Equal("level_1.png", viewModel.BadgeImagePath);

            int answer = AlertDialog.ButtonNegative;
            EventHandler facebook = (s, e) => ((AlertDialog)s).Click(answer);
            AlertDialog.Shown += facebook;
            try
            {
                viewModel.ShareBadgeCommand.Execute(belt);
                await Until(() => !viewModel.IsBusy);
                Assert.Equal(0, (await new TopicBadgeRepository(App.Database).GetFromCodiceIdAndLevel(code.IdCodice, 1)).Shared);
                Assert.Contains(popup, PopupNavigation.Instance.PopupStack);

                answer = AlertDialog.ButtonPositive;
                viewModel.ShareBadgeCommand.Execute(belt);
                await Until(() => !PopupNavigation.Instance.PopupStack.Contains(popup));
            }
            finally
            {
                AlertDialog.Shown -= facebook;
            }
            Assert.Equal(1, (await new TopicBadgeRepository(App.Database).GetFromCodiceIdAndLevel(code.IdCodice, 1)).Shared);
            Assert.Contains(belt.ShareImageUri, Xamarin.Facebook.Share.Widget.ShareDialog.Shared);
        }

        [Theory]
        [InlineData(5, 5, 0, 1)]
        [InlineData(10, 5, 1, 1)]
        [InlineData(11, 5, 2, 1)]
        [InlineData(0, 4, 0, 0)]
        public void MedalTypeFollowsTheAverageErrorAndIsConqueredAfterFiveSheets(int errors, int sheets, int type, int conquest)
        {
            var medal = new FacSimileBadge();
            Assert.Equal(conquest == 1, medal.Update(errors, sheets));
            Assert.Equal(type, medal.Type);
            Assert.Equal(conquest, medal.IsConquest);
        }

        [Theory]
        [InlineData(28, 3, 10, 0.5f, 0)]
        [InlineData(28, 3, 12, 1f, 1)]
        [InlineData(3, 1, 1, 1f, 1)]
        public void BeltIsConqueredWhenItsShareOfTopicSheetsIsDone(int topicSheets, int level, int sheetsDone, float completed, int conquest)
        {
            TopicsBadge.Config(topicSheets);
            var belt = new TopicsBadge { Level = level };
            Assert.Equal(conquest == 1, belt.Update(0, sheetsDone));
            Assert.Equal(completed, belt.PercentageCompleted);
        }
    }
}
