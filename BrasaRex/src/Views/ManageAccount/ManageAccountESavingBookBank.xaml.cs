/*
 * Shows an account's e-savings book bank details and lets the user save the displayed book bank as
 * an image, then share it. The constructor stores the account number and calls LoadData, which
 * fetches the details and fills the name, branch and account-number labels. Tapping save runs
 * SaveReceipt, which captures the MyBookBank view through the ICaptureService dependency and
 * records the returned path. Sharing reads that path, so a save must succeed before a share can go
 * ahead.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.SAL;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using BrasaRex.Views.Common;

namespace BrasaRex.Views.ManageAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManageAccountESavingBookBank : ContentPage
    {
        /// <summary>
        /// Account number whose e-book-bank data LoadData fetches.
        /// </summary>
        string accountno;
        /// <summary>
        /// True while a capture is running, so a second tap does not start another save.
        /// </summary>
        bool saving;
        /// <summary>
        /// Set after a successful capture and returned by SaveReceipt; once true it stays true.
        /// </summary>
        public bool saved;
        bool manualSaved;
        /// <summary>
        /// Path returned by the capture service; ShareActionImage_Tapped refuses to share while it
        /// is null or empty.
        /// </summary>
        string savedPath;

        public ManageAccountESavingBookBank(string accountno)
        {
            this.accountno = accountno;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            LoadData();
        }

        private void LoadData()
        {
            // The fetch and label updates run inside a main-thread callback, so the constructor
            // returns before any data arrives.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var bookbank = await PrinoMex.Current.Connection.GetDataOfEBookBank(accountno);
                if (bookbank == null)
                {
                    await ErrorUtils.ShowErrorDialog(this, bookbank);
                    return;
                }
                AccNameTH.Text = bookbank.AccName;
                AccNameEN.Text = bookbank.AccNameEN;
                BranchNameTH.Text = bookbank.BranchName;
                BranchNameEN.Text = bookbank.BranchNameEN;
                Accno.Text = AccountUtils.GetDisplayAccountNo(bookbank.AccNo);
            });

            // In "sim" mode the labels get fixed sample values straight away, without depending on
            // the fetch.
            if (PrinoMex.Current.Mode == "sim")
            {
                AccNameTH.Text = "นางสาว มาลี ทดสอบ";
                AccNameEN.Text = "MISS MALEE THODSOB";
                BranchNameTH.Text = "สาขาพระราม3";
                BranchNameEN.Text = "Rama 3 Branch";
                Accno.Text = AccountUtils.GetDisplayAccountNo("7771234567");
            }
        }

        /// <summary>
        /// Not quiet, so capture failures are shown to the user; the returned bool is ignored here.
        /// </summary>
        public async void SaveActionImage_Tapped(object sender, EventArgs e)
        {
            await SaveReceipt(false, false);
        }

        /// <summary>
        /// quietMode suppresses the failure alerts; the result is the saved flag.
        /// </summary>
        private async Task<bool> SaveReceipt(bool quietMode, bool autoSave)
        {
            // If a save is already running or manualSaved is set, no capture happens, but the
            // reset below still runs.
            if (!saving && !manualSaved)
            {
                saving = true;
                // The save icon is dimmed while the capture is in progress.
                SaveActionImage.Opacity = 0.6;
                try
                {
                    var captureService = DependencyService.Get<ICaptureService>();
                    // A null result is treated as failure, and only a non-null path is kept for
                    // sharing.
                    var result = await captureService.SaveToPhotoAlbum(MyBookBank, "Dalviro");
                    if (result == null)
                    {
                        if (!quietMode)
                        {
                            await DisplayAlert(null, BrasaRex.Resources.TransferResources.receipt_message_cannot_save_receipt, BrasaRex.Resources.StringResources.button_ok);
                        }
                    }
                    else
                    {
                        savedPath = result;
                        saved = true;

                        var view = new TopNotificationView("", null);
                        var button1 = TopNotificationView.ShowTopNotification(this, BrasaRex.Resources.NewLoanResources.loan_esaving_bookbank_saved_receipt);
                        // The success notification hides itself after 5000 ms.
                        button1.AutoHide(5000);
                    }
                }
                catch (Exception ex)
                {
                    if (!quietMode)
                    {
                        await DisplayAlert(null, BrasaRex.Resources.TransferResources.receipt_message_cannot_save_receipt, BrasaRex.Resources.StringResources.button_ok);
                    }
                }
            }

            // Runs on every path, including the skipped case, restoring the icon and clearing the
            // saving flag.
            SaveActionImage.Opacity = 1.0;
            saving = false;
            return saved;
        }

        public void ShareActionImage_Tapped(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(savedPath))
            {
                DisplayAlert(null, "Could not share receipt because the receipt has not been saved.", BrasaRex.Resources.StringResources.button_ok);
                return;
            }

            var captureService = DependencyService.Get<ICaptureService>();
            captureService.Share(MyBookBank, savedPath);
            // The share icon is swapped once the share has been requested.
            ShareActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_share_edited.png");
        }

        void Back_Clicked(object sender, EventArgs eventArgs)
        {
            // Removes this page from the navigation stack.
            Navigation.PopAsync();
        }
    }
}
