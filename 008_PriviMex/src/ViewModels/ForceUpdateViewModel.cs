/*
 * Holds the text of the forced-update screen, read once from App.RemoteConfig in the constructor;
 * later remote-config changes show only if the property is set again.
 */
using System;
using Xamarin.Forms;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// Blocking screen of a forced update: shows the remote config's update message.
    /// </summary>
    public class ForceUpdateViewModel : BaseViewModel
    {
        /// <summary>
        /// Passed to SetProperty; it must match the property's name for the binding to refresh.
        /// </summary>
        public const string ForceUpdateMessageTextPropertyName = "ForceUpdateMessageText";

        private string _forceUpdateMessageText = String.Empty;

        public ForceUpdateViewModel(INavigation navigation)
        {
            Navigation = navigation;
            ForceUpdateMessageText = App.RemoteConfig.GetForceUpdateMessage();
        }

        public string ForceUpdateMessageText
        {
            get => _forceUpdateMessageText;
            set => SetProperty(ref _forceUpdateMessageText, value, ForceUpdateMessageTextPropertyName);
        }
    }
}
