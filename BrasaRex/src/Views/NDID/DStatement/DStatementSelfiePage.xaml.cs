/*
 * Runs the selfie step of a DStatement flow: a button tap checks camera permission, asks for it or
 * offers the app settings, and then starts a face liveness check supplied by DependencyService.
 * The liveness callback accepts only one reply per run, sends the best face image as Base64 to
 * DStatementSelfie and, on a match, calls DStatementGenerateData. Results and server failures lead
 * to DStatementResultPage or an error dialog. The page is its own binding context, so the waiting
 * overlay follows IsShowWaitingSign, and the hardware back button is disabled.
 */
using System;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID.DStatement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DStatementSelfiePage : ContentPage
    {
        /// <summary>
        /// Reset before each liveness start and set by the first callback, so any later callback
        /// for the same run returns without sending a second request.
        /// </summary>
        private bool livenessResponseReceived = false;

        private bool _isShowWaitingSign = false;

        /// <summary>
        /// Raises PropertyChanged so the XAML overlay bound to it updates; this works because the
        /// constructor makes the page its own BindingContext.
        /// </summary>
        public bool IsShowWaitingSign
        {
            get
            {
                return this._isShowWaitingSign;
            }
            set
            {
                this._isShowWaitingSign = value;
                this.OnPropertyChanged(nameof(IsShowWaitingSign));
            }
        }

        public DStatementSelfiePage()
        {
            this.InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            this.BindingContext = this;
        }

        private async void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            try
            {
                // Acts only while this page is on top of the stack, so a tap that arrives after
                // another page was pushed does not start a new session.
                if (this.Navigation.NavigationStack[this.Navigation.NavigationStack.Count - 1] is
                    DStatementSelfiePage)
                {
                    var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);

                    if (cameraStatus != PermissionStatus.Granted)
                    {
                        // The status is replaced only when the result dictionary holds a camera
                        // entry; otherwise the denied status from the check stands.
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                        if (results.ContainsKey(Permission.Camera))
                            cameraStatus = results[Permission.Camera];
                    }


                    if (cameraStatus != PermissionStatus.Granted)
                    {
                        // DisplayAlert returns true for the accept button, so only OK opens the
                        // settings; both choices return without starting liveness.
                        if (await DisplayAlert(null, StringResources.permission_camera_disabled,
                            StringResources.button_ok, StringResources.button_Cancel))
                        {
                            CrossPermissions.Current.OpenAppSettings();
                        }

                        return;
                    }

                    // Cleared here so the callback of this new run is not ignored because of an
                    // earlier run.
                    this.livenessResponseReceived = false;
                    DependencyService.Get<IFaceLivenessService>().StartLiveness(PrinoMex.Current.Language,
                        this.HandleFaceLivenessServiceDelegate);
                }
            }
            catch
            {

            }
        }


        private void HandleFaceLivenessServiceDelegate(bool isAlive, byte[] bestFaceImageData)
        {
            try
            {
                if (this.livenessResponseReceived)
                {
                    return;
                }

                this.livenessResponseReceived = true;

                // A true isAlive leads to the server checks; false only shows a detection failure
                // alert.
                if (isAlive)
                {
                    // Set before the dispatch so the overlay covers the button while the requests
                    // run. It is cleared at the end of the lambda, also when a request inside the
                    // lambda throws.
                    IsShowWaitingSign = true;
                    // Requests, dialogs and navigation run on the main thread because they touch
                    // the UI.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            var response =
                                await PrinoMex.Current.Connection.DStatementSelfie(
                                    Convert.ToBase64String(bestFaceImageData));
                            // A non-error response whose Result is false means the selfie did not
                            // match, and the user stays on this page to try again.
                            if (!response.IsError())
                            {
                                if (!response.Result)
                                {
                                    await DisplayAlert("", NDIDResources.selfie_error_does_not_matched,
                                        StringResources.button_ok);
                                }
                                else
                                {
                                    var responseNext =
                                        await PrinoMex.Current.Connection.DStatementGenerateData();
                                    if (responseNext.IsError())
                                    {
                                        // IsUnsuccessPage selects how a failure is shown: true
                                        // opens the result page built from the failed response,
                                        // anything else shows a dialog.
                                        if (responseNext.IsUnsuccessPage == true)
                                        {
                                            await NavigationUtils.PushAndRemoveNavigationStack(this,
                                                new DStatementResultPage(responseNext), 1);
                                        }
                                        else
                                        {
                                            await ErrorUtils.ShowErrorDialog(this, responseNext);
                                        }
                                    }
                                    else
                                    {
                                        // On success the generated data response is passed to the
                                        // result page, which takes this page's place in the stack.
                                        await NavigationUtils.PushAndRemoveNavigationStack(this,
                                            new DStatementResultPage(responseNext), 1);
                                    }
                                }
                            }
                            else
                            {
                                if (response.IsUnsuccessPage == true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this,
                                        new DStatementResultPage(response), 1);
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(this, response);
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            await ErrorUtils.ShowErrorDialog(this, ex);
                        }

                        IsShowWaitingSign = false;
                    });
                }
                else
                {
                    // livenessResponseReceived stays true here, so only a new tap on the button
                    // can start another attempt.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert("", NDIDResources.selfie_detection_failed,
                            StringResources.button_ok);
                    });
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returning true marks the press as handled, so the hardware back button never pops this
        /// page and leaving depends on the navigation calls above.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // ปิดการกด back button
            return true;
        }
    }
}
