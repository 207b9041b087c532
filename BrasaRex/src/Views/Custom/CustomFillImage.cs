/*
 * An Image subtype that adds no members and behaves exactly like Image.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class CustomFillImage : Image
    {
        public CustomFillImage()
        {
        }
    }
}
