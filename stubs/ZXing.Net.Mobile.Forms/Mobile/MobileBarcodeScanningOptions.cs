// Stand-in for ZXing.Mobile's MobileBarcodeScanningOptions and CameraResolution (ZXing.Net.Mobile): how the
// scanner decodes and which camera resolution it picks.
using System.Collections.Generic;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public delegate CameraResolution CameraResolutionSelectorDelegate(List<CameraResolution> availableResolutions);

        public bool? TryHarder { get; set; }

        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();

        public CameraResolutionSelectorDelegate CameraResolutionSelector { get; set; }
    }

    public class CameraResolution
    {
        public int Width { get; set; }

        public int Height { get; set; }
    }
}
