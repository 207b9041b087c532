// Stand-in for the Android host (Mono.Android): java.io.File, a path on this machine's file system.
namespace Java.IO
{
	public partial class File : Java.Lang.Object
	{
		readonly string path;

		public File (string pathname)
		{
			path = pathname;
		}

		public File (File parent, string child)
		{
			path = System.IO.Path.Combine (parent.path, child);
		}

		public string Path => path;

		public string AbsolutePath => System.IO.Path.GetFullPath (path);
	}
}
