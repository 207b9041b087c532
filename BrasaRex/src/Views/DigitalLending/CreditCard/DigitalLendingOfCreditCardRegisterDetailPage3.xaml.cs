/*
 * Collects and checks the applicant's work details on one step of a credit-card application, then
 * saves a draft and routes to the next step. The constructor and OnAppearing both run
 * SetLayoutInitial, so the layout is rebuilt each time the page shows, including when the address
 * modal opened by EditButton_Tapped closes. NextButton_Clicked checks the controls in a fixed
 * order and stops at the first failure with an alert, using the Thai-only texts when thaiOnly is
 * set. SetRegisterModel copies every input into RegisterDetailModel.Current.CreditCardPage3, which
 * the other pages share. After a draft save on the server, product and loan flags on that shared
 * model choose the next page.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.Views.Popups;
using BrasaRex.SAL.RestServices;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Maps;
using BrasaRex.DTO.DigitalLending.DGLAYCAP;
using Xamarin.Essentials;
using SkiaSharp;
using BrasaRex.Views.DigitalLending.CreditCard;
using BrasaRex.DTO.Settings;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
    public partial class DigitalLendingOfCreditCardRegisterDetailPage3 : ContentPage
    {
        /// <summary>
        /// Resource paths of embedded images, given in the ImageSource.FromResource form that this
        /// page also uses for its result image.
        /// </summary>
        private const string PathImgOvel = "BrasaRex.Images.Common.multiSelectCircle.png";
        private const string PathImgtick = "BrasaRex.Images.Common.radio_Button.png";
        /// <summary>
        /// Thai-only texts apply only to credit-card applications of the ZENVARO issuer.
        /// </summary>
        private readonly bool thaiOnly = RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard && RegisterDetailModel.Current.Product?.CompanyCode == "ZENVARO";
        private ImageSource _imgYes;
        /// <summary>
        /// The setter raises OnPropertyChanged, so a XAML binding to imgYes or imgNo updates as
        /// soon as a new image is assigned.
        /// </summary>
        public ImageSource imgYes { get => _imgYes; set { _imgYes = value; OnPropertyChanged(); } }
        private ImageSource _imgNo;
        public ImageSource imgNo { get => _imgNo; set { _imgNo = value; OnPropertyChanged(); } }
        private string _addressBinding;
        /// <summary>
        /// Unlike imgYes and imgNo, this setter raises no change notification, so assigning it does
        /// not by itself refresh a binding. NextButton_Clicked reads it as the required workplace
        /// address.
        /// </summary>
        public string AddressBinding { get => _addressBinding; set => _addressBinding = value; }
        /// <summary>
        /// Readonly string lists for the pickers. Each instance stays fixed for the page's
        /// lifetime, so any binding to one sees later changes through the collection's own
        /// notifications.
        /// </summary>
        private readonly System.Collections.ObjectModel.ObservableCollection<string> SourceOfOtherIncome = new System.Collections.ObjectModel.ObservableCollection<string>();
        private readonly System.Collections.ObjectModel.ObservableCollection<string> ConvenientTimeList = new System.Collections.ObjectModel.ObservableCollection<string>();
        private readonly System.Collections.ObjectModel.ObservableCollection<string> BusinessTypeList = new System.Collections.ObjectModel.ObservableCollection<string>();
        private readonly System.Collections.ObjectModel.ObservableCollection<string> JobTypeList = new System.Collections.ObjectModel.ObservableCollection<string>();
        private readonly System.Collections.ObjectModel.ObservableCollection<string> JobPositionList = new System.Collections.ObjectModel.ObservableCollection<string>();

        public DigitalLendingOfCreditCardRegisterDetailPage3()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The page is its own binding source, so the XAML binds directly to imgYes, imgNo and
            // AddressBinding declared here.
            BindingContext = this;
            SetLayoutInitial();
        }

        // Back from the address page (a modal), the address it wrote to the model is shown.
        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetLayoutInitial();
        }

        async void NextButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // dropdowns
                if (!Helper.ValidateNotNull(PickerBuisnessType))
                {
                    // Message แสดงข้อความ กรุณาเลือก และท้ายด้วย ลักษณะธุรกิจ
                    if (thaiOnly)
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page3_buisness_type_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                    else
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_page3_buisness_type, DigitalLendingCreditCardResources.accept);
                    return;
                }

                // dropdowns
                if (!Helper.ValidateNotNull(PickerWorkType))
                {
                    // Message แสดงข้อความ กรุณาเลือก และท้ายด้วย ลักษณะการทำงาน
                    if (thaiOnly)
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page3_work_type_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                    else
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_page3_work_type, DigitalLendingCreditCardResources.accept);
                    return;
                }

                // dropdowns
                if (!Helper.ValidateNotNull(PickerWorkPosition))
                {
                    // Message แสดงข้อความ กรุณาเลือก และท้ายด้วย ตำแหน่งงาน
                    if (thaiOnly)
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page3_work_position_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                    else
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_page3_work_position, DigitalLendingCreditCardResources.accept);
                    return;
                }

                // dropdowns
                if (!Helper.ValidateNotNull(PickerSinceTime))
                {
                    // Message แสดงข้อความ กรุณาเลือก และท้ายด้วย เวลาที่สะดวกในการติดต่อ - ถึง
                    if (thaiOnly)
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page3_convenient_time_contact_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                    else
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_page3_convenient_time_contact, DigitalLendingCreditCardResources.accept);
                    return;
                }

                // dropdowns
                if (!Helper.ValidateNotNull(PickerToTime))
                {
                    // Message แสดงข้อความ กรุณาเลือก และท้ายด้วย เวลาที่สะดวกในการติดต่อ - ถึง
                    if (thaiOnly)
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page3_convenient_time_contact_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                    else
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_page3_convenient_time_contact, DigitalLendingCreditCardResources.accept);
                    return;
                }

                // validte เวลาที่สะดวกติดต่อ จากน้อยไปมาก

                var sinceTime = Helper.GetLovMapping(RegisterDetailModel.Current.ResponseDataLovList, "AVAILABLE_TIME", Helper.ObjToStr(PickerSinceTime.SelectedItem));
                var toTime = Helper.GetLovMapping(RegisterDetailModel.Current.ResponseDataLovList, "AVAILABLE_TIME", Helper.ObjToStr(PickerToTime.SelectedItem));

                // The two AVAILABLE_TIME entries are compared by their LOV ids as integers, and
                // the start must be strictly lower. For example, ids 3 and 5 pass, but 5 and 5, or
                // 6 and 5, fail, and both pickers are marked red.
                if (Helper.ObjToInt(sinceTime.DglLovId) >= Helper.ObjToInt(toTime.DglLovId))
                {
                    PickerSinceTime.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Gray;
                    PickerToTime.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Gray;

                    PickerSinceTime.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                    PickerToTime.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                    // Message แสดงข้อความ เวลาที่สะดวกในการติดต่อ - ถึง และท้ายด้วย ต้องมาก่อน
                    if (thaiOnly)
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker_thaionly + " " +
                            DigitalLendingCreditCardResources.registerdetail_page3_convenient_time_contact_thaionly + " " +
                            DigitalLendingCreditCardResources.validate_message_textbox_end_thaionly
                            , DigitalLendingCreditCardResources.accept_thaionly);
                    else
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " "
                            + DigitalLendingCreditCardResources.registerdetail_page3_convenient_time_contact + " " +
                            DigitalLendingCreditCardResources.validate_message_textbox_end
                            , DigitalLendingCreditCardResources.accept);
                    return;
                }



                // textDDL Entry

                if (!Helper.ValidateNotNull(EntryNameCurrentWork))
                {
                    // Message แสดงข้อความ กรุณากรอก ตามด้วย ชื่อสถานที่ทำงาน
                    if (thaiOnly)
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page3_name_current_work_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                    else
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.registerdetail_page3_name_current_work, DigitalLendingCreditCardResources.accept);
                    return;
                }

                // Runs only after the non-empty check above. An empty name therefore gets the
                // "please enter" message rather than this format message.
                if (!Helper.ValidateCompanyName(EntryNameCurrentWork))
                {
                    // Message แสดงข้อความ กรุณากรอก และท้ายด้วย ชื่อสถานที่ทำงาน ต้องมาก่อน
                    if (thaiOnly)
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " +
                            DigitalLendingCreditCardResources.registerdetail_page3_name_current_work_thaionly + " " +
                            DigitalLendingCreditCardResources.validate_message_textbox_end_thaionly
                            , DigitalLendingCreditCardResources.accept_thaionly);
                    else
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " "
                            + DigitalLendingCreditCardResources.registerdetail_page3_name_current_work + " " +
                            DigitalLendingCreditCardResources.validate_message_textbox_end
                            , DigitalLendingCreditCardResources.accept);
                    return;
                }

                // Message แสดงข้อความ กรุณากรอก ตามด้วย ที่อยู่สถานที่ทำงาน
                if (Helper.IsNoValue(AddressBinding))
                {
                    // The workplace address is checked through AddressBinding rather than through
                    // a control. It passes only when that property has been given a value.
                    if (thaiOnly)
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page3_current_work_address_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                    else
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.registerdetail_page3_current_work_address, DigitalLendingCreditCardResources.accept);
                    return;
                }


                // Validate max month = 11
                if (Helper.ObjToInt(EntryCurrentWorkDurationMonthTime.Text) > 11)
                {
                    // The month part of the work duration may be at most 11. For example, "12" is
                    // rejected here, and a full year belongs in the year entry instead.
                    EntryCurrentWorkDurationMonthTime.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                    if (thaiOnly)
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " + DigitalLendingCreditCardResources.month_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page3_current_work_duration_thaionly + " " + DigitalLendingCreditCardResources.displayalert_overmonth_end_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                    else
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.month + " " + DigitalLendingCreditCardResources.registerdetail_page3_current_work_duration + " " + DigitalLendingCreditCardResources.displayalert_overmonth_end, DigitalLendingCreditCardResources.accept);
                    return;
                }


                // The duration fails only when both year and month are empty. Either one alone is
                // enough, so year "2" with an empty month passes.
                if (!Helper.ValidateNotNullWithoutRedLine(EntryCurrentWorkDurationYearTime) && !Helper.ValidateNotNullWithoutRedLine(EntryCurrentWorkDurationMonthTime))
                {
                    EntryCurrentWorkDurationYearTime.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                    EntryCurrentWorkDurationMonthTime.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                    // Message แสดงข้อความ กรุณากรอก ตามด้วย โปรดระบุระยะเวลาทำงาน
                    if (thaiOnly)
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page3_current_work_duration_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                    else
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.registerdetail_page3_current_work_duration, DigitalLendingCreditCardResources.accept);
                    return;
                }

                // Salary is the last required field. The department, work phone, extension, other
                // income and its source are not checked before saving.
                if (!Helper.ValidateNotNull(EntryCurrentWorkSalary))
                {
                    // Message แสดงข้อความ กรุณากรอก ตามด้วย รายได้ปัจจุบัน
                    if (thaiOnly)
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page3_current_work_salary_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                    else
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.registerdetail_page3_current_work_salary, DigitalLendingCreditCardResources.accept);
                    return;
                }

                // handle binding data between view und viewmodel
                SetRegisterModel();


                // Every return taken after this point must remove the waiting sign. The error
                // branches of the draft save and the outer catch remove it before showing
                // their dialog.
                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);
                // The save point is written to the shared model before the call because the call
                // sends it to the server with the draft.
                RegisterDetailModel.Current.LatestSavePoint = 6;
                // Save draft
                var savedraftResult = await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage(
                   (Int32)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.ProductId, RegisterDetailModel.Current.LatestSavePoint, RegisterDetailModel.Current.DraftId, null, 1, null);

                if (savedraftResult.IsError())
                {
                    // For this error code, the save point drops back to 3 and the draft file model
                    // is rebuilt with that value. The user is then sent to the document request
                    // page instead of moving forward.
                    if (savedraftResult.ErrorCode == "M0361") // เอกสารไม่ครบถ้วน กลับไปเลือกแนบเอกสาร
                    {
                        RegisterDetailModel.Current.LatestSavePoint = 3;

                        // ก่อนไป page4 เพื่อเชคว่าลูกค้าจะขอเอกสารเพิ่ม
                        // เหตุการณ์นี้เคสแรกลูกค้าขอเอกสารเพิ่ม แล้วไม่ได้แนบเอกสารตอนเขอ เมื่อมาทำคีย์ข้อมูลครั้งที่ 2 แนบเอกสารที่เป็น default มาต้อง block ก่อน
                        RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);
                        await DisplayAlert(null,
                            thaiOnly ? DigitalLendingCreditCardResources.register_document_not_completed_thaionly : DigitalLendingCreditCardResources.register_document_not_completed,
                        thaiOnly ? DigitalLendingCreditCardResources.accept_thaionly : DigitalLendingCreditCardResources.accept);
                        // Replaces the current navigation through the helper, so this flow leaves
                        // the page rather than stacking a new one on top.
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new DigitalLendingOfCreditCardRequestDocumentPage(), 2);
                        return;
                    }
                    else
                    {
                        Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                        // Shows the server's error for any other failed save and stays on this
                        // page with the inputs kept.
                        await ErrorUtils.ShowErrorDialog(this, savedraftResult);
                        return;
                    }
                }
                else
                {
                    // Fixed concat values
                    var splitResult = Helper.Trim(savedraftResult.ResultValue).Split('|');
                    // The result holds "id|path". For example, "A | B" gives the id "A" and the
                    // path "B" after trimming. Without a '|', the whole trimmed value becomes the
                    // id and the path is empty.
                    string saveDraftId = (splitResult != null) && splitResult.Length > 0 ? Helper.Trim(splitResult[0]) : "";


                    string saveDraftFilePath = (splitResult != null) && splitResult.Length > 1 ? Helper.Trim(splitResult[1]) : "";
                    // An existing draft id is kept. Only the first save of a new application
                    // adopts the id returned by the server.
                    if (Helper.IsNoValue(RegisterDetailModel.Current.DraftId))
                    {
                        RegisterDetailModel.Current.DraftId = saveDraftId;
                    }

                    // The local draft is stored only after DraftId is settled, so it carries the
                    // server id on a first save.
                    RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);
                }

                // Each flag counts only when it is exactly true, so a flag that is not set is
                // treated like false.
                bool isNotThreeIn1 = RegisterDetailModel.Current.Product.ThreeIn1Flag != true;
                bool isNotShowDueDate = RegisterDetailModel.Current.Product.ShowDueDateFlag != true;
                bool isNoLoan = !RegisterDetailModel.Current.CreditCardRequestDocumentPage.CreditCardWithLoan && !RegisterDetailModel.Current.CreditCardRequestDocumentPage.NeedLoanLater;

                // This branch is taken only when there is no loan with the card and none later,
                // and the product shows neither a due date nor the three-in-one option. Every
                // other combination goes to page 4.
                if (!RegisterDetailModel.Current.CreditCardRequestDocumentPage.CreditCardWithLoan && isNoLoan && isNotShowDueDate && isNotThreeIn1)
                {
                    // Card faces in this list go to page 4_1 even though no loan was chosen. The
                    // check is an exact, case-sensitive match on CardFaceId.
                    string[] allowCreditCardWithNUpdateLoan = { "FCP_NM", "FV_NM", "FPA_NM", "CFC_NM", "HF_NM", "MF_NM", "TSF_NM" };

                    // These page-4 sections are switched off in the shared model so the later
                    // pages in this no-loan path do not show the bank, loan, slider or due-date
                    // parts.
                    RegisterDetailModel.Current.CreditCardPage4.IsSelectBankSetVisible = false;
                    RegisterDetailModel.Current.CreditCardPage4.IsLoanInfoSetVisble = false;
                    RegisterDetailModel.Current.CreditCardPage4.IsSliderSet = false;
                    RegisterDetailModel.Current.CreditCardPage4.IsDueDateFlag = false;

                    if (allowCreditCardWithNUpdateLoan.Contains(RegisterDetailModel.Current.Product?.CardFaceId))
                    {
                        await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfCreditCardRegisterDetailPage4_1());
                    }
                    else if (RegisterDetailModel.Current.CreditCardRequestDocumentPage.NeedAdditionalCard && !RegisterDetailModel.Current.CreditCardRequestDocumentPage.DontNeedAdditionalCard)
                    {
                        await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfCreditCardRegisterDetailPage5());
                    }
                    else
                    {
                        // NCB data is fetched only when the product has no consent display text.
                        // The returned reference number and terms are stored in the shared model
                        // for the later pages.
                        if (string.IsNullOrEmpty(RegisterDetailModel.Current.Product.NCBEconsentDisplay))
                        {
                            var responseData = await PrinoMex.Current.Connection.DigitalLending_GetNCBAYCAPData();
                            if (responseData.IsError())
                            {
                                // The error dialog is queued on the main thread while the waiting
                                // sign is removed right away. The return skips all navigation.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, responseData);
                                });
                                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                                return;
                            }

                            RegisterDetailModel.Current.NCBRefNo = Helper.Trim(responseData.NCBRunningID);
                            RegisterDetailModel.Current.NCBTerms = Helper.Trim(responseData.NCBTerms);
                        }

                        // PreloadTerm is asked for the "ncb" term using the product's display
                        // value. A false result means the consent term is not available.
                        bool isHadTermValue = await Helper.PreloadTerm("ncb",
                            RegisterDetailModel.Current.Product.NCBEconsentDisplay, 5);
                        if (!isHadTermValue)
                        {
                            // Without the consent term, the application cannot reach the confirm
                            // page. The user gets an error result page whose button text leads
                            // back to the main page.
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new DigitalLendingOfRegisterResultPage(
                                ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png"),
                                thaiOnly ? DigitalLendingCreditCardResources.register_result_error_title_thaionly : DigitalLendingCreditCardResources.register_result_error_title,
                                thaiOnly ? DigitalLendingResources.register_detail_confirm_page_ncb_error_message1_thaionly : DigitalLendingResources.register_detail_confirm_page_ncb_error_message1,
                                null,
                                thaiOnly ? DigitalLendingResources.register_detail_confirm_page_ncb_error_message3_thaionly : DigitalLendingResources.register_detail_confirm_page_ncb_error_message3,
                                thaiOnly ? DigitalLendingResources.register_detail_confirm_page_ncb_error_message4_thaionly : DigitalLendingResources.register_detail_confirm_page_ncb_error_message4
                                , thaiOnly ? DigitalLendingResources.register_result_back_to_main_page_thaionly : DigitalLendingResources.register_result_back_to_main_page, false), 1);
                        }
                        else
                        {
                            // The consent term is available, so the flow continues to the confirm
                            // page.
                            await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfCreditCardRegisterDetailConfirmPage());
                        }
                    }
                }
                else
                {
                    await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfCreditCardRegisterDetailPage4());
                }


                // Reached after whichever page was pushed. This removes the waiting sign shown
                // before the draft save for every path that did not return early.
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);

            }

            catch (Exception ex)
            {
                // Any exception in validation, saving or navigation ends here. It is logged, the
                // waiting sign is cleared, and the exception is shown to the user.
                Helper.DebugError(this, ex);
                Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, ex);
                return;
            }
        }

        /// <summary>
        /// Each picker's displayed text is looked up in
        /// RegisterDetailModel.Current.ResponseDataLovList under its LOV category. The match is
        /// stored as a SelectOptionModel whose Key and Value are both the LOV id, or as null when
        /// there is no match.
        /// </summary>
        void SetRegisterModel()
        {
            try
            {
                // ลักษณะธุรกิจ
                var buisnessType = Helper.GetLovMapping(RegisterDetailModel.Current.ResponseDataLovList, "BUSINESS_TYPE", Helper.ObjToStr(PickerBuisnessType.SelectedItem));
                // The stored option keeps both the Thai and English names, so later pages can show
                // either without another lookup.
                RegisterDetailModel.Current.CreditCardPage3.BuisnessType = (buisnessType == null) ? null : new SelectOptionModel
                {
                    Key = buisnessType.DglLovId,
                    Value = buisnessType.DglLovId,
                    NameTh = buisnessType.NameTh,
                    NameEn = buisnessType.NameEn
                };

                // ลักษณะการทำงาน
                var workType = Helper.GetLovMapping(RegisterDetailModel.Current.ResponseDataLovList, "JOB_TYPE_ZENVARO", Helper.ObjToStr(PickerWorkType.SelectedItem));
                // Work type is looked up in the JOB_TYPE_ZENVARO category for every application,
                // not only for that issuer.
                RegisterDetailModel.Current.CreditCardPage3.WorkType = (workType == null) ? null : new SelectOptionModel
                {
                    Key = workType.DglLovId,
                    Value = workType.DglLovId,
                    NameTh = workType.NameTh,
                    NameEn = workType.NameEn
                };

                // ตำแหน่งงาน
                var workPosition = Helper.GetLovMapping(RegisterDetailModel.Current.ResponseDataLovList, "JOB_POSITION", Helper.ObjToStr(PickerWorkPosition.SelectedItem));
                RegisterDetailModel.Current.CreditCardPage3.WorkPosition = (workPosition == null) ? null : new SelectOptionModel
                {
                    Key = workPosition.DglLovId,
                    Value = workPosition.DglLovId,
                    NameTh = workPosition.NameTh,
                    NameEn = workPosition.NameEn
                };

                // แผนก
                RegisterDetailModel.Current.CreditCardPage3.Department = Helper.Trim(EntryDepartment.Text);

                // เบอร์โทรศัพท์ที่ทำงาน
                RegisterDetailModel.Current.CreditCardPage3.WorkPhoneNumber = Helper.Trim(EntryWorkPhoneNumber.Text);

                // ต่อหมายเลข
                RegisterDetailModel.Current.CreditCardPage3.WorkPhoneNumberExt = Helper.Trim(EntryWorkPhoneNumberExt.Text);

                // เวลาที่สะดวกในการติดต่อ since
                var since = Helper.GetLovMapping(RegisterDetailModel.Current.ResponseDataLovList, "AVAILABLE_TIME", Helper.ObjToStr(PickerSinceTime.SelectedItem));
                RegisterDetailModel.Current.CreditCardPage3.Since = (since == null) ? null : new SelectOptionModel
                {
                    Key = since.DglLovId,
                    Value = since.DglLovId,
                    NameTh = since.NameTh,
                    NameEn = since.NameEn
                };

                // เวลาที่สะดวกในการติดต่อ to
                var to = Helper.GetLovMapping(RegisterDetailModel.Current.ResponseDataLovList, "AVAILABLE_TIME", Helper.ObjToStr(PickerToTime.SelectedItem));
                RegisterDetailModel.Current.CreditCardPage3.To = (to == null) ? null : new SelectOptionModel
                {
                    Key = to.DglLovId,
                    Value = to.DglLovId,
                    NameTh = to.NameTh,
                    NameEn = to.NameEn
                };

                // แหล่งที่มารายได้อื่น
                var workOtherSource = Helper.GetLovMapping(RegisterDetailModel.Current.ResponseDataLovList, "SOURCE_OF_OTH_INCOME", Helper.ObjToStr(PickerCurrentWorkOtherSource.SelectedItem));
                // Source of other income is optional. When nothing is selected and no mapping is
                // found, the stored value is null.
                RegisterDetailModel.Current.CreditCardPage3.WorkOtherSource = (workOtherSource == null) ? null : new SelectOptionModel
                {
                    Key = workOtherSource.DglLovId,
                    Value = workOtherSource.DglLovId,
                    NameTh = workOtherSource.NameTh,
                    NameEn = workOtherSource.NameEn
                };

                // ชื่อสถานที่ทำงาน
                RegisterDetailModel.Current.CreditCardPage3.NameWork = Helper.Trim(EntryNameCurrentWork.Text);

                // ระยะเวลาทำงาน เดือน
                RegisterDetailModel.Current.CreditCardPage3.WorkDurationMonth = Helper.Trim(EntryCurrentWorkDurationMonthTime.Text);

                // ระยะเวลาทำงาน ปี
                RegisterDetailModel.Current.CreditCardPage3.WorkDurationYear = Helper.Trim(EntryCurrentWorkDurationYearTime.Text);

                // รายได้ปัจจุบัน
                RegisterDetailModel.Current.CreditCardPage3.WorkSalary = Helper.Trim(EntryCurrentWorkSalary.Text);

                // รายได้อื่น
                RegisterDetailModel.Current.CreditCardPage3.WorkOtherIncome = Helper.Trim(EntryCurrentWorkOtherIncome.Text);

            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed. Fields assigned before the failure keep their
                // new values, and the caller continues as if the copy succeeded.
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Stores the current inputs in the shared model before the modal opens. Values typed on
        /// this page are then held in RegisterDetailModel.Current while the address page runs.
        /// </summary>
        public async void EditButton_Tapped(object sender, EventArgs e)
        {
            // The waiting sign covers both the copy and the server call that loads the address
            // choices.
            BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);
            SetRegisterModel();

            // The address lists are loaded for the current application type and kept in the shared
            // model for the address page to use.
            RegisterDetailModel.Current.ResponseDataAddressList = await PrinoMex.Current.Connection.DigitalLending_ListDGLAddressValue((Int32)RegisterDetailModel.Current.ApplyType, null);

            BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            // Opens the address page as a modal in its Page3 mode. Closing it brings back
            // OnAppearing, which rebuilds this page's layout.
            await Navigation.PushModalAsync(new DigitalLendingOfCreditCardRegisterDetailAddressPage(DigitalLendingOfCreditCardAddressPage.Page3));
        }

    }
}
