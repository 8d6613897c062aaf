/*
 * Wraps the permissions plugin: a blocking check that is true only for Granted, and a request that
 * is started without waiting for the user's answer.
 */
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace QualaRex.Helpers
{
    public class Permission
    {
        public bool HasPermission(Plugin.Permissions.Abstractions.Permission RequestedPermission)
        {
            return CrossPermissions.Current.CheckPermissionStatusAsync(RequestedPermission).Result == PermissionStatus.Granted;
        }

        public void RequestPermission(Plugin.Permissions.Abstractions.Permission RequestedPermission)
        {
            CrossPermissions.Current.RequestPermissionsAsync(RequestedPermission);
        }
    }
}
