// Stand-in for the Android host (Mono.Android): android.util's AndroidException and
// AndroidRuntimeException, bound as .NET exceptions.

namespace Android.Util
{
	public class AndroidException : Java.Lang.Exception
	{
		public AndroidException () { }
		public AndroidException (string message) : base (message) { }
	}

	public class AndroidRuntimeException : Java.Lang.RuntimeException
	{
		public AndroidRuntimeException (string message) : base (message) { }
	}
}
