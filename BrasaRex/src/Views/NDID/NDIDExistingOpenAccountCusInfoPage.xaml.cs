/*
 * Collects account-opening details from an existing customer: five pickers whose selected indexes
 * go into OpenObjective, SourceOfIncome, SourceOfDeposite, Occupation and IncomeRange, plus a
 * contact address and an office address. The addresses come from NDIDExistingAddressFormPopupPage
 * through MessagingCenter and are copied field by field into the shared
 * NDIDExistingModel.Instance.OpenAccountKycInstant. The picker indexes are written into that same
 * shared object each time the page disappears. On every appearance the page resets its edit flags,
 * runs Loading only the first time (guarded by _loaded) and posts a page-view event. The hardware
 * back button is swallowed.
 */
using Newtonsoft.Json;
using BrasaRex.DAL;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using ListOfValueEntity = BrasaRex.DTO.NDID.ListOfValueEntity;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Utility;
using BrasaRex.Views.NDID;
using BrasaRex.Views.NDIDExistingCasa;
using BrasaRex.Views.NDIDExistingCasa.SubPages;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDExistingOpenAccountCusInfoPage : ContentPage
    {
        /// <summary>
        /// Cached handles to the app-wide PrinoMex instance and its connection, taken once when the
        /// page is constructed.
        /// </summary>
        PrinoMex Current = PrinoMex.Current;
        SyrorelConnection connection = PrinoMex.Current.Connection;
        /// <summary>
        /// Set to true only when the popup sends an address with a non-empty house number, so they
        /// record that the user actually changed an address on this page.
        /// </summary>
        private bool _updateOfficeAddress = false;
        private bool _updateContactAddress = false;
        /// <summary>
        /// Set back to true on every appearance, not just the first one.
        /// </summary>
        private bool _onEditOfficeAddress = false;
        private bool _onEditContactAddress = false;
        /// <summary>
        /// Stays true for the lifetime of this page instance, so returning to the page never
        /// repeats Loading.
        /// </summary>
        private bool _loaded = false;
        private bool _editOfficeAddressFlag = false;
        private bool _editContactAddressFlag = false;
        private bool _pickerCompleted = false;
        int _confirmFlow = 0;

        AsInfoEntity exisingCusInfo = new AsInfoEntity();
        AsInfoEntity saveOfficeAddress = new AsInfoEntity();
        ResultEntity openAccountResult = new ResultEntity();
        OpenAccountKycEntity FormData = new OpenAccountKycEntity();

        /// <summary>
        /// Option lists for the five pickers; the string lists below start empty and are filled
        /// elsewhere.
        /// </summary>
        List<ListOfValueEntity> OpenAccountOjectiveList;
        List<ListOfValueEntity> IncomeCountryList;
        List<ListOfValueEntity> SourceOfDepositList;
        List<ListOfValueEntity> OccupationList;
        List<ListOfValueEntity> IncomeList;

        List<string> OpenAccountOjective = new List<string>();
        List<string> IncomeCountry = new List<string>();
        List<string> IncomeSource = new List<string>();
        List<string> Occupation = new List<string>();
        List<string> Income = new List<string>();

        public NDIDExistingOpenAccountCusInfoPage()
        {
            InitializeComponent();
            // With WhenFinished on iOS, the job picker commits SelectedIndex only when the user
            // confirms, not while the wheel scrolls. The other pickers keep the default mode.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Picker.SetUpdateMode(pickerJob.ctrPicker.On<Xamarin.Forms.PlatformConfiguration.iOS>(), Xamarin.Forms.PlatformConfiguration.iOSSpecific.UpdateMode.WhenFinished);

            NavigationPage.SetHasNavigationBar(this, false);

            // Tapping the second icon of the address entry only shows an information alert and
            // does not open the address form.
            entry_Address.IconImage2Tapped += Entry_Address_IconImage2Tapped;

            // The page subscribes as itself, so every save sent by the address popup reaches this
            // instance for as long as the subscription lasts.
            MessagingCenter.Subscribe<NDIDExistingAddressFormPopupPage, OpenAccountKycEntity>(this, "save-contact-address", (sender, obj) =>
            {
                // A payload with an empty ContactAddressAddrNo is ignored completely: the flag,
                // the shared model and the label all stay as they were.
                if (!String.IsNullOrEmpty(obj.ContactAddressAddrNo))
                {
                    _updateContactAddress = true;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressAddrNo = obj.ContactAddressAddrNo;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressMoo = obj.ContactAddressMoo;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressBuilding = obj.ContactAddressBuilding;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressSoi = obj.ContactAddressSoi;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressRoad = obj.ContactAddressRoad;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrict = obj.ContactAddressSubdistrict;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrictID = obj.ContactAddressSubdistrictID;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrict = obj.ContactAddressDistrict;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrictID = obj.ContactAddressDistrictID;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvince = obj.ContactAddressProvince;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvinceID = obj.ContactAddressProvinceID;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCode = obj.ContactAddressZipCode;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCodeID = obj.ContactAddressZipCodeID;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressFull = obj.ContactAddressFull;
                    // The label shows the full address text exactly as the popup composed it; it
                    // is not rebuilt here from the parts.
                    LabelContactAddress.Text = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressFull;
                }
            });

            MessagingCenter.Subscribe<NDIDExistingAddressFormPopupPage, OpenAccountKycEntity>(this, "save-office-address", (sender, obj) =>
            {
                // Same rule as for the contact address, keyed on OfficeAddressAddrNo instead.
                if (!String.IsNullOrEmpty(obj.OfficeAddressAddrNo))
                {
                    _updateOfficeAddress = true;
                    // Unlike the contact branch, this one also copies the top-level OfficeAddress
                    // field.
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddress = obj.OfficeAddress;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressAddrNo = obj.OfficeAddressAddrNo;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressMoo = obj.OfficeAddressMoo;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressBuilding = obj.OfficeAddressBuilding;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSoi = obj.OfficeAddressSoi;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressRoad = obj.OfficeAddressRoad;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrict = obj.OfficeAddressSubdistrict;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrictID = obj.OfficeAddressSubdistrictID;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrict = obj.OfficeAddressDistrict;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrictID = obj.OfficeAddressDistrictID;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvince = obj.OfficeAddressProvince;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvinceID = obj.OfficeAddressProvinceID;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCode = obj.OfficeAddressZipCode;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCodeID = obj.OfficeAddressZipCodeID;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressFull = obj.OfficeAddressFull;
                    LabelWorkingAddress.Text = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressFull;
                }
            });
        }

        async void Entry_Address_IconImage2Tapped(object sender, TappedEventArgs e)
        {
            // Asterisks are removed from the resource text before it is shown.
            string message = NDIDResources.openaccountcusinfopage_read1.Replace("*", "");

            await this.DisplayAlert("", message, NDIDResources.idp_term_disagree_alert_ok);
        }

        protected override void OnDisappearing()
        {
            // Runs on every disappearance, so the shared model always holds the latest picker
            // choices when other pages read it.
            PropertiesSave();
            base.OnDisappearing();
        }

        private void PropertiesSave()
        {
            // Stores indexes, not option values. A picker with nothing selected gives
            // SelectedIndex -1, so "-1" is stored; choosing the third option stores "2".
            NDIDExistingModel.Instance.OpenAccountKycInstant.OpenObjective = pickerOpenAccountObj.ctrPicker.SelectedIndex.ToString();
            NDIDExistingModel.Instance.OpenAccountKycInstant.SourceOfIncome = pickerIncomeCountry.ctrPicker.SelectedIndex.ToString();
            NDIDExistingModel.Instance.OpenAccountKycInstant.SourceOfDeposite = pickerIncomeSource.ctrPicker.SelectedIndex.ToString();
            NDIDExistingModel.Instance.OpenAccountKycInstant.Occupation = pickerJob.ctrPicker.SelectedIndex.ToString();
            NDIDExistingModel.Instance.OpenAccountKycInstant.IncomeRange = pickerIncome.ctrPicker.SelectedIndex.ToString();
        }

        protected override void OnAppearing()
        {
            // Called before the edit flags are reset and before the one-time Loading.
            CheckBoxAndPickerCompleted();
            _onEditContactAddress = true;
            _onEditOfficeAddress = true;
            if (!_loaded)
            {
                _loaded = true;
                Loading();
            }

            base.OnAppearing();

            // Sent on every appearance, including returns from the address popup, so one visit can
            // be counted more than once.
            PrinoMex.Current.PostPageView("ApplyNewAccountAccountInformation", "ApplyNewAccount");
        }

        protected override bool OnBackButtonPressed()
        {
            return true; // Return true if you don't want to go back           
        }
    }
}
