// Stand-in for Xamarin.GooglePlayServices.Vision (com.google.android.gms.vision): the camera source runs in
// Google Play services, which this host does not have: building one throws JavaNotPresentException.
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

		/// <summary>
		/// Always false in this stub, unlike the Vision library, where it turns true once the
		/// detector's needed parts are available on the device.
		/// </summary>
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
