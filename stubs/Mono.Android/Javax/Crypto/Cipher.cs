// Stand-in for the Android host (Mono.Android): javax.crypto's Cipher and KeyGenerator over Android
// Keystore keys, which this host does not have: getting one throws JavaNotPresentException.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Android.Runtime;

namespace Javax.Crypto
{
	public enum CipherMode
	{
		EncryptMode = 1,
		DecryptMode = 2,
	}

	public class InvalidKeyException : Java.Security.GeneralSecurityException
	{
	}

	public class Cipher : Java.Lang.Object
	{
		Cipher () { }

		public static Cipher GetInstance (string transformation) => throw new JavaNotPresentException ("javax.crypto.Cipher " + transformation + " (no Android Keystore key on this host)");

		public void Init (CipherMode opmode, Java.Security.IKey key) { }
		public byte [] DoFinal (byte [] input) => null;
	}

	public class KeyGenerator : Java.Lang.Object
	{
		KeyGenerator () { }

		public static KeyGenerator GetInstance (string algorithm, string provider) => throw new JavaNotPresentException ("javax.crypto.KeyGenerator " + algorithm + " of " + provider + " (no Android Keystore on this host)");

		public void Init (Java.Security.Spec.IAlgorithmParameterSpec @params) { }
		public Java.Lang.Object GenerateKey () => null;
	}
}
