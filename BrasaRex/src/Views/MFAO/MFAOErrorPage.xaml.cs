/*
 * Shows a full-screen failure page after an account opening attempt, with its own properties as
 * the binding source for title, message, image, phone and branch texts. The constructor keeps the
 * resource defaults for title and image unless non-null values are passed, and always replaces the
 * message. Tapping the branch name opens a locate page modally, and tapping the phone dials a
 * fixed number. The back button either resets the stack to the main page or, for the flip flow,
 * looks up the main account in the background and moves on to a fund-purchase disclaimer. The
 * hardware back button is swallowed.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.SAL;
using Xamarin.Forms;

namespace BrasaRex.Views.MFAO
{
    public partial class MFAOErrorPage : ContentPage
    {
        /// <summary>
        /// Raises a change notification, so bound views also follow changes made after the page is
        /// shown.
        /// </summary>
        public bool IsVisibleStack
        {
            get {
                return _IsVisibleStack;
            }
            set {
                _IsVisibleStack = value;
                OnPropertyChanged("IsVisibleStack");
            }
        }

        bool _IsVisibleStack;

        /// <summary>
        /// Chooses which of the two paths Back_Clicked takes; when it is true, MFAOInfo is
        /// dereferenced there.
        /// </summary>
        bool fromFlip = false;

        private BrasaRex.DTO.FlipInfoEntity MFAOInfo { get; set; }

        string CallNumber { get; set; } = BrasaRex.Resources.MFAOResources.brancePhone;

        public string TxtBtnBack { get; set; } = BrasaRex.Resources.MFAOResources.btnFinish;
        public string TxtTitle { get; set; } = BrasaRex.Resources.MFAOResources.account_opening_unsuccess;
        public string TxtMessage { get; set; } = BrasaRex.Resources.MFAOResources.account_opening_unsuccess_body;
        public string TxtBranchPhone { get; set; } = BrasaRex.Resources.MFAOResources.Hotline_1572;
        public string TxtBranchName { get; set; } = BrasaRex.Resources.MFAOResources.Dalviro_Branchs_List;

        public Xamarin.Forms.ImageSource Image { get; set; } = ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_unsusscess.png");

        /// <summary>
        /// The parameters share names with the properties, so the body uses "this." to reach the
        /// properties.
        /// </summary>
        public MFAOErrorPage(string TxtMessage, string TxtTitle = null, ImageSource Image = null, bool IsVisibleStack = false, bool FromFlip = false, BrasaRex.DTO.FlipInfoEntity MFAOInfo = null)
        {
            InitializeComponent();

            if(TxtTitle != null)
            {
                this.TxtTitle = TxtTitle;
            }

            this.TxtMessage = TxtMessage;
            this.IsVisibleStack = IsVisibleStack;

            this.msgDisplay.AutomationIdTitle = "lbl_warningheader_mutualfund";
            this.msgDisplay.AutomationIdDetail = "lbl_warningdetail_mutualfund";

            if (Image != null)
            {
                this.Image = Image;
            }

            this.fromFlip = FromFlip;
            this.MFAOInfo = MFAOInfo;

            NavigationPage.SetHasNavigationBar(this, false);
            // Set last, so the binding reads the final values of the plain auto-properties, which
            // raise no change notifications of their own.
            this.BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        async void BranchName_TappedAsync(object sender, EventArgs e)
        {
            // Runs before the try block, so it takes effect even when opening the locate page
            // fails.
            BrasaRex.SAL.PrinoMex.Current.ClearPrivilegeDetail();

            try
            {
                var navPage = new NavigationPage(new BrasaRex.Views.Locate.LocateUsPage());
                await Navigation.PushModalAsync(navPage);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Returning true consumes the hardware back press, which leaves the page's own buttons as
        /// the only way out.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        async void LocalPhoneCallTappedAsync(object sender, System.EventArgs args)
        {
            try
            {
                DependencyService.Get<BrasaRex.Services.IPhoneCall>().MakeCall(this.CallNumber);
            }
            catch (Exception e)
            {
                Views.DigitalLending.Helper.DebugError(this, e);
                await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, e);
            }
        }

        async void Back_Clicked(object sender, System.EventArgs args)
        {
            try
            {
                // Blocks repeated taps while navigation runs; the error path and the main-page
                // path turn it back on.
                this.btnBack.IsEnabled = false;

                if (!fromFlip)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await BrasaRex.Services.NavigationUtils.PushAndRemoveNavigationStack(
                            this, BrasaRex.Services.NavigationUtils.CreateMainPage(), 0);
                        this.btnBack.IsEnabled = true;
                        this.Navigation.RemovePage(this);
                    });
                    return;
                }

                // From here on only the flip flow runs, so the event is posted only for that flow.
                PrinoMex.Current.PostEvent("ApplyMf", "ClickUpgradeMfDone", "Y");

                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);

                if (this.MFAOInfo.FundDetail !=null)
                {
                    MFAOInfo.FundDetail.tranType = BrasaRex.DTO.TransactionType.BuyFund;
                }

                // The account lookup runs off the UI thread, and its exceptions surface at this
                // await and reach the catch below. Page navigation is sent back to the main
                // thread.
                await Task.Run(async () =>
                {
                    var tempfundDetail = MFAOInfo.FundDetail;

                    var mainAcc = await MutualFund.MutualFundExtension.GetMainAccount(MFAOInfo.MFAODetail.MFAccount);

                    tempfundDetail.accEntity = mainAcc;

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Navigation.PushAsync(new BrasaRex.Views.MutualFund.WebViewPage(MFAOInfo.FundDetail
                        ,BrasaRex.Resources.MutualFundResources.Fund_Detail
                        ,BrasaRex.Resources.MutualFundResources.Disclaimer, ""
                        , BrasaRex.DTO.TransactionType.BuyFund
                        , 1
                        , BrasaRex.DTO.MFWebViewMode.Disclaimer, null ));

                        // Removed after the push, so going back from the web view skips this error
                        // page.
                        Navigation.RemovePage(this);

                        // The waiting sign is removed here on success; the catch path removes it
                        // on failure.
                        BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                    });
                });
            }
            catch (Exception e)
            {
                // Restores the button and clears the overlay before the dialog appears, so the
                // user can retry after closing it.
                this.btnBack.IsEnabled = true;
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);

                Views.DigitalLending.Helper.DebugError(this, e);
                await Services.ErrorUtils.ShowErrorDialog(this, e);
            }
        }
    }
}
