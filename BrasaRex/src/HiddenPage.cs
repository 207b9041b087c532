/*
 * Builds a page with the app's shared maroon background and sets up a splash image from an
 * embedded resource.
 */
using Xamarin.Forms;

namespace BrasaRex
{
    public class HiddenPage : ContentPage
    {
        public HiddenPage()
        {
            // The application resources must hold a Color under this key, or construction fails.
            BackgroundColor = (Color)Application.Current.Resources["MaroonColor"];
			var absLayout = new AbsoluteLayout ();
            var image = new Image();
            
			image.Source = ImageSource.FromResource("BrasaRex.Images.Common.splash.jpg");
			image.Aspect = Aspect.AspectFill;
        }
    }
}
