/*
 * Runs a face liveness check and, if it passes, uploads the captured selfie for an account-closing
 * request, then transfers funds and closes the account. The Next button first makes sure camera
 * permission is granted, then starts the liveness service with a callback. That callback uploads
 * the image on a background task and sends every UI update back to the main thread. After a
 * confirmed match, TryTranferFundAndCloseAccount runs the transfer, polling on error X09 for up to
 * five minutes, and the page is replaced by a result page or an unsuccessful page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;

using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace BrasaRex.Views.NDID.CloseAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDCloseAccountSelfiePage : ContentPage
    {
        /// <summary>
        /// Bound flag for the waiting indicator; it is set when the upload starts and cleared on
        /// each error path, but left set on success because the page is then replaced.
        /// </summary>
        private bool _isShowWaitingSign;
        public bool IsShowWaitingSign
        {
            get => _isShowWaitingSign;
            set
            {
                _isShowWaitingSign = value;
                OnPropertyChanged("IsShowWaitingSign");
            }
        }

        /// <summary>
        /// Holds the instruction text, chosen once by Check_eSigFlag during construction.
        /// </summary>
        private string _instruction;
        public string Instruction
        {
            get => _instruction;
            set
            {
                _instruction = value;
                OnPropertyChanged("Instruction");
            }
        }

        /// <summary>
        /// The two images are not used on this page; they are only passed on to TransferResultPage
        /// after a successful transfer.
        /// </summary>
        private ImageSource displayToAccountImage;
        private ImageSource displayFromAccountImage;

        public NDIDCloseAccountSelfiePage(string eSigFlag, ImageSource fromAccountImageSource, ImageSource toAccountImageSource)
        {
            displayFromAccountImage = fromAccountImageSource;
            displayToAccountImage = toAccountImageSource;

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            Check_eSigFlag(eSigFlag);
        }

        private async void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            // The flow runs only while this page is on top of the navigation stack, so a tap that
            // arrives after another page has been pushed does nothing.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is NDIDCloseAccountSelfiePage)
            {
                // Check Permission Camera
                var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                if (cameraStatus != PermissionStatus.Granted)
                {
                    // The permission result is read only if the dictionary contains the camera
                    // key; otherwise the earlier status stands and leads to the denial alert
                    // below.
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                    if (results.ContainsKey(Permission.Camera))
                        cameraStatus = results[Permission.Camera];
                }

                if (cameraStatus != PermissionStatus.Granted)
                {
                    // If permission is still denied, OK opens the app settings; either choice
                    // returns without starting liveness.
                    var isOk = await DisplayAlert(null, StringResources.permission_camera_disabled, StringResources.button_ok, StringResources.button_Cancel);
                    if (isOk)
                        CrossPermissions.Current.OpenAppSettings();

                    return;
                }

                // Reset so the first callback from this new liveness run is processed.
                livenessResponseReceived = false;
                DependencyService.Get<IFaceLivenessService>().StartLiveness(PrinoMex.Current.Language, HandleFaceLivenessServiceDelegate);
            }
        }

        /// <summary>
        /// Ensures only the first callback after each StartLiveness is handled; later calls return
        /// at once until Next resets the flag.
        /// </summary>
        private bool livenessResponseReceived = false;

        void HandleFaceLivenessServiceDelegate(bool isAlive, byte[] bestFaceImageData)
        {
            if (livenessResponseReceived)
                return;

            livenessResponseReceived = true;

            // A failed liveness check only shows an alert, so the waiting indicator is never
            // raised on that path.
            if (isAlive)
            {
                IsShowWaitingSign = true;
                // Liveness check succeeded
                Task.Run(async () =>
                {
                    try
                    {
                    // Convert.ToBase64String throws on null image data, and the catch below would
                    // handle that.
                    var saveResult = await PrinoMex.Current.Connection.SaveRequestSelfieCloseAccount(
                       Convert.ToBase64String(bestFaceImageData));

                    // There are three outcomes: a service error leads to the unsuccessful page or
                    // an error dialog, a false result means the face did not match, and a true
                    // result moves on to the transfer.
                    if (saveResult.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            IsShowWaitingSign = false;
                            if (saveResult.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDCloseAccountUnsuccessPage(
                                    saveResult.ErrorMessage), 0);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, saveResult);
                            }
                        });
                    }
                    else if (!saveResult.Result)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            IsShowWaitingSign = false;
                            await DisplayAlert("",
                                $"{NDIDResources.selfie_error_does_not_matched}",
                                $"{StringResources.button_ok}");
                        });
                    }
                    else
                    {
                        // Next Step
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The transfer is awaited on the main thread, and the waiting
                            // indicator stays visible through any X09 polling.
                            var transactionEntity = await TryTranferFundAndCloseAccount();
                            if (transactionEntity.IsError())
                            {
                                IsShowWaitingSign = false;
                                if (transactionEntity.IsUnsuccessPage == true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDCloseAccountUnsuccessPage(
                                        transactionEntity.ErrorMessage), 0);
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(this, transactionEntity);
                                }
                            }
                            else
                            {
                                // On success the indicator is not cleared, since the page is
                                // replaced by the result page with the transaction and both
                                // account images.
                                await NavigationUtils.PushAndRemoveNavigationStack(this,
                                                    new TransferResultPage(transactionEntity,
                                                                           null, true,
                                        displayFromAccountImage, displayToAccountImage), 1);
                            }
                        });
                    }
                    }
                    catch (Exception exception)
                    {
                        // Only exceptions raised before a main-thread callback is queued reach
                        // this catch; code inside those lambdas runs later, outside this try.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            IsShowWaitingSign = false;
                            await ErrorUtils.ShowErrorDialog(this, exception);
                        });
                    }
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert("",
                        $"{NDIDResources.selfie_detection_failed}",
                        $"{StringResources.button_ok}");
                });
            }
        }

        /// <summary>
        /// Returning true takes over the hardware back button; the page is popped only if the user
        /// confirms, with a full-screen waiting sign shown around PopAsync.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var message = NDIDResources.closeaccountselfie_popup;
                var result = await DisplayAlert("", message, StringResources.Confirm_btn_popup, StringResources.button_Cancel);
                if (result)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    await Navigation.PopAsync();
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            });

            return true;
        }

        /// <summary>
        /// "1" selects instruction1 and any other non-blank value selects instruction2; a null or
        /// blank flag leaves Instruction unset.
        /// </summary>
        private void Check_eSigFlag(string eSigFlag)
        {
            if (!string.IsNullOrWhiteSpace(eSigFlag))
            {
                if (eSigFlag == "1")
                    Instruction = NDIDResources.closeaccountselfie_instruction1;
                else
                    Instruction = NDIDResources.closeaccountselfie_instruction2;
            }
        }

        /// <summary>
        /// Uses the same confirm-then-pop flow as the hardware back button.
        /// </summary>
        private void NavigationBack_Clicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var message = NDIDResources.closeaccountselfie_popup;
                var result = await DisplayAlert("", message, StringResources.Confirm_btn_popup, StringResources.button_Cancel);
                if (result)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    await Navigation.PopAsync();
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            });
        }

        private async Task<TransactionEntity> TryTranferFundAndCloseAccount()
        {
            // The deadline is fixed before the first call, so the five minutes include the initial
            // request.
            DateTime expireTime = DateTime.Now.AddMinutes(5);

            var result = await PrinoMex.Current.Connection.TranferFundAndCloseAccount();
            if (result.IsError())
            {
                // Only error code X09 starts polling; any other error, or a success, is returned
                // as it is.
                if (result.ErrorCode == "X09")
                {
                    while (true)
                    {
                        if (DateTime.Now > expireTime)
                        {
                            // When the deadline passes, the last result is replaced by a network
                            // error that keeps code X09, so the caller shows it through its error
                            // path.
                            result = new TransactionEntity
                            {
                                ErrorCode = "X09",
                                ErrorMessage = StringResources.error_message_network + " (X09)"
                            };

                            break;
                        }

                        // With a 5-second wait before each poll, a five-minute window allows at
                        // most about 60 polls.
                        await Task.Delay(5000);

                        result = await PrinoMex.Current.Connection.TranferFundAndCloseAccountInterval();

                        // IntervalCode "-1" resubmits the transfer, and that response becomes the
                        // result while the loop continues. Only "9" or the deadline ends the loop;
                        // any other code keeps polling.
                        if (result.IntervalCode == "-1")
                        {
                            result = await PrinoMex.Current.Connection.TranferFundAndCloseAccount();
                        }
                        else if (result.IntervalCode == "9")
                        {
                            break;
                        }
                    }
                }
            }

            return result;
        }
    }
}
