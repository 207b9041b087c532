// Stand-in for the Android host (Mono.Android): android.security.keystore. Keys of the Android Keystore
// live in a device's secure hardware, which this host does not have: a key spec cannot be made here.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Android.Runtime;

namespace Android.Security.Keystore
{
	[Flags]
	public enum KeyStorePurpose
	{
		Encrypt = 1,
		Decrypt = 2,
		Sign = 4,
		Verify = 8,
	}

	public static class KeyProperties
	{
		public const string KeyAlgorithmAes = "AES";
	}

	public class KeyPermanentlyInvalidatedException : Javax.Crypto.InvalidKeyException
	{
	}

	public sealed class KeyGenParameterSpec : Java.Lang.Object, Java.Security.Spec.IAlgorithmParameterSpec
	{
		KeyGenParameterSpec () { }

		/// <summary>The spec of a key in the device's secure hardware, which this host does not have.</summary>
		public sealed class Builder : Java.Lang.Object
		{
			public Builder (string keystoreAlias, KeyStorePurpose purposes) => throw new JavaNotPresentException ("android.security.keystore.KeyGenParameterSpec (no Android Keystore on this host)");

			public Builder SetBlockModes (params string [] blockModes) => this;
			public Builder SetEncryptionPaddings (params string [] paddings) => this;
			public Builder SetSignaturePaddings (params string [] paddings) => this;
			public Builder SetDigests (params string [] digests) => this;
			public Builder SetKeySize (int keySize) => this;
			public Builder SetCertificateSubject (Javax.Security.Auth.X500.X500Principal subject) => this;
			public Builder SetUserAuthenticationRequired (bool required) => this;
			public Builder SetUserAuthenticationValidityDurationSeconds (int seconds) => this;
			public Builder SetInvalidatedByBiometricEnrollment (bool invalidateKey) => this;
			public KeyGenParameterSpec Build () => new KeyGenParameterSpec ();
		}
	}
}
