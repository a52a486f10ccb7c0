/*
 * View model for a modal page that asks for one permission. Its command checks the permission
 * passed as the command parameter. On iOS, a denied status leads to an offer to open the app
 * settings. The modal is then closed.
 */
using System;
using Plugin.Permissions.Abstractions;
using PriviMex.Permissions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PriviMex.ViewModels.Permissions
{
    public class SinglePermissionViewModel : BaseViewModel, IOpenSettings
    {
        public SinglePermissionViewModel(INavigation navigation)
        {
            this.Navigation = navigation;
        }
        
        public Command RequestPermissionCommand
        {
            get
            {
                // A new Command is built on every get. Its parameter is cast to Permission, so any
                // other type throws.
                return new Command<object>(async (param) =>
                {
                    PermissionStatus status = await CheckPermission((Permission)param);
                    // Only a Denied status on iOS prompts; every other case goes straight to
                    // closing the modal.
                    if (status == PermissionStatus.Denied && Device.RuntimePlatform == Device.iOS)
                    {
                        await RequestOpenAppSetting();
                    }

                    await Navigation.PopModalAsync();
                    return;
                });
            }
        }

        public async System.Threading.Tasks.Task RequestOpenAppSetting()
        {
            // DisplayAlert returns true when the user picks "Apri", and only then is the app's
            // settings page opened.
            if (await Application.Current.MainPage.DisplayAlert("Attenzione", "Permesso mancante per accedere alla funzionalità.\r\nAprire l'app impostazioni per concedere il permesso mancante?", "Apri", "Annulla"))
            {
                AppInfo.ShowSettingsUI();
            }
        }
    }
}
