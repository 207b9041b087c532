// Stand-in for the Android host (Mono.Android): javax.security.auth.x500.X500Principal, a certificate
// subject name.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Android.Runtime;

namespace Javax.Security.Auth.X500
{
	public sealed class X500Principal : Java.Lang.Object
	{
		public X500Principal (string name)
		{
			Name = name;
		}

		public string Name { get; }
	}
}
