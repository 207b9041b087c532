/*
 * Collects and checks the details of an optional additional card holder on one step of a
 * digital-lending credit-card registration, then saves a draft and moves on to the NCB consent
 * step. The page is its own binding context. Its tap handlers write the gender and address choices
 * into RegisterDetailModel.Current.CreditCardPage5 and swap tick and circle images through the
 * bound image properties. NextButton_Clicked checks those choices and the on-screen controls in a
 * fixed order and stops at the first problem with a single alert. It then verifies the mobile
 * number remotely, calls SetRegisterModel and saves the draft. Every message has a Thai-only
 * variant chosen by thaiOnly, and a small scroll-restore routine keeps the view in place when the
 * address block is shown or hidden.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfCreditCardRegisterDetailPage5 : ContentPage
    {
        /// <summary>
        /// Resource path of the unselected circle image. The tap handlers put it on whichever radio
        /// option is not chosen.
        /// </summary>
        private const string PathImgOvel = "BrasaRex.Images.Common.multiSelectCircle.png";
        /// <summary>
        /// Resource path of the selected radio image. It marks the chosen option in each radio
        /// pair.
        /// </summary>
        private const string PathImgtick = "BrasaRex.Images.Common.radio_Button.png";
        /// <summary>
        /// Thai-only texts apply only to credit-card applications of the ZENVARO issuer.
        /// </summary>
        private readonly bool thaiOnly = RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard && RegisterDetailModel.Current.Product?.CompanyCode == "ZENVARO";
        private ImageSource _imgYes1;
        /// <summary>
        /// Setting the property raises change notification, so XAML bindings to it refresh the
        /// gender image at once. imgYes1 and imgNo1 are the male and female images; imgYes2 and
        /// imgNo2 below are the from-main-card and self-identified address images.
        /// </summary>
        public ImageSource imgYes1 { get => _imgYes1; set { _imgYes1 = value; OnPropertyChanged(); } }
        private ImageSource _imgNo1;
        public ImageSource imgNo1 { get => _imgNo1; set { _imgNo1 = value; OnPropertyChanged(); } }
        private ImageSource _imgYes2;
        public ImageSource imgYes2 { get => _imgYes2; set { _imgYes2 = value; OnPropertyChanged(); } }
        private ImageSource _imgNo2;
        public ImageSource imgNo2 { get => _imgNo2; set { _imgNo2 = value; OnPropertyChanged(); } }
        private BrasaRex.DTO.DigitalLending.DGLProvinceEntity SelectObjProvince { get; set; }
        private BrasaRex.DTO.DigitalLending.DGLDistrictEntity SelectObjDistrict { get; set; }
        private BrasaRex.DTO.DigitalLending.DGLSubDistrictEntity SelectObjSubDistrict { get; set; }
        private BrasaRex.DTO.DigitalLending.DGLZipCodeEntity SelectObjZipCode { get; set; }
        private readonly System.Collections.ObjectModel.ObservableCollection<string> RelationType = new System.Collections.ObjectModel.ObservableCollection<string>();
        private readonly System.Collections.ObjectModel.ObservableCollection<string> SupSpendingPercent = new System.Collections.ObjectModel.ObservableCollection<string>();
        /// <summary>
        /// Scroll offset captured by SaveScrollPosition, which ScrollViewList_Scrolled scrolls back
        /// to.
        /// </summary>
        private double _lastScrollPosY;
        /// <summary>
        /// Number of upcoming Scrolled events that may still restore _lastScrollPosY.
        /// SaveScrollPosition sets it to 10, and each Scrolled event decrements it until it reaches
        /// 0.
        /// </summary>
        private int _scrollingOnLayoutChange;

        /// <summary>
        /// Records a scroll position above 1 so the next Scrolled events can restore it if showing
        /// or hiding the address block sends the view back to the top.
        /// </summary>
        private void SaveScrollPosition()
        {
            // A position of 1 or less is treated as already at the top, so nothing is recorded.
            // Any countdown still running from an earlier save is left as it was.
            if (ScrollViewList.ScrollY > 1)
            {
                _lastScrollPosY = ScrollViewList.ScrollY;
                // For example, with ScrollY at 420 the saved position becomes 420, and the next 10
                // Scrolled events may jump back to 420 if the view lands at the top.
                _scrollingOnLayoutChange = 10;
            }
        }

        private void ScrollViewList_Scrolled(object sender, ScrolledEventArgs e)
        {
            // The handler acts only while the countdown set by SaveScrollPosition is positive.
            // Once 10 events have passed, scrolling to the top by hand is no longer undone.
            if (_scrollingOnLayoutChange > 0)
            {
                _scrollingOnLayoutChange--;
                // Restores only when the view is within 1 unit of the top. Ordinary scrolling
                // elsewhere during the countdown just uses up the count.
                if (Math.Abs(ScrollViewList.ScrollY) < 1)
                {
                    // The scroll is not animated, so the restore does not fire a series of
                    // intermediate positions. The returned task is not awaited.
                    ScrollViewList.ScrollToAsync(0, _lastScrollPosY, false);
                }
            }
        }

        /// <summary>
        /// Whether the self-entered address block is shown.
        /// </summary>
        private bool VisibleAddress()
        {
            // NextButton_Clicked uses this visibility to decide whether the address fields must be
            // validated.
            return AddressLayout.IsVisible;
        }

        /// <summary>
        /// Overload that shows or hides the address block. The address tap handlers call
        /// SaveScrollPosition first, so the offset is captured before the layout shifts.
        /// </summary>
        private void VisibleAddress(bool visible)
        {
            AddressLayout.IsVisible = visible;
        }

        public DigitalLendingOfCreditCardRegisterDetailPage5()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Binding to the page itself lets the XAML read the image properties declared above.
            BindingContext = this;
            // Runs after InitializeComponent and the binding context, so the named controls exist
            // and image bindings are live when the initial layout is set.
            SetLayoutInitial();
        }

        private async void NextButton_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Checkbox_Tapped toggles Checkboxtoggle. When it is hidden, an additional card is
                // requested and the full form below is validated. When it is shown, validation is
                // skipped and the page only records that no additional card is wanted.
                if (Checkboxtoggle.IsVisible == false)
                {
                    // The two flags are always written as opposites so the document page sees
                    // exactly one choice.
                    RegisterDetailModel.Current.CreditCardRequestDocumentPage.NeedAdditionalCard = true;
                    RegisterDetailModel.Current.CreditCardRequestDocumentPage.DontNeedAdditionalCard = false;

                    // Age is built before the date-of-birth check. Its Years value is read only
                    // after that check has returned on a missing date, so the parameterless Age()
                    // is never actually tested against the limit.
                    var age = PickerDateDob.Date.HasValue ? new Services.Age(PickerDateDob.Date.Value) : new Services.Age();
                    {
                        // Checks run top to bottom and each failure shows one alert and returns.
                        // Only the first problem is reported, and nothing is saved until every
                        // check passes.
                        if (!Helper.ValidateNotNull(EntryNameTh))
                        {
                            if (thaiOnly)
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page5_name_th_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                            }
                            else
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.registerdetail_page5_name_th, DigitalLendingCreditCardResources.accept);
                            }

                            return;
                        }
                        if (!Helper.ValidateNotNull(EntrySurnameTh))
                        {
                            if (thaiOnly)
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page5_surname_th_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                            }
                            else
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.registerdetail_page5_surname_th, DigitalLendingCreditCardResources.accept);
                            }
                            return;
                        }
                        if (!Helper.ValidateNotNull(EntryNameEn))
                        {
                            if (thaiOnly)
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page5_name_en_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                            }
                            else
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.registerdetail_page5_name_en, DigitalLendingCreditCardResources.accept);
                            }

                            return;
                        }
                        if (!Helper.ValidateNotNull(EntrySurnameEn))
                        {
                            if (thaiOnly)
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page5_surname_en_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                            }
                            else
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.registerdetail_page5_surname_en, DigitalLendingCreditCardResources.accept);
                            }
                            return;
                        }
                        // Gender is read from the model rather than the controls, because
                        // LabelMale_Tapped and LabelFemale_Tapped store the choice there.
                        if (!RegisterDetailModel.Current.CreditCardPage5.Male && !RegisterDetailModel.Current.CreditCardPage5.Female)
                        {
                            // Both radio underlines turn red. Tapping either gender resets them to
                            // PinkishGrayColor.
                            RadioButtonLineColor0.Color = Color.Red;
                            RadioButtonLineColor1.Color = Color.Red;

                            if (thaiOnly)
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page5_gender_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                            }
                            else
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_page5_gender, DigitalLendingCreditCardResources.accept);
                            }
                            return;
                        }
                        // A missing date of birth turns the date picker's underline and displayed
                        // text red before the alert.
                        if (!PickerDateDob.Date.HasValue)
                        {
                            PickerDateDob.lineColorEntry.Color = PickerDateDob.LineRed;
                            PickerDateDob.lblDateDisplay.TextColor = PickerDateDob.LineRed;
                            if (thaiOnly)
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page5_dob_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                            }
                            else
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_page5_dob, DigitalLendingCreditCardResources.accept);
                            }
                            return;
                        }
                        // Applicants whose Years is below 15 are rejected. For example, 14 years
                        // gives the age error and 15 passes. The same red marking as a missing
                        // date is applied.
                        if (age.Years < 15)
                        {
                            PickerDateDob.lineColorEntry.Color = PickerDateDob.LineRed;
                            PickerDateDob.lblDateDisplay.TextColor = PickerDateDob.LineRed;
                            if (thaiOnly)
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.registerdetail_page5_error_age_validate_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                            }
                            else
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.registerdetail_page5_error_age_validate, DigitalLendingCreditCardResources.accept);
                            }
                            return;
                        }

                        // The citizen id is checked twice: first for presence with the generic
                        // empty-field message, then for format.
                        if (!Helper.ValidateNotNull(EntryCitizenId))
                        {
                            if (thaiOnly)
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page5_citizen_id_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                            }
                            else
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.registerdetail_page5_citizen_id, DigitalLendingCreditCardResources.accept);
                            }
                            return;
                        }
                        // Helper.ValidateCitizenIDOrPassport decides the format. Failure marks the
                        // entry red and adds the trailing "end" text to the message.
                        if (!Helper.ValidateCitizenIDOrPassport(EntryCitizenId.Text))
                        {
                            EntryCitizenId.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                            if (thaiOnly)
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page5_citizen_id_thaionly + " " + DigitalLendingCreditCardResources.validate_message_textbox_end_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                            }
                            else
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.registerdetail_page5_citizen_id + " " + DigitalLendingCreditCardResources.validate_message_textbox_end, DigitalLendingCreditCardResources.accept);
                            }
                            return;
                        }
                        // ValidateNotNull also accepts picker controls here, so the relation
                        // picker must have a selection.
                        if (!Helper.ValidateNotNull(PickerRelation))
                        {
                            if (thaiOnly)
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page5_relation_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                            }
                            else
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_page5_relation, DigitalLendingCreditCardResources.accept);
                            }
                            return;
                        }

                        if (!Helper.ValidateNotNull(EntryMobilePhoneNumber))
                        {
                            if (thaiOnly)
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page5_mobile_phone_number_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                            }
                            else
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.registerdetail_page5_mobile_phone_number, DigitalLendingCreditCardResources.accept);
                            }
                            return;
                        }

                        // The limit picker is required only while its grid is visible. A hidden
                        // grid skips the check entirely.
                        if (GridLimitAdditionalcardFromMaincard.IsVisible && !Helper.ValidateNotNull(PickerLimitAdditionalcardFromMaincard))
                        {
                            if (thaiOnly)
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page5_limit_additionalcard_from_maincard_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                            }
                            else
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.registerdetail_page5_limit_additionalcard_from_maincard, DigitalLendingCreditCardResources.accept);
                            }
                            return;
                        }
                        // Address fields are required only when the self-identified address block
                        // is shown. With the from-main-card option, they are not checked at all.
                        if (VisibleAddress())
                        {
                            // Address fields are checked in the order number, province, district,
                            // sub-district (PickerAddressCanton), postcode. The else-if chain
                            // stops at the first empty one.
                            if (!Helper.ValidateNotNull(EntryAddressNumber))
                            {
                                if (thaiOnly)
                                {
                                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_number_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                                }
                                else
                                {
                                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_number, DigitalLendingCreditCardResources.accept);
                                }
                                return;
                            }
                            else if (!Helper.ValidateNotNull(PickerAddressProvince))
                            {
                                if (thaiOnly)
                                {
                                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_province_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                                }
                                else
                                {
                                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_province, DigitalLendingCreditCardResources.accept);
                                }

                                return;
                            }
                            else if (!Helper.ValidateNotNull(PickerAddressDistrict))
                            {
                                if (thaiOnly)
                                {
                                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_district_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                                }
                                else
                                {
                                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_district, DigitalLendingCreditCardResources.accept);
                                }
                                return;
                            }
                            else if (!Helper.ValidateNotNull(PickerAddressCanton))
                            {
                                if (thaiOnly)
                                {
                                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_subdistrict_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                                }
                                else
                                {
                                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_subdistrict, DigitalLendingCreditCardResources.accept);
                                }
                                return;
                            }
                            else if (!Helper.ValidateNotNull(PickerAddressPostcode))
                            {
                                if (thaiOnly)
                                {
                                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_postcode_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                                }
                                else
                                {
                                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_postcode, DigitalLendingCreditCardResources.accept);
                                }
                                return;
                            }
                        }
                        // The waiting sign is shown only on this validated path. Each early return
                        // below removes it before any dialog.
                        FullWaitingSign.ShowWaitingSign(this);
                        // The mobile number is checked remotely only after all local checks pass,
                        // so no request is sent for an incomplete form.
                        var responseData1 = await Helper.CheckmobilenumberThai(EntryMobilePhoneNumber);
                        // Only error codes starting with "X" get the generic error dialog here.
                        // Any other outcome is judged by Result in the next branch.
                        if (responseData1.IsError() && responseData1.ErrorCode.StartsWith("X"))
                        {
                            FullWaitingSign.RemoveWaitingSign(this);
                            await ErrorUtils.ShowErrorDialog(this, responseData1);
                            return;
                        }
                        else if (responseData1.Result == false)
                        {
                            // A false Result means the number was not accepted. The user gets the
                            // invalid-format wording with the "end" text, like the citizen-id
                            // format error.
                            FullWaitingSign.RemoveWaitingSign(this);
                            if (thaiOnly)
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page5_mobile_phone_number_thaionly + " " + DigitalLendingCreditCardResources.validate_message_textbox_end_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                            }
                            else
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.registerdetail_page5_mobile_phone_number + " " + DigitalLendingCreditCardResources.validate_message_textbox_end, DigitalLendingCreditCardResources.accept);
                            }
                            return;
                        }
                        else
                        {
                            // SetRegisterModel runs only after every check and the mobile
                            // verification have passed.
                            SetRegisterModel();
                        }
                    }
                }
                else
                {
                    // Declining the additional card skips all validation and SetRegisterModel and
                    // goes straight to saving the draft.
                    RegisterDetailModel.Current.CreditCardRequestDocumentPage.NeedAdditionalCard = false;
                    RegisterDetailModel.Current.CreditCardRequestDocumentPage.DontNeedAdditionalCard = true;
                }
                // The save point is set to 8 before the draft call, which sends it to the server
                // as the current progress.
                RegisterDetailModel.Current.LatestSavePoint = 8;
                // The call passes the apply type as an int, the product id, the save point and the
                // current DraftId, with null, 1 and null as the remaining arguments. Its
                // ResultValue is parsed below.
                var response1 = await SAL.PrinoMex.Current.Connection.DigitalLending_SaveDraftImage((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.ProductId, RegisterDetailModel.Current.LatestSavePoint, RegisterDetailModel.Current.DraftId, null, 1, null);
                // On any error the waiting sign is removed first, so neither the special case nor
                // the generic dialog leaves it on screen.
                if (response1.IsError())
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    // Error code M0361 sends the user back to the document step instead of showing
                    // a generic error.
                    if (response1.ErrorCode == "M0361")
                    {              
                        // The save point goes back to 3 and the local draft is rewritten before
                        // navigating, so a resumed draft restarts at the document step.
                        RegisterDetailModel.Current.LatestSavePoint = 3;
                        RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);
                        await DisplayAlert(null, thaiOnly ? DigitalLendingCreditCardResources.register_document_not_completed_thaionly : DigitalLendingCreditCardResources.register_document_not_completed, thaiOnly ? DigitalLendingCreditCardResources.accept_thaionly : DigitalLendingCreditCardResources.accept);
                        // The request-document page is pushed with a count of 2, and the method
                        // returns without reaching the NCB steps.
                        await Services.NavigationUtils.PushAndRemoveNavigationStack(this, new DigitalLendingOfCreditCardRequestDocumentPage(), 2);
                        return;
                    }
                    await ErrorUtils.ShowErrorDialog(this, response1);
                    return;
                }
                // ResultValue is trimmed and split on '|'. For example, "D123|abc" gives draftId
                // "D123". A value without '|' yields only the draft id, and the second part
                // becomes "".
                var responseValue = Helper.Trim(response1.ResultValue).Split('|');
                string draftId = responseValue != null && responseValue.Length > 0 ? Helper.Trim(responseValue[0]) : "";
                string blobUri = responseValue != null && responseValue.Length > 1 ? Helper.Trim(responseValue[1]) : "";
                // The server's draft id is used only when the model has none yet, so an existing
                // draft keeps its id.
                if (Helper.IsNoValue(RegisterDetailModel.Current.DraftId))
                {
                    RegisterDetailModel.Current.DraftId = draftId;
                }
                // The local draft is saved after the id is settled, so it carries the server draft
                // id on the first save.
                RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);
                // NCB data is fetched only when the product has no NCBEconsentDisplay value.
                // Otherwise NCBRefNo and NCBTerms are left as they are.
                if (string.IsNullOrEmpty(RegisterDetailModel.Current.Product.NCBEconsentDisplay))
                {
                    var responseData = await SAL.PrinoMex.Current.Connection.DigitalLending_GetNCBAYCAPData();
                    if (responseData.IsError())
                    {
                        // The error dialog is queued on the main thread while the waiting sign is
                        // removed straight away and the method returns.
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ErrorUtils.ShowErrorDialog(this, responseData);
                        });
                        FullWaitingSign.RemoveWaitingSign(this);
                        return;
                    }
                    // The running id and terms are trimmed before being stored for the confirm
                    // step.
                    RegisterDetailModel.Current.NCBRefNo = Helper.Trim(responseData.NCBRunningID);
                    RegisterDetailModel.Current.NCBTerms = Helper.Trim(responseData.NCBTerms);
                }
                // A successful term preload opens the confirm page on top of the current stack. A
                // failed one replaces the stack with an error result page that uses the NCB error
                // texts, a count of 1 and the Thai-only variants when thaiOnly is set.
                if (await Helper.PreloadTerm("ncb", RegisterDetailModel.Current.Product.NCBEconsentDisplay))
                {
                    await Services.NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfCreditCardRegisterDetailConfirmPage());
                }
                else
                {
                    await Services.NavigationUtils.PushAndRemoveNavigationStack(this, new DigitalLendingOfRegisterResultPage(
                    ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png"),
                    thaiOnly ? DigitalLendingCreditCardResources.register_result_error_title_thaionly : DigitalLendingCreditCardResources.register_result_error_title,
                    thaiOnly ? DigitalLendingResources.register_detail_confirm_page_ncb_error_message1_thaionly : DigitalLendingResources.register_detail_confirm_page_ncb_error_message1,
                    null,
                    thaiOnly ? DigitalLendingResources.register_detail_confirm_page_ncb_error_message3_thaionly : DigitalLendingResources.register_detail_confirm_page_ncb_error_message3,
                    thaiOnly ? DigitalLendingResources.register_detail_confirm_page_ncb_error_message4_thaionly : DigitalLendingResources.register_detail_confirm_page_ncb_error_message4,
                    thaiOnly ? DigitalLendingResources.register_result_back_to_main_page_thaionly : DigitalLendingResources.register_result_back_to_main_page), 1);
                }
                // Removed only after navigation completes, so the sign covers the whole save and
                // preload sequence.
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                // Any exception, including one from the remote calls or navigation, clears the
                // waiting sign before it is logged and shown.
                FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
      

        /// <summary>
        /// Handlers for the gender pair. Each sets the tick on the chosen option and the circle on
        /// the other, and stores the choice in the model that NextButton_Clicked validates.
        /// </summary>
        private async void LabelMale_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                imgYes1 = ImageSource.FromResource(PathImgtick);
                imgNo1 = ImageSource.FromResource(PathImgOvel);
                // Resetting both underlines clears the red marking that a failed gender check
                // applied.
                RadioButtonLineColor0.Color = (Color)Application.Current.Resources["PinkishGrayColor"];
                RadioButtonLineColor1.Color = (Color)Application.Current.Resources["PinkishGrayColor"];
                // Male and Female are written together as opposites, so the model never holds
                // both.
                RegisterDetailModel.Current.CreditCardPage5.Male = true;
                RegisterDetailModel.Current.CreditCardPage5.Female = false;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Mirror of LabelMale_Tapped: imgNo1 gets the tick and Female becomes true.
        /// </summary>
        private async void LabelFemale_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                imgYes1 = ImageSource.FromResource(PathImgOvel);
                imgNo1 = ImageSource.FromResource(PathImgtick);
                RadioButtonLineColor0.Color = (Color)Application.Current.Resources["PinkishGrayColor"];
                RadioButtonLineColor1.Color = (Color)Application.Current.Resources["PinkishGrayColor"];
                RegisterDetailModel.Current.CreditCardPage5.Male = false;
                RegisterDetailModel.Current.CreditCardPage5.Female = true;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Selects the main card's address for the additional card and hides the self-entered
        /// address block.
        /// </summary>
        private async void LabelAddressFromMaincard_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                // ClearAddress runs only for real taps. A call with a null sender or args sets the
                // option and visibility but keeps any address already entered.
                if (sender != null && e != null)
                {
                    ClearAddress();
                }
                imgYes2 = ImageSource.FromResource(PathImgtick);
                imgNo2 = ImageSource.FromResource(PathImgOvel);
                RegisterDetailModel.Current.CreditCardPage5.FromMaincard = true;
                RegisterDetailModel.Current.CreditCardPage5.SelfIdentify = false;
                // The position is saved before the block is hidden, because hiding it can move the
                // scroll view back to the top.
                SaveScrollPosition();
                VisibleAddress(false);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        /// <summary>
        /// Mirror of LabelAddressFromMaincard_Tapped: it marks the self-identified option, sets
        /// SelfIdentify and shows the address block, which NextButton_Clicked then validates.
        /// </summary>
        private async void LabelCurrentAddressSelfIdentify_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                if (sender != null && e != null)
                {
                    ClearAddress();
                }
                imgYes2 = ImageSource.FromResource(PathImgOvel);
                imgNo2 = ImageSource.FromResource(PathImgtick);
                // FromMaincard and SelfIdentify are always written as opposites.
                RegisterDetailModel.Current.CreditCardPage5.FromMaincard = false;
                RegisterDetailModel.Current.CreditCardPage5.SelfIdentify = true;
                SaveScrollPosition();
                VisibleAddress(true);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        /// <summary>
        /// Toggles whether an additional card is declined. NextButton_Clicked reads
        /// Checkboxtoggle.IsVisible to choose between full validation and recording no additional
        /// card.
        /// </summary>
        private async void Checkbox_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                // The visibility of the check mark is the only stored state of this checkbox. No
                // model field changes here.
                Checkboxtoggle.IsVisible = !Checkboxtoggle.IsVisible;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        /// <summary>
        /// Text-change handler that resets the road entry's underline to gray and its text to
        /// black.
        /// </summary>
        public void OnTextChangeCancelValidateGroup(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The colour change is posted to the main thread. Exceptions thrown there are
                    // not caught by the surrounding try, and errors here are only logged, with no
                    // dialog.
                    EntryAddressRoad.lineColorEntry.Color = EntryAddressRoad.LineGray;
                    EntryAddressRoad.txtBoxData.TextColor = EntryAddressRoad.BlackColor;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Counterpart handler that resets the group entry's underline to gray and its text to
        /// black.
        /// </summary>
        public void OnTextChangeCancelValidateRoad(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {

                    // Posted to the main thread in the same way as the road reset. Failures are
                    // only logged through Helper.DebugError.
                    EntryAddressGroup.lineColorEntry.Color = EntryAddressGroup.LineGray;
                    EntryAddressGroup.txtBoxData.TextColor = EntryAddressGroup.BlackColor;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
