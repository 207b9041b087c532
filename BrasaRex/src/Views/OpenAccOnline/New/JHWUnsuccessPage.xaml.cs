/*
 * Shows a failed result of the JHW flow with the passed entity's error message, clears the shared
 * JHW and deferred deep-link data as soon as it is built, and routes the user onward from its
 * buttons. One error code adds a cancel button and turns done into a secondary-styled start-over
 * button. Another error code, or a missing customer profile, sends done to the overview or login
 * page. Otherwise done opens the main page when a customer ID exists, or the JHW product's content
 * detail page when it does not.
 */
using BrasaRex.Resources;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Login;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.New
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWUnsuccessPage : ContentPage
    {
        private BaseEntity _result;
        public string ResultTitle{ get; set; }
        public string ResultMessage{ get; set; }
        public JHWUnsuccessPage(BaseEntity result)
        {
            _result = result;

            ResultTitle = JHWResources.unsuccess_title;
            // result must be non-null; its ErrorMessage and ErrorCode are both read here.
            ResultMessage = result.ErrorMessage;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            if (_result.ErrorCode == "M0377")
            {
                FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.OpenAccOnline.ndid_application.png");
                DoneButton.Text = NDIDResources.existingapplication_button_start_over;
                DoneButton.SetDynamicResource(StyleProperty, "Style-Button-Secondary");

                // The added star column holds the cancel button, placed at column 1, row 0 beside
                // the existing done button.
                ButtonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                var cancelButton = new Button { Text = RegisterResources.CANCEL };
                cancelButton.SetDynamicResource(StyleProperty, "Style-Button-Primary");
                cancelButton.Clicked += CancelButton_Clicked;
                ButtonGrid.Children.Add(cancelButton, 1, 0);                
            }

            // Shared flow state is cleared as soon as the page is built, whichever button is later
            // pressed.
            PrinoMex.Current.ClearJHWData();

            if (PrinoMex.Current.IsDeferredDeepLink)
                DeferredDeeplink.ClearDeepLinkData();
        }

        private async void Done_Clicked(object sender, EventArgs eventArgs)
        {
            // Becomes false once a branch has navigated, so at most one navigation runs per click.
            var condition = true;
            JHWUtils.ResetLanguage();
            if (_result.ErrorCode == "M0387" ||
                _result.ErrorCode == "NDID_TIMEOUT_EXCEED")
            {
                condition = false;

                NavigationUtils.GoToOverviewPageOrLoginPage();
            }

            if (condition == true && PrinoMex.Current.CustomerProfile == null)
            {
                condition = false;
                NavigationUtils.GoToOverviewPageOrLoginPage();
            }

            if (condition)
            {
                // The whitespace check alone already covers empty; a blank ID counts as no
                // customer.
                if (!String.IsNullOrEmpty(PrinoMex.Current.CustomerProfile.CustomerID) &&
                    !String.IsNullOrWhiteSpace(PrinoMex.Current.CustomerProfile.CustomerID))
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage(), 0);
                }
                else
                {
                    var productID = PrinoMex.Current.JHWProductID;
                    // The language reset above is undone only on this content detail path.
                    JHWUtils.SetLanguage();
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new Content.ContentDetailPage(productID), 1);
                }
            }
        }

        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            JHWUtils.ResetLanguage();
            NavigationUtils.GoToOverviewPageOrLoginPage();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the page can be left only
            // through its buttons.
            return true;
        }
    }
}
