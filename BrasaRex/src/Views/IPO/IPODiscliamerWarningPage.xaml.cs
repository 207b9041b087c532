/*
 * Shows a warning that the user must accept before going on with an asset. Each time the page
 * appears, both flags are reset to false. The agree button is enabled only by copying the
 * acceptance flag into the button flag. Agreeing saves consent on a background task while a
 * waiting sign covers the page, and opens the next page only when the response holds at least one
 * account. Disagreeing asks for confirmation, then returns to DebentureMenuPage.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Debenture;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.IPO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IPODiscliamerWarningPage : ContentPage
    {
        private static readonly string PageTag = nameof(IPODiscliamerWarningPage);
        private bool isAcceptWarning;
        public bool IsAcceptWarning
        {
            get => isAcceptWarning;
            set
            {
                isAcceptWarning = value;
                OnPropertyChanged(nameof(IsAcceptWarning));
            }
        }
        private bool isEnableAgreeButton;
        public bool IsEnableAgreeButton
        {
            get => isEnableAgreeButton;
            set
            {
                isEnableAgreeButton = value;
                OnPropertyChanged(nameof(IsEnableAgreeButton));
            }
        }
        private readonly DTO.AssetInfoEntity assetInfo;
        public IPODiscliamerWarningPage(DTO.AssetInfoEntity assetInfo)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.assetInfo = assetInfo;
            // Binding to the page itself lets the view bind to IsAcceptWarning and
            // IsEnableAgreeButton, whose setters raise OnPropertyChanged so those bindings
            // refresh.
            BindingContext = this;
        }
        protected override void OnAppearing()
        {
            // Reset on every appearance, so coming back from the next page requires accepting
            // again.
            IsAcceptWarning = false;
            IsEnableAgreeButton = false;
        }
        #region Button Section
        private void btnBack_Clicked(object sender, EventArgs e)
        {
            ExtentionStaticClass.PopPage(this);
        }
        private async void btnAgree_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            try
            {
                // Task.Run keeps the UI thread free while the waiting sign is shown.
                var result = await Task.Run(() =>
                {
                    return PrinoMex.Current.Connection.DebentureSaveAssetConsent();
                });

                // The error check comes first, so Account is only read from a non-null, non-error
                // result.
                if (result == null || result.IsError())
                {
                    ErrorUtils.ShowErrorDialog(this, result);
                }
                else if (result.Account == null || result.Account.Count <= 0)
                {
                    // The alert is not awaited, so the waiting sign is removed while it is still
                    // open.
                    _ = DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
                }
                else
                {
                    await Navigation.PushAsync(new IPOSuitTermPage(assetInfo, result));
                }
            }
            catch (Exception)
            {

            }
            // Reached whether the request succeeds or throws, because the catch handles every
            // exception.
            FullWaitingSign.RemoveWaitingSign(this);

        }
        private async void btnDisagree_Clicked(object sender, EventArgs e)
        {
            if (await NavigationUtils.GetCurrentPage().DisplayAlert(null, IPOResources.Error_Disclaimer, StringResources.button_ok, StringResources.button_Cancel))
            {
                DebentureHelper.SafeMutipleClickAction(() =>
                {
                    NavigationUtils.PopToPage<DebentureMenuPage>(Navigation);
                });
            }
        }
        private void UpdateIsEnableAgreeButton(object sender, EventArgs e)
        {
            // The button state follows the acceptance flag exactly.
            IsEnableAgreeButton = IsAcceptWarning;
        }
        #endregion
    }
}
