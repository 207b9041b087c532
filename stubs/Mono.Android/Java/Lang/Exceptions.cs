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

namespace Java.Lang
{
	public class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException (string message) : base (message) { }
	}
}
