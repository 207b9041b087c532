// Stand-in for Xamarin.Forms.Maps.Android's MapRenderer: the renderer that shows a Map with a Google
// Maps MapView. Its GoogleMap arrives through IOnMapReadyCallback, which it implements explicitly (as
// the real renderer does). Google Play services are not on this host (see stubs/Xamarin.GooglePlayServices).
using global::Android.Gms.Maps;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms.Maps.Android
{
	public class MapRenderer : ViewRenderer<Map, MapView>, IOnMapReadyCallback
	{
		public MapRenderer (global::Android.Content.Context context)
			: base (context)
		{
		}

		protected GoogleMap NativeMap { get; private set; }

		protected override MapView CreateNativeControl () => new MapView (Context);

		void IOnMapReadyCallback.OnMapReady (GoogleMap map) => NativeMap = map;
	}
}
