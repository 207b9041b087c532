/*
 * Shows a confirmation page after an annual privilege is redeemed, with the customer's address,
 * the privilege name and the redemption date. Each time the page appears, a background task shows
 * a waiting sign and queues the layout setup on the main thread. If filling in the layout throws,
 * the page navigates to a red failure screen instead. A shared flag stops that failure navigation
 * from being queued twice within one appearance.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.RENVILIA.Feature.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE.Feature.Privileges.Annual
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnnualRedeemSuccess : ContentPage
    {
        private string _privilegeName;
        private DateTime _redeemDate;
        private AnnualRedeemSuccessMode _mode;
        /// <summary>
        /// Set by the first failure handler so that any later handler returns early. It is cleared
        /// on each appearance and again when the layout starts.
        /// </summary>
        private bool _exceptionFlag;

        public AnnualRedeemSuccess(AnnualRedeemSuccessMode mode, string privilegeName, DateTime redeemDate)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            _mode = mode;
            _privilegeName = privilegeName;
            _redeemDate = redeemDate;
        }



        protected override void OnAppearing()
        {
            base.OnAppearing();
            _exceptionFlag = false; // reset this
            // Loading runs on a thread-pool thread, so the UI updates it causes are marshalled
            // back through Device.BeginInvokeOnMainThread.
            Task.Run(Loading);
        }

        private async Task Loading()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                // The layout work is only queued, not awaited, so exceptions it raises are caught
                // by its own handler rather than the catch below.
                Device.BeginInvokeOnMainThread(SetLayoutInitial);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (_exceptionFlag) return;
                    _exceptionFlag = true;
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new KSEFinalScreen(Mode.RED,
                            KSEResources.kse_privilegePage_annual, KSEResources.kse_finalpage_redeemfailed_header,
                            KSEResources.kse_error_message, KSEResources.kse_done, null), 1);
                });
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private async void SetLayoutInitial()
        {
            try
            {
                _exceptionFlag = false; // reset this

                // Only history mode shows the back and home signs; other modes keep the bar's
                // defaults.
                if (_mode == AnnualRedeemSuccessMode.HISTORY_REDEEM)
                {
                    NavigationBar.IsBackSignVisible = true;
                    NavigationBar.IsHomeSignVisible = true;
                }

                AddressLabel.Text = RENVILIACustomerInformation.Current.CustomerDetail.Address + " " + RENVILIACustomerInformation.Current.CustomerDetail.Postcode;
                var year = _redeemDate.Year;
                // Thai display uses the Buddhist-era year, so 2024 becomes 2567. Day and month
                // still come from the DateTime itself.
                if (PrinoMex.Current.Language.Equals("th")) year += 543;
                PrivilegeNameLabel.Text = _privilegeName;
                RedeemDateLabel.Text =
                    KSEResources.kse_redeemSuccessWithCode_redeemDate_label + " " +
                    _redeemDate.ToString("dd MMMM") + " " + year.ToString();
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (_exceptionFlag) return;
                    _exceptionFlag = true;
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new KSEFinalScreen(Mode.RED,
                            KSEResources.kse_privilegePage_annual, KSEResources.kse_finalpage_redeemfailed_header,
                            KSEResources.kse_error_message, KSEResources.kse_done, null), 1);
                });
            }
        }


        private async void OnMainMenuClicked(object sender, EventArgs e)
        {
            await NavigationUtils.PushAndRemoveNavigationStack(this, new PrivilegePage(), 1);
        }
    }
}
