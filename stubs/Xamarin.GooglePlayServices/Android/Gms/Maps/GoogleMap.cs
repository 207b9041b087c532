// Stand-in for Xamarin.GooglePlayServices.Maps (com.google.android.gms.maps): a GoogleMap comes from Google
// Play services, which this host does not have: MapView.GetMapAsync throws JavaNotPresentException.
using System;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.Runtime;

namespace Android.Gms.Maps
{
	public interface IOnMapReadyCallback : IJavaObject, Java.Interop.IJavaPeerable
	{
		void OnMapReady (GoogleMap googleMap);
	}

	public class MapView : Android.Widget.FrameLayout
	{
		public MapView (Context context)
			: base (context)
		{
		}

		public void GetMapAsync (IOnMapReadyCallback callback) => throw new JavaNotPresentException ("com.google.android.gms.maps.MapView.getMapAsync (Google Play services are not installed on this host)");
	}

	public sealed class UiSettings : Java.Lang.Object
	{
		internal UiSettings () { }

		public bool ZoomControlsEnabled { get; set; }
	}

	public sealed class GoogleMap : Java.Lang.Object
	{
		GoogleMap () { }

		public UiSettings UiSettings { get; } = new UiSettings ();

		public event EventHandler<MarkerClickEventArgs> MarkerClick;
		public event EventHandler<MapClickEventArgs> MapClick;
		public event EventHandler<CameraChangeEventArgs> CameraChange;

		public Marker AddMarker (MarkerOptions options) => new Marker (options);

		/// <summary>
		/// Does nothing in this stub, so markers from AddMarker keep Removed false, unlike Google
		/// Maps, whose clear removes every marker and shape from the map.
		/// </summary>
		public void Clear () { }

		public class MarkerClickEventArgs : EventArgs
		{
			public MarkerClickEventArgs (Marker marker) { Marker = marker; }
			public Marker Marker { get; }
		}

		public class MapClickEventArgs : EventArgs
		{
			public MapClickEventArgs (LatLng point) { Point = point; }
			public LatLng Point { get; }
		}

		public class CameraChangeEventArgs : EventArgs
		{
		}
	}
}
