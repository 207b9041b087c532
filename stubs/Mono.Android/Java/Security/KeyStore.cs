// Stand-in for the Android host (Mono.Android): java.security's KeyStore, KeyPairGenerator, Signature and
// MessageDigest. The phone's "AndroidKeyStore" is kept in software: each key lies under the data folder's
// keystore/<alias> (so a later start finds it), made and used with the BCL's crypto (RSA keys, their X.509
// public key, SHA-512 with RSA signatures). MessageDigest, a plain computation, hashes as java.security does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Android.Runtime;
using Android.Security.Keystore;

namespace Java.Security
{
	public partial interface IKey
	{
		byte [] GetEncoded ();
	}

	public class KeyStore : Java.Lang.Object
	{
		internal const string Provider = "AndroidKeyStore";

		KeyStore () { }

		public static KeyStore GetInstance (string type) => type == Provider ? new KeyStore ()
			: throw new JavaNotPresentException ("java.security.KeyStore \"" + type + "\" (only the AndroidKeyStore is on this host)");

		static string PathOf (string alias) => Path.Combine (global::Android.Content.Context.DataDirectory ("keystore"), alias);

		/// <summary>A key's entry: its kind (AES or RSA) and its material (the AES key in Base64, the RSA key as XML).</summary>
		internal static string [] Read (string alias) => File.Exists (PathOf (alias)) ? File.ReadAllLines (PathOf (alias)) : null;

		internal static void Write (string alias, string kind, string material) => File.WriteAllLines (PathOf (alias), new [] { kind, material });

		public void Load (LoadStoreParameter param) { }
		public bool IsKeyEntry (string alias) => Read (alias) != null;
		public void DeleteEntry (string alias) => File.Delete (PathOf (alias));

		public IKey GetKey (string alias, char [] password)
		{
			var entry = Read (alias);
			return entry == null ? null : entry [0] == "AES" ? new SecretKey (Convert.FromBase64String (entry [1])) : new RsaKey (entry [1], true);
		}

		public Cert.Certificate GetCertificate (string alias)
		{
			var entry = Read (alias);
			return entry?[0] == "RSA" ? new KeyCertificate (new RsaKey (entry [1], false)) : null;
		}

		public IEntry GetEntry (string alias, IProtectionParameter protParam)
		{
			var entry = Read (alias);
			return entry?[0] == "RSA" ? new PrivateKeyEntry (new RsaKey (entry [1], true)) : null;
		}

		public interface IEntry : IJavaObject { }
		public interface IProtectionParameter : IJavaObject { }
		public interface LoadStoreParameter : IJavaObject { }

		public sealed class PrivateKeyEntry : Java.Lang.Object, IEntry
		{
			internal PrivateKeyEntry (IPrivateKey key)
			{
				PrivateKey = key;
			}

			public IPrivateKey PrivateKey { get; }
		}

		/// <summary>The self-signed certificate the keystore makes for a key pair: here only its public key.</summary>
		sealed class KeyCertificate : Cert.Certificate
		{
			readonly IPublicKey key;

			internal KeyCertificate (IPublicKey key)
			{
				this.key = key;
			}

			public override IPublicKey PublicKey => key;
		}
	}

	/// <summary>A key of the AndroidKeyStore: the material stays in the keystore (GetEncoded answers null), except
	/// a public key's, which is its X.509 SubjectPublicKeyInfo.</summary>
	sealed class SecretKey : Java.Lang.Object, IKey
	{
		internal SecretKey (byte [] bytes)
		{
			Bytes = bytes;
		}

		internal byte [] Bytes { get; }

		public byte [] GetEncoded () => null;
	}

	sealed class RsaKey : Java.Lang.Object, IPublicKey, IPrivateKey
	{
		internal RsaKey (string xml, bool isPrivate)
		{
			Xml = xml;
			IsPrivate = isPrivate;
		}

		internal string Xml { get; }
		internal bool IsPrivate { get; }

