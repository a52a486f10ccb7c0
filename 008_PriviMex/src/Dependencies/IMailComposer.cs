/*
 * Contract for composing an email from a body, a subject and an array of recipients.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Essentials;

namespace PriviMex.Dependencies
{
    public interface IMailComposer
    {
        void ComposeMail(string body, string subject, string[] recipients);
    }
}
