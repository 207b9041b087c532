/*
 * Handles input events and the server validation of the ID card for the new-customer e-signature
 * page. Leaving either date picker re-runs the button-enable check and logs the picked date.
 * ValidateIDCard reads the applicant's details from the shared draft singletons, sends them with
 * the laser code to the server, and returns true only when the server accepts the card. On success
 * it writes the FATCA, CIF, nationality and open-account values back into the same draft. On
 * rejection it returns false at once and leaves the error screen or dialog to run later on the
 * main thread.
 */
using BrasaRex.DTO;
using Newtonsoft.Json;
using BrasaRex.Models;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels;
using BrasaRex.ViewModels.AVKycBranch;
using BrasaRex.ViewModels.TMB;
using BrasaRex.Views.AVKyc;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.Custom;
using Rg.Plugins.Popup.Pages;
using System.Threading.Tasks;
using BrasaRex.Views.DigitalLending.ESignature.ViewComponents;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.DialogMessage;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
    public partial class IDCardScanAndInfoPage 
    {
        private void DateControlReceiveDate_DateUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Re-runs the enable check each time the picker loses focus, so the button state
                // follows the newly chosen date.
                CheckEnableButton();
                // Logs the expiry picker's date with a month-day and millisecond timestamp for
                // tracing.
                WriteLog($"{DateTime.Now.ToString("MM-dd HH:mm:ss.fff ")}dateDropdownControlExpire?.DateUnfocused : " + dateDropdownControlExpire?.ReturnDate);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void DateControlReceive_DateUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                CheckEnableButton();
                // Logs the date-of-birth picker's value in the same timestamped form.
                WriteLog($"{DateTime.Now.ToString("MM-dd HH:mm:ss.fff ")}dateDropdownControlDOB?.DateUnfocused : " + dateDropdownControlDOB?.ReturnDate);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }



        async void BtnCheckCASA_Clicked()
        {
            try
            {
                // Shows the same dialog page that ValidateIDCard opens when the server returns the
                // JUDHAIONLINE result.
                await NavigationUtils.PushPageWithoutTabBar(this, new DialogMessage.CheckCASAPage());

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }


        /// <summary>
        /// Returns true only when the draft was updated and the flow may go on; every error path
        /// returns false, including thrown exceptions.
        /// </summary>
        private async Task<bool> ValidateIDCard()
        {
            try
            {
                var IDNo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No;
                var Th_First_Name = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name;
                var Th_Last_Name = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name;
                var dob = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date;
                var DraftId = IFinModel.Instance.DraftId;
                var mobileNumber = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone;
                // The laser code is lower-cased and its hyphens are removed before sending, so
                // "AB1-234" is sent as "ab1234".
                var LaserID = LaserEntry.Text.ToLower().Replace("-", "");

                var result = await PrinoMex.Current.Connection.NewCustomerValidateIDCard(IDNo, Th_First_Name, Th_Last_Name, dob, LaserID, DraftId, mobileNumber);

                PrinoMex.Current.PostPageView("iFinESigValidateIDCardResult", "ValidateIDCard");

                if (result.IsError())
                {
                    // Copies the error fields so the queued UI callbacks use this snapshot and not
                    // the result object.
                    var resultError = new BaseEntity { ErrorCode = result.ErrorCode, ErrorMessage = result.ErrorMessage, IsUnsuccessPage = result.IsUnsuccessPage };
                    // The server's IsUnsuccessPage flag chooses between a full failure page that
                    // replaces the navigation stack and an alert over this page.
                    if (result.IsUnsuccessPage)
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            try
                            {
                                PostEventFail(resultError.ErrorCode.ToUpper(), dob);
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(resultError));
                            }
                            catch (Exception ex)
                            {
                                Helper.DebugError(this, ex);
                            }
                        });
                    else
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            try
                            {
                                // When the server sends no message, a fixed fallback text and a
                                // generic fail tag are used instead of the code-specific fail
                                // event.
                                if (string.IsNullOrEmpty(resultError.ErrorMessage))
                                {
                                    IFinHelper.TagPostEvent("FailDOPA", "FAIL");
                                    resultError.ErrorMessage = "กรุณาตรวจสอบข้อมูลของบัตรประชาชนใหม่อีกครั้ง เพื่อความปลอดภัย หากกรอกข้อมูลไม่ถูกต้องครบ 3 ครั้ง ระบบจะงดให้บริการท่านเป็นเวลา 1 ชม.";
                                }
                                else
                                {
                                    PostEventFail(resultError.ErrorCode.ToUpper(), dob);
                                }

                                await IFinHelper.ShowErrorDisplayAlert(this, resultError);
                            }
                            catch (Exception ex)
                            {
                                Helper.DebugError(this, ex);
                            }
                        });
                    return false;
                }

                if (result.Result)
                {
                    // A successful result whose value begins with JUDHAIONLINE, ignoring case,
                    // halts the flow and opens the CASA check dialog; no draft fields are changed.
                    if ("JUDHAIONLINE".Equals(result.ResultValue, StringComparison.OrdinalIgnoreCase) || IFinHelper.ObjToStr(result.ResultValue).StartsWith("JUDHAIONLINE", StringComparison.OrdinalIgnoreCase))
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            try
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new DialogMessage.CheckCASAPage());
                            }
                            catch (Exception ex)
                            {
                                Helper.DebugError(this, ex);
                            }
                        });

                        return false;
                    }
                }

                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.DoFatcaFlag = result.DoFatcaFlag;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.FATCA_Status = result.FATCA_Status;
                // A missing CIF number is stored as an empty string, not null.
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CIF_NO = result.CIF_NO ?? string.Empty;

                // Only the new-customer flow gets "TH" when the server omits nationality; other
                // flows store the server value, even if it is empty.
                if (string.IsNullOrEmpty(result.Nationality) && IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer)
                {
                    //default ให้ เอา ไปทำ flow แอป
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Nationality = "TH";
                }
                else
                {
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Nationality = result.Nationality;
                }

                if (IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer)
                {
                    // In the new-customer flow the open-account flag is always set, whatever the
                    // server returned.
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.OpenAccountFlag = true;
                }
                else
                {
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.OpenAccountFlag = result.OpenAccountFlag;
                }



                return true;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            return false;
        }
    }
}
