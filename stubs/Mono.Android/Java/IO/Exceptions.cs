// Stand-in for the Android host (Mono.Android): java.io's IOException and FileNotFoundException,
// bound as .NET exceptions; the host throws them where Android would.

namespace Java.IO
{
	public class IOException : Java.Lang.Exception
	{
		public IOException () { }
		public IOException (string message) : base (message) { }
	}

	public class FileNotFoundException : IOException
	{
		public FileNotFoundException (string message) : base (message) { }
	}
}
