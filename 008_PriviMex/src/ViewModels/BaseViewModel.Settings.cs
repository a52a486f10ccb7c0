using System;
using System.Threading.Tasks;
using PriviMex.Dependencies;
using PriviMex.Pages.Popup;
using PriviMex.SettingsService;
using PriviMex.Util;
using PriviMex.Views.PopupContentView;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The review popup (stars; a good rating opens the store, a poor one asks what is missing and
    /// mails it) and the feedback editor that mails a report to the support address.
    /// </summary>
    public partial class BaseViewModel
    {
        /// <summary>
        /// From this rating up the learner is sent to the store; below it the feedback form opens.
        /// </summary>
        private const int MinStarsForStore = 4;

        private Command _openReviewCommand;

        /// <summary>
        /// Opens the review popup. The parameter is true when the learner asked for it (settings):
        /// otherwise it shows only when PopupReview says it is time.
        /// </summary>
        public Command OpenReviewCommand
        {
            get
            {
                return _openReviewCommand ?? (_openReviewCommand = new Command<bool>(async askedByUser => await ExecuteOpenReviewCommand(askedByUser)));
            }
        }

        protected async Task ExecuteOpenReviewCommand(bool askedByUser)
        {
            var settings = SettingsService ?? new LocalSettingsService();

            if (!askedByUser)
            {
                if (!settings.GetBool(LocalSettingsService.ShowReview))
                    return;

                long.TryParse(settings.GetString(LocalSettingsService.LastShow), out long lastShow);
                var popupReview = new PopupReview(settings.GetString(LocalSettingsService.ReviewFirstShow), lastShow);
                if (!popupReview.ShowPopup())
                    return;

                settings.SetString(LocalSettingsService.LastShow, popupReview.GetLastShow().ToString());
                settings.SetString(LocalSettingsService.ReviewFirstShow, Strings.FirstReviewPopupShowed);
            }

            var reviewView = new ReviewView();
            var popup = new MobileMgrPopupPage<string>(reviewView);

            reviewView.ClosingEventHandler = async (sender, args) =>
            {
                await PopPopupFromNavigationStack();
                popup.PageClosedTaskCompletionSource.TrySetResult(null);
            };
            reviewView.NotNowEventHandler = async (sender, args) =>
            {
                // "Not now" starts the wait for the next popup again.
                settings.SetString(LocalSettingsService.LastShow, DateTime.Now.Ticks.ToString());
                await PopPopupFromNavigationStack();
                popup.PageClosedTaskCompletionSource.TrySetResult(null);
            };
            reviewView.FeedbackEventHandler = async (sender, args) =>
            {
                await PopPopupFromNavigationStack();
                popup.PageClosedTaskCompletionSource.TrySetResult(reviewView.StarInputResult);
            };

            await PushPopupOverNavigationStack(popup);
            var stars = await popup.PageClosedTask;
            if (stars == null)
                return;

            // A rating given is not asked for again.
            settings.SetBool(LocalSettingsService.ShowReview, false);

            if (int.Parse(stars) >= MinStarsForStore)
                DependencyService.Get<IInvokeMarket>().InvokeMarketPlace(true);
            else
                await OpenReviewFeedback(stars);
        }

        /// <summary>
        /// Asks a learner who rated poorly what is missing; Cancel (empty text) sends nothing.
        /// </summary>
        private async Task OpenReviewFeedback(string stars)
        {
            var feedBackView = new FeedBackView();
            var popup = new MobileMgrPopupPage<string>(feedBackView);

            feedBackView.FeedbackViewClosingEventHandler = async (sender, args) =>
            {
                await PopPopupFromNavigationStack();
                popup.PageClosedTaskCompletionSource.TrySetResult(feedBackView.FeedBackText);
            };

            await PushPopupOverNavigationStack(popup);
            var feedBackText = await popup.PageClosedTask;
            if (string.IsNullOrEmpty(feedBackText))
                return;

            ComposeFeedbackMail("Valutazione: " + stars + "/5\r\n" + feedBackText);
        }

        /// <summary>
        /// Opens the feedback editor. "Not now" (null) sends nothing; "Send" mails the text as
        /// typed, an empty one included, with the ticket line support needs.
        /// </summary>
        protected async Task OpenFeedbackEditor()
        {
            var feedBackBodyView = new FeedBackBodyView();
            var popup = new MobileMgrPopupPage<string>(feedBackBodyView);

            feedBackBodyView.FeedbackBodyViewClosingEventHandler = async (sender, args) =>
            {
                await PopPopupFromNavigationStack();
                popup.PageClosedTaskCompletionSource.TrySetResult(feedBackBodyView.FeedBackExtraBody);
            };

            await PushPopupOverNavigationStack(popup);
            var body = await popup.PageClosedTask;
            if (body == null)
                return;

            ComposeFeedbackMail(body);
        }

        private void ComposeFeedbackMail(string body)
        {
            var ticket = App.Candidate != null ? Config.BuildTicket(App.Candidate) : string.Empty;
            DependencyService.Get<IMailComposer>().ComposeMail(body + ticket, Strings.HelpMailSubject, new[] { Strings.HelpMailTo });
        }
    }
}
