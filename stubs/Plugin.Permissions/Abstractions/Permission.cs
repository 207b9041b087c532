// Stand-in for Plugin.Permissions.Abstractions.Permission and PermissionStatus (Plugin.Permissions):
// the permission groups BrasaRex asks for and the answers a device gives.
namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Camera,
        Location,
        Photos,
        Storage,
    }

    public enum PermissionStatus
    {
        Denied,
        Granted,
    }
}
