/*
 * Shows a page with no navigation bar, bound to a view model built from the old card number, and
 * stops its busy indicator when a load-finished event arrives.
 */
using BrasaRex.ViewModels.TravelCard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoreDetailPage : ContentPage
    {
        public MoreDetailPage(string oldCardNumber)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = new MoreDetailPageViewModel(oldCardNumber);
            InitializeComponent();
        }

        /// <summary>
        /// Only stops the Indicator from running; the sender and event arguments are ignored.
        /// </summary>
        public void OnLoadFinished(object sender, System.EventArgs args)
        {
            Indicator.IsRunning = false;
        }
    }
}
