/*
 * Code-behind for a loan application review page: it handles page appearance, back navigation,
 * scrolling, expandable sections and the confirm button. Confirm first saves the page data. It
 * then runs a fixed chain of gated checks and server calls: a FATCA answer check, a KYC risk
 * check, consent submission, draft save, log inserts and an optional document download. Only if
 * every step succeeds does it push the NCB confirmation page. Failures either navigate to an
 * unsuccess page or show an alert, and each step runs only if all earlier ones returned true.
 */
using BrasaRex.Custom;
using BrasaRex.Custom.PermissionService;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Shared;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.TermAndCondition;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
    public partial class ApplicationReviewPage : ContentPage
    {
        /// <summary>
        /// Asks the server for the applicant's KYC risk result using names, ID, job, income
        /// country, nationality and CIF number from the shared draft model. Returns true only when
        /// the result is not an error. On an error it returns false after queueing a main-thread
        /// navigation to the unsuccess page or an error alert, and any exception also yields false,
        /// with no UI shown.
        /// </summary>
        private async Task<bool> CheckKYCRiskLevel()
        {
            ResultEntity resultCheckKYC;
            try
            {
                string occupationType = string.Empty;
                string occupationDesc = string.Empty;
                // The occupation code and description are looked up only in the new-customer flow;
                // in any other flow both stay empty strings when sent.
                if (IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer)
                {
                    var occupation = IFinHelper.GetLov(Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.Customer_Type_Des), "OCCUPATION_TYPE");
                    if (occupation != null)
                    {
                        occupationType = IFinHelper.ObjToStr(occupation.ListOfValueID);
                        occupationDesc = IFinHelper.ObjToStr(occupation.Description);
                    }
                }

                resultCheckKYC = await PrinoMex.Current.Connection.NewCustomerCheckKYCRiskLevel(
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name,
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name,
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No,
                        occupationType,
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Job_Type,
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CountryOfIncome,
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Nationality,
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CIF_NO);

                if (resultCheckKYC.IsError())
                {
                    if (resultCheckKYC.IsUnsuccessPage.Value)
                    {
                        // The result is returned before the queued navigation runs, so callers see
                        // false while the page switch is still pending.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(
                                    this,
                                    new ESignatureNDIDUnsuccessPage(resultCheckKYC, null),
                                    JumpPageCount.JumpToAppReviewPage);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, resultCheckKYC, false);
                        });
                    }

                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                Title = "AppReview";
                IFinHelper.TagPostPageView(this, null);
                // The one-time setup runs only on the first appearance; returning to this page
                // from a later one skips it so entered data is not prefilled again.
                if (!isLoaded)
                {
                    this.InitialTitleText();
                    this.ShowDataByCustomerMetrix();
                    this.PrefillData();
                    this.OnLoadSaveTermAndCon();
                    isLoaded = true;
                }
                // Button state is re-checked on every appearance, because scroll and consent state
                // may have changed while away.
                this.CheckEnableButton();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so leaving the page goes only through
        /// BackButton_Clicked.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);


                bool isProcess = true;

                // If the page just below this one is AccountInfoPage it is popped back to.
                // Otherwise a fresh AccountInfoPage replaces the stack.
                if (isProcess && Navigation.NavigationStack.Count > 1)
                {
                    if (isProcess && Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is AccountInfoPage)
                    {
                        isProcess = false;

                        await NavigationUtils.PopPage(this);
                    }
                    else
                    {
                        isProcess = false;
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new AccountInfoPage(), JumpPageCount.JumpToPreApplicationPage);
                    }
                }

                // Reached with isProcess still true only when this page is alone on the stack, so
                // a fresh AccountInfoPage is pushed the same way.
                if (isProcess)
                {
                    isProcess = false;
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new AccountInfoPage(), JumpPageCount.JumpToPreApplicationPage);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private async void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                this.SaveData();
                var result = true;

                // The FATCA check runs only when the draft's flag asks for it. The first answer
                // that is true fails the whole confirm and stops the loop.
                if (result && IFinSaveDraftModel.Instance.ESignSaveAllDataModel.DoFatcaFlag)
                {
                    foreach (OpenAccountFatcaEntity resultAnswer in IFinSaveDraftModel.Instance.FatcaListAnswer.Fatcas)
                    {
                        if (resultAnswer.Answer.Value)
                        {
                            IFinHelper.TagPostEvent("FailFATCA", "FAIL");

                            result = false;

                            ResultEntity resultDisplay = new ResultEntity
                            {
                                ErrorCode = "FATCAYES",
                                ErrorMessage = "ขออภัย ธนาคารฯ ไม่สามารถให้บริการสมัครสินเชื่อ Dalviro iFin แก่ท่านได้ ขอบคุณที่ให้ความสนใจในผลิตภัณฑ์ของเรา",
                                IsUnsuccessPage = true
                            };

                            string titleIdentityError = "คุณสมบัติผู้สมัครไม่ตรงตามเงื่อนไขของธนาคาร";
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(resultDisplay, titleIdentityError), JumpPageCount.JumpToAppReviewPage);
                            });
                            break;
                        }
                    }
                }

                // Each later step is guarded by result, so the first failing step skips all
                // remaining calls and leaves the waiting sign to be removed below.
                if (result)
                {
                    result = await CheckKYCRiskLevel();
                    if (!result)
                    {
                        IFinHelper.TagPostEvent("FailRiskLevel", "FAIL");
                    }
                }

                if (result)
                {
                    result = await SubmitConsentTerm();
                }

                if (result)
                {
                    result = await IFinHelper.IFinSaveDraft(this, false, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                }

                if (result)
                {
                    // The first three log entries are always written as "Y", while EIFIN010
                    // records whether Term71 was ticked.
                    result = await InsertLogSummary("EIFIN007", "Y");
                }

                if (result)
                {
                    result = await InsertLogSummary("EIFIN008", "Y");
                }

                if (result)
                {
                    result = await InsertLogSummary("EIFIN009", "Y");
                }

                if (result)
                {
                    result = await InsertLogSummary("EIFIN010", Term71.Checked ? "Y" : "N");
                }

                // The download happens only once per page instance: after a successful download
                // the field stays true, so confirming again skips it. If the download fails,
                // result becomes false and the flow stops.
                if (result && Term71.Checked && !saveToPhotoAlbum1)
                {
                    var saveToPhotoAlbum1 = await IFinHelper.DownloadTermAndCon(6, 71, PrinoMex.Current.Language);
                    this.saveToPhotoAlbum1 = saveToPhotoAlbum1;
                    result = this.saveToPhotoAlbum1;
                }

                if (result)
                {
                    // On success the waiting sign is removed only after the push finishes on the
                    // main thread, keeping the screen blocked during navigation.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushPageWithoutTabBar(
                           this, new NCB.ConfirmNCBPage());
                        FullWaitingSign.RemoveWaitingSign(this);
                    });
                }
                else
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            ScrollView s = sender as ScrollView;
            double paddingBottom = 21;
            // Marks the content as read once less than 21 units remain below the visible area. For
            // example, with content height 1000, view height 600 and ScrollY 385, 1000 - 600 - 385
            // = 15, which is under 21. The flag is never reset here, so scrolling back up keeps it
            // true.
            if (s.ContentSize.Height - s.Height - e.ScrollY < paddingBottom)
            {
                isEndScrolled = true;
            }
            this.CheckEnableButton();
        }

        private void CheckBoxConsent_Checked(object sender, System.EventArgs e)
        {
            if (CheckBoxConsent.IsChecked)
            {
                this.CheckBoxConsent.IsChecked = true;
            }
            else
            {
                this.CheckBoxConsent.IsChecked = false;
            }
        }

        private void LbDetails_Tapped(object sender, System.EventArgs e)
        {
        }

        private async void ImageFatcaPart1_Tapped(object sender, System.EventArgs e)
        {
            // The section flag flips before animating, so the arrow direction follows the new
            // expanded state.
            this.IsShowPart1 = !this.IsShowPart1;
            var resultAnimate = true;
            if (resultAnimate && this.IsShowPart1)
            {
                resultAnimate = await this.ImageFatcaPart1.RotateTo(180, 250);
            }
            if (resultAnimate && !this.IsShowPart1)
            {
                // Collapsing rotates forward by whatever is left to a full turn. From 180 that is
                // 360 - 180 = 180, ending at 360, which looks the same as the starting position.
                // The next expand then rotates from 360 back to 180.
                var angle = 360 - this.ImageFatcaPart1.Rotation;
                resultAnimate = await this.ImageFatcaPart1.RelRotateTo(angle, 250);
            }
        }

        private async void ImageChageStatusPart2_Tapped(object sender, System.EventArgs e)
        {
            // Same toggle and rotation scheme as the first section, applied to the second
            // section's arrow and flag.
            this.IsShowPart2 = !this.IsShowPart2;
            var resultAnimate = true;
            if (resultAnimate && this.IsShowPart2)
            {
                resultAnimate = await this.ImageChageStatusPart2.RotateTo(180, 250);
            }
            if (resultAnimate && !this.IsShowPart2)
            {
                // Rotates forward to a full turn (for example 180 becomes 360), so the collapsed
                // arrow looks as it did before expanding.
                var angle = 360 - this.ImageChageStatusPart2.Rotation;
                resultAnimate = await this.ImageChageStatusPart2.RelRotateTo(angle, 250);
            }
        }

        private async void ImageOpenAccountInfoPart3_Tapped(object sender, System.EventArgs e)
        {
            // Same toggle and rotation scheme as the other sections, applied to the third
            // section's arrow and flag.
            this.IsShowPart3 = !this.IsShowPart3;
            var resultAnimate = true;
            if (resultAnimate && this.IsShowPart3)
            {
                resultAnimate = await this.ImageOpenAccountInfoPart3.RotateTo(180, 250);
            }
            if (resultAnimate && !this.IsShowPart3)
            {
                // From 180 the relative rotation is 180, ending at 360, so the arrow returns
                // visually to its collapsed position.
                var angle = 360 - this.ImageOpenAccountInfoPart3.Rotation;
                resultAnimate = await this.ImageOpenAccountInfoPart3.RelRotateTo(angle, 250);
            }
        }

    }
}
