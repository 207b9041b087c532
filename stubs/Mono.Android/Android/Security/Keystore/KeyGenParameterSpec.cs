// Stand-in for the Android host (Mono.Android): android.security.keystore. A key spec names the alias and
// size of a key that java.security's KeyPairGenerator or javax.crypto's KeyGenerator makes in the phone's
// AndroidKeyStore (kept in software on this host); its other settings (modes, paddings, user authentication)
// are taken and not enforced there.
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
		KeyGenParameterSpec (string alias, int keySize)
		{
			KeystoreAlias = alias;
			KeySize = keySize;
		}

		public string KeystoreAlias { get; }

		/// <summary>The key's size in bits; -1 where the spec leaves it to the algorithm's default.</summary>
		public int KeySize { get; }

		public sealed class Builder : Java.Lang.Object
		{
			readonly string alias;
			int keySize = -1;

			public Builder (string keystoreAlias, KeyStorePurpose purposes)
			{
				alias = keystoreAlias;
			}

			public Builder SetBlockModes (params string [] blockModes) => this;
			public Builder SetEncryptionPaddings (params string [] paddings) => this;
			public Builder SetSignaturePaddings (params string [] paddings) => this;
			public Builder SetDigests (params string [] digests) => this;
			public Builder SetKeySize (int keySize)
			{
				this.keySize = keySize;
				return this;
			}
			public Builder SetCertificateSubject (Javax.Security.Auth.X500.X500Principal subject) => this;
			public Builder SetUserAuthenticationRequired (bool required) => this;
			public Builder SetUserAuthenticationValidityDurationSeconds (int seconds) => this;
			public Builder SetInvalidatedByBiometricEnrollment (bool invalidateKey) => this;
			public KeyGenParameterSpec Build () => new KeyGenParameterSpec (alias, keySize);
		}
	}
}
