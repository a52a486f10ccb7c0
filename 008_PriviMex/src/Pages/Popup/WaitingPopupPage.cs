/*
 * Shows a given SWaitingView over a 40% black translucent background, with a completion source
 * that callers can await through PageClosedTask. The hardware back press is swallowed. When the
 * closing animation begins, the shared WaitingPopup.IsBusy flag is cleared.
 */
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using PriviMex.Views;
using Xamarin.Forms;

namespace PriviMex.Pages.Popup
{
    public class WaitingPopupPage<T> : PopupPage
    {
        public WaitingPopupPage(SWaitingView contentBody)
        {

            Content = contentBody;
            BackgroundColor = new Color(0, 0, 0, 0.4);
            PageClosedTaskCompletionSource = new TaskCompletionSource<T>();
        }

        protected override void OnAppearingAnimationEnd()
        {

            Content.FadeTo(1, 250);

            base.OnAppearingAnimationEnd();
        }

        protected override void OnDisappearingAnimationBegin()
        {

            Content.FadeTo(1, 250);
            // Clearing the flag here resets it as soon as closing starts, before the animation
            // finishes.
            PriviMex.Popup.WaitingPopup.IsBusy = false;

            base.OnDisappearingAnimationBegin();
        }

        protected override bool OnBackButtonPressed() => true;

        // Invoked when background is clicked
        protected override bool OnBackgroundClicked() => false;
        public Task<T> PageClosedTask { get { return PageClosedTaskCompletionSource.Task; } }
        public TaskCompletionSource<T> PageClosedTaskCompletionSource { get; set; }

    }
}
