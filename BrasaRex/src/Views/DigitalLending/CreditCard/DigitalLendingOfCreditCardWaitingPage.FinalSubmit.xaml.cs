/*
 * Submits the finished credit card application once six ready flags are all set, then picks a
 * result screen from the reply. The current registration model is saved as a draft, turned into a
 * request entity and sent with its OTP password and reference number. The reply's normalised error
 * code then chooses a branch. Code 4 shows a result page directly, and code 0 starts a second
 * status query whose value picks the page. Any other code leads to an unsuccessful result page or
 * an error dialog. Every screen change is posted to the main thread, and most branches also remove
 * the full-screen waiting sign there.
 */
namespace BrasaRex.Views.DigitalLending.CreditCard
{
    using BrasaRex.DTO;
    using BrasaRex.DTO.DigitalLending;
    using BrasaRex.Resources;
    using BrasaRex.SAL;
    using BrasaRex.Services;
    using BrasaRex.Views.Custom;
    using Newtonsoft.Json;
    using System;
    using System.Linq;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class DigitalLendingOfCreditCardWaitingPage : ContentPage
    {
        /// <summary>
        /// Builds the result screen texts in local variables and hands them to GotoPage or to the
        /// result page constructor, so a new outcome needs its own image, title, four messages and
        /// button text.
        /// </summary>
        private async System.Threading.Tasks.Task GotoSuccessPage()
        {
            // The call goes on only when all six flags are true. Any earlier call returns with no
            // request, no navigation and no change to the waiting sign.
            if (!saved || !saved1 || !saved2 || !saved3 || !saved4 || !saved5)
            {
                return;
            }

            // The draft is stored on the model before the network call, so it is kept there even
            // if the request that follows throws.
            RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);

            var param = PrinoMex.Current.Mode == "sim"
                ? RegisterDetailModel.GetDGLRequestCreditCardTempEntity(RegisterDetailModel.Current)
                : RegisterDetailModel.GetDGLRequestCreditCardTempEntity(RegisterDetailModel.Current);

            // ApplyType is sent as its integer value. The OTP password and reference number come
            // straight from the current model.
            var response = await PrinoMex.Current.Connection.DigitalLending_ApplyZENVARO(
                (int)RegisterDetailModel.Current.ApplyType,
                RegisterDetailModel.Current.OTPPassword,
                RegisterDetailModel.Current.OTPRefNo,
                param);

            var responseApply = response;
            // The code is normalised by Helper.Trim and upper-cased, then matched as an exact
            // string against fixed spellings of up to four digits. For example, "04" hits the
            // first branch, while "00004" matches none of the listed spellings and falls to the
            // last branch.
            var responseCode = Helper.Trim(responseApply.ErrorCode).ToUpper();

            // These start empty or null on purpose. The unsuccessful page branch sets only the
            // title, message and button, so messages 2 to 4 stay empty there.
            Xamarin.Forms.ImageSource image = null;
            string txtTitle = "";
            string txtMessage = "";
            string txtMessage2 = "";
            string txtMessage3 = "";
            string txtMessage4 = "";
            string txtBtnBack = "";
            // The consent flag is read once here and passed to GotoPage in both the code 4 and
            // code 0 branches.
            var ncbSaved = RegisterDetailModel.Current.IsCreditCardAcceptTermOfEConsentFlg;

            // 04
            if (new[] { "4", "04", "004", "0004" }.Contains(responseCode))
            {
                image = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_check_green.png");
                // thaiOnly picks the _thaionly variant of every text, including the back button,
                // so each outcome has two parallel sets of resources.
                if (thaiOnly)
                {
                    txtTitle = DigitalLendingCreditCardResources.final_apply_zenvaro_errorcode04_title_thaionly;
                    txtMessage = DigitalLendingCreditCardResources.final_apply_zenvaro_errorcode04_msg1_thaionly;
                    txtMessage2 = DigitalLendingCreditCardResources.final_apply_zenvaro_errorcode04_msg2_thaionly;
                    txtMessage3 = DigitalLendingCreditCardResources.final_apply_zenvaro_errorcode04_msg3_thaionly;
                    txtMessage4 = DigitalLendingCreditCardResources.final_apply_zenvaro_errorcode04_msg4_thaionly;
                    txtBtnBack = DigitalLendingCreditCardResources.register_result_back_to_main_page_thaionly;
                }
                else
                {
                    txtTitle = DigitalLendingCreditCardResources.final_apply_zenvaro_errorcode04_title;
                    txtMessage = DigitalLendingCreditCardResources.final_apply_zenvaro_errorcode04_msg1;
                    txtMessage2 = DigitalLendingCreditCardResources.final_apply_zenvaro_errorcode04_msg2;
                    txtMessage3 = DigitalLendingCreditCardResources.final_apply_zenvaro_errorcode04_msg3;
                    txtMessage4 = DigitalLendingCreditCardResources.final_apply_zenvaro_errorcode04_msg4;
                    txtBtnBack = DigitalLendingCreditCardResources.register_result_back_to_main_page;
                }
                // GotoPage is awaited before the waiting sign is removed, so the sign stays up
                // until the navigation call returns.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await GotoPage(this, image, txtTitle, txtMessage, txtMessage2, txtMessage3, txtMessage4, txtBtnBack, ncbSaved);
                    FullWaitingSign.RemoveWaitingSign(this);
                });
            }
            // 00
            else if(new[] { "0", "00", "000", "0000" }.Contains(responseCode))
            {
                // The status query reuses the ResultID from the first reply, so it depends on that
                // reply having carried one.
                var response2 = await PrinoMex.Current.Connection.DigitalLending_CheckStatusApplyZENVARO((int)RegisterDetailModel.Current.ApplyType, responseApply.ResultID);
                // The status value gets the same normalisation as the error code. "NEW" and
                // "REJECTED" are matched against the upper-cased value.
                var response2Value = Helper.Trim(response2.ResultValue).ToUpper();
                //NEW/REJECTED
                if (new[] { "NEW" }.Contains(response2Value))
                {
                    // A NEW status shows the green check with the preapproved texts.
                    image = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_check_green.png");
                    if (thaiOnly)
                    {
                        txtTitle = DigitalLendingCreditCardResources.final_apply_zenvaro_preapproved_title_thaionly;
                        txtMessage = DigitalLendingCreditCardResources.final_apply_zenvaro_preapproved_msg1_thaionly;
                        txtMessage2 = DigitalLendingCreditCardResources.final_apply_zenvaro_preapproved_msg2_thaionly;
                        txtMessage3 = DigitalLendingCreditCardResources.final_apply_zenvaro_preapproved_msg3_thaionly;
                        txtMessage4 = DigitalLendingCreditCardResources.final_apply_zenvaro_preapproved_msg4_thaionly;
                        txtBtnBack = DigitalLendingCreditCardResources.register_result_back_to_main_page_thaionly;
                    }
                    else
                    {
                        txtTitle = DigitalLendingCreditCardResources.final_apply_zenvaro_preapproved_title;
                        txtMessage = DigitalLendingCreditCardResources.final_apply_zenvaro_preapproved_msg1;
                        txtMessage2 = DigitalLendingCreditCardResources.final_apply_zenvaro_preapproved_msg2;
                        txtMessage3 = DigitalLendingCreditCardResources.final_apply_zenvaro_preapproved_msg3;
                        txtMessage4 = DigitalLendingCreditCardResources.final_apply_zenvaro_preapproved_msg4;
                        txtBtnBack = DigitalLendingCreditCardResources.register_result_back_to_main_page;
                    }
                }
                else if ("REJECTED".Equals(response2Value, StringComparison.OrdinalIgnoreCase))
                {
                    // A REJECTED status shows the unsuccessful image with the rejected texts. The
                    // case-insensitive compare has no extra effect because the value is already
                    // upper-cased.
                    image = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_unsusscess.png");
                    if (thaiOnly)
                    {
                        txtTitle = DigitalLendingCreditCardResources.final_apply_zenvaro_rejected_title_thaionly;
                        txtMessage = DigitalLendingCreditCardResources.final_apply_zenvaro_rejected_msg1_thaionly;
                        txtMessage2 = DigitalLendingCreditCardResources.final_apply_zenvaro_rejected_msg2_thaionly;
                        txtMessage3 = DigitalLendingCreditCardResources.final_apply_zenvaro_rejected_msg3_thaionly;
                        txtMessage4 = DigitalLendingCreditCardResources.final_apply_zenvaro_rejected_msg4_thaionly;
                        txtBtnBack = DigitalLendingCreditCardResources.register_result_back_to_main_page_thaionly;
                    }
                    else
                    {
                        txtTitle = DigitalLendingCreditCardResources.final_apply_zenvaro_rejected_title;
                        txtMessage = DigitalLendingCreditCardResources.final_apply_zenvaro_rejected_msg1;
                        txtMessage2 = DigitalLendingCreditCardResources.final_apply_zenvaro_rejected_msg2;
                        txtMessage3 = DigitalLendingCreditCardResources.final_apply_zenvaro_rejected_msg3;
                        txtMessage4 = DigitalLendingCreditCardResources.final_apply_zenvaro_rejected_msg4;
                        txtBtnBack = DigitalLendingCreditCardResources.register_result_back_to_main_page;
                    }
                }
                else
                {
                    // Any other status, including an empty one, reuses the image and texts of the
                    // code 4 branch. So an unknown status looks the same to the user as code 4.
                    image = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_check_green.png");
                    if (thaiOnly)
                    {
                        txtTitle = DigitalLendingCreditCardResources.final_apply_zenvaro_errorcode04_title_thaionly;
                        txtMessage = DigitalLendingCreditCardResources.final_apply_zenvaro_errorcode04_msg1_thaionly;
                        txtMessage2 = DigitalLendingCreditCardResources.final_apply_zenvaro_errorcode04_msg2_thaionly;
                        txtMessage3 = DigitalLendingCreditCardResources.final_apply_zenvaro_errorcode04_msg3_thaionly;
                        txtMessage4 = DigitalLendingCreditCardResources.final_apply_zenvaro_errorcode04_msg4_thaionly;
                        txtBtnBack = DigitalLendingCreditCardResources.register_result_back_to_main_page_thaionly;
                    }
                    else
                    {
                        txtTitle = DigitalLendingCreditCardResources.final_apply_zenvaro_errorcode04_title;
                        txtMessage = DigitalLendingCreditCardResources.final_apply_zenvaro_errorcode04_msg1;
                        txtMessage2 = DigitalLendingCreditCardResources.final_apply_zenvaro_errorcode04_msg2;
                        txtMessage3 = DigitalLendingCreditCardResources.final_apply_zenvaro_errorcode04_msg3;
                        txtMessage4 = DigitalLendingCreditCardResources.final_apply_zenvaro_errorcode04_msg4;
                        txtBtnBack = DigitalLendingCreditCardResources.register_result_back_to_main_page;
                    }
                }
                // This is the same GotoPage call as in the code 4 branch, with the texts chosen by
                // the status above.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await GotoPage(this, image, txtTitle, txtMessage, txtMessage2, txtMessage3, txtMessage4, txtBtnBack, ncbSaved);
                });
            }
            // อื่นๆ
            else
            {
                // An unsuccessful result page appears only when IsUnsuccessPage has a value and it
                // is true. A null or false value skips this block and reaches the error dialog
                // below.
                if (responseApply.IsUnsuccessPage.HasValue)
                {
                    if (responseApply.IsUnsuccessPage.Value)
                    {
                        image = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_unsusscess.png");
                        if (thaiOnly)
                        {
                            txtTitle = DigitalLendingCreditCardResources.final_apply_zenvaro_error_title_thaionly;
                            // The code 01 message is only the starting text. The checks below
                            // replace it for codes 2, 3 and 5, set it again for code 1, and use
                            // the server's text for any other code.
                            txtMessage = DigitalLendingCreditCardResources.final_apply_zenvaro_error_msg_code01_thaionly;
                            txtBtnBack = DigitalLendingCreditCardResources.register_result_back_to_main_page_thaionly;
                        }
                        else
                        {
                            txtTitle = DigitalLendingCreditCardResources.final_apply_zenvaro_error_title;
                            txtMessage = DigitalLendingCreditCardResources.final_apply_zenvaro_error_msg_code01;
                            txtBtnBack = DigitalLendingCreditCardResources.register_result_back_to_main_page;
                        }
                        // Each known code is matched in all its zero-padded spellings. For
                        // example, "002" selects the code 02 message and "0005" selects the code
                        // 05 message.
                        if (new[] { "1", "01", "001", "0001" }.Contains(responseCode))
                        {
                            txtMessage = thaiOnly
                                ? DigitalLendingCreditCardResources.final_apply_zenvaro_error_msg_code01_thaionly
                                : DigitalLendingCreditCardResources.final_apply_zenvaro_error_msg_code01;
                        }
                        else if (new[] { "2", "02", "002", "0002" }.Contains(responseCode))
                        {
                            txtMessage = thaiOnly
                                ? DigitalLendingCreditCardResources.final_apply_zenvaro_error_msg_code02_thaionly
                                : DigitalLendingCreditCardResources.final_apply_zenvaro_error_msg_code02;
                        }
                        else if (new[] { "3", "03", "003", "0003" }.Contains(responseCode))
                        {
                            txtMessage = thaiOnly
                                ? DigitalLendingCreditCardResources.final_apply_zenvaro_error_msg_code03_thaionly
                                : DigitalLendingCreditCardResources.final_apply_zenvaro_error_msg_code03;
                        }
                        else if (new[] { "5", "05", "005", "0005" }.Contains(responseCode))
                        {
                            txtMessage = thaiOnly
                                ? DigitalLendingCreditCardResources.final_apply_zenvaro_error_msg_code05_thaionly
                                : DigitalLendingCreditCardResources.final_apply_zenvaro_error_msg_code05;
                        }
                        else
                        {
                            // For any other code the server's ErrorMessage is shown as it is. For
                            // example, code "07" shows whatever text that reply carried, with no
                            // localised resource.
                            txtMessage = responseApply.ErrorMessage;
                        }
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // This branch pushes DigitalLendingOfRegisterResultPage through
                            // PushAndRemoveNavigationStack, with the argument 1 and false as the
                            // last constructor argument. It does not use GotoPage and does not
                            // pass the consent flag.
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new DigitalLendingOfRegisterResultPage(image, txtTitle, txtMessage, txtMessage2, txtMessage3, txtMessage4, txtBtnBack, false), 1);
                            FullWaitingSign.RemoveWaitingSign(this);
                        });
                        // Returning here stops the error dialog below from also being posted after
                        // the result page.
                        return;
                    }
                }
                // This is reached for codes other than 0 and 4 when IsUnsuccessPage is null or
                // false. The waiting sign is removed before the dialog is awaited, so it is gone
                // while the dialog is open.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    // The whole reply object goes to ShowErrorDialog, so the dialog's text comes
                    // from what that helper reads from the reply.
                    await ErrorUtils.ShowErrorDialog(this, responseApply);
                });
            }
        }
    }

}
