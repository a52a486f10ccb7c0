/*
 * Shares a link through the Facebook share dialog and turns the dialog's outcome into a task.
 * ShareLinkAsync makes a callback that ends the task as Completed, Canceled or Error. It registers
 * the callback on the shared CallbackManager and then shows the dialog.
 */
using System.Threading.Tasks;
using Plugin.CurrentActivity;
using PriviMex.FacebookClient;
using Xamarin.Facebook;
using Xamarin.Facebook.Share;
using Xamarin.Facebook.Share.Model;
using Xamarin.Facebook.Share.Widget;

[assembly: Xamarin.Forms.Dependency(typeof(PriviMex.Droid.FacebookClient.FacebookHelper))]
namespace PriviMex.Droid.FacebookClient
{
    /// <summary>
    /// Shares through the Facebook share dialog; its result reaches the FacebookCallback through
    /// CallbackManager.
    /// </summary>
    public class FacebookHelper : IFacebookHelper
    {
        /// <summary>
        /// One manager for the whole process, created when the class is first used; every share
        /// registers its callback on this same instance.
        /// </summary>
        public static ICallbackManager CallbackManager { get; } = CallbackManagerFactory.Create();

        public Task<FacebookActionStatus> ShareLinkAsync(string url)
        {
            // TrySetResult keeps only the first outcome if more than one arrives.
            var completion = new TaskCompletionSource<FacebookActionStatus>();
            var callback = new FacebookCallback<SharerResult>
            {
                HandleSuccess = result => completion.TrySetResult(FacebookActionStatus.Completed),
                HandleCancel = () => completion.TrySetResult(FacebookActionStatus.Canceled),
                HandleError = error => completion.TrySetResult(FacebookActionStatus.Error)
            };

            var shareDialog = new ShareDialog(CrossCurrentActivity.Current.Activity);
            shareDialog.RegisterCallback(CallbackManager, callback);
            shareDialog.Show(new ShareLinkContent.Builder().SetContentUrl(Android.Net.Uri.Parse(url)).Build());
            return completion.Task;
        }
    }
}
