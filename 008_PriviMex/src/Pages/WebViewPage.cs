/*
 * Shows a URL in a WebView under a navigation bar with the given title, and leaves the back button
 * without text.
 */
using Xamarin.Forms;
namespace PriviMex.Pages
{
    public class WebViewPage : BasePage
    {
        public WebViewPage(string title, string url)
        {

            NavigationPage.SetBackButtonTitle(this, string.Empty);

            Title = title;

            var browser = new WebView
            {
                Source = url
            };
            Content = browser;
        }
    }
}
