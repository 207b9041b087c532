// Stand-in for Plugin.Permissions' BasePermission (Plugin.Permissions.Abstractions): one permission group
// asked for through the generic calls (CameraPermission, StoragePermission).
namespace Plugin.Permissions.Abstractions
{
    public class BasePermission
    {
        public BasePermission(Permission permission)
        {
            Permission = permission;
        }

        public Permission Permission { get; }
    }
}
