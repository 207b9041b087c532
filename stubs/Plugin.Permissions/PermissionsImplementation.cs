// Stand-in for Plugin.Permissions' Android implementation (PermissionsImplementation). It answers as a
// device does: a permission is granted only once the user has granted it. There is no permission dialog
// here; the user's grants are kept in the file "granted-permissions" under the app's files folder
// (Application.Context.FilesDir), one permission name a line (Camera, Location, Storage), which the
// launcher writes; grant results that the activity hands on (OnRequestPermissionsResult) are recorded there
// too. Photos needs no grant on Android.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public class PermissionsImplementation : IPermissions
    {
        static readonly Lazy<PermissionsImplementation> current = new Lazy<PermissionsImplementation>(() => new PermissionsImplementation());

        public static PermissionsImplementation Current => current.Value;

        readonly object gate = new object();
        readonly HashSet<Permission> asked = new HashSet<Permission>();

        static string StorePath => Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, "granted-permissions");

        HashSet<string> ReadGranted()
        {
            lock (gate)
            {
                if (!File.Exists(StorePath))
                    return new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                return new HashSet<string>(File.ReadAllLines(StorePath).Select(l => l.Trim()).Where(l => l.Length > 0), StringComparer.OrdinalIgnoreCase);
            }
        }

        PermissionStatus Status(Permission permission)
        {
            if (permission == Permission.Photos)
                return PermissionStatus.Granted;
            return ReadGranted().Contains(permission.ToString()) ? PermissionStatus.Granted : PermissionStatus.Denied;
        }

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
            => Task.FromResult(Status(permission));

        public Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new()
            => CheckPermissionStatusAsync(new T().Permission);

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var results = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions)
            {
                lock (gate)
                    asked.Add(permission);
                results[permission] = Status(permission);
            }
            return Task.FromResult(results);
        }

        public async Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new()
        {
            var permission = new T().Permission;
            var results = await RequestPermissionsAsync(permission);
            return results[permission];
        }

        /// <summary>True once the app has asked for the permission and the user has not granted it.</summary>
        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission)
        {
            bool wasAsked;
            lock (gate)
                wasAsked = asked.Contains(permission);
            return Task.FromResult(wasAsked && Status(permission) != PermissionStatus.Granted);
        }

        /// <summary>There is no system settings screen on this host: nothing is opened.</summary>
        public bool OpenAppSettings() => false;

        /// <summary>Records the user's answers to a permission request, as the activity receives them.</summary>
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            var granted = ReadGranted();
            for (int i = 0; i < permissions.Length && i < grantResults.Length; i++)
            {
                var group = GroupOf(permissions[i]);
                if (group == null)
                    continue;
                if (grantResults[i] == Android.Content.PM.Permission.Granted)
                    granted.Add(group.Value.ToString());
                else
                    granted.Remove(group.Value.ToString());
            }
            lock (gate)
                File.WriteAllLines(StorePath, granted.OrderBy(g => g));
        }

        static Permission? GroupOf(string androidPermission)
        {
            switch (androidPermission)
            {
                case "android.permission.CAMERA":
                    return Permission.Camera;
                case "android.permission.ACCESS_FINE_LOCATION":
                case "android.permission.ACCESS_COARSE_LOCATION":
                    return Permission.Location;
                case "android.permission.READ_EXTERNAL_STORAGE":
                case "android.permission.WRITE_EXTERNAL_STORAGE":
                    return Permission.Storage;
                default:
                    return null;
            }
        }
    }
}
