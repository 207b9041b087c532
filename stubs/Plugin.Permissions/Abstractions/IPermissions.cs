// Stand-in for Plugin.Permissions.Abstractions.IPermissions (Plugin.Permissions): the calls BrasaRex makes.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.Permissions.Abstractions
{
    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);

        Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new();

        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);

        Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new();

        Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);

        bool OpenAppSettings();
    }
}
