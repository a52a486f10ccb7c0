using Plugin.Permissions.Abstractions;

namespace PriviMex.Views.Permissions
{
    /// <summary>
    /// One permission of a screen that asks for several, with whether the user has granted it.
    /// </summary>
    public class PermissionInfo
    {
        public Permission requestedPermissions;

        public bool IsGranted { get; set; }
    }
}
