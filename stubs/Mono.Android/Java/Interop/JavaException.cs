// Stand-in for the Android host (Mono.Android): Java.Interop's JavaException.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Java.Interop
{
	public class JavaException : Exception
	{
		public JavaException (string message)
			: base (message)
		{
		}
	}
}
