/*
 * Gives shared code the on-screen position of the native view: once the renderer is attached, it
 * stores its own GetCoordinate method in the CustomCoordinateGrid element's GetCoordinate
 * delegate, so the position is read fresh on every call.
 */
using Android.Content;
using Android.Views;
using BrasaRex.Droid.Views.Custom;
using BrasaRex.Views.TravelCard;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace BrasaRex.Droid.Views.Custom
{
    public class CustomCoordinateGridRenderer : ViewRenderer
    {
        public CustomCoordinateGridRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);
            if(Element is CustomCoordinateGrid customCoordinateGrid)
            {
                customCoordinateGrid.GetCoordinate = GetCoordinate;
            }
        }

        public Point GetCoordinate()
        {
            int[] location = new int[2];
            // GetLocationOnScreen fills index 0 with the x and index 1 with the y pixel position.
            GetLocationOnScreen(location);
            return new Point(location[0], location[1]);
        }
    }
}
