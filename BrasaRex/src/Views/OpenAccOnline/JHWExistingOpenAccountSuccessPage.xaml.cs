/*
 * Shows the confirmation page after an existing customer opens a new account, and saves an image
 * of the receipt view to the photo album. OnAppearing fires the analytics events, clears the
 * shared JHWExistingModel and tries the save up to three times. The saving and saved flags link
 * those attempts to the debit card button. That button is enabled only after a successful save or
 * after the last retry, and it leads to the debit card application or back to the main page,
 * depending on the circuit breaker check.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Common;

namespace BrasaRex.Views.OpenAccOnline
{

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JHWExistingOpenAccountSuccessPage : ContentPage
	{
		/// <summary>
		/// Set while a save is running, so a second SaveReceipt call during that time does nothing.
		/// </summary>
		private bool saving = false;
		/// <summary>
		/// Set only after a successful save made with autoSave false; once set, every later
		/// SaveReceipt call is skipped.
		/// </summary>
		private bool manualSaved = false;
		public bool saved = false;
		private string savedPath = null;

		public string TransactionDate { get; set; }
		public string AccountName { get; set; }
		public string AccountType { get; set; }
		public string AccountNo { get; set; }

		/// <summary>
		/// Null arguments become empty strings, so the labels never show null and the Replace call
		/// on AccountNo in the click handler does not get a null value.
		/// </summary>
		public JHWExistingOpenAccountSuccessPage(string transactionDate, string accountName, string accountType, string accountNo)
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);

            try
            {
				TransactionDate = transactionDate ?? "";
				AccountName = accountName ?? "";
				AccountType = accountType ?? "";
				AccountNo = accountNo ?? "";
                lbl_TransactionDate.Text = TransactionDate;
                lbl_AccountName.Text = AccountName;
                lbl_AccountNo.Text = AccountNo;
                lbl_AccountType.Text = AccountType;

                // Runs the deep link status update on a background task, so the constructor does
                // not wait for the network call.
                if (PrinoMex.Current.IsDeferredDeepLink)
                    _ = System.Threading.Tasks.Task.Run(() => UpdateDeeplink());
            }
            catch (Exception) { }
		}
		protected override void OnAppearing()
		{
			base.OnAppearing();

			PrinoMex.Current.PostPageViewJadhai("JHNewAcctSuccess", "JHApplyAccount_ExistCust");

            string type = "JadHaiD";
            string label = "syrorel_apply_JadHaiD_success";
            PrinoMex.Current.SendAnalyticsEvent("syrorel_apply_JadHaiD", label, type);
            PrinoMex.Current.SendFbAnalyticsEvent("fb_mobile_purchase", label, type);

            JHWExistingModel.Instance.ClearInstance();

            // The first two retries are quiet and show no alert on failure. The third is not
            // quiet, so a failure there shows the cannot-save alert. The button is then enabled
            // anyway, so the user can still go on without a saved receipt.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Button เปิดบัตรหนี้ active ตอนหลัง save รูปเสร็จเท่านั้น
                RegisterDebitCardButton.IsEnabled = this.saved;
                if (this.saved == false)
                {
                    // ลอง save ใหม่ สูงสุด 3 ครั้ง
                    await System.Threading.Tasks.Task.Delay(1000);
                    await SaveReceipt(true, true);
                    if (this.saved == false)
                    {
                        await System.Threading.Tasks.Task.Delay(1000);
                        await SaveReceipt(true, true);
                        if (this.saved == false)
                        {
                            await System.Threading.Tasks.Task.Delay(2000);
                            await SaveReceipt(false, true);
                            RegisterDebitCardButton.IsEnabled = true;
                        }
                    }
                }
            });
		}

        private async System.Threading.Tasks.Task<bool> SaveReceipt(bool quietMode, bool autoSave)
        {
            if (this.saving == false && manualSaved == false)
            {
                saving = true;
                try
                {
                    // A non-null result is taken as the stored image's path, and null as a failed
                    // save.
                    var result = await DependencyService.Get<BrasaRex.Services.ICaptureService>().SaveToPhotoAlbum(ReceiptView, "Dalviro");
                    if (result != null)
                    {
                        savedPath = result;
                        saved = true;
                        if (autoSave == false)
                        {
                            manualSaved = true;
                        }
                        RegisterDebitCardButton.IsEnabled = true;
                        TopNotificationView.ShowTopNotification(_page, JHWResources.openaccsuccess_saved).AutoHide(5000);
                    }
                    else if (quietMode == false)
                    {
                        await DisplayAlert(null, JHWResources.openaccsuccess_cannot_save, StringResources.button_ok);
                    }
                }
                catch (Exception)
                {
                    if (quietMode == false)
                    {
                        await DisplayAlert(null, JHWResources.openaccsuccess_cannot_save, StringResources.button_ok);
                    }
                }
                // Reset after the try/catch so the next retry in OnAppearing can run.
                saving = false;
            }
            // Gives the current saved flag, even when this call was skipped because another save
            // was still running.
            return saved;
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the user cannot go back into the
        /// account-opening flow.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private void HowToActionImage_Tapped(object sender, EventArgs e)
        {
            // Pushes only when this page is on top of the stack, so fast repeated taps do not
            // stack several how-to pages.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is JHWExistingOpenAccountSuccessPage)
            {
                Navigation.PushAsync(new JHWExistingOpenAccountHowToPage());
            }
        }

        private void RegisterDebitCardButton_Clicked(object sender, EventArgs e)
        {
            Views.Custom.FullWaitingSign.ShowWaitingSign(this);
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Removes the dashes before the number goes to the debit card page, for example
                // "123-4-56789-0" becomes "1234567890".
                AccountNo = AccountNo.Replace("-", "");

                // Fetches the circuit breaker state again when it is missing or holds an error,
                // and keeps the cached state otherwise.
                if (PrinoMex.Current.DCardCircuitBreakers == null || PrinoMex.Current.DCardCircuitBreakers.IsError())
                    PrinoMex.Current.DCardCircuitBreakers = await PrinoMex.Current.Connection.GetDCardCircuitBreaker();

                // A false check opens the debit card application. Otherwise the stack is reset to
                // the main page.
                if (!PrinoMex.Current.Connection.CheckCircuitBreakerDCard(PrinoMex.Current.DCardCircuitBreakers, DTO.OpenAccOnline.JHWDebitcardMenu.Apply_Card, this, true))
                    await Services.NavigationUtils.PushAndRemoveNavigationStack(this, new ApplyDebitCard.ApplyDebitCardPage(this.AccountNo), 1);
                else
                    await Services.NavigationUtils.PushAndRemoveNavigationStack(this, Services.NavigationUtils.CreateMainPage());
                Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            });
        }

        private async void UpdateDeeplink()
        {
            // Reports this account number as the OpenAccount status for the current deferred deep
            // link transaction.
            await PrinoMex.Current.Connection.UpdateStatusDeepLinkCampaignForNDID(
                PrinoMex.Current.DeepLinkTranID,
                PrinoMex.Current.JHWTransactionID.ToString(),
                Login.DeferredDeeplink.DeeplinkStatus.OpenAccount,
                null,
                AccountNo);
        }
    }
}
