// Stand-in for Xamarin.GooglePlayServices.Vision (com.google.android.gms.vision): the barcode detector
// and camera source run in Google Play services, which this host does not have: building either
// throws JavaNotPresentException.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Gms.Vision
{
	public enum CameraFacing
	{
		Back = 0,
		Front = 1,
	}

	public abstract class Detector : Java.Lang.Object
	{
		public interface IProcessor : IJavaObject, Java.Interop.IJavaPeerable
		{
			void ReceiveDetections (Detections detections);
			void Release ();
		}

		public bool IsOperational => false;

		public void SetProcessor (IProcessor processor) { }

		public class Detections : Java.Lang.Object
		{
			Detections () { }

			public Android.Util.SparseArray DetectedItems { get; } = new Android.Util.SparseArray ();
		}
	}

	public class CameraSource : Java.Lang.Object
	{
		CameraSource () { }

		public CameraSource Start (Android.Views.ISurfaceHolder surfaceHolder) => this;
		public void Stop () { }
		public void Release () { }

		public class Builder : Java.Lang.Object
		{
			public Builder (Context context, Detector detector) => throw new JavaNotPresentException ("com.google.android.gms.vision.CameraSource (Google Play services are not installed on this host)");

			public Builder SetAutoFocusEnabled (bool autoFocusEnabled) => this;
			public Builder SetFacing (CameraFacing facing) => this;
			public Builder SetRequestedFps (float fps) => this;
			public Builder SetRequestedPreviewSize (int width, int height) => this;
			public CameraSource Build () => new CameraSource ();
		}
	}
}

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

			public Builder SetBarcodeFormats (BarcodeFormat format) => this;

			public BarcodeDetector Build () => throw new JavaNotPresentException ("com.google.android.gms.vision.barcode.BarcodeDetector (Google Play services are not installed on this host)");
		}
	}
}
