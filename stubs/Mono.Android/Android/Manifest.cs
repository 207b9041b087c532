// Stand-in for the Android host (Mono.Android): android.Manifest's permission names.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android
{
	public sealed partial class Manifest
	{
		public static class Permission
		{
			public const string UseFingerprint = "android.permission.USE_FINGERPRINT";
		}
	}
}
