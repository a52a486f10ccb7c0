/*
 * Shows a full-screen page for a video: the constructor hides the navigation bar, blanks the
 * back-button title and stores the URL in the public UrlVideo field. The appearing and
 * disappearing overrides only call the base behaviour.
 */
using PriviMex.ViewModels;
using PriviMex.Views;
using Xamarin.Forms;

namespace PriviMex.Pages
{
    public class VideoPlayerPage : BasePage
    {
        public string UrlVideo;
        public VideoPlayerPage(string urlVideo)
        {
            NavigationPage.SetBackButtonTitle(this, string.Empty);
            NavigationPage.SetHasNavigationBar(this, false);
            UrlVideo = urlVideo;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
