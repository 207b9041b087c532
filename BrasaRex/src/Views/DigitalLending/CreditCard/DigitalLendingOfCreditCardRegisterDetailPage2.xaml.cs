/*
 * Runs the second step of a credit-card application, where the applicant gives a current address,
 * ownership status, monthly payment, length of stay and phone. The address is either the
 * house-registration one or a self-entered one, chosen by two taps. Each tap swaps the radio
 * images and toggles the address block and two flags in the shared RegisterDetailModel.Current.
 * The tap also records the scroll position so the Scrolled handler can undo a jump to the top. The
 * edit button writes the page's values to the model, loads the address list and opens the address
 * page as a modal, and OnAppearing refreshes the address text from the model. The next button
 * validates the fields in a fixed order, copies them into the model, saves a server draft at save
 * point 5 and pushes page 3.
 */
using System;
using BrasaRex.SAL;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using BrasaRex.Services;
using BrasaRex.Resources;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
    public partial class DigitalLendingOfCreditCardRegisterDetailPage2 : ContentPage
    {
        /// <summary>
        /// Embedded-resource image for the unselected choice. The tap handlers give it to whichever
        /// of imgYes or imgNo is not chosen.
        /// </summary>
        private const string PathImgOvel = "BrasaRex.Images.Common.multiSelectCircle.png";
        /// <summary>
        /// Embedded-resource image for the selected choice. The tap handlers give it to the chosen
        /// option's image property.
        /// </summary>
        private const string PathImgtick = "BrasaRex.Images.Common.radio_Button.png";
        /// <summary>
        /// Thai-only texts apply only to credit-card applications of the ZENVARO issuer.
        /// </summary>
        private readonly bool thaiOnly = RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard && RegisterDetailModel.Current.Product?.CompanyCode == "ZENVARO";
        private ImageSource _imgYes;
        /// <summary>
        /// The setter raises OnPropertyChanged. Because BindingContext is the page itself, the
        /// bound XAML image refreshes as soon as a tap handler assigns it.
        /// </summary>
        public ImageSource imgYes { get => _imgYes; set { _imgYes = value; OnPropertyChanged(); } }
        private ImageSource _imgNo;
        /// <summary>
        /// This is the counterpart of imgYes and follows the same notification rule. The tap
        /// handlers always set both images together, so exactly one of them shows the selected
        /// marker.
        /// </summary>
        public ImageSource imgNo { get => _imgNo; set { _imgNo = value; OnPropertyChanged(); } }
        private BrasaRex.DTO.DigitalLending.DGLProvinceEntity SelectObjProvince { get; set; }
        private BrasaRex.DTO.DigitalLending.DGLDistrictEntity SelectObjDistrict { get; set; }
        private BrasaRex.DTO.DigitalLending.DGLSubDistrictEntity SelectObjSubDistrict { get; set; }
        private BrasaRex.DTO.DigitalLending.DGLZipCodeEntity SelectObjZipCode { get; set; }
        private string _addressBinding;
        /// <summary>
        /// The setter raises no change notification. For that reason UpdateDialogAddress calls
        /// OnPropertyChanged("AddressBinding") itself after each assignment.
        /// </summary>
        public string AddressBinding { get => _addressBinding; set => _addressBinding = value; }
        private bool IsFristLoad = true;
        private readonly System.Collections.ObjectModel.ObservableCollection<string> AddressStatusList = new System.Collections.ObjectModel.ObservableCollection<string>();
        private readonly System.Collections.Generic.List<BrasaRex.DTO.DigitalLending.DGLLovEntity> AddressStatusListForCheck = new System.Collections.Generic.List<BrasaRex.DTO.DigitalLending.DGLLovEntity>();
        /// <summary>
        /// Holds the last non-top scroll offset saved by SaveScrollPosition.
        /// ScrollViewList_Scrolled scrolls back to it.
        /// </summary>
        private double _lastScrollPosY;
        /// <summary>
        /// Counts how many more Scrolled events may still correct a jump to the top.
        /// SaveScrollPosition resets it to 10, and each Scrolled event lowers it by one until it
        /// reaches 0.
        /// </summary>
        private int _scrollingOnLayoutChange;

        /// <summary>
        /// Records a scroll position above 1 so the next Scrolled events can restore it if showing
        /// or hiding the address block sends the view back to the top.
        /// </summary>
        private void SaveScrollPosition()
        {
            // A position of 1 or less is not saved, and the earlier offset and counter are kept.
            // For example, at ScrollY 0.5 the method changes nothing.
            if (ScrollViewList.ScrollY > 1)
            {
                _lastScrollPosY = ScrollViewList.ScrollY;
                _scrollingOnLayoutChange = 10;
            }
        }

        /// <summary>
        /// A jump to the top is corrected only while the counter is positive. Example: with 420
        /// saved and the count at 10, an event at ScrollY 0 lowers the count to 9 and scrolls back
        /// to 420 without animation. Once 10 events have passed, scrolling to the top is left
        /// alone.
        /// </summary>
        private void ScrollViewList_Scrolled(object sender, ScrolledEventArgs e)
        {
            if (_scrollingOnLayoutChange > 0)
            {
                _scrollingOnLayoutChange--;
                // A position within 1 unit of the top counts as the layout change having reset the
                // view. Any other offset is treated as the user's own scrolling and is kept.
                if (Math.Abs(ScrollViewList.ScrollY) < 1)
                {
                    ScrollViewList.ScrollToAsync(0, _lastScrollPosY, false);
                }
            }
        }

        /// <summary>
        /// Whether the self-entered address block is shown.
        /// </summary>
        private bool VisibleAddress()
        {
            // NextButton_Clicked uses this getter to decide whether the self-entered address
            // fields must be validated.
            return AddressLayout.IsVisible;
        }

        /// <summary>
        /// This setter overload is called by the two tap handlers, each time after
        /// SaveScrollPosition.
        /// </summary>
        private void VisibleAddress(bool visible)
        {
            AddressLayout.IsVisible = visible;
        }

        /// <summary>
        /// BindingContext is set to the page itself so the XAML can bind to imgYes, imgNo and
        /// AddressBinding. SetLayoutInitial runs last, after the components and the binding context
        /// exist.
        /// </summary>
        public DigitalLendingOfCreditCardRegisterDetailPage2()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
            SetLayoutInitial();
        }

        // Back from the address page (a modal), the address it wrote to the model is shown.
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This also runs on the first appearance, so the address text is filled before the
            // user ever opens the editor.
            UpdateDialogAddress();
        }

        #region Event Click
        /// <summary>
        /// Each check awaits its alert and then returns, so only the first failing field is
        /// reported. Each message joins a generic prefix and the field's label. When thaiOnly is
        /// set, every text, including the button text, comes from the _thaionly resources.
        /// </summary>
        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                //ปัจจุบันอยู่ที่
                if (Helper.IsNoValue(AddressBinding))
                {
                    if (thaiOnly)
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page2_current_address_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                    }
                    else
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.registerdetail_page2_current_address, DigitalLendingCreditCardResources.accept);
                    }
                    return;
                }
                if (!Helper.ValidateNotNull(PickerAddressStatus))
                {
                    if (thaiOnly)
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page2_current_address_status_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                    }
                    else
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_page2_current_address_status, DigitalLendingCreditCardResources.accept);
                    }
                    return;
                }
                // The monthly payment is required only while PayMonthyBox is shown. When the box
                // is hidden, an empty entry passes.
                if ((PayMonthyBox.IsVisible) && !Helper.ValidateNotNull(EntryPayMonthy))
                {
                    if (thaiOnly)
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page2_current_addresspay_monthy0_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                    }
                    else
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.registerdetail_page2_current_addresspay_monthy0, DigitalLendingCreditCardResources.accept);
                    }
                    return;
                }
                // At least one of year or month must be given; for example, year "2" with an empty
                // month passes. The without-red-line checks leave the lines alone, and both lines
                // are turned red only when both entries are empty.
                if (!Helper.ValidateNotNullWithoutRedLine(EntryCurrentAddressDurationYearTime)
                    && !Helper.ValidateNotNullWithoutRedLine(EntryCurrentAddressDurationMonthTime))
                {
                    EntryCurrentAddressDurationYearTime.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                    EntryCurrentAddressDurationMonthTime.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;

                    if (thaiOnly)
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page2_current_address_duration_thaionly, DigitalLendingCreditCardResources.accept_thaionly);

                    }
                    else
                    {

                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.registerdetail_page2_current_address_duration, DigitalLendingCreditCardResources.accept);
                    }
                    return;
                }
                //มากกว่า 11 เดือน
                if (Helper.ObjToInt(EntryCurrentAddressDurationMonthTime.Text) > 11)
                {
                    // Months must run from 0 to 11. Example: year 0 with month 12 is rejected, and
                    // the user must enter 1 year and 0 months. The year value is not range-checked
                    // here.
                    EntryCurrentAddressDurationMonthTime.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                    if (thaiOnly)
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " + DigitalLendingCreditCardResources.month_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page2_current_address_duration_thaionly + " " + DigitalLendingCreditCardResources.displayalert_overmonth_end_thaionly, DigitalLendingCreditCardResources.accept_thaionly);

                    }
                    else
                    {

                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.month + " " + DigitalLendingCreditCardResources.registerdetail_page2_current_address_duration + " " + DigitalLendingCreditCardResources.displayalert_overmonth_end, DigitalLendingCreditCardResources.accept);

                    }
                    return;
                }

                // These five address checks run only when the self-entered block is visible. They
                // go in this order: house number, province, district, sub-district, postcode.
                if (VisibleAddress())
                {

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
                    if (!Helper.ValidateNotNull(PickerAddressProvince))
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
                    if (!Helper.ValidateNotNull(PickerAddressDistrict))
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
                    if (!Helper.ValidateNotNull(PickerAddressCanton))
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
                    if (!Helper.ValidateNotNull(PickerAddressPostcode))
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

                // The model is filled before the save. LatestSavePoint is set to 5 before the call
                // because the call sends that value to the server.
                SetRegisterModel();

                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);
                RegisterDetailModel.Current.LatestSavePoint = 5;

                var result = await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.ProductId, RegisterDetailModel.Current.LatestSavePoint, RegisterDetailModel.Current.DraftId, null, 1, null);
                // On any error this method returns without reaching page 3. Only error code M0361
                // gets its own handling.
                if (result.IsError())
                {
                    if (result.ErrorCode == "M0361")
                    {
                        // The save point drops back to 3 and the draft is stored locally. After
                        // the alert, PushAndRemoveNavigationStack with 2 moves the user to the
                        // request-document page in place of continuing to page 3.
                        RegisterDetailModel.Current.LatestSavePoint = 3;
                        RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);
                        await DisplayAlert(null, thaiOnly ? DigitalLendingCreditCardResources.register_document_not_completed_thaionly : DigitalLendingCreditCardResources.register_document_not_completed, thaiOnly ? DigitalLendingCreditCardResources.accept_thaionly : DigitalLendingCreditCardResources.accept);
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new DigitalLendingOfCreditCardRequestDocumentPage(), 2);
                    }
                    else
                    {
                        // For all other errors the waiting sign is removed before the error
                        // dialog, so the dialog is not covered.
                        BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                        await ErrorUtils.ShowErrorDialog(this, result);
                    }
                    return;
                }
                // ResultValue is trimmed and split on '|', and the first segment is the confirm
                // ID. Example: "A1|B2" gives "A1".
                var resultValueSplit = Helper.Trim(result.ResultValue).Split('|');
                string confirmID = resultValueSplit != null && resultValueSplit.Length >= 1 ? Helper.Trim(resultValueSplit[0]) : "";
                // The returned ID is kept only when the model has no DraftId yet. An existing
                // draft keeps its ID when the page is submitted again.
                if (Helper.IsNoValue(RegisterDetailModel.Current.DraftId))
                {
                    RegisterDetailModel.Current.DraftId = confirmID;
                }
                // Page 3  
                RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);
                // The local draft saved just above already holds the new DraftId and save point 5,
                // so page 3 starts from the updated model.
                await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfCreditCardRegisterDetailPage3());
                // On this success path the waiting sign is removed after page 3 has been
                // pushed. Other errors and exceptions remove it before the error dialog.
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                // This catches throws from validation, SetRegisterModel, the save call or
                // navigation. The waiting sign is removed before the error dialog so the dialog
                // can be seen.
                Helper.DebugError(this, ex);
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }

        }

        #region AddAddress
        /// <summary>
        /// Chooses the house-registration address. The two model flags are always set as opposites.
        /// </summary>
        private async void LabelAccordingHouseRegistration_Tapped(object sender, EventArgs e)
        {
            try
            {
                // A real tap passes a non-null sender and e, which clears the typed address. A
                // call with null arguments skips the clearing, so existing entries stay.
                if (sender != null && e != null)
                {
                    ClearAddress();
                }
                imgYes = ImageSource.FromResource(PathImgtick);
                imgNo = ImageSource.FromResource(PathImgOvel);

                // The offset is saved before the address block is hidden, because collapsing it
                // can send the view to the top. The Scrolled handler then restores the offset.
                SaveScrollPosition();
                VisibleAddress(false);
                RegisterDetailModel.Current.CreditCardPage2.AccordingHouseRegistration = true;
                RegisterDetailModel.Current.CreditCardPage2.SelfIdentify = false;

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        /// <summary>
        /// This mirrors the house-registration handler. It swaps the images, shows the address
        /// block and sets SelfIdentify in place of AccordingHouseRegistration.
        /// </summary>
        private async void LabelSelfIdentify_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (sender != null && e != null)
                {
                    ClearAddress();
                }
                imgYes = ImageSource.FromResource(PathImgOvel);
                imgNo = ImageSource.FromResource(PathImgtick);

                // Showing the block can also reset the scroll position, so the offset is saved
                // first, as in the other handler.
                SaveScrollPosition();
                VisibleAddress(true);
                RegisterDetailModel.Current.CreditCardPage2.AccordingHouseRegistration = false;
                RegisterDetailModel.Current.CreditCardPage2.SelfIdentify = true;

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        #endregion AddAddress

        #endregion Event Click

        #region Function
        /// <summary>
        /// Copies the page values into CreditCardPage2 of the shared model. Both NextButton_Clicked
        /// and EditButton_Tapped call it before they leave the page.
        /// </summary>
        private void SetRegisterModel()
        {
            try
            {
                //ปัจจุบันอยู่ที่
                var AddressStatus = Helper.GetLovMapping(RegisterDetailModel.Current.ResponseDataLovList, "OWNER_SHIP", Helper.ObjToStr(PickerAddressStatus.SelectedItem));
                // The status picker's displayed text is looked up in the OWNER_SHIP list of
                // values. If no entry matches, the stored status is null; otherwise DglLovId is
                // used as both Key and Value.
                RegisterDetailModel.Current.CreditCardPage2.AddressStatus = AddressStatus == null ? null : new SelectOptionModel
                {
                    Key = AddressStatus.DglLovId,
                    Value = AddressStatus.DglLovId,
                    NameTh = AddressStatus.NameTh,
                    NameEn = AddressStatus.NameEn
                };
                // The payment, duration and phone entries are stored trimmed. The address part
                // entries below are stored as typed.
                RegisterDetailModel.Current.CreditCardPage2.PayMonthy = Helper.Trim(EntryPayMonthy.Text);
                RegisterDetailModel.Current.CreditCardPage2.CurrentAddressDurationOfYear = Helper.Trim(EntryCurrentAddressDurationYearTime.Text);
                RegisterDetailModel.Current.CreditCardPage2.CurrentAddressDurationOfMonth = Helper.Trim(EntryCurrentAddressDurationMonthTime.Text);
                RegisterDetailModel.Current.CreditCardPage2.CurrentAddressPhoneNumber = Helper.Trim(EntryCurrentAddressPhoneNumber.Text);
                RegisterDetailModel.Current.CreditCardPage2.CurrentAddressPhoneNumberExt = Helper.Trim(EntryCurrentAddressPhoneNumberExt.Text);
                RegisterDetailModel.Current.CreditCardPage2.AddressNumberHr = EntryAddressNumber.Text;
                RegisterDetailModel.Current.CreditCardPage2.AddressGroupHr = EntryAddressGroup.Text;
                RegisterDetailModel.Current.CreditCardPage2.AddressVillageHr = EntryAddressVillage.Text;
                RegisterDetailModel.Current.CreditCardPage2.AddressSoiHr = EntryAddressAlley.Text;
                RegisterDetailModel.Current.CreditCardPage2.AddressRoadHr = EntryAddressRoad.Text;
                // Province, district and sub-district use their ID as both Key and Value. A null
                // selection is stored as a null option.
                RegisterDetailModel.Current.CreditCardPage2.ProvinceOptionHr = SelectObjProvince == null ? null : new SelectOptionModel
                {
                    Key = SelectObjProvince.ProvinceId,
                    Value = SelectObjProvince.ProvinceId,
                    NameTh = SelectObjProvince.NameTh,
                    NameEn = SelectObjProvince.NameEn
                };
                RegisterDetailModel.Current.CreditCardPage2.DistrictOptionHr = SelectObjDistrict == null ? null : new SelectOptionModel
                {
                    Key = SelectObjDistrict.DistrictId,
                    Value = SelectObjDistrict.DistrictId,
                    NameTh = SelectObjDistrict.NameTh,
                    NameEn = SelectObjDistrict.NameEn
                };
                RegisterDetailModel.Current.CreditCardPage2.SubDistrictOptionHr = SelectObjSubDistrict == null ? null : new SelectOptionModel
                {
                    Key = SelectObjSubDistrict.SubDistrictId,
                    Value = SelectObjSubDistrict.SubDistrictId,
                    NameTh = SelectObjSubDistrict.NameTh,
                    NameEn = SelectObjSubDistrict.NameEn
                };
                // The zip code uses a different mapping from the other options. ZipcodeId is the
                // Key, and the zip code text is the Value and both names.
                RegisterDetailModel.Current.CreditCardPage2.ZipCodeOptionHr = SelectObjZipCode == null ? null : new SelectOptionModel
                {
                    Key = SelectObjZipCode.ZipcodeId,
                    Value = SelectObjZipCode.Zipcode,
                    NameTh = SelectObjZipCode.Zipcode,
                    NameEn = SelectObjZipCode.Zipcode
                };
            }
            catch (Exception e)
            {
                // Exceptions are only logged, so the caller goes on with whatever fields were set
                // before the throw.
                Helper.DebugError(this, e);
            }
        }
        /// <summary>
        /// The page's values are written to the model first so they survive the trip to the modal
        /// address page. The address list for the apply type is loaded into the model, the waiting
        /// sign is removed, and only then is the modal pushed.
        /// </summary>
        public async void EditButton_Tapped(object sender, EventArgs e)
        {
            BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);
            SetRegisterModel();
            RegisterDetailModel.Current.ResponseDataAddressList = await PrinoMex.Current.Connection.DigitalLending_ListDGLAddressValue((int)RegisterDetailModel.Current.ApplyType, null);
            BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            await Navigation.PushModalAsync(new DigitalLendingOfCreditCardRegisterDetailAddressPage(DigitalLendingOfCreditCardAddressPage.Page2));

        }
        /// <summary>
        /// Picks the text shown for the current address. If CreditCardPage2.ProvinceOption is empty
        /// or a please-select option, the KYC address of type "C" is formatted. Otherwise the
        /// model's FormatFullAddressEdit text is shown.
        /// </summary>
        private void UpdateDialogAddress()
        {
            if (SelectOptionModel.IsOptionOfNullOrPleaseSelect(RegisterDetailModel.Current.CreditCardPage2.ProvinceOption))
            {
                var Address = RegisterDetailModel.GetKYCAddress(RegisterDetailModel.Current, "C");
                AddressBinding = RegisterDetailModel.GetFullAddressZENVARO(Address);
                OnPropertyChanged("AddressBinding");
            }
            else
            {
                AddressBinding = RegisterDetailModel.Current.CreditCardPage2.FormatFullAddressEdit;
                OnPropertyChanged("AddressBinding");
            }
        }
        #endregion Function


    }
}
