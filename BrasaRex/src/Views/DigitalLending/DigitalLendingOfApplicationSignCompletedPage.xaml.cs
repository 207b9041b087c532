/*
 * Shows the outcome of signing a lending application, replacing the layout's image and messages
 * with failure content when the result reports an error; its done handler leaves the page for the
 * overview page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfApplicationSignCompletedPage : ContentPage
    {
        public DigitalLendingOfApplicationSignCompletedPage(ResultEntity result)
        {
            InitializeComponent();
            // Only the error case changes the displayed content, and the error message comes from
            // the result itself.
            if (result.IsError())
            {
                FlowComplated.ImageFlow = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                FlowComplated.MessageTitle = BrasaRex.Resources.DigitalLendingResources.sign_ploan_result_title_failed;
                FlowComplated.MessageDetail = result.ErrorMessage;
            }
            NavigationPage.SetHasNavigationBar(this, false);
        }

        public async void DoneButton_Clicked(object sender, EventArgs e)
        {
            // The pop is awaited, so the overview navigation starts only after this page has been
            // removed.
            await Navigation.PopAsync();
            Services.NavigationUtils.GoToOverviewPage();
        }
    }
}
