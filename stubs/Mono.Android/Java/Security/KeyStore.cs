// Stand-in for the Android host (Mono.Android): java.security's KeyStore, KeyPairGenerator, Signature and
// MessageDigest. Keys of the "AndroidKeyStore" live in a device's secure hardware, which this host does
// not have: reaching them throws JavaNotPresentException. MessageDigest, a plain computation, hashes as
// java.security does.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Android.Runtime;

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
