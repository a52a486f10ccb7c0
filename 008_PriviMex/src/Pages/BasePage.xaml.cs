/*
 * Turns size allocations into orientation notifications: a subclass overrides OrientationChanged
 * and gets Landscape when the width exceeds the height, otherwise Portrait.
 */
using Xamarin.Forms;

namespace PriviMex.Pages
{
    public class BasePage : ContentPage
    {
        private double _oldWidth;
        private double _oldHeight;
        protected EOrientationValue currentOrientationValue;
        public BasePage()
        {
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Repeated calls with an unchanged size are ignored, so subclasses rebuild only when
            // the size really changes. A square size reports Portrait.
            if (width != _oldWidth || height != _oldHeight)
            {
                _oldWidth = width;
                _oldHeight = height;
                OrientationChanged(width > height ? EOrientationValue.Landscape : EOrientationValue.Portrait);
            }
        }

        protected virtual void OrientationChanged(EOrientationValue newOrientation)
        {
        }
    }
}
