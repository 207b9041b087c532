// Stand-in for the Android host (Mono.Android): android.content.Context and ContextWrapper.
// The app's own folders lie under the data folder: BRASAREX_DATA_DIR, else ~/.local/share/BrasaRex.
using System;
using System.IO;

namespace Android.Content
{
	public abstract partial class Context : Java.Lang.Object
	{
		protected Context ()
		{
		}

		protected Context (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}

		internal static string DataDirectory (string sub)
		{
			string root = Environment.GetEnvironmentVariable ("BRASAREX_DATA_DIR");
			if (string.IsNullOrEmpty (root))
				root = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.UserProfile), ".local", "share", "BrasaRex");
			string dir = Path.Combine (root, sub);
			Directory.CreateDirectory (dir);
			return dir;
		}

		public virtual Java.IO.File FilesDir => new Java.IO.File (DataDirectory ("files"));

		public virtual Java.IO.File CacheDir => new Java.IO.File (DataDirectory ("cache"));
	}

	public partial class ContextWrapper : Context
	{
		public ContextWrapper ()
		{
		}

		protected ContextWrapper (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Only stores the base; FilesDir and CacheDir still come from the data folder, not from
		/// the base as Android's ContextWrapper delegates.
		/// </summary>
		public ContextWrapper (Context @base)
		{
			BaseContext = @base;
		}

		public virtual Context BaseContext { get; private set; }
	}
}
