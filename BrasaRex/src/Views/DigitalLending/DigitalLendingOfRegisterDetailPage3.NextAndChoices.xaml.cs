/*
 * Drives the third registration-detail page: the Next button, the yes/no choice toggles, and the
 * text handlers that show or hide extra sections. NextButton_Clicked validates the form in a fixed
 * order and stops at the first failure. It then copies the inputs into RegisterDetailModel.Current
 * and, on a background task, checks phone formats with the server. That task captures the page as
 * an image, uploads it as a draft and navigates on the main thread. The oversalary and
 * overworktime sections, toggled by the text handlers, decide which checks and which next page
 * apply. ValueCheck must fill Minimumsalary before Next, or the salary check compares against
 * zero.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.DigitalLending
{
	public partial class DigitalLendingOfRegisterDetailPage3 : ContentPage
	{
        /// <summary>
        /// Runs on the UI thread. Checks run top to bottom, and the first failing one shows an
        /// alert and returns, so the user fixes one field at a time. Nothing is written to the
        /// model until every check passes.
        /// </summary>
        private async  void NextButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!Helper.ValidateNotNull(picker_current_work_job_type))
                {
                    await DisplayAlert("", DigitalLendingResources.validate_message_picker + DigitalLendingResources.register_detail_current_work_business_type_title, DigitalLendingResources.accept);
                    return;
                }
                if (!Helper.ValidateNotNull(picker_current_work_business_type))
                {
                    await DisplayAlert("", DigitalLendingResources.validate_message_picker + DigitalLendingResources.register_detail_current_work_position_type_title, DigitalLendingResources.accept);
                    return;
                }
                // The business text entry is required only while it is shown; while it is hidden,
                // empty text passes.
                if (entry_please_fill_business.IsVisible == true && !Helper.ValidateNotNull(entry_please_fill_business))
                {
                    await DisplayAlert("", DigitalLendingResources.validate_message_textbox + DigitalLendingResources.register_detail_please_fill_business, DigitalLendingResources.accept);
                    return;
                }
                if (!Helper.ValidateNotNull(entry_current_work_place_name))
                {
                    await DisplayAlert("", DigitalLendingResources.validate_message_textbox + DigitalLendingResources.register_detail_current_work_place_name_title, DigitalLendingResources.accept);
                    return;
                }
                // A name that is not empty must also pass ValidateCompanyName. Its alert adds
                // validate_message_textbox_end to the title used for the empty case.
                if (!Helper.ValidateCompanyName(entry_current_work_place_name))
                {
                    await DisplayAlert("", DigitalLendingResources.validate_message_textbox + DigitalLendingResources.register_detail_current_work_place_name_title + DigitalLendingResources.validate_message_textbox_end, DigitalLendingResources.accept);
                    return;
                }
                // The department gets only the ValidateCompanyDepartment rule here, with no
                // separate non-empty check before it.
                if (!Helper.ValidateCompanyDepartment(entry_current_work_department))
                {
                    await DisplayAlert("", DigitalLendingResources.validate_message_textbox + DigitalLendingResources.register_detail_current_work_department_title + DigitalLendingResources.validate_message_textbox_end, DigitalLendingResources.accept);
                    return;
                }
                if (!Helper.ValidateNotNull(entry_address_number))
                {
                    await DisplayAlert("", DigitalLendingResources.validate_message_textbox + DigitalLendingResources.register_detail_address_number_title, DigitalLendingResources.accept);
                    return;
                }
                // One of group or road is enough, and the alert fires only when both are empty.
                // For example, group "5" with an empty road passes.
                if (!Helper.ValidateNotNull(entry_address_group) && !Helper.ValidateNotNull(entry_address_road))
                {
                    await DisplayAlert("", DigitalLendingResources.validate_message_textbox + DigitalLendingResources.register_detail_validate_address_group_or_road , DigitalLendingResources.accept);
                    return;
                }
                // Province, district, canton and postcode are checked in that order, so an empty
                // province is reported before any of the others.
                if (!Helper.ValidateNotNull(picker_address_province))
                {
                    await DisplayAlert("", DigitalLendingResources.validate_message_picker + DigitalLendingResources.register_detail_address_province_title, DigitalLendingResources.accept);
                    return;
                }
                if (!Helper.ValidateNotNull(picker_address_district))
                {
                    await DisplayAlert("", DigitalLendingResources.validate_message_picker + DigitalLendingResources.register_detail_address_district_title, DigitalLendingResources.accept);
                    return;
                }
                if (!Helper.ValidateNotNull(picker_address_canton))
                {
                    await DisplayAlert("", DigitalLendingResources.validate_message_picker + DigitalLendingResources.register_detail_address_canton_title, DigitalLendingResources.accept);
                    return;
                }
                if (!Helper.ValidateNotNull(picker_address_postcode))
                {
                    await DisplayAlert("", DigitalLendingResources.validate_message_picker + DigitalLendingResources.register_detail_address_postcode_title, DigitalLendingResources.accept);
                    return;
                }
                // Minimumsalary comes from ValueCheck, and until that runs it keeps the int
                // default of 0. With Minimumsalary 15000, a salary of "12000" turns the line red
                // and shows the alert.
                if (Helper.ObjToLong(entry_current_work_address_salary.Text) < Minimumsalary)
                {
                    entry_current_work_address_salary.ModeLineColor = ColorLineEntry.Red;
                    await DisplayAlert("", DigitalLendingResources.register_detail_current_work_address_salary_alert, DigitalLendingResources.accept);
                    return;
                }
                // The months part must be 0–11. For example, "12" is rejected and its line turns
                // red, even when the years field is filled.
                if (Helper.ObjToInt(entry_current_work_duration_month_work_time.Text) > 11)
                {
                    entry_current_work_duration_month_work_time.ModeLineColor = ColorLineEntry.Red;
                    await DisplayAlert("", DigitalLendingResources.validate_message_textbox + DigitalLendingResources.month + DigitalLendingResources.register_detail_current_work_duration_work_time_title + DigitalLendingResources.displayalert_overmonth_end, DigitalLendingResources.accept);
                    return;
                }
                // At least one of years or months must be filled. When both are empty, both lines
                // turn red and the duration title is shown as the alert.
                if (!Helper.ValidateNotNullWithoutRedLine(entry_current_work_duration_work_time) && !Helper.ValidateNotNullWithoutRedLine(entry_current_work_duration_month_work_time))
                {
                    entry_current_work_duration_work_time.ModeLineColor = ColorLineEntry.Red;
                    entry_current_work_duration_month_work_time.ModeLineColor = ColorLineEntry.Red;
                    await DisplayAlert("", DigitalLendingResources.register_detail_current_work_duration_work_time_title, DigitalLendingResources.accept);
                    return;
                }
                // Checksalary_TextChanged hides oversalary when the salary is 30000 or more. In
                // that case the used-service answer is forced to No, so the later navigation goes
                // to Page4 rather than Page3_1.
                if (!oversalary.IsVisible)
                {
                    RegisterDetailModel.Current.Page3.IsUsedServiceOfYes = false;
                    RegisterDetailModel.Current.Page3.IsUsedServiceOfNo = true;

                    SetUI_SelectUsedServiceOf();
                }
                // The inputs must be in the model before the background task reads
                // RegisterDetailModel.Current for the draft upload and the local draft.
                SetRegisterModel();

                PrinoMex.Current.PostEvent("ApplyIFin", "ClickiFinInputWorkAddressDone", "Y");

                // Every exit path of the background task removes this waiting sign: each early
                // return, the point after the upload, and the catch.
                FullWaitingSign.ShowWaitingSign(this);
                // This task is not awaited, so the handler returns at once. Its dialogs and
                // navigation go through Device.BeginInvokeOnMainThread.
                Task.Run(async () =>
                {
                    try
                    {

                    // ตรวจสอบรูปแบบเบอร์โทร
                    if (!string.IsNullOrEmpty(entry_address_phone_number.Text))
                    {
                        // The current-address phone is checked only when it is not empty. Error
                        // codes starting with "X" open the generic error dialog; any other code
                        // marks the entry red and shows the phone-format message. The return ends
                        // the task, so no draft is saved.
                        var phonenumberResultEntity = await PrinoMex.Current.Connection.CheckFormatPhoneNumber(entry_address_phone_number.Text);
                        if (phonenumberResultEntity.IsError())
                        {
                            FullWaitingSign.RemoveWaitingSign(this);
                            if (phonenumberResultEntity.ErrorCode.StartsWith("X"))
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, phonenumberResultEntity);
                                });
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    entry_address_phone_number.ModeLineColor = ColorLineEntry.Red;
                                    await DisplayAlert("", DigitalLendingResources.registerdetail_validatemsg_phonenumber_error, DigitalLendingResources.accept);
                                });
                            }
                            return;
                        }
                    }

                    // ยังไม่ครบ 1 ปี ตรวจสอบเบอร์โทรที่ทำงานก่อนหน้า
                    if (overworktime.IsVisible && !string.IsNullOrEmpty(entry_last_work_phone_number.Text))
                    {
                        // The previous-work phone is checked only while overworktime is shown,
                        // meaning less than a year in the current job. Errors split the same way
                        // as for the address phone.
                        var phonenumberResultEntity = await PrinoMex.Current.Connection.CheckFormatPhoneNumber(entry_last_work_phone_number.Text);
                        if (phonenumberResultEntity.IsError())
                        {
                            FullWaitingSign.RemoveWaitingSign(this);
                            if (phonenumberResultEntity.ErrorCode.StartsWith("X"))
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, phonenumberResultEntity);
                                });
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    entry_last_work_phone_number.ModeLineColor = ColorLineEntry.Red;
                                    await DisplayAlert("", DigitalLendingResources.registerdetail_validatemsg_phonenumber_error, DigitalLendingResources.accept);
                                });
                            }
                            return;
                        }
                    }

                    // The branch list is fetched with arguments 0 and null and stored in the
                    // shared model; nothing in this file reads it.
                    RegisterDetailModel.Current.ResponseDataBranchList = await PrinoMex.Current.Connection.DigitalLending_ListDGLBranch(0, null);
                    // The captured layout bytes are used twice: first saved to the photo album,
                    // then sent as the draft image.
                    var fileBytes = DependencyService.Get<BrasaRex.Services.ICaptureService>().ToImageData(ContentLayout);
                    await DependencyService.Get<BrasaRex.Services.ICaptureService>().SaveToPhotoAlbum(fileBytes, "Dalviro");

                    // Save point 6 is set before the upload because it is passed as an argument.
                    // The M0361 branch below lowers it back to 3.
                    RegisterDetailModel.Current.LatestSavePoint = 6;

                    // The apply type enum is cast to int. DraftId may still be empty here on a
                    // first save, in which case the server's reply supplies one.
                    var responseSaveDraftData = await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.ProductId, RegisterDetailModel.Current.LatestSavePoint, RegisterDetailModel.Current.DraftId, fileBytes, 1, "PLNECDG001D0016");
                    FullWaitingSign.RemoveWaitingSign(this);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (responseSaveDraftData.IsError())
                        {
                            // Only M0361 gets special handling: save point 3, a local draft, an
                            // alert, then a push of DigitalLendingOfRequestDocumentPage with 2
                            // passed to PushAndRemoveNavigationStack. Every other error goes to
                            // the generic dialog and the user stays on this page.
                            if (responseSaveDraftData.ErrorCode == "M0361")
                            {
                                // ปรับกลับไปเป็นขั้นตอนก่อน
                                RegisterDetailModel.Current.LatestSavePoint = 3;

                                // บันทึกไปก่อน กรณีเกิดเหตุขัดข้อง เช่น Force close
                                RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);
                                await DisplayAlert(null, DigitalLendingResources.register_document_not_completed_thaionly, DigitalLendingResources.accept);
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new DigitalLendingOfRequestDocumentPage(), 2);
                            }
                            else
                            {
                                await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, responseSaveDraftData);
                            }

                        }
                        else
                        {
                            // ResultValue is split on '|', and each part is trimmed. For example,
                            // " D12 | x " gives draftId "D12" and draftData "x"; a missing part
                            // becomes "".
                            string[] values = Helper.Trim(responseSaveDraftData.ResultValue).Split('|');
                            string draftId = values != null && values.Length > 0 ? Helper.Trim(values[0]) : "";
                            string draftData = values != null && values.Length > 1 ? Helper.Trim(values[1]) : "";

                            // The server's draft id is adopted only when the model has none, so an
                            // existing draft keeps its id across repeated saves.
                            if (Helper.IsNoValue(RegisterDetailModel.Current.DraftId))
                            {
                                RegisterDetailModel.Current.DraftId = draftId;
                            }
                            // The local draft file is rewritten after each successful upload, so
                            // it includes save point 6 and any new DraftId.
                            RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);

                            // Only IsUsedServiceOfYes decides the next page. This reflects the
                            // user's tap, or the No forced earlier when oversalary was hidden.
                            if (RegisterDetailModel.Current.Page3.IsUsedServiceOfYes)
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfRegisterDetailPage3_1());
                            }
                            else
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfRegisterDetailPage4());
                            }
                        }

                    });
                    }
                    catch (Exception ex)
                    {
                        // The task is not awaited, so the outer catch cannot see exceptions thrown
                        // in here. This catch removes the waiting sign itself and shows the error
                        // on the main thread.
                        Helper.DebugError(this, ex);
                        FullWaitingSign.RemoveWaitingSign(this);
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, ex);
                        });
                    }
                });
            }
            catch (Exception ex)
            {
                // Covers the validation alerts and the synchronous steps before Task.Run hands off
                // to the background.
                Helper.DebugError(this, ex);
                await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, ex);
            }

        }
        private async void LabelIsMailingAddressAtCurrentAddress_Tapped(object sender, EventArgs e)
        {

            // The analytics event is posted before the try, so it is sent even if setting the
            // flags throws. The finally refreshes the images in every case.
            PrinoMex.Current.PostElement("ApplyIFin", "CustomerSendToResidentAddress", "Y");
            try
            {
                RegisterDetailModel.Current.Page3.IsMailingAddressAtCurrentAddress = true;
                RegisterDetailModel.Current.Page3.IsMailingAddressAtOffice = false;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                SetUI_SelectMailingAddressAt();
            }
        }

        private async void LabelIsMailingAddressAtOffice_Tapped(object sender, EventArgs e)
        {
            // Mirror of the current-address tap: sets office true, clears current address, and
            // refreshes the same pair of images.
            PrinoMex.Current.PostElement("ApplyIFin", "CustomerSendToWorkingAddress", "Y");
            try
            {
                RegisterDetailModel.Current.Page3.IsMailingAddressAtCurrentAddress = false;
                RegisterDetailModel.Current.Page3.IsMailingAddressAtOffice = true;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                SetUI_SelectMailingAddressAt();
            }
        }

        /// <summary>
        /// Maps the flags to images: current address true gives imgYes a tick and imgNo an oval.
        /// Any other state, including both flags false, shows office as ticked.
        /// </summary>
        private void SetUI_SelectMailingAddressAt()
        {
            if (RegisterDetailModel.Current.Page3.IsMailingAddressAtCurrentAddress)
            {
                imgYes = ImageSource.FromResource(PathImgtick);
                imgNo = ImageSource.FromResource(PathImgOvel);
            }
            else
            {
                imgYes = ImageSource.FromResource(PathImgOvel);
                imgNo = ImageSource.FromResource(PathImgtick);
            }
        }

        private async void LabelIsUsedServiceOfYes_Tapped(object sender, EventArgs e)
        {

            // Same pattern as the mailing taps: the event is posted first, the paired flags are
            // set opposite to each other, and the finally redraws imgYes1 and imgNo1.
            PrinoMex.Current.PostElement("ApplyIFin", "CustomerApprovePersonalLoanBeforeYes", "Y");
            try
            {
                RegisterDetailModel.Current.Page3.IsUsedServiceOfYes = true;
                RegisterDetailModel.Current.Page3.IsUsedServiceOfNo = false;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                SetUI_SelectUsedServiceOf();
            }
        }

        private async void LabelIsUsedServiceOfNo_Tapped(object sender, EventArgs e)
        {
            PrinoMex.Current.PostElement("ApplyIFin", "CustomerApprovePersonalLoanBeforeNo", "Y");
            try
            {
                RegisterDetailModel.Current.Page3.IsUsedServiceOfYes = false;
                RegisterDetailModel.Current.Page3.IsUsedServiceOfNo = true;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                SetUI_SelectUsedServiceOf();
            }
        }

        /// <summary>
        /// Reads only IsUsedServiceOfYes, so when it is false, No is shown ticked whatever
        /// IsUsedServiceOfNo holds.
        /// </summary>
        private void SetUI_SelectUsedServiceOf()
        {
            if (RegisterDetailModel.Current.Page3.IsUsedServiceOfYes)
            {
                imgYes1 = ImageSource.FromResource(PathImgtick);
                imgNo1 = ImageSource.FromResource(PathImgOvel);
            }
            else
            {
                imgYes1 = ImageSource.FromResource(PathImgOvel);
                imgNo1 = ImageSource.FromResource(PathImgtick);
            }
        }
        // Maxsalary & stepsalary from api DGLConfigData
        int Minimumsalary { set; get; }
        /// <summary>
        /// ตัวแปรชุดนี้จะ Auto Map ให้อิงจาก SystemConfigList ใน RegisterDetailModel.Current
        /// แก้ไขได้เฉพาะใน SystemConfigEntity
        /// </summary>
        public void ValueCheck()
        {
            // Loops over every config entry and matches names case-insensitively. If a name
            // repeats, the last match wins; if a name is absent, its value is left unchanged.
            // Minimumsalary goes through ObjToInt, and the two Page4 limits go through
            // StrToDecimal.
            string salarydata = "LOAN_MIN_INCOME";
            string salarydataMax = "LOAN_MAX_REQUEST_AMT";
            string salarydataThreshold = "LOAN_INCOME_STEP_AMT";
            foreach (SystemConfigEntity config in RegisterDetailModel.Current.MySystemConfigList.Configs)
            {
                if (salarydata.Equals(config.ConfigName, StringComparison.InvariantCultureIgnoreCase))
                {
                    Minimumsalary = Helper.ObjToInt(config.ConfigValue);
                }
                if (salarydataMax.Equals(config.ConfigName, StringComparison.InvariantCultureIgnoreCase))
                {
                    RegisterDetailModel.Current.Page4.MaxSalary = Helper.StrToDecimal(config.ConfigValue);
                }
                if (salarydataThreshold.Equals(config.ConfigName, StringComparison.InvariantCultureIgnoreCase))
                {
                    RegisterDetailModel.Current.Page4.ThresholdSalary = Helper.StrToDecimal(config.ConfigValue);
                }
            }


        }
        /// <summary>
        /// Resets the road entry to LineGray and BlackColor, and the road handler below does the
        /// same for the group entry. Because either field satisfies the group-or-road check, a red
        /// mark on its partner is undone.
        /// </summary>
        public void OnTextChangeCancelValidateGroup(object sender, EventArgs e)
        {
            // Clear Red Line
            try
            {
                // The colour change is queued on the main thread. The catch only covers the
                // queuing, not errors raised later inside the lambda.
                Device.BeginInvokeOnMainThread(() =>
                {
                    entry_address_road.lineColorEntry.Color = entry_address_road.LineGray;
                    entry_address_road.txtBoxData.TextColor = entry_address_road.BlackColor;
                    
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        public void OnTextChangeCancelValidateRoad(object sender, EventArgs e)
        {
            // Clear Red Line
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    entry_address_group.lineColorEntry.Color = entry_address_group.LineGray;
                    entry_address_group.txtBoxData.TextColor = entry_address_group.BlackColor;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        private void Checksalary_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The threshold here is a fixed 30000, not Minimumsalary. For example, "25000"
                // shows oversalary and "30000" hides it; that visibility drives the forced No in
                // the Next flow.
                oversalary.IsVisible = (Helper.ObjToInt(entry_current_work_address_salary.Text) < 30000);

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void Checkworktime_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // With both fields empty, the section shows. Otherwise it shows when years are 0
                // or less and months are under 12. For example, years "" and months "6" show it,
                // and years "2" hides it.
                if (!(entry_current_work_duration_work_time.Text.IsNullOrEmptyOrWhiteSpace() && entry_current_work_duration_month_work_time.Text.IsNullOrEmptyOrWhiteSpace()))
                {
                    if (Helper.ObjToInt(entry_current_work_duration_work_time.Text) <= 0 && Helper.ObjToInt(entry_current_work_duration_month_work_time.Text) < 12)
                    {
                        // A visible overworktime makes the Next flow also check the previous-work
                        // phone number.
                        overworktime.IsVisible = true;
                    }
                    else
                    {
                        overworktime.IsVisible = false;
                    }
                }
                else
                {
                    overworktime.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        private void Checkworktime_EntryFocused(object sender, EventArgs e)
        {
            // Focusing either duration entry resets both, clearing the paired red lines set when
            // both fields were empty.
            entry_current_work_duration_work_time.ResetColor();
            entry_current_work_duration_month_work_time.ResetColor();
        }
    }
        
}
