/*
 * Supplies the text for the server maintenance page, read once from remote configuration when the
 * view model is built.
 */
using System;
using PriviMex.SettingsService;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    public class ServerMaintenanceViewModel : BaseViewModel
    {
        private string _serverMaintenanceMessageText = String.Empty;

        public const string ServerMaintenanceMessageTextPropertyName = "ServerMaintenanceMessageText";

        public ServerMaintenanceViewModel(INavigation navigation)
        {
            Navigation = navigation;
            ServerMaintenanceMessageText = App.RemoteConfig.GetServerMaintenanceMessage();
        }

        public string ServerMaintenanceMessageText
        {
            get => _serverMaintenanceMessageText;
            // Assignment goes through the base class's SetProperty, using the property's name
            // constant.
            set => SetProperty(ref _serverMaintenanceMessageText, value, ServerMaintenanceMessageTextPropertyName);
        }
    }
}
