/*
 * Xamarin.Forms Label subclass holding one static scale value shared by all instances.
 */
using Android.Content;
using Android.OS;
using Android.Util;
using Xamarin.Forms;

namespace PriviMex.Util
{
    public class SReviewLabel : Label
    {
        protected static float scaleValue { get; set; }
    }
}
