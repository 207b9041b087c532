/*
 * Fills the existing-customer account-opening page with customer data: it loads five option lists
 * for the pickers, fetches the customer's account record, shows name, birth date, ID address and
 * citizen ID, and preselects each picker from the record. It also copies the residential, contact
 * and office address parts into the shared JHWExistingModel KYC instance, then builds readable
 * contact and office address lines in English or Thai. Loading must not read the backing lists
 * until the UpdatePicker tasks have finished, because each picker index is matched against its
 * list by position. CurrentUserSetting runs last on success, so values already held in the model
 * override the ones just taken from the record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrasaRex.DTO.NDID;
using BrasaRex.Models;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.NDID;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.NDIDExistingCasa;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline
{
    public partial class JHWExistingOpenAccountCusInfoPage : ContentPage
    {
        /// <summary>
        /// Entry point that fills the page. It is async void, so callers cannot await it or see its
        /// exceptions. Every failure inside the try block is caught and dropped, and whatever steps
        /// remain in that block are skipped. The waiting sign stays up until the final two calls
        /// have run, and those run on every path.
        /// </summary>
        async void Loading()
        {
            FullWaitingSign.ShowWaitingSign(this);
            try
            {
                // All five option-list fetches are started before any is awaited, so the requests
                // run at the same time and do not wait on each other. Each call catches its own
                // exceptions, so a failed fetch does not make the awaits below throw.
                var updateSourceIncome = UpdatePicker("SOURCE_OF_INCOME");
                var updatePickerOpenObjective = UpdatePicker("OPEN_OBJECTIVE");
                var updatePickerSourceOfDeposite = UpdatePicker("SOURCE_OF_DEPOSITE");
                var updatePickerOccupation = UpdatePicker("OCCUPATION");
                var updatePickerIncome = UpdatePicker("INCOME");

                // Every list must be loaded before the selection loops below, because they read
                // IncomeList, SourceOfDepositList and the other backing lists that UpdatePicker
                // sets.
                await updateSourceIncome;
                await updatePickerOpenObjective;
                await updatePickerSourceOfDeposite;
                await updatePickerOccupation;
                await updatePickerIncome;

                // The agreement box is cleared on each load, so the customer has to tick it again
                // after the page is refilled.
                chkbox_Agree.IsChecked = false;
                // Fetches the customer's account data with the transaction ids held on
                // PrinoMex.Current. The result is kept in a field, so other handlers on the page
                // can read it later.
                exisingCusInfo = await PrinoMex.Current.Connection.GetAccountDataJHW(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);

                // Success needs both the "0000" error code and a non-empty CitizenID. Any other
                // response goes to the unsuccess-page or error-dialog branch. A null response
                // throws here and is caught below.
                if (exisingCusInfo.ErrorCode.Equals("0000") && !string.IsNullOrEmpty(exisingCusInfo.CitizenID))
                {
                    // A missing ConfirmFlow is treated as 0.
                    _confirmFlow = exisingCusInfo.ConfirmFlow ?? 0;
                    // Missing name parts become empty, so a record with only a first name still
                    // shows that name followed by a space.
                    var cusFullName = (exisingCusInfo.CustomerFirstName ?? "") + " " + (exisingCusInfo.CustomerLastName ?? "");
                    entry_FullName.Text = cusFullName;
                    // The date uses the current culture's month name, for example "05 March 1990"
                    // in English.
                    entry_Dob.Text = exisingCusInfo.DateOfBirth.ToString("dd MMMM yyyy") ?? "";
                    entry_Address.Text = (exisingCusInfo.IdCardAddressFull ?? "");
                    string parsecardid = "";
                    // Dashes and all whitespace are stripped first, so input like "1 2345-67890 12
                    // 3" still becomes 13 digits.
                    var cardid = exisingCusInfo.CitizenID ?? "";
                    cardid = cardid.Replace("-", string.Empty);
                    cardid = cardid.Replace(" ", string.Empty);
                    cardid = System.Text.RegularExpressions.Regex.Replace(cardid, @"\s+", string.Empty);
                    // Only a 13-character value is regrouped, as 1-4-5-2-1. For example,
                    // "1234567890123" becomes "1-2345-67890-12-3". Any other length leaves
                    // parsecardid empty, so the citizen field shows nothing.
                    if (cardid.Length == 13)
                    {
                        parsecardid = cardid.Substring(0, 1) + "-" + cardid.Substring(1, 4) + "-" + cardid.Substring(5, 5) + "-" + cardid.Substring(10, 2) + "-" + cardid.Substring(12, 1);
                    }
                    entry_Citizen.Text = (parsecardid ?? "");
                    // controlNum counts the position in the list. The picker's items were built in
                    // the same order as the list, so a list position is also a picker index.
                    var controlNum = 0;
                    // Selects the income option whose ListOfValueID equals the record's value.
                    // With ids "A", "B", "C" and AverageIncome "C", the index becomes 2. With no
                    // match, the index ends at 0. With an empty list, the current selection is
                    // left alone.
                    foreach (var itemIncome in IncomeList)
                    {
                        if (itemIncome.ListOfValueID.Equals(exisingCusInfo.AverageIncome))
                        {
                            pickerIncome.ctrPicker.SelectedIndex = controlNum;
                            break;
                        }
                        else
                        {
                            pickerIncome.ctrPicker.SelectedIndex = 0;
                        }
                        controlNum++;
                    }
                    controlNum = 0;
                    // Same matching rule as for income, applied to the deposit-source list and
                    // picker.
                    foreach (var itemIncomeSource in SourceOfDepositList)
                    {
                        if (itemIncomeSource.ListOfValueID.Equals(exisingCusInfo.SourceOfDeposite))
                        {
                            pickerIncomeSource.ctrPicker.SelectedIndex = controlNum;
                            break;
                        }
                        else
                        {
                            pickerIncomeSource.ctrPicker.SelectedIndex = 0;
                        }
                        controlNum++;
                    }
                    controlNum = 0;
                    // Same matching rule, applied to the source-of-income list, which fills
                    // pickerIncomeCountry.
                    foreach (var itemIncomeCountry in IncomeCountryList)
                    {
                        if (itemIncomeCountry.ListOfValueID.Equals(exisingCusInfo.SourceOfIncome))
                        {
                            pickerIncomeCountry.ctrPicker.SelectedIndex = controlNum;
                            break;
                        }
                        else
                        {
                            pickerIncomeCountry.ctrPicker.SelectedIndex = 0;
                        }
                        controlNum++;
                    }
                    controlNum = 0;
                    // Same matching rule, applied to the occupation list and job picker.
                    foreach (var listOccupation in OccupationList)
                    {
                        if (listOccupation.ListOfValueID.Equals(exisingCusInfo.Occupation))
                        {
                            pickerJob.ctrPicker.SelectedIndex = controlNum;
                            break;
                        }
                        else
                        {
                            pickerJob.ctrPicker.SelectedIndex = 0;
                        }
                        controlNum++;
                    }
                    controlNum = 0;
                    // Same matching rule, applied to the account-objective list and picker.
                    foreach (var item in OpenAccountOjectiveList)
                    {
                        if (item.ListOfValueID.Equals(exisingCusInfo.OpenObjective))
                        {
                            pickerOpenAccountObj.ctrPicker.SelectedIndex = controlNum;
                            break;
                        }
                        else
                        {
                            pickerOpenAccountObj.ctrPicker.SelectedIndex = 0;
                        }
                        controlNum++;
                    }
                    // The residential address from the record is copied into the IDCard address
                    // fields of the shared KYC instance. For subdistrict, district, province and
                    // zip code the ids are copied, not the names. Unlike the contact fields below,
                    // nulls are passed through here without being replaced by empty strings.
                    JHWExistingModel.Instance.OpenAccountKycInstant.IDCardAddressAddrNo = exisingCusInfo.ResAddressAddrNo;
                    JHWExistingModel.Instance.OpenAccountKycInstant.IDCardAddressMoo = exisingCusInfo.ResAddressMoo;
                    JHWExistingModel.Instance.OpenAccountKycInstant.IDCardAddressBuilding = exisingCusInfo.ResAddressBuilding;
                    JHWExistingModel.Instance.OpenAccountKycInstant.IDCardAddressSoi = exisingCusInfo.ResAddressSoi;
                    JHWExistingModel.Instance.OpenAccountKycInstant.IDCardAddressRoad = exisingCusInfo.ResAddressRoad;
                    JHWExistingModel.Instance.OpenAccountKycInstant.IDCardAddressSubdistrict = exisingCusInfo.ResAddressSubdistrictID;
                    JHWExistingModel.Instance.OpenAccountKycInstant.IDCardAddressDistrict = exisingCusInfo.ResAddressDistrictID;
                    JHWExistingModel.Instance.OpenAccountKycInstant.IDCardAddressProvince = exisingCusInfo.ResAddressProvinceID;
                    JHWExistingModel.Instance.OpenAccountKycInstant.IDCardAddressZipCode = exisingCusInfo.ResAddressZipcodeID;
                    // The record decides whether the contact address can be edited. The flag is
                    // also kept in a field, and the edit label is both hidden and disabled when
                    // editing is not allowed.
                    _editContactAddressFlag = exisingCusInfo.edit_Contactaddress_flag;
                    if (_editContactAddressFlag)
                    {
                        EditContactAddressLabel.IsEnabled = true;
                        EditContactAddressLabel.IsVisible = true;
                    }
                    else
                    {
                        EditContactAddressLabel.IsEnabled = false;
                        EditContactAddressLabel.IsVisible = false;
                    }

                    // Contact address parts are stored with nulls turned into empty strings. Both
                    // names and ids are kept, and only the names are used to build the displayed
                    // line.
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressAddrNo = exisingCusInfo.ContactAddressAddrNo ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressMoo = exisingCusInfo.ContactAddressMoo ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressBuilding = exisingCusInfo.ContactAddressBuilding ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressSoi = exisingCusInfo.ContactAddressSoi ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressRoad = exisingCusInfo.ContactAddressRoad ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrict = exisingCusInfo.ContactAddressSubdistrict ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrictID = exisingCusInfo.ContactAddressSubdistrictID ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrict = exisingCusInfo.ContactAddressDistrict ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrictID = exisingCusInfo.ContactAddressDistrictID ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvince = exisingCusInfo.ContactAddressProvince ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvinceID = exisingCusInfo.ContactAddressProvinceID ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCode = exisingCusInfo.ContactAddressZipcode ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCodeID = exisingCusInfo.ContactAddressZipcodeID ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressCountry = exisingCusInfo.ContactAddressCountry ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressCountryID = exisingCusInfo.ContactAddressCountryID ?? "";
                    // These two hold the labels placed before the subdistrict and district names
                    // in Thai mode. They stay empty when the province is empty, so a subdistrict
                    // or district shown in Thai then gets no label.
                    string strResSubDistrict = "";
                    string strResDistrictLabel = "";
                    var strContactAddressAddrNo = (JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressAddrNo ?? "");
                    var strContactAddressMoo = (JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressMoo ?? "");
                    var strContactAddressBuilding = (JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressBuilding ?? "");
                    var strContactAddressSoi = (JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressSoi ?? "");
                    var strContactAddressRoad = (JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressRoad ?? "");
                    var strContactAddressSubdistrict = (JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrict ?? "");
                    var strContactAddressDistrict = (JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrict ?? "");
                    var strContactAddressProvince = (JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvince ?? "");
                    var strContactAddressZipCode = (JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCode ?? "");

                    // Each non-empty part gets a prefix in the current language. Empty parts stay
                    // empty and are collapsed when the line is joined.
                    if (!string.IsNullOrEmpty(strContactAddressMoo))
                    {
                        strContactAddressMoo = DigitalLending.Helper.IsEngLanguage ? "Moo " + strContactAddressMoo : "หมู่ " + strContactAddressMoo;
                    }
                    if (!string.IsNullOrEmpty(strContactAddressAddrNo))
                    {
                        // The house number gets no prefix in either language, so its value is
                        // unchanged.
                        strContactAddressAddrNo = DigitalLending.Helper.IsEngLanguage ? "" + strContactAddressAddrNo : "" + strContactAddressAddrNo;
                    }
                    if (!string.IsNullOrEmpty(strContactAddressBuilding))
                    {
                        strContactAddressBuilding = DigitalLending.Helper.IsEngLanguage ? "Building " + strContactAddressBuilding : "อาคาร " + strContactAddressBuilding;
                    }
                    if (!string.IsNullOrEmpty(strContactAddressSoi))
                    {
                        strContactAddressSoi = DigitalLending.Helper.IsEngLanguage ? "Soi " + strContactAddressSoi : "ซอย " + strContactAddressSoi;
                    }
                    if (!string.IsNullOrEmpty(strContactAddressRoad))
                    {
                        strContactAddressRoad = DigitalLending.Helper.IsEngLanguage ? "Road " + strContactAddressRoad : "ถนน " + strContactAddressRoad;
                    }
                    // In Thai, Bangkok ("กรุงเทพ") uses a different pair of subdistrict and
                    // district labels from other provinces. The province is compared exactly as
                    // given, before the "จังหวัด" prefix is added below.
                    if (!string.IsNullOrEmpty(strContactAddressProvince) && !DigitalLending.Helper.IsEngLanguage)
                    {
                        if (strContactAddressProvince == "กรุงเทพ")
                        {
                            strResSubDistrict = "แขวง";
                            strResDistrictLabel = "เขต";
                        }
                        else
                        {
                            strResSubDistrict = "ตำบล";
                            strResDistrictLabel = "อำเภอ";
                        }
                    }
                    if (!string.IsNullOrEmpty(strContactAddressProvince) && DigitalLending.Helper.IsEngLanguage)
                    {
                        strResSubDistrict = "SubDistrict";
                        strResDistrictLabel = "District";
                    }
                    // The province prefix is added only after the Bangkok check above, because
                    // that check compares the bare name.
                    if (!string.IsNullOrEmpty(strContactAddressProvince))
                    {
                        strContactAddressProvince = DigitalLending.Helper.IsEngLanguage ? "Province " + strContactAddressProvince : "จังหวัด " + strContactAddressProvince;
                    }
                    if (!string.IsNullOrEmpty(strContactAddressSubdistrict))
                    {
                        strContactAddressSubdistrict = DigitalLending.Helper.IsEngLanguage ? "SubDistrict " + strContactAddressSubdistrict : strResSubDistrict + " " + strContactAddressSubdistrict;
                    }
                    if (!string.IsNullOrEmpty(strContactAddressDistrict))
                    {
                        strContactAddressDistrict = DigitalLending.Helper.IsEngLanguage ? "District " + strContactAddressDistrict : strResDistrictLabel + " " + strContactAddressDistrict;
                    }
                    // Empty parts leave runs of spaces in the formatted string, and the regex
                    // collapses each run to one space. For example, "12", "", "", "", "Road Rama"
                    // and so on become "12 Road Rama ...". The line is not trimmed, so an empty
                    // first part leaves a single leading space.
                    LabelContactAddress.Text = Regex.Replace(string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8}", strContactAddressAddrNo, strContactAddressMoo, strContactAddressBuilding, strContactAddressSoi, strContactAddressRoad, strContactAddressSubdistrict, strContactAddressDistrict, strContactAddressProvince, strContactAddressZipCode), @"\s+", " ");
                    // The office address has its own edit flag, which is applied to the label in
                    // the same way as the contact flag.
                    _editOfficeAddressFlag = exisingCusInfo.edit_address_flag;
                    if (_editOfficeAddressFlag)
                    {
                        EditOfficeAddressLabel.IsEnabled = true;
                        EditOfficeAddressLabel.IsVisible = true;
                    }
                    else
                    {
                        EditOfficeAddressLabel.IsEnabled = false;
                        EditOfficeAddressLabel.IsVisible = false;
                    }
                    // Office address parts are copied just like the contact ones, with the
                    // addition of OfficeAddressName.
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressName = exisingCusInfo.OfficeAddressName ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressAddrNo = exisingCusInfo.OfficeAddressAddrNo ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressMoo = exisingCusInfo.OfficeAddressMoo ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressBuilding = exisingCusInfo.OfficeAddressBuilding ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSoi = exisingCusInfo.OfficeAddressSoi ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressRoad = exisingCusInfo.OfficeAddressRoad ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrict = exisingCusInfo.OfficeAddressSubdistrict ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrictID = exisingCusInfo.OfficeAddressSubdistrictID ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrict = exisingCusInfo.OfficeAddressDistrict ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrictID = exisingCusInfo.OfficeAddressDistrictID ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvince = exisingCusInfo.OfficeAddressProvince ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvinceID = exisingCusInfo.OfficeAddressProvinceID ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCode = exisingCusInfo.OfficeAddressZipcode ?? "";
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCodeID = exisingCusInfo.OfficeAddressZipcodeID ?? "";
                    string strWorkSubDistrict = "";
                    string strWorkDistrictLabel = "";
                    // Despite its name, this variable holds OfficeAddressName, so the office name
                    // appears first in the working address line, ahead of the house number.
                    var strWorkAddrNo = (JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressName ?? "");
                    var strWorkAddressAddrNo = (JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressAddrNo ?? "");
                    var strWorkAddressMoo = (JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressMoo ?? "");
                    var strWorkAddressBuilding = (JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressBuilding ?? "");
                    var strWorkAddressSoi = (JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSoi ?? "");
                    var strWorkAddressRoad = (JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressRoad ?? "");
                    var strWorkAddressSubdistrict = (JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrict ?? "");
                    var strWorkAddressDistrict = (JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrict ?? "");
                    var strWorkAddressProvince = (JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvince ?? "");
                    var strWorkAddressZipCode = (JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCode ?? "");

                    if (!string.IsNullOrEmpty(strWorkAddressMoo))
                    {
                        strWorkAddressMoo = DigitalLending.Helper.IsEngLanguage ? "Moo " + strWorkAddressMoo : "หมู่ " + strWorkAddressMoo;
                    }
                    if (!string.IsNullOrEmpty(strWorkAddrNo))
                    {
                        strWorkAddrNo = DigitalLending.Helper.IsEngLanguage ? "" + strWorkAddrNo : "" + strWorkAddrNo;
                    }
                    if (!string.IsNullOrEmpty(strWorkAddressAddrNo))
                    {
                        strWorkAddressAddrNo = DigitalLending.Helper.IsEngLanguage ? "" + strWorkAddressAddrNo : "" + strWorkAddressAddrNo;
                    }
                    if (!string.IsNullOrEmpty(strWorkAddressBuilding))
                    {
                        strWorkAddressBuilding = DigitalLending.Helper.IsEngLanguage ? "Building " + strWorkAddressBuilding : "อาคาร " + strWorkAddressBuilding;
                    }
                    if (!string.IsNullOrEmpty(strWorkAddressSoi))
                    {
                        strWorkAddressSoi = DigitalLending.Helper.IsEngLanguage ? "Soi " + strWorkAddressSoi : "ซอย " + strWorkAddressSoi;
                    }
                    if (!string.IsNullOrEmpty(strWorkAddressRoad))
                    {
                        strWorkAddressRoad = DigitalLending.Helper.IsEngLanguage ? "Road " + strWorkAddressRoad : "ถนน " + strWorkAddressRoad;
                    }
                    // Uses the same Bangkok rule as the contact address to pick the Thai
                    // subdistrict and district labels, again checked before the province prefix is
                    // added.
                    if (!string.IsNullOrEmpty(strWorkAddressProvince) && !DigitalLending.Helper.IsEngLanguage)
                    {
                        if (strWorkAddressProvince == "กรุงเทพ")
                        {
                            strWorkSubDistrict = "แขวง";
                            strWorkDistrictLabel = "เขต";
                        }
                        else
                        {
                            strWorkSubDistrict = "ตำบล";
                            strWorkDistrictLabel = "อำเภอ";
                        }
                    }
                    if (!string.IsNullOrEmpty(strWorkAddressProvince) && DigitalLending.Helper.IsEngLanguage)
                    {
                        strWorkSubDistrict = "SubDistrict";
                        strWorkDistrictLabel = "District";
                    }
                    if (!string.IsNullOrEmpty(strWorkAddressProvince))
                    {
                        strWorkAddressProvince = DigitalLending.Helper.IsEngLanguage ? "Province " + strWorkAddressProvince : "จังหวัด " + strWorkAddressProvince;
                    }
                    if (!string.IsNullOrEmpty(strWorkAddressSubdistrict))
                    {
                        strWorkAddressSubdistrict = DigitalLending.Helper.IsEngLanguage ? "SubDistrict " + strWorkAddressSubdistrict : strWorkSubDistrict + " " + strWorkAddressSubdistrict;
                    }
                    if (!string.IsNullOrEmpty(strWorkAddressDistrict))
                    {
                        strWorkAddressDistrict = DigitalLending.Helper.IsEngLanguage ? "District " + strWorkAddressDistrict : strWorkDistrictLabel + " " + strWorkAddressDistrict;
                    }
                    // Built the same way as the contact line, with ten parts instead of nine. The
                    // office name is the extra part, in first place.
                    LabelWorkingAddress.Text = Regex.Replace(string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9}", strWorkAddrNo, strWorkAddressAddrNo, strWorkAddressMoo, strWorkAddressBuilding, strWorkAddressSoi, strWorkAddressRoad, strWorkAddressSubdistrict, strWorkAddressDistrict, strWorkAddressProvince, strWorkAddressZipCode), @"\s+", " ");
                    // Only the office line is written back to the model as a full address. For the
                    // contact address, CurrentUserSetting instead shows any ContactAddressFull the
                    // model already holds.
                    JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressFull = LabelWorkingAddress.Text ?? "";
                    // Runs after the record-based defaults, so selections and address lines
                    // already held in the model replace them.
                    CurrentUserSetting();
                }
                else
                {
                    // IsUnsuccessPage is a nullable flag, and only an explicit true opens the
                    // unsuccess page. The push is queued on the main thread and not awaited, so
                    // the steps at the end of this method run without waiting for it.
                    if (exisingCusInfo.IsUnsuccessPage != null && (bool)exisingCusInfo.IsUnsuccessPage)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await Navigation.PushAsync(new JHWExistingUnsuccessPage(exisingCusInfo));
                        });
                    }
                    else
                    {
                        // The error dialog is awaited, so the waiting sign stays up until the
                        // dialog call returns.
                        await ErrorUtils.ShowErrorDialog(this, exisingCusInfo);
                    }
                }

            }
            catch (Exception)
            {

            }
            // Runs after success, after either error branch, and after a swallowed exception, so
            // this step and the waiting-sign removal always happen.
            CheckBoxAndPickerCompleted();
            FullWaitingSign.RemoveWaitingSign(this);
        }
        /// <summary>
        /// Applies selections the model already holds, which override the values just taken from
        /// the account record. The picker choices are stored as index strings: "3" selects the
        /// fourth item. A value Convert.ToInt32 cannot parse throws, which Loading's catch absorbs,
        /// and the remaining settings are then skipped.
        /// </summary>
        private void CurrentUserSetting()
        {

            if (!string.IsNullOrEmpty(JHWExistingModel.Instance.OpenAccountKycInstant.OpenObjective))
            {
                pickerOpenAccountObj.ctrPicker.SelectedIndex = Convert.ToInt32(JHWExistingModel.Instance.OpenAccountKycInstant.OpenObjective);
            }
            if (!string.IsNullOrEmpty(JHWExistingModel.Instance.OpenAccountKycInstant.SourceOfIncome))
            {
                pickerIncomeCountry.ctrPicker.SelectedIndex = Convert.ToInt32(JHWExistingModel.Instance.OpenAccountKycInstant.SourceOfIncome);
            }
            if (!string.IsNullOrEmpty(JHWExistingModel.Instance.OpenAccountKycInstant.SourceOfDeposite))
            {
                pickerIncomeSource.ctrPicker.SelectedIndex = Convert.ToInt32(JHWExistingModel.Instance.OpenAccountKycInstant.SourceOfDeposite);
            }
            if (!string.IsNullOrEmpty(JHWExistingModel.Instance.OpenAccountKycInstant.Occupation))
            {
                pickerJob.ctrPicker.SelectedIndex = Convert.ToInt32(JHWExistingModel.Instance.OpenAccountKycInstant.Occupation);
            }
            if (!string.IsNullOrEmpty(JHWExistingModel.Instance.OpenAccountKycInstant.IncomeRange))
            {
                pickerIncome.ctrPicker.SelectedIndex = Convert.ToInt32(JHWExistingModel.Instance.OpenAccountKycInstant.IncomeRange);
            }
            // A stored contact address line replaces the one just built from the record's parts.
            if (!string.IsNullOrEmpty(JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressFull))
            {
                LabelContactAddress.Text = JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressFull;
            }
            // Loading stores OfficeAddressFull just before calling this method, so this usually
            // shows the same text again.
            if (!string.IsNullOrEmpty(JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressFull))
            {
                LabelWorkingAddress.Text = JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressFull;
            }
        }
        /// <summary>
        /// Loads one option list by key and binds it to its picker. Keys outside the five listed do
        /// nothing. Any exception is swallowed, which leaves that picker and its backing list as
        /// they were.
        /// </summary>
        private async Task UpdatePicker(string LOVIndex)
        {
            try
            {
                if (new[] { "SOURCE_OF_INCOME" /*country income located*/, "OPEN_OBJECTIVE" /*Objective to open account*/
                        , "SOURCE_OF_DEPOSITE" /*Sources of Fund for Deposit*/ , "OCCUPATION" /*Occupation*/
                        , "INCOME"/*Income*/}.Contains(LOVIndex))
                {
                    var listofValueList = await PrinoMex.Current.Connection.GetLOVExisting(LOVIndex);
                    var list = new List<string>();
                    // Display names are taken in the current language, in the same order as
                    // ListOfValues, so picker index i always corresponds to ListOfValues[i].
                    foreach (var item in listofValueList.ListOfValues)
                    {
                        if (DigitalLending.Helper.IsEngLanguage)
                        {
                            list.Add(item.ListOfValueNameEN);
                        }
                        else
                        {
                            list.Add(item.ListOfValueNameTH);
                        }
                    }
                    // Each key sets both the picker's items and the list Loading searches by
                    // position. The two are always assigned together, so they stay aligned.
                    switch (LOVIndex)
                    {
                        case "SOURCE_OF_INCOME" /*country income located*/:
                            pickerIncomeCountry.ItemsSource = list;
                            IncomeCountryList = listofValueList.ListOfValues;
                            break;
                        case "OPEN_OBJECTIVE" /*Objective to open account*/:
                            pickerOpenAccountObj.ItemsSource = list;
                            OpenAccountOjectiveList = listofValueList.ListOfValues;
                            break;
                        case "SOURCE_OF_DEPOSITE" /*Sources of Fund for Deposit*/:
                            pickerIncomeSource.ItemsSource = list;
                            SourceOfDepositList = listofValueList.ListOfValues;
                            break;
                        case "OCCUPATION" /*Occupation*/:
                            pickerJob.ItemsSource = list;
                            OccupationList = listofValueList.ListOfValues;
                            break;
                        case "INCOME"/*Income*/:
                            pickerIncome.ItemsSource = list;
                            IncomeList = listofValueList.ListOfValues;
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Back button handler. It covers the page with the waiting sign while the pop runs, then
        /// removes the sign once the pop has finished.
        /// </summary>
        private async void NavigationBack_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            await Navigation.PopAsync();
            FullWaitingSign.RemoveWaitingSign(this);
        }
    }
}
