// Stand-in for Xamarin.Google.ZXing.Core (com.google.zxing.common.HybridBinarizer): no JVM on this host.
using System.Collections.Generic;
using Android.Runtime;

namespace Google.ZXing.Common
{
	public sealed class HybridBinarizer : Binarizer
	{
		public HybridBinarizer (LuminanceSource source) => throw new JavaNotPresentException ("com.google.zxing.common.HybridBinarizer");
	}
}
