// Stand-in for Plugin.Permissions: the phone's permissions, each Unknown until it is asked for;
// the user taps Allow on every request, which prints one line on standard output.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Contacts,
        Location,
        Phone,
        Storage
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Granted
    }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();
    }

    public class PermissionsImplementation
    {
        private readonly Dictionary<Permission, PermissionStatus> Statuses = new Dictionary<Permission, PermissionStatus>();

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission Permission)
        {
            return Task.FromResult(Statuses.TryGetValue(Permission, out PermissionStatus Status) ? Status : PermissionStatus.Unknown);
        }

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] Permissions)
        {
            foreach (Permission Permission in Permissions)
            {
                Console.WriteLine($"RequestPermission {Permission}: Granted");
                Statuses[Permission] = PermissionStatus.Granted;
            }
            // Returns every permission recorded so far, including those from earlier requests,
            // where the plugin's result holds only the ones requested.
            return Task.FromResult(new Dictionary<Permission, PermissionStatus>(Statuses));
        }
    }
}
