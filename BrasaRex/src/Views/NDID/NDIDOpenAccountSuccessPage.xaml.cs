/*
 * Shows the details of a newly opened account and saves an image of the receipt to the photo
 * album, first automatically and then through the Done flow. Both constructors fill the display
 * strings and disable the Done button. OnAppearing sends analytics chosen by the current flow
 * codes, starts a background deep-link status update, then retries the receipt save up to three
 * times and enables Done once a save succeeds or the retries run out. SaveReceipt shares the
 * saving, saved and manualSaved flags with that retry loop. DoneButton_Clicked then either goes
 * straight to the walkthrough page or logs in with the PIN and moves on by Touch ID availability.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Login;
using Xamarin.Forms;

namespace BrasaRex.Views.NDID
{
    public partial class NDIDOpenAccountSuccessPage : ContentPage
    {
        /// <summary>
        /// Backing fields for the display values; the setters raise no property-changed
        /// notification, so whatever the constructor assigns is what the page keeps.
        /// </summary>
        private string _transactionDate;

        public string TransactionDate
        {
            get => _transactionDate;
            set => _transactionDate = value;
        }

        private string _accountName;

        public string AccountName
        {
            get => _accountName;
            set => _accountName = value;
        }

        private string _accountType;

        public string AccountType
        {
            get => _accountType;
            set => _accountType = value;
        }

        private string _accountNo;

        public string AccountNo
        {
            get => _accountNo;
            set => _accountNo = value;
        }

        /// <summary>
        ///     ฟัง event การบันทัก/เซฟ จบการทำงาน
        /// </summary>
        private bool saving;

        /// <summary>
        /// Set by a successful SaveReceipt and read by OnAppearing to decide whether the auto-save
        /// retries still need to run.
        /// </summary>
        public bool saved;
        /// <summary>
        /// When true, SaveReceipt makes no further attempts; it is set only by a successful save
        /// with autoSave false.
        /// </summary>
        private bool manualSaved;
        private string savedPath;
        /// <summary>
        /// Chosen by the first constructor; the PIN constructor leaves it false, so Done takes the
        /// login path with that PIN.
        /// </summary>
        private bool _skipGoToTouchID;
        private readonly string pin;

        /// <summary>
        /// Takes the skip flag instead of a PIN; pin stays null for pages built this way.
        /// </summary>
        public NDIDOpenAccountSuccessPage(AccountEntity account, bool skipGoToTouchID)
        {
            TransactionDate = account.IssueDate.ToDateTimeStringFormat(true, false, 0);
            AccountName = account.AccName;
            AccountType = AccountUtils.GetDisplayAccountType(account);
            // AccountNo holds the display form of the number, and that form is what later goes to
            // the next pages and to the deep-link update.
            AccountNo = AccountUtils.GetDisplayAccountNo(account.AccNo);

            _skipGoToTouchID = skipGoToTouchID;

            InitializeComponent();

            // Done stays disabled until the receipt is saved or the auto-save attempts in
            // OnAppearing are exhausted.
            DoneButton.IsEnabled = false;

            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Same setup as the other constructor, but keeps the PIN for the automatic login in
        /// DoneButton_Clicked.
        /// </summary>
        public NDIDOpenAccountSuccessPage(AccountEntity account, string pin)
        {
            TransactionDate = account.IssueDate.ToDateTimeStringFormat(true, false, 0);
            AccountName = account.AccName;
            AccountType = AccountUtils.GetDisplayAccountType(account);
            AccountNo = AccountUtils.GetDisplayAccountNo(account.AccNo);

            InitializeComponent();

            DoneButton.IsEnabled = false;

            NavigationPage.SetHasNavigationBar(this, false);

            this.pin = pin;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The same decision tree on NDIDAltTrustSource, CurrentFlowName and
            // CurrentFlowNameALTTS appears again in DoneButton_Clicked and
            // HowToActionImage_Tapped, so a new flow code has to be added in all three. Any
            // combination not matched below posts no page view.
            if (PrinoMex.Current.NDIDAltTrustSource == false)
            {
                if (PrinoMex.Current.CurrentFlowName == 1) //ApplyNewAccountWithNDID
                {
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 6) //เปิดบัญชีใหม่ด้วย NDID (บัตรประชาชนใบเดียว = เลขบัญชี) เก็บบันทึก clickstream เชื่อมกับ Token | || | รายละเอียดบัญชี
                    {
                        PrinoMex.Current.PostPageView("ApplyNewAccountWithExistingNDIDNewAccountDetail",
                            "ApplyNewAccountWithExistingNDID");
                    }
                    else
                    {
                        PrinoMex.Current.PostPageView("ApplyNewAccountWithNdidNewAccountDetail",
                            "ApplyNewAccountWithNdid");
                    }
                }
                else if (PrinoMex.Current.CurrentFlowName == 2) //ApplyNewUser
                {
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
                    {
                        PrinoMex.Current.PostPageView("ApplyNewUserWithExistingNDIDAccountDetail",
                            "ApplyNewUserWithExistingNDID");
                    }
                    else
                    {
                        PrinoMex.Current.PostPageView("ApplyNewUserNewAccountDetail", "ApplyNewUser");
                    }
                }
            }
            else if (PrinoMex.Current.CurrentFlowName == 1) //ApplyNewAccountWithNDID
            {
                //เก็บพฤติกรรม clickstream เชื่อมกับ Token | || | รายละเอียดบัญขี
                if (PrinoMex.Current.CurrentFlowNameALTTS == 3) //I-Confirm
                {
                    PrinoMex.Current.PostPageView("ApplyNewAccountWithIConfirmNewAccountDetail",
                        "ApplyNewAccountWithIConfirm");
                }
                else if (PrinoMex.Current.CurrentFlowNameALTTS == 4) //Comparesign
                {
                    PrinoMex.Current.PostPageView("ApplyNewAccountWith711NewAccountDetail", "ApplyNewAccountWith711");
                }
                else if (PrinoMex.Current.CurrentFlowNameALTTS == 5) //DIPCHIP
                {
                    PrinoMex.Current.PostPageView("ApplyNewAccountWithExistingDipChipNewAccountDetail",
                        "ApplyNewAccountWithExistingDipChip");
                }
            }
            else if (PrinoMex.Current.CurrentFlowName == 2) //ApplyNewUser
            {
                //เก็บพฤติกรรม clickstream เชื่อมกับ Token | || | รายละเอียดบัญขี
                if (PrinoMex.Current.CurrentFlowNameALTTS == 3) //I-Confirm
                {
                    PrinoMex.Current.PostPageView("ApplyNewUserWithIConfirmNewAccountDetail",
                        "ApplyNewUserWithIConfirm");
                }
                else if (PrinoMex.Current.CurrentFlowNameALTTS == 4) //Comparesign
                {
                    PrinoMex.Current.PostPageView("ApplyNewUserWith711NewAccountDetail", "ApplyNewUserWith711");
                }
                else if (PrinoMex.Current.CurrentFlowNameALTTS == 5) //DIPCHIP
                {
                    PrinoMex.Current.PostPageView("ApplyNewUserWithExistingDipChipNewAccountDetail",
                        "ApplyNewUserWithExistingDipChip");
                }
            }

            // Cleared on every appearance of this page, not only the first.
            PrinoMex.Current.FlagFlowNew = false;

            // One content type and promotion pair is shared by both analytics events so they can
            // be matched up.
            const string promotion = @"MeeTaeDai";
            const string contentType = @"syrorel_apply_mtd_success";
            // Reference from Swrev.
            PrinoMex.Current.SendAnalyticsEvent("syrorel_apply_mtd", contentType, promotion);

            // Reference from Fb.
            PrinoMex.Current.SendFbAnalyticsEvent("fb_mobile_add_to_wishlist", contentType, promotion);

            // The deep-link update runs on a worker thread and is not awaited, so the page does
            // not wait on the network call.
            if (PrinoMex.Current.IsDeferredDeepLink)
            {
                Task.Run(() => UpdateDeeplink());
            }

            // Runs on the main thread because it reads ReceiptView and changes DoneButton. If the
            // page appears again after a save has succeeded, Done is enabled at once and the
            // retries are skipped.
            Device.BeginInvokeOnMainThread(async () =>
            {
                DoneButton.IsEnabled = saved;

                if (!saved)
                {
                    // Retry timing: wait 1000 ms, try, wait 1000 ms, try, wait 2000 ms, try, so
                    // the last attempt starts about 4 seconds after appearing, plus the time each
                    // save takes. For example, if the first save fails and the second succeeds,
                    // the loop stops after about 2 seconds.
                    await Task.Delay(1000);
                    await SaveReceipt(true, true);

                    if (!saved)
                    {
                        await Task.Delay(1000);
                        await SaveReceipt(true, true);

                        if (!saved)
                        {
                            await Task.Delay(2000);
                            // The final attempt is not quiet, so a failure here is reported with
                            // an alert. Done is then enabled whatever the result, so the user is
                            // never left stuck on this page.
                            await SaveReceipt(false, true);
                            DoneButton.IsEnabled = true;
                        }
                    }
                }
            });
        }

        /// <summary>
        ///     เซฟรูปภาพ
        /// </summary>
        /// <param name="quietMode">เซฟโดยไม่แจ้งผิดพลาด</param>
        /// <param name="autoSave">auto save</param>
        /// <returns></returns>
        private async Task<bool> SaveReceipt(bool quietMode, bool autoSave = false)
        {
            // Skips the attempt while another save is in progress or after a manual save; in that
            // case the method just returns the current saved value.
            if (!saving && !manualSaved)
            {
                saving = true;

                try
                {
                    // save
                    var filePath =
                        await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(ReceiptView, "Dalviro");

                    if (filePath != null)
                    {
                        savedPath = filePath;
                        saved = true;
                        if (!autoSave)
                        {
                            manualSaved = true; // save button pressed, auto saving disabled
                        }

                        // Enables Done here too, so a successful save unlocks the button before
                        // the retry loop finishes.
                        DoneButton.IsEnabled = true;

                        // แสดงเป็น pop up แทน
                        TopNotificationView
                            .ShowTopNotification(this, NDIDResources.openaccsuccess_saved)
                            .AutoHide(5000);
                    }
                    else if (!quietMode)
                    {
                        await DisplayAlert(null, NDIDResources.openaccsuccess_cannot_save,
                            StringResources.button_ok);
                    }
                }
                catch (Exception)
                {
                    // เซฟผิดพลาด
                    if (!quietMode)
                    {
                        await DisplayAlert(null, NDIDResources.openaccsuccess_cannot_save,
                            StringResources.button_ok);
                    }
                }

                // Reset after both success and failure, since the catch block lets execution reach
                // this point; without it every later save would be skipped.
                saving = false;
            }

            // Can be true even when this call did nothing, if an earlier call had already saved.
            return saved;
        }

        private void DoneButton_Clicked(object sender, EventArgs eventArgs)
        {
            PrinoMex.Current.EvdemexEvent("mtd.success", "MTD Online", "", "Click finish in open account information page",
                DateTime.Now);

            if (PrinoMex.Current.NDIDAltTrustSource == false)
            {
                if (PrinoMex.Current.CurrentFlowName == 1) //ApplyNewAccountWithNDID
                {
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 6) //เปิดบัญชีใหม่ด้วย NDID (บัตรประชาชนใบเดียว = เลขบัญชี) เก็บบันทึก clickstream เชื่อมกับ Token | || | รายละเอียดบัญชี
                        PrinoMex.Current.PostEvent("ApplyNewAccountWithExistingNDID",
                            "ApplyNewAccountWithExistingNDIDSuccessDone", "Y");
                    else
                        PrinoMex.Current.PostEvent("ApplyNewAccountWithNdid", "ApplyNewAccountWithNdidSuccessDone", "Y");
                }
                else if (PrinoMex.Current.CurrentFlowName == 2) //ApplyNewUser
                {
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
                        PrinoMex.Current.PostEvent("ApplyNewUserWithExistingNDID",
                            "ApplyNewUserWithExistingNDIDSuccessDone", "Y");
                    else PrinoMex.Current.PostEvent("ApplyNewUser", "ApplyNewUserSuccessDone", "Y");
                }
            }
            else if (PrinoMex.Current.CurrentFlowName == 1) //ApplyNewAccountWithNDID
            {
                if (PrinoMex.Current.CurrentFlowNameALTTS == 3) //I-Confirm
                    PrinoMex.Current.PostEvent("ApplyNewAccountWithIConfirm",
                        "ApplyNewAccountWithIConfirmSuccessDone", "Y");
                else if (PrinoMex.Current.CurrentFlowNameALTTS == 4) //Comparesign
                    PrinoMex.Current.PostEvent("ApplyNewAccountWith711", "ApplyNewAccountWith711SuccessDone", "Y");
                else if (PrinoMex.Current.CurrentFlowNameALTTS == 5) //DIPCHIP
                    PrinoMex.Current.PostEvent("ApplyNewAccountWithExistingDipChip",
                        "ApplyNewAccountWithExistingDipChipSuccessDone", "Y");
            }
            else if (PrinoMex.Current.CurrentFlowName == 2) //ApplyNewUser
            {
                if (PrinoMex.Current.CurrentFlowNameALTTS == 3) //I-Confirm
                    PrinoMex.Current.PostEvent("ApplyNewUserWithIConfirm", "ApplyNewUserWithIConfirmSuccessDone", "Y");
                else if (PrinoMex.Current.CurrentFlowNameALTTS == 4) //Comparesign
                    PrinoMex.Current.PostEvent("ApplyNewUserWith711", "ApplyNewUserWith711SuccessDone", "Y");
                else if (PrinoMex.Current.CurrentFlowNameALTTS == 5) //DIPCHIP
                    PrinoMex.Current.PostEvent("ApplyNewUserWithExistingDipChip",
                        "ApplyNewUserWithExistingDipChipSuccessDone", "Y");
            }

            // The handler acts only while a page of this type is the last entry in the navigation
            // stack, so a tap that arrives after another page has been pushed does nothing.
            var currentPage = Navigation.NavigationStack[Navigation.NavigationStack.Count - 1];
            if (currentPage is NDIDOpenAccountSuccessPage)
            {
                FullWaitingSign.ShowWaitingSign(this);

                // Skip path: the waiting sign is removed right away and the walkthrough page is
                // pushed with no login.
                if (_skipGoToTouchID)
                {
                    FullWaitingSign.RemoveWaitingSign(this);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDWalkthroughPage(AccountNo), 0);
                    });
                    return;
                }


                // Login runs on a worker thread; the navigation after it is sent back to the main
                // thread.
                Task.Run(async () =>
                {
                    // UseWaitingSign is false because this method shows and removes the waiting
                    // sign itself. The password is the PIN given to the second constructor.
                    var loginResult = await LoginLogoutUtils.LogIn(new LoginParam()
                    {
                        CurrentPage = this,
                        CustIdMd5 = SyrorelIdentity.Current.CustIdMd5,
                        Password = pin,
                        LoginBy = LoginBy.Automatic,
                        LoginType = LoginType.PIN,
                        LoginForm = "NDID-PIN",
                        IsNextPage = false,
                        UseWaitingSign = false
                    });

                    FullWaitingSign.RemoveWaitingSign(this);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // If the login fails, nothing navigates: the waiting sign is already gone
                        // and the user stays here and can tap Done again.
                        if (loginResult)
                            if (LoginLogoutUtils.IsTouchIDEnabled())
                                await NavigationUtils.PushAndRemoveNavigationStack(this,
                                    new NDIDOpenAccountTouchIDPage(AccountNo), 1);
                            else
                                await NavigationUtils.PushAndRemoveNavigationStack(this,
                                    new NDIDWalkthroughPage(AccountNo), 0);
                    });
                });
            }
        }

        /// <summary>
        /// Opens the privileges page modally, using the same top-of-stack check as
        /// DoneButton_Clicked.
        /// </summary>
        private void PrivilegesActionImage_Tapped(object sender, EventArgs eventArgs)
        {
            var currentPage = Navigation.NavigationStack[Navigation.NavigationStack.Count - 1];
            if (currentPage is NDIDOpenAccountSuccessPage)
            {
                Navigation.PushModalAsync(new NDIDOpenAccountPrivilegesPage());
            }
        }

        /// <summary>
        /// Posts a how-to event chosen by the same flow-code tree as OnAppearing, then opens the
        /// how-to page modally if this page is still on top.
        /// </summary>
        private void HowToActionImage_Tapped(object sender, EventArgs eventArgs)
        {
            if (PrinoMex.Current.NDIDAltTrustSource == false)
            {
                if (PrinoMex.Current.CurrentFlowName == 1) //ApplyNewAccountWithNDID
                {
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 6) //เปิดบัญชีใหม่ด้วย NDID (บัตรประชาชนใบเดียว = เลขบัญชี) เก็บบันทึก clickstream เชื่อมกับ Token | || | รายละเอียดบัญชี
                        PrinoMex.Current.PostEvent("ApplyNewAccountWithExistingNDID",
                            "ApplyNewAccountWithExistingNDIDHowToUse", "Y");
                    else
                        PrinoMex.Current.PostEvent("ApplyNewAccountWithNdid", "ApplyNewAccountWithNdidHowToUse", "Y");
                }
                else if (PrinoMex.Current.CurrentFlowName == 2) //ApplyNewUser
                {
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
                        PrinoMex.Current.PostEvent("ApplyNewUserWithExistingNDID",
                            "ApplyNewUserWithExistingNDIDHowToUse", "Y");
                    else PrinoMex.Current.PostEvent("ApplyNewUser", "ApplyNewUserHowToUse", "Y");
                }
            }
            else if (PrinoMex.Current.CurrentFlowName == 1) //ApplyNewAccountWithNDID
            {
                //เก็บพฤติกรรม clickstream เชื่อมกับ Token | || | รายละเอียดบัญขี
                if (PrinoMex.Current.CurrentFlowNameALTTS == 3) //I-Confirm
                    PrinoMex.Current.PostEvent("ApplyNewAccountWithIConfirm",
                        "ApplyNewAccountWithIConfirmHowToUse", "Y");
                else if (PrinoMex.Current.CurrentFlowNameALTTS == 4) //Comparesign
                    PrinoMex.Current.PostEvent("ApplyNewAccountWith711", "ApplyNewAccountWith711HowToUse", "Y");
                else if (PrinoMex.Current.CurrentFlowNameALTTS == 5) //DIPCHIP
                    PrinoMex.Current.PostEvent("ApplyNewAccountWithExistingDipChip",
                        "ApplyNewAccountWithExistingDipChipHowToUse", "Y");
            }
            else if (PrinoMex.Current.CurrentFlowName == 2) //ApplyNewUser
            {
                //เก็บพฤติกรรม clickstream เชื่อมกับ Token | || | รายละเอียดบัญขี
                if (PrinoMex.Current.CurrentFlowNameALTTS == 3) //I-Confirm
                    PrinoMex.Current.PostEvent("ApplyNewUserWithIConfirm", "ApplyNewUserWithIConfirmHowToUse", "Y");
                else if (PrinoMex.Current.CurrentFlowNameALTTS == 4) //Comparesign
                    PrinoMex.Current.PostEvent("ApplyNewUserWith711", "ApplyNewUserWith711HowToUse", "Y");
                else if (PrinoMex.Current.CurrentFlowNameALTTS == 5) //DIPCHIP
                    PrinoMex.Current.PostEvent("ApplyNewUserWithExistingDipChip",
                        "ApplyNewUserWithExistingDipChipHowToUse", "Y");
            }

            var currentPage = Navigation.NavigationStack[Navigation.NavigationStack.Count - 1];
            if (currentPage is NDIDOpenAccountSuccessPage)
            {
                Navigation.PushModalAsync(new NDIDOpenAccountHowToPage());
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so the Done flow is the only way to
        /// leave this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Update persistence link
        /// </summary>
        private async void UpdateDeeplink()
        {
            // Reports the open-account status for the stored deep-link transaction together with
            // the NDID transaction id and the display-formatted account number. The stored
            // deep-link data is cleared only after this call completes.
            await PrinoMex
                .Current
                .Connection
                .UpdateStatusDeepLinkCampaignForNDID(
                    PrinoMex.Current.DeepLinkTranID,
                    PrinoMex.Current.NDIDTransactionID.ToString(),
                    DeferredDeeplink.DeeplinkStatus.OpenAccount,
                    null,
                    AccountNo);

            DeferredDeeplink.ClearDeepLinkData();
        }
    }
}
