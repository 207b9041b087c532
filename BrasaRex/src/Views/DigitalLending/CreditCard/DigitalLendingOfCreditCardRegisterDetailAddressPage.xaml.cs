/*
 * Collects a street address (house number, group, village, alley, road) and a four-level province
 * → district → subdistrict → postcode choice, then writes it into one of two sections of the
 * shared RegisterDetailModel.Current. The constructor stores which section to fill and picks
 * Thai-only or default labels. OnAppearing starts Loading on a background task, which posts
 * SetLayoutInitial to the main thread to clear the entries, fill the province picker and attach
 * the cascade handlers. Each picker handler turns the chosen text into an entity kept in a
 * SelectObj property, reloads the pickers below it from that entity and enables each lower picker
 * only while its parent entity is non-null. DoneButton_Clicked checks the fields in a fixed order,
 * shows one alert for the first that fails and, when all pass, copies the values into the model
 * and closes the modal page.
 */
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Custom.UIPatching;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfCreditCardRegisterDetailAddressPage : ContentPage
    {
        /// <summary>
        /// Backing field for IsIndicatorRunning; written only from main-thread callbacks in
        /// Loading.
        /// </summary>
        private bool _isIndicatorRunning;
        /// <summary>
        /// Raises PropertyChanged on each set, so XAML bindings refresh; the page is its own
        /// BindingContext.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get { return _isIndicatorRunning; }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }
        /// <summary>
        /// Chooses the model section that DoneButton_Clicked fills: Page2 writes CreditCardPage2
        /// and Page3 writes CreditCardPage3. Any other value writes nothing, but Done still closes
        /// the page.
        /// </summary>
        public DigitalLendingOfCreditCardAddressPage _AddressPage { get; set; }

        /// <summary>
        /// Entity matched to the province picker's current text. Null means nothing matched. The
        /// district lookup and list are built from it, so the district picker stays disabled while
        /// it is null.
        /// </summary>
        private BrasaRex.DTO.DigitalLending.DGLProvinceEntity SelectObjProvince { get; set; }
        /// <summary>
        /// District entity resolved inside SelectObjProvince; the subdistrict list is loaded from
        /// it.
        /// </summary>
        private BrasaRex.DTO.DigitalLending.DGLDistrictEntity SelectObjDistrict { get; set; }
        /// <summary>
        /// Subdistrict entity resolved inside SelectObjDistrict; the postcode list is loaded from
        /// it.
        /// </summary>
        private BrasaRex.DTO.DigitalLending.DGLSubDistrictEntity SelectObjSubDistrict { get; set; }
        /// <summary>
        /// Postcode entity resolved inside SelectObjSubDistrict. Nothing below depends on it, but
        /// it is the source of ZipCodeOption.
        /// </summary>
        private BrasaRex.DTO.DigitalLending.DGLZipCodeEntity SelectObjZipCode { get; set; }

        /// <summary>
        /// Fixed once in the constructor. It also decides whether DoneButton_Clicked shows
        /// Thai-only or default alert texts.
        /// </summary>
        private bool thaiOnly = false;
        public DigitalLendingOfCreditCardRegisterDetailAddressPage(DigitalLendingOfCreditCardAddressPage AddressPage)
        {
            // Thai-only labels apply only when the application is for a credit card and the
            // product's company code is exactly "ZENVARO". A null Product gives false, so the
            // default labels are used.
            thaiOnly = RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard && RegisterDetailModel.Current.Product?.CompanyCode == "ZENVARO";
            try
            {
                _AddressPage = AddressPage;
                InitializeComponent();
                // The bar is hidden; the page closes through its own Close and Done handlers.
                NavigationPage.SetHasNavigationBar(this, false);
                // Only the label texts change here; the default texts come from the XAML.
                if (thaiOnly) {
                    TitleLabel.Text = DigitalLendingCreditCardResources.registerdetail_addresspage_main_title_thaionly;
                    AddressNoLabel.Text = DigitalLendingCreditCardResources.registerdetail_addresspage_number_thaionly;
                    GroupLabel.Text = DigitalLendingCreditCardResources.registerdetail_addresspage_group_thaionly;
                    VillageLabel.Text = DigitalLendingCreditCardResources.registerdetail_addresspage_village_thaionly;
                    AlleyLabel.Text = DigitalLendingCreditCardResources.registerdetail_addresspage_alley_thaionly;
                    RoadLabel.Text = DigitalLendingCreditCardResources.registerdetail_addresspage_road_thaionly;
                    ProvinceLabel.Text = DigitalLendingCreditCardResources.registerdetail_addresspage_province_thaionly;
                    DistrictLabel.Text = DigitalLendingCreditCardResources.registerdetail_addresspage_district_thaionly;
                    SubdistrictLabel.Text = DigitalLendingCreditCardResources.registerdetail_addresspage_subdistrict_thaionly;
                    PostCodeLabel.Text = DigitalLendingCreditCardResources.registerdetail_addresspage_postcode_thaionly;
                    DoneButton.Text = DigitalLendingCreditCardResources.done_thaionly;
                }
                // Points bindings at the page itself, so IsIndicatorRunning is resolved on this
                // object.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // The task is not awaited, so this catch does not see failures inside Loading.
                // Loading logs its own exceptions.
                Task.Run(Loading);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Runs on a pool thread from Task.Run and touches the UI only through
        /// BeginInvokeOnMainThread. BeginInvokeOnMainThread only queues the work, so the finally
        /// that removes the waiting sign can run before the queued SetLayoutInitial has executed.
        /// </summary>
        private Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = true;
                });
                FullWaitingSign.ShowWaitingSign(this);
                Device.BeginInvokeOnMainThread(() =>
                {
                    // SetLayoutInitial runs on every appearance of the page. Each time it blanks
                    // the entries and rebuilds all four pickers.
                    SetLayoutInitial();
                    IsIndicatorRunning = false;
                    BindingContext = this;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
            // Nothing in the method is awaited, so it returns an already completed task.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Each SelectObj value is cleared before its picker is loaded, so every lower picker
        /// starts from a null parent. The handlers are attached before the final SelectedIndex = 0
        /// assignments, so those assignments can drive the cascade.
        /// </summary>
        void SetLayoutInitial()
        {
            EntryAddressNumber.Text = "";
            EntryAddressGroup.Text = "";
            EntryAddressVillage.Text = "";
            EntryAddressAlley.Text = "";
            EntryAddressRoad.Text = "";

            SelectObjProvince = null;
            // Only the province list comes straight from the server response; every lower list is
            // built from the entity chosen one level up.
            Helper.LoadPickerOfProvince(this.PickerAddressProvince.ctrPicker, RegisterDetailModel.Current.ResponseDataAddressList.Provinces, true);
            // Province handler. It resolves the chosen province, then resets district, subdistrict
            // and postcode to their first items.
            this.PickerAddressProvince.ctrPicker.SelectedIndexChanged += (sender, e) => {
                string SelectedItemIndexProvince = "";
                try
                {
                    // If the sender is not a PickerPatching, the cast gives null. The next line
                    // then throws and the catch logs it, and the finally still runs with empty
                    // text.
                    PickerPatching PickerProject = sender as PickerPatching;
                    // The bounds check turns -1 (no selection) or an index past the reloaded Items
                    // into "". For example, with 3 items and SelectedIndex 3, the text is "".
                    SelectedItemIndexProvince = (PickerProject.SelectedIndex > -1 && PickerProject.SelectedIndex < PickerProject.Items.Count) ? Helper.Trim(PickerProject.Items[PickerProject.SelectedIndex]) : "";
                    SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, SelectedItemIndexProvince, false);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
                finally
                {
                    // This is in finally so the label and lower pickers update even when the
                    // lookup threw. In that case the text is "" and SelectObjProvince keeps its
                    // earlier value.
                    this.PickerAddressProvince.lblDisplayData.Text = SelectedItemIndexProvince;
                    Helper.LoadPickerOfDistrict(this.PickerAddressDistrict.ctrPicker, SelectObjProvince, true);
                    // Setting index 0 selects the first district. If the index actually changes,
                    // the district handler runs and updates SelectObjDistrict before the next line
                    // reads it.
                    this.PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                    // SelectObjDistrict is read after the district index change above, so the
                    // subdistrict list comes from whatever district is current at that point.
                    Helper.LoadPickerOfSubDistrict(this.PickerAddressCanton.ctrPicker, SelectObjDistrict, true);
                    this.PickerAddressCanton.ctrPicker.SelectedIndex = 0;
                    Helper.LoadPickerOfZipCode(this.PickerAddressPostcode.ctrPicker, SelectObjSubDistrict, true);
                    this.PickerAddressPostcode.ctrPicker.SelectedIndex = 0;
                    // Each lower picker is enabled only when its parent entity is non-null. For
                    // example, an unmatched province leaves SelectObjProvince null, so the
                    // district picker is disabled.
                    this.PickerAddressDistrict.IsEnabled = (SelectObjProvince != null);
                    this.PickerAddressCanton.IsEnabled = (SelectObjDistrict != null);
                    this.PickerAddressPostcode.IsEnabled = (SelectObjSubDistrict != null);
                }
            };

            SelectObjDistrict = null;
            Helper.LoadPickerOfDistrict(this.PickerAddressDistrict.ctrPicker, SelectObjProvince, true);
            // District handler. It has the same structure as the province handler but starts the
            // cascade one level lower, at subdistrict.
            this.PickerAddressDistrict.ctrPicker.SelectedIndexChanged += (sender, e) => {
                string SelectedItemIndexDistrict = "";
                try
                {
                    PickerPatching PickerProject = sender as PickerPatching;
                    SelectedItemIndexDistrict = (PickerProject.SelectedIndex > -1 && PickerProject.SelectedIndex < PickerProject.Items.Count) ? Helper.Trim(PickerProject.Items[PickerProject.SelectedIndex]) : "";
                    // The lookup searches only inside SelectObjProvince. With a null province it
                    // depends on how GetDistrict handles null; any exception lands in the catch.
                    SelectObjDistrict = Helper.GetDistrict(SelectObjProvince, SelectedItemIndexDistrict, false);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
                finally
                {
                    this.PickerAddressDistrict.lblDisplayData.Text = SelectedItemIndexDistrict;
                    Helper.LoadPickerOfSubDistrict(this.PickerAddressCanton.ctrPicker, SelectObjDistrict, true);
                    this.PickerAddressCanton.ctrPicker.SelectedIndex = 0;
                    Helper.LoadPickerOfZipCode(this.PickerAddressPostcode.ctrPicker, SelectObjSubDistrict, true);
                    this.PickerAddressPostcode.ctrPicker.SelectedIndex = 0;
                    // Province enablement is never changed; all four handlers refresh the same
                    // three lower pickers.
                    this.PickerAddressDistrict.IsEnabled = (SelectObjProvince != null);
                    this.PickerAddressCanton.IsEnabled = (SelectObjDistrict != null);
                    this.PickerAddressPostcode.IsEnabled = (SelectObjSubDistrict != null);
                }
            };

            SelectObjSubDistrict = null;
            Helper.LoadPickerOfSubDistrict(this.PickerAddressCanton.ctrPicker, SelectObjDistrict, true);
            // Subdistrict handler. It reloads only the postcode list from the newly resolved
            // subdistrict.
            this.PickerAddressCanton.ctrPicker.SelectedIndexChanged += (sender, e) => {
                string SelectedItemIndexSubDistrict = "";
                try
                {
                    PickerPatching PickerProject = sender as PickerPatching;
                    SelectedItemIndexSubDistrict = (PickerProject.SelectedIndex > -1 && PickerProject.SelectedIndex < PickerProject.Items.Count) ? Helper.Trim(PickerProject.Items[PickerProject.SelectedIndex]) : "";
                    SelectObjSubDistrict = Helper.GetSubDistrict(SelectObjDistrict, SelectedItemIndexSubDistrict, false);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
                finally
                {
                    this.PickerAddressCanton.lblDisplayData.Text = SelectedItemIndexSubDistrict;
                    Helper.LoadPickerOfZipCode(this.PickerAddressPostcode.ctrPicker, SelectObjSubDistrict, true);
                    this.PickerAddressPostcode.ctrPicker.SelectedIndex = 0;
                    this.PickerAddressDistrict.IsEnabled = (SelectObjProvince != null);
                    this.PickerAddressCanton.IsEnabled = (SelectObjDistrict != null);
                    this.PickerAddressPostcode.IsEnabled = (SelectObjSubDistrict != null);
                }
            };

            SelectObjZipCode = null;
            Helper.LoadPickerOfZipCode(this.PickerAddressPostcode.ctrPicker, SelectObjSubDistrict, true);
            // Postcode handler. This is the last level, so it reloads no other picker and only
            // refreshes the label and the enabled states.
            this.PickerAddressPostcode.ctrPicker.SelectedIndexChanged += (sender, e) => {
                string SelectedItemIndexZipCode = "";
                try
                {
                    PickerPatching PickerProject = sender as PickerPatching;
                    SelectedItemIndexZipCode = (PickerProject.SelectedIndex > -1 && PickerProject.SelectedIndex < PickerProject.Items.Count) ? Helper.Trim(PickerProject.Items[PickerProject.SelectedIndex]) : "";
                    SelectObjZipCode = Helper.GetZipCode(SelectObjSubDistrict, SelectedItemIndexZipCode, false);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
                finally
                {
                    this.PickerAddressPostcode.lblDisplayData.Text = SelectedItemIndexZipCode;
                    this.PickerAddressDistrict.IsEnabled = (SelectObjProvince != null);
                    this.PickerAddressCanton.IsEnabled = (SelectObjDistrict != null);
                    this.PickerAddressPostcode.IsEnabled = (SelectObjSubDistrict != null);
                }
            };

            // Selects the first entry of each picker in top-down order. Any handler whose index
            // changes then cascades into the pickers below it.
            this.PickerAddressProvince.ctrPicker.SelectedIndex = 0;
            this.PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
            this.PickerAddressCanton.ctrPicker.SelectedIndex = 0;
            this.PickerAddressPostcode.ctrPicker.SelectedIndex = 0;
            // Repeats the enable rule here because a handler may not have run if an index was
            // already 0.
            this.PickerAddressDistrict.IsEnabled = (SelectObjProvince != null);
            this.PickerAddressCanton.IsEnabled = (SelectObjDistrict != null);
            this.PickerAddressPostcode.IsEnabled = (SelectObjSubDistrict != null);
        }

        /// <summary>
        /// Leaves the model untouched. PopModalAsync is not awaited, so the catch only sees
        /// exceptions thrown before it returns.
        /// </summary>
        void CloseButton_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Copies the entries and the resolved entities into CreditCardPage2. Each entity becomes a
        /// SelectOptionModel with its id in both Key and Value; a null entity is stored as a null
        /// option.
        /// </summary>
        void SetRegisterModelPage2()
        {
            RegisterDetailModel.Current.CreditCardPage2.AddressNumber = EntryAddressNumber.Text;
            RegisterDetailModel.Current.CreditCardPage2.AddressGroup = EntryAddressGroup.Text;
            RegisterDetailModel.Current.CreditCardPage2.AddressVillage = EntryAddressVillage.Text;
            RegisterDetailModel.Current.CreditCardPage2.AddressSoi = EntryAddressAlley.Text;
            RegisterDetailModel.Current.CreditCardPage2.AddressRoad = EntryAddressRoad.Text;
            RegisterDetailModel.Current.CreditCardPage2.ProvinceOption = (SelectObjProvince == null) ? null : new SelectOptionModel() { Key = SelectObjProvince.ProvinceId, Value = SelectObjProvince.ProvinceId, NameTh = SelectObjProvince.NameTh, NameEn = SelectObjProvince.NameEn };
            RegisterDetailModel.Current.CreditCardPage2.DistrictOption = (SelectObjDistrict == null) ? null : new SelectOptionModel() { Key = SelectObjDistrict.DistrictId, Value = SelectObjDistrict.DistrictId, NameTh = SelectObjDistrict.NameTh, NameEn = SelectObjDistrict.NameEn };
            RegisterDetailModel.Current.CreditCardPage2.SubDistrictOption = (SelectObjSubDistrict == null) ? null : new SelectOptionModel() { Key = SelectObjSubDistrict.SubDistrictId, Value = SelectObjSubDistrict.SubDistrictId, NameTh = SelectObjSubDistrict.NameTh, NameEn = SelectObjSubDistrict.NameEn };
            // For the postcode, Key is ZipcodeId, while Value and both names all hold the Zipcode
            // text, because the entity supplies no separate Thai or English name here.
            RegisterDetailModel.Current.CreditCardPage2.ZipCodeOption = (SelectObjZipCode == null) ? null : new SelectOptionModel() { Key = SelectObjZipCode.ZipcodeId, Value = SelectObjZipCode.Zipcode, NameTh = SelectObjZipCode.Zipcode, NameEn = SelectObjZipCode.Zipcode };
        }

        /// <summary>
        /// Same mapping as SetRegisterModelPage2, written into CreditCardPage3 instead. Changes to
        /// the field mapping must be made in both methods.
        /// </summary>
        void SetRegisterModelPage3()
        {
            RegisterDetailModel.Current.CreditCardPage3.AddressNumber = EntryAddressNumber.Text;
            RegisterDetailModel.Current.CreditCardPage3.AddressGroup = EntryAddressGroup.Text;
            RegisterDetailModel.Current.CreditCardPage3.AddressVillage = EntryAddressVillage.Text;
            RegisterDetailModel.Current.CreditCardPage3.AddressSoi = EntryAddressAlley.Text;
            RegisterDetailModel.Current.CreditCardPage3.AddressRoad = EntryAddressRoad.Text;
            RegisterDetailModel.Current.CreditCardPage3.ProvinceOption = (SelectObjProvince == null) ? null : new SelectOptionModel() { Key = SelectObjProvince.ProvinceId, Value = SelectObjProvince.ProvinceId, NameTh = SelectObjProvince.NameTh, NameEn = SelectObjProvince.NameEn };
            RegisterDetailModel.Current.CreditCardPage3.DistrictOption = (SelectObjDistrict == null) ? null : new SelectOptionModel() { Key = SelectObjDistrict.DistrictId, Value = SelectObjDistrict.DistrictId, NameTh = SelectObjDistrict.NameTh, NameEn = SelectObjDistrict.NameEn };
            RegisterDetailModel.Current.CreditCardPage3.SubDistrictOption = (SelectObjSubDistrict == null) ? null : new SelectOptionModel() { Key = SelectObjSubDistrict.SubDistrictId, Value = SelectObjSubDistrict.SubDistrictId, NameTh = SelectObjSubDistrict.NameTh, NameEn = SelectObjSubDistrict.NameEn };
            RegisterDetailModel.Current.CreditCardPage3.ZipCodeOption = (SelectObjZipCode == null) ? null : new SelectOptionModel() { Key = SelectObjZipCode.ZipcodeId, Value = SelectObjZipCode.Zipcode, NameTh = SelectObjZipCode.Zipcode, NameEn = SelectObjZipCode.Zipcode };
        }

        /// <summary>
        /// async void event handler: exceptions after an await are caught by its own try and
        /// logged. Checks run in order, and only the first failure produces an alert. Each alert
        /// text is the textbox or picker prefix, a space, and that field's label, using the
        /// Thai-only set when thaiOnly is set.
        /// </summary>
        async void DoneButton_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Of the text entries, only the house number is checked; group, village, alley and
                // road may be empty.
                if (!Helper.ValidateNotNull(this.EntryAddressNumber))
                {
                    if (thaiOnly)
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + ' ' + DigitalLendingCreditCardResources.registerdetail_addresspage_number_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                    }
                    else
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + ' ' + DigitalLendingCreditCardResources.registerdetail_addresspage_number, DigitalLendingCreditCardResources.accept);
                    }
                }
                else if (!Helper.ValidateNotNull(this.PickerAddressProvince))
                {
                    if (thaiOnly)
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker_thaionly + ' ' + DigitalLendingCreditCardResources.registerdetail_addresspage_province_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                    }
                    else
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + ' ' + DigitalLendingCreditCardResources.registerdetail_addresspage_province, DigitalLendingCreditCardResources.accept);
                    }
                }
                else if (!Helper.ValidateNotNull(this.PickerAddressDistrict))
                {
                    if (thaiOnly)
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker_thaionly + ' ' + DigitalLendingCreditCardResources.registerdetail_addresspage_district_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                    }
                    else
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + ' ' + DigitalLendingCreditCardResources.registerdetail_addresspage_district, DigitalLendingCreditCardResources.accept);
                    }
                }
                else if (!Helper.ValidateNotNull(this.PickerAddressCanton))
                {
                    if (thaiOnly)
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker_thaionly + ' ' + DigitalLendingCreditCardResources.registerdetail_addresspage_subdistrict_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                    }
                    else
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + ' ' + DigitalLendingCreditCardResources.registerdetail_addresspage_subdistrict, DigitalLendingCreditCardResources.accept);
                    }
                }
                else if (!Helper.ValidateNotNull(this.PickerAddressPostcode))
                {
                    if (thaiOnly)
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker_thaionly + ' ' + DigitalLendingCreditCardResources.registerdetail_addresspage_postcode_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                    }
                    else
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + ' ' + DigitalLendingCreditCardResources.registerdetail_addresspage_postcode, DigitalLendingCreditCardResources.accept);
                    }
                }
                else
                {
                    // The model is written only after every check passes, so a failed check leaves
                    // both the model and the page as they are.
                    if (this._AddressPage == DigitalLendingOfCreditCardAddressPage.Page2)
                    {
                        SetRegisterModelPage2();
                    }
                    else if (this._AddressPage == DigitalLendingOfCreditCardAddressPage.Page3)
                    {
                        SetRegisterModelPage3();
                    }
                    // The page closes only on this success path; every failed check leaves it open
                    // for correction.
                    await Navigation.PopModalAsync();
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
