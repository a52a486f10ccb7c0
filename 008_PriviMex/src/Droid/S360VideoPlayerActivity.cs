/*
 * Plays a stereo over-under 360 video from the Intent's "url" extra in a Google VR VrVideoView,
 * showing a progress dialog until the nested listener reports a load result. While it is open, it
 * takes pause, resume, seek, stop and mute commands from SessioneViewModel through
 * MessagingCenter. UnloadVRVideoView drops those subscriptions and shuts the view down. It runs
 * either from OnCompletion, which sets videoCompleted so that OnDestroy skips it, or from
 * OnDestroy itself. The listener also shows load errors, finishes the activity when the video
 * ends, and toggles pause on click unless "IsAula" mode is on.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Net;
using Google.VR.SDK.Widgets.Video;
using System;
using PriviMex.Droid;
using PriviMex.ViewModels;
using Xamarin.Forms;

namespace PriviMex.Droid
{
    /// <summary>
    /// Listing these configuration changes means rotation or a resize goes to
    /// OnConfigurationChanged instead of recreating the activity and reloading the video. NoHistory
    /// removes the activity from the back stack once the user leaves it.
    /// </summary>
    [Activity(ConfigurationChanges = Android.Content.PM.ConfigChanges.LayoutDirection | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.ScreenLayout | Android.Content.PM.ConfigChanges.Orientation,
          ScreenOrientation = ScreenOrientation.Unspecified, NoHistory = true)]
    public class S360VideoPlayerActivity : Activity
    {
        VrVideoView VrVideoView;
        ProgressDialog progressDialog;

        /// <summary>
        /// Only the listener's OnCompletion sets this, after it has already unloaded the view, so
        /// OnDestroy does not unload it a second time.
        /// </summary>
        private bool videoCompleted = false;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.ActivityS360VideoPlayer);
            VrVideoView = FindViewById<VrVideoView>(Resource.Id.videoview);

            var options = new VrVideoView.Options();
            options.InputType = VrVideoView.Options.TypeStereoOverUnder;
            VrVideoView.SetInfoButtonEnabled(false);
            VrVideoView.SetFullscreenButtonEnabled(true);
            VrVideoView.SetTransitionViewEnabled(false);

            // Any boolean extra that is absent defaults to false, so a bare Intent plays with
            // sound, in the normal display mode and outside aula mode.
            var url = Intent.GetStringExtra("url");
            bool AudioMuto = Intent.GetBooleanExtra("AudioMuto", false);
            bool IsAula = Intent.GetBooleanExtra("IsAula", false);
            bool CardboardEnabled = Intent.GetBooleanExtra("CardboardEnabled", false);


            VrVideoView.SetEventListener(new VRActivityEventListener(this, IsAula));

            if (AudioMuto)
            {
                VrVideoView.SetVolume(0f);
            }

            if (CardboardEnabled)
            {
                VrVideoView.SetDisplayMode(3);
            }

            // Loading runs asynchronously, and the listener's OnLoadSuccess or OnLoadError
            // dismisses the dialog shown below.
            VrVideoView.LoadVideo(Android.Net.Uri.Parse(url), options);

            //loading symbol
            progressDialog = ProgressDialog.Show(this, "Caricamento", "Attendere prego.", true);
            progressDialog.Window.SetGravity(GravityFlags.Center);


            MessagingCenter.Subscribe<SessioneViewModel, int>(this, "pauseVideo", (sender, centSeconds) =>
            {
                if (VrVideoView != null)
                {
                    VrVideoView.PauseVideo();
                    // SeekTo takes milliseconds, so the payload is scaled by 10; a message
                    // carrying 150 seeks to 1500 ms.
                    VrVideoView.SeekTo(centSeconds * 10);
                }
            });

            MessagingCenter.Subscribe<SessioneViewModel, int>(this, "resumeVideo", (sender, centSeconds) =>
            {
                if (VrVideoView != null)
                {
                    VrVideoView.PlayVideo();
                }
            });


            MessagingCenter.Subscribe<SessioneViewModel, int>(this, "seekVideo", (s, centSeconds) =>
            {
                VrVideoView.SeekTo(centSeconds * 10);
            });

            MessagingCenter.Subscribe<SessioneViewModel>(this, "stopVideo", (sender) =>
            {
                if (VrVideoView != null)
                {
                    // The view is switched to display mode 1 before unloading. Finish then leads
                    // to OnDestroy, where videoCompleted is still false, so UnloadVRVideoView runs
                    // again and only repeats the unsubscribes because VrVideoView is null by then.
                    VrVideoView.SetDisplayMode(1);
                    UnloadVRVideoView();
                    Finish();

                }
            });

            MessagingCenter.Subscribe<SessioneViewModel, int>(this, "muteAudio", (s, volume) =>
            {
                if (VrVideoView != null)
                {
                    // The int payload is widened to the float volume, so 0 mutes the audio.
                    VrVideoView.SetVolume(volume);
                }
            });

        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
        }

        /// <summary>
        /// Rendering and playback stop while the activity is not in the foreground. OnResume
        /// restarts both, so a video the user paused by clicking plays again on return.
        /// </summary>
        protected override void OnPause()
        {
            if (VrVideoView != null)
            {
                VrVideoView.PauseRendering();
                VrVideoView.PauseVideo();
            }
            base.OnPause();
        }

        protected override void OnResume()
        {
            base.OnResume();
            VrVideoView.ResumeRendering();
            VrVideoView.PlayVideo();
        }

        protected override void OnDestroy()
        {
            if (!videoCompleted)
            {
                UnloadVRVideoView();
            }
            if (progressDialog != null)
            {
                if (progressDialog.IsShowing)
                {
                    progressDialog.Dismiss();
                }
            }

            progressDialog = null;

            // Sent after teardown so subscribers learn the player has closed, however the activity
            // ended.
            MessagingCenter.Send(this, "videoWidgetClosing");
            base.OnDestroy();
        }

        /// <summary>
        /// The five subscriptions are removed first so no message handler reaches the view after it
        /// is disposed. Nulling the field afterwards is what the handlers' null checks and a
        /// repeated call rely on.
        /// </summary>
        public void UnloadVRVideoView()
        {
            MessagingCenter.Unsubscribe<SessioneViewModel>(this, "stopVideo");
            MessagingCenter.Unsubscribe<SessioneViewModel, int>(this, "pauseVideo");
            MessagingCenter.Unsubscribe<SessioneViewModel, int>(this, "resumeVideo");
            MessagingCenter.Unsubscribe<SessioneViewModel, int>(this, "seekVideo");
            MessagingCenter.Unsubscribe<SessioneViewModel, int>(this, "muteAudio");

            if (VrVideoView != null)
            {
                VrVideoView.PauseRendering();
                VrVideoView.DestroyDrawingCache();
                VrVideoView.Shutdown();
                VrVideoView.Dispose();
                VrVideoView = null;
            }
        }

        public class VRActivityEventListener : VrVideoEventListener
        {
            /// <summary>
            /// Tracks only click toggles; pauses caused by messages or by OnPause leave it
            /// unchanged.
            /// </summary>
            bool isPaused;
            S360VideoPlayerActivity activity;
            readonly bool isAula;

            public VRActivityEventListener(S360VideoPlayerActivity activity, bool isAula)
            {
                this.activity = activity;
                this.isAula = isAula;
            }

            public override void OnLoadSuccess()
            {
                base.OnLoadSuccess();
                activity.progressDialog.Dismiss();

                if (isAula)
                {
                    // In aula mode the player announces it is ready and holds paused, so playback
                    // waits for a resumeVideo message.
                    MessagingCenter.Send(this, "playerReady");
                    activity.VrVideoView.PauseVideo();
                }
            }
            public override void OnLoadError(string errorMessage)
            {
                base.OnLoadError(errorMessage);
                activity.progressDialog.Dismiss();

                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(activity);
                // Declared before the button lambda so the lambda can capture it; it is assigned
                // by Create before the button can be pressed.
                Dialog dialog = null;

                alert.SetTitle("Attenzione");
                alert.SetMessage(errorMessage);
                alert.SetNeutralButton("Ok", (senderAlert, args) =>
                {
                    dialog.Dispose();
                    activity.Finish();
                });

                // The dialog is created once the builder holds the title, message and button.
                dialog = alert.Create();
                dialog.Show();
            }
            public override void OnCompletion()
            {
                base.OnCompletion();
                // Display mode is reset and the view unloaded before videoCompleted is set, so
                // OnDestroy, reached through Finish, skips the unload.
                activity.VrVideoView.SetDisplayMode(1);
                activity.UnloadVRVideoView();
                activity.videoCompleted = true;
                activity.Finish();
            }
            public override void OnClick()
            {
                base.OnClick();

                // no pausa nel caso d'aula
                if (!isAula)
                {
                    if (!isPaused)
                    {
                        activity.VrVideoView.PauseVideo();
                        isPaused = true;
                    }
                    else
                    {
                        activity.VrVideoView.PlayVideo();
                        isPaused = false;
                    }
                }
            }
        }
    }
}
