/*
 * Collects a liveness-checked selfie from an existing customer and submits it to the server. The
 * Next button ensures camera permission, then starts the platform liveness service with
 * HandleFaceLivenessServiceDelegate as its callback. That callback accepts only the first response
 * per start, sends the base64 face image on a background thread through
 * TrySaveRequestSelfieExisting, and switches to the main thread to navigate or alert. The
 * livenessResponseReceived flag is shared between the button handler, which resets it, and the
 * callback, which sets it.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWExistingSelfiePage : ContentPage
    {
        /// <summary>
        /// Backing field for the busy indicator; the setter raises a change notification so bound
        /// views update.
        /// </summary>
        private bool _isShowWaitingSign;
        /// <summary>
        /// Set false just before each liveness start and true on the first callback, so any further
        /// callbacks for that start are ignored.
        /// </summary>
        private bool livenessResponseReceived;
        private string _instruction;
        public bool IsShowWaitingSign
        {
            get => _isShowWaitingSign;
            set
            {
                _isShowWaitingSign = value;
                OnPropertyChanged(nameof(IsShowWaitingSign));
            }
        }

        public string Instruction
        {
            get => _instruction;

            set
            {
                _instruction = value;
                OnPropertyChanged(nameof(Instruction));
            }
        }

        public JHWExistingSelfiePage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Instruction is set only for a non-blank flag; otherwise it stays null.
            Check_eSigFlag(JHWExistingModel.Instance.eSigFlag);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            PrinoMex.Current.PostPageViewJadhai("JHConfirmESignature", "JHApplyAccount_ExistCust");
        }
        private async void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            // Acts only while this page is on top of the navigation stack, so taps arriving after
            // another page was pushed do nothing.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is JHWExistingSelfiePage)
            {
                var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                if (cameraStatus != PermissionStatus.Granted)
                {
                    // If the request result has no camera entry, the earlier non-granted status is
                    // kept and treated as denied.
                    var request = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                    if (request.ContainsKey(Permission.Camera))
                    {
                        cameraStatus = request[Permission.Camera];
                    }
                }

                if (cameraStatus != PermissionStatus.Granted)
                {
                    // The result is true when the OK button is chosen, which opens the app
                    // settings; either way liveness is not started.
                    var result = await DisplayAlert(null, StringResources.permission_camera_disabled, StringResources.button_ok, StringResources.button_Cancel);
                    if (result)
                    {
                        CrossPermissions.Current.OpenAppSettings();
                    }

                    return;
                }

                livenessResponseReceived = false;
                DependencyService.Get<IFaceLivenessService>().StartLiveness(PrinoMex.Current.Language, HandleFaceLivenessServiceDelegate);
                PrinoMex.Current.PostPageViewJadhai("JHSelfie", "JHApplyAccount_ExistCust");
            }
        }

        private async Task<ResultEntity> TrySaveRequestSelfieExisting(int? transactionID, string guidTransactionID, string selfieFaceImage1)
        {
            // Polling deadline is fixed at five minutes after the first submit attempt.
            var expireTime = DateTime.Now.AddMinutes(5);
            var res = await PrinoMex.Current.Connection.SaveRequestSelfieExisting(transactionID, guidTransactionID, selfieFaceImage1);
            // Only error code X09 enters polling; any other outcome is returned unchanged.
            if (res.IsError() && res.ErrorCode == "X09")
            {
                do
                {
                    // Checked at the top of each pass, so on expiry the last server result is
                    // replaced by a synthetic X09 network error.
                    if (DateTime.Now > expireTime)
                    {
                        res = new ResultEntity()
                        {
                            ErrorCode = "X09",
                            ErrorMessage = StringResources.error_message_network + " (X09)"
                        };
                        break;
                    }

                    // With a five-second wait plus call time per pass, the loop makes at most
                    // about 60 status polls before the deadline.
                    await Task.Delay(5000);
                    res = await PrinoMex.Current.Connection.SaveRequestSelfieExitsinginterval(PrinoMex.Current.JHWTransactionID);
                    // ResultID "-1" resubmits the selfie and keeps polling, "1" keeps polling, "9"
                    // stops with this poll result; any other value also loops again.
                    if (res.ResultID == "-1")
                    {
                        res = await PrinoMex.Current.Connection.SaveRequestSelfieExisting(transactionID, guidTransactionID, selfieFaceImage1);
                    }
                    else if (res.ResultID == "1")
                    {
                        continue;
                    }
                    else if (res.ResultID == "9")
                    {
                        break;
                    }
                } while (true);
            }

            return res;
        }
        private void HandleFaceLivenessServiceDelegate(bool isAlive, byte[] bestFaceImageData)
        {
            if (livenessResponseReceived)
            {
                return;
            }
            // Set before any work so a duplicate callback cannot start a second submission.
            livenessResponseReceived = true;

            if (isAlive)
            {
                IsShowWaitingSign = true;
                // Network work runs on the thread pool; every UI change below is marshalled back
                // with BeginInvokeOnMainThread, and every branch clears the busy indicator.
                Task.Run(async () =>
                {
                    try
                    {
                    // A null image array makes Convert.ToBase64String throw, which lands in the
                    // catch below.
                    var result = await TrySaveRequestSelfieExisting(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID, Convert.ToBase64String(bestFaceImageData));
                    if (result.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                            {
                                IsShowWaitingSign = false;
                                // A result flagged as unsuccess-page replaces navigation with the
                                // unsuccess page; other errors show a dialog and keep the user
                                // here to retry.
                                if (result.IsUnsuccessPage == true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWExistingUnsuccessPage(result), 0);
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(this, result);
                                }
                            }
                        );
                    }
                    else if (!result.Result)
                    {
                        // No error but a false Result means the selfie did not match.
                        Device.BeginInvokeOnMainThread(async () =>
                            {
                                IsShowWaitingSign = false;
                                await DisplayAlert("", JHWResources.selfie_error_does_not_matched, StringResources.button_ok);
                            }
                        );
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // On success the indicator is cleared only after navigation completes.
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWExistingOpenAccountWaitingPage(), 1);
                            IsShowWaitingSign = false;
                        });

                    }
                    }
                    catch (Exception exception)
                    {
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
                // Not alive: only an alert is shown; the next Next tap resets the flag and starts
                // a new check.
                Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert("", JHWResources.selfie_detection_failed, StringResources.button_ok);
                    }
                );
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Consumes the hardware back button so this page cannot be left that way;
            // NavigationBack_Clicked is the in-page route.
            return true;
        }

        private void Check_eSigFlag(string eSigFlag)
        {
            if (!string.IsNullOrWhiteSpace(eSigFlag))
            {
                // Flag "1" selects the first instruction; any other non-blank value selects the
                // second.
                if (eSigFlag == "1")
                {
                    Instruction = JHWResources.openaccselfie_instruction1;
                }
                else
                {
                    Instruction = JHWResources.openaccselfie_instruction2;
                }
            }
        }

        private async void NavigationBack_Clicked(object sender, EventArgs e)
        {
            // A full-page waiting sign covers the pop and is removed once PopAsync completes.
            Custom.FullWaitingSign.ShowWaitingSign(this);
            await Navigation.PopAsync();
            Custom.FullWaitingSign.RemoveWaitingSign(this);
        }
    }
}
