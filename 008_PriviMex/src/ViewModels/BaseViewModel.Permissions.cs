using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace PriviMex.ViewModels
{
    /// <summary>
    /// The runtime permissions the permission screens ask for.
    /// </summary>
    public partial class BaseViewModel
    {
        /// <summary>
        /// The permission's status; one not yet granted is asked of the user first (the system
        /// question), and the answer is returned.
        /// </summary>
        protected async Task<PermissionStatus> CheckPermission(Permission permission)
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
            if (status != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(permission);
                if (results.ContainsKey(permission))
                {
                    status = results[permission];
                }
            }
            return status;
        }
    }
}
