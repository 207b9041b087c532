/*
 * Shows the details of a newly opened account and saves the on-screen receipt as an image. The
 * constructor fills the labels and, for a deferred deep link, reports the opened account in the
 * background. OnAppearing clears the shared NDIDExistingModel and tries SaveReceipt up to three
 * times, enabling the Done button through the shared saved flag. SaveReceipt lets only one capture
 * run at a time through the saving flag. Done moves on to the walkthrough page, and the hardware
 * back button is swallowed.
 */
using System;
using System.Threading.Tasks;
using StringResources = BrasaRex.Resources.StringResources;
using NDIDResources = BrasaRex.Resources.NDIDResources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.NDIDExistingCasa;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.Views.Login;

using BrasaRex.Views.Common;


namespace BrasaRex.Views.NDID 
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDExistingOpenAccountSuccessPage : ContentPage
    {
        /// <summary>
        /// saving blocks overlapping SaveReceipt calls; manualSaved is set only by a successful
        /// save with autoSave false, and then stops any further capture.
        /// </summary>
        private bool saving = false;
        private bool manualSaved = false;
        /// <summary>
        /// Set once a capture returns a path and never reset here, so showing the page again after
        /// a success skips the retries.
        /// </summary>
        public bool saved = false;
        string savedPath;

        public string TransactionDate { get; set; }
        public string AccountName { get; set; }
        public string AccountType { get; set; }
        public string AccountNo { get; set; }

        public NDIDExistingOpenAccountSuccessPage(string transactionDate, string accountName, string accountType, string accountNo)
        {
            InitializeComponent();

            PrinoMex.Current.PostPageView("ApplyNewAccountNewAccountDetail", "ApplyNewAccount");
            NavigationPage.SetHasNavigationBar(this, false);

            try {
                // Nulls become empty strings, so the labels and the later deep-link update never
                // receive null.
                this.TransactionDate = transactionDate ?? "";
                this.AccountName = accountName ?? "";
                this.AccountType = accountType ?? "";
                this.AccountNo = accountNo ?? "";

                lbl_TransactionDate.Text = this.TransactionDate;
                lbl_AccountName.Text = this.AccountName;
                lbl_AccountNo.Text = this.AccountNo;
                lbl_AccountType.Text = this.AccountType;

                // Runs on a pool thread and is not awaited, so the constructor finishes before the
                // server update does.
                if (PrinoMex.Current.IsDeferredDeepLink)
                    Task.Run(() => UpdateDeeplink());

            } catch (Exception) { }
        }

        // try to save receipt (after 1s, 1s, 2s)
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clears the shared model as soon as the page shows, before any receipt save starts.
            NDIDExistingModel.Instance.ClearInstance();

            Device.BeginInvokeOnMainThread(async () =>
            {
                DoneButton.IsEnabled = this.saved;
                // The first two tries are quiet and show no alert; only the third try alerts on
                // failure. Done is enabled after the third try whether or not it saved, so the
                // user can always leave.
                if (!saved)
                {
                    await Task.Delay(1000);
                    await SaveReceipt(true, true);
                    if (!saved)
                    {
                        await Task.Delay(1000);
                        await SaveReceipt(true, true);
                        if (!saved)
                        {
                            await Task.Delay(2000);
                            await SaveReceipt(false, true);
                            DoneButton.IsEnabled = true;
                        }
                    }
                }

            });
        }

        private async Task<bool> SaveReceipt(bool quietMode, bool autoSave)
        {
            // A call made while another capture is running returns the current saved value without
            // capturing.
            if (!this.saving)
            {
                if (!this.manualSaved)
                {
                    this.saving = true;
                    try
                    {
                        var result = await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(this.ReceiptView, "Dalviro");
                        // A null path means the capture failed. This path resets saving and
                        // returns the previous saved value, which stays false unless an earlier
                        // attempt succeeded.
                        if (result == null)
                        {// กรณี error
                            if (!quietMode)
                            {
                                await DisplayAlert(null, NDIDResources.openaccsuccess_cannot_save, StringResources.button_ok);
                            }
                            this.saving = false;
                            return this.saved;
                        }

                        this.savedPath = result;
                        this.saved = true;
                        if (!autoSave) manualSaved = true;
                        this.DoneButton.IsEnabled = true;
                      
                        // The notification hides itself after 5000 ms.
                        TopNotificationView.ShowTopNotification(_page, NDIDResources.openaccsuccess_saved).AutoHide(5000);
                    }
                    catch (Exception)
                    {
                        if (!quietMode)
                        {
                            await DisplayAlert(null, NDIDResources.openaccsuccess_cannot_save, StringResources.button_ok);
                        }
                        this.saving = false;
                        return this.saved;
                    }
                    this.saving = false;
                }
            }
            return this.saved;
        }

        private void HowToActionImage_Tapped(object sender, EventArgs e)
        {
            // Pushes the how-to modal only while a page of this type is at the top of the
            // navigation stack.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is NDIDExistingOpenAccountSuccessPage)
            {
                PrinoMex.Current.PostEvent(
                    "ApplyNewAccount",
                    "ApplyNewAccountHowToUse",
                    "Y");
                Navigation.PushModalAsync(new NDIDExistingOpenAccountHowToPage());
            }
        }

        private void DoneButton_Clicked(object sender, EventArgs e)
        {
            // The waiting sign is removed as soon as the push is queued on the main thread, not
            // after PushAsync finishes.
            FullWaitingSign.ShowWaitingSign(this);
            PrinoMex.Current.EvdemexEvent("mtd.success", "MTD Online", "", "Click finish in open account information page", DateTime.Now);
            Device.BeginInvokeOnMainThread(async () =>
            {
                PrinoMex.Current.PostEvent(
                    "ApplyNewAccount",
                    "ApplyNewAccountSuccessDone",
                    "Y");
                await Navigation.PushAsync(new NDIDExistingWalkthroughPage());

                
            });
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Returning true marks the hardware back press as handled, so it never pops this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // stay at this page
            return true;
        }

        private async void UpdateDeeplink()
        {
            // Reports the OpenAccount status with the deep-link ID, the transaction ID and the
            // account number. The deep-link data is cleared only after this call completes without
            // throwing.
            await PrinoMex.Current.Connection.UpdateStatusDeepLinkCampaignForNDID(PrinoMex.Current.DeepLinkTranID,
                PrinoMex.Current.NDIDTransactionID.ToString(), DeferredDeeplink.DeeplinkStatus.OpenAccount, null, this.AccountNo);
            DeferredDeeplink.ClearDeepLinkData();
        }
    }
}
