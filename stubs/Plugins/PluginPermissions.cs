// Stand-in for Plugin.Permissions (old API): the device's permission state. What the device has is granted;
// permissions named in $PRIVIMEX_DENIED_PERMISSIONS (e.g. "Location,Storage") are denied until the user answers, and a request for them
// shows the system question on the text screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Unknown, Calendar, Camera, Contacts, Location, Microphone, Phone, Photos, Reminders, Sensors, Sms, Storage, Speech, LocationAlways, LocationWhenInUse, MediaLibrary }

    public enum PermissionStatus { Denied, Disabled, Granted, Restricted, Unknown }

    public interface IPermissions
    {
        Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
        bool OpenAppSettings();
    }
}

namespace Plugin.Permissions
{
    /// <summary>The permissions of the running app.</summary>
    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new PermissionsImplementation();

        public static bool IsSupported => true;
    }

    class PermissionsImplementation : IPermissions
    {
        readonly Dictionary<Permission, PermissionStatus> state = new Dictionary<Permission, PermissionStatus>();
        readonly HashSet<Permission> asked = new HashSet<Permission>();

        /// <summary>A permission the user has not answered yet is denied when the device's setting names it.</summary>
        static bool DeniedByDevice(Permission permission)
        {
            return (Environment.GetEnvironmentVariable("PRIVIMEX_DENIED_PERMISSIONS") ?? string.Empty).Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Any(name => Enum.TryParse(name, true, out Permission denied) && denied == permission);
        }

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            // Unlike the real plugin, which asks Android, this returns the answer given in this
            // process, else Denied for a permission named in $PRIVIMEX_DENIED_PERMISSIONS, else
            // Granted.
            return Task.FromResult(state.TryGetValue(permission, out var status) ? status : DeniedByDevice(permission) ? PermissionStatus.Denied : PermissionStatus.Granted);
        }

        /// <summary>Android shows a rationale after the user has refused once.</summary>
        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission)
        {
            // Answers are kept only in memory, so after a restart this is false again.
            return Task.FromResult(asked.Contains(permission) && state.TryGetValue(permission, out var status) && status == PermissionStatus.Denied);
        }

        public async Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var results = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions.Distinct())
            {
                var status = await CheckPermissionStatusAsync(permission);
                var page = TextScreen.CurrentPage;
                // With no current page, nothing is asked and the status is returned unchanged and
                // not stored.
                if (status != PermissionStatus.Granted && page != null)
                {
                    var question = new AlertArguments("Permesso", "Consentire a PriviMex l'accesso a: " + permission + "?", "Consenti", "Rifiuta");
                    MessagingCenter.Send(page, Page.AlertSignalName, question);
                    status = await question.Result.Task ? PermissionStatus.Granted : PermissionStatus.Denied;
                    asked.Add(permission);
                    state[permission] = status;
                }
                results[permission] = status;
            }
            return results;
        }

        public bool OpenAppSettings()
        {
            TextScreen.Notice("opened the app's settings");
            return true;
        }
    }
}
