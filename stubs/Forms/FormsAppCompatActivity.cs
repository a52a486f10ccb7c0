// Stand-in for Xamarin.Forms.Platform.Android.FormsAppCompatActivity: hosts the Forms application on the
// text screen and passes the activity lifecycle to it.
using Xamarin.Forms;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>The activity a Forms app derives its MainActivity from.</summary>
    public class FormsAppCompatActivity : global::Android.Support.V7.App.AppCompatActivity
    {
        bool stopped;

        public static int ToolbarResource { get; set; }

        public static int TabLayoutResource { get; set; }

        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            TextScreen.Attach(application, this);
            application.SendStart();
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (stopped)
            {
                stopped = false;
                Application.Current?.SendResume();
            }
        }

        protected override void OnStop()
        {
            base.OnStop();
            stopped = true;
            Application.Current?.SendSleep();
        }

        /// <summary>The hardware back key: popups, then modal pages, then the page's own handling.</summary>
        public virtual void OnBackPressed()
        {
            if (!TextScreen.Back())
            {
                Finish();
            }
        }
    }

    /// <summary>The older, non-AppCompat base activity.</summary>
    public class FormsApplicationActivity : FormsAppCompatActivity
    {
    }
}
