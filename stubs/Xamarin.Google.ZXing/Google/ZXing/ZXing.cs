// Stand-in for Xamarin.Google.ZXing.Core, the binding of the Java ZXing library (com.google.zxing):
// there is no JVM on this host, so making a luminance source, binarizer, bitmap or reader throws
// JavaNotPresentException.
using System.Collections.Generic;
using Android.Runtime;

namespace Google.ZXing
{
	public sealed class BarcodeFormat : Java.Lang.Enum
	{
		BarcodeFormat () : base (System.IntPtr.Zero, JniHandleOwnership.DoNotTransfer) { }

		public static BarcodeFormat QrCode { get; } = new BarcodeFormat ();
		public static BarcodeFormat Code128 { get; } = new BarcodeFormat ();
	}

	public sealed class DecodeHintType : Java.Lang.Enum
	{
		DecodeHintType () : base (System.IntPtr.Zero, JniHandleOwnership.DoNotTransfer) { }

		public static DecodeHintType TryHarder { get; } = new DecodeHintType ();
		public static DecodeHintType PossibleFormats { get; } = new DecodeHintType ();
	}

	public abstract class LuminanceSource : Java.Lang.Object
	{
	}

	public abstract class Binarizer : Java.Lang.Object
	{
	}

	public sealed class RGBLuminanceSource : LuminanceSource
	{
		public RGBLuminanceSource (int width, int height, int [] pixels) => throw new JavaNotPresentException ("com.google.zxing.RGBLuminanceSource");
	}

	public sealed class BinaryBitmap : Java.Lang.Object
	{
		public BinaryBitmap (Binarizer binarizer) => throw new JavaNotPresentException ("com.google.zxing.BinaryBitmap");
	}

	public sealed class Result : Java.Lang.Object
	{
		Result () { }

		public string Text => null;
	}

	public sealed class MultiFormatReader : Java.Lang.Object
	{
		public MultiFormatReader () => throw new JavaNotPresentException ("com.google.zxing.MultiFormatReader");

		/// <summary>
		/// Returns null without reading the image, where ZXing either returns a result or throws
		/// NotFoundException; the constructor above already throws.
		/// </summary>
		public Result Decode (BinaryBitmap image, IDictionary<DecodeHintType, object> hints) => null;
	}
}
