/*
 * Shows a VideoPlayerPage as a native VideoView inflated from the PlayerContent layout, playing
 * the page's UrlVideo with a MediaController; playback starts as soon as the renderer is attached.
 * While the page's window is visible, the activity goes fullscreen in user landscape. When the
 * window becomes gone, the fullscreen flag is cleared and the orientation recorded on the first
 * visible switch is restored, or Portrait if none was recorded. The page's Appearing event resumes
 * the video. When playback completes, the modal page is popped from the current tab's navigation
 * stack.
 */
using Android.Content;
using Android.Content.PM;
using Android.Media;
using Android.Net;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using PriviMex.Droid.Renderers;
using PriviMex.Logger;
using PriviMex.Pages;
using PriviMex.Views;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(VideoPlayerPage), typeof(VideoPlayerPageRenderer))]
namespace PriviMex.Droid.Renderers
{
    public class VideoPlayerPageRenderer : PageRenderer
    {
        private global::Android.Views.View view;
        private global::Android.App.Activity activity;
        private VideoView videoView;
        /// <summary>
        /// A value of -1 cast to ScreenOrientation marks that no orientation has been recorded yet.
        /// </summary>
        private ScreenOrientation _previousOrientation = (ScreenOrientation)(-1);

        public VideoPlayerPageRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);

            // Setup runs only for the first element. A renderer being detached or given a
            // replacement element skips it, so the view is not added twice.
            if (e.OldElement != null || Element == null)
            {
                return;
            }

            // Any exception in setup, such as Context not being an Activity, is logged instead of
            // stopping page creation.
            try
            {
                var page = ((VideoPlayerPage)Element);
                SetupUserInterface(page.UrlVideo);
                AddView(view);
                page.Appearing += OnAppearing;
                page.Disappearing += OnDisappearing;
            }
            catch (Exception ex)
            {
                SLogger.Log("ERROR: " + ex.Message);
            }
        }

        private void OnDisappearing(object sender, EventArgs e)
        {
            videoView.DestroyDrawingCache();
        }

        private void OnAppearing(object sender, EventArgs e)
        {
            if (videoView != null)
            {
                // VideoView.Resume reopens the video when the page appears again. The null check
                // covers a setup that failed before the view was found.
                videoView.Resume();
            }
        }

        /// <summary>
        /// The inflated view is a plain Android child that Forms does not lay out, so it is
        /// measured and placed to fill the renderer exactly; with l=0, t=0, r=1080, b=1920 it gets
        /// 1080 by 1920 at the origin.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);

            var msw = MeasureSpec.MakeMeasureSpec(r - l, MeasureSpecMode.Exactly);
            var msh = MeasureSpec.MakeMeasureSpec(b - t, MeasureSpecMode.Exactly);

            view.Measure(msw, msh);
            view.Layout(0, 0, r - l, b - t);
        }

        /// <summary>
        /// Needs Context to be an Activity, for its LayoutInflater and for the listeners.
        /// </summary>
        private void SetupUserInterface(string urlVideo)
        {
            activity = Context as global::Android.App.Activity;
            // attachToRoot is false, so the view is attached later by AddView in OnElementChanged.
            view = activity.LayoutInflater.Inflate(Resource.Layout.PlayerContent, this, false);

            videoView = view.FindViewById<VideoView>(Resource.Id.videoView);

            var mediaController = new MediaController(Context);

            var uri = global::Android.Net.Uri.Parse(urlVideo);
            videoView.SetVideoURI(uri);

            mediaController.SetAnchorView(videoView);
            videoView.SetMediaController(mediaController);

            videoView.SetOnPreparedListener(new OnPreparedListener(activity));
            videoView.SetOnErrorListener(new OnErrorListener(activity));
            videoView.SetOnCompletionListener(new OnCompletionListener(activity));

            // Start is called before the video is prepared; VideoView begins playing once
            // preparation finishes.
            videoView.Start();
        }

        protected override void OnWindowVisibilityChanged(ViewStates visibility)
        {
            base.OnWindowVisibilityChanged(visibility);

            var activity = (global::Android.App.Activity)Context;
            if (visibility == ViewStates.Gone)
            {
                activity.Window.ClearFlags(WindowManagerFlags.Fullscreen);
                // Example: a page opened from a portrait activity records Portrait when it becomes
                // visible, and Portrait is restored here.
                activity.RequestedOrientation = _previousOrientation == (ScreenOrientation)(-1) ? ScreenOrientation.Portrait : _previousOrientation;
            }
            else if(visibility == ViewStates.Visible) //Pagina visibile
            {
                activity.Window.AddFlags(WindowManagerFlags.Fullscreen);
                // Recorded only once, because after the first switch RequestedOrientation reads
                // UserLandscape and would overwrite the value that was there before.
                if(_previousOrientation == (ScreenOrientation)(-1))
                    _previousOrientation = activity.RequestedOrientation;
                activity.RequestedOrientation = ScreenOrientation.UserLandscape;
            }
        }

        public class OnPreparedListener : Java.Lang.Object, MediaPlayer.IOnPreparedListener
        {
            private readonly global::Android.App.Activity _activity;

            public OnPreparedListener(global::Android.App.Activity activity)
            {
                _activity = activity;
            }

            public void OnPrepared(MediaPlayer mp)
            {
            }
        }

        public class OnCompletionListener : Java.Lang.Object, MediaPlayer.IOnCompletionListener
        {
            private readonly global::Android.App.Activity _activity;

            public OnCompletionListener(global::Android.App.Activity activity)
            {
                _activity = activity;
            }

            /// <summary>
            /// Requires the main page to be an STabbedPage whose current tab is a NavigationPage;
            /// otherwise an as cast yields null and the call throws. The pop is not awaited.
            /// </summary>
            public void OnCompletion(MediaPlayer mp)
            {
                ((Application.Current.MainPage as STabbedPage).CurrentPage as NavigationPage).Navigation.PopModalAsync();
            }
        }

        public class OnErrorListener : Java.Lang.Object, MediaPlayer.IOnErrorListener
        {
            private readonly global::Android.App.Activity _activity;

            public OnErrorListener(global::Android.App.Activity activity)
            {
                _activity = activity;
            }

            /// <summary>
            /// Returning true marks the error as handled. VideoView then shows no error dialog, and
            /// the completion listener, which would close the page, is not called.
            /// </summary>
            public bool OnError(MediaPlayer mp, [GeneratedEnum] MediaError what, int extra)
            {
                return true;
            }
        }
    }
}
