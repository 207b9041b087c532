/*
 * Shows a page without a navigation bar and clears the NDID data of PrinoMex.Current when the page
 * is built. Done returns to the login page and then opens the register terms and conditions,
 * Cancel goes to the overview or login page, and the hardware back button is ignored. Each button
 * acts only while this page is on top of the navigation stack.
 */
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.TermandConditions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.New
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWExistingCustomerPage : ContentPage
    {
        public JHWExistingCustomerPage()
        {
            InitializeComponent ();
            NavigationPage.SetHasNavigationBar(this, false);

            PrinoMex.Current.ClearNDIDData();
        }

        private async void DoneButton_OnClicked(object sender, System.EventArgs eventArgs)
        {
            // Acts only when this page is on top of the stack, so a tap after another page has
            // been pushed does nothing.
            if ((Navigation.NavigationStack[Navigation.NavigationStack.Count - 1]) is JHWExistingCustomerPage)
            {
                JHWUtils.ResetLanguage();
                await LoginLogoutUtils.BackToLoginPage();
                // The terms page is pushed onto the application's main page after it returns to
                // login, not onto this page's own Navigation.
                var navigationPage = Application.Current.MainPage as NavigationPage;
                Page page = new TermandConditionsPage(DTO.SubTypeTermandConditions.Register, new Register.RegisterTermCallBack(), BrasaRex.Resources.RegisterResources.H_TermAndCond, null, TermandConditionsPage.NavigationBarMode.Close);
                await navigationPage.PushAsync(page);
            }
        }

        private void CancelButton_OnClicked(object sender, System.EventArgs eventArgs)
        {
            if ((Navigation.NavigationStack[Navigation.NavigationStack.Count - 1]) is JHWExistingCustomerPage)
            {
                NavigationUtils.GoToOverviewPageOrLoginPage();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the page can be left only
            // through the two buttons.
            return true;
        }
    }
}
