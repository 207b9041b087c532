// Stand-in for the Android host (Mono.Android): javax.crypto's BadPaddingException and
// IllegalBlockSizeException, bound as .NET exceptions.

namespace Javax.Crypto
{
	public class BadPaddingException : Java.Security.GeneralSecurityException
	{
	}

	public class IllegalBlockSizeException : Java.Security.GeneralSecurityException
	{
	}
}
