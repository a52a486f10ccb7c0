using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Plugin.CurrentActivity;
using PriviMex.Dependencies;
using PriviMex.Droid.Dependencies;
using PriviMex.Droid.Notifications.DravofenNotification;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace PriviMex.Droid
{
    /// <summary>
    /// The launcher activity: starts Xamarin.Forms, registers the Android implementations of the
    /// shared interfaces and loads the app.
    /// </summary>
    [Activity(Label = "PriviMex", Theme = "@style/MainTheme", MainLauncher = true, LaunchMode = LaunchMode.SingleTop)]
    public class MainActivity : FormsAppCompatActivity
    {
        // Material design heights in dp, used by the pages that lay out around the bars.
        private const double StatusBarHeightDp = 24;
        private const double ActionBarHeightDp = 56;
        private const double TabBarHeightDp = 56;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            CrossCurrentActivity.Current.Init(this, savedInstanceState);
            Forms.Init(this, savedInstanceState);

            var metrics = Resources.DisplayMetrics;
            App.DisplayScreenWidth = metrics.WidthPixels / metrics.Density;
            App.DisplayScreenHeight = metrics.HeightPixels / metrics.Density;
            App.StatusBarHeight = StatusBarHeightDp;
            App.ActionBarHeight = ActionBarHeightDp;
            App.TabBarHeight = TabBarHeightDp;

            DependencyService.Register<IRemoteConfig, RemoteConfigImplementation>();
            DependencyService.Register<IAnalyticsEvent, AnalyticsEventImplementation>();
            DependencyService.Register<IAudio, AudioService>();
            DependencyService.Register<Avatar.IAvatarService, AvatarService>();
            DependencyService.Register<IBottomSheet, BottomSheetImplementation>();
            DependencyService.Register<IDeviceInfo, DeviceInfo>();
            DependencyService.Register<IDravofenImageStorage, DravofenImageStorage>();
            DependencyService.Register<IInvokeBrowser, SInvokeBrowserImplementation>();
            DependencyService.Register<IInvokeMarket, InvokeMarketImplementation>();
            DependencyService.Register<IMailComposer, MailComposerImplementation>();
            DependencyService.Register<Media.IMultimedia, MultimediaImplementation>();
            DependencyService.Register<ISettingsService, Dependencies.SettingsService>();
            DependencyService.Register<IVideoWidgetView, VideoWidgetViewImplementation>();

            LoadApplication(new App());

            // A tapped notification (a lesson reminder, a push) opens the app on its page.
            new DravofenNotificationHandler().OnOpened(Intent);
        }

        /// <summary>
        /// Back in front: the reminder switch follows whether the device lets the app notify, and
        /// a demo learner's position is published again once its interval has passed.
        /// </summary>
        protected override async void OnResume()
        {
            base.OnResume();
            await new DravofenNotificationHandler().UpdateReminderSwitch();
            await ViewModels.WizardDemoViewModel.TrackPositionAgain(new SettingsService.LocalSettingsService());
        }

        /// <summary>
        /// A notification tapped while the app is in front reaches the running app.
        /// </summary>
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            new DravofenNotificationHandler().OnOpened(intent);
        }

        /// <summary>
        /// Coming back from the location settings (request code 0) asks the search page to look
        /// for the position again.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            MultimediaImplementation.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == 0)
                MessagingCenter.Send(this, "GeolocationNeedsUpdate");
        }
    }
}
