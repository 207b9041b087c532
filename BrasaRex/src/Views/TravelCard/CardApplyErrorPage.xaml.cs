/*
 * Shows a card application error page without a navigation bar, with its bindings driven by the
 * view model the caller passes in.
 */
using BrasaRex.Helpers;
using BrasaRex.ViewModels.TravelCard;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardApplyErrorPage : ContentPage
    {
        public CardApplyErrorPage(CardApplyErrorPageViewModel mv)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            // The view model is assigned before the XAML loads, so its bindings can use it from
            // the start.
            BindingContext = mv;
            InitializeComponent();
        }
    }
}
