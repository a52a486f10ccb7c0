/*
 * Builds the result page of a graded sheet from the Sheet it receives, and lets the learner start
 * another sheet, enlarge images, see an earned badge once and mail the result. The constructor
 * fills every figure and text that the sheet itself can supply. Load then reads the error counts
 * per topic from the database; SheetViewModel.OpenReview awaits Load before it pushes the review
 * page, so the page only ever sees the filled topic arrays. Starting a new sheet finds a sheet in
 * the same group, opens it, and takes the review and the old sheet page off the navigation stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FFImageLoading.Forms;
using PriviMex.Model.Entities;
using PriviMex.Model.Entities.Badge;
using PriviMex.Model.Entities.Sheet;
using PriviMex.Pages.Popup;
using PriviMex.Repository;
using PriviMex.Util;
using PriviMex.Views.Item;
using PriviMex.Views.SheetComponents;
using SkiaSharp;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The result of a corrected sheet: verdict, counts and time, the topics with most errors,
    /// the questions answered wrong or left; "Nuova" starts the next sheet of the same group.
    /// </summary>
    public class SheetReviewViewModel : BaseViewModel
    {
        private const string ReviewTitle = "Risultato";
        private const string NoOtherSheetText = "Non ci sono altre schede da fare in questo gruppo.";
        private const string ShareTitle = "Il mio risultato";
        /// <summary>
        /// Chart entries take these colours in order and wrap around, so entry i uses colour i
        /// modulo four.
        /// </summary>
        private static readonly string[] ChartColors = { "#D20613", "#D66A06", "#EFE786", "#004E90" };

        private readonly Sheet _sheet;
        /// <summary>
        /// Cleared once its popup has been shown, so the badge is announced at most once.
        /// </summary>
        private Badge _earnedBadge;

        private ICommand _newSheetCommand;
        private ICommand _popUpImageCommand;
        private ICommand _showBadgePopupCommand;
        private ICommand _shareSheetCommand;

        public SheetReviewViewModel(INavigation navigation, Sheet sheet, Badge earnedBadge)
        {
            Navigation = navigation;
            Title = ReviewTitle;
            _sheet = sheet;
            _earnedBadge = earnedBadge;

            var review = sheet.MakeReview();
            ResultMessageText = review.ResultMessageText;
            ResultTextColor = review.ResultMessageTextColor;
            ResultMessageCommentText = review.ResultMessageCommentText;

            SheetRightNumberText = sheet.Statistics.Right.ToString();
            SheetErrorsNumberText = sheet.Statistics.Wrong.ToString();
            SheetJumpedNumberText = sheet.Statistics.Jumped.ToString();
            // Minutes and seconds are each padded to two digits: 125 seconds gives "02:05". Past
            // 99 minutes the minutes grow to three digits, so 6000 seconds gives "100:00".
            SheetTimeElapsedText = (sheet.ElapsedSeconds / 60).ToString("00") + ":" + (sheet.ElapsedSeconds % 60).ToString("00");

            WrongQuestionsList = sheet.GetWrongQuestionsForReview();
            // Empty until Load runs, so ShowTopicsStats is false and the chart has no entries
            // before then.
            TopicsWithMoreErrors = new string[0];
            ArgumentChartEntries = new Microcharts.Entry[0];
        }

        public string ResultMessageText { get; }
        public string ResultTextColor { get; }
        public string ResultMessageCommentText { get; }
        public string SheetRightNumberText { get; }
        public string SheetErrorsNumberText { get; }
        public string SheetJumpedNumberText { get; }
        public string SheetTimeElapsedText { get; }

        public List<WrongQuestionItem> WrongQuestionsList { get; }

        public bool ShowErrors => WrongQuestionsList.Count > 0;

        /// <summary>
        /// The topic chart is worth showing only when errors fall in more than one topic.
        /// </summary>
        public bool ShowTopicsStats => TopicsWithMoreErrors.Length > 1;

        public string[] TopicsWithMoreErrors { get; private set; }

        public Microcharts.Entry[] ArgumentChartEntries { get; private set; }

        public ICommand NewSheetCommand => _newSheetCommand ?? (_newSheetCommand = new Command(async () => await ExecuteNewSheetCommand()));

        public ICommand PopUpImageCommand => _popUpImageCommand ?? (_popUpImageCommand = new Command<CachedImage>(async image => await ExecutePopUpImageCommand(image)));

        public ICommand ShowBadgePopupCommand => _showBadgePopupCommand ?? (_showBadgePopupCommand = new Command(async () => await ExecuteShowBadgePopupCommand()));

        public ICommand ShareSheetCommand => _shareSheetCommand ?? (_shareSheetCommand = new Command(ExecuteShareSheetCommand));

        /// <summary>
        /// Reads the topics with most errors of the stored sheet (at most four).
        /// </summary>
        public async Task Load()
        {
            var scheda = _sheet.GetScheda();
            var repository = new ArgomentoRepository(App.Database);
            var statistics = await repository.GetArgumentsStatisticsFromSchedaAsync(scheda);

            var topics = new List<string>();
            var entries = new List<Microcharts.Entry>();
            for (int i = 0; i < statistics.Count; i++)
            {
                // A topic whose title cannot be found still gets a chart entry, with an empty
                // label, so topics and entries stay paired index for index.
                string topic = await repository.GetArgumentTitleAsync(statistics[i].ArgumentId, scheda) ?? string.Empty;
                topics.Add(topic);
                entries.Add(new Microcharts.Entry(statistics[i].Count)
                {
                    Color = SKColor.Parse(ChartColors[i % ChartColors.Length]),
                    Label = topic,
                    ValueLabel = statistics[i].Count.ToString()
                });
            }

            // Both arrays are assigned only after the loop, so a failure partway through leaves
            // the earlier empty arrays in place.
            TopicsWithMoreErrors = topics.ToArray();
            ArgumentChartEntries = entries.ToArray();
        }

        /// <summary>
        /// Opens the next sheet of the same group that can still be taken, in place of this
        /// review and of the sheet it reviews.
        /// </summary>
        private async Task ExecuteNewSheetCommand()
        {
            if (IsBusy)
            {
                return;
            }

            try
            {
                IsBusy = true;

                var sheetItem = FindNextSheet();
                if (sheetItem == null)
                {
                    DisplayErrorAlert(NoOtherSheetText);
                    return;
                }

                Scheda scheda = await SheetsService.LoadScheda(sheetItem.Id);
                var sheet = await SheetsService.InitSheetWithCheckRepeat(scheda, App.Database, App.Candidate);
                var sheetPage = MakeSheetPageCreator(sheet).GetQuizFrame();
                sheetPage.SetNavigationContext(Navigation);

                // The two topmost pages are captured before the push, since afterwards the top of
                // the stack is the new sheet. Reverse puts the top page first.
                var oldPages = Navigation.NavigationStack.Reverse().Take(2).ToList();
                // The new page is pushed before the old ones are removed, so the visible page is
                // never the one being taken away. Pressing back from the new sheet then skips the
                // finished sheet and its review.
                await Navigation.PushAsync(sheetPage);
                foreach (var page in oldPages)
                {
                    // Only sheet and review pages are removed, so anything else among the two
                    // captured pages stays on the stack.
                    if (page is SheetPage || page is Pages.SheetReviewPage)
                    {
                        Navigation.RemovePage(page);
                    }
                }
            }
            catch (Exception e)
            {
                DisplayErrorAlert(e.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// After this sheet, the first enabled sheet not done, or done but repeatable; before
        /// it, the same search from the group's start.
        /// </summary>
        private SheetItem FindNextSheet()
        {
            var group = FindGroup(_sheet.GetScheda());
            if (group?.Schede == null)
            {
                return null;
            }

            bool repetition = App.Candidate.CodiceAttivo.SheetRepetitionEnabled();
            // Array.FindIndex returns -1 when the sheet is not in the group; step 1 then lands on
            // index 0, and the loop scans the whole group from the start.
            int current = Array.FindIndex(group.Schede, item => item.Id == _sheet.GetScheda().Id);
            for (int step = 1; step <= group.Schede.Length; step++)
            {
                // The modulo wraps the search around the group. With 5 sheets and the current one
                // at index 3, the loop visits 4, 0, 1, 2 and finally 3, which the Id check skips.
                var item = group.Schede[(current + step) % group.Schede.Length];
                // A sheet qualifies if it is enabled in the current mode and is either not done
                // yet or is repeatable while repetition is enabled on the active code.
                if (item.Id != _sheet.GetScheda().Id && item.IsEnabled(AppInDemo()) && (!item.IsDone() || (repetition && item.CanRepeat())))
                {
                    return item;
                }
            }
            return null;
        }

        private static Gruppo FindGroup(Scheda scheda)
        {
            // A book sheet carries its own group index. A sheet that fails the book check takes
            // the index of the custom group whose two type codes match its Tipo1 and Tipo2.
            int groupIndex = scheda.Idg;
            if (!scheda.BelongsToADravofenBook())
            {
                var customGroup = Gruppo.CustomSheetGroups.FirstOrDefault(group => (int)group.TipoSchedaPersonalizzata == scheda.Tipo1
                                                                            && (int)group.TipoSchedaPersonalizzataEsame == scheda.Tipo2);
                if (customGroup == null)
                {
                    return null;
                }
                groupIndex = customGroup.GroupId;
            }

            var book = App.BookInfo.GetBook(new BookItem { IdBook = scheda.Idb });
            // Custom groups are looked up under the first course of the book.
            int courseIndex = scheda.BelongsToADravofenBook() ? scheda.Idc : 0;
            // Each missing level, and each index past the end of its array, yields null rather
            // than an exception, so the caller reports that there is no other sheet.
            if (book?.Corsi == null || courseIndex >= book.Corsi.Length || book.Corsi[courseIndex].Gruppi == null
                || groupIndex >= book.Corsi[courseIndex].Gruppi.Length)
            {
                return null;
            }
            return book.Corsi[courseIndex].Gruppi[groupIndex];
        }

        private async Task ExecutePopUpImageCommand(CachedImage image)
        {
            if (image?.Source == null)
            {
                return;
            }
            await PushPopupOverNavigationStack(new ImagePopupPage(image.Source));
        }

        /// <summary>
        /// Tells once of a badge the sheet has just completed.
        /// </summary>
        private async Task ExecuteShowBadgePopupCommand()
        {
            if (_earnedBadge == null)
            {
                return;
            }

            var badge = _earnedBadge;
            // The field is cleared before the popup is awaited, so a second tap while the popup
            // opens shows nothing.
            _earnedBadge = null;
            await PushPopupOverNavigationStack(new BadgePopup(badge));
        }

        /// <summary>
        /// Hands the result to the device's mail app, as a message to send.
        /// </summary>
        private void ExecuteShareSheetCommand()
        {
            string text = ResultMessageText + ": " + SheetRightNumberText + " giuste, " + SheetErrorsNumberText + " errori, "
                          + SheetJumpedNumberText + " non risposte in " + SheetTimeElapsedText;
            // EscapeDataString encodes spaces, colons and commas for the mailto URI, so "02:05"
            // travels as "02%3A05".
            Device.OpenUri(new Uri("mailto:?subject=" + Uri.EscapeDataString(ShareTitle) + "&body=" + Uri.EscapeDataString(text)));
        }
    }
}
