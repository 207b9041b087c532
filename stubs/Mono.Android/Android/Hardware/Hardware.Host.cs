// Stand-in for the Android host (Mono.Android): android.hardware's sensors and camera. This headless
// host has neither: the sensor manager answers as Android does on a device without sensors.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Hardware
{
	public enum SensorType
	{
		Accelerometer = 1,
		Light = 5,
		Proximity = 8,
	}

	public enum SensorDelay
	{
		Fastest = 0,
		Game = 1,
		Ui = 2,
		Normal = 3,
	}

	public enum SensorStatus
	{
		Unreliable = 0,
		AccuracyLow = 1,
		AccuracyMedium = 2,
		AccuracyHigh = 3,
	}

	public sealed class Sensor : Java.Lang.Object
	{
		Sensor () { }
	}

	public class SensorEvent : Java.Lang.Object
	{
		SensorEvent () { }

		public Sensor Sensor { get; set; }

		public IList<float> Values { get; } = new List<float> ();
	}

	public partial interface ISensorEventListener : IJavaObject, Java.Interop.IJavaPeerable
	{
		void OnSensorChanged (SensorEvent e);
		void OnAccuracyChanged (Sensor sensor, [GeneratedEnum] SensorStatus accuracy);
	}

	public class SensorManager : Java.Lang.Object
	{
		internal SensorManager () { }

		/// <summary>No sensor of any type: null, as on a device without one.</summary>
		public Sensor GetDefaultSensor (SensorType type) => null;

		public bool RegisterListener (ISensorEventListener listener, Sensor sensor, SensorDelay rateUs) => sensor != null;
	}

	public partial class Camera
	{
		public Parameters GetParameters () => throw new JavaNotPresentException ("android.hardware.Camera.getParameters");

		public void SetParameters (Parameters @params) => throw new JavaNotPresentException ("android.hardware.Camera.setParameters");

		public class Parameters : Java.Lang.Object
		{
			Parameters () { }

			public string FlashMode { get; set; }
		}
	}
}
