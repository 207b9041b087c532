/*
 * Shows the outcome of a document signing step. An error result replaces the display's image and
 * title with failure ones, shows the result's error message, and is tracked as an error page view
 * and element; success is only tracked. The done handler pops this page before moving to the
 * overview page.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin.Sign
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinApplicationSignCompletedPage : ContentPage
    {
        public IFinApplicationSignCompletedPage(ResultEntity result)
        {
            InitializeComponent();

            if (result.IsError())
            {
                FlowComplated.ImageFlow = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                FlowComplated.MessageTitle = IFinResources.ifin_app_sign_ploan_result_title_failed;
                FlowComplated.MessageDetail = result.ErrorMessage;
                PrinoMex.Current.PostPageView("iFinDocumentSigningError", "ApplyIFin");
                // Sends along the same error message that was just placed on the display.
                PrinoMex.Current.PostElement("ApplyIFin", "iFinDocumentSigningError", FlowComplated.MessageDetail);
            }
            else
                PrinoMex.Current.PostPageView("iFinDocumentSigningCompleted", "ApplyIFin");

            NavigationPage.SetHasNavigationBar(this, false);
        }

        public async void DoneButton_Clicked(Object sender, EventArgs e)
        {
            await Navigation.PopAsync();
            NavigationUtils.GoToOverviewPage();
        }
    }
}
