using Xamarin.Forms;

namespace BrasaRex.Views.Custom {
    /// <summary>
    /// This View blurs views behind it.
    /// </summary>
    public class BlurView : View {
        /// <summary>
        /// Create a blur view
        /// </summary>
        public BlurView() {
        }
    }
}
