/*
 * Scroll view renderer that remeasures its content on each soft keyboard visibility change and
 * sets its own minimum height from it. It subscribes to the keyboard service while an element is
 * attached and unsubscribes when that element is replaced.
 */
using Android.App;
using Android.Content;

using Xamarin.Forms.Platform.Android;
using static Android.Views.ViewTreeObserver;

namespace PriviMex.Droid.CarouselView
{
    public class ExtendedScrollViewRenderer : ScrollViewRenderer
    {
        private readonly SoftKeyboardService keyboardService;

        public ExtendedScrollViewRenderer(Context context) : base(context)
        {
            // The keyboard service is created only for an Activity context; otherwise it stays
            // null.
            if (context is Activity activity)
            {
                keyboardService = new SoftKeyboardService(activity);
            }
        }

        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                keyboardService.VisibilityChanged -= KeyboardService_VisibilityChanged;
            }

            if (e.NewElement != null)
            {
                keyboardService.VisibilityChanged += KeyboardService_VisibilityChanged;
            }
        }

        private void KeyboardService_VisibilityChanged(object sender, SoftKeyboardEventArgs e)
        {
           

            var content = GetChildAt(0);
            // Measure(0, 0) passes unspecified specs, so the content reports its natural height.
            content.Measure(0, 0);

            var heightContent = content.MeasuredHeight;

            // Example: 1200 px of content with one child gives a 1200 px minimum height; with two
            // children it gives 600 px.
            SetMinimumHeight(heightContent / ChildCount); 
            Invalidate();
        }
    }
}
