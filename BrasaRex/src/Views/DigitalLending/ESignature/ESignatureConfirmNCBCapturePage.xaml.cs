/*
 * Runs one automatic step of the e-signature flow: it makes sure an NCB consent reference is in
 * the shared IFinSaveDraftModel singleton, fetching it from the server if it is missing. It then
 * shows a confirmation view, renders that view to an image, saves the image to the photo album and
 * uploads it, saves the draft and opens the document photo list. OnAppearing starts Loading once
 * per page instance. Loading runs GetNCBConsent, CaptureNCBConsent and the draft save in that
 * order and stops at the first one that returns false. Each failing step shows its own error and
 * navigates on its own, so Loading only checks the boolean.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.Custom;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using BrasaRex.Views.DigitalLending.ESignature.Views;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureConfirmNCBCapturePage : ContentPage
    {
        /// <summary>
        /// Guards OnAppearing so the load sequence starts only on the first appearance of this page
        /// instance.
        /// </summary>
        private bool isLoaded;
        /// <summary>
        /// Save point passed to the draft save; Loading assigns 30 to it again at the call site.
        /// </summary>
        private int lastSavePoint = 30;
        /// <summary>
        /// Milliseconds Loading waits after setting the confirmation view and before capturing it.
        /// </summary>
        private readonly int delayWaitingScreen = 3000;

        /// <summary>
        /// BindingContext is the page itself, so the XAML binds to this page's members. If building
        /// the layout fails, the error is shown and the user is sent to the overview or login page.
        /// </summary>
        public ESignatureConfirmNCBCapturePage()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(this, ex);
                    NavigationUtils.GoToOverviewPageOrLoginPage();
                });
            }
        }

        private async Task Loading()
        {
            try
            {
                var isPass = true;
                // A consent reference already stored in the draft model is reused, so the server
                // is only asked when none is present.
                if (Helper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ncb_Consent_Model))
                {
                    isPass = await GetNCBConsent();
                }
                if (isPass)
                {
                    // The capture at the next step renders NCBCaptureX.Content, so this view must
                    // be set first, and the delay gives it time to lay out before it is turned
                    // into an image.
                    NCBCaptureX.Content = new BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NCB.ConfirmNCBView(true);
                    await Task.Delay(delayWaitingScreen);
                    isPass = await CaptureNCBConsent();
                }
                if (isPass)
                {
                    // The argument sets lastSavePoint to 30 and passes that same value.
                    isPass = await IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId, lastSavePoint = 30, IFinSaveDraftModel.Instance);
                }
                if (isPass)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushPageWithoutTabBar(this, new TakePhoto.ESignatureTakePhotoDocList(isShowProgressBar: true, isNewApp: true));
                    });
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                // Runs on every exit path, including failures. Navigation above is only queued on
                // the main thread, so this can run before the next page is pushed.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private async Task<bool> GetNCBConsent()
        {
            try
            {
                // The transaction ID and GUID come from the shared draft model filled by earlier
                // steps.
                var transaction_ID = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID;
                var guid = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID;

                var ncbConsentData = await SAL.PrinoMex.Current.Connection.IFinESignatureGetNCBConsent(transaction_ID, guid);
                if (ncbConsentData.IsError())
                {
                    // IsUnsuccessPage is read with .Value, so a null value throws. The catch below
                    // shows the error and returns false.
                    if (ncbConsentData.IsUnsuccessPage.Value)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(ncbConsentData), 1);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, ncbConsentData, false);
                        });
                    }
                    return false;
                }

                // The stored reference is later both the presence check in Loading and
                // CaptureNCBConsent and the base of the image file name.
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ncb_Consent_Date = ncbConsentData.ncbConsentDate;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ncb_Consent_Model = ncbConsentData.ncbConsentRef;

                return true;
            }
            catch (Exception ex)
            {
                // Any exception here is logged and shown, the user is sent to the overview or
                // login page, and false is returned so Loading stops.
                Helper.DebugError(this, ex);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(this, ex);
                    NavigationUtils.GoToOverviewPageOrLoginPage();
                });
                return false;
            }
        }

        private async Task<bool> CaptureNCBConsent()
        {
            try
            {
                // Take Screenshot and save to photo album
                if (Helper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ncb_Consent_Model))
                {
                    // Thrown into the outer catch, which shows the error and returns false.
                    throw new Exception("Invalid NCB Consent.");
                }

                var fileBytes = DependencyService.Get<ICaptureService>().ToImageData(NCBCaptureX.Content);
                fileBytes = DependencyService.Get<IPhotoService>().ResizePhoto(fileBytes, 1080, 6000);

                // For example, a reference of ABC gives the file name ABC.jpg.
                var fileName = $"{IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ncb_Consent_Model}.jpg";
                try
                {
                    // Skips a second album copy when this file name was already recorded, compared
                    // without case, so ABC.jpg matches a stored abc.JPG. The upload below still
                    // runs every time. The name is only recorded after a successful upload, so a
                    // failed upload means the album save is repeated on the next attempt.
                    if (Helper.IsNoValue(IFinSaveDraftModel.Instance.ImageFileNameNCB) || !fileName.Equals(IFinSaveDraftModel.Instance.ImageFileNameNCB, StringComparison.OrdinalIgnoreCase))
                    {
                        await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(fileBytes, "Dalviro");
                    }
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                    // A failed album save stops the flow, shows the error and sends the user to the
                    // overview or login page. The upload and the draft save are not attempted.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(this, ex);
                        NavigationUtils.GoToOverviewPageOrLoginPage();
                    });
                    return false;
                }

                var DOCTYPE = "PLNECDG001D0024";
                var CIF_NO = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CIF_NO;
                var draftId = IFinModel.Instance.DraftId;
                // Uploads the resized bytes under the same file name with the fixed document type
                // and the customer's CIF number.
                var result = await SAL.PrinoMex.Current.Connection.IFinSaveImageToFileServer(draftId, 1, fileBytes, DOCTYPE, CIF_NO, fileName);
                if (result.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The failure is tagged with the server's error message before the
                        // unsuccess page replaces the current one.
                        IFinHelper.TagPostEvent("FailSetupDatabase", result.ErrorMessage);
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result), 1);
                    });
                    return false;
                }
                IFinSaveDraftModel.Instance.ImageFileNameNCB = fileName;

                // Runs only after a successful upload. A denied camera permission does not fail
                // the step: the user is offered the app settings, and the method still returns
                // true.
                var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                if (cameraStatus != PermissionStatus.Granted)
                {
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera });
                    // The result is read only if the dictionary holds an entry for the camera, so
                    // a missing entry keeps the earlier status.
                    if (results.ContainsKey(Permission.Camera))
                        cameraStatus = results[Permission.Camera];
                }
                if (cameraStatus != PermissionStatus.Granted)
                {
                    if (await DisplayAlert(null, StringResources.permission_camera_disabled, StringResources.button_ok, StringResources.button_Cancel))
                    {
                        CrossPermissions.Current.OpenAppSettings();
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(this, ex);
                    NavigationUtils.GoToOverviewPageOrLoginPage();
                });
                return false;
            }
        }

        protected override async void OnAppearing()
        {
            try
            {
                Title = "SystemProcessing";

                IFinHelper.TagPostPageView(this);

                // The flag is set before the await, so an OnAppearing that fires again while
                // Loading is still running cannot start a second load.
                if (!isLoaded)
                {
                    isLoaded = true;
                    await Loading();
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(this, ex);
                    NavigationUtils.GoToOverviewPageOrLoginPage();
                });
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the user cannot leave while the
            // capture and upload are running.
            return true;
        }

        private void DoneButton_Clicked(object sender, EventArgs e)
        {
            // Leaves the flow for the overview or login page without saving anything further.
            NavigationUtils.GoToOverviewPageOrLoginPage();
        }
    }
}
