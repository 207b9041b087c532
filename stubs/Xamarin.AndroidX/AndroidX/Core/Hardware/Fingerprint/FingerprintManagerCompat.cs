// Stand-in for Xamarin.AndroidX.Core (androidx.core.hardware.fingerprint.FingerprintManagerCompat). The host
// has no fingerprint reader: it answers as on a device without one, and authenticating throws
// JavaNotPresentException.
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;

namespace AndroidX.Core.Hardware.Fingerprint
{
	public sealed class FingerprintManagerCompat : Java.Lang.Object
	{
		FingerprintManagerCompat () { }

		public static FingerprintManagerCompat From (Context context) => new FingerprintManagerCompat ();

		/// <summary>No fingerprint reader on this host.</summary>
		public bool IsHardwareDetected => false;

		public bool HasEnrolledFingerprints => false;

		public void Authenticate (CryptoObject crypto, int flags, AndroidX.Core.OS.CancellationSignal cancel, AuthenticationCallback callback, Android.OS.Handler handler)
			=> throw new JavaNotPresentException ("androidx.core.hardware.fingerprint.FingerprintManagerCompat.authenticate (no fingerprint reader on this host)");

		public class CryptoObject : Java.Lang.Object
		{
			public CryptoObject (Javax.Crypto.Cipher cipher)
			{
				Cipher = cipher;
			}

			public Javax.Crypto.Cipher Cipher { get; }
		}

		public sealed class AuthenticationResult : Java.Lang.Object
		{
			public AuthenticationResult (CryptoObject crypto)
			{
				CryptoObject = crypto;
			}

			public CryptoObject CryptoObject { get; }
		}

		public abstract class AuthenticationCallback : Java.Lang.Object
		{
			public virtual void OnAuthenticationError (int errMsgId, Java.Lang.ICharSequence errString) { }
			public virtual void OnAuthenticationFailed () { }
			public virtual void OnAuthenticationHelp (int helpMsgId, Java.Lang.ICharSequence helpString) { }
			public virtual void OnAuthenticationSucceeded (AuthenticationResult result) { }
		}
	}
}
