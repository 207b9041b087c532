/*
 * ListView subclass with a bindable-free IsScrollEnabled flag and a ScrollToTop request.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class DisableSelectionListView : ListView
    {
        public DisableSelectionListView() : base()
        {
        }

        public DisableSelectionListView(ListViewCachingStrategy cachingStrategy)
            : base(cachingStrategy)
        {
        }

        /// <summary>
        /// Scrolls nothing here; it only raises PropertyChanged named "ScrollToTop".
        /// </summary>
        public void ScrollToTop()
        {
            this.OnPropertyChanged(nameof(ScrollToTop));
        }

        public bool IsScrollEnabled { get; set; }
    }
}
