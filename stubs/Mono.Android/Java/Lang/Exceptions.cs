// Stand-in for the Android host (Mono.Android): the Java exception classes that the app catches or
// that this host throws where Android would, bound as .NET exceptions.
namespace Java.Lang
{
	public class RuntimeException : Exception
	{
		public RuntimeException () { }
		public RuntimeException (string message) : base (message) { }
	}

	public class Error : Throwable
	{
		public Error () { }
		public Error (string message) : base (message) { }
	}

	public class OutOfMemoryError : Error
	{
	}

	public class AssertionError : Error
	{
	}
}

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

namespace Java.Security
{
	public class GeneralSecurityException : Java.Lang.Exception
	{
		public GeneralSecurityException () { }
		public GeneralSecurityException (string message) : base (message) { }
	}

	public class NoSuchAlgorithmException : GeneralSecurityException
	{
		public NoSuchAlgorithmException (string message) : base (message) { }
	}
}

namespace Javax.Crypto
{
	public class BadPaddingException : Java.Security.GeneralSecurityException
	{
	}

	public class IllegalBlockSizeException : Java.Security.GeneralSecurityException
	{
	}
}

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

namespace Java.Lang
{
	public class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException (string message) : base (message) { }
	}
}
