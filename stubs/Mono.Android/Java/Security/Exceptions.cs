// Stand-in for the Android host (Mono.Android): java.security's GeneralSecurityException and
// NoSuchAlgorithmException, bound as .NET exceptions.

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
