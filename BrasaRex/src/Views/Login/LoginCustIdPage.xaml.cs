using BrasaRex.ViewModels.Login;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Login
{
    /// <summary>
    /// Sign in on a device with no stored login: customer id and password, handled by
    /// LoginByCustIdViewModel (NextCommand).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginCustIdPage : ContentPage
    {
        public pagedirection Direction { get; }

        public LoginCustIdPage(LoginByCustIdViewModel viewModel, pagedirection direction)
        {
            InitializeComponent();
            // The page draws its own back bar in row 0, so the platform bar is hidden.
            NavigationPage.SetHasNavigationBar(this, false);
            Direction = direction;
            viewModel.Page = this;
            BindingContext = viewModel;
        }
    }

    /// <summary>The page that opened LoginCustIdPage.</summary>
    public enum pagedirection
    {
        loginpage
    }
}
