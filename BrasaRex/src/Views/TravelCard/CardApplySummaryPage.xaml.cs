/*
 * Builds a Xamarin.Forms page: the constructor sets the given view model as the binding context,
 * hides the navigation bar, then loads the compiled XAML layout.
 */
using BrasaRex.ViewModels;
using BrasaRex.ViewModels.TravelCard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardApplySummaryPage : ContentPage
    {
        public CardApplySummaryPage(CardApplySummaryPageViewModel vm)
        {
            BindingContext = vm;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }
    }
}
