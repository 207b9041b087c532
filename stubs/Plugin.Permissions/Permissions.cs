// Stand-in for Plugin.Permissions' generic permission classes (CameraPermission, StoragePermission).
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public class CameraPermission : BasePermission
    {
        public CameraPermission() : base(Permission.Camera) { }
    }

    public class StoragePermission : BasePermission
    {
        public StoragePermission() : base(Permission.Storage) { }
    }
}
