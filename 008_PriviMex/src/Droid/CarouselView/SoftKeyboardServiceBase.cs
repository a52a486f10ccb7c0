using System;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Xamarin.Forms;
using static Android.Icu.Text.CaseMap;

namespace PriviMex.Droid.CarouselView
{
    /// <summary>
    /// @see https://stackoverflow.com/questions/4864174/get-keyboard-shown-hidden-events-in-android
    /// </summary>
	public abstract class SoftKeyboardServiceBase
    {
        /// <summary>
        /// Occurs when visibility changed.
        /// </summary>
        public virtual event EventHandler<SoftKeyboardEventArgs> VisibilityChanged;

        /// <summary>
        /// Invoke the visibility changed event.
        /// </summary>
        /// <param name="args">The event arguments to pass to the delegates.</param>
        public void InvokeVisibilityChanged(SoftKeyboardEventArgs args)
        {
            // With no subscribers nothing is raised. The sender is this service instance, not the
            // view that listens.
            VisibilityChanged?.Invoke(this, args);
        }
    }
}
