/*
 * Hosts a caller-supplied view as a popup and exposes PageClosedTask, which callers await until
 * other code sets a T result through PageClosedTaskCompletionSource. No backdrop colour is set
 * here, so the PopupPage default applies.
 */
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace PriviMex.Pages.Popup
{
    public class MobileMgrPopupPage<T> : PopupPage
    {
        public Task<T> PageClosedTask
        {
            // The getter dereferences the source, so it must be non-null when read.
            get { return PageClosedTaskCompletionSource.Task; }
        }

        public TaskCompletionSource<T> PageClosedTaskCompletionSource { get; set; }

        public MobileMgrPopupPage(ContentView contentBody)
        {
            Content = contentBody;
            // Created in the constructor so the task is available before the popup is shown.
            PageClosedTaskCompletionSource = new TaskCompletionSource<T>();
        }

        protected override void OnAppearingAnimationEnd()
        {
            Content.FadeTo(1);

            base.OnAppearingAnimationEnd();
        }

        protected override void OnDisappearingAnimationBegin()
        {
            Content.FadeTo(1);

            base.OnDisappearingAnimationBegin();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled.
            return true;
        }

        protected override bool OnBackgroundClicked()
        {
            return false;
        }
    }
}
