// Stand-in for the Android host (Mono.Android): java.security's PublicKey and PrivateKey.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Java.Security
{
	public partial interface IKey : IJavaObject, Java.Interop.IJavaPeerable
	{
	}

	public partial interface IPublicKey : IKey
	{
	}

	public partial interface IPrivateKey : IKey
	{
	}
}
