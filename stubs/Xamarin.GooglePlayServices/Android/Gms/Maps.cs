// Stand-in for Xamarin.GooglePlayServices.Maps (com.google.android.gms.maps): markers, positions and
// regions are plain data; a GoogleMap comes from Google Play services, which this host does not have:
// MapView.GetMapAsync throws JavaNotPresentException, so no GoogleMap is ever made here.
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

namespace Android.Gms.Maps.Model
{
	public sealed class LatLng : Java.Lang.Object
	{
		public LatLng (double latitude, double longitude)
		{
			Latitude = latitude;
			Longitude = longitude;
		}

		public double Latitude { get; }
		public double Longitude { get; }
	}

	public sealed class LatLngBounds : Java.Lang.Object
	{
		public LatLngBounds (LatLng southwest, LatLng northeast)
		{
			Southwest = southwest;
			Northeast = northeast;
		}

		public LatLng Southwest { get; }
		public LatLng Northeast { get; }
	}

	public sealed class VisibleRegion : Java.Lang.Object
	{
		public VisibleRegion (LatLngBounds latLngBounds)
		{
			LatLngBounds = latLngBounds;
		}

		public LatLngBounds LatLngBounds { get; }
	}

	public sealed class BitmapDescriptor : Java.Lang.Object
	{
		internal BitmapDescriptor (int resourceId)
		{
			ResourceId = resourceId;
		}

		public int ResourceId { get; }
	}

	public static class BitmapDescriptorFactory
	{
		public static BitmapDescriptor FromResource (int resourceId) => new BitmapDescriptor (resourceId);
	}

	public sealed class MarkerOptions : Java.Lang.Object
	{
		public LatLng Position { get; private set; }
		public BitmapDescriptor Icon { get; private set; }
		public string Title { get; private set; }
		public string Snippet { get; private set; }

		public MarkerOptions SetPosition (LatLng latlng) { Position = latlng; return this; }
		public MarkerOptions SetIcon (BitmapDescriptor icon) { Icon = icon; return this; }
		public MarkerOptions SetTitle (string title) { Title = title; return this; }
		public MarkerOptions SetSnippet (string snippet) { Snippet = snippet; return this; }
	}

	public sealed class Marker : Java.Lang.Object
	{
		internal Marker (MarkerOptions options)
		{
			Position = options.Position;
			Icon = options.Icon;
		}

		public LatLng Position { get; }
		public BitmapDescriptor Icon { get; private set; }
		public bool Visible { get; set; } = true;
		public bool Removed { get; private set; }

		public void SetIcon (BitmapDescriptor icon) => Icon = icon;

		public void Remove () => Removed = true;
	}
}
