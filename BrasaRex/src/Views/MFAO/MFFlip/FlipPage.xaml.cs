/*
 * Shows a full-screen page that explains a fund account upgrade and lets the user accept or
 * decline it. The constructor stores what it is given and binds the page to itself, so the XAML
 * reads the title, message and image from these properties. Declining resets navigation to the
 * main page. Accepting runs a remote account check off the UI thread and reads customer, account
 * and fund-account JSON from result entries chosen by ID. When the customer and account entries
 * are both present, it opens the terms page with a callback carrying them; other outcomes clear
 * the waiting sign and show an error page, alert or error dialog on the main thread.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TermandConditions;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO.MFFlip
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlipPage : ContentPage
    {
        /// <summary>
        /// The same instance is passed to the terms callback, after the check has overwritten its
        /// MFAccountDetail.
        /// </summary>
        public FlipInfoEntity MFAOInfo { get; set; }

        public string TxtTitle { get; set; }

        /// <summary>
        /// The constructor always reassigns this, even to null, so the initializer value never
        /// lasts past construction.
        /// </summary>
        public string TxtMessage { get; set; } = MFAOResources.flip_message;

        /// <summary>
        /// Kept only when the constructor receives a null image.
        /// </summary>
        public ImageSource Image { get; set; } = ImageSource.FromResource("BrasaRex.Images.MutualFund.flipicon.png");



        public FlipPage(FlipInfoEntity MFAOInfo, string TxtMessage,
                                       string TxtTitle = null,
                                       ImageSource Image = null,
                                       bool IsVisibleStack = false)
        {
            InitializeComponent();

            this.MFAOInfo = MFAOInfo;

            // A null title leaves the property null, since it has no default.
            if (TxtTitle != null)
            {
                this.TxtTitle = TxtTitle;
            }

            this.TxtMessage = TxtMessage;

            if (Image != null)
            {
                this.Image = Image;
            }


            NavigationPage.SetHasNavigationBar(this, false);

            // All properties are assigned above this line, so the bindings see their final values
            // when first evaluated.
            this.BindingContext = this;

        }

        /// <summary>
        /// Runs on every appearance, including a return from a page pushed on top, so the view and
        /// open events are logged each time.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
           
            PrinoMex.Current.PostPageView("UpgradeMfInformation", "UpgradeMf");
            PrinoMex.Current.SendAnalyticsEvent("SYROREL_UPGRADE_MF_OPEN", "SYROREL_UPGRADE_MF_OPEN", "SYROREL_UPGRADE_MF_OPEN");
            PrinoMex.Current.SendFbAnalyticsEvent("SYROREL_UPGRADE_MF_OPEN", "SYROREL_UPGRADE_MF_OPEN", "SYROREL_UPGRADE_MF_OPEN");
        }

        private void btnCancel_Clicked(object sender, EventArgs args)
        {
            try
            {
                PrinoMex.Current.PostEvent("UpgradeMf", "ClickUpgradeMfInformationReject", "Y");


                // The main page is pushed with the stack reset first, and this page is removed
                // only after that navigation completes.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage());

                    Navigation.RemovePage(this);
                });
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// This is an async void handler, so the try block is the only place its failures are
        /// handled. Because the Task.Run below is awaited, exceptions thrown inside it also reach
        /// the catch.
        /// </summary>
        private async void btnNext_Clicked(object sender, EventArgs args)
        {
            try
            {
                PrinoMex.Current.PostEvent("UpgradeMf", "ClickUpgradeMfInformationAccept", "Y");
                // Each branch below removes this sign through the main thread, including the
                // catch.
                FullWaitingSign.ShowWaitingSign(this);

                // The network check runs on a pool thread, and every page or alert change inside
                // is marshalled through BeginInvokeOnMainThread.
                await Task.Run(async () =>
                {

                    var check = await PrinoMex.Current.Connection.FlipCheckAccount(MFAOInfo.MFAODetail.MFAccount);

                    ResultList checkList = check;

                    CustInfoBusEntity CustInfo = null;
                    AccountList AccountList = null;


                    // Only the "0000" code continues to result parsing; other codes split into an
                    // error page or an alert.
                    if (checkList.ErrorCode == "0000")
                    {
                        // An empty result list, or a response flagged as an error despite "0000",
                        // shows the service's ErrorMessage in an alert.
                        if (checkList.Result.Count > 0 && !checkList.IsError())
                        {

                            // A single false entry takes precedence over any true ones. For
                            // example, results [true, false] lead to the error page, not the terms
                            // page.
                            if (checkList.Result.Exists(x => x.Result == false))
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(MFAOResources.Error_txt_flip_edit,
                                                                                    MFAOResources.Error_txt_header_dopha,
                                                                                    ImageSource.FromResource("BrasaRex.Images.Common.displayBigTidDis.png"), false));


                                    FullWaitingSign.RemoveWaitingSign(this);

                                });

                            }
                            else if (checkList.Result.Exists(x => x.Result == true))
                            {

                                // Entries are selected by ResultID, and each ResultValue is a JSON
                                // string. ID "5" holds the customer, "3" the accounts and "6" the
                                // fund account detail.
                                var transuccess = checkList.Result.Find(x => x.ResultID == "5");

                                if (transuccess != null && transuccess.ResultValue != null)
                                {
                                    var tran = transuccess.ResultValue;
                                    CustInfo = JsonConvert.DeserializeObject<CustInfoBusEntity>(tran);
                                }




                                var AccountData = checkList.Result.Find(x => x.ResultID == "3");

                                if (AccountData != null && AccountData.ResultValue != null)
                                {
                                    var tran = AccountData.ResultValue;
                                    AccountList = JsonConvert.DeserializeObject<AccountList>(tran);
                                }




                                var MFAOData = checkList.Result.Find(x => x.ResultID == "6");

                                if (MFAOData != null && MFAOData.ResultValue != null)
                                {

                                    var tran = MFAOData.ResultValue;
                                    // This mutates the shared MFAOInfo in place; when entry "6" is
                                    // absent, its previous MFAccountDetail stays unchanged.
                                    MFAOInfo.MFAccountDetail = JsonConvert.DeserializeObject<MFCustomerEntity>(tran);

                                }

                                // Only the customer and account data gate the terms page; the fund
                                // detail from entry "6" is optional here.
                                if (CustInfo != null && AccountList != null)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        var callback = new FlipRegisterTermCallBack(CustInfo, AccountList, MFAOInfo);

                                        // Acceptance is handled through FlipRegisterTermCallBack.
                                        await NavigationUtils.PushPageWithoutTabBar(this, new TermandConditionsPage(SubTypeTermandConditions.MFFlip,
                                                                    callback: callback,
                                                                    tltletxt: MFAOResources.txtTerm));

                                        FullWaitingSign.RemoveWaitingSign(this);

                                        // The page view is logged after the terms page has been
                                        // pushed and the sign removed.
                                        PrinoMex.Current.PostPageView("UpgradeMfTermAndCondition", "UpgradeMf");
                                    });
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        FullWaitingSign.RemoveWaitingSign(this);

                                        await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState,
                                                                         RegisterResources.OK);
                                    });
                                }



                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    FullWaitingSign.RemoveWaitingSign(this);

                                    await DisplayAlert(RegisterResources.ErrorAlertMessage, checkList.ErrorMessage,
                                                                     RegisterResources.OK);
                                });
                            }


                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.RemoveWaitingSign(this);

                                await DisplayAlert(RegisterResources.ErrorAlertMessage, checkList.ErrorMessage,
                                                                 RegisterResources.OK);
                            });
                        }
                    }
                    else if (checkList.IsUnsuccessPage == true)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(checkList.ErrorMessage));

                            FullWaitingSign.RemoveWaitingSign(this);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            FullWaitingSign.RemoveWaitingSign(this);

                            await DisplayAlert(RegisterResources.ErrorAlertMessage, checkList.ErrorMessage,
                                                             RegisterResources.OK);
                        });
                    }



                });
            }


            catch (Exception ex)
            {
                // The catch runs on the calling context, but the sign removal and dialog are still
                // posted to the main thread, as in the branches above.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.RemoveWaitingSign(this);

                    await ErrorUtils.ShowErrorDialog(this, ex);
                });
            }

        }

    }

   
}
