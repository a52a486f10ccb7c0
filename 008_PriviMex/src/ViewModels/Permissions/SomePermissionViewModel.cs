/*
 * View model for a modal page that lists several permissions. Its continue command rechecks each
 * entry and stores whether it is granted. If any permission is missing, it offers to open the app
 * settings. The modal is then closed, whatever the user chooses.
 */
using System;
using System.Collections.Generic;
using PriviMex.Permissions;
using System.Windows.Input;
using Xamarin.Forms;
using System.Threading.Tasks;
using PriviMex.Views.Permissions;
using Xamarin.Essentials;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms.Xaml;
using PriviMex.Util;


namespace PriviMex.ViewModels.Permissions
{
    public class SomePermissionViewModel : BaseViewModel, IOpenSettings
    {
        /// <summary>
        /// Property name string kept as a constant for change notifications on PermissionSelected.
        /// </summary>
        public const string PermissionSelectedpropertyName = "PermissionSelected";
        #region Properties
        public ICommand ContinueCommand { get; set; }
        /// <summary>
        /// The list is supplied by the constructor and can only be replaced from inside the class.
        /// </summary>
        public List<PermissionInfo> PermissionsList { get; private set; }
        #endregion

        public SomePermissionViewModel(List<PermissionInfo> permissionsList, INavigation navigation)
        {
            this.PermissionsList = permissionsList;
            this.Navigation = navigation;
            this.ContinueCommand = new Command(async () =>
            {
                // Starts true and latches false at the first entry that is not granted, while
                // later entries are still checked so that every IsGranted is refreshed. For
                // example, granted, denied, granted gives true, then false, then stays false.
                bool allPermissionGranted = true;
                foreach (var permission in this.PermissionsList)
                {
                    if (permission != null)
                    {
                        permission.IsGranted = await CheckPermission(permission.requestedPermissions) == PermissionStatus.Granted;
                    }
                    // Once the flag is false, later results no longer change it.
                    if (allPermissionGranted)
                    {
                        allPermissionGranted = permission.IsGranted;
                    }
                }
                if (!allPermissionGranted)
                {
                    await RequestOpenAppSetting();
                }

                // Runs after the optional settings prompt, so the modal closes even if the user
                // opened settings.
                await this.Navigation.PopModalAsync();
                return;
            });
        }

        public async Task RequestOpenAppSetting()
        {
            // Settings open only when the user picks "Apri"; "Annulla" just returns.
            if (await Application.Current.MainPage.DisplayAlert("Attenzione", "Permessi mancanti per accedere alla funzionalità.\r\nAprire l'app impostazioni per concedere i permessi mancanti?", "Apri", "Annulla"))
            {
                AppInfo.ShowSettingsUI();
            }
        }
    }
}
