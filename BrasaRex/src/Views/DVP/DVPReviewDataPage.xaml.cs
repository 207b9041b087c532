/*
 * Shows data for review and lets the user confirm it, reject it or leave the flow. The constructor
 * stores the entity and partner ID, builds the view, then hides the part of the view that does not
 * apply to that partner. Confirming calls DVPUtils.DVPVerifyFlow with true; rejecting, once the
 * alert is accepted, calls it with false. Cancelling clears the flow's data and navigates to a new
 * main page.
 */
using System;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

using BrasaRex.DTO.DVP;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;

using Rg.Plugins.Popup.Services;

using ZXing.Mobile;

namespace BrasaRex.Views.DVP
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DVPReviewDataPage : ContentPage
	{
        private DVPReviewDataEntity reviewData = new DVPReviewDataEntity();
        private string partnerID = "";

        public DVPReviewDataPage (DVPReviewDataEntity reviewData, string partnerID)
		{
            this.reviewData = reviewData;
            this.partnerID = partnerID;

			InitializeComponent ();

            // UpdateUI must run after InitializeComponent, because it uses the named controls that
            // call creates.
            UpdateUI();

            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
		}

        private void UpdateUI()
        {
            // Upper-casing makes the match case-insensitive, so "airpay" hides AccnoStack; any
            // other partner ID leaves both stacks visible.
            switch (partnerID.ToUpper())
            {
                case "KB001":
                    NDIDStack.IsVisible = false;
                    AccnoLabel.Text = AccountUtils.GetDisplayAccountNo(reviewData.AccountNo);
                    break;
                case "AIRPAY":
                    AccnoStack.IsVisible = false;
                    break;
            }
        }

        void CorrectButton_Clicked(object sender, EventArgs e)
        {
            DVPUtils.DVPVerifyFlow(true);
        }

        void IncorrectButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var result = await DisplayAlert("", 
                        DVPResources.dvp_review_data_popup_message, 
                        DVPResources.dvp_review_data_popup_confirm, 
                        DVPResources.dvp_review_data_popup_notconfirm);

                    // Only accepting the alert calls DVPVerifyFlow(false); declining leaves the
                    // user on this page.
                    if (result)
                    {
                        DVPUtils.DVPVerifyFlow(false);
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        void Cancel_Clicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    DVPUtils.DVPClearData();
                    await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage());
                });
            }
            catch (Exception)
            {
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so the page can only be
            // left through its buttons.
            return true;
        }
    }
}
