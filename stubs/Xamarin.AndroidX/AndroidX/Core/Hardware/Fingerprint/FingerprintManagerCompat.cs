// Stand-in for Xamarin.AndroidX.Core (androidx.core.hardware.fingerprint.FingerprintManagerCompat) on the
// stand-in phone's fingerprint sensor, which has one enrolled finger. Authenticate listens for a finger until
// the enrolled one succeeds or the signal cancels it; the host (the launcher's `touch`) puts a finger on the
// sensor: the enrolled finger answers OnAuthenticationSucceeded with the authentication's CryptoObject, another
// finger OnAuthenticationFailed (and the sensor listens on); a cancel answers OnAuthenticationError
// (FINGERPRINT_ERROR_CANCELED), posted to the main thread as Android does.
using System;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;

namespace AndroidX.Core.Hardware.Fingerprint
{
	public sealed class FingerprintManagerCompat : Java.Lang.Object
	{
		const int ErrorCanceled = 5;
		static Listener listening;

		sealed class Listener
		{
			internal CryptoObject Crypto;
			internal AuthenticationCallback Callback;
		}

		FingerprintManagerCompat () { }

		public static FingerprintManagerCompat From (Context context) => new FingerprintManagerCompat ();

		public bool IsHardwareDetected => true;

		public bool HasEnrolledFingerprints => true;

		public void Authenticate (CryptoObject crypto, int flags, AndroidX.Core.OS.CancellationSignal cancel, AuthenticationCallback callback, Android.OS.Handler handler)
		{
			var auth = listening = new Listener { Crypto = crypto, Callback = callback };
			if (cancel != null)
				cancel.Canceled = () => {
					if (listening != auth)
						return;
					listening = null;
					new Handler (Looper.MainLooper).Post (() => callback.OnAuthenticationError (ErrorCanceled, new Java.Lang.String ("Fingerprint operation canceled.")));
				};
		}

		/// <summary>The host's side: a finger on the sensor, the enrolled one or another. False when nothing listens.</summary>
		[EditorBrowsable (EditorBrowsableState.Never)]
		public static bool Touch (bool enrolledFinger)
		{
			var auth = listening;
			if (auth == null)
				return false;
			if (enrolledFinger) {
				listening = null;
				auth.Callback.OnAuthenticationSucceeded (new AuthenticationResult (auth.Crypto));
			} else {
				auth.Callback.OnAuthenticationFailed ();
			}
			return true;
		}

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
