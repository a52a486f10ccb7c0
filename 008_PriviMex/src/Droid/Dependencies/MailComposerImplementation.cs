/*
 * Opens a mail app with the recipients, subject and body filled in. If starting the activity
 * throws, it shows an Italian error dialog with a single close button on the current activity.
 */
using System;
using Android.Content;
using Plugin;
using Android.App;
using Android.Text.Method;
using Android.Widget;
using Android.Text;
using Android.Graphics;
using PriviMex.Dependencies;

namespace PriviMex.Droid.Dependencies
{
    public class MailComposerImplementation : IMailComposer
    {
        readonly string close = "Chiudi";

        public void ComposeMail(string body, string subject, string[] recipients)
        {
            try
            {
                var email = new Intent(Intent.ActionSendto);
                email.SetData(Android.Net.Uri.Parse("mailto:"));

                // The ACTION_SEND intent carries the recipients, subject and body. Its selector, a
                // SENDTO intent with a mailto: URI, narrows the matching apps to those that handle
                // mail instead of every app that accepts shared text.
                var intent = new Intent(Intent.ActionSend);
                intent.PutExtra(Intent.ExtraEmail, recipients);
                intent.PutExtra(Intent.ExtraSubject, subject);
                intent.PutExtra(Intent.ExtraText, body);
                intent.Selector = email;

                Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.StartActivity(intent);
            }
            catch (Exception ex)
            {
                // The button's handler is empty; tapping it only closes the dialog.
                new AlertDialog.Builder(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity)
                .SetPositiveButton(close, (sender, args) => { })
                .SetMessage("Si è verificato un errore nella composizione della mail")
                .SetTitle("PriviMex").Show();
            }
        }
    }

}
