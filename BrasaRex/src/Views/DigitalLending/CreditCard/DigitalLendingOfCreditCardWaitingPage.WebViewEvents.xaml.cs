/*
 * Captures, saves and uploads a rendered page once the fifth web view finishes loading, and
 * handles load errors on all five web views of the credit-card waiting page. After a successful
 * capture it stores the image in the photo album, uploads it as a draft image, and moves on to the
 * success page. Load errors retry the matching terms load while that view's retry counter is
 * negative; otherwise they fall through to one shared failure path that replaces the navigation
 * stack with an error result page. The flags finished5, saved5 and failed are shared across
 * handlers so capture and failure navigation each run at most once. GotoPage removes the draft
 * from the server and the device before showing a result page.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
    public partial class DigitalLendingOfCreditCardWaitingPage : ContentPage
    {
        protected async void WebView5_LoadingFinish(object sender, EventArgs e)
        {
            // finished5 is set before the first await, so a repeated LoadingFinish arriving during
            // the delay returns here instead of capturing and uploading twice.
            if (finished5) return;
            finished5 = true;
            try
            {
                // Waits one second after the event before the web view's content is captured.
                await Task.Delay(1000);

                byte[] fileBytes = DependencyService.Get<ICaptureService>().ToImageData(WebView5);
                // The resized bytes replace the capture, so both the album copy and the upload use
                // the resized image.
                fileBytes = DependencyService.Get<IPhotoService>().ResizePhoto(fileBytes, 540, 3000);

                await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum
                    (fileBytes, "Dalviro");

                // On the test device the image is still saved locally, but the upload and
                // navigation are skipped.
                if (Helper.IsFixTestMyDeviceGUID) return;

                // The save point is set on the shared model before the upload and passed into it,
                // so the model keeps 9 even if the upload fails.
                RegisterDetailModel.Current.LatestSavePoint = 9;
                ResultEntity result = await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage(
                    (int)RegisterDetailModel.Current.ApplyType,
                    RegisterDetailModel.Current.Product.ProductId,
                    RegisterDetailModel.Current.LatestSavePoint,
                    RegisterDetailModel.Current.DraftId,
                    fileBytes, 1, null);
                // On a server error saved5 stays false and the page is popped instead of
                // advancing.
                if (result.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, result);
                    await Navigation.PopAsync();
                    return;
                }
                saved5 = true;

                await GotoSuccessPage();
            }
            catch (Exception ex)
            {
                // Any exception from capture, resize, album save or upload lands here; finished5
                // stays true, so a later load event does not retry.
                await ErrorUtils.ShowErrorDialog(this, ex);
                await Navigation.PopAsync();
                return;
            }
        }

        protected async void WebView1_LoadingError(object sender, EventArgs e)
        {
            // Retries only while the counter is negative and increments it on each retry; a
            // counter at -1 allows one reload after three seconds, and at 0 the next error goes to
            // NotifyFailed.
            if (retry1 < 0)
            {
                retry1++;
                await Task.Delay(3000);
                await OnLoadTerms1();
            }
            else
            {
                await NotifyFailed();
            }
        }

        protected async void WebView2_LoadingError(object sender, EventArgs e)
        {
            // Same retry rule as the first web view, using retry2.
            if (retry2 < 0)
            {
                retry2++;
                await Task.Delay(3000);
                await OnLoadTerms2();
            }
            else
            {
                await NotifyFailed();
            }
        }

        protected async void WebView3_LoadingError(object sender, EventArgs e)
        {
            if (retry3 < 0)
            {
                retry3++;
                await Task.Delay(3000);
                await OnLoadTerms3();
            }
            else
            {
                await NotifyFailed();
            }
        }

        protected async void WebView4_LoadingError(object sender, EventArgs e)
        {
            if (retry4 < 0)
            {
                retry4++;
                await Task.Delay(3000);
                await OnLoadTerms4();
            }
            else
            {
                await NotifyFailed();
            }
        }

        /// <summary>
        /// Same retry rule, using retry5; a failed fifth view never reaches the capture above.
        /// </summary>
        protected async void WebView5_LoadingError(object sender, EventArgs e)
        {
            if (retry5 < 0)
            {
                retry5++;
                await Task.Delay(3000);
                await OnLoadTerms5();
            }
            else
            {
                await NotifyFailed();
            }
        }

        async Task NotifyFailed()
        {
            if (Helper.IsFixTestMyDeviceGUID) return;
            // Several web views can fail. The failed flag lets only the first one push the error
            // page.
            if (failed) return;
            failed = true;

            // thaiOnly selects the Thai-only resource strings; the second message is left null and
            // ncbSaved is false.
            await NavigationUtils.PushAndRemoveNavigationStack(this, new DigitalLendingOfRegisterResultPage(
                ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png"),
                (thaiOnly ? BrasaRex.Resources.DigitalLendingCreditCardResources.register_result_error_title_thaionly : BrasaRex.Resources.DigitalLendingCreditCardResources.register_result_error_title),
                (thaiOnly ? BrasaRex.Resources.DigitalLendingResources.register_detail_confirm_page_ncb_error_message1_thaionly: BrasaRex.Resources.DigitalLendingResources.register_detail_confirm_page_ncb_error_message1),
                null,
                (thaiOnly ? BrasaRex.Resources.DigitalLendingResources.register_detail_confirm_page_ncb_error_message3_thaionly : BrasaRex.Resources.DigitalLendingResources.register_detail_confirm_page_ncb_error_message3),
                (thaiOnly ? BrasaRex.Resources.DigitalLendingResources.register_detail_confirm_page_ncb_error_message4_thaionly : BrasaRex.Resources.DigitalLendingResources.register_detail_confirm_page_ncb_error_message4),
                (thaiOnly ? BrasaRex.Resources.DigitalLendingResources.register_result_back_to_main_page_thaionly : BrasaRex.Resources.DigitalLendingResources.register_result_back_to_main_page),
                false), 1);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the user cannot leave while
            // loading or uploading is in progress.
            return true;
        }

        async Task GotoPage( ContentPage page, 
            ImageSource image, 
            string txtTitle, 
            string txtMessage,
            string txtMessage2,
            string txtMessage3,
            string txtMessage4,
            string txtBtnBack,
            bool ncbSaved)
        {
            try
            {
                // Draft deletion runs only when a draft id exists and the device is not the test
                // device.
                if (!Helper.IsNoValue(RegisterDetailModel.Current.DraftId)
                    && !Helper.IsFixTestMyDeviceGUID)
                {
                    // Delete Forms if Exists //
                    ResultEntity resultEntity = await PrinoMex.Current.Connection.DigitalLending_DeleteDraft(RegisterDetailModel.Current.DraftId);
                    Helper.PrintDebugJSON(" -> Delete Draft : On Server : ResponseData", resultEntity);
                    // Matches the draft id without regard to case; if the cached list lacks it,
                    // the list is reloaded from RegisterDraftHelper and searched again.
                    RegisterDraftHelper.DraftDetailModelJSON draft = RegisterDetailModel.Current.ResponseDraftDataList.DataList
                            .FirstOrDefault(o => RegisterDetailModel.Current.DraftId.Equals(o.DraftId, StringComparison.InvariantCultureIgnoreCase));
                    if (draft == null)
                    {
                        RegisterDetailModel.Current.ResponseDraftDataList = RegisterDraftHelper.GetDraftList();
                        draft = RegisterDetailModel.Current.ResponseDraftDataList.DataList
                        .FirstOrDefault(o => RegisterDetailModel.Current.DraftId.Equals(o.DraftId, StringComparison.InvariantCultureIgnoreCase));
                    }
                    Helper.PrintDebugJSON(" -> Delete Draft : On Mobile : ResponseData", resultEntity);
                    if (draft != null)
                    {
                        RegisterDraftHelper.DeleteDraftList(RegisterDetailModel.Current.ResponseDraftDataList, draft);
                    }
                }
            }
            catch (Exception ex)
            {
                // Deletion errors are only logged, so they never block navigation.
                Helper.DebugError(this, ex);
            }
            finally
            {
                // Being in finally, the result page is pushed whether deletion succeeded, threw or
                // was skipped.
                await NavigationUtils.PushAndRemoveNavigationStack(this,
                    new DigitalLendingOfRegisterResultPage(image, txtTitle, txtMessage, txtMessage2, txtMessage3, txtMessage4, txtBtnBack, ncbSaved), 1);
            }

        }
    }
}
