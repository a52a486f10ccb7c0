/*
 * Shows a caller-supplied view as a popup over a black backdrop at 0.4 alpha and exposes
 * PageClosedTask, which callers await until other code sets a T result through
 * PageClosedTaskCompletionSource. Both fade overrides animate the content to full opacity without
 * awaiting.
 */
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace PriviMex.Pages.Popup
{
    public class AulaDisclaimerPopupPage<T> : PopupPage
    {
        public Task<T> PageClosedTask
        {
            // Reads whichever source is current, so replacing it through the setter also replaces
            // the awaited task.
            get { return PageClosedTaskCompletionSource.Task; }
        }

        public TaskCompletionSource<T> PageClosedTaskCompletionSource { get; set; }

        public AulaDisclaimerPopupPage(ContentView contentBody)
        {
            Content = contentBody;
            BackgroundColor = new Color(0, 0, 0, 0.4);

            // Created here so PageClosedTask can be awaited as soon as the page exists.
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
            return false;
        }

        protected override bool OnBackgroundClicked()
        {
            return false;
        }
    }
}
