/*
 * Shows the back camera preview on a surface and decodes barcodes from its frames with the Play
 * Services Vision barcode detector. The constructor builds the detector and a camera source that
 * feeds it, then registers the view as its own surface callback. The surface callbacks start and
 * stop the camera on the holder they are given. Each processed frame arrives in ReceiveDetections,
 * which filters results by the element's SelectedTypes and posts the first match to the UI thread.
 * SetFlashOn toggles the torch by reaching into the camera source with reflection, and Release
 * frees the camera.
 */
using System;
using Android.Content;
using Android.Gms.Vision;
using Android.Gms.Vision.Barcodes;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using BrasaRex.SAL;
using BrasaRex.Views.UniversalQR.scanner;
using Exception = System.Exception;
using System.Threading.Tasks;
using BrasaRex.DTO;

namespace BrasaRex.Droid
{
    /// <summary>
    /// Implementing both the surface callback and the detector processor lets one object tie the
    /// surface lifecycle to the camera and receive the decoded results.
    /// </summary>
    public class CameraPreview : SurfaceView, ISurfaceHolderCallback, Detector.IProcessor
    {
        #region Constants

        /// <summary>
        /// These values go to the camera source builder as requests; the camera source picks the
        /// closest settings the device supports.
        /// </summary>
        private const float FRAME_PER_SECOND = 60.0f;

        private const int PREVIEW_WIDTH = 1920;

        private const int PREVIEW_HEIGHT = 1080;

        #endregion

        #region Fields

        /// <summary>
        /// Assigned only inside the constructor's try block. It stays null when the detector is not
        /// operational or a builder throws. The other members either use ?. or catch the resulting
        /// exception.
        /// </summary>
        private readonly CameraSource cameraSource;

        private readonly BarcodeDetector barcodeDetector;

        /// <summary>
        /// The Forms view that supplies SelectedTypes and receives NotifyBarcode and
        /// NotifyFlashError. Both calls are marshalled to the main thread.
        /// </summary>
        private readonly BarcodeScannerView element;

        #endregion

        #region Constructors

        public CameraPreview(Context context, BarcodeScannerView element) :
            base(context)
        {
            try
            {
                this.element = element;
                // The detector is asked for QR and Code128 only. ReceiveDetections still filters
                // against the element's own selection.
                this.barcodeDetector = new BarcodeDetector.Builder(context)
                    .SetBarcodeFormats(BarcodeFormat.QrCode | BarcodeFormat.Code128)
                    .Build();

                // If the detector is not operational, the code records on DeviceInfo that Play
                // Services is unavailable. It then throws into its own catch, so the failure is
                // reported and the view is still constructed, but without a camera source.
                if (!this.barcodeDetector.IsOperational)
                {
                    DeviceInfo.Current.IsGooglePlayServiceAvailable = false;
                    throw new Exception("Android vision barcode detector doesn't work properly");
                }
                else
                {
                    // The processor is attached before the camera source is built on this
                    // detector, so every frame the camera delivers ends up in ReceiveDetections.
                    this.barcodeDetector.SetProcessor(this);

                    this.cameraSource = new CameraSource.Builder(context, this.barcodeDetector)
                        .SetAutoFocusEnabled(true)
                        .SetFacing(CameraFacing.Back)
                        .SetRequestedFps(CameraPreview.FRAME_PER_SECOND)
                        .SetRequestedPreviewSize(CameraPreview.PREVIEW_WIDTH, CameraPreview.PREVIEW_HEIGHT)
                        .Build();

                    // The camera is not started here; it starts only once the surface exists and
                    // SurfaceCreated runs.
                    this.Holder.AddCallback(callback: this);
                }
            }
            catch (Exception err)
            {
                // The full exception text is captured and sent as diagnostics on a background
                // task. The constructor does not wait for it.
                var fullException = err.ToString();
                Task.Run(async () =>
                {
                    await PrinoMex.Current.Connection.SendDiagnosticInformation(fullException, "CameraPreview - Barcode detector or camera source error", ActivityType.FullException);
                });
            }
        }

        #endregion
        #region ISurfaceHolderCallback methods

        /// <summary>
        /// Stopping before starting again rebinds the preview to the surface after its size or
        /// format changes. Failures are swallowed, and so is a null camera source.
        /// </summary>
        public void SurfaceChanged(ISurfaceHolder holder, Android.Graphics.Format format, int width, int height)
        {
            try
            {
                this.cameraSource.Stop();
                this.cameraSource.Start(holder);
            }
            catch (Exception)
            {

            }
        }

