/*
 * Shows a block of term text and lets the user agree only after scrolling far enough down.
 * Agreeing calls the server's AcceptSuitTempIPO; if that succeeds, it opens a TransferPage set up
 * for whole units. That page starts from the first account in the given AccountList and carries an
 * IPOTransferCallback built from the asset and account fields. Disagreeing and the hardware back
 * button both go through OnBackButtonPressed, which pops back to DebentureMenuPage. Label fonts
 * are set in code for each platform when the page is built.
 */
using BrasaRex.Views.Custom;
using BrasaRex.Views.Debenture;
using BrasaRex.Views.Transfer;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using BrasaRex;
using BrasaRex.SAL;
using BrasaRex.Resources;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Func;
using Xamarin.Essentials;
using BrasaRex.Model;
using BrasaRex.Views.RoboFund.SelectRecurringRoboFund;
using BrasaRex.Views.Transaction.Transfer;

namespace BrasaRex.Views.IPO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IPOSuitTermPage : ContentPage
    {
        /// <summary>
        /// Kept from the constructor and used only to build the IPOTransferCallback once the terms
        /// are accepted.
        /// </summary>
        BrasaRex.DTO.AssetInfoEntity assetInfo;
        BrasaRex.DTO.AccountList assetaccount;
        private static readonly string PageTag = nameof(IPOSuitTermPage);
        public IPOSuitTermPage(BrasaRex.DTO.AssetInfoEntity assetInfo, BrasaRex.DTO.AccountList account)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.assetInfo = assetInfo;
            this.assetaccount = account;
            // Agree starts disabled. ScrollView_Scrolled turns it on once the scroll offset passes
            // its threshold.
            btnAgree.IsEnabled = false;
            BindingContext = this;
            UpdateDisplay();
        }
        protected override void OnAppearing()
        {
        }

        private void btnBack_Clicked(object sender, EventArgs e)
        {
            ExtentionStaticClass.PopPage(this);
        }

        private async void btnAgree_Clicked(object sender, EventArgs e)
        {
            // The sign is removed after the try/catch, so it clears on an error result or a caught
            // exception. On success it clears only after PushAsync has finished.
            FullWaitingSign.ShowWaitingSign(this);
            
            try
            {
                var result = await PrinoMex.Current.Connection.AcceptSuitTempIPO();
                // A null result and an error result both go to the error dialog, and no navigation
                // happens.
                if (result == null || result.IsError() == true)
                {
                    ErrorUtils.ShowErrorDialog(this, result);
                }
                else {

                    // First() throws if Account is empty. The empty catch below swallows that, so
                    // the user stays on this page and the waiting sign is still removed.
                    var account = assetaccount.Account.First();

                    IPOTransferCallback callback = new IPOTransferCallback(assetaccount, assetInfo, account.AccID);

                    TransferPage nextPage = new TransferPage(null, StringResources.button_back,
                        account, null, null, callback,
                        TransferPage.TransferPageState.EnterAmount,
                        TransferPage.TransferPageState.SelectFromAccount, null, true);
                    // These settings make the amount a count of units. With zero fraction digits,
                    // the user can enter only whole numbers.
                    nextPage.Currency = IPOResources.Tranfer_UnitsAmount;
                    nextPage.MaximumFractionDigits = 0;
                    nextPage.SetAmountHeaderLabel(IPOResources.Tranfer_Unit);
                    nextPage.IsDentureFlow = true;
                    nextPage.ForceAllowChangeFromAccount = true;
                    nextPage.HideSchedule();


                    await Navigation.PushAsync(nextPage);

                }

            }
            catch (Exception)
            {
            }


            FullWaitingSign.RemoveWaitingSign(this);
        }

        private void btnDisagree_Clicked(object sender, EventArgs e)
        {
            // Disagree reuses the back-button handler, so both paths end at DebentureMenuPage.
            OnBackButtonPressed();
        }

        protected override bool OnBackButtonPressed()
        {

            
                DebentureHelper.SafeMutipleClickAction(() =>
                {
                    NavigationUtils.PopToPage<DebentureMenuPage>(Navigation);

                });

            

            // Returning true marks the back press as handled, so Xamarin.Forms does not also pop
            // this page on its own.
            return true;

        }

        private void UpdateDisplay()
        {
            var normalFont = "";
            var boldFont = "";
            var normalfontSize = 13;

            // On iOS the font is named by family alone. Other platforms use the asset path with a
            // "#Family" suffix.
            if (Device.RuntimePlatform == Device.iOS)
            {
                normalFont = "DalviroCondensed";
                boldFont = "DalviroCondensedBold";
            }
            else
            {
                normalFont = "Fonts/DalviroCondensed.ttf#DalviroCondensed";
                boldFont = "Fonts/DalviroCondensedBold.ttf#DalviroCondensedBold";
            }

            Suit_Term_Detail_Text.FontFamily = normalFont;
            Suit_Term_Detail_Text.FontSize = normalfontSize;
            // Text1 is the only label given the bold family; every other label gets the normal one
            // at the same size.
            Suit_Term_Detail_Text1.FontFamily = boldFont;
            Suit_Term_Detail_Text1.FontSize = normalfontSize;
            Suit_Term_Detail_Text2.FontFamily = normalFont;
            Suit_Term_Detail_Text2.FontSize = normalfontSize;
            Suit_Term_Detail_Text3.FontFamily = normalFont;
            Suit_Term_Detail_Text3.FontSize = normalfontSize;
            Suit_Term_Detail_Text4.FontFamily = normalFont;
            Suit_Term_Detail_Text4.FontSize = normalfontSize;
            Suit_Term_Detail_Text5.FontFamily = normalFont;
            Suit_Term_Detail_Text5.FontSize = normalfontSize;
            Suit_Term_Detail_Text6.FontFamily = normalFont;
            Suit_Term_Detail_Text6.FontSize = normalfontSize;
            Suit_Term_Detail_Text7.FontFamily = normalFont;
            Suit_Term_Detail_Text7.FontSize = normalfontSize;
            Suit_Term_Detail_Text8.FontFamily = normalFont;
            Suit_Term_Detail_Text8.FontSize = normalfontSize;
            Suit_Term_Detail_Text9.FontFamily = normalFont;
            Suit_Term_Detail_Text9.FontSize = normalfontSize;
            Suit_Term_Detail_Text10.FontFamily = normalFont;
            Suit_Term_Detail_Text10.FontSize = normalfontSize;
            Suit_Term_Detail_Text11.FontFamily = normalFont;
            Suit_Term_Detail_Text11.FontSize = normalfontSize;
            Suit_Term_Detail_Text12.FontFamily = normalFont;
            Suit_Term_Detail_Text12.FontSize = normalfontSize;
            Suit_Term_Detail_Text13.FontFamily = normalFont;
            Suit_Term_Detail_Text13.FontSize = normalfontSize;
            Suit_Term_Detail_Text14.FontFamily = normalFont;
            Suit_Term_Detail_Text14.FontSize = normalfontSize;
            Suit_Term_Detail_Text15.FontFamily = normalFont;
            Suit_Term_Detail_Text15.FontSize = normalfontSize;

        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // The button is enabled once and never disabled here. For example, ScrollY 726
                // enables it, while scrolling back to 0 leaves it enabled.
                if (e.ScrollY > 725)
                {
                    btnAgree.IsEnabled = true;
                }
            }
            catch (Exception) { }

        }
    }
}
