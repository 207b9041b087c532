/*
 * Runs a two-step PIN setup for a new e-signature customer. ESigNewCusRegisterPinCallback takes
 * the first PIN entry and pushes a confirm page that carries that PIN and an
 * ESigNewCusRegisterConfirmPinCallback. The confirm callback checks the second entry against
 * page.FirstPin and builds a user record from the draft model singleton. It then creates the user
 * on the server, stores the returned identity on the device and transfers the draft into the
 * existing-customer flow at save point 200. Failures lead to alerts, an unsuccess page or the
 * overview or login page; success saves the draft locally and opens the success page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.Views.Common;
using BrasaRex.Resources;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Services;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.OTP
{
    public class ESigNewCusRegisterConfirmPinCallback : ConfirmOTPCallbackNew
    {
        /// <summary>
        /// The same save point goes to the transfer call and to both local saves, so changing it
        /// moves the server and local save points together.
        /// </summary>
        int lastSavePointExistingFlow = 200;
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.Navigation.RemovePage(page);
        }

        /// <summary>
        /// Returns true only when the PINs match, the user is created, all four identity values are
        /// non-blank and the transfer succeeds. An empty PIN returns false without any server call.
        /// The waiting sign is switched on at the start and off at the end on every path that does
        /// not throw.
        /// </summary>
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            page.UpdateWaitingSign(true);

            var result = false;
            if (!string.IsNullOrEmpty(otpPasword))
            {
                if (otpPasword.Equals(page.FirstPin))
                {
                    // Most fields are empty strings. Names, gender, ID-card address, zipcode,
                    // province, position and transaction ID are read from the draft singleton, so
                    // that data must already be filled in by this point.
                    ESignUserInfoDataModel userInfoDataModel = new ESignUserInfoDataModel
                    {
                        PIN = otpPasword,

                        PrefixTH = "",
                        FirstNameTH = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name,
                        LastNameTH = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name,

                        PrefixEN = "",
                        FirstNameEN = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_First_Name,
                        LastNameEN = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Last_Name,
                        CustNickName = "",

                        Gender = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Gender,

                        Address = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_AddressFull,
                        ZipCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Zipcode,
                        ProvinceCode = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province,

                        Position = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Position,

                        ProfileImage = "",
                        TermCondVersion = "",
                        TermCondDateTime = "",

                        DeviceID = "",
                        DeviceModel = "",
                        DeviceToken = "",

                        OperCarrier = "",
                        MacAddress = "",
                        IMEI = "",
                        DeviceSerialNo = "",
                        DeviceOS = "",
                        DeviceOSVersion = "",
                        DeviceDetail = "",

                        TranRefCode = Helper.ObjToStr(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID),
                    };

                    // The draft id sent here and to the transfer call comes from the IFinModel
                    // singleton.
                    var response = await PrinoMex.Current.Connection.NewESignatureCreateNewUser(
                        registerParam: userInfoDataModel,
                        draftId: IFinModel.Instance.DraftId);

                    // Failure covers both an error response and a non-error response whose Result
                    // is false.
                    if(response.IsError() || !response.Result)
                    {
                        var isUniqueKey = response.ErrorCode == "M0300";

                        // isProcess makes the three branches below exclusive, so only the first
                        // one that matches handles the failure. For example, error code M0300
                        // shows an alert and pops the page, and the later branches are skipped.
                        var isProcess = true;
                        if (isProcess && isUniqueKey)
                        {
                            isProcess = false;

                            await page.SafeDisplayAlert("", response.ErrorMessage, RegisterResources.OK);
                            await page.SafePopPage();
                        }

                        // Unlike the M0300 check, this comparison upper-cases the code first, so
                        // "m0697" also matches.
                        if (isProcess && response.IsError() &&
                            response.ErrorCode.ToUpper() == "M0697")
                        {
                            isProcess = false;

                            var unsuccessPageTitileText = "ระบบทำรายการไม่สำเร็จ";
                            // The fallback text is used only when the server sends no message.
                            response.ErrorMessage = response.ErrorMessage ?? "กรุณารอการติดต่อกลับจากเจ้าหน้าที่ ภายใน 1-2 วันทำการ เพื่อดำเนินการสมัครต่อ";

                            await TaskUtils.SafeInvoke(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new ESignatureNDIDUnsuccessPage(response, unsuccessPageTitileText), 1);

                                return;
                            });
                        }

                        if(isProcess)
                        {
                            isProcess = false;

                            // A non-error response whose Result is false reaches the else branch
                            // and gets the unexpected-error popup.
                            if (response.IsError())
                            {
                                await page.SafeShowErrorDialog(response);
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    NavigationUtils.GoToOverviewPageOrLoginPage();
                                });
                            }
                            else
                            {
                                await ErrorUtils.PopupUnexcpectedError(page, response);
                            }
                        }
                    }
                    else
                    {
                        var tempGuid = response.Guid;
                        var tempToken = response.Token;
                        var custId = response.CustID;
                        var custAccountTemporary = response.CustMD5;

                        // If any one of the four values is blank, the unsuccess page is shown and
                        // nothing is stored on the device.
                        if (ExtentionStaticClass.IsNullOrWhiteSpace(tempGuid) ||
                            ExtentionStaticClass.IsNullOrWhiteSpace(tempToken) ||
                            ExtentionStaticClass.IsNullOrWhiteSpace(custId) ||
                            ExtentionStaticClass.IsNullOrWhiteSpace(custAccountTemporary))
                        {
                            await page.GoToUnsuccessPage("", StringResources.add_new_device_unsuccess);
                        }
                        else
                        {
                            // The identity is stored and CustomerID is set before the transfer,
                            // because the transfer reads CustomerID back as its custId.
                            await SyrorelIdentity.Current.SetUserOnDevice(custId, custAccountTemporary, tempGuid, tempToken);
                            PrinoMex.Current.Connection.CustomerID = custId;
                            var responseTransferData = await PrinoMex.Current.Connection.NewESignatureTransferDataNewUserToExisting(
                                draftId: IFinModel.Instance.DraftId,
                                lastSavePoint: lastSavePointExistingFlow,
                                cifNo: IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CIF_NO,
                                custId: PrinoMex.Current.Connection.CustomerID);

                            if (responseTransferData.IsError())
                            {
                                // An error response with a null IsUnsuccessPage gets the alert.
                                if (responseTransferData.IsUnsuccessPage == true)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushAndRemoveNavigationStack(page, new ESignatureNDIDUnsuccessPage(responseTransferData), 1);
                                    });
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await IFinHelper.ShowErrorDisplayAlert(page, responseTransferData, false);
                                    });
                                }
                            }

                            else
                            {
                            // These saves and the success navigation run only after a successful
                            // transfer.
                            IFinHelper.SaveDraftData((int)lastSavePointExistingFlow);
                            IFinHelper.SaveSQLiteData(IFinModel.Instance.DraftId, (int)lastSavePointExistingFlow, IFinSaveDraftModel.Instance);

                            // Result is set before the navigation runs, because the push is only
                            // queued to the main thread and is not awaited here.
                            result = true;

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new ESigNewCusOpenAccountSuccessPage(otpPasword), 0);
                            });
                            }
                        }
                    }
                }
                else
                {
                    // The alert is queued and not awaited, so ClearOTP runs and the method returns
                    // false before the alert appears.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await page.DisplayAlert("", RegisterResources.Error_Confirm_PIN, RegisterResources.OK);
                    });
                    page.ClearOTP();
                }
            }

            // This line is reached on every branch, including the error branches, because none of
            // them returns early.
            page.UpdateWaitingSign(false);

            return result;
        }
    }

    /// <summary>
    /// Handles the first PIN entry. It does no server work and only hands the PIN on to a confirm
    /// page.
    /// </summary>
    public class ESigNewCusRegisterPinCallback : ConfirmOTPCallbackNew
    {
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.Navigation.RemovePage(page);
        }

        /// <summary>
        /// Runs synchronously and returns true even when the PIN is empty, in which case no confirm
        /// page is pushed.
        /// </summary>
        public override Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            page.UpdateWaitingSign(true);

            var result = true;

            if (!string.IsNullOrEmpty(otpPasword))
            {
                // The page-view tag is sent before navigation, for each non-empty first entry.
                IFinHelper.TagPostPageView("SYRORELSetupPIN2nd");
                var text = RegisterResources.Back_Confirm_PIN;

                var token = otpPasword;
                // The first PIN is passed as the token of the new page, together with a new
                // confirm callback, so each entry gets its own callback instance.
                ConfirmOTPNewPage pageConfirm = new ConfirmOTPNewPage(text,
                                                                                           IFinResources.esig_confirmpin,
                                                                                           "",
                                                        new ESigNewCusRegisterConfirmPinCallback(),
                                                        BrasaRex.Views.Custom.SyrorelOTPBox.OTPFlow.Confirm_PIN, token);

                // The push and ClearOTP are queued to the main thread, so the waiting sign is
                // switched off before the confirm page appears.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await page.Navigation.PushAsync(pageConfirm);
                    page.ClearOTP();
                });
            }

            page.UpdateWaitingSign(false);

            return Task.FromResult(result);
        }
    }
}
