using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Register
{
    /// <summary>
    /// First registration step; created with NavigationUtils.InitializePage&lt;RegisterPage,
    /// RegisterViewModel&gt;, which sets the view model and the appearing behaviours.
    /// (Written for this build: the project had no source for this page.)
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterPage : ContentPage
    {
        public RegisterPage()
        {
            InitializeComponent();

            // The XAML supplies its own back bar in row 0, so the platform bar is hidden.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
