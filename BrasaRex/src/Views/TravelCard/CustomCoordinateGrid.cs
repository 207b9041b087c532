/*
 * Grid that carries a delegate, assigned by callers, that returns a Point on request.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard
{
    public class CustomCoordinateGrid : Grid
    {
        public Func<Point> GetCoordinate;
    }
}
