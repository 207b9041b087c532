/*
 * An Image subclass that adds nothing beyond a parameterless constructor.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class CircleImage : Image
    {
        public CircleImage() { }
    }
}