		public byte [] GetEncoded ()
		{
			if (IsPrivate)
				return null;
			using (var rsa = RSA.Create ()) {
				rsa.FromXmlString (Xml);
				var p = rsa.ExportParameters (false);
				byte [] rsaEncryption = { 0x06, 0x09, 0x2A, 0x86, 0x48, 0x86, 0xF7, 0x0D, 0x01, 0x01, 0x01, 0x05, 0x00 };
				return Der (0x30, Der (0x30, rsaEncryption), Der (0x03, new byte [] { 0 }, Der (0x30, Integer (p.Modulus), Integer (p.Exponent))));
			}
		}

		static byte [] Integer (byte [] unsigned)
		{
			var digits = unsigned.SkipWhile (b => b == 0).ToArray ();
			return Der (0x02, digits.Length == 0 || digits [0] >= 0x80 ? new byte [] { 0 } : new byte [0], digits);
		}

		/// <summary>A DER element: tag, length, the parts' bytes.</summary>
		static byte [] Der (byte tag, params byte [] [] parts)
		{
			var content = parts.SelectMany (p => p).ToArray ();
			var length = new List<byte> ();
			for (int n = content.Length; n > 0; n >>= 8)
				length.Insert (0, (byte) n);
			var head = new List<byte> { tag };
			if (content.Length < 0x80)
				head.Add ((byte) content.Length);
			else
				head.AddRange (new [] { (byte) (0x80 | length.Count) }.Concat (length));
			return head.Concat (content).ToArray ();
		}
	}

	public sealed class KeyPair : Java.Lang.Object
	{
		internal KeyPair (IPublicKey publicKey, IPrivateKey privateKey)
		{
			Public = publicKey;
			Private = privateKey;
		}

		public IPublicKey Public { get; }
		public IPrivateKey Private { get; }
	}

	public class KeyPairGenerator : Java.Lang.Object
	{
		KeyGenParameterSpec spec;

		KeyPairGenerator () { }

		public static KeyPairGenerator GetInstance (string algorithm, string provider) => algorithm == "RSA" && provider == KeyStore.Provider ? new KeyPairGenerator ()
			: throw new NoSuchAlgorithmException (algorithm + " KeyPairGenerator not available from " + provider);

		public void Initialize (Spec.IAlgorithmParameterSpec @params) => spec = (KeyGenParameterSpec) @params;

		/// <summary>A new RSA key pair of the spec's size, kept in the keystore under the spec's alias (replacing any there).</summary>
		public KeyPair GenerateKeyPair ()
		{
			using (var rsa = RSA.Create ()) {
				rsa.KeySize = spec.KeySize > 0 ? spec.KeySize : 2048;
				string xml = rsa.ToXmlString (true);
				KeyStore.Write (spec.KeystoreAlias, "RSA", xml);
				return new KeyPair (new RsaKey (xml, false), new RsaKey (xml, true));
			}
		}
	}

	public class Signature : Java.Lang.Object
	{
		readonly HashAlgorithmName hash;
		readonly List<byte> data = new List<byte> ();
		RsaKey key;

		Signature (HashAlgorithmName hash)
		{
			this.hash = hash;
		}

		public static Signature GetInstance (string algorithm)
		{
			switch (algorithm?.ToUpperInvariant ()) {
			case "SHA512WITHRSA": return new Signature (HashAlgorithmName.SHA512);
			default: throw new NoSuchAlgorithmException (algorithm + " Signature not available");
			}
		}

		public void InitSign (IPrivateKey privateKey)
		{
			key = privateKey as RsaKey ?? throw new Javax.Crypto.InvalidKeyException ();
			data.Clear ();
		}

		public void Update (byte [] data) => this.data.AddRange (data);

		public byte [] Sign ()
		{
			using (var rsa = RSA.Create ()) {
				rsa.FromXmlString (key.Xml);
				var signature = rsa.SignData (data.ToArray (), hash, RSASignaturePadding.Pkcs1);
				data.Clear ();
				return signature;
			}
		}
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
