/*
 * Shows and collects an existing customer's account-opening details on a Xamarin.Forms page,
 * keeping edits in the shared JHWExistingModel.Instance.OpenAccountKycInstant object. The
 * constructor subscribes to two MessagingCenter messages from JHWExistingAddressFormPopupPage.
 * Each copies a submitted contact or office address into that shared object and shows the full
 * address in a label. OnAppearing calls CheckBoxAndPickerCompleted on every appearance but calls
 * Loading only the first time. OnDisappearing writes each picker's selected index back to the
 * shared object. The hardware back button is swallowed.
 */
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWExistingOpenAccountCusInfoPage : ContentPage
    {
        /// <summary>
        /// Set to true once a non-empty address arrives from the popup; nothing in this file resets
        /// these two flags.
        /// </summary>
        bool _updateOfficeAddress = false;
        bool _updateContactAddress = false;
        bool _onEditOfficeAddress = false;
        bool _onEditContactAddress = false;
        /// <summary>
        /// Guards Loading so it runs on the first appearance only, not again when the page
        /// reappears after the address popup closes.
        /// </summary>
        bool _loaded = false;
        bool _editOfficeAddressFlag = false;
        bool _editContactAddressFlag = false;
        bool _pickerCompleted = false;
        int _confirmFlow = 0;

        SAL.PrinoMex Current = SAL.PrinoMex.Current;
        readonly SAL.SyrorelConnection connection = SAL.PrinoMex.Current.Connection;

        DTO.NDID.AsInfoEntity exisingCusInfo = new DTO.NDID.AsInfoEntity();
        DTO.NDID.AsInfoEntity saveOfficeAddress = new DTO.NDID.AsInfoEntity();
        DTO.ResultEntity openAccountResult = new DTO.ResultEntity();
        OpenAccountKycEntity FormData = new OpenAccountKycEntity();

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

        public JHWExistingOpenAccountCusInfoPage()
        {
            InitializeComponent();

            // On iOS, WhenFinished makes the job picker commit SelectedIndex only when the user
            // finishes picking, rather than on every wheel movement.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Picker.SetUpdateMode(pickerJob.ctrPicker.On<Xamarin.Forms.PlatformConfiguration.iOS>(), Xamarin.Forms.PlatformConfiguration.iOSSpecific.UpdateMode.WhenFinished);

            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            entry_Address.IconImage2Tapped += Entry_Address_IconImage2Tapped;

            // The handler fires only when the popup sends exactly this key with an
            // OpenAccountKycEntity payload; the subscriber is this page instance.
            MessagingCenter.Subscribe<JHWExistingAddressFormPopupPage, BrasaRex.DTO.NDID.OpenAccountKycEntity>(this, "save-contact-address-jhw", (sender, obj) =>
            {
                // A null or empty house number counts as nothing submitted, so the whole message
                // is ignored and the label keeps its previous text.
                if (!string.IsNullOrEmpty(obj.ContactAddressAddrNo))
                {
                    _updateContactAddress = true;

                    // Fields are copied one by one into the shared object instead of replacing it,
                    // so other KYC values already stored there survive.
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressAddrNo = obj.ContactAddressAddrNo;
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressMoo = obj.ContactAddressMoo;
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressBuilding = obj.ContactAddressBuilding;
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressSoi = obj.ContactAddressSoi;
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressRoad = obj.ContactAddressRoad;
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrict = obj.ContactAddressSubdistrict;
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrictID = obj.ContactAddressSubdistrictID;
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrict = obj.ContactAddressDistrict;
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrictID = obj.ContactAddressDistrictID;
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvince = obj.ContactAddressProvince;
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvinceID = obj.ContactAddressProvinceID;
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCode = obj.ContactAddressZipCode;
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCodeID = obj.ContactAddressZipCodeID;
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressFull = obj.ContactAddressFull;

                    LabelContactAddress.Text = JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressFull;
                }

            });

            MessagingCenter.Subscribe<JHWExistingAddressFormPopupPage, BrasaRex.DTO.NDID.OpenAccountKycEntity>(this, "save-office-address-jhw", (sender, obj) =>
            {
                // The office branch follows the same rule, keyed on OfficeAddressAddrNo.
                if (!string.IsNullOrEmpty(obj.OfficeAddressAddrNo))
                {
                    _updateOfficeAddress = true;

                    // Unlike the contact branch, this one also copies the OfficeAddress value.
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddress = obj.OfficeAddress;
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressAddrNo = obj.OfficeAddressAddrNo;
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressMoo = obj.OfficeAddressMoo;
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressBuilding = obj.OfficeAddressBuilding;
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSoi = obj.OfficeAddressSoi;
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressRoad = obj.OfficeAddressRoad;
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrict = obj.OfficeAddressSubdistrict;
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrictID = obj.OfficeAddressSubdistrictID;
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrict = obj.OfficeAddressDistrict;
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrictID = obj.OfficeAddressDistrictID;
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvince = obj.OfficeAddressProvince;
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvinceID = obj.OfficeAddressProvinceID;
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCode = obj.OfficeAddressZipCode;
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCodeID = obj.OfficeAddressZipCodeID;
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressFull = obj.OfficeAddressFull;                    

                    LabelWorkingAddress.Text = JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressFull;
                }

            });
        }

        /// <summary>
        /// Tapping the address entry's second icon shows an informational alert with no title.
        /// </summary>
        void Entry_Address_IconImage2Tapped(object sender, TappedEventArgs e)
        {
            // Every "*" is stripped from the resource text, so "Read*" would display as "Read".
            string message = JHWResources.openaccountcusinfopage_read1.Replace("*", "");

            // The returned task is not awaited, so the handler returns while the alert is still
            // open.
            DisplayAlert("", message, JHWResources.idp_term_disagree_alert_ok);
        }

        /// <summary>
        /// Picker choices are saved before the base call on every disappearance, including when a
        /// popup covers the page.
        /// </summary>
        protected override void OnDisappearing()
        {
            PropertiesSave();
            base.OnDisappearing();
        }

        void PropertiesSave()
        {
            // Stores the picker's index as a string, not the item text, so an unselected picker
            // writes "-1". The index only makes sense against the item list the picker held at
            // that moment.
            JHWExistingModel.Instance.OpenAccountKycInstant.OpenObjective = pickerOpenAccountObj.ctrPicker.SelectedIndex.ToString();
            // The income-country picker fills SourceOfIncome and the income-source picker fills
            // SourceOfDeposite.
            JHWExistingModel.Instance.OpenAccountKycInstant.SourceOfIncome = pickerIncomeCountry.ctrPicker.SelectedIndex.ToString();
            JHWExistingModel.Instance.OpenAccountKycInstant.SourceOfDeposite = pickerIncomeSource.ctrPicker.SelectedIndex.ToString();
            JHWExistingModel.Instance.OpenAccountKycInstant.Occupation = pickerJob.ctrPicker.SelectedIndex.ToString();
            JHWExistingModel.Instance.OpenAccountKycInstant.IncomeRange = pickerIncome.ctrPicker.SelectedIndex.ToString();
        }

        protected override void OnAppearing()
        {
            #region edit address control
            // Runs on every appearance, including a return from the address popup, before both
            // edit flags are set to true.
            CheckBoxAndPickerCompleted();

            _onEditContactAddress = true;
            _onEditOfficeAddress = true;
            #endregion

            // Only the first appearance reaches Loading, because the flag is set before the call
            // and never cleared.
            if (!_loaded)
            {
                _loaded = true;
                Loading();
            }
            base.OnAppearing();

            // Records a page view under these two names each time the page appears.
            BrasaRex.SAL.PrinoMex.Current.PostPageViewJadhai("JHConfirmAcctInfo", "JHApplyAccount_ExistCust");
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true tells Android the back press was handled, so the page is not popped
            // and the user must leave through the page's own controls.
            return true;
        }
    }
}
