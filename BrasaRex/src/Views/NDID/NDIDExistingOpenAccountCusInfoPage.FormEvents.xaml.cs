/*
 * Collects and submits a customer's account details: picker, checkbox and address events all call
 * CheckBoxAndPickerCompleted, which marks missing fields and turns btn_Next on once every required
 * choice, the agreement and the needed addresses are present. The two address edit handlers write
 * office or contact address parts into the shared NDIDExistingModel.Instance.OpenAccountKycInstant
 * object and update the matching label. They take these parts from the ID-card address or the
 * contact address, or open a form page for them. NextButton_Clicked reads the picker selections
 * and those shared address parts into an AsInfoEntity and saves it on a background task. It then
 * moves to a selfie or PIN page on success, or to an unsuccess page or error dialog on failure.
 * The save indexes its lists by picker position, so it depends on validation having run first.
 */
using BrasaRex.Controls;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Services.Restful;
using BrasaRex.ViewModel;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.NDIDExistingCasa;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
    public partial class NDIDExistingOpenAccountCusInfoPage : ContentPage
    {
        /// <summary>
        /// Async void handler, so errors must be handled inside it. The try covers the whole build
        /// and the awaited Task.Run, and an exception thrown by the save call comes back out at
        /// that await and reaches the catch.
        /// </summary>
        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            try
            {
                // Tracking call, stamped with the device's local time.
                PrinoMex.Current.EvdemexEvent("mtd.confirm", "MTD Online", "", "Click confirm on confirmpage", DateTime.Now);
                AsInfoEntity accountData = new AsInfoEntity();
                // Each picker's ctrPicker.SelectedIndex is used directly as an index into its
                // backing list, so the list and the picker items must be in the same order. For
                // example, choosing the third occupation gives index 2 and sends
                // OccupationList[2].ListOfValueID. An index of -1 throws here and is shown by the
                // catch.
                accountData.SourceOfIncome = IncomeCountryList[pickerIncomeCountry.ctrPicker.SelectedIndex].ListOfValueID;
                accountData.Occupation = OccupationList[pickerJob.ctrPicker.SelectedIndex].ListOfValueID;
                accountData.AverageIncome = IncomeList[pickerIncome.ctrPicker.SelectedIndex].ListOfValueID;
                accountData.SourceOfDeposite = SourceOfDepositList[pickerIncomeSource.ctrPicker.SelectedIndex].ListOfValueID;
                accountData.OpenObjective = OpenAccountOjectiveList[pickerOpenAccountObj.ctrPicker.SelectedIndex].ListOfValueID;

                //office address
                accountData.OfficeAddressName = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddress ?? "";
                accountData.OfficeAddressAddrNo = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressAddrNo ?? "";
                accountData.OfficeAddressMoo = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressMoo ?? "";
                accountData.OfficeAddressBuilding = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressBuilding ?? "";
                accountData.OfficeAddressSoi = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSoi ?? "";
                accountData.OfficeAddressRoad = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressRoad ?? "";
                accountData.OfficeAddressSubdistrictID = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrictID ?? "";
                accountData.OfficeAddressSubdistrict = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrict ?? "";
                accountData.OfficeAddressDistrictID = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrictID ?? "";
                accountData.OfficeAddressDistrict = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrict ?? "";
                accountData.OfficeAddressProvinceID = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvinceID ?? "";
                accountData.OfficeAddressProvince = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvince ?? "";
                accountData.OfficeAddressZipcodeID = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCodeID ?? "";
                accountData.OfficeAddressZipcode = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCode ?? "";
                // The full office text is taken from the label the user sees, not rebuilt from the
                // parts above.
                accountData.OfficeAddressFull = LabelWorkingAddress.Text ?? "";

                // contact address
                accountData.ContactAddressAddrNo = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressAddrNo ?? "";
                accountData.ContactAddressMoo = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressMoo ?? "";
                accountData.ContactAddressBuilding = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressBuilding ?? "";
                accountData.ContactAddressSoi = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressSoi ?? "";
                accountData.ContactAddressRoad = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressRoad ?? "";
                accountData.ContactAddressSubdistrictID = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrictID ?? "";
                accountData.ContactAddressSubdistrict = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrict ?? "";
                accountData.ContactAddressDistrictID = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrictID ?? "";
                accountData.ContactAddressDistrict = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrict ?? "";
                accountData.ContactAddressProvinceID = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvinceID ?? "";
                accountData.ContactAddressProvince = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvince ?? "";
                accountData.ContactAddressZipcodeID = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCodeID ?? "";
                accountData.ContactAddressZipcode = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCode ?? "";
                accountData.ContactAddressFull = LabelContactAddress.Text ?? "";



                // Tracking event posted before the save is started.
                PrinoMex.Current.PostEvent("ApplyNewAccount", "ApplyNewAccountAccountInformationSubmit");
                // The save and the branching on its result run on a thread-pool task, so every
                // navigation and dialog inside is posted to the UI thread with
                // Device.BeginInvokeOnMainThread. This method stays suspended until the task ends,
                // but posted callbacks may still run after that.
                await Task.Run(async () =>
                {
                    // Both transaction IDs are read from PrinoMex.Current at the moment of the
                    // call.
                    var result = await PrinoMex.Current.Connection.SaveAccountData(accountData, PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);
                    // Success needs both error code "0000" and Result true. Any other combination,
                    // including "0000" with Result false, takes the failure branch.
                    if (result.ErrorCode.Equals("0000") && result.Result == true)
                    {
                        // The server's ResultValue is kept on the shared model so later pages in
                        // the flow can read it.
                        NDIDExistingModel.Instance.eSigFlag = result.ResultValue;
                        // A _confirmFlow of 1 goes straight to the selfie step, and any other
                        // value first asks for the login PIN.
                        if (_confirmFlow == 1)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // Production builds always get the real selfie page. MockSelfie is
                                // reachable only in non-production builds with
                                // NDIDUtils.IsMockTest set.
                                if (PrinoMex.IsProductionBuild)
                                {
                                    await Navigation.PushAsync(new NDIDExistingSelfiePage());
                                }
                                else
                                {
                                    if (NDIDUtils.IsMockTest)
                                        await Navigation.PushAsync(new MockSelfie(true));
                                    else
                                        await Navigation.PushAsync(new NDIDExistingSelfiePage());
                                }
                                // Removed here on the UI thread after the push has finished.
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                        }
                        else
                        {

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // The PIN page is set up with the login-PIN title, empty warning
                                // text and the PIN flow. The callback object is built around this
                                // page.
                                MyOTPCallback myCallback = new MyOTPCallback(this);
                                string title = StringResources.OTPBox_LoginPin;
                                string warningText = "";
                                SyrorelOTPBox.OTPFlow otpFlow = SyrorelOTPBox.OTPFlow.PIN;
                                ConfirmOTPNewPage confirmPage = new ConfirmOTPNewPage(StringResources.button_back, title, warningText, myCallback, otpFlow);
                                // Chained assignment: this page's BackgroundColor is set to white
                                // first, and that value is then given to the confirm page as well.
                                confirmPage.BackgroundColor = BackgroundColor = Color.White;
                                await Navigation.PushAsync(confirmPage);
                            });
                        }
                        // Runs right after the callback is posted, so the sign can disappear
                        // before the posted navigation has happened.
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                    else
                    {
                        // The failure is tracked with the server's error message before the way it
                        // is shown is chosen.
                        PrinoMex.Current.PostEvent("ApplyNewAccount", "ApplyNewAccountVerificationAccountInformationFail", result.ErrorMessage);
                        // Only an explicit true leads to the unsuccess page. False or null shows
                        // an error dialog built from the same result.
                        if (result.IsUnsuccessPage == true)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await Navigation.PushAsync(new NDIDExistingUnsuccessPage(result));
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
                FullWaitingSign.RemoveWaitingSign(this);
                // After the await, the code resumes in the UI context, so this dialog is shown
                // from the UI thread.
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            // This runs after the awaited Task.Run finishes or after an exception is handled
            // above. The waiting sign is therefore removed on every path, including failures.
            FullWaitingSign.RemoveWaitingSign(this);

        }

        /// <summary>
        /// Events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BindingPicker_SelectedIndexChanged(object sender, object e)
        {
            // Any picker selection change rechecks the whole form.
            CheckBoxAndPickerCompleted();
        }

        private void CheckBoxAgree_Checked(object sender, EventArgs e)
        {
            // Tracking event for the agreement checkbox, followed by the full recheck.
            PrinoMex.Current.PostEvent("ApplyNewAccount", "ApplyNewAccountConfirmInformationCorrect");
            CheckBoxAndPickerCompleted();
        }



        private void picker_Unfocused(object sender, FocusEventArgs e)
        {
            // Plain unfocus handler: it rechecks the form without posting any tracking element.
            CheckBoxAndPickerCompleted();
        }

        private void picker_UnfocusedJob(object sender, FocusEventArgs e)
        {
            // Each named unfocus handler posts its own tracking element before the same full
            // recheck.
            PrinoMex.Current.PostElement("ApplyNewAccount", "SelectApplyNewAccountOccupation");
            CheckBoxAndPickerCompleted();
        }

        private void picker_UnfocusedIncome(object sender, FocusEventArgs e)
        {
            PrinoMex.Current.PostElement("ApplyNewAccount", "SelectApplyNewAccountSalary");
            CheckBoxAndPickerCompleted();
        }
        private void picker_UnfocusedIncomeSource(object sender, FocusEventArgs e)
        {
            PrinoMex.Current.PostElement("ApplyNewAccount", "SelectApplyNewAccountSourceOfIncome");
            CheckBoxAndPickerCompleted();
        }
        private void picker_UnfocusedIncomeCountry(object sender, FocusEventArgs e)
        {
            PrinoMex.Current.PostElement("ApplyNewAccount", "SelectApplyNewAccountSourceOfIncomeCountry");
            CheckBoxAndPickerCompleted();
        }
        private void picker_UnfocusedOpenAccountObj(object sender, FocusEventArgs e)
        {
            PrinoMex.Current.PostElement("ApplyNewAccount", "SelectApplyNewAccountOpenObjective");
            CheckBoxAndPickerCompleted();
        }

        /// <summary>
        /// Recomputes every field's error styling and btn_Next.IsEnabled from the current control
        /// state, so every handler in this page calls it after any change.
        /// </summary>
        private void CheckBoxAndPickerCompleted()
        {
            // Starts by treating the office address as required. It stays required when
            // OccupationList is null or empty.
            bool isOccupationInList = true;
            // For income source and job, the first item counts as not chosen. An index of 0 or -1
            // turns the line red and sets the index to 0, while 1 or more turns it gray.
            if (pickerIncomeSource.ctrPicker.SelectedIndex >= 1)
            {
                pickerIncomeSource.ModeLineColor = ColorLineEntry.Gray;
                // Each picker block below also assigns _pickerCompleted, so after the five checks
                // it holds the outcome of the last check only.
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

            // These three checks use the wrapper's SelectedIndex with >= 0, so their first item
            // counts as a valid choice. On failure, the inner picker is set to 0.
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
            // With the occupation list loaded, the current job decides whether an office address
            // is needed. The checks above have already forced ctrPicker.SelectedIndex to at least
            // 0.
            if (OccupationList != null && OccupationList.Count > 0)
            {
                // These two occupation IDs make the office address optional, so the frame gets the
                // EBEBEB border whatever the label holds.
                if (OccupationList[pickerJob.ctrPicker.SelectedIndex].ListOfValueID == "F01" || OccupationList[pickerJob.ctrPicker.SelectedIndex].ListOfValueID == "M01")
                {
                    isOccupationInList = false;
                    FrameOfficeAddress.BorderColor = Color.FromHex("EBEBEB");
                }
                else
                {
                    isOccupationInList = true;
                    // For other occupations, a null, empty or whitespace office label gets the
                    // F62529 border. Any other text gets EBEBEB.
                    if (string.IsNullOrEmpty(LabelWorkingAddress.Text) || string.IsNullOrWhiteSpace(LabelWorkingAddress.Text))
                    {
                        FrameOfficeAddress.BorderColor = Color.FromHex("F62529");
                    }
                    else
                    {
                        FrameOfficeAddress.BorderColor = Color.FromHex("EBEBEB");
                    }
                }
            }


            // The contact address is checked for every occupation and uses the same two border
            // colors.
            if (string.IsNullOrEmpty(LabelContactAddress.Text) || string.IsNullOrWhiteSpace(LabelContactAddress.Text))
            {
                FrameContactAddress.BorderColor = Color.FromHex("F62529");
            }
            else
            {
                FrameContactAddress.BorderColor = Color.FromHex("EBEBEB");
            }
            // This gate reads the wrappers' SelectedIndex with >= 0 for all five pickers,
            // separately from the ctrPicker checks above, and also needs the agreement ticked.
            // Example: all five chosen, box ticked, occupation F01, empty office label and a
            // filled contact label enables the button.
            if (pickerIncome.SelectedIndex >= 0
                && pickerIncomeCountry.SelectedIndex >= 0
                && pickerIncomeSource.SelectedIndex >= 0
                && pickerJob.SelectedIndex >= 0
                && pickerOpenAccountObj.SelectedIndex >= 0
                && chkbox_Agree.IsChecked == true)
            {
                if ((isOccupationInList && !string.IsNullOrEmpty(LabelWorkingAddress.Text) && !string.IsNullOrWhiteSpace(LabelWorkingAddress.Text))
                    || !isOccupationInList)
                {
                    if (!string.IsNullOrEmpty(LabelContactAddress.Text) && !string.IsNullOrWhiteSpace(LabelContactAddress.Text))
                    {
                        btn_Next.IsEnabled = true;
                        // _pickerCompleted is reset to false once the button is enabled.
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
        /// edit address
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void EditButton_Tapped(object sender, EventArgs e)
        {
            // With a blank office label, the user picks the address source from an action sheet.
            // Otherwise the handler goes straight to the edit form.
            try
            {
                // Tracking element posted on every tap, before any choice is made.
                PrinoMex.Current.PostElement("ApplyNewAccount", "EditApplyNewAccountWorkAddress");
                // "Blank" means null, empty or whitespace, the same test the validator uses.
                var checkAddressIsEmpty = true;
                if (!string.IsNullOrEmpty(LabelWorkingAddress.Text) && !string.IsNullOrWhiteSpace(LabelWorkingAddress.Text))
                {
                    checkAddressIsEmpty = false;
                }
                if (checkAddressIsEmpty)
                {
                    string title = NDIDResources.openaccountform_officeaddress;
                    String[] addressArray = new String[] { NDIDResources.openaccountcusinfopage_action_sheet_1, NDIDResources.openaccountcusinfopage_action_sheet_2, NDIDResources.openaccountcusinfopage_action_sheet_3 };
                    // The text of the chosen button is returned and compared with the array
                    // entries below, so the three resource strings must differ for the branches to
                    // tell them apart. Cancel matches none of them.
                    var action_sheet = await DisplayActionSheet(title, NDIDResources.existingkma_button_cancel, null, addressArray);

                    // First option: the ID-card parts are copied into the office parts. The
                    // ID-card subdistrict, district, province and zip go into the ID fields only;
                    // the name fields stay as they were and OfficeAddress becomes "". The label
                    // then shows entry_Address.Text.
                    if (action_sheet.Equals(addressArray[0]))
                    {
                        // Marks on the shared model that the office address was changed on this
                        // page.
                        NDIDExistingModel.Instance.editedOfficeAddress = true;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddress = "";
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressAddrNo = NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressAddrNo;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressMoo = NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressMoo;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressBuilding = NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressBuilding;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSoi = NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressSoi;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressRoad = NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressRoad;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrictID = NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressSubdistrict;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrictID = NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressDistrict;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvinceID = NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressProvince;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCodeID = NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressZipCode;
                        LabelWorkingAddress.Text = entry_Address.Text;
                    }

                    //แก้เป็นที่ติดต่อได้ปัจจุบัน
                    if (action_sheet.Equals(addressArray[1]) && !string.IsNullOrEmpty(LabelContactAddress.Text))
                    {
                        // Second option, taken only when the contact label is not empty: every
                        // contact part, both names and IDs, is copied and the label mirrors the
                        // contact label. With an empty contact label this choice changes nothing,
                        // and only the recheck below runs.
                        NDIDExistingModel.Instance.editedOfficeAddress = true;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddress = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddress;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressAddrNo = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressAddrNo;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressMoo = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressMoo;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressBuilding = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressBuilding;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSoi = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressSoi;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressRoad = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressRoad;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrict = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrict;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrictID = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrictID;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrict = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrict;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrictID = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrictID;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvince = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvince;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvinceID = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvinceID;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCode = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCode;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCodeID = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCodeID;
                        LabelWorkingAddress.Text = LabelContactAddress.Text;
                    }
                    //แก้ไข
                    if (action_sheet.Equals(addressArray[2]) && _onEditOfficeAddress && _editOfficeAddressFlag)
                    {
                        // Third option: opens the form with Type 2 only when both flags are true.
                        // Clearing _onEditOfficeAddress first makes a repeated tap fail this check
                        // until the flag is set true again.
                        _onEditOfficeAddress = false;
                        NDIDExistingAddressFormPopupPage popup = new NDIDExistingAddressFormPopupPage
                        {
                            TitleName = NDIDResources.openaccountform_officeaddress,
                            Type = 2
                        };
                        // PushAsync completes once the page is shown, not when it is closed, so
                        // the recheck below sees the address as it was before editing.
                        await Navigation.PushAsync(popup);
                    }
                }
                else
                {

                    //แก้ไข
                    if (_onEditOfficeAddress && _editOfficeAddressFlag)
                    {
                        // A filled office address skips the sheet and opens the form directly,
                        // guarded by the same two flags.
                        _onEditOfficeAddress = false;
                        NDIDExistingAddressFormPopupPage popup = new NDIDExistingAddressFormPopupPage
                        {
                            TitleName = NDIDResources.openaccountform_officeaddress,
                            Type = 2
                        };
                        await Navigation.PushAsync(popup);
                    }
                }
                // The form is rechecked after every branch, including cancel, because the label
                // text may have changed.
                CheckBoxAndPickerCompleted();
            }
            catch (Exception)
            {

            }
        }



        /// <summary>
        /// Edit ContactAddress_Tapped
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void EditContactAddress_Tapped(object sender, EventArgs e)
        {
            // Works like the office handler but offers only two choices, the ID-card address or
            // the form with Type 1. There is no option to copy the office address.
            try
            {
                var checkAddressIsEmpty = true;
                if (!string.IsNullOrEmpty(LabelContactAddress.Text) && !string.IsNullOrWhiteSpace(LabelContactAddress.Text))
                {
                    checkAddressIsEmpty = false;
                }
                if (checkAddressIsEmpty)
                {
                    string title = NDIDResources.openaccountcusinfopage_contact_address;
                    String[] addressArray = new String[] { NDIDResources.openaccountcusinfopage_action_sheet_1, NDIDResources.openaccountcusinfopage_action_sheet_3 };
                    var action_sheet = await DisplayActionSheet(title, NDIDResources.existingkma_button_cancel, null, addressArray);

                    // Copies the ID-card parts into the contact parts with the same field mapping
                    // as the office case, sets ContactAddress to "" and shows entry_Address.Text.
                    if (action_sheet.Equals(addressArray[0]))
                    {
                        NDIDExistingModel.Instance.editedContactAddress = true;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddress = "";
                        NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressAddrNo = NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressAddrNo;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressMoo = NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressMoo;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressBuilding = NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressBuilding;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressSoi = NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressSoi;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressRoad = NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressRoad;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrictID = NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressSubdistrict;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrictID = NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressDistrict;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvinceID = NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressProvince;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCodeID = NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressZipCode;
                        LabelContactAddress.Text = entry_Address.Text;
                    }
                    //แก้ไข
                    if (action_sheet.Equals(addressArray[1]) && _editContactAddressFlag && _onEditContactAddress)
                    {
                        // The same two-flag guard as the office form. Clearing
                        // _onEditContactAddress blocks repeated pushes until it is set true again.
                        _onEditContactAddress = false;
                        NDIDExistingAddressFormPopupPage popup = new NDIDExistingAddressFormPopupPage
                        {
                            TitleName = NDIDResources.openaccountform_currentaddress,
                            Type = 1
                        };
                        await Navigation.PushAsync(popup);
                    }
                }
                else
                {
                    //แก้ไข
                    if (_editContactAddressFlag && _onEditContactAddress)
                    {
                        // A filled contact address opens the form directly, without the action
                        // sheet.
                        _onEditContactAddress = false;
                        NDIDExistingAddressFormPopupPage popup = new NDIDExistingAddressFormPopupPage
                        {
                            TitleName = NDIDResources.openaccountform_currentaddress,
                            Type = 1
                        };
                        await Navigation.PushAsync(popup);
                    }
                }
                // Rechecks the form after any contact change so the border and btn_Next follow the
                // label's text.
                CheckBoxAndPickerCompleted();
            }
            catch (Exception)
            {

            }


        }

    }
}
