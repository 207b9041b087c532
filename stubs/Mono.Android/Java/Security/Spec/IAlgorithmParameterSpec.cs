// Stand-in for the Android host (Mono.Android): java.security.spec.AlgorithmParameterSpec.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Android.Runtime;

namespace Java.Security.Spec
{
	public interface IAlgorithmParameterSpec : IJavaObject
	{
	}
}
