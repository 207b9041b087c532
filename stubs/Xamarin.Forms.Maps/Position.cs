// Stand-in for Xamarin.Forms.Maps' Position: a latitude/longitude pair in degrees.
namespace Xamarin.Forms.Maps
{
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = System.Math.Min(System.Math.Max(latitude, -90.0), 90.0);
            Longitude = System.Math.Min(System.Math.Max(longitude, -180.0), 180.0);
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }
}
