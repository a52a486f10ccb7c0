/*
 * Opens a URL through the Xamarin.Essentials Launcher. If the launch throws, it shows an alert
 * with the exception text on the current activity, which the cast requires to be a MainActivity.
 */
using System;

using Android.App;
using Android.Content;
using Xamarin.Essentials;
using PriviMex.Dependencies;


namespace PriviMex.Droid.Dependencies
{
    public class SInvokeBrowserImplementation : IInvokeBrowser
    {
        const string titleApp = "PriviMex";
        const string closeButtonText = "Chiudi";

        public void InvokeBrowser(string url)
        {
            try
            {
                // OpenAsync is not awaited, so only exceptions thrown before the task is returned
                // reach the catch, such as a malformed URL rejected by the System.Uri constructor.
                Launcher.OpenAsync(new System.Uri(url));
            }
            catch (Exception ex)
            {
                new Android.App.AlertDialog.Builder(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity as MainActivity)
                    .SetPositiveButton(closeButtonText, (sender, args) => {  })
                    .SetMessage(ex.ToString())
                    .SetTitle(titleApp).Show();
            }
        }
    }
}
