// Stand-in for the Android host (Mono.Android): android.os's Build, Environment, StatFs and the
// generic AsyncTask. The host describes itself as what it is: a generic, unsigned (test-keys) build
// at API level 29 (Android 10); its external storage is the sdcard folder under the app's data folder.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Android.OS
{
	public enum BuildVersionCodes
	{
		JellyBean = 16,
		JellyBeanMr1 = 17,
		Lollipop = 21,
		LollipopMr1 = 22,
		M = 23,
		O = 26,
		P = 28,
		Q = 29,
	}

	public static class Build
	{
		public const string Unknown = "unknown";

		public static string Brand => "generic";
		public static string Model => "headless";
		public static string Serial => Unknown;
		public static string Tags => "test-keys";

		public static class VERSION
		{
			public static string Release => "10";
			public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
		}
	}

	public static class Environment
	{
		public const string MediaMounted = "mounted";

		public static string DirectoryPictures => "Pictures";
		public static string DirectoryDownloads => "Download";

		public static string ExternalStorageState => MediaMounted;

		public static Java.IO.File ExternalStorageDirectory => new Java.IO.File (Android.Content.Context.DataDirectory ("sdcard"));

		public static Java.IO.File GetExternalStoragePublicDirectory (string type) => new Java.IO.File (Path.Combine (ExternalStorageDirectory.Path, type));
	}

	/// <summary>The space of the file system that holds a path, in blocks of one kilobyte.</summary>
	public class StatFs : Java.Lang.Object
	{
		readonly DriveInfo drive;

		public StatFs (string path)
		{
			string full = Path.GetFullPath (path);
			foreach (var d in DriveInfo.GetDrives ())
				if (d.IsReady && full.StartsWith (d.RootDirectory.FullName, StringComparison.Ordinal) && (drive == null || d.RootDirectory.FullName.Length > drive.RootDirectory.FullName.Length))
					drive = d;
			if (drive == null)
				throw new Java.Lang.IllegalArgumentException ("Invalid path: " + path);
		}

		public int BlockSize => 1024;
		public int BlockCount => (int) Math.Min (int.MaxValue, drive.TotalSize / BlockSize);
		public int AvailableBlocks => (int) Math.Min (int.MaxValue, drive.AvailableFreeSpace / BlockSize);
	}

	/// <summary>Runs the work on a background thread, then its result on the main thread.</summary>
	public abstract class AsyncTask<TParams, TProgress, TResult> : AsyncTask
	{
		protected abstract TResult RunInBackground (params TParams [] @params);

		protected virtual void OnPostExecute (TResult result) { }

		public AsyncTask<TParams, TProgress, TResult> Execute (params TParams [] @params)
		{
			var main = new Handler (Looper.MainLooper ?? throw new InvalidOperationException ("The main Looper is not prepared."));
			Task.Run (() => {
				var result = RunInBackground (@params);
				main.Post (() => OnPostExecute (result));
			});
			return this;
		}
	}
}
