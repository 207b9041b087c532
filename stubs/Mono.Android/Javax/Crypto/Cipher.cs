// Stand-in for the Android host (Mono.Android): javax.crypto's Cipher and KeyGenerator over the phone's
// AndroidKeyStore, which this host keeps in software (see java.security's KeyStore): AES keys made there,
// and AES/CBC/PKCS7Padding with them on the BCL's crypto.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Android.Runtime;
using Android.Security.Keystore;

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
		Java.Security.SecretKey key;

		Cipher () { }

		public static Cipher GetInstance (string transformation) => transformation == "AES/CBC/PKCS7Padding" ? new Cipher ()
			: throw new Java.Security.NoSuchAlgorithmException ("Cannot find any provider supporting " + transformation);

		/// <summary>An AndroidKeyStore key makes its own IV and keeps its key to itself: a key of the keystore encrypts; decrypting
		/// needs the IV, which this form of Init does not give.</summary>
		public void Init (CipherMode opmode, Java.Security.IKey key)
		{
			if (opmode != CipherMode.EncryptMode || !(key is Java.Security.SecretKey secret))
				throw new InvalidKeyException ();
			this.key = secret;
		}

		/// <summary>The input encrypted with AES-CBC and PKCS#7 padding under a new random IV.</summary>
		public byte [] DoFinal (byte [] input)
		{
			using (var aes = Aes.Create ()) {
				aes.Key = key.Bytes;
				aes.GenerateIV ();
				using (var encryptor = aes.CreateEncryptor ())
					return encryptor.TransformFinalBlock (input, 0, input.Length);
			}
		}
	}

	public class KeyGenerator : Java.Lang.Object
	{
		KeyGenParameterSpec spec;

		KeyGenerator () { }

		public static KeyGenerator GetInstance (string algorithm, string provider) => algorithm == KeyProperties.KeyAlgorithmAes && provider == "AndroidKeyStore" ? new KeyGenerator ()
			: throw new Java.Security.NoSuchAlgorithmException (algorithm + " KeyGenerator not available from " + provider);

		public void Init (Java.Security.Spec.IAlgorithmParameterSpec @params) => spec = (KeyGenParameterSpec) @params;

		/// <summary>A new AES key of the spec's size, kept in the keystore under the spec's alias (replacing any there).</summary>
		public Java.Security.IKey GenerateKey ()
		{
			var bytes = new byte [(spec.KeySize > 0 ? spec.KeySize : 128) / 8];
			using (var random = RandomNumberGenerator.Create ())
				random.GetBytes (bytes);
			Java.Security.KeyStore.Write (spec.KeystoreAlias, "AES", Convert.ToBase64String (bytes));
			return new Java.Security.SecretKey (bytes);
		}
	}
}
