// Stand-in for the Android host (Mono.Android): java.security.cert.Certificate.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Android.Runtime;

namespace Java.Security.Cert
{
	public abstract class Certificate : Java.Lang.Object
	{
		public abstract IPublicKey PublicKey { get; }
	}
}
