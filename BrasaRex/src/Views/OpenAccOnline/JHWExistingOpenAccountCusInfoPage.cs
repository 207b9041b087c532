/*
 * Gathers a customer's account-opening answers (occupation, income, deposit source, income
 * country, account objective, office and contact address) and submits them to the server. Every
 * picker change, picker focus loss and agree-box toggle funnels into CheckBoxAndPickerCompleted,
 * which recolours incomplete controls and decides whether btn_Next is enabled. Some picker
 * handlers also reject specific codes with an alert and reset the picker to index 0. The address
 * handlers either copy ID-card or contact fields into the shared
 * JHWExistingModel.Instance.OpenAccountKycInstant or push JHWExistingAddressFormPopupPage.
 * NextButton_Clicked reads the pickers and that shared model, calls SaveAccountData, then
 * navigates to a page chosen from the result and _confirmFlow.
 */
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.NDIDExistingCasa;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Common;

namespace BrasaRex.Views.OpenAccOnline
{
    public partial class JHWExistingOpenAccountCusInfoPage : ContentPage
    {
        /// <summary>
        /// Builds an AsInfoEntity from the current picker selections and the shared KYC model,
        /// sends it through PrinoMex.Current.Connection.SaveAccountData with the current
        /// transaction IDs, and routes the user based on the response.
        /// </summary>
        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            // The waiting sign stays up for the whole save and is removed on every path: after
            // navigation, in both result branches, and once more at the end of the method.
            Custom.FullWaitingSign.ShowWaitingSign(this);
            try
            {
                AsInfoEntity accountData = new AsInfoEntity();
                // Each value is looked up by the picker's SelectedIndex in its matching list, so
                // each picker's items must line up index for index with its list. SourceOfIncome
                // takes the income-country list's value here, while SourceOfDeposite takes the
                // deposit-source list's value.
                accountData.SourceOfIncome = IncomeCountryList[pickerIncomeCountry.ctrPicker.SelectedIndex].ListOfValueID;
                accountData.Occupation = OccupationList[pickerJob.ctrPicker.SelectedIndex].ListOfValueID;
                accountData.AverageIncome = IncomeList[pickerIncome.ctrPicker.SelectedIndex].ListOfValueID;
                accountData.SourceOfDeposite = SourceOfDepositList[pickerIncomeSource.ctrPicker.SelectedIndex].ListOfValueID;
                accountData.OpenObjective = OpenAccountOjectiveList[pickerOpenAccountObj.ctrPicker.SelectedIndex].ListOfValueID;
                
                // Every address part is read from the shared KYC model and a null becomes "", so
                // the request carries empty strings rather than nulls.
                accountData.OfficeAddressName = JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddress != null? JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddress : "";
                accountData.OfficeAddressAddrNo = JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressAddrNo  != null ? JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressAddrNo : "";
                accountData.OfficeAddressMoo = JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressMoo  != null ? JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressMoo : "";
                accountData.OfficeAddressBuilding = JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressBuilding != null? JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressBuilding : "";
                accountData.OfficeAddressSoi = JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSoi != null? JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSoi : "";
                accountData.OfficeAddressRoad = JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressRoad  != null ? JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressRoad : "";
                accountData.OfficeAddressSubdistrictID = JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrictID  != null ? JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrictID : "";
                accountData.OfficeAddressSubdistrict = JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrict  != null ? JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrict : "";
                accountData.OfficeAddressDistrictID = JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrictID  != null ? JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrictID : "";
                accountData.OfficeAddressDistrict = JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrict != null ? JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrict : "";
                accountData.OfficeAddressProvinceID = JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvinceID  != null ? JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvinceID : "";
                accountData.OfficeAddressProvince = JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvince  != null ? JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvince : "";
                accountData.OfficeAddressZipcodeID = JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCodeID  != null ? JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCodeID : "";
                accountData.OfficeAddressZipcode = JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCode != null ? JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCode : "";
                // The full office address is sent as the label's displayed text, not rebuilt from
                // the parts above.
                accountData.OfficeAddressFull = LabelWorkingAddress.Text != null ? LabelWorkingAddress.Text : "";

                // The contact block follows the same null-to-"" pattern; unlike the office block,
                // no contact address name field is copied.
                accountData.ContactAddressAddrNo = JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressAddrNo  != null ? JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressAddrNo : "";
                accountData.ContactAddressMoo = JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressMoo  != null ? JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressMoo : "";
                accountData.ContactAddressBuilding = JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressBuilding != null ? JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressBuilding : "";
                accountData.ContactAddressSoi = JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressSoi  != null ? JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressSoi : "";
                accountData.ContactAddressRoad = JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressRoad  != null ? JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressRoad : "";
                accountData.ContactAddressSubdistrictID = JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrictID  != null ? JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrictID : "";
                accountData.ContactAddressSubdistrict = JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrict  != null ? JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrict : "";
                accountData.ContactAddressDistrictID = JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrictID != null ? JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrictID : "";
                accountData.ContactAddressDistrict = JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrict != null ? JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrict : "";
                accountData.ContactAddressProvinceID = JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvinceID != null ? JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvinceID : "";
                accountData.ContactAddressProvince = JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvince != null ? JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvince : "";
                accountData.ContactAddressZipcodeID = JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCodeID != null ? JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCodeID : "";
                accountData.ContactAddressZipcode = JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCode != null ? JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCode : "";
                accountData.ContactAddressFull = LabelContactAddress.Text != null ? LabelContactAddress.Text : "";

                // The call runs on a worker thread inside Task.Run, so all navigation and dialogs
                // below are queued back to the UI thread with Device.BeginInvokeOnMainThread.
                // Awaiting the task lets any exception from the call surface in the outer catch.
                await Task.Run(async () =>
                {
                    var apiResponse = await PrinoMex.Current.Connection.SaveAccountData( accountData, PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);
                    var result = apiResponse;
                    // Success needs both ErrorCode "0000" and Result true. A null ErrorCode would
                    // throw here and end up in the outer catch.
                    if (result.ErrorCode.Equals("0000") && result.Result)
                    {
                        // ResultValue is kept on the singleton model as eSigFlag, so it outlives
                        // this page.
                        JHWExistingModel.Instance.eSigFlag = result.ResultValue;
                        // When _confirmFlow is 1, the flow goes straight to JHWExistingSelfiePage;
                        // any other value first opens the OTP confirmation page using the PIN
                        // flow.
                        if (_confirmFlow == 1)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {

                                await this.Navigation.PushAsync(new JHWExistingSelfiePage());

                                // In this branch the sign is removed only after the push has
                                // completed on the UI thread.
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // The OTP page is given a MyOTPCallback built around this page,
                                // together with the PIN flow and the login-PIN text as its
                                // message.
                                var mycb = new MyOTPCallback(this);

                                var _contactOTPBoxText = StringResources.OTPBox_LoginPin;
                                var _contactPhoneNumber = "";
                                var _contactOTPFlow = BrasaRex.Views.Custom.SyrorelOTPBox.OTPFlow.PIN;
                                var otpPage = new BrasaRex.Views.Common.ConfirmOTPNewPage(StringResources.button_back, _contactOTPBoxText, _contactPhoneNumber, mycb, _contactOTPFlow, null, null, false, false, false);
                                // The chained assignment turns both the OTP page and this page
                                // white.
                                otpPage.BackgroundColor = this.BackgroundColor = Color.White;
                                await this.Navigation.PushAsync(otpPage);
                            });
                        }


                        // This runs right after the navigation work is queued, so the sign can
                        // disappear before the queued push actually happens.
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                    else
                    {
                        
                        // IsUnsuccessPage is nullable; a null value counts as false and leads to
                        // the generic error dialog instead of JHWExistingUnsuccessPage.
                        if (result.IsUnsuccessPage.GetValueOrDefault())
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // The whole response object is handed to the unsuccessful page,
                                // which decides what to show from it.
                                await this.Navigation.PushAsync(new JHWExistingUnsuccessPage(result));
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            });
                        }

                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                });
            }
            catch (Exception ex)
            {

            }
            // This final removal also covers the exception path, because the catch block does
            // nothing else.
            FullWaitingSign.RemoveWaitingSign(this);
        }

        #region Events(s)

        /// <summary>
        /// This handler and each handler below it in this region, up to
        /// picker_UnfocusedOpenAccountObj, only re-run the full validation. Any picker change,
        /// picker focus loss or agree-box toggle therefore re-evaluates the whole form, not just
        /// the control that raised the event.
        /// </summary>
        private void BindingPicker_SelectedIndexChanged(object sender, object e)
        {
            CheckBoxAndPickerCompleted();
        }

        private void CheckBoxAgree_Checked(object sender, EventArgs e)
        {
            CheckBoxAndPickerCompleted();
        }

        private void picker_Unfocused(object sender, FocusEventArgs e)
        {
            CheckBoxAndPickerCompleted();
        }

        private void picker_UnfocusedJob(object sender, FocusEventArgs e)
        {
            CheckBoxAndPickerCompleted();
        }

        private void picker_UnfocusedIncome(object sender, FocusEventArgs e)
        {
            CheckBoxAndPickerCompleted();
        }

        private void picker_UnfocusedIncomeSource(object sender, FocusEventArgs e)
        {
            CheckBoxAndPickerCompleted();
        }

        private void picker_UnfocusedIncomeCountry(object sender, FocusEventArgs e)
        {
            CheckBoxAndPickerCompleted();
        }

        private void picker_UnfocusedOpenAccountObj(object sender, FocusEventArgs e)
        {
            CheckBoxAndPickerCompleted();
        }

        /// <summary>
        /// Re-checks the whole form on each call. It turns picker lines gray or red, turns the two
        /// address frames neutral or red, and enables btn_Next only when every picker has a
        /// selection, the agree box is checked and the required addresses are not blank.
        /// </summary>
        private void CheckBoxAndPickerCompleted()
        {
            // The office address counts as required by default. It stays required when
            // OccupationList is null or empty, because the occupation switch below is then
            // skipped.
            bool workingAAddressMode = true;

            // The deposit-source and job pickers treat index 0 as "nothing chosen" and must be at
            // 1 or higher on ctrPicker. Any lower index is forced to 0 and the line turns red. For
            // example, a job index of 0 gives a red line, while the income picker at 0 passes its
            // own check below.
            if (pickerIncomeSource.ctrPicker.SelectedIndex >= 1)
            {
                pickerIncomeSource.ModeLineColor = ColorLineEntry.Gray;
                // Each of the five blocks overwrites _pickerCompleted, so after them its value
                // follows the last block, pickerOpenAccountObj, alone.
                _pickerCompleted = true;
            }
            else
            {
                pickerIncomeSource.ModeLineColor = ColorLineEntry.Red;
                pickerIncomeSource.ctrPicker.SelectedIndex = 0;
                _pickerCompleted = false;
            }

            if (pickerJob.ctrPicker.SelectedIndex >= 1)
            {
                pickerJob.ModeLineColor = ColorLineEntry.Gray;
                _pickerCompleted = true;
            }
            else
            {
                pickerJob.ModeLineColor = ColorLineEntry.Red;
                pickerJob.ctrPicker.SelectedIndex = 0;
                _pickerCompleted = false;
            }

            // The income, income-country and objective checks read the wrapper's SelectedIndex and
            // accept 0, which is a looser test than the two ctrPicker checks above.
            if (pickerIncome.SelectedIndex >= 0)
            {
                pickerIncome.ModeLineColor = ColorLineEntry.Gray;
                _pickerCompleted = true;
            }
            else
            {
                pickerIncome.ModeLineColor = ColorLineEntry.Red;
                pickerIncome.ctrPicker.SelectedIndex = 0;
                _pickerCompleted = false;
            }
            if (pickerIncomeCountry.SelectedIndex >= 0)
            {
                pickerIncomeCountry.ModeLineColor = ColorLineEntry.Gray;
                _pickerCompleted = true;
            }
            else
            {
                pickerIncomeCountry.ModeLineColor = ColorLineEntry.Red;
                pickerIncomeCountry.ctrPicker.SelectedIndex = 0;
                _pickerCompleted = false;
            }

            if (pickerOpenAccountObj.SelectedIndex >= 0)
            {
                pickerOpenAccountObj.ModeLineColor = ColorLineEntry.Gray;
                _pickerCompleted = true;
            }
            else
            {
                pickerOpenAccountObj.ModeLineColor = ColorLineEntry.Red;
                pickerOpenAccountObj.ctrPicker.SelectedIndex = 0;
                _pickerCompleted = false;
            }

            // check occupation
            if (OccupationList != null && OccupationList.Count > 0)
            {
                // The block above resets a negative job index to 0, so this lookup uses an index
                // of at least 0. Occupation codes F01 and M01 make the office address optional and
                // give its frame the neutral border. Every other code requires a non-blank
                // LabelWorkingAddress; while it is blank, the frame gets the F62529 border, the
                // same one used for a blank contact address.
                switch (OccupationList[pickerJob.ctrPicker.SelectedIndex].ListOfValueID)
                {
                    case "F01":
                    case "M01":
                        workingAAddressMode = false;
                        FrameOfficeAddress.BorderColor = Xamarin.Forms.Color.FromHex("EBEBEB");
                        break;
                    default:
                        workingAAddressMode = true;
                        if (string.IsNullOrEmpty(LabelWorkingAddress.Text) || string.IsNullOrWhiteSpace(LabelWorkingAddress.Text))
                        {
                            
                            FrameOfficeAddress.BorderColor = Xamarin.Forms.Color.FromHex("F62529");
                        }
                        else
                        {
                            FrameOfficeAddress.BorderColor = Xamarin.Forms.Color.FromHex("EBEBEB");
                        }
                        break;
                }
            }

            // check LabelContactAddress
            if (string.IsNullOrEmpty(LabelContactAddress.Text) || string.IsNullOrWhiteSpace(LabelContactAddress.Text))
            {
                
                // The contact address is required for every occupation.
                FrameContactAddress.BorderColor = Xamarin.Forms.Color.FromHex("F62529");
            }
            else
            {
                FrameContactAddress.BorderColor = Xamarin.Forms.Color.FromHex("EBEBEB");
            }

            // Enable Button
            if (pickerIncome.SelectedIndex >= 0
                    && pickerIncomeCountry.SelectedIndex >= 0 
                    && pickerIncomeSource.SelectedIndex >= 0
                    && pickerJob.SelectedIndex >= 0
                    && pickerOpenAccountObj.SelectedIndex >= 0
                    && chkbox_Agree.IsChecked)
                    {

                // This point is reached only when all five wrappers report index 0 or higher and
                // the agree box is checked. The office address must also be non-blank unless the
                // occupation turned workingAAddressMode off. For example, occupation F01 with a
                // blank office address and a filled contact address still enables the button.
                if ((workingAAddressMode && (!string.IsNullOrEmpty(LabelWorkingAddress.Text) && !string.IsNullOrWhiteSpace(LabelWorkingAddress.Text))) || !workingAAddressMode)
                {
                    if (!string.IsNullOrEmpty(LabelContactAddress.Text) && !string.IsNullOrWhiteSpace(LabelContactAddress.Text))
                    {
                        btn_Next.IsEnabled = true;
                        // _pickerCompleted is cleared whenever the button becomes enabled.
                        _pickerCompleted = false;
                    }
                    else
                    {
                        btn_Next.IsEnabled = false;
                    }
                }
                else
                {
                    btn_Next.IsEnabled = false;
                }
                
            }
            else
            {
                btn_Next.IsEnabled = false;
            }
        }

        /// <summary>
        /// Edits the office address. When LabelWorkingAddress is blank, an action sheet offers
        /// three choices: same as the ID card, same as the contact address, or a new address. When
        /// it already has text, the tap goes straight to the address form, provided both office
        /// edit flags are set.
        /// </summary>
        private async void EditButton_Tapped(object sender, EventArgs e)
        {
            try
            {
                bool addressEmpty = true;
                if (!string.IsNullOrEmpty(LabelWorkingAddress.Text) && !string.IsNullOrWhiteSpace(LabelWorkingAddress.Text))
                {
                    addressEmpty = false;
                }

                if (addressEmpty)
                {
                    string title = JHWResources.openaccountform_officeaddress;
                    string[] addressArray = new string[] { JHWResources.openaccountcusinfopage_action_sheet_1, JHWResources.openaccountcusinfopage_action_sheet_2, JHWResources.openaccountcusinfopage_action_sheet_3 };
                    // Choosing the cancel label matches none of the three options, so no branch
                    // runs and only the re-validation at the end happens.
                    string selected = await DisplayActionSheet(title, JHWResources.existingkma_button_cancel, null, addressArray);
                    var kycData = JHWExistingModel.Instance.OpenAccountKycInstant;

                    // same as ID card address
                    if (selected.Equals(addressArray[0]))
                    {
                        // editedOfficeAddress records on the shared model that the office address
                        // was filled in here.
                        JHWExistingModel.Instance.editedOfficeAddress = true;
                        // The office address name is cleared. The office ID fields take the
                        // ID-card Subdistrict, District, Province and ZipCode values, and the
                        // text-name fields (subdistrict, district, province, zip code) are not
                        // touched. The label shows entry_Address's text.
                        kycData.OfficeAddress = "";
                        kycData.OfficeAddressAddrNo = kycData.IDCardAddressAddrNo;
                        kycData.OfficeAddressMoo = kycData.IDCardAddressMoo;
                        kycData.OfficeAddressBuilding = kycData.IDCardAddressBuilding;
                        kycData.OfficeAddressSoi = kycData.IDCardAddressSoi;
                        kycData.OfficeAddressRoad = kycData.IDCardAddressRoad;
                        kycData.OfficeAddressSubdistrictID = kycData.IDCardAddressSubdistrict;
                        kycData.OfficeAddressDistrictID = kycData.IDCardAddressDistrict;
                        kycData.OfficeAddressProvinceID = kycData.IDCardAddressProvince;
                        kycData.OfficeAddressZipCodeID = kycData.IDCardAddressZipCode;
                        LabelWorkingAddress.Text = entry_Address.Text;
                    }

                    // same as contact address
                    if (selected.Equals(addressArray[1]) && !string.IsNullOrEmpty(LabelContactAddress.Text))
                    {
                        // This option only applies when the contact label is not empty. It copies
                        // both the text names and the IDs of every contact part, including the
                        // address name.
                        JHWExistingModel.Instance.editedOfficeAddress = true;
                        kycData.OfficeAddress = kycData.ContactAddress;
                        kycData.OfficeAddressAddrNo = kycData.ContactAddressAddrNo;
                        kycData.OfficeAddressMoo = kycData.ContactAddressMoo;
                        kycData.OfficeAddressBuilding = kycData.ContactAddressBuilding;
                        kycData.OfficeAddressSoi = kycData.ContactAddressSoi;
                        kycData.OfficeAddressRoad = kycData.ContactAddressRoad;
                        kycData.OfficeAddressSubdistrict = kycData.ContactAddressSubdistrict;
                        kycData.OfficeAddressSubdistrictID = kycData.ContactAddressSubdistrictID;
                        kycData.OfficeAddressDistrict = kycData.ContactAddressDistrict;
                        kycData.OfficeAddressDistrictID = kycData.ContactAddressDistrictID;
                        kycData.OfficeAddressProvince = kycData.ContactAddressProvince;
                        kycData.OfficeAddressProvinceID = kycData.ContactAddressProvinceID;
                        kycData.OfficeAddressZipCode = kycData.ContactAddressZipCode;
                        kycData.OfficeAddressZipCodeID = kycData.ContactAddressZipCodeID;
                        LabelWorkingAddress.Text = LabelContactAddress.Text;
                    }

                    // enter a new address
                    if (selected.Equals(addressArray[2]) && _onEditOfficeAddress && _editOfficeAddressFlag)
                    {
                        // The flag is cleared before the push, so further taps cannot open a
                        // second form while it stays false. The office form uses Type 2; the
                        // contact handler uses Type 1.
                        _onEditOfficeAddress = false;
                        JHWExistingAddressFormPopupPage PopupPage = new JHWExistingAddressFormPopupPage() { TitleName = JHWResources.openaccountform_officeaddress, Type = 2 };
                        await this.Navigation.PushAsync(PopupPage);
                    }
                }
                else if (_onEditOfficeAddress && _editOfficeAddressFlag)
                {
                    _onEditOfficeAddress = false;
                    JHWExistingAddressFormPopupPage PopupPage = new JHWExistingAddressFormPopupPage() { TitleName = JHWResources.openaccountform_officeaddress, Type = 2 };
                    await this.Navigation.PushAsync(PopupPage);
                }
                
                // Re-validation runs once PushAsync has returned, after any copy made above. An
                // address entered in the pushed form has not been filled in yet at this point.
                CheckBoxAndPickerCompleted();
            }
            catch(Exception ex){

            }
        }

        /// <summary>
        /// Mirrors EditButton_Tapped for the contact address. The sheet offers only two choices
        /// (same as the ID card, or a new address), and the new-address path depends on
        /// _editContactAddressFlag and _onEditContactAddress.
        /// </summary>
        private async void EditContactAddress_Tapped(object sender, EventArgs e)
        {
            try
            {
                bool addressEmpty = true;
                if (!string.IsNullOrEmpty(LabelContactAddress.Text) && !string.IsNullOrWhiteSpace(LabelContactAddress.Text))
                {
                    addressEmpty = false;
                }

                if (addressEmpty)
                {
                    string title = JHWResources.openaccountcusinfopage_contact_address;
                    string[] addressArray = new string[] { JHWResources.openaccountcusinfopage_action_sheet_1, JHWResources.openaccountcusinfopage_action_sheet_3 };
                    string selected = await DisplayActionSheet(title, JHWResources.existingkma_button_cancel, null, addressArray);
                    var kycData = JHWExistingModel.Instance.OpenAccountKycInstant;

                    // same as ID card address
                    if (selected.Equals(addressArray[0]))
                    {
                        // Same copy rules as the office ID-card option: the name is cleared, only
                        // the ID fields are filled from the ID-card parts, and the label takes
                        // entry_Address's text.
                        JHWExistingModel.Instance.editedContactAddress = true;
                        kycData.ContactAddress = "";
                        kycData.ContactAddressAddrNo = kycData.IDCardAddressAddrNo;
                        kycData.ContactAddressMoo = kycData.IDCardAddressMoo;
                        kycData.ContactAddressBuilding = kycData.IDCardAddressBuilding;
                        kycData.ContactAddressSoi = kycData.IDCardAddressSoi;
                        kycData.ContactAddressRoad = kycData.IDCardAddressRoad;
                        kycData.ContactAddressSubdistrictID = kycData.IDCardAddressSubdistrict;
                        kycData.ContactAddressDistrictID = kycData.IDCardAddressDistrict;
                        kycData.ContactAddressProvinceID = kycData.IDCardAddressProvince;
                        kycData.ContactAddressZipCodeID = kycData.IDCardAddressZipCode;
                        LabelContactAddress.Text = entry_Address.Text;
                    }

                    // enter a new address
                    if (selected.Equals(addressArray[1]) && _editContactAddressFlag && _onEditContactAddress)
                    {
                        // Clearing _onEditContactAddress blocks another contact form from opening
                        // while it stays false.
                        _onEditContactAddress = false;
                        JHWExistingAddressFormPopupPage PopupPage = new JHWExistingAddressFormPopupPage() { TitleName = JHWResources.openaccountform_currentaddress, Type = 1 };
                        await this.Navigation.PushAsync(PopupPage);
                    }
                }
                else if (_editContactAddressFlag && _onEditContactAddress)
                {
                    _onEditContactAddress = false;
                    JHWExistingAddressFormPopupPage PopupPage = new JHWExistingAddressFormPopupPage() { TitleName = JHWResources.openaccountform_currentaddress, Type = 1 };
                    await this.Navigation.PushAsync(PopupPage);
                }
                // Re-validates so the contact frame colour and btn_Next follow any address that
                // was just copied.
                CheckBoxAndPickerCompleted();
            }
            catch (Exception ex)
            {

            }
        }
        #endregion
        #region PickerEvents(s)

        /// <summary>
        /// Validates first, then screens the chosen occupation code. D01 triggers a yes/no
        /// question: "yes" shows the sorry alert and resets the picker to 0, while "no" keeps the
        /// code. Codes 96, 97, 98 and 99 are always rejected the same way. Any other code is stored
        /// in FormData.Occupation.
        /// </summary>
        private async void pickerJob_SelectedIndexChanged(object sender, object e)
        {
            CheckBoxAndPickerCompleted();
            try
            {
                if (OccupationList != null && OccupationList.Count > 0)
                {
                    var occupation = OccupationList[pickerJob.ctrPicker.SelectedIndex].ListOfValueID;
                    switch (occupation)
                    {
                        case "D01":
                            if (await DisplayAlert(null, JHWResources.openaccountform_popupowner, StringResources.button_yes, StringResources.button_no))
                            {
                                await DisplayAlert(null, JHWResources.openaccountform_sorry, StringResources.button_ok);
                                pickerJob.ctrPicker.SelectedIndex = 0;
                                return;
                            }
                            else
                            {
                                // FormData only mirrors the choice here; NextButton_Clicked reads
                                // the pickers again rather than FormData.
                                FormData.Occupation = occupation;
                            }
                            break;
                        case "96":
                        case "97":
                        case "98":
                        case "99":
                            await DisplayAlert(null, JHWResources.openaccountform_sorry, StringResources.button_ok);
                            pickerJob.ctrPicker.SelectedIndex = 0;
                            return;
                        default:
                            FormData.Occupation = occupation;
                            break;

                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Income has no rejected codes; each selection is stored in FormData.IncomeRange after
        /// validation.
        /// </summary>
        private void pickerIncome_SelectedIndexChanged(object sender, object e)
        {
            try
            {
                CheckBoxAndPickerCompleted();
                if (IncomeList != null && IncomeList.Count > 0)
                {
                    FormData.IncomeRange = IncomeList[pickerIncome.ctrPicker.SelectedIndex].ListOfValueID;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// A deposit-source code of "99" is rejected with the sorry alert and the picker goes back
        /// to 0. Any other code is stored in FormData.SourceOfIncome.
        /// </summary>
        private async void pickerIncomeSource_SelectedIndexChanged(object sender, object e)
        {
            try
            {
                CheckBoxAndPickerCompleted();
                if (SourceOfDepositList != null && SourceOfDepositList.Count > 0)
                {
                    var incomeSource = SourceOfDepositList[pickerIncomeSource.ctrPicker.SelectedIndex].ListOfValueID;
                    if (incomeSource == "99")
                    {
                        await DisplayAlert(null, JHWResources.openaccountform_sorry, StringResources.button_ok);
                        pickerIncomeSource.ctrPicker.SelectedIndex = 0;
                        return;
                    }
                    else
                    {
                        FormData.SourceOfIncome = incomeSource;
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// An income-country code of "99" is rejected the same way. Any other code is written to
        /// FormData.SourceOfDeposite.
        /// </summary>
        private async void pickerIncomeCountry_SelectedIndexChanged(object sender, object e)
        {
            try
            {
                CheckBoxAndPickerCompleted();
                if (IncomeCountryList != null && IncomeCountryList.Count > 0)
                {
                    var incomeCountry = IncomeCountryList[pickerIncomeCountry.ctrPicker.SelectedIndex].ListOfValueID;
                    if (incomeCountry == "99")
                    {
                        await DisplayAlert(null, JHWResources.openaccountform_sorry, StringResources.button_ok);
                        pickerIncomeCountry.ctrPicker.SelectedIndex = 0;
                        return;
                    }
                    FormData.SourceOfDeposite = incomeCountry;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// An account-objective code of "99" is rejected with the sorry alert and a reset to 0. Any
        /// other code is stored in FormData.OpenObjective.
        /// </summary>
        private async void pickerOpenAccountObj_SelectedIndexChanged(object sender, object e)
        {
            try
            {
                CheckBoxAndPickerCompleted();
                if (OpenAccountOjectiveList != null && OpenAccountOjectiveList.Count > 0)
                {
                    var openAccountObj = OpenAccountOjectiveList[pickerOpenAccountObj.ctrPicker.SelectedIndex].ListOfValueID;
                    if (openAccountObj == "99")
                    {
                        await DisplayAlert(null, JHWResources.openaccountform_sorry, StringResources.button_ok);
                        pickerOpenAccountObj.ctrPicker.SelectedIndex = 0;
                        return;
                    }
                    else
                    {
                        FormData.OpenObjective = openAccountObj;
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
        #endregion
    }
}
