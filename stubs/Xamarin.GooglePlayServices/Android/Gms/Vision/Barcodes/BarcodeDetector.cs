// Stand-in for Xamarin.GooglePlayServices.Vision (com.google.android.gms.vision.barcode): the barcode
// detector runs in Google Play services, which this host does not have.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Gms.Vision.Barcodes
{
	[Flags]
	public enum BarcodeFormat
	{
		Code128 = 1,
		Code39 = 2,
		Code93 = 4,
		Codabar = 8,
		DataMatrix = 16,
		Ean13 = 32,
		Ean8 = 64,
		Itf = 128,
		QrCode = 256,
		UpcA = 512,
		UpcE = 1024,
		Pdf417 = 2048,
		Aztec = 4096,
	}

	public class Barcode : Java.Lang.Object
	{
		Barcode () { }

		public BarcodeFormat Format { get; private set; }
		public string DisplayValue { get; private set; }
	}

	public sealed class BarcodeDetector : Detector
	{
		BarcodeDetector () { }

		public sealed class Builder : Java.Lang.Object
		{
			public Builder (Context context) { }

			/// <summary>
			/// The formats are ignored in this stub; Build always throws before a detector exists.
			/// </summary>
			public Builder SetBarcodeFormats (BarcodeFormat format) => this;

			public BarcodeDetector Build () => throw new JavaNotPresentException ("com.google.android.gms.vision.barcode.BarcodeDetector (Google Play services are not installed on this host)");
		}
	}
}
