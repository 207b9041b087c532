/*
 * Runs the selfie step of an NDID open-account flow. A button click checks turnaround time and
 * camera permission, then starts a platform face-liveness service. The service's callback uploads
 * the best face image and, if the face matches, opens the account and moves on to the success or
 * PIN page. Analytics page views and events are chosen from PrinoMex.Current's NDIDAltTrustSource,
 * CurrentFlowName and CurrentFlowNameALTTS. The upload and open-account calls run on a background
 * task with retry and poll loops that wait 5 seconds per round and stop after 5 minutes, and all
 * UI work is sent back through Device.BeginInvokeOnMainThread. The livenessResponseReceived flag,
 * reset on each click, lets only the first callback after each start go ahead.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDOpenAccountSelfiePage : ContentPage
    {
        /// <summary>
        /// Backing field for IsShowWaitingSign.
        /// </summary>
        private bool _isShowWaitingSign;
        /// <summary>
        /// Waiting-overlay switch that the XAML can bind to. It is set true when a live face starts
        /// processing and set false in each completion branch of that processing. The setter raises
        /// a change on every assignment, even when the value is the same.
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
        /// Builds the page from its XAML and hides the navigation bar. Together with
        /// OnBackButtonPressed, this leaves no built-in way back from the page.
        /// </summary>
        public NDIDOpenAccountSelfiePage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Posts one analytics page view that matches the current flow. For example,
        /// NDIDAltTrustSource false, CurrentFlowName 2 and CurrentFlowNameALTTS 6 post
        /// "ApplyNewUserWithExistingNDIDConfirmOpenAccount". A CurrentFlowName other than 1 or 2
        /// posts nothing.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Without the alternative trust source, CurrentFlowNameALTTS 6 selects the
            // "ExistingNDID" names and every other value selects the plain names.
            if (!PrinoMex.Current.NDIDAltTrustSource)
            {
                if (PrinoMex.Current.CurrentFlowName == 1)
                {
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
                        PrinoMex.Current.PostPageView("ApplyNewAccountWithExistingNDIDConfirmOpenAccount", "ApplyNewAccountWithExistingNDID");
                    else
                        PrinoMex.Current.PostPageView("ApplyNewAccountWithNdidConfirmOpenAccount", "ApplyNewAccountWithNdid");
                }
                else if (PrinoMex.Current.CurrentFlowName == 2)
                {
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
                        PrinoMex.Current.PostPageView("ApplyNewUserWithExistingNDIDConfirmOpenAccount", "ApplyNewUserWithExistingNDID");
                    else
                        PrinoMex.Current.PostPageView("ApplyNewUserConfirmOpenAccount", "ApplyNewUser");
                }
            }
            else
            {
                // With the alternative trust source, only CurrentFlowNameALTTS values 3, 4 and 5
                // post a view, and any other value posts nothing.
                if (PrinoMex.Current.CurrentFlowName == 1)
                {
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
                        PrinoMex.Current.PostPageView("ApplyNewAccountWithIConfirmConfirmOpenAccount", "ApplyNewAccountWithIConfirm");
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
                        PrinoMex.Current.PostPageView("ApplyNewAccountWith711ConfirmOpenAccount", "ApplyNewAccountWith711");
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
                        PrinoMex.Current.PostPageView("ApplyNewAccountWithExistingDipChipConfirmOpenAccount", "ApplyNewAccountWithExistingDipChip");
                }
                else if (PrinoMex.Current.CurrentFlowName == 2)
                {
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
                        PrinoMex.Current.PostPageView("ApplyNewUserWithIConfirmConfirmOpenAccount", "ApplyNewUserWithIConfirm");
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
                        PrinoMex.Current.PostPageView("ApplyNewUserWith711ConfirmOpenAccount", "ApplyNewUserWith711");
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
                        PrinoMex.Current.PostPageView("ApplyNewUserWithExistingDipChipConfirmOpenAccount", "ApplyNewUserWithExistingDipChip");
                }
            }
        }


        /// <summary>
        /// Handles the Next button. Liveness starts only if the turnaround check passes, this page
        /// is on top of the navigation stack and camera permission is granted.
        /// </summary>
        private async void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            // The turnaround check uses the NDID IDs held in PrinoMex. When it fails, the
            // ErrorMessage it returns is shown to the user.
            ResultEntity resultTAT = await PrinoMex.Current.Connection.CheckTurnAroundTime(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);

            if (resultTAT.Result)
            {
                // Takes the last entry of the navigation stack as the current page. If another
                // page has already been pushed above this one, the click does nothing.
                var currentPage = this.Navigation.NavigationStack[this.Navigation.NavigationStack.Count - 1];
                if (currentPage is NDIDOpenAccountSelfiePage)
                {
                    // Permission is requested only when it is not already granted. If the returned
                    // dictionary has no Camera entry, the earlier status is kept.
                    var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                    if (cameraStatus != PermissionStatus.Granted)
                    {
                        var status = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                        if (status.ContainsKey(Permission.Camera))
                        {
                            cameraStatus = status[Permission.Camera];
                        }
                    }
                    // If permission is still missing, an OK/Cancel alert appears and OK opens the
                    // app settings. Either way the method returns without starting liveness.
                    if (cameraStatus != PermissionStatus.Granted)
                    {
                        if (await DisplayAlert(null, StringResources.permission_camera_disabled,
                            StringResources.button_ok, StringResources.button_Cancel))
                        {
                            CrossPermissions.Current.OpenAppSettings();
                        }
                        return;
                    }
                    // The flag is cleared before starting, so this run's callback is accepted even
                    // if an earlier run set it.
                    livenessResponseReceived = false;

                    // Resolves the platform liveness implementation and hands it the app language
                    // and the callback that receives the result.
                    var faceLiveness = DependencyService.Get<IFaceLivenessService>();
                    faceLiveness.StartLiveness(PrinoMex.Current.Language, HandleFaceLivenessServiceDelegate);
                }
            }
            else
            {
                // Shows the turnaround error on the main thread, and the page stays where it is.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert("", resultTAT.ErrorMessage, StringResources.button_ok);
                    return;
                });
            }
        }

        /// <summary>
        /// Uploads the Base64 selfie. Only an error with code "X09" leads to polling. Each round
        /// checks the deadline, waits 5 seconds and polls by NDIDTransactionID. ResultID "-1"
        /// resends the selfie, "1" keeps polling and "9" ends the loop with that result. Any other
        /// ResultID also keeps the loop going, so about 60 rounds fit before the deadline.
        /// </summary>
        private async Task<ResultEntity> TrySaveRequestSelfie2(int? transactionID, string guidTransactionID, string selfieFaceImage1)
        {
            // The deadline is taken before the first call, so time spent on that call counts
            // toward the 5 minutes.
            DateTime expireTime = DateTime.Now.AddMinutes(5);
            // This first call sits outside the try, so an exception from it goes to the caller's
            // catch inside the background task.
            var result = await PrinoMex.Current.Connection.SaveRequestSelfie2(transactionID, guidTransactionID, selfieFaceImage1);

            try
            {
                if (result.IsError() && result.ErrorCode == "X09")
                {
                    while (true)
                    {
                        if (DateTime.Now > expireTime)
                        {
                            // At the deadline the last poll result is replaced with an "X09" error
                            // that carries the network message with " (X09)" added.
                            result = new ResultEntity() { ErrorCode = "X09", ErrorMessage = StringResources.error_message_network + " (X09)" };
                            break;
                        }
                        await Task.Delay(5000);
                        result = await PrinoMex.Current.Connection.SaveRequestSelfie2Interval(PrinoMex.Current.NDIDTransactionID);

                        if (result.ResultID == "-1")
                        {
                            result = await PrinoMex.Current.Connection.SaveRequestSelfie2(transactionID, guidTransactionID, selfieFaceImage1);
                            continue;
                        }
                        else if (result.ResultID == "1")
                        {
                            continue;
                        }
                        else if (result.ResultID == "9")
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // The log is sent as a fire-and-forget task, and the alert is not awaited. The
                // method then returns whatever result was last assigned, which may be the last
                // poll or resend result.
                string logData = $"HandleFaceLivenessServiceDelegate NDIDOpenAccountSelfiePage.TrySaveRequestSelfie2() error occurs : exception={exception.GetType().Name} : {exception}";
                Task.Run(() => PrinoMex.Current.Connection.MobileLogException(logData, "NDID"));
                DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
            }
            return result;
        }

        /// <summary>
        /// Opens the account and polls every 5 seconds for up to 5 minutes. The parameters are not
        /// read; both calls use the NDID IDs held in PrinoMex.
        /// </summary>
        private async Task<ResultEntity> TryOpenAccount(int? transactionID, string guidTransactionID)
        {
            // Same shape of deadline as TrySaveRequestSelfie2: the 5 minutes start before the
            // first call.
            DateTime expireTime = DateTime.Now.AddMinutes(5);
            var result = await PrinoMex.Current.Connection.OpenAccount(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);
            if (result.IsError())
            {
                // Any error code other than "99999" enters the polling loop, and an "X09" code is
                // one of them. An error with code "99999" is returned at once.
                if (result.ErrorCode != "99999" || result.ErrorCode == "X09")
                {
                    while (true)
                    {
                        if (DateTime.Now > expireTime)
                        {
                            result = new ResultEntity() { ErrorCode = "X09", ErrorMessage = StringResources.error_message_network + " (X09)" };
                            break;
                        }
                        await Task.Delay(5000);
                        result = await PrinoMex.Current.Connection.OpenAccountInterval(PrinoMex.Current.NDIDTransactionID);
                        
                        // Error code "M0503" ends polling before ResultID is checked, and that
                        // poll result is returned.
                        if (result.ErrorCode == "M0503")
                        {
                            break;
                        }
                        // ResultID "-1" repeats the open-account call. "1" and any unlisted
                        // ResultID keep polling, and only "9" ends the loop.
                        if (result.ResultID == "-1")
                        {
                            result = await PrinoMex.Current.Connection.OpenAccount(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);
                            continue;
                        }
                        else if (result.ResultID == "1")
                        {
                            continue;
                        }
                        else if (result.ResultID == "9")
                        {
                            break;
                        }
                    }
                }
            }
            // A first call that is not an error is returned without polling.
            return result;
        }

        /// <summary>
        /// Guards against repeated liveness callbacks. It is set true once a callback is accepted
        /// and cleared only by the next Next click. It is not cleared when processing ends, so
        /// later callbacks from the same run return at once.
        /// </summary>
        private bool livenessResponseReceived = false;
        /// <summary>
        /// Callback from the liveness service. isAlive tells whether a live face was detected, and
        /// bestFaceImageData is the chosen frame.
        /// </summary>
        private void HandleFaceLivenessServiceDelegate(bool isAlive, byte[] bestFaceImageData)
        {
            if (livenessResponseReceived)
            {
                return;
            }

            // Posts the StartVerifyFace event with "Y", picking the name by the same flag rules
            // that OnAppearing uses.
            if (!PrinoMex.Current.NDIDAltTrustSource)
            {
                if (PrinoMex.Current.CurrentFlowName == 1)
                {
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
                        PrinoMex.Current.PostEvent("ApplyNewAccountWithExistingNDID", "ApplyNewAccountWithExistingNDIDStartVerifyFace"
                                                      , "Y");
                    else
                        PrinoMex.Current.PostEvent("ApplyNewAccountWithNdid", "ApplyNewAccountWithNdidStartVerifyFace"
                                                      , "Y");
                }
                else if (PrinoMex.Current.CurrentFlowName == 2)
                {
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
                        PrinoMex.Current.PostEvent("ApplyNewUserWithExistingNDID", "ApplyNewUserWithExistingNDIDStartVerifyFace"
                                                      , "Y");
                    else
                        PrinoMex.Current.PostEvent("ApplyNewUser", "ApplyNewUserStartVerifyFace"
                                                      , "Y");
                }
            }
            else
            {
                if (PrinoMex.Current.CurrentFlowName == 1)
                {
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
                        PrinoMex.Current.PostEvent("ApplyNewAccountWithIConfirm", "ApplyNewAccountWithIConfirmStartVerifyFace"
                                                      , "Y");
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
                        PrinoMex.Current.PostEvent("ApplyNewAccountWith711 ", "ApplyNewAccountWith711StartVerifyFace"
                                                      , "Y");
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
                        PrinoMex.Current.PostEvent("ApplyNewAccountWithExistingDipChip ", "ApplyNewAccountWithExistingDipChipStartVerifyFace"
                                                      , "Y");
                }
                else if (PrinoMex.Current.CurrentFlowName == 2)
                {
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
                        PrinoMex.Current.PostEvent("ApplyNewUserWithIConfirm", "ApplyNewUserWithIConfirmStartVerifyFace"
                                                      , "Y");
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
                        PrinoMex.Current.PostEvent("ApplyNewUserWith711", "ApplyNewUserWith711StartVerifyFace"
                                                      , "Y");
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
                        PrinoMex.Current.PostEvent("ApplyNewUserWithExistingDipChip ", "ApplyNewUserWithExistingDipChipStartVerifyFace"
                                                      , "Y");
                }
            }
            // Set only after the event is posted. A repeat callback therefore stops at the guard
            // above and posts no second start event.
            livenessResponseReceived = true;
            try
            {
                if (isAlive)
                {
                    // The overlay is shown, and then the upload runs in a Task.Run that is not
                    // awaited, so the callback returns right away.
                    IsShowWaitingSign = true;
                    Task.Run(async () =>
                    {
                        try
                        {
                        // bestFaceImageData is sent as Base64, and a null array makes Convert
                        // throw inside this task. The catch at the end of this task handles it.
                        var result = await TrySaveRequestSelfie2(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID, Convert.ToBase64String(bestFaceImageData));

                        // An upload error hides the overlay, posts a VerifyFaceFail event carrying
                        // the error message, and then either moves to the unsuccess page or shows
                        // an error dialog.
                        if (result.IsError())
                        {
                            // The overlay is hidden on the main thread before the rest of the UI
                            // work runs.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                IsShowWaitingSign = false;
                                if (!PrinoMex.Current.NDIDAltTrustSource)
                                {
                                    if (PrinoMex.Current.CurrentFlowName == 1)
                                    {
                                        if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
                                            PrinoMex.Current.PostEvent("ApplyNewAccountWithExistingNDID", "ApplyNewAccountWithExistingNDIDVerifyFaceFail"
                                                                          , result.ErrorMessage);
                                        else
                                            PrinoMex.Current.PostEvent("ApplyNewAccountWithNdid", "ApplyNewAccountWithNdidVerifyFaceFail"
                                                                          , result.ErrorMessage);
                                    }
                                    else if (PrinoMex.Current.CurrentFlowName == 2)
                                    {
                                        if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
                                            PrinoMex.Current.PostEvent("ApplyNewUserWithExistingNDID", "ApplyNewUserWithExistingNDIDStartVerifyFaceFail"
                                                                          , result.ErrorMessage);
                                        else
                                            PrinoMex.Current.PostEvent("ApplyNewUser", "ApplyNewUserVerifyFaceFail"
                                                                          , result.ErrorMessage);
                                    }
                                }
                                else
                                {
                                    if (PrinoMex.Current.CurrentFlowName == 1)
                                    {
                                        if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
                                            PrinoMex.Current.PostEvent("ApplyNewAccountWithIConfirm", "ApplyNewAccountWithIConfirmVerifyFaceFail"
                                                                          , result.ErrorMessage);
                                        else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
                                            PrinoMex.Current.PostEvent("ApplyNewAccountWith711", "ApplyNewAccountWith711VerifyFaceFail"
                                                                          , result.ErrorMessage);
                                        else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
                                            PrinoMex.Current.PostEvent("ApplyNewAccountWithExistingDipChip ", "ApplyNewAccountWithExistingDipChipVerifyFaceFail"
                                                                          , result.ErrorMessage);
                                    }
                                    else if (PrinoMex.Current.CurrentFlowName == 2)
                                    {
                                        if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
                                            PrinoMex.Current.PostEvent("ApplyNewUserWithIConfirm", "ApplyNewUserWithIConfirmVerifyFaceFail"
                                                                          , result.ErrorMessage);
                                        else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
                                            PrinoMex.Current.PostEvent("ApplyNewUserWith711", "ApplyNewUserWith711VerifyFaceFail"
                                                                          , result.ErrorMessage);
                                        else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
                                            PrinoMex.Current.PostEvent("ApplyNewUserWithExistingDipChip ", "ApplyNewUserWithExistingDipChipVerifyFaceFail"
                                                                          , result.ErrorMessage);
                                    }
                                }

                                // Any IsUnsuccessPage value other than true shows the error dialog
                                // and leaves the user on this page, where they can tap Next again.
                                if (result.IsUnsuccessPage == true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(result), 0);
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(this, result);
                                }
                            });
                        }
                        else
                        {
                            // A successful upload with Result true goes on to open the account.
                            // Result false means the face did not match.
                            if (result.Result)
                            {
                                // Opening the account runs on the background task and can poll for
                                // up to 5 minutes while the overlay stays visible.
                                var openAccResult = await TryOpenAccount(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    // If opening fails, the user goes either to the unsuccess page
                                    // or, after an error dialog, to the status page, and each of
                                    // those replaces the stack.
                                    if (openAccResult.IsError())
                                    {
                                        if (openAccResult.IsUnsuccessPage == true)
                                        {
                                            await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(openAccResult), 0);
                                        }
                                        else
                                        {
                                            await ErrorUtils.ShowErrorDialog(this, openAccResult);
                                            await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDStatusPage(), 0);
                                        }
                                    }
                                    else
                                    {
                                        // On success the server is asked whether PIN setup can be
                                        // skipped. A non-empty CustID leads to the success page,
                                        // and an empty one pushes the PIN page on top of this one.
                                        AccountEntity account = await PrinoMex.Current.Connection.CheckSkipSetupUser(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);

                                        if (!string.IsNullOrEmpty(account.CustID))
                                        {
                                            await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDOpenAccountSuccessPage(account, true), 0);
                                        }
                                        else
                                        {
                                            await this.Navigation.PushAsync(new NDIDOpenAccountSetPinPage());
                                        }
                                    }
                                    // The overlay is hidden only after the navigation or dialog
                                    // awaited above has finished.
                                    IsShowWaitingSign = false;
                                });
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    IsShowWaitingSign = false;
                                    // The not-matched message is sent as the detail of the
                                    // VerifyFaceFail event, and the same text is then shown in an
                                    // alert. The user stays on the page to try again.
                                    string redirectCallback = NDIDResources.selfie_error_does_not_matched;
                                    if (!PrinoMex.Current.NDIDAltTrustSource)
                                    {
                                        if (PrinoMex.Current.CurrentFlowName == 1)
                                        {
                                            if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
                                                PrinoMex.Current.PostEvent("ApplyNewAccountWithExistingNDID", "ApplyNewAccountWithExistingNDIDVerifyFaceFail", redirectCallback);
                                            else
                                                PrinoMex.Current.PostEvent("ApplyNewAccountWithNdid", "ApplyNewAccountWithNdidVerifyFaceFail", redirectCallback);
                                        }
                                        else if (PrinoMex.Current.CurrentFlowName == 2)
                                        {
                                            if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
                                                PrinoMex.Current.PostEvent("ApplyNewUserWithExistingNDID", "ApplyNewUserWithExistingNDIDVerifyFaceFail", redirectCallback);
                                            else
                                                PrinoMex.Current.PostEvent("ApplyNewUser", "ApplyNewUserVerifyFaceFail", redirectCallback);
                                        }
                                    }
                                    else
                                    {
                                        if (PrinoMex.Current.CurrentFlowName == 1)
                                        {
                                            if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
                                                PrinoMex.Current.PostEvent("ApplyNewAccountWithIConfirm", "ApplyNewAccountWithIConfirmVerifyFaceFail", redirectCallback);
                                            else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
                                                PrinoMex.Current.PostEvent("ApplyNewAccountWith711", "ApplyNewAccountWith711VerifyFaceFail", redirectCallback);
                                            else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
                                                PrinoMex.Current.PostEvent("ApplyNewAccountWithExistingDipChip ", "ApplyNewAccountWithExistingDipChipVerifyFaceFail", redirectCallback);
                                        }
                                        else if (PrinoMex.Current.CurrentFlowName == 2)
                                        {
                                            if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
                                                PrinoMex.Current.PostEvent("ApplyNewUserWithIConfirm", "ApplyNewUserWithIConfirmVerifyFaceFail", redirectCallback);
                                            else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
                                                PrinoMex.Current.PostEvent("ApplyNewUserWith711", "ApplyNewUserWith711VerifyFaceFail", redirectCallback);
                                            else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
                                                PrinoMex.Current.PostEvent("ApplyNewUserWithExistingDipChip ", "ApplyNewUserWithExistingDipChipVerifyFaceFail", redirectCallback);
                                        }
                                    }

                                    await this.DisplayAlert("", NDIDResources.selfie_error_does_not_matched, StringResources.button_ok);
                                });
                            }
                        }
                        }
                        catch (Exception exception)
                        {
                            // Catches failures inside the background task, including a null image
                            // array. It logs them fire-and-forget, then hides the overlay and
                            // shows the generic alert on the main thread.
                            string logData = $"HandleFaceLivenessServiceDelegate NDIDOpenAccountSelfiePage.HandleFaceLivenessServiceDelegate() error occurs : exception={exception.GetType().Name} : {exception}";
                            Task.Run(() => PrinoMex.Current.Connection.MobileLogException(logData, "NDID"));
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                IsShowWaitingSign = false;
                                await DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
                            });
                        }

                    });
                }
                else
                {
                    // No live face was detected: only an alert is shown. The overlay was never
                    // turned on, and no fail event is posted here.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await this.DisplayAlert("", NDIDResources.selfie_detection_failed, StringResources.button_ok);
                    });
                }
            }
            catch (Exception exception)
            {
                // This outer catch covers only the synchronous part, meaning the event posting and
                // the starting of the task. Exceptions thrown inside the task do not reach it.
                string logData = $"HandleFaceLivenessServiceDelegate NDIDOpenAccountSelfiePage.HandleFaceLivenessServiceDelegate() error occurs : exception={exception.GetType().Name} : {exception}";
                Task.Run(() => PrinoMex.Current.Connection.MobileLogException(logData, "NDID"));
                this.DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so this page cannot be left that way.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
