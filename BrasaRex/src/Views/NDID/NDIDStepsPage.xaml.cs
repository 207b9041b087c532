/*
 * Runs the step page that starts an identity-verification flow, with shared state such as the flow
 * number, transaction IDs and customer profile kept on PrinoMex.Current. Cancel asks for
 * confirmation, deactivates the server-side request and then routes to the main page or the login
 * page. Next makes sure camera permission is granted and then launches a platform ID-card OCR
 * service. The OCR callback uploads the card and face images with the extracted fields, then
 * pushes the personal-info page or shows an unsuccess page or error dialog. Server calls run on
 * Task.Run, and every page change is marshalled back through Device.BeginInvokeOnMainThread.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Login;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace BrasaRex.Views.NDID
{
    public partial class NDIDStepsPage : ContentPage
    {


        private bool _hasCustomer;
        /// <summary>
        /// Raises OnPropertyChanged on each set, so XAML bindings on this page refresh when the
        /// customer flag changes.
        /// </summary>
        public bool HasCustomer
        {
            get { return _hasCustomer; }
            set
            {
                _hasCustomer = value;
                OnPropertyChanged(nameof(HasCustomer));
            }
        }

        private bool _checkAgree;

        public NDIDStepsPage()
        {
            // Flow number 1 and 2 each post their own analytics page view; any other value posts
            // nothing.
            if(PrinoMex.Current.CurrentFlowName==1)
            {
                PrinoMex.Current.PostPageView("ApplyNewAccountWithNdidStepFlow", "ApplyNewAccountWithNdid");
            }else if(PrinoMex.Current.CurrentFlowName == 2)
            {
                PrinoMex.Current.PostPageView("ApplyNewUserStepFlow", "ApplyNewUser");
            }

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BackButton.Text = StringResources.button_Cancel;
            // Wraps the Task-returning handler in an async lambda so the Clicked event can await
            // it.
            BackButton.Clicked += async (sender, e) =>
             {
                await Cancel_Clicked(sender, e);
            };

            // Reads the customer flag stored by NDIDUtils; the setter notifies bindings.
            HasCustomer = NDIDUtils.GetCustomerIDFlag();

            if (HasCustomer)
                HasCustomer = true;
            else
                HasCustomer = false;
            
        }

        async Task Cancel_Clicked(object sender, EventArgs eventArgs)
        {
            // Acts only while this page is on top of the navigation stack, so a tap that arrives
            // after another page has been pushed does nothing.
            var topPage = Navigation.NavigationStack[Navigation.NavigationStack.Count - 1];
            if (topPage is NDIDStepsPage)
            {
                var yes = await DisplayAlert(null,
                    NDIDResources.docselect_cancel_message, StringResources.button_ok,
                    StringResources.button_Cancel);
                if (yes)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    await Task.Run(async () =>
                    {
                        // Deactivates the request registered under the current transaction ID and
                        // GUID, passing a fixed third argument of 2.
                        var result = await PrinoMex.Current.Connection.InActiveRequestRegister(PrinoMex.Current.NDIDTransactionID,PrinoMex.Current.NDIDGuidTransactionID,2);

                        // The waiting sign is removed as soon as the response arrives, before any
                        // dialog or navigation runs.
                        FullWaitingSign.RemoveWaitingSign(this);
                        Device.BeginInvokeOnMainThread(async () =>
                            {
                                // The process flag chains three outcomes: an error ends handling,
                                // a missing profile goes to login, and otherwise the customer ID
                                // picks the destination.
                                bool process = true;

                                if (result.IsError())
                                {
                                    process = false;
                                    if (result.IsUnsuccessPage == true)
                                        await NavigationUtils.PushAndRemoveNavigationStack(this,
                                            new NDIDUnsuccessPage(result), 0);
                                    else
                                        await ErrorUtils.ShowErrorDialog(this, result);
                                }

                                // A null profile is handled here so the CustomerID read below
                                // never dereferences null.
                                if (process && PrinoMex.Current.CustomerProfile == null)
                                {
                                    process = false;
                                    NDIDUtils.ResetLanguage(this);
                                    PrinoMex.Current.ClearNDIDData();
                                    await LoginLogoutUtils.BackToLoginPage();
                                }


                                if (process)
                                {
                                    // A non-blank customer ID goes to the main page; an ID of ""
                                    // or "   " falls to the login branch. Both branches reset the
                                    // language and clear the flow data first.
                                    if (!string.IsNullOrEmpty(PrinoMex.Current.CustomerProfile.CustomerID) && !string.IsNullOrWhiteSpace(PrinoMex.Current.CustomerProfile.CustomerID))
                                    {
                                        NDIDUtils.ResetLanguage(this);
                                        PrinoMex.Current.ClearNDIDData();
                                        await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage(), 0);
                                    }
                                    else
                                    {
                                        NDIDUtils.ResetLanguage(this);
                                        PrinoMex.Current.ClearNDIDData();
                                        await LoginLogoutUtils.BackToLoginPage();
                                    }

                                }

                                // Deferred deep-link data is cleared whichever branch ran above,
                                // including the error branch.
                                if (PrinoMex.Current.IsDeferredDeepLink)
                                {
                                    BrasaRex.Views.Login.DeferredDeeplink.ClearDeepLinkData();
                                }
                            }
                        );

                    });
                }
            }
        }

        async void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            // Logs the Next click as an analytics event stamped with the local time.
            PrinoMex.Current.EvdemexEvent("mtd.process", "MTD Online", "", "Click next in step page", DateTime.Now);
            var topPage = Navigation.NavigationStack[Navigation.NavigationStack.Count - 1];
            if (topPage is NDIDStepsPage)
            {
                // The user is prompted only when the camera is not already granted.
                var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                if (cameraStatus != PermissionStatus.Granted)
                {
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                    // If the result dictionary lacks a camera entry, the status read earlier is
                    // kept.
                    if (results.ContainsKey(Permission.Camera))
                        cameraStatus = results[Permission.Camera];
                }

                // When permission is still missing, the alert offers the app settings; the method
                // returns either way, so the OCR service never starts without the camera.
                if (cameraStatus != PermissionStatus.Granted)
                {
                    var yes = await DisplayAlert(null, StringResources.permission_camera_disabled, StringResources.button_ok, StringResources.button_Cancel);
                    if (yes)
                        CrossPermissions.Current.OpenAppSettings();
                    return;
                }

                // The OCR runs in the platform implementation and reports back through
                // HandleIDCardOCRServiceDelegate with the images and the extracted fields.
                DependencyService.Get<IIDCardOCRService>().StartIDCardOCR(PrinoMex.Current.Language, HandleIDCardOCRServiceDelegate);
            }
        }

        /// <summary>
        /// Callback from the OCR service: it shows the waiting sign, posts a flow-specific page
        /// view, and uploads only when both images are present.
        /// </summary>
        void HandleIDCardOCRServiceDelegate(byte[] cardImageData, byte[] headImageData, string citizenID, string firstNameEN, string lastNameEN, string dateOfBirthEN, string dateOfBirthTH)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                if(PrinoMex.Current.CurrentFlowName==1)
                {
                    PrinoMex.Current.PostPageView("ApplyNewAccountWithNdidCitizenCardPhoto","ApplyNewAccountWithNdid");
                }else if(PrinoMex.Current.CurrentFlowName==2)
                {
                    PrinoMex.Current.PostPageView("ApplyNewUserCitizenCardPhoto", "ApplyNewUser");
                }
                if (cardImageData != null && headImageData != null)
                {
                    Task.Run(async () =>
                    {
                        // The full name joins the English names with one space, e.g. "ANNA" and
                        // "LEE" give "ANNA LEE".
                        var fullName = firstNameEN + " " + lastNameEN;
                        // Both images are sent as Base64 text together with the citizen ID and
                        // both date-of-birth forms.
                        var result = await PrinoMex.Current.Connection.SaveRequestIDCard(
                            PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID,
                            citizenID, dateOfBirthEN,dateOfBirthTH, Convert.ToBase64String(cardImageData), Convert.ToBase64String(headImageData), firstNameEN,lastNameEN,fullName);

                        Device.BeginInvokeOnMainThread(async () =>
                            {
                                if (result.IsError())
                                {
                                    if (result.IsUnsuccessPage == true)
                                    {
                                        await NavigationUtils.PushAndRemoveNavigationStack(this,
                                            new NDIDUnsuccessPage(result), 1);
                                        FullWaitingSign.RemoveWaitingSign(this);
                                    }
                     
                                    else
                                    {
                                        await ErrorUtils.ShowErrorDialog(this, result);
                                        FullWaitingSign.RemoveWaitingSign(this);
                                    }
                                  
                                }
                                else
                                {
                                    // On success, the waiting sign is removed only after the
                                    // personal-info page has been pushed.
                                    await Navigation.PushAsync(new NDIDPersonalInfoPage());
                                    FullWaitingSign.RemoveWaitingSign(this);
                                }
                            }
                        );
                    });
                }
                else
                {
                    var logData = string.Format("HandleIDCardOCRServiceDelegate NDIDStepsPage.HandleIDCardOCRServiceDelegate() error occurs : exception = cardImageData or headImageData null : {0} || {1}",
                        cardImageData, headImageData);

                    // The log call is not awaited, so the alert below shows without waiting for
                    // the upload.
                    Task.Run(() =>
                    {
                        return PrinoMex.Current.Connection.MobileLogException(logData, "NDID");
                    });

                    DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            }
            catch (Exception ex)
            {
                var logData = string.Format("HandleIDCardOCRServiceDelegate NDIDStepsPage.HandleIDCardOCRServiceDelegate() error occurs : exception={0} : {1}",
                    ex.GetType().Name, ex);

                // The exception's type name and full text are sent to the server log as a
                // background call.
                Task.Run(() =>
                {
                    return PrinoMex.Current.Connection.MobileLogException(logData, "NDID");
                });


                DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the Cancel button is the only way
        /// out of this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
