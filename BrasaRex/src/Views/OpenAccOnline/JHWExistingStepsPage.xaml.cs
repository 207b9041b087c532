/*
 * Drives the identity-card step for an existing customer. Next makes sure camera permission is
 * granted, then starts the ID-card OCR service. The OCR service's callback uploads the card and
 * face images, plus the name and birth-date fields, to the server. Cancel asks for confirmation,
 * marks the request inactive and returns to a fresh main page. Both server calls run on a
 * background task behind a full-screen waiting sign, then switch to the main thread to navigate or
 * show an error. An error flagged IsUnsuccessPage pushes the unsuccess page instead of showing a
 * dialog.
 */
using System;
using BrasaRex.Views.Custom;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using System.Threading.Tasks;
using BrasaRex.Services;
using BrasaRex.Views.OpenAccOnline.New;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWExistingStepsPage : ContentPage
    {
        private bool _checkAgree = false;

        public JHWExistingStepsPage()
        {
            // Posts the page view before InitializeComponent, so it is sent even if building the
            // view fails.
            PrinoMex.Current.PostPageViewJadhai("JHInstruction", "JHApplyAccount_ExistCust");
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // The XAML back button is relabelled and wired here to act as Cancel rather than go
            // back.
            this.NextButton.IsEnabled = true;
            this.BackButton.Text = StringResources.button_Cancel;
            this.BackButton.Clicked += async (sender, e) => await Cancel_Clicked(sender, e);
        }

        private async Task Cancel_Clicked(object sender, EventArgs eventArgs)
        {
            // Acts only while this page is on top of the stack, so a tap that lands after another
            // page was pushed is ignored.
            if (this.Navigation.NavigationStack[this.Navigation.NavigationStack.Count - 1] is JHWExistingStepsPage)
            {
                // DisplayAlert returns true for the OK (accept) button, so only OK cancels the
                // request.
                if (await DisplayAlert(null, JHWResources.docselect_cancel_message, StringResources.button_ok, StringResources.button_Cancel))
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    await Task.Run(async () =>
                           {
                               // The call sends both transaction IDs held on PrinoMex.Current with
                               // the value 2.
                               ResultEntity result = await PrinoMex.Current.Connection.InActiveRequestRegisterJHW(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID, 2);
                               FullWaitingSign.RemoveWaitingSign(this);
                               // The task runs off the UI thread, so navigation and dialogs are
                               // marshalled back to the main thread.
                               Device.BeginInvokeOnMainThread(async () =>
                               {
                                   if (result.IsError())
                                   {
                                       if (result.IsUnsuccessPage == true)
                                       {
                                           await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(result), 1);
                                       }
                                       else
                                       {
                                           await ErrorUtils.ShowErrorDialog(this, result);
                                       }
                                   }
                                   else
                                   {
                                       // On success the language is reset before the main page is
                                       // pushed and the stack is cleared.
                                       JHWUtils.ResetLanguage();
                                       await NavigationUtils.PushAndRemoveNavigationStack(this,
                                           NavigationUtils.CreateMainPage(),
                                           0);
                                   }
                               });
                           }
                    );
                }
            }
        }

        async void NextButton_OnClicked(System.Object sender, System.EventArgs eventArgs)
        {
            if (this.Navigation.NavigationStack[this.Navigation.NavigationStack.Count - 1] is JHWExistingStepsPage)
            {
                // Permission is requested only if it is not already granted. If the result
                // dictionary lacks Camera, the earlier status stands and is handled as a denial
                // below.
                var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                if (cameraStatus != PermissionStatus.Granted)
                {
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                    if (results.ContainsKey(Permission.Camera))
                        cameraStatus = results[Permission.Camera];
                }

                if (cameraStatus != PermissionStatus.Granted)
                {
                    // OK opens the app settings. Either way the method returns without starting
                    // OCR, so the user must tap Next again.
                    bool result = await DisplayAlert(null, StringResources.permission_camera_disabled, StringResources.button_ok, StringResources.button_Cancel);
                    if (result)
                    {
                        CrossPermissions.Current.OpenAppSettings();
                    }
                    return;
                }

                // The service reports its results through HandleIDCardOCRServiceDelegate. The page
                // view below is posted as soon as scanning starts, not when it finishes.
                DependencyService.Get<IIDCardOCRService>().StartIDCardOCR(
                    PrinoMex.Current.Language,
                    HandleIDCardOCRServiceDelegate
                );

                PrinoMex.Current.PostPageViewJadhai("JHIDCardPhoto", "JHApplyAccount_ExistCust");
            }
        }

        /// <summary>
        /// Called back by the OCR service with the captured images and the card fields read from
        /// them.
        /// </summary>
        private void HandleIDCardOCRServiceDelegate(byte[] cardImageData, byte[] headImageData, String citizenID, String firstNameEN, String lastNameEN, String dateOfBirthEN, String dateOfBirthTH)
        {
            FullWaitingSign.ShowWaitingSign(this);

            Task.Run(
                async () =>
                {
                    // For example, "Ann" and "Lee" give "Ann Lee"; an empty last name leaves a
                    // trailing space.
                    string fullName = firstNameEN + " " + lastNameEN;
                    // Convert.ToBase64String throws on a null array, so both images must be
                    // present.
                    ResultEntity result = await PrinoMex.Current.Connection.SaveRequestIDCardExistingJHW(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID, citizenID, dateOfBirthEN, dateOfBirthTH, Convert.ToBase64String(cardImageData), Convert.ToBase64String(headImageData), firstNameEN, lastNameEN, fullName);
                    FullWaitingSign.RemoveWaitingSign(this);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.IsError())
                        {
                            if (result.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(result), 1);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            }
                        }
                        else
                        {
                            // On success the next page is pushed on top, leaving this page in the
                            // stack.
                            await Navigation.PushAsync(new JHWExistingUpdateBackCitizenInfoPage());
                        }
                    });
                });
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so this page can be left only through
        /// Cancel or Next.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
