/*
 * Hosts a XAML-defined completion screen with its navigation bar hidden and no logic beyond setup.
 */
using BrasaRex.Views.Loan.LoanForm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Contracts;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Resources;
using BrasaRex.DTO;
using Rg.Plugins.Popup.Services;

namespace BrasaRex.Views.UserProfile.EditProfile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompletedPage : ContentPage
    {
        public CompletedPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Binding to the page itself lets the XAML bindings resolve against the page's own
            // members.
            BindingContext = this;
        }
    }
}
