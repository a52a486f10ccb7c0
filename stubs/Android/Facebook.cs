// Stand-in for the Facebook SDK binding (Xamarin.Facebook): the share dialog and its callback. A plain stand-in:
// the share dialog is shown to the user as an alert of the host (Share / Cancel), and the answer reaches the
// registered callback as success (with a post id), cancel, or error for a link that cannot be shared.
using System;
using System.Collections.Generic;
using Android.App;

namespace Xamarin.Facebook
{
    public class FacebookException : Java.Lang.RuntimeException
    {
        public FacebookException() { }
        public FacebookException(string message) : base(message) { }
    }

    /// <summary>The Facebook SDK's result callback.</summary>
    public interface IFacebookCallback : Android.Runtime.IJavaObject
    {
        void OnCancel();
        void OnError(FacebookException error);
        void OnSuccess(Java.Lang.Object result);
    }

    /// <summary>Routes activity results to the registered callbacks.</summary>
    public interface ICallbackManager : Android.Runtime.IJavaObject
    {
    }

    public static class CallbackManagerFactory
    {
        sealed class CallbackManager : Java.Lang.Object, ICallbackManager { }

        public static ICallbackManager Create() { return new CallbackManager(); }
    }
}

namespace Xamarin.Facebook.Share
{
    /// <summary>The result of a share: the id of the new post.</summary>
    public class SharerResult : Java.Lang.Object
    {
        internal SharerResult(string postId) { PostId = postId; }
        public string PostId { get; }
    }
}

namespace Xamarin.Facebook.Share.Model
{
    public abstract class ShareContent : Java.Lang.Object
    {
        public Android.Net.Uri ContentUrl { get; protected set; }
    }

    public sealed class ShareLinkContent : ShareContent
    {
        public class Builder : Java.Lang.Object
        {
            Android.Net.Uri url;
            public Builder SetContentUrl(Android.Net.Uri contentUrl) { url = contentUrl; return this; }
            public ShareLinkContent Build() { return new ShareLinkContent { ContentUrl = url }; }
        }
    }
}

namespace Xamarin.Facebook.Share.Widget
{
    using Xamarin.Facebook.Share.Model;

    /// <summary>The share dialog; what was shared is kept in Shared (for the console).</summary>
    public class ShareDialog : Java.Lang.Object
    {
        static readonly List<string> shared = new List<string>();
        static int nextPost;

        readonly Activity activity;
        IFacebookCallback callback;

        public ShareDialog(Activity activity) { this.activity = activity; }

        /// <summary>The links the user has shared, oldest first.</summary>
        public static IReadOnlyList<string> Shared { get { lock (shared) { return shared.ToArray(); } } }

        public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback) { this.callback = callback; }

        public void Show(ShareContent content)
        {
            var url = content?.ContentUrl?.ToString();
            if (!Uri.TryCreate(url, UriKind.Absolute, out var parsed) || (parsed.Scheme != "http" && parsed.Scheme != "https"))
            {
                callback?.OnError(new FacebookException("Unable to share: the link is not valid (" + (url ?? "null") + ")"));
                return;
            }
            new AlertDialog.Builder(activity)
                .SetTitle("Facebook")
                .SetMessage("Share this link?\n" + url)
                .SetPositiveButton("Share", (s, e) =>
                {
                    string postId;
                    lock (shared)
                    {
                        shared.Add(url);
                        postId = (++nextPost).ToString();
                    }
                    callback?.OnSuccess(new SharerResult(postId));
                })
                .SetNegativeButton("Cancel", (s, e) => callback?.OnCancel())
                .Show();
        }
    }
}
