using Plugin.DeviceInfo;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// App info page: the title and the installed version of the app.
    /// </summary>
    public class AppInfoViewModel : BaseViewModel
    {
        private string _versionText;

        public AppInfoViewModel(INavigation navigation)
        {
            Navigation = navigation;
            Title = "Informazioni";
            VersionText = "Versione " + CrossDeviceInfo.Current.AppVersion;
        }

        public string VersionText
        {
            get => _versionText;
            set => SetProperty(ref _versionText, value, nameof(VersionText));
        }
    }
}
