/*
 * Starts S360VideoPlayerActivity from the current activity to play a 360-degree video, passing the
 * URL and options as intent extras. The Aula variant adds the AudioMuto flag and an IsAula extra
 * that is always true. If building or starting the intent throws, both methods show the same alert
 * saying the QR code is not valid.
 */
using Android.App;
using Android.Content;
using Plugin;
using PriviMex.Dependencies;
using static PriviMex.Droid.S360VideoPlayerView;

namespace PriviMex.Droid.Dependencies
{
    public class VideoWidgetViewImplementation : IVideoWidgetView
    {
        const string InvalidQrCode360 = "Impossibile visualizzare il video a 360 gradi, il Qr non è valido.";

        public void InitializeVideoview(string url, bool cardboardEnabled)
        {
            try
            {
                var intent = new Intent(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, typeof(S360VideoPlayerActivity));
                intent.PutExtra("url", url);
                intent.PutExtra("CardboardEnabled", cardboardEnabled);
                Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.StartActivity(intent);
            }
            catch
            {
                ShowErrorAlertForInvalidQrCode();
            }
        }

        public void InitializeVideoviewAula(string url, bool audioMuto, bool cardboardEnabled)
        {
            try
            {
                var intent = new Intent(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, typeof(S360VideoPlayerActivity));
                intent.PutExtra("url", url);
                intent.PutExtra("AudioMuto", audioMuto);
                intent.PutExtra("IsAula", true);
                intent.PutExtra("CardboardEnabled", cardboardEnabled);
                Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.StartActivity(intent);
            }
            catch
            {
                ShowErrorAlertForInvalidQrCode();
            }
        }

        private void ShowErrorAlertForInvalidQrCode()
        {
            var alert = new AlertDialog.Builder(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);
            // The dialog created here is thrown away. Show then builds and displays a new dialog
            // from the builder after the title, message and button have been set.
            alert.Create();
            alert.SetTitle("Attenzione");
            alert.SetMessage(InvalidQrCode360);
            alert.SetPositiveButton("Ok", (senderAlert, args) =>
            {
                // Only the managed builder wrapper is disposed; the dialog closes on its own
                // because a dialog button was tapped.
                alert.Dispose();
            });

            alert.Show();
        }
    }
}