        public void SurfaceCreated(ISurfaceHolder holder)
        {
            try
            {
                this.cameraSource.Start(holder);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Stop rather than Release is used here, so the same camera source can start again when
        /// the surface is recreated.
        /// </summary>
        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
            try
            {
                this.cameraSource.Stop();
            }
            catch (Exception)
            {

            }
        }
        #endregion
        #region IProccessor methods

        /// <summary>
        /// The detector calls this with the results for one frame. DetectedItems is a Java
        /// SparseArray, so each value has to be JavaCast to Barcode before it can be read.
        /// </summary>
        public void ReceiveDetections(Detector.Detections detections)
        {
            try
            {
                SparseArray sparseArray = detections.DetectedItems;

                for (int i = 0; i < sparseArray.Size(); ++i)
                {
                    Barcode barcode = sparseArray.ValueAt(i).JavaCast<Barcode>();

                    // Inside this switch, continue skips to the next barcode in the loop, while
                    // break only leaves the switch and falls through to the notification. Formats
                    // that are not listed are skipped. For example, if a frame holds a QR code and
                    // a Code128 and SelectedTypes has only Code128, the QR code is skipped and the
                    // Code128 value is reported.
                    switch (barcode.Format)
                    {
                        case BarcodeFormat.Aztec:
                            if (!this.element.SelectedTypes.HasFlag(BarcodeTypes.AZTEC))
                                continue;
                            break;
                        case BarcodeFormat.Codabar:
                            if (!this.element.SelectedTypes.HasFlag(BarcodeTypes.Codabar))
                                continue;
                            break;
                        case BarcodeFormat.Code128:
                            if (!this.element.SelectedTypes.HasFlag(BarcodeTypes.Code128))
                                continue;
                            break;
                        case BarcodeFormat.Code39:
                            if (!this.element.SelectedTypes.HasFlag(BarcodeTypes.Code39))
                                continue;
                            break;
                        case BarcodeFormat.Code93:
                            if (!this.element.SelectedTypes.HasFlag(BarcodeTypes.Code93))
                                continue;
                            break;
                        case BarcodeFormat.DataMatrix:
                            if (!this.element.SelectedTypes.HasFlag(BarcodeTypes.DataMatrix))
                                continue;
                            break;
                        case BarcodeFormat.Ean13:
                            if (!this.element.SelectedTypes.HasFlag(BarcodeTypes.EAN13))
                                continue;
                            break;
                        case BarcodeFormat.Ean8:
                            if (!this.element.SelectedTypes.HasFlag(BarcodeTypes.EAN8))
                                continue;
                            break;
                        case BarcodeFormat.Itf:
                            if (!this.element.SelectedTypes.HasFlag(BarcodeTypes.ITF))
                                continue;
                            break;
                        case BarcodeFormat.Pdf417:
                            if (!this.element.SelectedTypes.HasFlag(BarcodeTypes.PDF417))
                                continue;
                            break;
                        case BarcodeFormat.QrCode:
                            if (!this.element.SelectedTypes.HasFlag(BarcodeTypes.QRCode))
                                continue;
                            break;
                        case BarcodeFormat.UpcA:
                            if (!this.element.SelectedTypes.HasFlag(BarcodeTypes.UPCA))
                                continue;
                            break;
                        case BarcodeFormat.UpcE:
                            if (!this.element.SelectedTypes.HasFlag(BarcodeTypes.UPCE))
                                continue;
                            break;
                        default:
                            continue;
                    }

                    // The element is a UI object, so the notification is posted to the main thread
                    // with the barcode's DisplayValue.
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() => this.element.NotifyBarcode(barcode.DisplayValue));

                    // Leaves the for loop, so at most one barcode per frame is reported, namely
                    // the first accepted one in SparseArray order.
                    break;
                }
            }
            catch (System.Exception)
            {

            }
        }

        #endregion
        #region Public methods

        public void Release()
        {
            try
            {
                // The null-conditional call covers the case where the constructor failed and no
                // camera source exists.
                this.cameraSource?.Release();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Finds the android.hardware.Camera held in a declared field of the camera source, makes
        /// that field accessible and reads it. It then sets the flash mode to "torch" or "off". If
        /// the camera is null, for example before it has started, nothing changes and no error is
        /// raised. Any exception, including a null camera source or a mode the device rejects, is
        /// reported through NotifyFlashError.
        /// </summary>
        public void SetFlashOn(bool flashOn)
        {
            try
            {
                foreach (var field in this.cameraSource.Class.GetDeclaredFields())
                {
                    if (field.Type.Name == "android.hardware.Camera")
                    {
                        field.Accessible = true;
                        var camera = (Android.Hardware.Camera)field.Get(this.cameraSource);
                        if (camera == null)
                            break;

                        var param = camera.GetParameters();
                        param.FlashMode = flashOn ? "torch" : "off";
                        camera.SetParameters(param);
                        break;
                    }
                }
            }
            catch (System.Exception)
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => this.element.NotifyFlashError());
            }
        }
        #endregion
    }
}
