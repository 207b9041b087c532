/*
 * Runs a face liveness check before closing an account, then submits the captured selfie and asks
 * the server to transfer the remaining funds and close the account. The Next button confirms
 * camera permission and starts the platform liveness service, passing
 * HandleFaceLivenessServiceDelegate as its callback. That callback uploads the image on a
 * background task. On a match, it calls TryTranferFundAndCloseAccount on the main thread and then
 * moves to a result page or an unsuccess page. IsShowWaitingSign and Instruction raise
 * property-change notifications so bound views update, and both back paths ask for confirmation
 * before leaving.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Helpers;
using BrasaRex.Language;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.OpenAccOnline.General;
using BrasaRex.Views.Transfer;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.CloseAccount
{
    public partial class ZENDEREXCloseAccountSelfiePage : ContentPage
    {
        /// <summary>
        /// Not shown on this page; both images are only handed on to TransferResultPage after a
        /// successful close.
        /// </summary>
        ImageSource displayToAccountImage;
        ImageSource displayFromAccountImage;

        bool _isShowWaitingSign;
        /// <summary>
        /// Set from the background task in some branches and from the main thread in others; it
        /// drives the busy indicator while the selfie and close requests run.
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

        public ZENDEREXCloseAccountSelfiePage(string eSigFlag, ImageSource fromAccountImageSource, ImageSource toAccountImageSource)
        {
            displayFromAccountImage = fromAccountImageSource;
            displayToAccountImage = toAccountImageSource;

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Sets Instruction from the flag once the components exist.
            Check_eSigFlag(eSigFlag);
        }

        private async void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            // Acts only while this page is the top of the navigation stack, so a tap that arrives
            // after another page has been pushed does nothing.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is ZENDEREXCloseAccountSelfiePage)
            {
                var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                if (cameraStatus != PermissionStatus.Granted)
                {
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera });
                    // If the request result has no camera entry, the earlier status is kept and
                    // the check below treats it as still denied.
                    if (results.ContainsKey(Permission.Camera))
                    {
                        cameraStatus = results[Permission.Camera];
                    }
                }

                // Still not granted: the user may jump to the app settings, but either way
                // liveness is not started.
                if (cameraStatus != PermissionStatus.Granted)
                {
                    if (await DisplayAlert(null, StringResources.permission_camera_disabled, StringResources.button_ok, StringResources.button_Cancel))
                    {
                        CrossPermissions.Current.OpenAppSettings();
                    }

                    return;
                }

                // Cleared before each start so the first callback from this run is accepted.
                livenessResponseReceived = false;
                DependencyService.Get<Services.IFaceLivenessService>().StartLiveness(PrinoMex.Current.Language, HandleFaceLivenessServiceDelegate);
            }
        }

        bool livenessResponseReceived = false;

        void HandleFaceLivenessServiceDelegate(bool isAlive, byte[] bestFaceImageData)
        {
            // Ignores any further callbacks after the first for the same start, so the upload and
            // close run at most once per tap.
            if (livenessResponseReceived) return;
            livenessResponseReceived = true;

            if (isAlive)
            {
                IsShowWaitingSign = true;

                // The selfie upload runs off the UI thread, and all dialogs and navigation are
                // sent back through BeginInvokeOnMainThread.
                Task.Run(async () =>
                {
                    try
                    {
                    var resultReq = await PrinoMex.Current.Connection.SaveRequestSelfieCloseAccount(
                        Convert.ToBase64String(bestFaceImageData));
                    if (resultReq.IsError())
                    {
                        IsShowWaitingSign = false;

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // IsUnsuccessPage true replaces the stack with the unsuccess page
                            // showing the server message, while any other error gets the generic
                            // dialog.
                            if (resultReq.IsUnsuccessPage.HasValue && resultReq.IsUnsuccessPage.Value == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWCloseAccountUnsuccessPage(resultReq.ErrorMessage));
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, resultReq);
                            }
                        });

                        return;
                    }
                    else if (resultReq.Result == false)
                    {
                        // Selfie did not match: the spinner is cleared and an alert is shown, and
                        // the user can tap Next again to retry.
                        IsShowWaitingSign = false;

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await DisplayAlert("", ZENDEREXResources.selfie_error_does_not_matched,
                                StringResources.button_ok);
                        });
                    }
                    else
                    {
                        // Match confirmed: the close request runs from the main thread and the
                        // spinner stays on until it fails or navigation replaces the page.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            var result = await TryTranferFundAndCloseAccount();
                            if (result.IsError())
                            {
                                IsShowWaitingSign = false;

                                if (result.IsUnsuccessPage.HasValue && result.IsUnsuccessPage.Value == true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWCloseAccountUnsuccessPage(result.ErrorMessage));
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(this, result);
                                }
                                return;
                            }
                            else
                            {
                                // Success replaces the stack with the transfer result page, which
                                // gets the transaction and both account images.
                                await NavigationUtils.PushAndRemoveNavigationStack(this,
                                    new TransferResultPage(result, null, true, displayFromAccountImage,
                                        displayToAccountImage),1);
                            }
                        });
                    }
                    }
                    catch (Exception exception)
                    {
                        // Only exceptions from the selfie upload inside this try reach here;
                        // exceptions raised later inside the main-thread lambdas are not caught by
                        // this block.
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
                // Liveness failed: only an alert is shown, and the next tap on Next resets the
                // guard flag.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert("", ZENDEREXResources.selfie_detection_failed,
                        StringResources.button_ok);
                });
            }
        }

        /// <summary>
        /// Returning true cancels the default back handling, so the page is popped only if the user
        /// confirms the dialog.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                string msg = ZENDEREXResources.closeaccountselfie_popup;
                if (!await DisplayAlert("", msg, StringResources.Confirm_btn_popup, StringResources.button_Cancel))
                    return;
                FullWaitingSign.ShowWaitingSign(this);
                await Navigation.PopAsync();
                FullWaitingSign.RemoveWaitingSign(this);
            });
            return true;
        }

        string _instruction;

        public string Instruction
        {
            get => _instruction;
            set
            {
                _instruction = value;
                OnPropertyChanged(nameof(Instruction));
            }
        }

        void Check_eSigFlag(string eSigFlag)
        {
            // A null or blank flag leaves Instruction unset; "1" selects the first instruction and
            // any other value selects the second.
            if (!string.IsNullOrWhiteSpace(eSigFlag))
            {
                //电子签
                if (eSigFlag == "1")
                {
                    Instruction = ZENDEREXResources.closeaccountselfie_instruction1;
                }
                //双人脸识别
                else
                {
                    Instruction = ZENDEREXResources.closeaccountselfie_instruction2;
                }
            }
        }

        /// <summary>
        /// Same confirm-then-pop flow as the hardware back button.
        /// </summary>
        void NavigationBack_Clicked(System.Object sender, System.EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                string msg = ZENDEREXResources.closeaccountselfie_popup;
                if (!await DisplayAlert("", msg, StringResources.Confirm_btn_popup, StringResources.button_Cancel))
                    return;
                FullWaitingSign.ShowWaitingSign(this);
                await Navigation.PopAsync();
                FullWaitingSign.RemoveWaitingSign(this);
            });
        }

        /// <summary>
        /// Makes one close request, and only error code "X09" starts polling for the outcome.
        /// </summary>
        async Task<TransactionEntity> TryTranferFundAndCloseAccount()
        {
            // Deadline for polling: five minutes from the first attempt, measured on local time.
            var expireTime = DateTime.Now.AddMinutes(5);
            var result = await PrinoMex.Current.Connection.TranferFundAndCloseAccount();
            if (result.IsError() && result.ErrorCode == "X09")
            {
                while (true)
                {
                    // Checked before each wait, so a poll that starts just before the deadline can
                    // still finish up to about five seconds past it.
                    if (DateTime.Now > expireTime)
                    {
                        // When time runs out, a synthetic X09 error carrying the network error
                        // message is returned instead of the last server reply.
                        result = new TransactionEntity()
                        {
                            ErrorCode = "X09",
                            ErrorMessage = StringResources.error_message_network + " (X09)"
                        };
                        break;
                    }
                    await Task.Delay(5000);
                    result = await PrinoMex.Current.Connection.TranferFundAndCloseAccountInterval();
                    // "-1" submits the close again, "1" keeps waiting, "9" stops polling, and any
                    // other code also keeps the loop going.
                    if (result.IntervalCode == "-1")
                    {
                        // The reply to the resubmission is not checked here; the loop goes on to
                        // the next poll either way.
                        result = await PrinoMex.Current.Connection.TranferFundAndCloseAccount();
                    }
                    else if (result.IntervalCode == "1")
                    {
                        //wait interval
                    }
                    else if (result.IntervalCode == "9")
                    {
                        // Example: the first call returns X09, the poll at 5 s returns "1", and
                        // the poll at 10 s returns "9", so that interval result is the one
                        // returned.
                        break;
                    }
                }
            }            
            // The caller tells success from failure only through IsError on this result.
            return result;
        }
    }
}
