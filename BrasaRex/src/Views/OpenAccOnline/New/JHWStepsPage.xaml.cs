/*
 * Drives the instruction step of a new-customer account-opening flow: it records a page view,
 * offers Cancel, and on Next starts an ID card scan. Cancel asks for confirmation, tells the
 * server to mark the request inactive, and then returns to the main page or the login page. Next
 * makes sure camera permission is granted before calling the platform OCR service, whose callback
 * uploads the card data. Both server calls run on a background task behind a waiting sign, then
 * switch to the main thread for dialogs and navigation.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Model;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.New
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWStepsPage : ContentPage
    {
        private bool __hasCustomer;
        /// <summary>
        /// Raises OnPropertyChanged on every set so any binding to this property refreshes.
        /// </summary>
        public bool HasCustomer
        {
            get => __hasCustomer;
            set
            {
                __hasCustomer = value;
                OnPropertyChanged(nameof(HasCustomer));
            }
        }
        
        private bool _checkAgree = false;

        public JHWStepsPage()
        {
            // Posted before InitializeComponent, so the view is recorded even before the page's
            // controls exist.
            PrinoMex.Current.PostPageViewJadhai("JHInstruction", "JHApplyAccount_NewCust");
            InitializeComponent();

            // remove top nav bar
            NavigationPage.SetHasNavigationBar(this, false);

            BackButton.Text = StringResources.button_Cancel;
            
            // Clicked needs a void-returning handler, so this async lambda wraps the
            // Task-returning Cancel_Clicked.
            BackButton.Clicked += async (sender, e) => { 
                await Cancel_Clicked(sender, e);
            };

            // The customer flag is read once here and is not refreshed later in the page's life.
            HasCustomer = JHWUtils.GetCustomerIDFlag();
            if (HasCustomer)
            {
                HasCustomer = true;
            }
            else
            {
                HasCustomer = false;
            }
        }

        private async Task Cancel_Clicked(object sender, EventArgs eventArgs)
        {
            // Acts only when this page is on top of the navigation stack, so taps that land while
            // another page is shown are ignored.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is JHWStepsPage)
            {
                bool confirmed = await DisplayAlert(null, JHWResources.docselect_cancel_message, StringResources.button_ok, StringResources.button_Cancel);
                if (confirmed)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    await Task.Run(async () =>
                    {
                        ResultEntity result = await PrinoMex.Current.Connection.InActiveRequestRegister(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID, 2);

                        // The waiting sign is removed as soon as the server reply arrives, before
                        // the reply is examined.
                        FullWaitingSign.RemoveWaitingSign(this);

                        // Dialogs and navigation must run on the UI thread, so handling the result
                        // is marshalled back from the background task.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The process flag stops the later branches once one has handled the
                            // result: an error, or a missing customer profile, ends the flow here.
                            bool process = true;
                            if (result.IsError())
                            {
                                process = false;
                                if (result.IsUnsuccessPage == true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(result), 0);
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(this, result);
                                }
                            }
                            if (process && PrinoMex.Current.CustomerProfile == null)
                            {
                                process = false;

                                PrinoMex.Current.ClearJHWData();
                                JHWUtils.ResetLanguage();

                                await LoginLogoutUtils.BackToLoginPage();
                            }
                            if (process)
                            {
                                // A non-blank CustomerID sends the user to the main page; an empty
                                // or whitespace-only ID sends them back to the login page. Both
                                // paths reset the language and clear the flow data first.
                                if (!string.IsNullOrEmpty(PrinoMex.Current.CustomerProfile.CustomerID) && !string.IsNullOrWhiteSpace(PrinoMex.Current.CustomerProfile.CustomerID))
                                {
                                    // cancel flow
                                    // go to main page
                                    JHWUtils.ResetLanguage();
                                    PrinoMex.Current.ClearJHWData();

                                    await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage(), 0);
                                }
                                else
                                {
                                    // log in flow
                                    // go to login page
                                    JHWUtils.ResetLanguage();
                                    PrinoMex.Current.ClearJHWData();

                                    await LoginLogoutUtils.BackToLoginPage();
                                }
                            }
                        });
                    });
                }
            }
        }

        private async void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is JHWStepsPage)
            {
                // Permission is requested only when it is not already granted. If the results lack
                // a camera entry, the earlier status is kept.
                var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                if (cameraStatus != PermissionStatus.Granted)
                {
                    Dictionary<Permission, PermissionStatus> results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);

                    if (results.ContainsKey(Permission.Camera))
                    {
                        cameraStatus = results[Permission.Camera];
                    }
                }
                // When permission is still denied, the user may open the app settings, but the
                // method returns either way, so OCR never starts without the camera.
                if (cameraStatus != PermissionStatus.Granted)
                {
                    bool result = await DisplayAlert(null, StringResources.permission_camera_disabled, StringResources.button_ok, StringResources.button_Cancel);
                    if (result)
                    {
                        CrossPermissions.Current.OpenAppSettings();
                    }
                    return;
                }

                // The platform service calls HandleIDCardOCRServiceDelegate with the captured data
                // once a card has been read.
                DependencyService
                    .Get<IIDCardOCRService>().StartIDCardOCR(PrinoMex.Current.Language, HandleIDCardOCRServiceDelegate);

                // This page view is posted right after the scan is launched, not after the scan
                // finishes.
                PrinoMex.Current.PostPageViewJadhai("JHIDCardPhoto", "JHApplyAccount_NewCust");
            }
        }

        /// <summary>
        /// Receives the scan results. Both images are Base64-encoded for upload, and the full
        /// English name is built as first name, a space, then last name: first "A" and last "B"
        /// give "A B".
        /// </summary>
        private void HandleIDCardOCRServiceDelegate(byte[] cardImageData, byte[] headImageData, string citizenID, string firstNameEN, string lastNameEN, string dateOfBirthEN, string dateOfBirthTH)
        {
            FullWaitingSign.ShowWaitingSign(this);
            Task.Run(async () =>
            {
                string fullNameEN = firstNameEN + " " + lastNameEN;
                ResultEntity result = await PrinoMex.Current.Connection.SaveRequestIDCard(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID,
                    citizenID, dateOfBirthEN, dateOfBirthTH, Convert.ToBase64String(cardImageData), Convert.ToBase64String(headImageData),
                    firstNameEN, lastNameEN, fullNameEN);

                FullWaitingSign.RemoveWaitingSign(this);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (result.IsError())
                    {
                        if (result.IsUnsuccessPage == true)
                        {
                            // An unsuccess result replaces the stack with the unsuccess page; any
                            // other error only shows a dialog and leaves the user on this page.
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(result), 1);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, result);
                        }
                    }
                    else
                    {
                        // On success the personal info page is pushed on top, so this page stays
                        // in the stack beneath it.
                        await Navigation.PushAsync(new JHWPersonalInfoPage());
                    }
                });
            });
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so the user can leave only through
        /// Cancel.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
