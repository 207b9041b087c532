/*
 * Builds a mutual fund result page on two surfaces: MainContent, the on-screen result, and
 * ReceiptMainContent, which sits in ReceiptView, the view captured as an image for saving and
 * sharing. The row helpers add SyrorelResultView, SyrorelReceiptView or SyrorelMiniQRView items to
 * one or both surfaces, and AddDataRow picks the view type from which optional arguments are set.
 * btnSubmit_Clicked chooses where to navigate from the _fundEntity flags and
 * PrinoMex.RouteToMutualFund. Share and save both capture ReceiptView through ICaptureService and
 * track progress across calls in the fields isShare, fileUrl, saving, saved and manualSaved.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.Language;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Robo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using BrasaRex.Assets.Functional_Icon;
using BrasaRex.Views.Overview;
using Rg.Plugins.Popup.Services;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundResult : ContentPage
    {
        /// <summary>
        /// Joins amount and unit with a single space, so "100" and "units" becomes "100 units", and
        /// adds the row to the screen only, never to the receipt.
        /// </summary>
        public void AddAmountRow(string txtHeaderData, string txtAmount, string txtUnit, string[] detail, Color? detailTextColor = null)
        {
            MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtAmount + " " + txtUnit, detail, detailTextColor, "Style-Label-MainBodyBold"));
        }

        /// <summary>
        /// Shows the from/to block and fills its "from" side. The default icon is set next to the
        /// given image source, and iconDownImage is made visible only here, not in
        /// SetToAccountData.
        /// </summary>
        public void SetFromAccountData(string label, string accName, string accNo, ImageSource imageSource)
        {
            FromToGrid.IsVisible = true;
            FromAccNameLabel.Text = accName;
            FromAccNoLabel.Text = accNo;
            FromAccImage.Source = imageSource;
            FromAccImageDefault.Source = MutualFundUtils.GetAssetCompImage("iconDefault");
            iconDownImage.IsVisible = true;
        }

        /// <summary>
        /// Fills the "to" side of the same block; both setters show FromToGrid, so either call
        /// alone makes the block visible.
        /// </summary>
        public void SetToAccountData(string label, string accName, string accNo, ImageSource imageSource)
        {
            FromToGrid.IsVisible = true;
            ToAccNameLabel.Text = accName;
            ToAccNoLabel.Text = accNo;
            ToAccImage.Source = imageSource;
            ToAccImageDefault.Source = MutualFundUtils.GetAssetCompImage("iconDefault");
        }


        /// <summary>
        /// Screen-only row with a header and one value and no sub-detail lines.
        /// </summary>
        private void AddRowToGridDetail(string colHaeder, string colDetail)
        {
            SyrorelResultView syrorelReciptView = new SyrorelResultView(colHaeder, colDetail, null, null, "Style-Label-RoboSubBodyMedium");
            MainContent.Children.Add(syrorelReciptView);
        }

        /// <summary>
        /// Receipt-only row; nothing is added to MainContent.
        /// </summary>
        private void AddRowToGridDetailShared(string colHaeder, string colDetail, bool isMF = false)
        {
            ReceiptMainContent.Children.Add(new SyrorelReceiptView(true, colHaeder, colDetail, false, null, null, null, false, true, false));
        }

        /// <summary>
        /// Wraps the single sub-detail in a one-element array, because the result view takes detail
        /// lines as an array.
        /// </summary>
        private void AddRowToGridDetail(string colHaeder, string colDetail, string colSubDetail)
        {
            SyrorelResultView syrorelReciptView = new SyrorelResultView(colHaeder, colDetail, new string[] { colSubDetail }, null, "Style-Label-RoboSubBodyMedium");
            MainContent.Children.Add(syrorelReciptView);
        }

        /// <summary>
        /// Receipt counterpart of the overload above, using the same one-element detail array.
        /// </summary>
        private void AddRowToGridDetailShared(string colHaeder, string colDetail, string colSubDetail)
        {
            ReceiptMainContent.Children.Add(new SyrorelReceiptView(colHaeder, colDetail, new string[] { colSubDetail }, null, null, false, false));
        }

        /// <summary>
        /// Shows the waiting sign and then routes by fund type. The robo and account-list branches
        /// only queue work on Task.Run, so RemoveWaitingSign runs as soon as that work is queued,
        /// not when navigation finishes.
        /// </summary>
        public void btnSubmit_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                // For a robo fund, IsInvestingSup picks the subscription page over the smart
                // advisor page. Any exception from either navigation is caught inside the task and
                // dropped.
                if (_fundEntity.IsRobo)
                {
                    if (_fundEntity.IsInvestingSup)
                    {
                        _ = Task.Run(async () =>
                        {
                            try
                            {
                                await RoboUtil.GoToRoboInvestingSubscriptionPage(this);
                            }
                            catch (Exception)
                            {

                            }

                        });

                    }
                    else
                    {
                        _ = Task.Run(async () =>
                        {
                            try
                            {
                                await RoboUtil.GoToSmartAdvisorPage(this);
                            }
                            catch (Exception)
                            {

                            }

                        });

                    }

                }
                else
                {
                    // On this route, the page lists the customer's accounts and opens the account
                    // detail carousel at the fund's account instead of going back to the overview.
                    if (PrinoMex.RouteToMutualFund == "MFAO")
                    {
                        if (_fundEntity != null)
                        {
                            _ = Task.Run(async () =>
                            {
                                // The account list is fetched off the UI thread. Find returns null
                                // when no account matches MFAccountNo, and that value is passed on
                                // to the carousel page as is.
                                AccountList MFAOAccountList = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false, null, 7, false);
                                AccountEntity MFAOAccount = MFAOAccountList.Account.Find(c => c.AccNo == _fundEntity.MFAccountNo);
                                // Navigation has to run on the main thread because this code runs
                                // inside Task.Run.
                                Device.BeginInvokeOnMainThread(async () =>
                                { 
                                    await NavigationUtils.PushPageWithoutTabBar(this, new AccountDetailCarouselPage(MFAOAccountList.Account, MFAOAccount));
                                    // The result page is removed after the push, so going back
                                    // from the carousel skips it.
                                    Navigation.RemovePage(this);
                                });
                            });
                        }
                    }
                    else
                    {
                        // PopAsync is not awaited, so GoToOverviewPage runs right after the pop
                        // has started.
                        Navigation.PopAsync();
                        NavigationUtils.GoToOverviewPage();
                    }
                }
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception)
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }


        }

        public async void ShowShare_Clicked(object sender, EventArgs e)
        {
            // Only the first tap captures the receipt to the photo album. Later taps reuse the
            // cached fileUrl, so sharing again does not save a second image.
            if (!isShare)
            {

                isShare = true;
                fileUrl = await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(ReceiptView, "Dalviro");
            }

            Image img = sender as Image;
            DependencyService.Get<ICaptureService>().Share(ReceiptView, fileUrl);
            // After sharing, the icon is switched to the tapped-share image.
            img.Source = ImageSource.FromResource("BrasaRex.Images.MutualFund.tap_shareicon.png");
        }

        public async void SaveActionImage_Tapped(object sender, EventArgs e)
        {
            await SaveReceipt(false, false);
        }

        /// <summary>
        /// The saving flag blocks a second capture while one is in progress, and manualSaved stops
        /// any capture once the user has saved. The method returns saved, which can still be true
        /// from an earlier call. quietMode suppresses the failure alerts. autoSave leaves
        /// manualSaved false, so a later tap still captures again and changes the icon: an auto
        /// save sets saved to true, and a following tap sets manualSaved and shows the "saved"
        /// text.
        /// </summary>
        private async Task<bool> SaveReceipt(bool quietMode, bool autoSave)
        {
            if (!saving)
            {
                if (!manualSaved)
                {
                    saving = true;
                    // Dimming the icon marks a capture in progress; opacity is restored after the
                    // try/catch on both success and failure.
                    SaveActionImage.Opacity = 0.6;

                    try
                    {
                        var captureFilepath = await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(ReceiptView, "Dalviro");
                        // A null path from the capture service counts as failure, and saved is
                        // left unchanged.
                        if (captureFilepath != null)
                        {
                            saved = true;
                            if (!autoSave)
                            {
                                manualSaved = true;
                                SaveActionImage.Source = ImageSource.FromResource("BrasaRex.Images.MutualFund.tab_saveicon.png");
                                ActionSaveText = TransferResources.result_action_saved;
                            }
                            DoneButton.IsEnabled = true;
                            TopNotificationView topNotificationView = TopNotificationView.ShowTopNotification(this, TransferResources.result_message_saved_receipt);
                            // The success notice hides itself after 5000 ms.
                            topNotificationView.AutoHide(5000);
                        }
                        else
                        {
                            if (!quietMode)
                            {
                                await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine(ex);
                        if (!quietMode)
                        {
                            await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                        }
                    }

                    SaveActionImage.Opacity = 1;
                    saving = false;
                }
            }

            return saved;
        }

        /// <summary>
        /// Same as the sub-detail overload, plus ordinaryNo, which is passed through to the result
        /// view.
        /// </summary>
        private void AddRowToGridDetail(string colHaeder, string colDetail, string colSubDetail, string ordinaryNo)
        {
            MainContent.Children.Add(new SyrorelResultView(colHaeder, colDetail, new string[] { colSubDetail }, null, "Style-Label-RoboSubBodyMedium", ordinaryNo));
        }

        /// <summary>
        /// Receipt counterpart that passes ordinaryNo through to the receipt view.
        /// </summary>
        private void AddRowToGridDetailShared(string colHaeder, string colDetail, string colSubDetail, string ordinaryNo)
        {
            ReceiptMainContent.Children.Add(new SyrorelReceiptView(colHaeder, colDetail, new string[] { colSubDetail }, null, ordinaryNo, false, false));
        }

        /// <summary>
        /// When a QR value is given, the receipt gets a mini QR view, and the screen gets a QR
        /// result view only if isAddResultScreen is set. Without a QR value, the reference becomes
        /// a plain AddDataRow row on both surfaces, keeping the bottom-line flag.
        /// </summary>
        public void AddRefAndQRCRow(string txtHeaderData, string txtRef, string QRCImageValue, string txtQRCDesc, bool isAddBottomLine, bool isAddResultScreen = true)
        {
            if (!string.IsNullOrEmpty(QRCImageValue))
            {
                ReceiptMainContent.Children.Add(new SyrorelMiniQRView(txtHeaderData, txtRef, QRCImageValue, txtQRCDesc, isAddBottomLine, true));

                if (isAddResultScreen)
                {
                    MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtRef, QRCImageValue, new string[] { txtQRCDesc }, null, "Style-Label-RoboSubBodyMedium", true));
                }
            }
            else
            {
                AddDataRow(txtHeaderData, txtRef, null, null, null, null, true, true, null, null, isAddBottomLine);
            }
        }

        /// <summary>
        /// Adds one row to the screen and/or the receipt, picking the view type in a fixed
        /// precedence that differs per surface. On screen, txtData2 wins over imgSourceHeader,
        /// which wins over detailHeader, which wins over a plain row. On the receipt,
        /// imgSourceHeader comes first, then detailHeader, txtData2, ordinaryNo and a plain row.
        /// For example, with both txtData2 and imgSourceHeader set, the screen shows the two-value
        /// view and the receipt shows the image header.
        /// </summary>
        public void AddDataRow(string txtHeaderData, string txtData, string[] detail = null, string[] detailMask = null, Color? detailTextColor = null, string txtData2 = null, bool addScreen = true, bool addReceipt = true, ImageSource imgSourceHeader = null, string[] detailHeader = null, bool isAddBottomLine = true, bool isAddHeaderArrowDown = false, bool isIncreaseDatFontSize = false,
            string ordinaryNo = null, bool bold = false)
            {
            // Without a separate mask, the detail lines are shown as given, so callers pass
            // detailMask only when the displayed text should differ.
            if (detailMask == null && detail != null)
            {
                detailMask = detail;
            }

            // detailTextColor is used only by the plain and two-value screen views; ordinaryNo and
            // bold affect only the receipt.
            if (txtData2 != null)
            {
                if (addScreen)
                {
                    SyrorelResultView syrorelReciptView = new SyrorelResultView(txtHeaderData, txtData, txtData2, detailMask, detailTextColor, "Style-Label-RoboSubBodyMedium");
                    MainContent.Children.Add(syrorelReciptView);
                }
            }
            else
            {
                if (addScreen)
                {
                    if (imgSourceHeader != null)
                    {
                        //Header Arrow
                        MainContent.Children.Add(new SyrorelReceiptView(true, imgSourceHeader, txtData, isAddBottomLine, isAddHeaderArrowDown, detailMask));
                    }
                    else if (detailHeader != null)
                    {
                        // ADD ITEMS HEADER CONDITION
                        MainContent.Children.Add(new SyrorelReceiptView(true, txtHeaderData, txtData, isAddBottomLine, detailHeader, detailMask, null, isIncreaseDatFontSize, false, false));
                    }
                    else
                    {
                        SyrorelResultView syrorelReciptView = new SyrorelResultView(txtHeaderData, txtData, detailMask, detailTextColor, "Style-Label-RoboSubBodyMedium");
                        MainContent.Children.Add(syrorelReciptView);
                    }
                }
            }

            // The receipt branch is checked apart from the screen branch, so addScreen and
            // addReceipt can each be turned off without changing the other surface.
            if (addReceipt)
            {
                if (imgSourceHeader != null)
                {
                    //Header Arrow
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(true, imgSourceHeader, txtData, isAddBottomLine, isAddHeaderArrowDown, detailMask));
                }
                else if (detailHeader != null)
                {
                    // ADD ITEMS HEADER CONDITION
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(true, txtHeaderData, txtData, isAddBottomLine, detailHeader, detailMask, null, isIncreaseDatFontSize, false, false));
                }
                else if (txtData2 != null)
                {
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, txtData2, isAddBottomLine, null, detailMask));
                }
                else if (ordinaryNo != null)
                {
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, detailMask, null, ordinaryNo, false, true));
                }
                else
                {
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(true, txtHeaderData, txtData, isAddBottomLine, null, detailMask, null, false, true, bold));
                }
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so back goes to the overview instead of
        /// the previous page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            NavigationUtils.GoToOverviewPage();
            return true;
        }
    }
}
