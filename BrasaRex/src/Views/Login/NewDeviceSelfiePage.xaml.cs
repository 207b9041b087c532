/*
 * Runs the face check for a login on a new device. A button tap checks camera permission, asks the
 * server whether face recognition may go ahead, and then starts a platform liveness service. The
 * liveness callback uploads the best face image, and the server's reply sends the user to the OTP
 * page, to an unsuccess page that leads back to login, or to an error dialog. A flag, reset just
 * before each liveness start, makes the callback act only once per session. Network work runs on
 * background tasks, and navigation and alerts are posted to the main thread.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace BrasaRex.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewDeviceSelfiePage
    {
        bool _isShowWaitingSign;
        /// <summary>
        /// Every assignment raises a property change notification, even when the value is
        /// unchanged, so bound views refresh on each set.
        /// </summary>
        public bool IsShowWaitingSign
        {
            get => _isShowWaitingSign;
            set
            {
                _isShowWaitingSign = value;
                OnPropertyChanged(nameof(IsShowWaitingSign));
            }
        }
        
        /// <summary>
        /// Set to false on the main thread right before StartLiveness and set to true by the first
        /// callback, so any later callback from the same session returns early.
        /// </summary>
        private bool livenessResponseReceived = false;

        /// <summary>
        /// These three values are stored only to be passed on to LoginHelper, either when opening
        /// the OTP page or in the locked-OTP case.
        /// </summary>
        private readonly RegisterType userType;
        private readonly ConfirmOTPCallbackNew otpCallback;
        private readonly bool isShowChangeMobileOnOtpPage;

        public NewDeviceSelfiePage(RegisterType userType,
            ConfirmOTPCallbackNew otpCallback, bool isShowChangeMobileOnOtpPage)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.userType = userType;
            this.otpCallback = otpCallback;
            this.isShowChangeMobileOnOtpPage = isShowChangeMobileOnOtpPage;
        }

        void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            // The click goes through TaskUtils.SafeMutipleClickAction, and NextButtonAction is
            // pushed onto a thread-pool task so the permission check and server call run off the
            // UI thread.
            TaskUtils.SafeMutipleClickAction(async () =>
            {
                await Task.Run(NextButtonAction).ConfigureAwait(false);
            });
        }

        private async Task NextButtonAction()
        {
            try
            {
                var hasCamaraPermission = false;
                // The result is read from the captured local, not from SafeInvoke's return value,
                // so it stays false unless CheckCameraPermission completes and returns true.
                await TaskUtils.SafeInvoke(async () =>
                {
                    return hasCamaraPermission = await CheckCameraPermission();
                });

                // Without permission nothing more happens here, and the alert in
                // CheckCameraPermission is the only feedback.
                if (hasCamaraPermission)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    var entity = await PrinoMex.Current.Connection.CheckVerifyCountFaceRecognition().ConfigureAwait(false);
                    FullWaitingSign.RemoveWaitingSign(this);
                    // A null reply is still passed to SafeShowErrorDialog. An error marked
                    // IsUnsuccessPage opens the unsuccess page, other errors show a dialog, a
                    // non-error reply with Result false shows the unexpected-error popup, and only
                    // Result true starts liveness.
                    if (entity == null)
                    {
                        await this.SafeShowErrorDialog(entity);
                    }
                    else
                    {
                        if (entity.IsError())
                        {
                            if (entity.IsUnsuccessPage != null && entity.IsUnsuccessPage.Value)
                            {
                                await GoToUnsuccessPage(entity);
                            }
                            else
                            {
                                await this.SafeShowErrorDialog(entity);
                            }
                        }
                        else
                        {
                            if (!entity.Result)
                            {
                                await ErrorUtils.PopupUnexcpectedError(this, entity);
                            }
                            else
                            {
                                // Run on main thread
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    // Resetting the flag here lets the first callback of this new
                                    // liveness session through.
                                    livenessResponseReceived = false;
                                    // Start the liveness service and wait for response in HandleFaceLivenessServiceDelegate
                                    DependencyService.Get<IFaceLivenessService>().StartLiveness(PrinoMex.Current.Language, HandleFaceLivenessServiceDelegate);
                                });
                            }
                        }
                    }
                }
            
                return;
            }
            catch (Exception exception)
            {
                // Failures are logged under the "Selfie" tag in a fire-and-forget task, and the
                // user sees no message.
                var logData = $"NewDeviceSelfiePage.NextButtonAction()_OnClickToSelfie error occurs : exception={exception.GetType().Name} : {exception}";
                Task.Run(() => PrinoMex.Current.Connection.MobileLogException(logData, "Selfie"));
            }
        }

        private async Task<bool> CheckCameraPermission()
        {
            // The permission request is made only when the current status is not Granted. If it is
            // still denied, the alert offers to open app settings, and false is returned whichever
            // button is chosen.
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();
            if (status != PermissionStatus.Granted)
            {
                status = await CrossPermissions.Current.RequestPermissionAsync<CameraPermission>();
            }

            if (status != PermissionStatus.Granted)
            {
                if (await CustomActionAlert.DisplayAlert("", StringResources.permission_camera_disabled,
                    StringResources.button_ok, StringResources.button_Cancel))
                {
                    CrossPermissions.Current.OpenAppSettings();
                }
                    
                return false;
            }
            return true;
        }

        // The complete handler for FaceLivenessService
        private void HandleFaceLivenessServiceDelegate(bool isAlive, byte[] bestFaceImageData)
        {
            // Clears the waiting flag. Callers on the background task pass true so the change is
            // posted to the main thread, while the finally block, already on the main thread,
            // passes false.
            void HandleShowWaitingSign(bool forceInvokeOnMainThread)
            {
                if (forceInvokeOnMainThread)
                {
                    Device.BeginInvokeOnMainThread(() => IsShowWaitingSign = false);
                    return;
                }
                IsShowWaitingSign = false;
            }

            try
            {
                if (livenessResponseReceived)
                {
                    return ;
                }
                livenessResponseReceived = true;
                if (isAlive)
                {
                    // The flag is set on the callback's own thread before the upload task starts,
                    // and every branch below clears it again.
                    IsShowWaitingSign = true;
                    Task.Run(async () =>
                    {
                        //likness success
                        string bestFaceImageBase64 = Convert.ToBase64String(bestFaceImageData);

                        // Base64 turns each 3 bytes into 4 characters, so a 30,000-byte image is
                        // sent as 40,000 characters.
                        var result = await PrinoMex.Current.Connection.FaceRecognition(bestFaceImageBase64).ConfigureAwait(false);
                        //result == null SOMETHING IS WROING CANT RESLOVE RESULT 
                        if (result == null)
                        {
                            // The dialog call is not awaited, so the waiting flag is cleared right
                            // away.
                            this.SafeShowErrorDialog(result);
                            HandleShowWaitingSign(true);
                            return;
                        }

                        if (result.IsError())
                        {
                            // This one error code goes to LoginHelper's locked-OTP handling with
                            // the reply's RefNo instead of a dialog.
                            if (result.ErrorCode == "M0293")
                            {
                                await LoginHelper.HandleOtpLockedUnauthenBeforeEnterOtpPage(this, userType, result.RefNo,
                                    otpCallback, null, isShowChangeMobileOnOtpPage);
                            }
                            else if (result.IsUnsuccessPage != null && result.IsUnsuccessPage.Value)
                            {
                                 await GoToUnsuccessPage(result);
                            }
                            else
                            {
                                 this.SafeShowErrorDialog(result);
                            }
                            HandleShowWaitingSign(true);
                        }
                        else
                        {
                            // Navigation must happen on the main thread. The finally block clears
                            // the waiting flag even when GoToOtpPage throws.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                try
                                {
                                    await LoginHelper.GoToOtpPage(this, result, otpCallback, null, isShowChangeMobileOnOtpPage, false);
                                }
                                catch (Exception exception)
                                {
                                    var logData = $"HandleFaceLivenessServiceDelegate LoginHelper.GoToOtpPage() error occurs : exception={exception.GetType().Name} : {exception}";
                                    // The failure is logged under "LOGSLOGIN" and then followed by
                                    // a generic unexpected-error alert.
                                    Task.Run(() => PrinoMex.Current.Connection.MobileLogException(logData, "LOGSLOGIN"));

                                    DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
                                }
                                finally
                                {
                                    HandleShowWaitingSign(false);
                                }
                            });
                        }
                    });
                }
                else
                {
                    // A failed liveness check shows the detection-failed alert. The received flag
                    // stays true, so nothing more from this session is handled until the next
                    // button tap resets it.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        DisplayAlert("", LoginResources.new_device_selfie_detection_failed, StringResources.button_ok);
                    });
                }
            }
            catch (Exception exception)
            {
                // Only exceptions thrown synchronously in the callback land here. Exceptions
                // inside the Task.Run upload are not caught by this block.
                var logData = $"NewDeviceSelfiePage.HandleFaceLivenessServiceDelegate() error occurs : exception={exception.GetType().Name} : {exception}";
                Task.Run(() => PrinoMex.Current.Connection.MobileLogException(logData, "Selfie"));
            }
        }

        private async Task GoToUnsuccessPage(BaseEntity entity)
        {
            // The page shows a fixed title with the server's ErrorMessage, and its action returns
            // the user to the login page.
            var unsuccessPage = ErrorUtils.GetUnsuccessPage(LoginResources.new_device_face_recognition_unsuccess_title, entity.ErrorMessage,
                page => LoginLogoutUtils.BackToLoginPage());
            await this.SafePushAsync(unsuccessPage);
        }
    }
}
