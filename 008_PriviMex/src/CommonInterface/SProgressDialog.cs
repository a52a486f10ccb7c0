/*
 * Shows at most one modal popup at a time. Show builds and pushes a page only when none is held.
 * Hide forgets the page and clears IsBusy before removing it, then reports whether the page was
 * still on the popup stack.
 */
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace PriviMex.CommonInterface
{
    /// <summary>
    /// Modal "please wait" popup with a title, a message and a spinner; the back button and the
    /// background do not close it.
    /// </summary>
    public class SProgressDialog : IProgressDialog
    {
        private PopupPage _page;

        public bool IsBusy { get; set; }

        public void Show(string title, string message)
        {
            // While a popup is held, further Show calls do nothing, so the first title and message
            // stay.
            if (_page != null)
            {
                return;
            }
            IsBusy = true;
            _page = new PopupPage
            {
                CloseWhenBackgroundIsClicked = false,
                Content = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.White,
                    Padding = new Thickness(20),
                    Children =
                    {
                        new Label { Text = title, FontAttributes = FontAttributes.Bold },
                        new Label { Text = message },
                        new ActivityIndicator { IsRunning = true }
                    }
                }
            };
            // The push is started but not awaited, so Show returns before the popup appears.
            PopupNavigation.Instance.PushAsync(_page);
        }

        public async Task<bool> Hide()
        {
            var page = _page;
            // The field is cleared before the await, so a Show made during removal builds a fresh
            // page.
            _page = null;
            IsBusy = false;
            // Returns false when nothing was shown or the page had already left the popup stack.
            if (page == null || !PopupNavigation.Instance.PopupStack.Contains(page))
            {
                return false;
            }
            await PopupNavigation.Instance.RemovePageAsync(page);
            return true;
        }
    }
}
