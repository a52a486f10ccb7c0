using System;
using Plugin.DeviceInfo;
using PriviMex.Data;
using PriviMex.Dependencies;
using PriviMex.Model.Entities.Candidate;
using PriviMex.Model.Managers;
using PriviMex.Notifications.DravofenNotification;
using PriviMex.Pages;
using PriviMex.Services;
using PriviMex.Services.Interface;
using PriviMex.Services.MobileMgr;
using PriviMex.SettingsService;
using PriviMex.Util;
using PriviMex.ViewModels;
using Xamarin.Forms;

namespace PriviMex
{
    /// <summary>
    /// The application: the state every page and view model reads (database, web services,
    /// candidate, remote config, screen metrics), created at start-up; the first page asks for
    /// the web-services endpoint.
    /// </summary>
    public class App : Application
    {
        private static readonly SWebAddress WebAddress = new SWebAddress();

        public static SDatabase Database { get; private set; }
        public static IMobileMgrService MobileMgrManager { get; private set; }
        public static IRemoteConfig RemoteConfig { get; private set; }
        public static ICandidate Candidate { get; set; }
        public static BookInfo BookInfo { get; set; }
        public static Lazy<AulaHttpController> AulaHttpController { get; private set; }
        public static CrossCloudServicesManager CloudServicesManager { get; set; }
        public static string SelectedBBBServer { get; set; }
        public static SNotificationManager NotificationManager { get; private set; }

        /// <summary>
        /// Screen metrics in device-independent units, set by the platform before the app is
        /// created.
        /// </summary>
        public static double DisplayScreenWidth { get; set; }
        public static double DisplayScreenHeight { get; set; }
        public static double StatusBarHeight { get; set; }
        public static double ActionBarHeight { get; set; }
        public static double TabBarHeight { get; set; }

        public App()
        {
            Database = new SDatabase();
            MobileMgrManager = new MobileMgrService(Database, WebAddress.GetIndirizzoWebServices());
            BookInfo = new BookInfo(Database);

            new SAppId(new LocalSettingsService(), CrossDeviceInfo.Current).NewAppId();

            RemoteConfig = DependencyService.Get<IRemoteConfig>();
            RemoteConfig.Init(new LocalSettingsService());

            NotificationManager = new SNotificationManager();
            AulaHttpController = new Lazy<AulaHttpController>(() => new AulaHttpController());
            SelectedBBBServer = Config.BaseMilanoStreamingServiceUrl;

            MainPage = new MobileMgrPage();
        }

        /// <summary>
        /// Points the web-services client at the chosen endpoint.
        /// </summary>
        public static void SetIndirizzoWebServices(ETipoMobileMgr indirizzoWebServices)
        {
            WebAddress.SetIndirizzoWebServices(indirizzoWebServices);
            ((MobileMgrService)MobileMgrManager).ChangeAddressWS(indirizzoWebServices);
        }
    }
}
