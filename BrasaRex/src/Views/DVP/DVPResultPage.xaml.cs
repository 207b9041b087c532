/*
 * Shows the result page at the end of the DVP flow. The properties start with the failure image
 * and title, and the constructor switches them to the success values only when isSuccess is true.
 * The page binds to itself, hides the navigation bar and blocks the hardware back button, so the
 * user can leave only through the two handlers. Both handlers clear the DVP data first, then
 * either reset the stack to the main page or open the partner link.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.SAL;

namespace BrasaRex.Views.DVP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DVPResultPage : ContentPage
    {
        public ImageSource Image { get; set; } = ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_unsusscess.png");
        public string TxtTitle { get; set; } = DVPResources.dvp_result_unsuccess_title;
        public string TxtMessage { get; set; } 
        public string TxtTitleAdded { get; set; }
        public string TxtLinkButton { get; set; } 

        private bool isSuccess { get; set; }
        private string redirectTo { get; set; } = "";
        private bool isShowLinkButton { get; set; }

        public DVPResultPage(string TxtTitleAdded = null, string TxtMessage = null, bool isSuccess = false, string linkApp = null)
        {
            // The link is shown only when linkApp is non-empty, and only on success, because
            // Loading reads this flag and runs only then.
            isShowLinkButton = !string.IsNullOrEmpty(linkApp) ? true : false;
            this.isSuccess = isSuccess;
            this.TxtMessage = TxtMessage;
            this.TxtTitleAdded = TxtTitleAdded;
            // Loading sets ShowLinkGrid and ButtonGrid, so it must run after InitializeComponent.
            InitializeComponent();
            if (isSuccess)
            {
                redirectTo = linkApp;
                Loading();
            }
            NavigationPage.SetHasNavigationBar(this, false);
            // This is set last, after Loading has changed TxtTitle, Image and TxtLinkButton,
            // because these properties raise no change notification and are read only here.
            BindingContext = this;
        }
        private void Loading()
        {
            try
            {
                if (isShowLinkButton)
                {
                    ShowLinkGrid.IsVisible = true;
                    ButtonGrid.IsVisible = false;
                    TxtLinkButton = string.Format(DVPResources.dvp_result_link_to_partner, PrinoMex.Current.DVPPartnerName);
                }
                TxtTitle = DVPResources.dvp_result_success_title;
                // A non-empty TxtTitleAdded overrides the success title, while a null one keeps
                // dvp_result_success_title.
                TxtTitle = !string.IsNullOrEmpty(TxtTitleAdded) ? TxtTitleAdded : TxtTitle;
                Image = ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_check_green.png");
                
            }
            catch (Exception e)
            {
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so the user cannot step back into the flow.
            return true;
        }
        private async void Done_Clicked(object sender, EventArgs args)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                // The waiting sign is removed as soon as this work is queued, without waiting for
                // the navigation to finish.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    DVPUtils.DVPClearData();
                    await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage(), 0);
                });
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception e)
            {
            }
        }        
        private async void GoToPartnerApp_Clicked(object sender, EventArgs args)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    DVPUtils.DVPClearData();
                    // redirectTo holds the linkApp value, which the constructor assigns only on
                    // success.
                    Device.OpenUri(new Uri(redirectTo));
                });
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception e)
            {
            }
        }
    }
}
