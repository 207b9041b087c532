/*
 * Handles the Next button on the first credit card registration detail page, and resets the email
 * underline colour. The Next handler checks the fields on the page in a fixed order and stops at
 * the first one that fails. It then checks the phone number through an awaited helper and records
 * save point 4 on the server through DigitalLending_SaveDraftImage. If that succeeds, it stores
 * the draft locally and opens DigitalLendingOfCreditCardRegisterDetailPage2. Every alert chooses
 * between the _thaionly and default resource strings by the page's thaiOnly flag, and
 * RegisterDetailModel.Current is the state shared with the other steps.
 */
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using BrasaRex.Resources;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using Rg.Plugins.Popup.Extensions;
using BrasaRex.Constants;
using BrasaRex.Utils;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
    public partial class DigitalLendingOfCreditCardRegisterDetailPage1_New : ContentPage
    {
        /// <summary>
        /// Runs in order: the local field checks, the awaited phone check, SetRegisterModel, the
        /// save-point request, then a local draft save and navigation. Each failed check ends the
        /// handler with a return, so only one field is reported per tap. A field that passed
        /// earlier keeps its neutral colour.
        /// </summary>
        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            // Any exception is passed to Helper.DebugError, then the waiting sign is removed and
            // the user is shown a message.
            try
            {
                #region Validate

                // ชื่อ
                if (!ExtentionStaticClass.IsNullOrEmpty(EntryFname.Text))
                {
                    // A filled first name turns its underline back to gray, which clears any red
                    // set by an earlier failed tap.
                    EntryFname.ModeLineColor = ColorLineEntry.Gray;
                }
                else
                {

                    // The red underline marks the empty field before the alert appears. The return
                    // below stops the checks on later fields.
                    EntryFname.ModeLineColor = ColorLineEntry.Red;

                    // ส่วนของ thaionly
                    if (thaiOnly)
                    {
                        // The message is built from three resource pieces joined by single spaces:
                        // a prefix, the field label and an ending. The second argument is the
                        // title of the only button.
                        await DisplayAlert(
                            "",
                            DigitalLendingCreditCardResources.validate_message_textbox_thaionly
                            + " "
                            + DigitalLendingCreditCardResources.registerdetail_page5_name_en_thaionly
                            + " "
                            + DigitalLendingCreditCardResources.validate_message_textbox_end_thaionly,
                            DigitalLendingCreditCardResources.accept_thaionly
                        );
                        return;
                    }
                    // ส่วนของ default
                    else
                    {
                        await DisplayAlert(
                            "",
                            DigitalLendingCreditCardResources.validate_message_textbox
                            + " "
                            + DigitalLendingCreditCardResources.registerdetail_page5_name_en
                            + " "
                            + DigitalLendingCreditCardResources.validate_message_textbox_end,
                            DigitalLendingCreditCardResources.accept
                        );
                        return;
                    }
                }

                // นามสกุล
                if (!ExtentionStaticClass.IsNullOrEmpty(EntryLname.Text))
                {
                    // The surname follows the same pattern as the first name, using the surname
                    // label in the message.
                    EntryLname.ModeLineColor = ColorLineEntry.Gray;
                }
                else
                {
                    EntryLname.ModeLineColor = ColorLineEntry.Red;

                    // ส่วนของ thaionly
                    if (thaiOnly)
                    {
                        await DisplayAlert(
                            "",
                            DigitalLendingCreditCardResources.validate_message_textbox_thaionly
                            + " "
                            + DigitalLendingCreditCardResources.registerdetail_page5_surname_en_thaionly
                            + " "
                            + DigitalLendingCreditCardResources.validate_message_textbox_end_thaionly,
                            DigitalLendingCreditCardResources.accept_thaionly
                        );
                        return;
                    }
                    // ส่วนของ default
                    else
                    {
                        await DisplayAlert(
                            "",
                            DigitalLendingCreditCardResources.validate_message_textbox
                            + " "
                            + DigitalLendingCreditCardResources.registerdetail_page5_surname_en
                            + " "
                            + DigitalLendingCreditCardResources.validate_message_textbox_end,
                            DigitalLendingCreditCardResources.accept
                        );
                        return;
                    }
                }

                // เพศ
                if (string.IsNullOrEmpty(RegisterDetailModel.Current.CreditCardPage1.Gender))// check if user don't select
                {
                    // Gender is read from RegisterDetailModel.Current.CreditCardPage1 rather than
                    // from a control, so the radio selection must already be written to the model.
                    // Both radio underlines turn red because neither option is chosen.
                    RadioMaleButtonLineColor.Color = Color.Red;
                    RadioFemaleButtonLineColor.Color = Color.Red;

                    // ส่วนของ thaionly
                    if (thaiOnly)
                    {
                        await DisplayAlert(
                            "",
                            DigitalLendingCreditCardResources.validate_message_picker_thaionly
                            + " "
                            + DigitalLendingCreditCardResources.confirmprofile_gender_thaionly,
                            DigitalLendingCreditCardResources.accept_thaionly
                        );
                        return;
                    }
                    // ส่วนของ default
                    else
                    {
                        await DisplayAlert(
                            "",
                            DigitalLendingCreditCardResources.validate_message_picker
                            + " "
                            + DigitalLendingCreditCardResources.confirmprofile_gender,
                            DigitalLendingCreditCardResources.accept
                        );
                        return;
                    }
                }
                // สถานะ
                else if (RegisterDetailModel.Current.CreditCardPage1.StatusMarried == false && RegisterDetailModel.Current.CreditCardPage1.StatusSingle == false)
                {

                    // This branch is reached only when gender is set, because the gender branch
                    // always returns. It passes when at least one of StatusMarried or StatusSingle
                    // is true; both false means no choice was made.
                    RadioButtonLineColor0.Color = Color.Red;
                    RadioButtonLineColor1.Color = Color.Red;

                    // ส่วนของ thaionly
                    if (thaiOnly)
                    {
                        await DisplayAlert(
                            "",
                            DigitalLendingCreditCardResources.validate_message_picker_thaionly
                            + " "
                            + DigitalLendingCreditCardResources.registerdetail_page1_status_couple_thaionly,
                            DigitalLendingCreditCardResources.accept_thaionly
                        );
                        return;
                    }
                    // ส่วนของ default
                    else
                    {
                        await DisplayAlert(
                            "",
                            DigitalLendingCreditCardResources.validate_message_picker
                            + " "
                            + DigitalLendingCreditCardResources.registerdetail_page1_status_couple,
                            DigitalLendingCreditCardResources.accept
                        );
                        return;
                    }
                }

                // There are two email checks. An empty field gets a message without the ending
                // piece, and a filled field that fails Helper.ValidateEmailZENVARO gets a message
                // with the ending piece. Both paint EmailLineColor red, and SetToDefault turns it
                // back.
                if (!Helper.ValidateNotNull(EntryEmail))
                {
                    EmailLineColor.Color = Color.Red;

                    // ส่วนของ thaionly
                    if (thaiOnly)
                    {
                        await DisplayAlert(
                            "",
                            DigitalLendingCreditCardResources.validate_message_textbox_thaionly
                            + " "
                            + DigitalLendingCreditCardResources.registerdetail_page1_email_thaionly,
                            DigitalLendingCreditCardResources.accept_thaionly
                        );
                        return;
                    }
                    // ส่วนของ default
                    else
                    {
                        await DisplayAlert(
                            "",
                            DigitalLendingCreditCardResources.validate_message_textbox
                            + " "
                            + DigitalLendingCreditCardResources.registerdetail_page1_email,
                            DigitalLendingCreditCardResources.accept
                        );
                        return;
                    }
                }

                // This check runs only once the email is known to be filled, so the two alerts
                // never both appear for one tap.
                if (!Helper.ValidateEmailZENVARO(EntryEmail))
                {
                    EmailLineColor.Color = Color.Red;

                    // ส่วนของ thaionly
                    if (thaiOnly)
                    {
                        await DisplayAlert(
                            "",
                            DigitalLendingCreditCardResources.validate_message_textbox_thaionly
                            + " "
                            + DigitalLendingCreditCardResources.registerdetail_page1_email_thaionly
                            + " "
                            + DigitalLendingCreditCardResources.validate_message_textbox_end_thaionly,
                            DigitalLendingCreditCardResources.accept_thaionly
                        );
                        return;
                    }
                    // ส่วนของ default
                    else
                    {
                        await DisplayAlert(
                            "",
                            DigitalLendingCreditCardResources.validate_message_textbox
                            + " "
                            + DigitalLendingCreditCardResources.registerdetail_page1_email
                            + " "
                            + DigitalLendingCreditCardResources.validate_message_textbox_end,
                            DigitalLendingCreditCardResources.accept
                        );
                        return;
                    }
                }

                #endregion Validate


                // The waiting sign appears only after all local checks pass, so the earlier alerts
                // show without it. From here on, each exit path is expected to remove it before
                // showing a dialog.
                FullWaitingSign.ShowWaitingSign(this);
                #region เช็คเบอร์โทร

                // The phone number is checked by an awaited helper that returns a ResultEntity.
                // IsError and Result are read separately on it.
                ResultEntity chkMobile = await Helper.CheckmobilenumberThai(EntryPhoneNumber);

                // ตรวจสอบ Error Code ให้เช็ค ErrorCodeBase ว่ามี "X" เข้ามาหรือไม่ ถ้ามีแปลว่า SESSION หมดอายุ ให้ Logout
                if (chkMobile.IsError() && chkMobile.ErrorCode.StartsWith("X"))
                {
                    // Only errors whose code starts with "X" take this path. An error with any
                    // other code falls through to the else branch and is judged by
                    // chkMobile.Result.
                    FullWaitingSign.RemoveWaitingSign(this);
                    await ErrorUtils.ShowErrorDialog(this, chkMobile);
                    return;
                }
                else 
                {
                    // A false Result rejects the number. The waiting sign is removed first so the
                    // alert is not covered.
                    if (!chkMobile.Result)
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        if (thaiOnly)
                        {
                            await DisplayAlert(
                                "",
                                DigitalLendingCreditCardResources.validate_message_textbox_thaionly
                                + " "
                                + DigitalLendingCreditCardResources.registerdetail_page1_mobile_phone_number_thaionly
                                + " "
                                + DigitalLendingCreditCardResources.validate_message_textbox_end_thaionly,
                                DigitalLendingCreditCardResources.accept_thaionly
                            );
                        }
                        else
                        {
                            await DisplayAlert(
                                "",
                                DigitalLendingCreditCardResources.validate_message_textbox
                                + " "
                                + DigitalLendingCreditCardResources.registerdetail_page1_mobile_phone_number
                                + " "
                                + DigitalLendingCreditCardResources.validate_message_textbox_end,
                                DigitalLendingCreditCardResources.accept
                            );
                        }
                        return;
                    }
                }

                #endregion //เช็คเบอร์โทร

                // SetRegisterModel is reached only after every check has passed, including the
                // phone check.
                SetRegisterModel();

                // อัพเดท ขั้นตอนการลงทะเบียน
                RegisterDetailModel.Current.LatestSavePoint = 4;

                // SaveDraftImage - อัพเดท ขั้นตอนการลงทะเบียน ที่ Server
                ResultEntity result = await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage(
                    (int)RegisterDetailModel.Current.ApplyType,
                    RegisterDetailModel.Current.Product.ProductId,
                    RegisterDetailModel.Current.LatestSavePoint,
                    RegisterDetailModel.Current.DraftId, null, 1, null);

                // ตรวจสอบ error
                if (result.IsError())
                {
                    // ในกรณีที่ระบบตรวจพบว่าการ Request SaveDraftImage มีความผิดพลาด
                    if (result.ErrorCode == "M0361")
                    {
                        // ให้ update ขั้นตอนการลงทะเบียน กลับไปที่ 3
                        RegisterDetailModel.Current.LatestSavePoint = 3;

                        // Save New Register Draft
                        RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);

                        // For error code M0361, the save point has already been set back from 4 to
                        // 3 and the draft saved locally. This alert then leads to the document
                        // request page instead of an error dialog.
                        await DisplayAlert(null,
                            thaiOnly ? DigitalLendingCreditCardResources.register_document_not_completed_thaionly : DigitalLendingCreditCardResources.register_document_not_completed,
                            thaiOnly ? DigitalLendingCreditCardResources.accept_thaionly : DigitalLendingCreditCardResources.accept);
                        // Navigation goes through NavigationUtils.PushAndRemoveNavigationStack
                        // with the count argument 2. The return keeps the handler from reaching
                        // page 2.
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new DigitalLendingOfCreditCardRequestDocumentPage(), 2);
                        return;
                    }
                    else
                    {
                        // Any other server error removes the waiting sign and shows the ErrorUtils
                        // dialog. LatestSavePoint stays at 4 in the model, and no local draft is
                        // saved.
                        FullWaitingSign.RemoveWaitingSign(this);
                        await ErrorUtils.ShowErrorDialog(this, result);
                        return;
                    }
                }
                else
                {
                    // ResultValue is trimmed and split on '|'. For example, "123 | A" gives
                    // draftId "123" and status "A". A value without '|' gives one piece, so
                    // draftId is the whole trimmed string and status stays "".
                    var value = Helper.Trim(result.ResultValue).Split('|');
                    // The length check guards the index, so an empty piece list leaves draftId as
                    // "".
                    string draftId = value != null && value.Length > 0 ? Helper.Trim(value[0]) : "";
                    string status = "";
                    // status is filled only when a second piece exists after the '|'.
                    if (value != null && value.Length > 1)
                    {
                        status = Helper.Trim(value[1]);
                    }

                    // อัพเดท DraftId
                    if (Helper.IsNoValue(RegisterDetailModel.Current.DraftId))
                    {
                        // The returned draftId is used only when the model has no DraftId yet, so
                        // an existing draft keeps its id.
                        RegisterDetailModel.Current.DraftId = draftId;
                    }

                    // Save New Register Draft
                    RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);
                    // The local draft is saved before page 2 is pushed, so the stored draft
                    // already records save point 4 and the DraftId.
                    await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfCreditCardRegisterDetailPage2());
                }

                // The sign is removed after the push has been awaited. This line is reached only
                // on the success path, because every other branch returns earlier.
                FullWaitingSign.RemoveWaitingSign(this);

            }
            catch (Exception ex)
            {
                // The page itself is passed as the context for the debug log.
                Helper.DebugError(this, ex);
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Handler with an event signature that resets only the email underline. The gender, status
        /// and name colours are left unchanged.
        /// </summary>
        public void SetToDefault(object sender, EventArgs e)
        {
            // The colour change is posted to the main thread, so this handler can be raised from
            // any thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                // The reset colour is looked up by the key "PinkishGrayColor" in
                // Application.Current.Resources and cast to Color, so that key must exist and hold
                // a Color.
                EmailLineColor.Color = (Color)Application.Current.Resources["PinkishGrayColor"];
            });
        }

    }
}
