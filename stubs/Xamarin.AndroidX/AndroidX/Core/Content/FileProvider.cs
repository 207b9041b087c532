// Stand-in for Xamarin.AndroidX.Core (androidx.core.content.FileProvider): GetUriForFile gives a file of the app a
// content: URI under the provider's authority (the file's path after it), which another app (the host's camera)
// opens through the ContentResolver. The manifest's provider and its paths (Resources/xml) are not read here.
namespace AndroidX.Core.Content
{
	public class FileProvider : Java.Lang.Object
	{
		public static Android.Net.Uri GetUriForFile (Android.Content.Context context, string authority, Java.IO.File file)
		{
			var uri = Android.Net.Uri.Parse ("content://" + authority + new System.Uri (file.AbsolutePath).AbsolutePath);
			Android.Content.ContentResolver.ProviderFiles [uri.ToString ()] = file.AbsolutePath;
			return uri;
		}
	}
}
