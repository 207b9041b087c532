// Stand-in for the Android host (Mono.Android): there is no JVM and no Java SDK on this machine.
// Every call that would reach the Java side throws this one exception.
using System;

namespace Android.Runtime
{
	public sealed class JavaNotPresentException : Exception
	{
		public JavaNotPresentException (string what)
			: base ("The Java SDK is not present on this host (there is no JVM); cannot reach " + what + ".")
		{
		}
	}
}
