/*
 * Adapts the Facebook SDK's Java callback interface to C# delegates. Each callback invokes the
 * matching Handle property if it has been set and otherwise does nothing. OnSuccess first converts
 * the Java result to TResult with JavaCast.
 */
using System;
using Java.Interop;
using Xamarin.Facebook;

namespace PriviMex.Droid.FacebookClient
{
    public class FacebookCallback<TResult> : Java.Lang.Object, IFacebookCallback
        where TResult : Java.Lang.Object
    {
        public Action HandleCancel { get; set; }
        public Action<FacebookException> HandleError { get; set; }
        public Action<TResult> HandleSuccess { get; set; }

        public void OnCancel()
        {
            HandleCancel?.Invoke();
        }

        public void OnError(FacebookException error)
        {
            HandleError?.Invoke(error);
        }

        public void OnSuccess(Java.Lang.Object result)
        {
            HandleSuccess?.Invoke(result.JavaCast<TResult>());
        }
    }
}
