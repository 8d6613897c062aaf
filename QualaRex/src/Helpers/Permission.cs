using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace QualaRex.Helpers
{
    public class Permission
    {
        public bool HasPermission(Plugin.Permissions.Abstractions.Permission RequestedPermission)
        {
            var PermissionStatus = CrossPermissions.Current.CheckPermissionStatusAsync(RequestedPermission).Result;
            return PermissionStatus == PermissionStatus.Granted;
        }

        public void RequestPermission(Plugin.Permissions.Abstractions.Permission RequestedPermission)
        {
            CrossPermissions.Current.RequestPermissionsAsync(RequestedPermission);
        }
    }
}
