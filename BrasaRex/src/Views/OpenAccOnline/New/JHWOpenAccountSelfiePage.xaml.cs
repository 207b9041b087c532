/*
 * Runs the selfie step of an account-opening flow. A Next tap passes a turnaround-time check and a
 * camera-permission check, then starts a platform face-liveness session. Its callback runs once
 * per session. On a live face it uploads the best frame as base64 on a background task, polling
 * until the save settles. It then opens the account, again polling, and routes to a success,
 * set-PIN, status or unsuccess page. IsShowWaitingSign is set around this work, and the
 * livenessResponseReceived flag stops repeat callbacks from starting the chain twice.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Mobile;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace BrasaRex.Views.OpenAccOnline.New
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWOpenAccountSelfiePage : ContentPage
    {
        private bool _isShowWaitingSign = false;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, so anything bound to it is told
        /// even when the value is unchanged.
        /// </summary>
        public bool IsShowWaitingSign
        {
            get => _isShowWaitingSign;
            set
            {
                _isShowWaitingSign = value;
                OnPropertyChanged("IsShowWaitingSign");
            }
        }

        public JHWOpenAccountSelfiePage()
        {
            PrinoMex.Current.PostPageViewJadhai("JHConfirmESignature", "JHApplyAccount_NewCust");
            InitializeComponent();

            // Hides the navigation bar, so this page shows no back control of its own.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        async void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            // Server gate before the selfie step; when Result is false, the server's ErrorMessage
            // is shown and nothing else happens.
            var result = await PrinoMex.Current.Connection.CheckTurnAroundTime(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);
            if (result.Result)
            {
                // Goes on only while this page is the top of the stack, so a tap that lands after
                // another page was pushed starts no liveness session.
                if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is JHWOpenAccountSelfiePage)
                {
                    var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                    if (cameraStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                        // If the returned map lacks the camera key, cameraStatus keeps its earlier
                        // non-granted value and the alert below is shown.
                        if (results.ContainsKey(Permission.Camera))
                        {
                            cameraStatus = results[Permission.Camera];
                        }
                    }

                    if (cameraStatus != PermissionStatus.Granted)
                    {
                        // With accept and cancel buttons, DisplayAlert returns true for OK, which
                        // opens the app settings; the method returns either way.
                        if (await DisplayAlert(null,
                            StringResources.permission_camera_disabled,
                            StringResources.button_ok,
                            StringResources.button_Cancel))
                        {
                            CrossPermissions.Current.OpenAppSettings();
                        }

                        return;
                    }

                    // Clears the guard before each session so this session's first callback is
                    // handled, even after an earlier session set it.
                    livenessResponseReceived = false;
                    DependencyService.Get<IFaceLivenessService>().StartLiveness(PrinoMex.Current.Language, new FaceLivenessServiceDelegate(HandleFaceLivenessServiceDelegate));

                    // Posted right after the liveness screen is requested, not after its result
                    // arrives.
                    PrinoMex.Current.PostPageViewJadhai("JHSelfie", "JHApplyAccount_NewCust");
                }
            }
            else
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert("", result.ErrorMessage, StringResources.button_ok);
                });

                return;
            }

        }

        private async Task<ResultEntity> TrySaveRequestSelfie2(int? transactionID, string guidTransactionID, string selfieFaceImage1)
        {
            // Five-minute deadline; with a 5000 ms wait per round, the loop makes about 60 polls
            // or fewer before giving up.
            var expireTime = DateTime.Now.AddMinutes(5);
            var resultSaveImg = await PrinoMex.Current.Connection.SaveRequestSelfie2(transactionID, guidTransactionID, selfieFaceImage1);
            // Polling starts only when the first save fails with code X09; any other first result
            // is returned as is.
            if (resultSaveImg.IsError() && resultSaveImg.ErrorCode == "X09")
            {
                while (true)
                {
                    if (DateTime.Now > expireTime)
                    {
                        // On deadline a network error tagged X09 is built, so the caller treats it
                        // like any other error result.
                        resultSaveImg = new ResultEntity
                        {
                            ErrorCode = "X09",
                            ErrorMessage = StringResources.error_message_network + " (X09)"
                        };
                        break;
                    }

                    await Task.Delay(5000);
                    resultSaveImg = await PrinoMex.Current.Connection.SaveRequestSelfie2Interval(PrinoMex.Current.JHWTransactionID);
                    if (resultSaveImg.ResultID == "-1")  // still saving will try again
                    {
                        // if Gateway TimeOut -> will try submit again
                        resultSaveImg = await PrinoMex.Current.Connection.SaveRequestSelfie2(transactionID, guidTransactionID, selfieFaceImage1);
                    }
                    else if (resultSaveImg.ResultID == "9")
                    {
                        // error

                        break;
                    }
                }
            }

            return resultSaveImg;
        }

        /// <summary>
        /// Same deadline and polling pattern as the selfie save, but it reaches the loop on any
        /// error whose code is not 99999.
        /// </summary>
        private async Task<ResultEntity> TryOpenAccount(int? transactionID, string guidTransactionID)
        {
            var expireTime = DateTime.Now.AddMinutes(5);
            var openAccResult = await PrinoMex.Current.Connection.OpenAccount(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);
            if (openAccResult.IsError())
            {
                if (openAccResult.ErrorCode != "99999" || openAccResult.ErrorCode == "X09")
                {
                    while (true)
                    {
                        if (DateTime.Now > expireTime)
                        {
                            openAccResult = new ResultEntity
                            {
                                ErrorCode = "X09",
                                ErrorMessage = StringResources.error_message_network + " (X09)"
                            };
                            break;
                        }

                        await Task.Delay(5000);
                        openAccResult = await PrinoMex.Current.Connection.OpenAccountInterval(PrinoMex.Current.JHWTransactionID);
                        // Code M0503 ends polling and that result is returned to the caller as the
                        // outcome.
                        if (openAccResult.ErrorCode == "M0503") // กรุณาตรวจสอบข้อมูล
                        {
                            break;
                        }
                        else if (openAccResult.ResultID == "-1") // still saving will try again
                        {
                            // if Gateway TimeOut -> will try submit again
                            openAccResult = await PrinoMex.Current.Connection.OpenAccount(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);
                        }
                        else if (openAccResult.ResultID == "9")
                        {
                            // error

                            break;
                        }
                    }
                }
            }
            return openAccResult;
        }

        private bool livenessResponseReceived = false;
        private void HandleFaceLivenessServiceDelegate(bool isAlive, byte[] bestFaceImageData)
        {
            // Only the first callback of a session acts; later ones are dropped until the next
            // Next tap resets the flag.
            if (livenessResponseReceived)
                return;

            livenessResponseReceived = true;

            if (isAlive)
            {
                IsShowWaitingSign = true;
                // Network calls run on a pool thread. Every UI change below is marshalled back
                // through BeginInvokeOnMainThread.
                Task.Run(async () =>
                {
                    try
                    {
                    // Convert.ToBase64String throws on a null array; that exception reaches the
                    // catch below and is shown as an error dialog.
                    var resultSaveImg = await TrySaveRequestSelfie2(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID,
                        Convert.ToBase64String(bestFaceImageData));
                    if (resultSaveImg.IsError())
                    {
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                        {
                            IsShowWaitingSign = false;
                            // When IsUnsuccessPage is true, the stack is replaced with the
                            // unsuccess page; otherwise a dialog is shown and the user stays here.
                            if (resultSaveImg.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(resultSaveImg));
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, resultSaveImg);
                            }
                        });
                    }
                    else if (!resultSaveImg.Result) // Match Selfie <> ID Card fail
                    {
                        // No error but Result false: the spinner is cleared and the user stays on
                        // this page and can tap Next to retry.
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                        {
                            IsShowWaitingSign = false;
                            await DisplayAlert("", JHWResources.selfie_error_does_not_matched, StringResources.button_ok);
                        });
                    }
                    else
                    {
                        var openAccResult = await TryOpenAccount(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (openAccResult.IsError())
                            {
                                if (openAccResult.IsUnsuccessPage == true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(openAccResult));
                                }
                                else
                                {
                                    // After a plain error dialog the flow still leaves this page,
                                    // replacing the stack with the status page.
                                    await ErrorUtils.ShowErrorDialog(this, openAccResult);
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWStatusPage());
                                }
                            }
                            else
                            {
                                // Check Completed
                                var checkCompleted = await PrinoMex.Current.Connection.CheckSkipSetupUser(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);
                                // A non-empty CustID means setup can be skipped; a null or empty
                                // one sends the user to set a PIN.
                                if (!string.IsNullOrEmpty(checkCompleted.CustID))
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWOpenAccountSuccessPage(checkCompleted, true));
                                }
                                else
                                {
                                    // not completed -> set pin code
                                    await Navigation.PushAsync(new JHWOpenAccountSetPinPage());
                                }
                            }

                            // Cleared only after the navigation awaits above finish, so the
                            // waiting sign stays up during page transitions.
                            IsShowWaitingSign = false;
                        });

                    }
                    }
                    catch (Exception exception)
                    {
                        // Any exception from the save, open or conversion steps hides the waiting
                        // sign and is shown as an error dialog.
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                        {
                            IsShowWaitingSign = false;
                            await ErrorUtils.ShowErrorDialog(this, exception);
                        });
                    }
                });
            }
            else
            {
                // A failed liveness check only shows an alert; no server call is made.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert("", JHWResources.selfie_detection_failed, StringResources.button_ok);
                });
            }
        }

        /// <summary>
        /// Returning true marks the press as handled, so Xamarin.Forms does not pop this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Disable back btn at Android
            return true;
        }
    }
}
