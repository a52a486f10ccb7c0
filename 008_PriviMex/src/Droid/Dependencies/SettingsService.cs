/*
 * Opens the Android location settings screen from the current activity, which must be a
 * MainActivity, and requests a result with request code 0.
 */
using Android.Content;
using Plugin;
using PriviMex.Dependencies;

namespace PriviMex.Droid.Dependencies
{
    public class SettingsService : ISettingsService
    {
        public void OpenLocationSettings()
        {
            (Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity as MainActivity).StartActivityForResult(
                  new Intent("android.settings.LOCATION_SOURCE_SETTINGS"), 0);
        }
    }
}
