// Stand-in for the Android host (Mono.Android): the java.io.File members the app calls, on this
// machine's file system.
using System.IO;
using System.Linq;

namespace Java.IO
{
	public partial class File
	{
		public string Name => System.IO.Path.GetFileName (Path.TrimEnd ('/'));

		public bool Exists () => System.IO.File.Exists (Path) || Directory.Exists (Path);

		public bool Mkdirs ()
		{
			if (Exists ())
				return false;
			Directory.CreateDirectory (Path);
			return true;
		}

		public long Length () => System.IO.File.Exists (Path) ? new FileInfo (Path).Length : 0;

		public File [] ListFiles () => Directory.Exists (Path) ? Directory.EnumerateFileSystemEntries (Path).Select (p => new File (p)).ToArray () : null;

		/// <summary>False: a netstandard program cannot set a file's permission bits, so the host leaves them as they are.</summary>
		public bool SetReadable (bool readable, bool ownerOnly) => false;

		public Java.Net.URI ToURI () => new Java.Net.URI (new System.Uri (AbsolutePath).AbsoluteUri);

		public override string ToString () => Path;
	}
}
