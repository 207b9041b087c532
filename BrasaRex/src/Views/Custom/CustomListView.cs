/*
 * ListView whose ScrollToTop raises PropertyChanged named "ScrollToTop" as a signal to listeners;
 * no property of that name exists.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{    
    public class CustomListView : ListView
    {
        public CustomListView():base()
        { }
        public CustomListView(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        { }
        public void ScrollToTop()
        {
            OnPropertyChanged("ScrollToTop");
        }
    }
}
