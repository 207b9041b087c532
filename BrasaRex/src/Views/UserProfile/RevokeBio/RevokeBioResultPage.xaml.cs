/*
 * Shows the outcome of a revoke request as an image, a title and a message, chosen once in the
 * constructor from the given result. The page binds to itself and hides the navigation bar. It
 * ignores the hardware back button, so Done, which returns to the navigation root, is the only way
 * out.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.UserProfile.RevokeBio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RevokeBioResultPage : ContentPage
    {
        public ImageSource Image { get; set; }
        public string ResultTitle { get; set; }
        public string ResultMessage { get; set; }

        /// <summary>
        /// An error takes precedence over Result; otherwise true shows success and false shows a
        /// processing state.
        /// </summary>
        public RevokeBioResultPage(DTO.ResultEntity result)
        {
            if (result.IsError())
            {
                Image = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                ResultMessage = result.ErrorMessage;
                ResultTitle = BrasaRex.Resources.UserProfileResources.RevokeBioResultPage_unsuccess_title;
            }
            else if ( result.Result )
            {
                Image = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigCheck.png");
                ResultTitle = BrasaRex.Resources.UserProfileResources.RevokeBioResultPage_success_title;
                ResultMessage = BrasaRex.Resources.UserProfileResources.RevokeBioResultPage_success_message;
            }
            else if (!result.Result)
            {
                Image = ImageSource.FromResource("BrasaRex.Images.DigitalLending.waiting.png");
                ResultTitle = BrasaRex.Resources.UserProfileResources.RevokeBioResultPage_success_title_processing;
                ResultMessage = BrasaRex.Resources.UserProfileResources.RevokeBioResultPage_success_message_processing;
            }

            // The auto-properties raise no change notifications, so they are all assigned before
            // the binding context is set.
            BindingContext = this;

            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Returning true consumes the back press.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
        

        private void Done_Clicked(object sender, EventArgs eventArgs)
        {
            // The returned task is not awaited.
            Navigation.PopToRootAsync();
        }
    }
}
