using PriviMex.ViewModels;
using PriviMex.Views;
using Xamarin.Forms;

namespace PriviMex.Pages
{
    /// <summary>
    /// Video page for the classroom; this page only keeps the URL and mute flag and sets no
    /// content.
    /// </summary>
    public class AulaVideoPlayerPage : BasePage
    {
        public string UrlVideo;
        public bool MuteAudio;

        public AulaVideoPlayerPage(string urlVideo, bool muteAudio) {

            NavigationPage.SetBackButtonTitle(this, string.Empty);
            // No navigation bar, so the hardware back button is the way out.
            NavigationPage.SetHasNavigationBar(this, false);

            UrlVideo = urlVideo;
            MuteAudio = muteAudio;}

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {
            // Broadcast so whoever plays the video stops before the page is popped; the player
            // (S360VideoPlayerActivity) listens for "stopVideo" sent by the session's view model.
            Xamarin.Forms.MessagingCenter.Send(ViewModel, "stopVideo");

            return base.OnBackButtonPressed();
        }

        SessioneViewModel ViewModel => BindingContext as SessioneViewModel;
    }
}
