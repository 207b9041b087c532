// Stand-in for the Android host (Mono.Android): android.nfc.NfcAdapter on a host with no NFC controller.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Nfc
{
	public sealed class NfcAdapter : Java.Lang.Object
	{
		NfcAdapter () { }

		/// <summary>No NFC controller on this host: null, as on a device without one.</summary>
		public static NfcAdapter GetDefaultAdapter (Android.Content.Context context) => null;

		public bool IsEnabled => false;

		public void EnableForegroundDispatch (Android.App.Activity activity, Android.App.PendingIntent intent, Android.Content.IntentFilter [] filters, string [][] techLists) { }

		public void DisableForegroundDispatch (Android.App.Activity activity) { }
	}
}
