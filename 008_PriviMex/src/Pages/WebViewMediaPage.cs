/*
 * Shows a URL in a full-screen WebView with the navigation bar and back button hidden. The
 * background is light gray, and the URL string is used as the WebView source as given.
 */
using Xamarin.Forms;

namespace PriviMex.Pages
{
    public class WebViewMediaPage : BasePage
    {
        #region Fields

        readonly WebView browser;

        #endregion
        public WebViewMediaPage(string url) : base()
        {
            BackgroundColor = Color.LightGray;

            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);

            browser = new WebView
            {
                Source = url,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Content = browser;
        }
    }
}
