/*
 * Declares an Image subtype that adds no members or behavior of its own.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.Custom {
    public class AndroidBlurImage : Image {
        public AndroidBlurImage() {
        }
    }
}
