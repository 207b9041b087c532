// Stand-in for Xamarin.Essentials' FileSystem: the app's own folders, the Android context's files and cache
// folders under the app's data folder.
namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string AppDataDirectory => Android.App.Application.Context.FilesDir.AbsolutePath;

        public static string CacheDirectory => Android.App.Application.Context.CacheDir.AbsolutePath;
    }
}
