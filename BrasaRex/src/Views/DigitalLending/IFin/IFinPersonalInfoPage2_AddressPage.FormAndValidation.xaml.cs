/*
 * Drives the address and contact step of an application form: picker, radio-button, scroll and
 * unfocus handlers each end by calling ValidateData, which recomputes a set of per-field flags and
 * enables NextButton only when all of them pass. SaveData copies the current control values into
 * the shared IFinSaveDraftModel.Instance.saveAllPageDataModel and turns the chosen Thai province,
 * district, sub-district and zipcode names into IDs by searching
 * IFinModel.Instance.IFinProvinceData. The mailing-address choice lives in the mailingAddress and
 * mailingAddressDes fields, which the radio handlers write and both ValidateData and SaveData
 * read. Each pair of radio buttons is kept mutually exclusive by hand, with every handler setting
 * the other button's state itself.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using BrasaRex.DTO.DigitalLending;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.IHelper;
using BrasaRex.SAL;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.DigitalLending.IFin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinPersonalInfoPage2_AddressPage : ContentPage
    {
        /// <summary>
        /// Shows the installment question only when the selected address status is "HOME_PERSONAL"
        /// (case-insensitive) or exactly matches the Thai label, then revalidates so NextButton
        /// reflects whether that question is now required.
        /// </summary>
        private void PickerRegisterAddressStatus_SelectedIndexChanged(object sender, object e)
        {
            StackLayoutInstallmentOption.IsVisible = "HOME_PERSONAL".Equals(Helper.ObjToStr(PickerRegisterAddressStatus.SelectedItem), StringComparison.OrdinalIgnoreCase) || "บ้านตนเอง".Equals(Helper.ObjToStr(PickerRegisterAddressStatus.SelectedItem));


            // Hidden installment answers are cleared. ValidateData treats a hidden group as
            // satisfied, and SaveData writes Home_Personal_Des and Home_Personal_Status only when
            // one button is checked, so any values already in the draft stay as they were.
            if (!StackLayoutInstallmentOption.IsVisible)
            {
                RadioButtonInstalment.Checked = false;
                RadioButtonInstallmentCompleted.Checked = false;
            }

            ValidateData();

        }

        private void PickerOfficeAddressStatus_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            // Unlike the other fields, the office title LOV id goes into the draft right away on
            // selection instead of waiting for SaveData; the description is still filled in later
            // by SaveData.
            IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Title = IFinHelper.GetLovId(Helper.ObjToStr(PickerOfficeAddressStatus.ctrPicker.SelectedItem), "OFFICE_TITLE");

            ValidateData();
        }

        /// <summary>
        /// Keeps the current-address and office-address radios exclusive and records the choice as
        /// code "01" with its resource label, which ValidateData requires and SaveData stores as
        /// Mailing_Address.
        /// </summary>
        private void OnRadioButtonCurrentAddressChecked(object sender, EventArgs e)
        {
            if (RadioButtonCurrentAddress.Checked)
            {
                // Reports the current-address choice through PrinoMex.Current.PostElement with the
                // value "Y"; this happens only in the checked branch.
                PrinoMex.Current.PostElement(nameof(ElementFile.ApplyIFin), nameof(ElementApplyIFin.CustomerSendToResidentAddress), "Y");
                RadioButtonOfficeAddress.Checked = false;
                mailingAddress = "01";
                mailingAddressDes = IFinResources.ifinfullfill2_currentaddress;
            }
            else
            {
                // In the unchecked branch the handler still sets "01", turns current address back
                // on and turns office address off, so the mailing code is "01" whichever way the
                // current-address button changed.
                mailingAddress = "01";
                mailingAddressDes = IFinResources.ifinfullfill2_currentaddress;

                if (RadioButtonCurrentAddress.Checked == false)
                {
                    RadioButtonCurrentAddress.Checked = true;
                }

                if (RadioButtonOfficeAddress.Checked)
                {
                    RadioButtonOfficeAddress.Checked = false;
                }
            }

            ValidateData();
        }

        /// <summary>
        /// Mirror of the current-address handler for the office address, using code "02" and the
        /// office-address resource label.
        /// </summary>
        private void OnRadioButtonOfficeAddressChecked(object sender, EventArgs e)
        {
            if (RadioButtonOfficeAddress.Checked)
            {
                PrinoMex.Current.PostElement(nameof(ElementFile.ApplyIFin), nameof(ElementApplyIFin.CustomerSendToWorkingAddress), "Y");
                RadioButtonCurrentAddress.Checked = false;
                mailingAddress = "02";
                mailingAddressDes = IFinResources.ifinfullfill2_officeaddress;
            }
            else
            {
                // As in the current-address handler, the unchecked branch still sets "02", checks
                // office address again and clears current address.
                mailingAddress = "02";
                mailingAddressDes = IFinResources.ifinfullfill2_officeaddress;

                if (RadioButtonCurrentAddress.Checked)
                {
                    RadioButtonCurrentAddress.Checked = false;
                }

                if (RadioButtonOfficeAddress.Checked == false)
                {
                    RadioButtonOfficeAddress.Checked = true;
                }
            }

            ValidateData();
        }


        /// <summary>
        /// An uncheck of the completed option is reversed: the handler checks it again and clears
        /// the other option. Once an option is picked, exactly one of the two stays selected.
        /// </summary>
        private void OnRadioButtonInstallmentCompleted_CheckChanged(object sender, EventArgs e)
        {
            if (RadioButtonInstallmentCompleted.Checked)
            {
                RadioButtonInstalment.Checked = false;
            }
            else
            {
                RadioButtonInstallmentCompleted.Checked = true;
                RadioButtonInstalment.Checked = false;
            }
            ValidateData();
        }

        /// <summary>
        /// Same pattern for the in-installment option: it clears the completed option, or checks
        /// itself again if it was unchecked.
        /// </summary>
        private void OnRadioButtonInstalment_CheckChanged(object sender, EventArgs e)
        {
            if (RadioButtonInstalment.Checked)
            {
                RadioButtonInstallmentCompleted.Checked = false;
            }
            else
            {
                RadioButtonInstalment.Checked = true;
                RadioButtonInstallmentCompleted.Checked = false;
            }
            ValidateData();
        }


        /// <summary>
        /// Fills the draft model from the controls. Each field gets the control's value when
        /// ValidateNotNullWithoutRedLine passes and an empty string otherwise. Any exception is
        /// swallowed, so a failure partway leaves the fields before it updated and the later ones
        /// unchanged.
        /// </summary>
        private void SaveData()
        {
            try
            {
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Address_Status_Des = PickerRegisterAddressStatus.ValidateNotNullWithoutRedLine() ? Helper.ObjToStr(PickerRegisterAddressStatus.ctrPicker.SelectedItem) : "";
                // Address_Status is the LOV id looked up from the description saved on the line
                // above, so the description has to be set first.
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Address_Status = IFinHelper.GetLovId(IFinSaveDraftModel.Instance.saveAllPageDataModel.Address_Status_Des, "ADDRESS_STATUS");
                // Each installment option maps to a fixed Thai description plus a code:
                // BURDEN_FREE or BETWEEN_INSTALLMENT.
                if (RadioButtonInstallmentCompleted.Checked)
                {
                    IFinSaveDraftModel.Instance.saveAllPageDataModel.Home_Personal_Des = "ปลอดภาระ";
                    IFinSaveDraftModel.Instance.saveAllPageDataModel.Home_Personal_Status = "BURDEN_FREE";
                }

                if (RadioButtonInstalment.Checked)
                {
                    IFinSaveDraftModel.Instance.saveAllPageDataModel.Home_Personal_Des = "อยู่ระหว่างผ่อนชำระ";
                    IFinSaveDraftModel.Instance.saveAllPageDataModel.Home_Personal_Status = "BETWEEN_INSTALLMENT";
                }

                IFinSaveDraftModel.Instance.saveAllPageDataModel.Province_Des = PickerRegisterProvince.ValidateNotNullWithoutRedLine() ? Helper.ObjToStr(PickerRegisterProvince.ctrPicker.SelectedItem) : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.District_Des = PickerRegisterDistrict.ValidateNotNullWithoutRedLine() ? Helper.ObjToStr(PickerRegisterDistrict.ctrPicker.SelectedItem) : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Sub_District_Des = PickerRegisterSubDistrict.ValidateNotNullWithoutRedLine() ? Helper.ObjToStr(PickerRegisterSubDistrict.ctrPicker.SelectedItem) : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Zipcode_Des = PickerRegisterZipCode.ValidateNotNullWithoutRedLine() ? Helper.ObjToStr(PickerRegisterZipCode.ctrPicker.SelectedItem) : "";

                #region get FK province, distric,zipcode

                // Each ID is found by matching the saved Thai name and also the parent ID found at
                // the level above, so a district name that appears in two provinces resolves only
                // within the chosen one. SingleOrDefault returns the type's default when nothing
                // matches, for example when the description is "", and throws when more than one
                // matches. That exception lands in the outer catch and skips every later
                // assignment.
                var proviceID = IFinModel.Instance.IFinProvinceData.Provinces
                    .Where(p => p.NameTh == IFinSaveDraftModel.Instance.saveAllPageDataModel.Province_Des)
                    .Select(p => p.ProvinceId).ToList();
                var districtID = IFinModel.Instance.IFinProvinceData.Provinces.SelectMany(p => p.District.Districts)
                    .Where(z => z.NameTh == IFinSaveDraftModel.Instance.saveAllPageDataModel.District_Des && z.ProvinceId == proviceID.SingleOrDefault()).Select(d => d.DistrictId).ToList();
                var subDistrictID = IFinModel.Instance.IFinProvinceData.Provinces.SelectMany(p => p.District.Districts)
                    .SelectMany(d => d.SubDistrict.SubDistricts)
                    .Where(z => z.NameTh == IFinSaveDraftModel.Instance.saveAllPageDataModel.Sub_District_Des && z.DistrictId == districtID.SingleOrDefault()).Select(s => s.SubDistrictId).ToList();

                // The zipcode level matches on the Zipcode text rather than on a Thai name, and it
                // is scoped by the sub-district ID resolved just above.
                var zipCodeID = IFinModel.Instance.IFinProvinceData.Provinces.SelectMany(p => p.District.Districts).SelectMany(d => d.SubDistrict.SubDistricts)
                    .SelectMany(z => z.ZipCode.ZipCode)
                    .Where(z => z.Zipcode == IFinSaveDraftModel.Instance.saveAllPageDataModel.Zipcode_Des && z.SubDistrictId == subDistrictID.SingleOrDefault()).Select(s => s.ZipcodeId).ToList();
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Province = proviceID.SingleOrDefault();
                IFinSaveDraftModel.Instance.saveAllPageDataModel.District = districtID.SingleOrDefault();
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Sub_District = subDistrictID.SingleOrDefault();
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Zipcode = zipCodeID.SingleOrDefault();


                #endregion

                // Address_Status_Des is assigned again with the same expression as at the start of
                // the method, so it ends with the same value.
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Address_Status_Des = PickerRegisterAddressStatus.ValidateNotNullWithoutRedLine() ? Helper.ObjToStr(PickerRegisterAddressStatus.ctrPicker.SelectedItem) : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Address = EntryRegisterNewAddress.ValidateNotNullWithoutRedLine() ? EntryRegisterNewAddress.Text : "";

                IFinSaveDraftModel.Instance.saveAllPageDataModel.Phone = EntryMobile.ValidateNotNullWithoutRedLine() ? EntryMobile.Text : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Phone_Other = EntryAddPhone.ValidateNotNullWithoutRedLine() ? EntryAddPhone.Text : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Email = EntryEmail.ValidateNotNullWithoutRedLine() ? EntryEmail.Text : "";

                IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Title_Des = PickerOfficeAddressStatus.ValidateNotNullWithoutRedLine() ? Helper.ObjToStr(PickerOfficeAddressStatus.ctrPicker.SelectedItem) : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Name = EntryOfficeName.ValidateNotNullWithoutRedLine() ? EntryOfficeName.Text : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Address = EntryOfficeAddress.ValidateNotNullWithoutRedLine() ? EntryOfficeAddress.Text : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Province_Des = PickerOfficeProvince.ValidateNotNullWithoutRedLine() ? Helper.ObjToStr(PickerOfficeProvince.ctrPicker.SelectedItem) : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_District_Des = PickerOfficeDistrict.ValidateNotNullWithoutRedLine() ? Helper.ObjToStr(PickerOfficeDistrict.ctrPicker.SelectedItem) : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Sub_District_Des = PickerOfficeSubDistrict.ValidateNotNullWithoutRedLine() ? Helper.ObjToStr(PickerOfficeSubDistrict.ctrPicker.SelectedItem) : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Zipcode_Des = PickerOfficeZipCode.ValidateNotNullWithoutRedLine() ? Helper.ObjToStr(PickerOfficeZipCode.ctrPicker.SelectedItem) : "";

                #region get FK OfficeProvince, OfficeDistric, OfficeSubDistric
                // Same chained name-to-ID resolution as for the registered address, applied to the
                // office pickers, with the same SingleOrDefault behavior on zero or several
                // matches.
                var officeProviceID = IFinModel.Instance.IFinProvinceData.Provinces.Where(p => p.NameTh == IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Province_Des).Select(p => p.ProvinceId).ToList();
                var officeDistrictID = IFinModel.Instance.IFinProvinceData.Provinces.SelectMany(p => p.District.Districts)
                    .Where(z => z.NameTh == IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_District_Des && z.ProvinceId == officeProviceID.SingleOrDefault()).Select(d => d.DistrictId).ToList();
                var officeSubDistrictID = IFinModel.Instance.IFinProvinceData.Provinces.SelectMany(p => p.District.Districts)
                    .SelectMany(d => d.SubDistrict.SubDistricts)
                    .Where(z => z.NameTh == IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Sub_District_Des && z.DistrictId == officeDistrictID.SingleOrDefault()).Select(s => s.SubDistrictId).ToList();

                var officeZipCodeID = IFinModel.Instance.IFinProvinceData.Provinces.SelectMany(p => p.District.Districts).SelectMany(d => d.SubDistrict.SubDistricts)
                    .SelectMany(z => z.ZipCode.ZipCode)
                    .Where(z => z.Zipcode == IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Zipcode_Des && z.SubDistrictId == officeSubDistrictID.SingleOrDefault()).Select(s => s.ZipcodeId).ToList();
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Province = officeProviceID.SingleOrDefault();
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_District = officeDistrictID.SingleOrDefault();
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Sub_District = officeSubDistrictID.SingleOrDefault();
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Zipcode = officeZipCodeID.SingleOrDefault();


                #endregion

                // Office phone and extension are copied only when non-empty by the same check. The
                // extension is never part of ValidateData, so it can be saved empty while the Next
                // button is still enabled.
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Phone1 = EntryOfficeAddPhone.ValidateNotNullWithoutRedLine() ? Helper.ObjToStr(EntryOfficeAddPhone.Text) : "";
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Phone1_To = EntryOfficeExtensionPhone.ValidateNotNullWithoutRedLine() ? Helper.ObjToStr(EntryOfficeExtensionPhone.Text) : "";
                // The mailing code and label come from the fields the radio handlers set; SaveData
                // itself does not look at the radio buttons.
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Mailing_Address = mailingAddress;
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Mailing_Address_Des = mailingAddressDes;

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Revalidates once the user scrolls near the end of the page. For example, with
        /// ContentSize.Height 1500, Height 700 and ScrollY 785, the remaining distance is 15, which
        /// is under 20, so validation runs.
        /// </summary>
        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            ScrollView scroll = sender as ScrollView;

            if (scroll.ContentSize.Height - scroll.Height - e.ScrollY < 20) //when scroll bottom page
            {
                ValidateData();
            }
        }


        /// <summary>
        /// Recomputes every required-field flag from the controls' current state and sets
        /// NextButton.IsEnabled from them. Email and the office extension are not checked, so they
        /// are optional.
        /// </summary>
        private void ValidateData()
        {

            isCheckpickerRegisterAddressStatus = PickerRegisterAddressStatus.ValidateNotNullWithoutRedLine();
            // The installment answer counts only while its section is visible. When hidden, the
            // flag is true no matter what the radios hold.
            isCheckRadioButtonInstallment = StackLayoutInstallmentOption.IsVisible ? (RadioButtonInstalment.Checked || RadioButtonInstallmentCompleted.Checked) : true;
            isCheckEntryRegisterNewAddress = EntryRegisterNewAddress.ValidateNotNullWithoutRedLine();

            isCheckPickerRegisterProvince = PickerRegisterProvince.ValidateNotNullWithoutRedLine();
            isCheckPickerRegisterDistrict = PickerRegisterDistrict.ValidateNotNullWithoutRedLine();
            isCheckPickerRegisterSubDistrict = PickerRegisterSubDistrict.ValidateNotNullWithoutRedLine();
            isCheckPickerRegisterZipCode = PickerRegisterZipCode.ValidateNotNullWithoutRedLine();

            isCheckEntryMobile = EntryMobile.ValidateNotNullWithoutRedLine();

            isCheckPickerOfficeAddressStatus = PickerOfficeAddressStatus.ValidateNotNullWithoutRedLine();
            isCheckEntryOfficeName = EntryOfficeName.ValidateNotNullWithoutRedLine();
            isCheckEntryOfficeAddress = EntryOfficeAddress.ValidateNotNullWithoutRedLine();

            isCheckPickerOfficeProvince = PickerOfficeProvince.ValidateNotNullWithoutRedLine();
            isCheckPickerOfficeDistrict = PickerOfficeDistrict.ValidateNotNullWithoutRedLine();
            isCheckPickerOfficeSubDistrict = PickerOfficeSubDistrict.ValidateNotNullWithoutRedLine();
            isCheckPickerOfficeZipCode = PickerOfficeZipCode.ValidateNotNullWithoutRedLine();

            // Passes only when a radio handler has set the mailing code to "01" or "02"; any other
            // value keeps Next disabled.
            isCheckRadioButtonPost = (mailingAddress == "01" || mailingAddress == "02") ? true : false;

            // The extra phone is optional. It is validated with ValidateBothPhoneNumber_FixDefect
            // only when it has text, and an empty entry leaves the flag true.
            var isCheckOfficeTelephone = true;
            if (!EntryAddPhone.Text.IsNoValue())
            {
                isCheckOfficeTelephone = EntryAddPhone.ValidateBothPhoneNumber_FixDefect();
            }

            // The office phone is always checked with ValidateHomeNumber_FixDefect, with no
            // empty-text exemption.
            isCheckOfficeAddPhone = EntryOfficeAddPhone.ValidateHomeNumber_FixDefect();

            // All flags must be true. The single & before isCheckOfficeTelephone does not
            // short-circuit, but with plain bools the result is the same as &&.
            NextButton.IsEnabled = (isCheckEntryMobile && isCheckEntryOfficeAddress && isCheckEntryOfficeName && isCheckEntryRegisterNewAddress && isCheckPickerOfficeAddressStatus &&
                isCheckPickerOfficeDistrict && isCheckPickerOfficeDistrict && isCheckPickerOfficeProvince && isCheckPickerOfficeSubDistrict && isCheckPickerOfficeZipCode &&
                isCheckpickerRegisterAddressStatus && isCheckPickerRegisterDistrict && isCheckPickerRegisterProvince && isCheckPickerRegisterSubDistrict && isCheckPickerRegisterZipCode &&
                isCheckRadioButtonInstallment && isCheckRadioButtonPost) & isCheckOfficeTelephone && isCheckOfficeAddPhone;
        }

        /// <summary>
        /// Queues the alert on the main thread and does not await it. On Android the alert appears
        /// only while _isBackButtonEnabled is true. On iOS the flag is cleared, then set true again
        /// inside the queued action right after DisplayAlert starts, before the user dismisses it.
        /// Other platforms get no alert.
        /// </summary>
        private void AlertMessage(string messageError)
        {
            try
            {
                if (Device.RuntimePlatform == "Android" && _isBackButtonEnabled == true)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        DisplayAlert("", messageError, IFinResources.ifin_alert_message_ok);
                    });
                }

                if (Device.RuntimePlatform == "iOS")
                {
                    _isBackButtonEnabled = false;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        DisplayAlert("", messageError, IFinResources.ifin_alert_message_ok);
                        _isBackButtonEnabled = true;
                    });
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// Only forwards to the base implementation.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Revalidates when the address-status picker loses focus, then alerts with
        /// ifin_alert_message10 if IFinHelper.ValidateNotNull still finds it empty. Exceptions are
        /// swallowed.
        /// </summary>
        private void PickerRegisterAddressStatus_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ValidateData();

                if (!IFinHelper.ValidateNotNull(PickerRegisterAddressStatus))
                {
                    AlertMessage(IFinResources.ifin_alert_message10);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same unfocus pattern for the registered province picker, using ifin_alert_message11.
        /// </summary>
        private void PickerRegisterProvince_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ValidateData();
                if(!IFinHelper.ValidateNotNull(PickerRegisterProvince))
                {
                    AlertMessage(IFinResources.ifin_alert_message11);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
