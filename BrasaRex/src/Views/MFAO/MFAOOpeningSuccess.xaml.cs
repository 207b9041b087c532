/*
 * Shows a confirmation page after a mutual fund account is opened. It binds the holder name,
 * redemption account number, branch and a timestamp taken from an MFAOInfoEntity, or fixed sample
 * values when the app runs in "sim" mode. OnAppearing logs a page view and, on first appearance,
 * queues Loading on a worker thread, which returns to the main thread to fill the bound properties
 * through MainLoadForm. The hardware back button is swallowed, so the page is left through
 * Next_Clicked, which builds an AccountEntity from the opened account number and pushes the
 * transaction page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

using Rg.Plugins.Popup.Services;

using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml.Diagnostics;
using BrasaRex.DTO;
using BrasaRex.SAL;
using Newtonsoft.Json;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MutualFund;

namespace BrasaRex.Views.MFAO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MFAOOpeningSuccess : ContentPage
    {
        /// <summary>
        /// Captured once when the page is constructed, so the shown time is when the page was
        /// built, not when it appeared.
        /// </summary>
        DateTime dateTimeNow = DateTime.Now;
        string holderName = "";
        string dateTime;
        string accName;
        string accNoDisplay;
        string accBranchName;
        private bool IsFirstLoad { get; set; } = true;
        public MFAOInfoEntity MFAOInfo;
        public string AccNo { get; set; }
        public string OpenAccountNo { get; set; }
        /// <summary>
        /// Each setter raises OnPropertyChanged with its own name so XAML bindings against the page
        /// itself refresh.
        /// </summary>
        public string Datetime
        {
            get { return this.dateTime; }
            set
            {
                this.dateTime = value;
                OnPropertyChanged("Datetime");
            }
        }
        public string HolderName
        {
            get { return this.holderName; }
            set
            {
                this.holderName = value;
                OnPropertyChanged("HolderName");
            }
        }

        public string AccName
        {
            get { return this.accName; }
            set
            {
                this.accName = value;
                OnPropertyChanged("AccName");
            }
        }

        public string AccNoDisplay
        {
            get { return this.accNoDisplay; }
            set
            {
                this.accNoDisplay = value;
                OnPropertyChanged("AccNoDisplay");
            }
        }

        public string AccBranchName
        {
            get { return this.accBranchName; }
            set
            {
                this.accBranchName = value;
                OnPropertyChanged("AccBranchName");
            }
        }
        public MFAOOpeningSuccess(MFAOInfoEntity MFAOInfo, string OpenAccountNo)
        {
            InitializeComponent();
            // Writes the backing field directly, so no change notification fires; the binding
            // reads it when BindingContext is set at the end of the constructor.
            this.accName = MFAOInfo.Name + " " + MFAOInfo.Lastname;
            this.MFAOInfo = MFAOInfo;
            this.OpenAccountNo = OpenAccountNo;
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
        }
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                PrinoMex.Current.PostPageView("ApplyMfAccountSummary", "ApplyMf");
                // IsFirstLoad is cleared only after the form is filled, so returning to this page
                // later does not reload it.
                if (IsFirstLoad)
                {
                    Task.Run(Loading);
                }
            }
            catch (Exception e)
            {
            }
        }
        async Task Loading()
        {
            try
            {
                // Bound properties are set on the main thread; MainLoadForm catches its own
                // errors, so the dialog below only sees failures in queuing this delegate.
                Device.BeginInvokeOnMainThread(() =>
                {
                    MainLoadForm();
                    this.IsFirstLoad = false;
                    this.BindingContext = this;
                });
            }
            catch (Exception ee)
            {
                await ErrorUtils.ShowErrorDialog(this, ee);
            }
        }
        void MainLoadForm()
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    HolderName = "สมชาย ใจดี";
                    AccName = "นายสมชาย ใจดี";
                    AccNo = "1234567891";
                    // Splits ten digits 3-1-5-1, e.g. "1234567891" becomes "123-4-56789-1".
                    AccNoDisplay = AccNo.Substring(0, 3) + "-" + AccNo.Substring(3, 1) + "-" + AccNo.Substring(4, 5) + "-" + AccNo.Substring(9, 1);
                    if (PrinoMex.Current.Language == "th")
                    {
                        AccBranchName = "พระราม 3";
                    }
                    else
                    {
                        AccBranchName = "Rama 3";
                    }
                }
                else
                {
                    // Both parts are required; otherwise HolderName stays the empty string it was
                    // initialised with.
                    if (MFAOInfo.Name != null && MFAOInfo.Lastname != null)
                    {
                        HolderName = MFAOInfo.Name + " " + MFAOInfo.Lastname;
                    }

                    if (MFAOInfo.RedemptAccNo != null)
                    {
                        AccNo = MFAOInfo.RedemptAccNo;
                        // Same 3-1-5-1 split; an account number shorter than ten characters
                        // throws, the catch below swallows it, and the branch and time are then
                        // left unset.
                        AccNoDisplay = AccNo.Substring(0, 3) + "-" + AccNo.Substring(3, 1) + "-" + AccNo.Substring(4, 5) + "-" + AccNo.Substring(9, 1);
                    }

                    if (MFAOInfo.RedemptAccBranch != null)
                    {
                        AccBranchName = MFAOInfo.RedemptAccBranch;
                    }
                    // Date in "dd MMM yyyy" form, a newline, then the time from the
                    // ToTimeStringFormat extension; in sim mode this is never set and stays null.
                    Datetime = dateTimeNow.ToString("dd MMM yyyy") + Environment.NewLine + dateTimeNow.ToTimeStringFormat(true, false);
                }
            }
            catch (Exception ee)
            {

            }
        }
        private void BackButton_Clicked(object sender, EventArgs e)
        {
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the Android back button does not
            // pop this page.
            return true;
        }
        void Next_Clicked(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("ApplyMf", "ClickApplyMfBuyMf", "Y");
                // Disabled so repeated taps cannot push several transaction pages; it is
                // re-enabled after the push completes.
                btnNext.IsEnabled = false;
                AccountEntity accountEntity = new AccountEntity();

                // Uses the newly opened account number passed to the constructor, not the
                // redemption account shown on screen.
                accountEntity.AccNo = OpenAccountNo;
                accountEntity.AccName = MFAOInfo.Name + " " + MFAOInfo.Lastname;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The waiting sign covers the page while the push is awaited and is removed
                    // once navigation returns.
                    Custom.FullWaitingSign.ShowWaitingSign(this);
                    await NavigationUtils.PushPageWithoutTabBar(this, new MutualFundTransactionPage(accountEntity));
                    Custom.FullWaitingSign.RemoveWaitingSign(this);
                    btnNext.IsEnabled = true;
                });
            }
            catch (Exception ex)
            {
            }
        }
    }
}
