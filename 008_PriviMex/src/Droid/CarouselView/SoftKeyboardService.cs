using System;
using Android.App;
using Android.Graphics;

namespace PriviMex.Droid.CarouselView
{
    /// <summary>
    /// Tells when the soft keyboard shows or hides: after each layout of the activity's window it
    /// compares the visible part of the window with the whole window.
    /// </summary>
    public class SoftKeyboardService : SoftKeyboardServiceBase
    {
        private readonly Activity _activity;
        private bool _isVisible;

        public SoftKeyboardService(Activity activity)
        {
            _activity = activity;
            _activity.Window.DecorView.ViewTreeObserver.GlobalLayout += OnGlobalLayout;
        }

        private void OnGlobalLayout(object sender, EventArgs e)
        {
            var decorView = _activity.Window.DecorView;
            var visible = new Rect();
            decorView.GetWindowVisibleDisplayFrame(visible);
            var windowHeight = decorView.RootView.Height;
            // A keyboard covers more than a quarter of the window; bars and cut-outs cover less.
            var isVisible = windowHeight - visible.Bottom > windowHeight / 4;
            if (isVisible != _isVisible)
            {
                _isVisible = isVisible;
                InvokeVisibilityChanged(new SoftKeyboardEventArgs(isVisible));
            }
        }
    }
}
