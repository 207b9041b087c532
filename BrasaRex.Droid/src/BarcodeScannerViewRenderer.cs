/*
 * Hosts a CameraPreview as the native Android view for a BarcodeScannerView and passes changes of
 * the view's IsTorchOn property to its flash. Construction also records in DeviceInfo.Current
 * whether Google Play services reports success.
 */
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Gms.Common;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Content.Res;
using Android.Hardware;
using Android.Media;
using Android.Widget;
using Android.Content.PM;
using Plugin.CurrentActivity;
using BrasaRex.Views.UniversalQR.scanner;
using BrasaRex.SAL;

namespace BrasaRex.Droid
{
    public class BarcodeScannerViewRenderer : ViewRenderer<BarcodeScannerView, Android.Views.View>
    {

        /// <summary>
        /// Created when the first element arrives while no native control exists; released and
        /// cleared in Dispose.
        /// </summary>
        CameraPreview preview;

        public BarcodeScannerViewRenderer(Context context) : base(context)
        {
            DeviceInfo.Current.IsGooglePlayServiceAvailable = this.IsPlayServicesAvailable(context);
        }

        [System.Obsolete]
        protected override void OnElementChanged(ElementChangedEventArgs<BarcodeScannerView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // Control is still null only on the first attach, so a later element swap keeps
                // the existing preview instead of building one for the new element.
                if (Control == null)
                {
                    preview = new CameraPreview(Context, e.NewElement);
                    SetNativeControl(preview);
                }
                
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && preview != null)
            {
                preview.Release();
                // Clearing the field means a repeated Dispose does not call Release a second time.
                preview = null;
            }
            base.Dispose(disposing);
        }

        [System.Obsolete]
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == BarcodeScannerView.IsTorchOnProperty.PropertyName)
            {
                preview.SetFlashOn(base.Element.IsTorchOn);
            }
        }

        public bool IsPlayServicesAvailable(Context context)
        {
            var googleIsAvalible = false;
            try
            {
                // Only ConnectionResult.Success counts as available; any other result, or an
                // exception from the check, leaves false.
                googleIsAvalible = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(context) == ConnectionResult.Success;
            }
            catch (System.Exception)
            {

            }
            
            return googleIsAvalible;
        }

    }

}
