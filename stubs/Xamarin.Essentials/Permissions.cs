// Stand-in for Xamarin.Essentials' Permissions: answers as a device does. A permission is granted only
// once the user has granted it; there is no permission dialog here, so the user's grants are kept in the
// file "granted-permissions" under the app's files folder (one permission group a line: Camera, Location,
// Storage), which the launcher writes and Platform.OnRequestPermissionsResult updates. Plugin.Permissions'
// stand-in keeps the same file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Permissions
    {
        static readonly object gate = new object();

        static string StorePath => Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, "granted-permissions");

        static HashSet<string> ReadGranted()
        {
            if (!File.Exists(StorePath))
                return new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            return new HashSet<string>(File.ReadAllLines(StorePath).Select(l => l.Trim()).Where(l => l.Length > 0), StringComparer.OrdinalIgnoreCase);
        }

        internal static bool IsGranted(string group)
        {
            lock (gate)
                return ReadGranted().Contains(group);
        }

        internal static void Record(string group, bool granted)
        {
            lock (gate)
            {
                var set = ReadGranted();
                if (granted)
                    set.Add(group);
                else
                    set.Remove(group);
                File.WriteAllLines(StorePath, set.OrderBy(g => g));
            }
        }

        internal static string GroupOf(string androidPermission)
        {
            switch (androidPermission)
            {
                case "android.permission.CAMERA":
                    return "Camera";
                case "android.permission.ACCESS_FINE_LOCATION":
                case "android.permission.ACCESS_COARSE_LOCATION":
                    return "Location";
                case "android.permission.READ_EXTERNAL_STORAGE":
                case "android.permission.WRITE_EXTERNAL_STORAGE":
                    return "Storage";
                default:
                    return null;
            }
        }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
            => new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
            => new TPermission().RequestAsync();

        public abstract class BasePermission
        {
            public abstract Task<PermissionStatus> CheckStatusAsync();

            public abstract Task<PermissionStatus> RequestAsync();
        }

        /// <summary>A permission group that the user grants on the device.</summary>
        public abstract class BasePlatformPermission : BasePermission
        {
            internal abstract string Group { get; }

            public override Task<PermissionStatus> CheckStatusAsync()
                => Task.FromResult(IsGranted(Group) ? PermissionStatus.Granted : PermissionStatus.Denied);

            public override Task<PermissionStatus> RequestAsync() => CheckStatusAsync();
        }

        public class LocationWhenInUse : BasePlatformPermission
        {
            internal override string Group => "Location";
        }
    }

    public enum PermissionStatus
    {
        Denied,
        Granted,
    }
}
