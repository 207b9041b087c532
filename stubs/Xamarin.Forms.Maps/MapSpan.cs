// Stand-in for Xamarin.Forms.Maps' MapSpan: the region a map shows, a centre and the latitude/longitude
// extent in degrees.
using System;

namespace Xamarin.Forms.Maps
{
    public sealed class MapSpan
    {
        const double EarthRadiusMeters = 6371000.0;

        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = Math.Min(Math.Max(latitudeDegrees, 8.993216059187306E-06), 90.0);
            LongitudeDegrees = Math.Min(Math.Max(longitudeDegrees, 8.993216059187306E-06), 180.0);
        }

        public Position Center { get; }

        public double LatitudeDegrees { get; }

        public double LongitudeDegrees { get; }

        /// <summary>The span that shows a circle of <paramref name="radius"/> around <paramref name="center"/>.</summary>
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            double latitudeDegrees = 2 * radius.Meters / EarthRadiusMeters * 180.0 / Math.PI;
            double cos = Math.Cos(center.Latitude * Math.PI / 180.0);
            double longitudeDegrees = cos > 1e-9 ? latitudeDegrees / cos : 180.0;
            return new MapSpan(center, latitudeDegrees, longitudeDegrees);
        }
    }
}
