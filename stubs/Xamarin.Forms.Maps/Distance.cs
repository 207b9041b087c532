// Stand-in for Xamarin.Forms.Maps' Distance: a length on the earth's surface, kept in metres.
namespace Xamarin.Forms.Maps
{
    public struct Distance
    {
        const double MetersPerMile = 1609.344;

        public Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }

        public static Distance FromMiles(double miles) => new Distance(miles * MetersPerMile);
    }
}
