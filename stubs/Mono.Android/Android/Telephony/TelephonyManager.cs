// Stand-in for the Android host (Mono.Android): android.telephony.TelephonyManager on a host with no SIM
// and no radio.
using System.Collections.Generic;

namespace Android.Telephony
{
	public class TelephonyManager : Java.Lang.Object
	{
		internal TelephonyManager ()
		{
		}

		/// <summary>No SIM and no radio: no operator.</summary>
		public string NetworkOperatorName => "";
	}
}
