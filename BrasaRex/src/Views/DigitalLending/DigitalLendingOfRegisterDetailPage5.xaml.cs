/*
 * Backs a loan-application form page that collects a reference person, a person who accepts
 * debt-collection contact, and that second person's address. When the page first appears, Loading
 * fetches the option lists and the address data into the shared RegisterDetailModel.Current. It
 * then runs SetLayoutInitial on the main thread, which fills the pickers and entries from the
 * values already saved in RegisterDetailModel.Current.Page5. SetRegisterModel does the reverse,
 * copying the current control contents back into Page5. Separately, focusing any field posts that
 * field's name under "ApplyIFin" through PrinoMex.Current.
 */
namespace BrasaRex.Views.DigitalLending {
    using BrasaRex.DTO.DigitalLending;
    using BrasaRex.Resources;
    using BrasaRex.SAL;
    using BrasaRex.Services;
    using BrasaRex.Views.Custom;
    using Rg.Plugins.Popup.Extensions;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfRegisterDetailPage5 : ContentPage {
        #region BindableProperty "IsIndicatorRunning"
        /// <summary>
        /// Drives the busy indicator through binding. Loading runs on a pool thread, so it changes
        /// this value only inside Device.BeginInvokeOnMainThread callbacks.
        /// </summary>
        private bool _isIndicatorRunning = false;
        public bool IsIndicatorRunning {
            get => this._isIndicatorRunning;
            set {
                this._isIndicatorRunning = value;
                OnPropertyChanged();
            }
        }
        #endregion
        #region BindableProperty "imgYes0"
        /// <summary>
        /// The imgYes/imgNo pairs are bound image sources for two yes/no choices, numbered 0 and 1.
        /// Each setter raises PropertyChanged so a bound image refreshes when its source is
        /// swapped.
        /// </summary>
        private ImageSource _imgyes0;
        public ImageSource imgYes0 {
            get => this._imgyes0;
            set {
                this._imgyes0 = value;
                OnPropertyChanged();
            }
        }
        #endregion
        #region BindableProperty "imgNo0"
        private ImageSource _imgno0;
        public ImageSource imgNo0 {
            get => this._imgno0;
            set {
                this._imgno0 = value;
                OnPropertyChanged();
            }
        }
        #endregion
        #region BindableProperty "imgYes1"
        private ImageSource _imgyes1;
        public ImageSource imgYes1 {
            get => this._imgyes1;
            set {
                this._imgyes1 = value;
                OnPropertyChanged();
            }
        }
        #endregion
        #region BindableProperty "imgNo1"
        private ImageSource _imgno1;
        public ImageSource imgNo1 {
            get => this._imgno1;
            set {
                this._imgno1 = value;
                OnPropertyChanged();
            }
        }
        #endregion
        /// <summary>
        /// Embedded resource names passed to ImageSource.FromResource. Loading gives the tick image
        /// to each "yes" source and the circle image to each "no" source.
        /// </summary>
        private const string PathImgOvel = "BrasaRex.Images.Common.multiSelectCircle.png";
        private const string PathImgtick = "BrasaRex.Images.Common.radio_Button.png";
        /// <summary>
        /// The address entities chosen for province, district, sub-district and postal code.
        /// SetRegisterModel turns each one into a SelectOptionModel, and stores null in Page5 when
        /// one is null.
        /// </summary>
        private DGLProvinceEntity SelectObjProvince { get; set; }
        private DGLDistrictEntity SelectObjDistrict { get; set; }
        private DGLSubDistrictEntity SelectObjSubDistrict { get; set; }
        private DGLZipCodeEntity SelectObjZipCode { get; set; }
        /// <summary>
        /// Display names for the title and relation pickers. Each list is shared by the
        /// reference-person picker and the debt-contact picker of the same kind, so both pickers
        /// always offer the same choices.
        /// </summary>
        private ObservableCollection<string> TitleNameOptionList = new ObservableCollection<string>();
        private ObservableCollection<string> RelativeOptionList = new ObservableCollection<string>();

        /// <summary>
        /// The page binds to itself. Any failure while building it is only logged through
        /// Helper.DebugError, so the page can still be shown partly set up.
        /// </summary>
        public DigitalLendingOfRegisterDetailPage5() {
            try {
                this.InitializeComponent();
                // Each focus handler posts a fixed element name with "Y" under "ApplyIFin". The
                // names below follow the order of the form: the reference person first, then the
                // debt-contact person, then the debt-contact address.
                this.picker_reference_person_name_title.PickerFocused += (sender, e) => {
                    PrinoMex.Current.PostElement("ApplyIFin", "ReferencePersonTitle", "Y");
                };
                this.entry_reference_person_fullname.EntryFocused += (sender, e) => {
                    PrinoMex.Current.PostElement("ApplyIFin", "ReferencePersonName", "Y");
                };
                this.entry_reference_person_surname.EntryFocused += (sender, e) => {
                    PrinoMex.Current.PostElement("ApplyIFin", "ReferencePersonSurname", "Y");
                };
                this.picker_reference_person_relative.PickerFocused += (sender, e) => {
                    PrinoMex.Current.PostElement("ApplyIFin", "ReferencePersonRelation", "Y");
                };
                this.entry_reference_person_phone_number.EntryFocused += (sender, e) => {
                    PrinoMex.Current.PostElement("ApplyIFin", "ReferencePersonHomePhoneNumber", "Y");
                };

                // This block covers the person who accepts debt-collection contact, so its element
                // names carry the DebtCollectionPerson prefix.
                this.picker_person_accept_to_debt_name_title.PickerFocused += (sender, e) => {
                    PrinoMex.Current.PostElement("ApplyIFin", "DebtCollectionPersonTitle", "Y");
                };
                this.entry_person_accept_to_debt_fullname.EntryFocused += (sender, e) => {
                    PrinoMex.Current.PostElement("ApplyIFin", "DebtCollectionPersonName", "Y");
                };
                this.entry_person_accept_to_debt_surname.EntryFocused += (sender, e) => {
                    PrinoMex.Current.PostElement("ApplyIFin", "DebtCollectionPersonSurname", "Y");
                };
                this.picker_person_accept_to_debt_relative.PickerFocused += (sender, e) => {
                    PrinoMex.Current.PostElement("ApplyIFin", "DebtCollectionPersonRelation", "Y");
                };
                this.entry_person_accept_to_debt_phone_number.EntryFocused += (sender, e) => {
                    PrinoMex.Current.PostElement("ApplyIFin", "DebtCollectionPersonHomePhoneNumber", "Y");
                };

                // The address fields belong to the debt-contact person, so every address element
                // name also carries the DebtCollectionPerson prefix.
                this.entry_address_number.EntryFocused += (sender, e) => {
                    PrinoMex.Current.PostElement("ApplyIFin", "DebtCollectionPersonAddressNumber", "Y");
                };
                this.entry_address_floor.EntryFocused += (sender, e) => {
                    PrinoMex.Current.PostElement("ApplyIFin", "DebtCollectionPersonAddressFloor", "Y");
                };
                this.entry_address_group.EntryFocused += (sender, e) => {
                    PrinoMex.Current.PostElement("ApplyIFin", "DebtCollectionPersonAddressMoo", "Y");
                };
                this.entry_address_village.EntryFocused += (sender, e) => {
                    PrinoMex.Current.PostElement("ApplyIFin", "DebtCollectionPersonAddressTowerOrVillage", "Y");
                };
                this.entry_address_alley.EntryFocused += (sender, e) => {
                    PrinoMex.Current.PostElement("ApplyIFin", "DebtCollectionPersonAddressSoi", "Y");
                };
                this.entry_address_road.EntryFocused += (sender, e) => {
                    PrinoMex.Current.PostElement("ApplyIFin", "DebtCollectionPersonAddressRoad", "Y");
                };
                this.picker_address_province.PickerFocused += (sender, e) => {
                    PrinoMex.Current.PostElement("ApplyIFin", "DebtCollectionPersonAddressProvince", "Y");
                };
                this.picker_address_district.PickerFocused += (sender, e) => {
                    PrinoMex.Current.PostElement("ApplyIFin", "DebtCollectionPersonAddressDistrict", "Y");
                };
                this.picker_address_canton.PickerFocused += (sender, e) => {
                    PrinoMex.Current.PostElement("ApplyIFin", "DebtCollectionPersonAddressSubDistrict", "Y");
                };
                this.picker_address_postcode.PickerFocused += (sender, e) => {
                    PrinoMex.Current.PostElement("ApplyIFin", "DebtCollectionPersonAddressPostalCode", "Y");
                };

                NavigationPage.SetHasNavigationBar(this, false); // HIDE Default Header Bar of Xamarin.Form
                // These four caps come from Helper.FixLengthAddress, which takes a base limit (10,
                // 35, 15, 85) and the length of that field's localized title text. A change of
                // translation can therefore change the allowed input length.
                this.entry_address_group.MaxLength = Helper.FixLengthAddress(10, DigitalLendingResources.register_detail_address_group_title.Length);
                this.entry_address_alley.MaxLength = Helper.FixLengthAddress(35, DigitalLendingResources.register_detail_address_alley_title.Length);
                this.entry_address_floor.MaxLength = Helper.FixLengthAddress(15, DigitalLendingResources.register_detail_address_floor_title.Length);
                this.entry_address_road.MaxLength = Helper.FixLengthAddress(85, DigitalLendingResources.register_detail_address_road_title.Length);
                // The house number and village fields get fixed caps of 10 and 35 that do not
                // depend on any title text.
                this.entry_address_number.MaxLength = 10;
                this.entry_address_village.MaxLength = 35;

                // Binding to the page itself lets the XAML read IsIndicatorRunning and the image
                // properties declared above.
                this.BindingContext = this;
            } catch (Exception ex) {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Every appearance posts a page view. The data load starts only while IsFristLoad is still
        /// true.
        /// </summary>
        protected override void OnAppearing() {
            try {
                base.OnAppearing();
                PrinoMex.Current.PostPageView("iFinReferencePerson", "ApplyIFin");
                if (this.IsFristLoad) {
                    // Task.Run moves the network calls off the UI thread. OnAppearing does not
                    // await the task, so the page is shown first and filled in later.
                    Task.Run(this.Loading);
                }
            } catch (Exception ex) {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Loading clears this flag only after a successful load. After a failure it stays true, so
        /// the next appearance of the page tries the load again.
        /// </summary>
        private bool IsFristLoad { get; set; } = true;

        /// <summary>
        /// Loading must finish both requests before building the layout, because SetLayoutInitial
        /// and SetRegisterModel read their results from RegisterDetailModel.Current. Any exception
        /// stops the loading and turns off the indicator; an error dialog is then shown, and the
        /// waiting sign is removed in every case.
        /// </summary>
        private async Task Loading() {
            try {
                Device.BeginInvokeOnMainThread(() => {
                    // The property raises PropertyChanged for bound UI, so it is set on the main
                    // thread rather than on the pool thread that runs this method.
                    this.IsIndicatorRunning = true;
                });
                FullWaitingSign.ShowWaitingSign(this);
                // The list-of-values response holds the TITLE_NAME and RELATION entries used to
                // fill the pickers and to map their selections back. It is keyed by the
                // application type, cast to int.
                RegisterDetailModel.Current.ResponseDataLovList = await PrinoMex.Current.Connection.DigitalLending_ListOfValue((int)RegisterDetailModel.Current.ApplyType); //DGL-028
                RegisterDetailModel.Current.ResponseDataAddressList = await PrinoMex.Current.Connection.DigitalLending_ListDGLAddressValue((int)RegisterDetailModel.Current.ApplyType, null); //DGL-021 ดึงข้อมูล ที่อยู่

                // These sources are assigned on the pool thread. Each one raises PropertyChanged
                // for its own binding, and the BindingContext reset at the end of the method
                // applies them again.
                this.imgYes0 = ImageSource.FromResource(PathImgtick);
                this.imgNo0 = ImageSource.FromResource(PathImgOvel);
                this.imgYes1 = ImageSource.FromResource(PathImgtick);
                this.imgNo1 = ImageSource.FromResource(PathImgOvel);
                Device.BeginInvokeOnMainThread(() => {
                    #region "LAYOUT (List)"
                    this.SetLayoutInitial();
                    #endregion
                    // The flag is cleared only after the layout exists. Because of this, a failure
                    // anywhere above leaves the page eligible for another load.
                    this.IsFristLoad = false;
                    this.IsIndicatorRunning = false;
                    // Setting the context again makes every binding re-read the page's current
                    // values, including those changed off the main thread earlier in this method.
                    this.BindingContext = this;
                });
            } catch (Exception ex) {
                // On failure the flag stays true and the pickers stay as they were. The spinner is
                // still turned off on the main thread before the error dialog is awaited.
                Helper.DebugError(this, ex);
                Device.BeginInvokeOnMainThread(() => {
                    this.IsIndicatorRunning = false;
                });
                await ErrorUtils.ShowErrorDialog(this, ex);
            } finally {
                // The waiting sign is removed on success and on failure alike.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// SetRegisterModel copies the form back into RegisterDetailModel.Current.Page5, the same
        /// fields that SetLayoutInitial reads when restoring the page. Picker selections are stored
        /// as SelectOptionModel objects and entry texts are stored trimmed.
        /// </summary>
        private void SetRegisterModel() {
            // A picker holds only display text. Helper.GetLovMapping looks that text up in the
            // fetched list under the given category to recover the LOV entry. If nothing matches,
            // the option saved below is null.
            var titleNameLovOfRef = Helper.GetLovMapping(RegisterDetailModel.Current.ResponseDataLovList, "TITLE_NAME", Helper.ObjToStr(this.picker_reference_person_name_title.SelectedItem));
            var relativeLovOfRef = Helper.GetLovMapping(RegisterDetailModel.Current.ResponseDataLovList, "RELATION", Helper.ObjToStr(this.picker_reference_person_relative.SelectedItem));
            // The LOV id serves as both Key and Value. Both Thai and English names are kept, so
            // the saved option can be matched again by display text later.
            RegisterDetailModel.Current.Page5.TitleNameOptionOfRef = titleNameLovOfRef == null ? null : new SelectOptionModel() { Key = titleNameLovOfRef.DglLovId, Value = titleNameLovOfRef.DglLovId, NameTh = titleNameLovOfRef.NameTh, NameEn = titleNameLovOfRef.NameEn };
            RegisterDetailModel.Current.Page5.RelativeOptionOfRef = relativeLovOfRef == null ? null : new SelectOptionModel() { Key = relativeLovOfRef.DglLovId, Value = relativeLovOfRef.DglLovId, NameTh = relativeLovOfRef.NameTh, NameEn = relativeLovOfRef.NameEn };
            RegisterDetailModel.Current.Page5.FirstNameOfRef = Helper.Trim(this.entry_reference_person_fullname.Text);
            RegisterDetailModel.Current.Page5.LastNameOfRef = Helper.Trim(this.entry_reference_person_surname.Text);
            RegisterDetailModel.Current.Page5.PhoneNumberOfRef = Helper.Trim(this.entry_reference_person_phone_number.Text);

            // The debt-contact pickers share the reference person's option lists, so they are
            // mapped the same way against the same categories.
            var titleNameLovOfDebt = Helper.GetLovMapping(RegisterDetailModel.Current.ResponseDataLovList, "TITLE_NAME", Helper.ObjToStr(this.picker_person_accept_to_debt_name_title.SelectedItem));
            var relativeLovOfDebt = Helper.GetLovMapping(RegisterDetailModel.Current.ResponseDataLovList, "RELATION", Helper.ObjToStr(this.picker_person_accept_to_debt_relative.SelectedItem));
            RegisterDetailModel.Current.Page5.TitleNameOptionOfDebt = titleNameLovOfDebt == null ? null : new SelectOptionModel() { Key = titleNameLovOfDebt.DglLovId, Value = titleNameLovOfDebt.DglLovId, NameTh = titleNameLovOfDebt.NameTh, NameEn = titleNameLovOfDebt.NameEn };
            RegisterDetailModel.Current.Page5.RelativeOptionOfDebt = relativeLovOfDebt == null ? null : new SelectOptionModel() { Key = relativeLovOfDebt.DglLovId, Value = relativeLovOfDebt.DglLovId, NameTh = relativeLovOfDebt.NameTh, NameEn = relativeLovOfDebt.NameEn };
            RegisterDetailModel.Current.Page5.FirstNameOfDebt = Helper.Trim(this.entry_person_accept_to_debt_fullname.Text);
            RegisterDetailModel.Current.Page5.LastNameOfDebt = Helper.Trim(this.entry_person_accept_to_debt_surname.Text);
            RegisterDetailModel.Current.Page5.PhoneNumberOfDebt = Helper.Trim(this.entry_person_accept_to_debt_phone_number.Text);

            // The address entries are stored as trimmed text, with no lookup.
            RegisterDetailModel.Current.Page5.AddressNumber = Helper.Trim(this.entry_address_number.Text);
            RegisterDetailModel.Current.Page5.AddressFloor = Helper.Trim(this.entry_address_floor.Text);
            RegisterDetailModel.Current.Page5.AddressGroup = Helper.Trim(this.entry_address_group.Text);
            RegisterDetailModel.Current.Page5.AddressVillage = Helper.Trim(this.entry_address_village.Text);
            RegisterDetailModel.Current.Page5.AddressSoi = Helper.Trim(this.entry_address_alley.Text);
            RegisterDetailModel.Current.Page5.AddressRoad = Helper.Trim(this.entry_address_road.Text);

            // Province, district and sub-district keep their ids as both Key and Value, along with
            // their Thai and English names.
            RegisterDetailModel.Current.Page5.ProvinceOption = this.SelectObjProvince == null ? null : new SelectOptionModel { Key = this.SelectObjProvince.ProvinceId, Value = this.SelectObjProvince.ProvinceId, NameTh = this.SelectObjProvince.NameTh, NameEn = this.SelectObjProvince.NameEn };
            RegisterDetailModel.Current.Page5.DistrictOption = this.SelectObjDistrict == null ? null : new SelectOptionModel { Key = this.SelectObjDistrict.DistrictId, Value = this.SelectObjDistrict.DistrictId, NameTh = this.SelectObjDistrict.NameTh, NameEn = this.SelectObjDistrict.NameEn };
            RegisterDetailModel.Current.Page5.SubDistrictOption = this.SelectObjSubDistrict == null ? null : new SelectOptionModel { Key = this.SelectObjSubDistrict.SubDistrictId, Value = this.SelectObjSubDistrict.SubDistrictId, NameTh = this.SelectObjSubDistrict.NameTh, NameEn = this.SelectObjSubDistrict.NameEn };
            // Unlike the others, the postal code keeps its id as Key but uses the postcode text as
            // Value and as both names.
            RegisterDetailModel.Current.Page5.ZipCodeOption = this.SelectObjZipCode == null ? null : new SelectOptionModel { Key = this.SelectObjZipCode.ZipcodeId, Value = this.SelectObjZipCode.Zipcode, NameTh = this.SelectObjZipCode.Zipcode, NameEn = this.SelectObjZipCode.Zipcode };
        }

        /// <summary>
        /// SetLayoutInitial rebuilds the option lists from the fetched LOVs and restores every
        /// field from Page5. Returning to the page therefore shows what SetRegisterModel saved
        /// before. It must run on the main thread after Loading has filled ResponseDataLovList.
        /// </summary>
        private void SetLayoutInitial() {
            // The lists are cleared before they are refilled, so a repeated load never duplicates
            // entries. The true argument is passed to Helper.LoadLovList, and only each entry's
            // NameDisplay is kept.
            this.TitleNameOptionList.Clear();
            foreach (var titleNameLov in Helper.LoadLovList(RegisterDetailModel.Current.ResponseDataLovList, "TITLE_NAME", true)) {
                this.TitleNameOptionList.Add(titleNameLov.NameDisplay);
            }
            this.RelativeOptionList.Clear();
            foreach (var relativeLov in Helper.LoadLovList(RegisterDetailModel.Current.ResponseDataLovList, "RELATION", true)) {
                this.RelativeOptionList.Add(relativeLov.NameDisplay);
            }
            // Setting ItemsSource to null first means the picker still sees a change when the same
            // collection instance is assigned again, so its items are rebuilt.
            this.picker_reference_person_name_title.ctrPicker.ItemsSource = null;
            this.picker_reference_person_name_title.ctrPicker.ItemsSource = this.TitleNameOptionList;
            // The picker's label is blanked before the saved selection is applied, so text from an
            // earlier state does not remain when nothing matches.
            this.picker_reference_person_name_title.lblDisplayData.Text = "";
            // The selected index comes from SelectOptionModel.IndexOfDisplay, which searches the
            // picker's items for the saved option. A saved option with no match in the items
            // leaves nothing selected.
            this.picker_reference_person_name_title.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(this.picker_reference_person_name_title.ctrPicker.Items, RegisterDetailModel.Current.Page5.TitleNameOptionOfRef);
            this.picker_reference_person_relative.ctrPicker.ItemsSource = null;
            this.picker_reference_person_relative.ctrPicker.ItemsSource = this.RelativeOptionList;
            this.picker_reference_person_relative.lblDisplayData.Text = "";
            this.picker_reference_person_relative.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(this.picker_reference_person_relative.ctrPicker.Items, RegisterDetailModel.Current.Page5.RelativeOptionOfRef);
            this.entry_reference_person_fullname.Text = RegisterDetailModel.Current.Page5.FirstNameOfRef;
            this.entry_reference_person_surname.Text = RegisterDetailModel.Current.Page5.LastNameOfRef;
            this.entry_reference_person_phone_number.Text = RegisterDetailModel.Current.Page5.PhoneNumberOfRef;

            // The debt-contact pickers are reset the same way and reuse the same two collections
            // as the reference-person pickers.
            this.picker_person_accept_to_debt_name_title.ctrPicker.ItemsSource = null;
            this.picker_person_accept_to_debt_name_title.ctrPicker.ItemsSource = this.TitleNameOptionList;
            this.picker_person_accept_to_debt_name_title.lblDisplayData.Text = "";
            this.picker_person_accept_to_debt_name_title.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(this.picker_person_accept_to_debt_name_title.ctrPicker.Items, RegisterDetailModel.Current.Page5.TitleNameOptionOfDebt);
            this.picker_person_accept_to_debt_relative.ctrPicker.ItemsSource = null;
            this.picker_person_accept_to_debt_relative.ctrPicker.ItemsSource = this.RelativeOptionList;
            this.picker_person_accept_to_debt_relative.lblDisplayData.Text = "";
            this.picker_person_accept_to_debt_relative.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(this.picker_person_accept_to_debt_relative.ctrPicker.Items, RegisterDetailModel.Current.Page5.RelativeOptionOfDebt);
            this.entry_person_accept_to_debt_fullname.Text = RegisterDetailModel.Current.Page5.FirstNameOfDebt;
            this.entry_person_accept_to_debt_surname.Text = RegisterDetailModel.Current.Page5.LastNameOfDebt;
            this.entry_person_accept_to_debt_phone_number.Text = RegisterDetailModel.Current.Page5.PhoneNumberOfDebt;

            // The last two setup steps run only after all the name, relation and phone fields
            // above have been restored.
            this.SetUI_SelectAddressOf();
            this.SetUI_SelectRelativeDalviroOf();
        }
    }
}
