/*
 * Shows the confirmation screen after a new e-savings account is opened, filling its bound account
 * fields from the shared draft model when the page is built. On first appearance it waits one
 * second, then turns the receipt stack into an image, resizes it and saves it to the photo album;
 * tapping the save control runs the same capture again. The next button, guarded by a flag, runs a
 * background chain: it moves the new-user data into the existing-customer flow at a fixed save
 * point, then saves draft data through two helpers. It then logs in automatically with the
 * constructor's PIN when no session exists, and opens the document photo list. Hardware back
 * presses are swallowed.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using ZXing.Common;
using ZXing.Net.Mobile.Forms;
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Collection.AccountCreation;
using BrasaRex.Views.DigitalLending.Common.WaitingEAddresspage;
using BrasaRex.Resources;
using System.Collections.Generic;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.ESignature.TakePhoto;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.Registration;
using BrasaRex.Views.DigitalLending.Registration.OpenAccountRCAS;
using Rg.Plugins.Popup.Services;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.OTP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESigNewCusOpenAccountSuccessPage : ContentPage
    {
        private bool isEnableButton;
        /// <summary>
        /// Blocks a second run while the next-button chain is in progress; it is cleared only at
        /// the end of that background task.
        /// </summary>
        private bool nextButtonClicked = false;
        /// <summary>
        /// OnAppearing fires each time the page comes back into view, so this flag limits the
        /// automatic receipt capture to one per page instance.
        /// </summary>
        private bool isLoaded;
        private string accountName;
        private string accountType;
        private string accountNo;
        private string openAccountDate;

        /// <summary>
        /// A null or empty PIN skips the automatic login in NextButton_OnClicked.
        /// </summary>
        private string loginPin;

        /// <summary>
        /// Each bindable property raises OnPropertyChanged so that XAML bindings refresh when the
        /// constructor assigns it.
        /// </summary>
        public string OpenAccountDate
        {
            get { return openAccountDate; }
            set { openAccountDate = value; OnPropertyChanged(); }
        }

        public string AccountNo
        {
            get { return accountNo; }
            set { accountNo = value; OnPropertyChanged(); }
        }

        public string AccountType
        {
            get { return accountType; }
            set { accountType = value; OnPropertyChanged(); }
        }

        public string AccountName
        {
            get { return accountName; }
            set { accountName = value; OnPropertyChanged(); }
        }

        public bool IsEnableButton
        {
            get { return isEnableButton; }
            set { isEnableButton = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The same value goes to the transfer call and to both draft-save helpers.
        /// </summary>
        private int lastSavePointExistingFlow = 30;

        public ESigNewCusOpenAccountSuccessPage(string pin = null)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Six steps with step 4 current, so steps 1 to 4 are drawn as active.
            Add_StepBarControl(6, 4, StepBarControl.StyleType.ActiveChecked);

            AccountName = IFinSaveDraftModel.Instance.ResultOpenAccount.AccName;
            AccountNo = Helper.GetDisplayAccountNo(IFinSaveDraftModel.Instance.ResultOpenAccount.AccNo);
            AccountType = "e-Savings";

            // When CreatedDate is null, OpenAccountDate stays null and the bound date shows
            // nothing.
            if (IFinSaveDraftModel.Instance.ResultOpenAccount.CreatedDate.HasValue)
            {
                OpenAccountDate = IFinSaveDraftModel.Instance.ResultOpenAccount.CreatedDate.ToDateTimeStringFormat(true, false);
            }

            loginPin = pin;
        }

        protected override void OnAppearing()
        {
            Title = "SYRORELAndJadHaiAccountsCreated";
            IFinHelper.TagPostPageView(this);
            if (!isLoaded)
            {
                isLoaded = true;
                // The capture runs on a pool thread one second after first appearance, and
                // OnAppearing does not wait for it.
                Task.Run(async () =>
                {
                    await Task.Delay(1000);
                    CaptureImage();
                });
            }
        }

        private void CaptureImage()
        {
            try
            {
                // Renders the StackSaveAccount view into image bytes, which are then resized
                // before saving.
                var fileBytes = DependencyService.Get<ICaptureService>().ToImageData(StackSaveAccount);
                fileBytes = DependencyService.Get<IPhotoService>().ResizePhoto(fileBytes, 1080, 6000);
                // The album save is not awaited, so the notification below appears whether or not
                // the save later succeeds.
                Task.Run(async () =>
                {
                    await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(fileBytes, "Dalviro");
                });

                // CaptureImage can run on a pool thread, so the notification is moved to the main
                // thread; it hides after 5000 ms.
                Device.BeginInvokeOnMainThread(() =>
                {
                    TopNotificationView.ShowTopNotification(this, IFinResources.esig_new_result_message_saved_receipt).AutoHide(5000);
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds one entry per step, all with the same title. For example, totalStep 6 and iActive
        /// 4 make steps 1–4 active, step 4 current and steps 5–6 inactive. "{0:#}" prints each
        /// number without padding. A 10-unit BoxView is then appended as a spacer below the bar.
        /// </summary>
        private void Add_StepBarControl(int totalStep, int iActive, StepBarControl.StyleType styleX)
        {
            var lstStep = new List<StepBarControl.DataModel>();
            var displayTitle = IFinResources.ifinconfirminformation_regis_confirm_button;
            for (var i = 1; i <= totalStep; i++)
            {
                lstStep.Add(new StepBarControl.DataModel
                {
                    IsActive = i <= iActive,
                    IsCurrentStep = i == iActive,
                    DisplayNumber = string.Format("{0:#}", i),
                    DisplayTitle = displayTitle
                });
            }
            StackStatusBar.Children.Add(new StepBarControl(lstStep, styleX));

            var height = StackStatusBar.Children;
            height.Add(new BoxView { HeightRequest = 10 });
        }

        /// <summary>
        /// Returns true only when the server result is not an error. On an error it either replaces
        /// the page with the unsuccess page or shows an alert, both on the main thread, and returns
        /// false. Any exception, including a null IsUnsuccessPage read through .Value, also yields
        /// false with no message.
        /// </summary>
        private async Task<bool> TransferDataNewUserToExisting()
        {
            try
            {
                var result = await PrinoMex.Current.Connection.NewESignatureTransferDataNewUserToExisting(
                    IFinModel.Instance.DraftId, lastSavePointExistingFlow,
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CIF_NO, 
                    PrinoMex.Current.Connection.CustomerID);

                if (result.IsError())
                {
                    if (result.IsUnsuccessPage.Value)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result), 1);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, result);
                        });
                    }
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so the user cannot leave this page that
        /// way.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private void NextButton_OnClicked(object sender, EventArgs e)
        {
            try
            {
                if (nextButtonClicked)
                {
                    return;
                }

                nextButtonClicked = true;

                // The whole chain runs on a pool thread, so the UI stays responsive while the
                // waiting sign is shown.
                Task.Run(async () =>
                {
                    try
                    {
                    FullWaitingSign.ShowWaitingSign(this);
                    // Each later block runs only if every earlier step succeeded: first the
                    // transfer, then the saves, then the login, then navigation.
                    var success = true;

                    if (success)
                    {
                        success = await TransferDataNewUserToExisting();
                    }

                    if (success)
                    {
                        IFinHelper.SaveDraftData(lastSavePointExistingFlow);
                        IFinHelper.SaveSQLiteData(IFinModel.Instance.DraftId, lastSavePointExistingFlow, IFinSaveDraftModel.Instance);
                    }
                    
                    if (success)
                    {
                        // The automatic login runs only when a PIN was given and there is no
                        // customer profile, no overview background image and no logged-in
                        // connection. A failed login stops the navigation.
                        if (!string.IsNullOrEmpty(loginPin) && PrinoMex.Current.CustomerProfile == null 
                                && PrinoMex.Current.OverviewBackgroundImage == null
                                && !PrinoMex.Current.Connection.LoggedIn)
                        {
                            success = await LoginLogoutUtils.LogIn(new LoginParam()
                            {
                                CurrentPage = this,
                                CustIdMd5 = SyrorelIdentity.Current.CustIdMd5,
                                Password = loginPin,
                                LoginBy = LoginBy.Automatic,
                                LoginType = LoginType.PIN,
                                LoginForm = BrasaRex.SAL.SyrorelConsts.LoginFrom.Register,
                                IsNextPage = false,
                                UseWaitingSign = false
                            });
                        }
                    }

                    if (success)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The waiting sign is removed only after the push completes, so it
                            // covers the whole transition.
                            await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureTakePhotoDocList(isShowProgressBar: true, isNewApp: true));
                            FullWaitingSign.RemoveWaitingSign(this);
                        });
                    }
                    else
                    {
                        // On failure the waiting sign is removed here. Any error UI was already
                        // queued by TransferDataNewUserToExisting.
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                    }
                    catch (Exception)
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                    }

                    // Runs after both success and a caught exception, so the button works again
                    // after a failed attempt.
                    nextButtonClicked = false;
                });
            }
            catch (Exception)
            {
            }
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
        }

        private void SaveImageAccount_Tapped(object sender, EventArgs e)
        {
            // Repeats the same capture, save and notification as the automatic one, this time on
            // the calling UI thread.
            CaptureImage();
        }
    }
}
