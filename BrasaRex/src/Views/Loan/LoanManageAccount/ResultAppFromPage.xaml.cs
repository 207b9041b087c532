/*
 * Shows the outcome of an account request, or of a flow whose image, title and message the caller
 * supplies, and then saves a picture of the receipt to the photo album. Both constructors go
 * through OnLoadFormPage, which sets the bound properties, builds the XAML and makes the page its
 * own binding source. It then hands the page and several named controls to an optional callback.
 * OnAppearing retries SaveReceipt up to three times, and the saving, saved and manualSaved flags
 * coordinate those retries with manual taps on the save icon. The Done button stays disabled until
 * a save succeeds, the result is an error, or the last retry finishes.
 */
using BrasaRex.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Loan.LoanManageAccount {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultAppFromPage : ContentPage {
        /// <summary>
        /// Embedded resource images for the success and failure results.
        /// </summary>
        const string PathImgSuccess = "BrasaRex.Images.UserProfile.display_BigCheck.png";
        const string PathImgUnsuccess = "BrasaRex.Images.UserProfile.display_BigFialed.png";
        public ImageSource ImgResult { get; set; }
        public string ResultTitle { get; set; }
        public string ResultMessage { get; set; }
        public string lblrefno { get; set; }
        public string Resultrefno { get; set; }

        /// <summary>
        /// Raises change notification so controls bound to it update when it changes after
        /// BindingContext is set.
        /// </summary>
        public bool isShowSavePic {
            get {
                return _isshowsavepic;
            }
            set {
                _isshowsavepic = value;
                OnPropertyChanged("isShowSavePic");
            }
        }

        public bool isShowSavelbl {
            get {
                return _isshowsavelbl;
            }
            set {
                _isshowsavelbl = value;
                OnPropertyChanged("isShowSavelbl");
            }
        }

        /// <summary>
        /// This setter is write-only. Setting it to true before the page appears skips the
        /// automatic save and enables Done at once.
        /// </summary>
        public bool Saved {
            set {
                saved = value;
            }
        }
        /// <summary>
        /// Text of the top notification shown after each successful save.
        /// </summary>
        public string messageNotification = BrasaRex.Resources.StringResources.result_message_saved_receipt_appform;

        private bool _isshowsavepic = true;
        private bool _isshowsavelbl = true;
        private ResultAppFromCallback callback;
        /// <summary>
        /// This constructor has no callback and no custom-flow values, and the back button stays
        /// enabled.
        /// </summary>
        public ResultAppFromPage(object result) {
            OnLoadFormPage(result, null, null, null, null, null, null, false);
        }
        public ResultAppFromPage(object result, string messageTitle, string messageDescription, ImageSource logoFlow, string userName, string ticketNo, BrasaRex.Views.Loan.LoanManageAccount.ResultAppFromCallback _callback, bool isDisableBackButton = false) {
            OnLoadFormPage(result, _callback, messageTitle, messageDescription, logoFlow, userName, ticketNo, isDisableBackButton);
        }
        private void OnLoadFormPage(object result, BrasaRex.Views.Loan.LoanManageAccount.ResultAppFromCallback _callback, string messageTitle, string messageDescription, ImageSource logoFlow, string userName, string ticketNo, bool isDisableBackButton) {
            NavigationPage.SetHasNavigationBar(this, false);
            callback = _callback;
            isShowSavePic = true;
            isShowSavelbl = true;
            // A RefBusEntity result takes the account-request path. Any other result, including
            // null, uses the caller's image, title, message and ticket number.
            if (result is DTO.RefBusEntity) {
                DTO.RefBusEntity refbusResult = result as DTO.RefBusEntity;
                if (refbusResult != null && !refbusResult.IsError()) {
                    //success
                    ImgResult = ImageSource.FromResource(PathImgSuccess);
                    ResultTitle = BrasaRex.Resources.RegisterResources.AddAccountRequest;
                    ResultMessage = BrasaRex.Resources.RegisterResources.Register_DetailApp;

                    lblrefno = BrasaRex.Resources.StringResources.label_refno;
                    Resultrefno = refbusResult.RefNo;
                } else {
                    // Error
                    ImgResult = ImageSource.FromResource(PathImgUnsuccess);
                    ResultTitle = BrasaRex.Resources.RegisterResources.AddAccountRequest;
                    ResultMessage = refbusResult.ErrorMessage;
                    lblrefno = "";
                    // On error the save controls are hidden and saved is set to true. OnAppearing
                    // then never tries to capture, and Done starts enabled.
                    isShowSavePic = false;
                    isShowSavelbl = false;
                    saved = true;
                }
            } else {
                ImgResult = logoFlow;
                ResultTitle = messageTitle;
                ResultMessage = messageDescription;
                lblrefno = BrasaRex.Resources.StringResources.label_refno;
                Resultrefno = ticketNo;
            }
            // The text and image properties raise no change notification, so they must be set
            // before InitializeComponent and BindingContext to be read by the first binding pass.
            InitializeComponent();
            BindingContext = this;

            if (callback != null) {
                object view = new object();

                // Passes the named XAML elements to the callback in this fixed order, together
                // with the result and ticket number.
                view = new List<object>() {
                    ReceiptViewCustomFlow,
                    ReceiptViewGridApp,
                    customFlow,
                    GridApp,
                    ActionSaveReceipt,
                    ActionSaveReceiptLabel
                };

                callback.OnLoadPage(this, result, userName, ticketNo, view);
            }

            // Read later by OnBackButtonPressed.
            this.isDisableBackButton = isDisableBackButton;
        }
        protected override void OnAppearing() {
            base.OnAppearing();
            // Done is disabled until a receipt is saved, unless the error path already set saved.
            DoneButton.IsEnabled = saved;
            // Attempts run at once, about 1 s later and about 2 s after that. Only the third
            // attempt is not quiet, so only its failure shows an alert. Done is enabled after the
            // third attempt whether it succeeded or not.
            Device.BeginInvokeOnMainThread(async () => {
                if (!saved) {
                    await SaveReceipt(true, true);
                    if (!saved) {
                        await System.Threading.Tasks.Task.Delay(1000);
                        await SaveReceipt(true, true);
                        if (!saved) {
                            await System.Threading.Tasks.Task.Delay(2000);
                            await SaveReceipt(false, true);
                            DoneButton.IsEnabled = true;
                        }
                    }
                }
            });
        }

        bool saving;
        bool saved;
        bool manualSaved;
        string savedPath;
        private async System.Threading.Tasks.Task<bool> SaveReceipt(bool quietMode, bool autoSave) {
            // Skips the save while another one is running, for example a tap during an auto-retry,
            // or after a manual save succeeded. In that case it just returns the current saved
            // value.
            if (saving || manualSaved) {
                // saving or saved by manual
            } else {
                saving = true;
                // Dims the save icon during capture. The opacity is restored afterwards even if
                // the capture throws.
                SaveActionImage.Opacity = 0.6;
                try {
                    string screenshotPath = await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(ReceiptView, "Dalviro");
                    // A null path and a thrown exception are both treated as a failed capture.
                    if (screenshotPath == null) {
                        if (!quietMode) {
                            await DisplayAlert(null, BrasaRex.Resources.TransferResources.receipt_message_cannot_save_receipt, BrasaRex.Resources.StringResources.button_ok);
                        }
                    } else {
                        savedPath = screenshotPath;
                        saved = true;
                        // A successful manual save changes the icon and sets manualSaved, which
                        // blocks all later saves. An automatic save still leaves manual saving
                        // possible.
                        if (!autoSave) {
                            manualSaved = true;
                            SaveActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_save_edited.png");
                        }
                        DoneButton.IsEnabled = true;
                        Views.Common.TopNotificationView.ShowTopNotification(this, messageNotification).AutoHide(5000);


                    }
                } catch (Exception) {
                    if (!quietMode) {
                        await DisplayAlert(null, BrasaRex.Resources.TransferResources.receipt_message_cannot_save_receipt, BrasaRex.Resources.StringResources.button_ok);
                    }
                }
                SaveActionImage.Opacity = 1;
                saving = false;
            }
            return saved;
        }

        /// <summary>
        /// A manual tap is not quiet, so a failure shows an alert.
        /// </summary>
        public async void SaveActionImage_Tapped(object sender, EventArgs e) {
            await SaveReceipt(false, false);
        }

        /// <summary>
        /// With a callback, the callback handles Done. Without one, the page navigates to
        /// ManageAccountPage.
        /// </summary>
        private async void DoneButton_Clicked(object sender, EventArgs e) {
            if (callback != null) {
                callback?.OnSubmitClick(this);
            } else {
                await NavigationUtils.PushAndRemoveNavigationStack(this, new ManageAccountPage(), 1);
            }
        }

        bool isDisableBackButton;
        protected override bool OnBackButtonPressed() {

            // Returning true consumes the hardware back press, so the page stays open.
            return isDisableBackButton ? true : base.OnBackButtonPressed();
        }
    }
}
