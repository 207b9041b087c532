// Stand-in for Xamarin.GooglePlayServices.Maps (com.google.android.gms.maps.model): markers, positions and
// regions as plain data.
using System;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.Runtime;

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
		/// <summary>
		/// Takes only Position and Icon from the options, so a Title or Snippet set on
		/// MarkerOptions is dropped and this Marker has neither, unlike the Maps SDK's Marker.
		/// </summary>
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
