/*
 * Opens this app's store page: it first tries a market: URI and, if no activity can handle that,
 * falls back to the Play Store web address for the same package name.
 */
using Android.App;
using Android.Content;
using Android.Net;

using PriviMex.Dependencies;

namespace PriviMex.Droid.Dependencies
{
    public class InvokeMarketImplementation : IInvokeMarket
    {
        public void InvokeMarketPlace(bool deepLink)
        {
            string package = Application.Context.PackageName;
            try
            {
                var uri = Android.Net.Uri.Parse("market://details?id=" + package);
                var intent = new Intent(Intent.ActionView, uri);
                // NewTask is needed because the intent is started from the application context
                // rather than from an activity; the fallback intent sets it for the same reason.
                intent.AddFlags(ActivityFlags.NewTask);
                Application.Context.StartActivity(intent);
            }
            catch (ActivityNotFoundException e)
            {
                var intent = new Intent(Intent.ActionView, Uri.Parse("http://play.google.com/store/apps/details?id=" + package));
                intent.AddFlags(ActivityFlags.NewTask);
                Application.Context.StartActivity(intent);
            }
        }
    }
}
