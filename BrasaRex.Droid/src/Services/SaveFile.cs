using System.IO;
using System.Threading.Tasks;
using Plugin.CurrentActivity;
using BrasaRex.Services;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.SaveFile))]
namespace BrasaRex.Droid.Services
{
    /// <summary>
    /// Saves a document in the app's external Downloads folder (the one FileService.WriteLog uses)
    /// and answers its path. A file of the same name is replaced.
    /// </summary>
    public class SaveFile : ISaveFile
    {
        public Task<string> SaveFiles(string filename, byte[] bytes)
        {
            var downloads = CrossCurrentActivity.Current.Activity.GetExternalFilesDir(Android.OS.Environment.DirectoryDownloads);
            string path = Path.Combine(downloads.AbsolutePath, filename);
            File.WriteAllBytes(path, bytes);
            return Task.FromResult(path);
        }
    }
}
