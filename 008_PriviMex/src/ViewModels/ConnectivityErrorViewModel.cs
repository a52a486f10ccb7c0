using PriviMex.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// Shown when the device has no internet: Retry starts the app again once the connection is
    /// back.
    /// </summary>
    public class ConnectivityErrorViewModel : BaseViewModel
    {
        private const string ConnectivityErrorTitle = "Connessione assente";
        private const string StillOfflineText = "Connessione a internet ancora assente.";

        public ConnectivityErrorViewModel(INavigation navigation)
        {
            Navigation = navigation;
            Title = ConnectivityErrorTitle;
        }

        public void Retry()
        {
            if (IsBusy)
                return;

            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                DisplayErrorAlert(StillOfflineText);
                return;
            }

            Application.Current.MainPage = new StartPage();
        }
    }
}
