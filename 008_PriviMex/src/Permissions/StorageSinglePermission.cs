/*
 * Builds a page that asks for media access, showing an image, a title, a description and a button
 * that runs the view model's request command for the chosen permission.
 */
using System;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using PriviMex.Util;
using PriviMex.Services;
using PriviMex.ViewModels;
using Plugin.Permissions;

namespace PriviMex.Permissions
{
    public class StorageSinglePermission : SinglePermission
    {
        public StorageSinglePermission(INavigation navigation)
        {
            ToolbarItems.Add(new BackToolbarItem(navigation));
            Title = "Richiesta permesso";
            // Android asks for Storage and other platforms for Photos, and this one value feeds
            // both the button and IsGranted.
            requestedPermission = Device.RuntimePlatform == "Android" ? Plugin.Permissions.Abstractions.Permission.Storage : Plugin.Permissions.Abstractions.Permission.Photos;
            permissionImage.Source = MediaService.ResolveOSImagePath("ic_contents_permission.png");
            title.Text = "Contenuti multimediali";
            description.Text = "Leggere il codice QR della lezione\r\nPersonalizzare il tuo avatar.";
            // Passing the permission as the command parameter makes the button request exactly
            // what IsGranted later checks.
            TurnOnPermission.CommandParameter = requestedPermission;
            TurnOnPermission.Command = ViewModel.RequestPermissionCommand;
            StackLayout layout = new StackLayout
            {
                Spacing = 30,
                Padding = 30,
                Children =
                {
                    permissionImage,
                    title,
                    description,
                    TurnOnPermission
                }
            };
            Content = layout;
        }

        /// <summary>
        /// Reports the current status through the plugin without prompting the user.
        /// </summary>
        public override async Task<PermissionStatus> IsGranted()
        {
            return await CrossPermissions.Current
               .CheckPermissionStatusAsync(requestedPermission);
        }
    }
}
