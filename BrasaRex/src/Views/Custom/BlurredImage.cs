using Xamarin.Forms;

namespace BrasaRex.Views.Custom {
    /// <summary>
    /// This is a cross-platform Image class that Blurs it's contents
    /// </summary>
    public class BlurredImage : Image {
        /// <summary>
        /// Adds nothing to Image; the blur is drawn by each platform.
        /// </summary>
        public BlurredImage() {
        }
    }
}
