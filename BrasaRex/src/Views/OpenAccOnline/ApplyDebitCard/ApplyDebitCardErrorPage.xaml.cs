/*
 * Shows a debit card application error screen with no navigation bar, with its XAML bound to the
 * given error view model.
 */
using BrasaRex.ViewModels.OpenAccOnline;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.ApplyDebitCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplyDebitCardErrorPage : ContentPage
    {
        public ApplyDebitCardErrorPage(JHWErrorPageViewModel mv)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            // Set before InitializeComponent, so the XAML's bindings find this view model as soon
            // as the page's elements are built.
            BindingContext = mv;
            InitializeComponent();
        }
    }
}
