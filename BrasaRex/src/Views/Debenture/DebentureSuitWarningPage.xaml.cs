/*
 * Presents a suitability risk warning and records the user's low-risk consent before redemption.
 * The page is its own binding context, so the checkbox handler copies IsAcceptWarning into
 * IsEnableAgreeButton, and OnAppearing resets both to false each time the page shows. Agreeing
 * saves consent on a background task behind a full waiting sign, then pushes the redeem-account
 * page with the account list given to the constructor. Disagreeing pops back to the asset list
 * page.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Debenture
{
    public partial class DebentureSuitWarningPage : ContentPage
    {
        private static readonly string PageTag = "DebentureSuitWarningPage";
        private bool isAcceptWarning;
        public bool IsAcceptWarning { get => isAcceptWarning; set { isAcceptWarning = value; OnPropertyChanged(nameof(IsAcceptWarning)); } }
        private bool isEnableAgreeButton;
        public bool IsEnableAgreeButton { get => isEnableAgreeButton; set { isEnableAgreeButton = value; OnPropertyChanged(nameof(IsEnableAgreeButton)); } }
        private AccountList savingAccountList;
        public DebentureSuitWarningPage(AccountList savingAccountList)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.savingAccountList = savingAccountList;
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            IsAcceptWarning = false;
            IsEnableAgreeButton = false;
        }

        private void btnBack_Clicked(System.Object sender, System.EventArgs e)
        {
            ExtentionStaticClass.PopPage(this);
        }

        private async void btnAgree_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            try
            {
                // Task.Run keeps the consent call off the UI thread.
                ResultEntity result = await Task.Run(() => PrinoMex.Current.Connection.DebentureSaveSuitabilityRiskLowConsent());
                // Each early return removes the waiting sign itself, because returning skips the
                // removal at the end of the method.
                if (result == null || result.IsError())
                {
                    ErrorUtils.ShowErrorDialog(this, result);
                    FullWaitingSign.RemoveWaitingSign(this);
                    return;
                }
                // A result with no error but with Result false still counts as a failure and shows
                // a generic message.
                if (!result.Result)
                {
                    _ = DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
                    FullWaitingSign.RemoveWaitingSign(this);
                    return;
                }
                await Navigation.PushAsync(new DebentureRedeemAccountPage(savingAccountList));
            } catch (Exception)
            {
            }
            // Reached after a successful push or a caught exception, so the sign is cleared either
            // way.
            FullWaitingSign.RemoveWaitingSign(this);
        }

        private void btnDisagree_Clicked(object sender, EventArgs e)
        {
            DebentureHelper.SafeMutipleClickAction(() =>
            {
                NavigationUtils.PopToPage<DebentureAssetListPage>(Navigation);
            });
        }

        private void chkSuitWarning_Checked(object sender, EventArgs e)
        {
            IsEnableAgreeButton = IsAcceptWarning;
        }
    }
}
