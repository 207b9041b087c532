// Stand-in for the Android host (Mono.Android): the Android Keystore (android.security.keystore) and
// the java.security / javax.crypto classes over it. Keys of the "AndroidKeyStore" live in a device's
// secure hardware, which this host does not have: reaching them throws JavaNotPresentException.
// MessageDigest, a plain computation, hashes as java.security does.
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

namespace Java.Security.Spec
{
	public interface IAlgorithmParameterSpec : IJavaObject
	{
	}
}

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

namespace Java.Security
{
	public partial interface IKey
	{
		byte [] GetEncoded ();
	}

	public class KeyStore : Java.Lang.Object
	{
		KeyStore () { }

		public static KeyStore GetInstance (string type) => throw new JavaNotPresentException ("java.security.KeyStore \"" + type + "\" (no Android Keystore on this host)");

		public void Load (LoadStoreParameter param) { }
		public bool IsKeyEntry (string alias) => false;
		public IKey GetKey (string alias, char [] password) => null;
		public void DeleteEntry (string alias) { }
		public Cert.Certificate GetCertificate (string alias) => null;
		public IEntry GetEntry (string alias, IProtectionParameter protParam) => null;

		public interface IEntry : IJavaObject { }
		public interface IProtectionParameter : IJavaObject { }
		public interface LoadStoreParameter : IJavaObject { }

		public sealed class PrivateKeyEntry : Java.Lang.Object, IEntry
		{
			PrivateKeyEntry () { }

			public IPrivateKey PrivateKey => null;
		}
	}

	public class KeyPairGenerator : Java.Lang.Object
	{
		KeyPairGenerator () { }

		public static KeyPairGenerator GetInstance (string algorithm, string provider) => throw new JavaNotPresentException ("java.security.KeyPairGenerator " + algorithm + " of " + provider + " (no Android Keystore on this host)");

		public void Initialize (Spec.IAlgorithmParameterSpec @params) { }
		public Java.Lang.Object GenerateKeyPair () => null;
	}

	public class Signature : Java.Lang.Object
	{
		Signature () { }

		public static Signature GetInstance (string algorithm) => throw new JavaNotPresentException ("java.security.Signature " + algorithm + " (no Android Keystore key to sign with on this host)");

		public void InitSign (IPrivateKey privateKey) { }
		public void Update (byte [] data) { }
		public byte [] Sign () => null;
	}

	public class MessageDigest : Java.Lang.Object
	{
		readonly HashAlgorithm hash;
		readonly List<byte> input = new List<byte> ();

		MessageDigest (HashAlgorithm hash)
		{
			this.hash = hash;
		}

		public static MessageDigest GetInstance (string algorithm)
		{
			switch (algorithm?.ToUpperInvariant ()) {
			case "MD5": return new MessageDigest (MD5.Create ());
			case "SHA1": case "SHA-1": case "SHA": return new MessageDigest (SHA1.Create ());
			case "SHA-256": return new MessageDigest (SHA256.Create ());
			case "SHA-512": return new MessageDigest (SHA512.Create ());
			default: throw new NoSuchAlgorithmException (algorithm + " MessageDigest not available");
			}
		}

		public void Update (byte [] input) => this.input.AddRange (input);

		/// <summary>The digest of all input so far; the digest then starts again.</summary>
		public byte [] Digest ()
		{
			var result = hash.ComputeHash (input.ToArray ());
			input.Clear ();
			return result;
		}

		public byte [] Digest (byte [] input)
		{
			Update (input);
			return Digest ();
		}
	}
}

namespace Java.Security.Cert
{
	public abstract class Certificate : Java.Lang.Object
	{
		public abstract IPublicKey PublicKey { get; }
	}
}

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
