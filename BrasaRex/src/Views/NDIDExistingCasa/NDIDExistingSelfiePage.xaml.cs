/*
 * Runs the selfie liveness step of the existing-account NDID flow. Tapping Next makes sure camera
 * permission is granted, then starts the platform face liveness service. Its callback sends the
 * best face image as Base64 through TrySaveRequestSelfieExisting, which keeps polling for up to
 * five minutes while the server answers X09. The result decides whether the page moves to the
 * unsuccess page, shows an error or mismatch alert, or swaps the stack for the waiting page.
 * IsShowWaitingSign and Instruction raise change notifications for the page's bindings.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDIDExistingCasa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class NDIDExistingSelfiePage : ContentPage
    {
        private bool _isShowWaitingSign = false;

        /// <summary>
        /// Makes sure only the first liveness callback of a run is handled; NextButton_OnClicked
        /// clears it just before each StartLiveness call.
        /// </summary>
        private bool livenessResponseReceived;

        private string _instruction;

        /// <summary>
        /// The setter raises OnPropertyChanged so the bound busy indicator updates whenever the
        /// value is assigned.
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

        public string Instruction
        {
            get => _instruction;
            set
            {
                _instruction = value;
                OnPropertyChanged(nameof(Instruction));
            }
        }

        public NDIDExistingSelfiePage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Picks the instruction text from the shared model; if eSigFlag is null or blank,
            // Instruction stays null.
            Check_eSigFlag(NDIDExistingModel.Instance.eSigFlag);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            PrinoMex.Current.PostPageView($"ApplyNewAccountConfirmOpenAccount", "ApplyNewAccount");
        }

        private async void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            // Acts only while this page is on top of the navigation stack, so taps arriving after
            // another page was pushed do nothing.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is NDIDExistingSelfiePage)
            {
                var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                if (cameraStatus != PermissionStatus.Granted)
                {
                    var permissionRequest = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);

                    // If the returned dictionary has no Camera entry, the status keeps its earlier
                    // non-granted value and the alert below is shown.
                    if (permissionRequest.ContainsKey(Permission.Camera))
                    {
                        cameraStatus = permissionRequest[Permission.Camera];
                    }
                }
                if (cameraStatus != PermissionStatus.Granted)
                {
                    // OK opens the app settings and Cancel does nothing more; in both cases the
                    // liveness check is not started.
                    bool userResult = await DisplayAlert(null,
                        StringResources.permission_camera_disabled,
                        StringResources.button_ok, StringResources.button_Cancel);

                    if (userResult)
                    {
                        CrossPermissions.Current.OpenAppSettings();
                    }
                    return;
                }

                livenessResponseReceived = false;

                DependencyService.Get<IFaceLivenessService>().StartLiveness(PrinoMex.Current.Language, HandleFaceLivenessServiceDelegate);

                PrinoMex.Current.PostPageView($"ApplyNewAccountVerifyFace", "ApplyNewAccount");
            }
        }

        /// <summary>
        /// Makes one save call and starts polling only when it fails with X09. Each round waits 5 s
        /// and queries the interval status. "-1" sends the save again, "1" keeps waiting, "9" ends
        /// the loop with that result, and any other value also keeps waiting. For example, X09 at
        /// t=0 leads to polls near 5 s, 10 s and so on, until the deadline passes and a synthesized
        /// X09 network error is returned.
        /// </summary>
        private async Task<ResultEntity> TrySaveRequestSelfieExisting(int? transactionID, string guidTransactionID, string selfieFaceImage1)
        {
            // The five-minute deadline counts from the start of this call, so the first request's
            // time is included.
            var expireTime = DateTime.Now.AddMinutes(5);
            
            
            var result = await PrinoMex.Current.Connection.SaveRequestSelfieExisting(transactionID, guidTransactionID, selfieFaceImage1);
            if (result.IsError() && result.ErrorCode == "X09")
            {
                while (true)
                {
                    if (DateTime.Now > expireTime)
                    {
                        result = new ResultEntity()
                        {
                            ErrorCode = "X09",
                            ErrorMessage = StringResources.error_message_network + $" (X09)"
                        };
                        break;
                    }

                    await Task.Delay(5000);

                    // The interval query reads the transaction ID from PrinoMex.Current instead of
                    // taking the transactionID argument.
                    result = await PrinoMex.Current.Connection
                        .SaveRequestSelfieExitsinginterval(PrinoMex.Current.NDIDTransactionID);

                    if (result.ResultID == "-1")
                    {
                        result = await PrinoMex.Current.Connection.SaveRequestSelfieExisting(transactionID, guidTransactionID,
                            selfieFaceImage1);
                    }
                    else if (result.ResultID == "1")
                    {
                        // Do nothing
                    }
                    else if (result.ResultID == "9")
                    {
                        break;
                    }
                }
            }

            return result;
        }

        private void HandleFaceLivenessServiceDelegate(bool isAlive, byte[] bestFaceImageData)
        {
            if (livenessResponseReceived)
            {
                return;
            }

            // Logged before the isAlive check, so the event is recorded whether or not a live face
            // was detected.
            PrinoMex.Current.PostEvent("ApplyNewAccount",$"ApplyNewAccountStartVerifyFace", "Y");

            livenessResponseReceived = true;
            if (isAlive)
            {
                IsShowWaitingSign = true;

                // The upload and polling run on the thread pool so the callback returns at once;
                // dialogs and navigation are sent back to the main thread.
                Task.Run(async () =>
                {
                    try
                    {
                    var result = await TrySaveRequestSelfieExisting(PrinoMex.Current.NDIDTransactionID, 
                        PrinoMex.Current.NDIDGuidTransactionID, 
                        Convert.ToBase64String(bestFaceImageData));


                    if (result.IsError())
                    {
                        IsShowWaitingSign = false;

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // A server result marked as an unsuccess page replaces the stack with
                            // NDIDExistingUnsuccessPage, which receives the result; any other
                            // error only shows a dialog, and the user stays here.
                            if (result.IsUnsuccessPage == true)
                            {
                                PrinoMex.Current.PostEvent("ApplyNewAccount", $"ApplyNewAccountVerifyFaceFail",
                                    result.ErrorMessage);
                                await NavigationUtils.PushAndRemoveNavigationStack(this,
                                    new NDIDExistingUnsuccessPage(result));
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            }
                        });
                    }
                    else if (!result.Result)
                    {
                        // No error but Result false means the face did not match; the user stays
                        // on this page and can tap Next to try again.
                        IsShowWaitingSign = false;

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await DisplayAlert("", NDIDResources.selfie_error_does_not_matched,
                                StringResources.button_ok);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDExistingOpenAccountWaitingPage(), 1);
                            // The spinner is cleared only after the navigation to the waiting page
                            // has finished.
                            IsShowWaitingSign = false;
                        });
                    }
                    }
                    catch (Exception exception)
                    {
                        // Any exception thrown while saving or polling clears the spinner and is
                        // shown as an error dialog.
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
                // When the face is not live, nothing is uploaded; only an alert is shown, and a
                // new Next tap is needed to retry.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert("", NDIDResources.selfie_detection_failed,
                        StringResources.button_ok);
                });
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true swallows the hardware back button, so the navigation-back control is
            // the only way to leave the page.
            return true;
        }

        private void Check_eSigFlag(string eSigFlag)
        {  
            if (!string.IsNullOrWhiteSpace(eSigFlag))
            {
                // "1" selects the first instruction text; any other non-blank value selects the
                // second.
                if (eSigFlag == "1")
                {
                    Instruction = NDIDResources.openaccselfie_instruction1;
                }
                else
                {
                    Instruction = NDIDResources.openaccselfie_instruction2;
                }
            }
        }
        private async void NavigationBack_Clicked(object sender, EventArgs e)
        {
            // A full-screen waiting sign covers the page while PopAsync runs and is removed after
            // the pop finishes.
            FullWaitingSign.ShowWaitingSign(this);
            await Navigation.PopAsync();
            FullWaitingSign.RemoveWaitingSign(this);
        }
    }
}
