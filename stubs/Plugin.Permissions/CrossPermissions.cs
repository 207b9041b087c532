// Stand-in for Plugin.Permissions' CrossPermissions: the process-wide permissions service.
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current => PermissionsImplementation.Current;
    }
}
