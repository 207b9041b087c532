/*
 * Shows a step page that lets the user either continue to scanning an ID card or cancel the flow.
 * Next checks camera permission, asks for it if missing, and only starts the OCR service once it
 * is granted. The OCR callback posts the card images and read fields to the server and moves on to
 * the next page on success. Cancel asks for confirmation, sends an inactive-request call and
 * returns to the main page. Both handlers act only while this page is on top of the navigation
 * stack, and their server calls run off the UI thread with results handled on the main thread.
 */
using System;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.SAL;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Views.NDID;
using BrasaRex.Services;

namespace BrasaRex.Views.NDIDExistingCasa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDExistingStepsPage : ContentPage
    {
        private bool _checkAgree;

        public NDIDExistingStepsPage( bool? isPassport = null)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            NextButton.IsEnabled = true;
            // The back button is relabelled and wired to the cancel flow, which makes it a cancel
            // action rather than plain back navigation.
            BackButton.Text = StringResources.button_Cancel;

            BackButton.Clicked += async (sender, e) =>
            {
                await Cancel_Clicked(sender, e);
            };
        }
        protected override void OnAppearing()
        {
            PrinoMex.Current.PostPageView("ApplyNewAccountStepFlow", "ApplyNewAccount");
        }


        private async Task Cancel_Clicked(object sender, EventArgs eventArgs)
        {
            // Checking the top of the stack means a tap has no effect once another page has been
            // pushed above this one.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is NDIDExistingStepsPage)
            {
                // DisplayAlert returns true for the accept (OK) button, so OK confirms the cancel.
                bool doCancel = await DisplayAlert(null, NDIDResources.docselect_cancel_message,StringResources.button_ok, StringResources.button_Cancel);
                if (doCancel)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    await Task.Run(async () =>
                    {
                        ResultEntity resultEntity = await PrinoMex.Current.Connection.InActiveRequestRegister(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID, 2);
                        // The waiting sign is removed before switching to the main thread, so it
                        // disappears whatever the result turns out to be.
                        FullWaitingSign.RemoveWaitingSign(this);
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (resultEntity.IsError())
                            {
                                if (resultEntity.IsUnsuccessPage==true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(resultEntity), 1);
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(this,(BaseEntity)resultEntity);
                                }
                            }
                            else
                            {
                                // On success the language is reset and the stored NDID data is
                                // cleared before the main page replaces the stack.
                                NDIDUtils.ResetLanguage(this);
                                PrinoMex.Current.ClearNDIDData();
                                await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage(),0);
                            }
                        });
                    });
                }
            }
        }

        private async void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is NDIDExistingStepsPage)
            {
                PrinoMex.Current.EvdemexEvent("mtd.process", "MTD Online", "", "Click next in step page", DateTime.Now);
                var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                
                // A request result without a Camera entry leaves cameraStatus at its earlier
                // non-granted value, so the code falls through to the settings prompt.
                if (cameraStatus != PermissionStatus.Granted)
                {
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                    if (results.ContainsKey(Permission.Camera))
                    {
                        cameraStatus = results[Permission.Camera];
                    }
                }
                if (cameraStatus != PermissionStatus.Granted)
                {
                    bool openSettings = await DisplayAlert(null, StringResources.permission_camera_disabled, StringResources.button_ok, StringResources.button_Cancel);
                    if (openSettings)
                    {
                        CrossPermissions.Current.OpenAppSettings();
                    }
                    // Returning here keeps the OCR service from starting without camera access,
                    // whether or not settings were opened.
                    return;
                }

                // OCR results come back asynchronously through HandleIDCardOCRServiceDelegate
                // rather than as a return value.
                DependencyService.Get<IIDCardOCRService>().StartIDCardOCR(PrinoMex.Current.Language, HandleIDCardOCRServiceDelegate);
                PrinoMex.Current.PostPageView("ApplyNewAccountCitizenCardPhoto", "ApplyNewAccount");
            }
        }

        /// <summary>
        /// Both image buffers are passed to Convert.ToBase64String, which throws on null, so the
        /// OCR service must supply card and head images.
        /// </summary>
        private void HandleIDCardOCRServiceDelegate(byte[] cardImageData,byte[] headImageData,string citizenID,string firstNameEN,string lastNameEN,string dateOfBirthEN,string dateOfBirthTH)
        {
            FullWaitingSign.ShowWaitingSign(this);
            Task.Run(async () =>
            {
               

                // The title name is the two English names joined by one space, e.g. "Jane" and
                // "Doe" give "Jane Doe".
                string titleName = firstNameEN + " " + lastNameEN;
                
                    ResultEntity resultEntity = await PrinoMex.Current.Connection.SaveRequestIDCardExisting(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID,
                    citizenID, dateOfBirthEN,dateOfBirthTH, Convert.ToBase64String(cardImageData), Convert.ToBase64String(headImageData), firstNameEN, lastNameEN, titleName);

                FullWaitingSign.RemoveWaitingSign(this);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (resultEntity.IsError())
                    {
                        if (resultEntity.IsUnsuccessPage==true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(resultEntity), 1);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, resultEntity);
                        }
                    }
                    else
                    {
                        // On success the next page is pushed on top of this one instead of
                        // replacing the stack.
                        await base.Navigation.PushAsync(new NDIDExistingUpdateBackCitizenInfoPage());
                    }
                });
            });
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the user can leave this page only
        /// through Cancel or Next.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
