/*
 * Shows a Manual's pages as a single HTML document in a WebView. It concatenates each page's HTML
 * in list order and then maps fixed pixel font sizes onto the platform's named label sizes.
 */
using Xamarin.Forms;
using System;
using PriviMex.Views;
using PriviMex.ViewModels;
using FFImageLoading.Forms;
using PriviMex.Model.Entities.MobileMgrService;

namespace PriviMex.Pages
{
    public class ManualPage : BasePage
    {
        private const string ManualePageTitle = "Manuale dei quiz";

        public ManualPage(Manual manual)
        {
            NavigationPage.SetBackButtonTitle(this, string.Empty);
            Title = ManualePageTitle;
            WebView webView = new WebView();

            var htmlSource = new HtmlWebViewSource { Html = string.Empty };
            // Pages are joined in list order with no separator; the first += starts from the empty
            // initial Html.
            foreach (Content content in manual.Pages)
            {
                htmlSource.Html += content.Html;
            }

            // These are plain text replacements over the whole HTML: 20px and 18px become the
            // Micro label size, and 30px and 28px become the Small one. For example, with a Small
            // size of 14, "font-size:30px" becomes "font-size:14px".
            htmlSource.Html = htmlSource.Html.Replace("20px", Device.GetNamedSize(NamedSize.Micro, typeof(Label)) + "px");
            htmlSource.Html = htmlSource.Html.Replace("18px", Device.GetNamedSize(NamedSize.Micro, typeof(Label)) + "px");

            htmlSource.Html = htmlSource.Html.Replace("30px", Device.GetNamedSize(NamedSize.Small, typeof(Label)) + "px");
            htmlSource.Html = htmlSource.Html.Replace("28px", Device.GetNamedSize(NamedSize.Small, typeof(Label)) + "px");
            webView.Source = htmlSource;

            Content = webView;
        }
    }
}
