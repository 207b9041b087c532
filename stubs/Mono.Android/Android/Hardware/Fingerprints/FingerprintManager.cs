// Stand-in for the Android host (Mono.Android): android.hardware.fingerprint's FingerprintManager and
// its states (this host has no fingerprint reader).
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Hardware.Fingerprints
{
	public enum FingerprintState
	{
		AcquiredGood = 0,
		ErrorHwUnavailable = 1,
		ErrorUnableToProcess = 2,
		ErrorTimeout = 3,
		ErrorNoSpace = 4,
		ErrorCanceled = 5,
		ErrorLockout = 7,
		ErrorVendor = 8,
		ErrorLockoutPermanent = 9,
	}

	public sealed class FingerprintManager : Java.Lang.Object
	{
		FingerprintManager () { }
	}
}
