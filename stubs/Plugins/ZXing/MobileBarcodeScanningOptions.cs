// Stands in for ZXing.Net.Mobile's ZXing.Mobile options (package ZXing.Net.Mobile, not served here).
using System.Collections.Generic;

namespace ZXing.Mobile
{
    public delegate CameraResolution CameraResolutionSelectorDelegate(List<CameraResolution> availableResolutions);

    /// <summary>A camera resolution offered to CameraResolutionSelector.</summary>
    public class CameraResolution
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class MobileBarcodeScanningOptions
    {
        public CameraResolutionSelectorDelegate CameraResolutionSelector { get; set; }
        public bool? UseFrontCameraIfAvailable { get; set; }
    }
}
