using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Runtime;
using Java.Lang;
using SQLite;
using Xamarin.Forms;

namespace PriviMex.Droid.CarouselView
{
    /// <summary>
    /// @see https://stackoverflow.com/questions/4864174/get-keyboard-shown-hidden-events-in-android
    /// </summary>
	public class SoftKeyboardEventArgs : System.EventArgs
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="SoftKeyboardEventArgs"/> class.
        /// </summary>
        /// <param name="isVisible">If set to <c>true</c> is visible.</param>
        public SoftKeyboardEventArgs(bool isVisible)
        {
            // Set only here; the private setter keeps the value fixed for every handler that
            // receives these arguments.
            IsVisible = isVisible;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is visible.
        /// </summary>
        /// <value><c>true</c> if this instance is visible; otherwise, <c>false</c>.</value>
        public bool IsVisible { get; private set; }
    }
}
