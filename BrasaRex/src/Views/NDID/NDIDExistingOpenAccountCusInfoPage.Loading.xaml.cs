/*
 * Loads the existing-customer information screen. It starts five list-of-values requests at once
 * to fill the pickers, then fetches the customer's account data and maps it into the form and into
 * the shared NDIDExistingModel instance. Picker selections are found by matching server IDs
 * against the entity lists that UpdatePicker stores, whose positions line up one-to-one with the
 * picker items. Contact and office addresses are copied into the shared KYC object and rebuilt as
 * single display lines with prefixes for the current language. On success, CurrentUserSetting runs
 * last, so values already held in the shared model override what came from the server.
 */
using BrasaRex.DTO.NDID;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.NDIDExistingCasa;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
    public partial class NDIDExistingOpenAccountCusInfoPage : ContentPage
    {
        /// <summary>
        /// Shows the waiting sign for the whole load and runs the steps in a fixed order: lists,
        /// then account data, then mapping, then saved user choices. Any exception is caught below,
        /// so the method never throws out of its async void body.
        /// </summary>
        private async void Loading()
        {
            FullWaitingSign.ShowWaitingSign(this);

            try
            {
                // The five requests are started without awaiting, so they run concurrently. Each
                // one fills its own picker and its own entity list, so they do not touch the same
                // state.
                var sourceOfIncome = UpdatePicker("SOURCE_OF_INCOME");
                var openObjective = UpdatePicker("OPEN_OBJECTIVE");
                var sourceOfDeposite = UpdatePicker("SOURCE_OF_DEPOSITE");
                var occupation = UpdatePicker("OCCUPATION");
                var income = UpdatePicker("INCOME");


                // Every list must be loaded before the matching loops below read IncomeList,
                // SourceOfDepositList and the others. UpdatePicker swallows its own exceptions, so
                // these awaits do not throw. A failed request just leaves that list unset, and the
                // foreach over it then throws into the catch at the end.
                await sourceOfIncome;
                await openObjective;
                await sourceOfDeposite;
                await occupation;
                await income;

                // The agreement box is cleared on every load, so the user must tick it again each
                // time this data is refreshed.
                chkbox_Agree.IsChecked = false;

                // The result is kept in a field rather than a local, so it stays on the page after
                // this method returns. Both transaction IDs come from the shared PrinoMex.Current
                // state.
                exisingCusInfo = await PrinoMex.Current.Connection.GetAccountData(
                    PrinoMex.Current.NDIDTransactionID,
                    PrinoMex.Current.NDIDGuidTransactionID);

                // The form is filled only when the code is "0000" and a citizen ID is present. A
                // success code with an empty ID takes the error branch below.
                if (exisingCusInfo.ErrorCode.Equals("0000") && !string.IsNullOrEmpty(exisingCusInfo.CitizenID))
                {
                    // A null ConfirmFlow is treated as 0.
                    _confirmFlow = exisingCusInfo.ConfirmFlow ?? 0;

                    // Null parts become empty strings, so two null names give a single space
                    // rather than throwing.
                    string fullName = (exisingCusInfo.CustomerFirstName ?? "") + " " + (exisingCusInfo.CustomerLastName ?? "");

                    entry_FullName.Text = fullName;
                    entry_Dob.Text = exisingCusInfo.DateOfBirth.ToString("dd MMMM yyyy") ?? "";
                    entry_Address.Text = exisingCusInfo.IdCardAddressFull ?? "";

                    // The displayed ID stays empty unless the cleaned value has exactly 13
                    // characters. Any other length leaves entry_Citizen blank instead of showing a
                    // badly grouped number.
                    string citizenID = "";
                    string CitizenIDEditText = exisingCusInfo.CitizenID ?? "";
                    // Dashes and all whitespace are stripped first, so an ID that already arrives
                    // grouped is regrouped the same way.
                    CitizenIDEditText = CitizenIDEditText.Replace("-", string.Empty);
                    CitizenIDEditText = CitizenIDEditText.Replace(" ", string.Empty);
                    CitizenIDEditText = Regex.Replace(CitizenIDEditText, @"\s+", String.Empty);
                    if (CitizenIDEditText.Length == 13)
                    {
                        // The 13 characters are split into groups of 1, 4, 5, 2 and 1. For example
                        // "1234567890123" becomes "1-2345-67890-12-3".
                        string citizen1 = CitizenIDEditText.Substring(0, 1);
                        string citizen2 = CitizenIDEditText.Substring(1, 4);
                        string citizen3 = CitizenIDEditText.Substring(5, 5);

                        string citizen4 = CitizenIDEditText.Substring(10, 2);
                        string citizen5 = CitizenIDEditText.Substring(12, 1);

                        citizenID = citizen1 + "-" + citizen2 + "-" + citizen3 + "-" + citizen4 + "-" + citizen5;
                    }

                    entry_Citizen.Text = citizenID ?? "";

                    // Finds the position of the server's AverageIncome ID in IncomeList. It works
                    // because UpdatePicker gave pickerIncome its items in the same order as
                    // IncomeList. Trace with IDs ["A","B","C"] and value "B": the first pass sets
                    // index 0, the second matches and sets 1, then breaks. With no match the index
                    // ends at 0. With an empty list the index is left as it was.
                    var sumIncome = 0;
                    foreach (ListOfValueEntity incomerange in this.IncomeList)
                    {
                        if (incomerange.ListOfValueID.Equals(exisingCusInfo.AverageIncome))
                        {
                            this.pickerIncome.ctrPicker.SelectedIndex = sumIncome;
                            break;
                        }
                        else
                        {
                            this.pickerIncome.ctrPicker.SelectedIndex = 0;
                        }
                        sumIncome++;
                    }

                    // Same position search as above, for SourceOfDeposite against
                    // SourceOfDepositList and pickerIncomeSource, falling back to index 0 when
                    // nothing matches.
                    var funcDeposite = 0;
                    foreach (ListOfValueEntity DepositFund in this.SourceOfDepositList)
                    {
                        if (DepositFund.ListOfValueID.Equals(exisingCusInfo.SourceOfDeposite))
                        {
                            this.pickerIncomeSource.ctrPicker.SelectedIndex = funcDeposite;
                            break;
                        }
                        else
                        {
                            this.pickerIncomeSource.ctrPicker.SelectedIndex = 0;
                        }
                        funcDeposite++;
                    }

                    // Same position search for SourceOfIncome. Note that the pickerIncomeCountry
                    // picker is the one backed by the SOURCE_OF_INCOME list.
                    var funcSourceIncome = 0;
                    foreach (ListOfValueEntity sourceIncome in this.IncomeCountryList)
                    {
                        if (sourceIncome.ListOfValueID.Equals(exisingCusInfo.SourceOfIncome))
                        {
                            this.pickerIncomeCountry.ctrPicker.SelectedIndex = funcSourceIncome;
                            break;
                        }
                        else
                        {
                            this.pickerIncomeCountry.ctrPicker.SelectedIndex = 0;
                        }
                        funcSourceIncome++;
                    }

                    // Same position search for Occupation against OccupationList, driving
                    // pickerJob.
                    var funcOccupation = 0;
                    foreach (ListOfValueEntity occupations in this.OccupationList)
                    {
                        if (occupations.ListOfValueID.Equals(exisingCusInfo.Occupation))
                        {
                            this.pickerJob.ctrPicker.SelectedIndex = funcOccupation;
                            break;
                        }
                        else
                        {
                            this.pickerJob.ctrPicker.SelectedIndex = 0;
                        }
                        funcOccupation++;

                    }

                    // Same position search for OpenObjective against OpenAccountOjectiveList,
                    // driving pickerOpenAccountObj.
                    var funcObjective = 0;
                    foreach (ListOfValueEntity objective in this.OpenAccountOjectiveList)
                    {
                        if (objective.ListOfValueID.Equals(exisingCusInfo.OpenObjective))
                        {
                            this.pickerOpenAccountObj.ctrPicker.SelectedIndex = funcObjective;
                            break;
                        }
                        else
                        {
                            this.pickerOpenAccountObj.ctrPicker.SelectedIndex = 0;
                        }
                        funcObjective++;
                    }
                    //set for idCard
                    NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressAddrNo = exisingCusInfo.ResAddressAddrNo;
                    // The ID-card address in the shared KYC object is filled from the server's
                    // Res* fields. For the subdistrict, district, province and zip code it takes
                    // the ID values, not the names. Unlike the contact fields below, these are
                    // copied without a null fallback, so a null stays null.
                    NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressMoo = exisingCusInfo.ResAddressMoo;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressBuilding = exisingCusInfo.ResAddressBuilding;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressSoi = exisingCusInfo.ResAddressSoi;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressRoad = exisingCusInfo.ResAddressRoad;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressSubdistrict = exisingCusInfo.ResAddressSubdistrictID;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressDistrict = exisingCusInfo.ResAddressDistrictID;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressProvince = exisingCusInfo.ResAddressProvinceID;
                    NDIDExistingModel.Instance.OpenAccountKycInstant.IDCardAddressZipCode = exisingCusInfo.ResAddressZipcodeID;

                    ////////////////////------------------Mapping Contact Address--------------/////////////////////////

                    _editContactAddressFlag = exisingCusInfo.edit_Contactaddress_flag;

                    // The edit link for the contact address is shown and enabled only when the
                    // server's flag allows it. Otherwise it is both hidden and disabled.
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

                    // Each contact field is stored with null turned into an empty string. This
                    // means the emptiness checks below treat missing and blank the same way.
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressAddrNo = exisingCusInfo.ContactAddressAddrNo ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressMoo = exisingCusInfo.ContactAddressMoo ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressBuilding = exisingCusInfo.ContactAddressBuilding ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressSoi = exisingCusInfo.ContactAddressSoi ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressRoad = exisingCusInfo.ContactAddressRoad ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrict = exisingCusInfo.ContactAddressSubdistrict ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrictID = exisingCusInfo.ContactAddressSubdistrictID ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrict = exisingCusInfo.ContactAddressDistrict ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrictID = exisingCusInfo.ContactAddressDistrictID ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvince = exisingCusInfo.ContactAddressProvince ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvinceID = exisingCusInfo.ContactAddressProvinceID ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCode = exisingCusInfo.ContactAddressZipcode ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCodeID = exisingCusInfo.ContactAddressZipcodeID ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressCountry = exisingCusInfo.ContactAddressCountry ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressCountryID = exisingCusInfo.ContactAddressCountryID ?? "";

                    // Hold the Thai subdistrict and district labels for the display line. They
                    // stay empty when no province is present.
                    string subD = "";
                    string D = "";

                    // Work on local copies read back from the shared model, so the language
                    // prefixes added below affect only the display text, never the stored values.
                    string ContactAddressAddrNo = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressAddrNo ?? "";
                    string ContactAddressMoo = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressMoo ?? "";
                    string ContactAddressBuilding = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressBuilding ?? "";
                    string ContactAddressSoi = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressSoi ?? "";
                    string ContactAddressRoad = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressRoad ?? "";
                    string ContactAddressSubdistrict = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrict ?? "";
                    string ContactAddressSubdistrictID = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrictID ?? "";
                    string ContactAddressDistrict = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrict ?? "";
                    string ContactAddressDistrictID = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrictID ?? "";
                    string ContactAddressProvince = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvince ?? "";
                    string ContactAddressProvinceID = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvinceID ?? "";
                    string ContactAddressZipCode = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCode ?? "";
                    string ContactAddressZipCodeID = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCodeID ?? "";
                    string ContactAddressCountry = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressCountry ?? "";
                    string ContactAddressCountryID = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressCountryID ?? "";

                    // Each part that is present gets a word prefix in the current language; empty
                    // parts stay empty. The house number gets no prefix in either language.
                    if (!string.IsNullOrEmpty(ContactAddressMoo))
                    {
                        ContactAddressMoo = Helper.IsEngLanguage ? "Moo " + ContactAddressMoo : "หมู่ " + ContactAddressMoo;
                    }
                    if (!string.IsNullOrEmpty(ContactAddressAddrNo))
                    {
                        ContactAddressAddrNo = Helper.IsEngLanguage ? (ContactAddressAddrNo ?? "") : (ContactAddressAddrNo ?? "");
                    }
                    if (!string.IsNullOrEmpty(ContactAddressBuilding))
                    {
                        ContactAddressBuilding = Helper.IsEngLanguage ? "Building " + ContactAddressBuilding : "อาคาร " + ContactAddressBuilding;
                    }
                    if (!string.IsNullOrEmpty(ContactAddressSoi))
                    {
                        ContactAddressSoi = Helper.IsEngLanguage ? "Soi " + ContactAddressSoi : "ซอย " + ContactAddressSoi;
                    }
                    if (!string.IsNullOrEmpty(ContactAddressRoad))
                    {
                        ContactAddressRoad = Helper.IsEngLanguage ? "Road " + ContactAddressRoad : "ถนน " + ContactAddressRoad;
                    }
                    if (!string.IsNullOrEmpty(ContactAddressProvince) && !Helper.IsEngLanguage)
                    {
                        if (ContactAddressProvince == "กรุงเทพ")
                        {
                            subD = "แขวง";
                            D = "เขต";
                        }
                        else
                        {
                            subD = "ตำบล";
                            D = "อำเภอ";
                        }
                    }
                    // English mode sets English labels here too, but the English branches below
                    // use their own literal prefixes rather than subD and D.
                    if (!string.IsNullOrEmpty(ContactAddressProvince) && Helper.IsEngLanguage)
                    {
                        subD = "SubDistrict";
                        D = "District";
                    }
                    if (!string.IsNullOrEmpty(ContactAddressSubdistrict))
                    {
                        // In Thai mode with no province, subD is empty, so this yields just " "
                        // plus the name. The whitespace collapse below removes the extra space.
                        ContactAddressSubdistrict = Helper.IsEngLanguage ? "SubDistrict " + ContactAddressSubdistrict : subD + " " + ContactAddressSubdistrict;
                    }
                    if (!string.IsNullOrEmpty(ContactAddressDistrict))
                    {
                        ContactAddressDistrict = Helper.IsEngLanguage ? "District " + ContactAddressDistrict : D + " " + ContactAddressDistrict;
                    }
                    if (!string.IsNullOrEmpty(ContactAddressProvince))
                    {
                        ContactAddressProvince = Helper.IsEngLanguage ? "Province " + ContactAddressProvince : "จังหวัด " + ContactAddressProvince;
                    }

                    // Contact parts are joined in a fixed order: number, moo, building, soi, road,
                    // subdistrict, district, province, zip. Empty parts leave runs of spaces, and
                    // these are collapsed to one. For example "12", "", "Building X" gives "12
                    // Building X". A leading or trailing space can remain because nothing trims
                    // it. Country is stored but not shown.
                    LabelContactAddress.Text = Regex.Replace(string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8}",
                       ContactAddressAddrNo, ContactAddressMoo, ContactAddressBuilding,
                       ContactAddressSoi, ContactAddressRoad, ContactAddressSubdistrict,
                       ContactAddressDistrict, ContactAddressProvince, ContactAddressZipCode),
                       @"\s+", " ");

                    ///-------------------------Office Address-------------------
                    _editOfficeAddressFlag = exisingCusInfo.edit_address_flag;

                    // The edit link for the office address follows its own server flag,
                    // edit_address_flag, not the contact flag.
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

                    // Office fields are stored with the same null-to-empty rule as the contact
                    // fields. OfficeAddressCountry and OfficeAddressCountryID are not set here, so
                    // they keep whatever value the shared model already held.
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressName = exisingCusInfo.OfficeAddressName ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressAddrNo = exisingCusInfo.OfficeAddressAddrNo ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressMoo = exisingCusInfo.OfficeAddressMoo ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressBuilding = exisingCusInfo.OfficeAddressBuilding ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSoi = exisingCusInfo.OfficeAddressSoi ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressRoad = exisingCusInfo.OfficeAddressRoad ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrict = exisingCusInfo.OfficeAddressSubdistrict ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrictID = exisingCusInfo.OfficeAddressSubdistrictID ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrict = exisingCusInfo.OfficeAddressDistrict ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrictID = exisingCusInfo.OfficeAddressDistrictID ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvince = exisingCusInfo.OfficeAddressProvince ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvinceID = exisingCusInfo.OfficeAddressProvinceID ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCode = exisingCusInfo.OfficeAddressZipcode ?? "";
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCodeID = exisingCusInfo.OfficeAddressZipcodeID ?? "";

                    // Thai subdistrict and district labels for the office line, chosen by province
                    // in the same way as for the contact address.
                    string subDistrict = "";
                    string district = "";

                    // Local copies for display, so the stored office fields keep their unprefixed
                    // values.
                    string OfficeAddressName = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressName ?? "";
                    string OfficeAddressAddrNo = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressAddrNo ?? "";
                    string OfficeAddressMoo = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressMoo ?? "";
                    string OfficeAddressBuilding = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressBuilding ?? "";
                    string OfficeAddressSoi = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSoi ?? "";
                    string OfficeAddressRoad = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressRoad ?? "";
                    string OfficeAddressSubdistrict = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrict ?? "";
                    string OfficeAddressSubdistrictID = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrictID ?? "";
                    string OfficeAddressDistrict = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrict ?? "";
                    string OfficeAddressDistrictID = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrictID ?? "";
                    string OfficeAddressProvince = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvince ?? "";
                    string OfficeAddressProvinceID = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvinceID ?? "";
                    string OfficeAddressZipCode = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCode ?? "";
                    string OfficeAddressZipCodeID = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCodeID ?? "";
                    string OfficeAddressCountry = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressCountry ?? "";
                    string OfficeAddressCountryID = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressCountryID ?? "";


                    // Same prefixing rules as the contact address. The office name and house
                    // number pass through without a prefix.
                    if (!string.IsNullOrEmpty(OfficeAddressMoo))
                    {
                        OfficeAddressMoo = Helper.IsEngLanguage ? "Moo " + OfficeAddressMoo : "หมู่ " + OfficeAddressMoo;
                    }
                    if (!string.IsNullOrEmpty(OfficeAddressName))
                    {
                        OfficeAddressName = Helper.IsEngLanguage ? (OfficeAddressName ?? "") : (OfficeAddressName ?? "");
                    }
                    if (!string.IsNullOrEmpty(OfficeAddressAddrNo))
                    {
                        OfficeAddressAddrNo = Helper.IsEngLanguage ? (OfficeAddressAddrNo ?? "") : (OfficeAddressAddrNo ?? "");
                    }
                    if (!string.IsNullOrEmpty(OfficeAddressBuilding))
                    {
                        OfficeAddressBuilding = Helper.IsEngLanguage ? "Building " + OfficeAddressBuilding : "อาคาร " + OfficeAddressBuilding;
                    }
                    if (!string.IsNullOrEmpty(OfficeAddressSoi))
                    {
                        OfficeAddressSoi = Helper.IsEngLanguage ? "Soi " + OfficeAddressSoi : "ซอย " + OfficeAddressSoi;
                    }
                    if (!string.IsNullOrEmpty(OfficeAddressRoad))
                    {
                        OfficeAddressRoad = Helper.IsEngLanguage ? "Road " + OfficeAddressRoad : "ถนน " + OfficeAddressRoad;
                    }
                    if (!string.IsNullOrEmpty(OfficeAddressProvince) && !Helper.IsEngLanguage)
                    {
                        if (OfficeAddressProvince == "กรุงเทพ")
                        {
                            subDistrict = "แขวง";
                            district = "เขต";
                        }
                        else
                        {
                            subDistrict = "ตำบล";
                            district = "อำเภอ";
                        }
                    }
                    if (!string.IsNullOrEmpty(OfficeAddressProvince) && Helper.IsEngLanguage)
                    {
                        subDistrict = "SubDistrict";
                        district = "District";
                    }
                    // Here the province is prefixed before the subdistrict and district, unlike
                    // the contact block. This is only correct because the labels were already
                    // chosen above from the raw name.
                    if (!string.IsNullOrEmpty(OfficeAddressProvince))
                    {
                        OfficeAddressProvince = Helper.IsEngLanguage ? "Province " + OfficeAddressProvince : "จังหวัด " + OfficeAddressProvince;
                    }
                    if (!string.IsNullOrEmpty(OfficeAddressSubdistrict))
                    {
                        OfficeAddressSubdistrict = Helper.IsEngLanguage ? "SubDistrict " + OfficeAddressSubdistrict : subDistrict + " " + OfficeAddressSubdistrict;
                    }
                    if (!string.IsNullOrEmpty(OfficeAddressDistrict))
                    {
                        OfficeAddressDistrict = Helper.IsEngLanguage ? "District " + OfficeAddressDistrict : district + " " + OfficeAddressDistrict;
                    }
                    // The office line places the house number before the office name, then follows
                    // the same order as the contact line, and collapses whitespace the same way.
                    LabelWorkingAddress.Text = Regex.Replace(string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9}",
                        OfficeAddressAddrNo, OfficeAddressName, OfficeAddressMoo, OfficeAddressBuilding,
                        OfficeAddressSoi, OfficeAddressRoad, OfficeAddressSubdistrict,
                        OfficeAddressDistrict, OfficeAddressProvince, OfficeAddressZipCode),
                        @"\s+", " ");
                    // The assembled office line is saved to the shared model. The contact line is
                    // not saved here.
                    NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressFull = LabelWorkingAddress.Text ?? "";

                    // Runs after all server values are mapped, so any selections or address texts
                    // already in the shared model win over what was just set.
                    CurrentUserSetting();
                }
                else
                {
                    // Failure path, taken when the code is not "0000" or the citizen ID is empty.
                    // The response decides whether to open a dedicated unsuccessful page or show
                    // an error dialog.
                    if (exisingCusInfo.IsUnsuccessPage == true)
                    {
                        // The push is queued on the main thread and not awaited. The waiting sign
                        // below can therefore be removed before the new page appears.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await Navigation.PushAsync(new NDIDExistingUnsuccessPage(exisingCusInfo));
                        });
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(this, exisingCusInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures from the account call, from any null list in the matching
                // loops, and from number parsing in CurrentUserSetting. All of them are shown in
                // the same error dialog.
                await ErrorUtils.ShowErrorDialog(this, ex);
            }

            // This runs after success, after failure and after any exception, because the catch
            // above handles everything. The waiting sign is always removed.
            CheckBoxAndPickerCompleted();
            FullWaitingSign.RemoveWaitingSign(this);
        }
        /// <summary>
        /// Restores the user's earlier choices from the shared KYC object. It treats each stored
        /// string as a picker position, not as an ID, and only overrides a value when that string
        /// is non-empty.
        /// </summary>
        private void CurrentUserSetting()
        {
            if (!string.IsNullOrEmpty(NDIDExistingModel.Instance.OpenAccountKycInstant.OpenObjective))
            {
                // Convert.ToInt32 throws on non-numeric text, and that exception reaches the catch
                // in Loading. For example, a stored "2" selects the third item. A number outside
                // the item range is handled by the picker control, not here.
                this.pickerOpenAccountObj.ctrPicker.SelectedIndex = Convert.ToInt32(NDIDExistingModel.Instance.OpenAccountKycInstant.OpenObjective);

            }

            if (!string.IsNullOrEmpty(NDIDExistingModel.Instance.OpenAccountKycInstant.SourceOfIncome))
            {
                this.pickerIncomeCountry.ctrPicker.SelectedIndex = Convert.ToInt32(NDIDExistingModel.Instance.OpenAccountKycInstant.SourceOfIncome);

            }
            if (!string.IsNullOrEmpty(NDIDExistingModel.Instance.OpenAccountKycInstant.SourceOfDeposite))
            {
                this.pickerIncomeSource.ctrPicker.SelectedIndex = Convert.ToInt32(NDIDExistingModel.Instance.OpenAccountKycInstant.SourceOfDeposite);

            }
            if (!string.IsNullOrEmpty(NDIDExistingModel.Instance.OpenAccountKycInstant.Occupation))
            {
                this.pickerJob.ctrPicker.SelectedIndex = Convert.ToInt32(NDIDExistingModel.Instance.OpenAccountKycInstant.Occupation);

            }
            if (!string.IsNullOrEmpty(NDIDExistingModel.Instance.OpenAccountKycInstant.IncomeRange))
            {
                this.pickerIncome.ctrPicker.SelectedIndex = Convert.ToInt32(NDIDExistingModel.Instance.OpenAccountKycInstant.IncomeRange);

            }

            // ContactAddressFull is not written during Loading. It replaces the freshly built
            // contact line only when the shared model already holds a non-empty value.
            if (!string.IsNullOrEmpty(NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressFull))
            {
                this.LabelContactAddress.Text = NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressFull;
            }

            // Loading sets OfficeAddressFull just before calling this method, so during a load
            // this usually reassigns the same office text.
            if (!string.IsNullOrEmpty(NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressFull))
            {
                this.LabelWorkingAddress.Text = NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressFull;
            }
        }
        /// <summary>
        /// Fetches one list of values by key and binds it to its picker. It keeps the entity list
        /// in the same order as the display names, so a picker index can later be mapped back to an
        /// entity.
        /// </summary>
        private async Task UpdatePicker(string LOVIndex)
        {
            try
            {

                // Only these five keys are handled. Any other key returns without a request and
                // without touching any picker.
                string[] indexUpdate = new string[]
                    {
                        "SOURCE_OF_INCOME",
                        "OPEN_OBJECTIVE",
                        "SOURCE_OF_DEPOSITE",
                        "OCCUPATION",
                        "INCOME",
                    };

                if (Array.IndexOf(indexUpdate, LOVIndex) >= 0)
                {
                    var listOfValues = await PrinoMex.Current.Connection.GetLOVExisting(LOVIndex);
                    List<string> lovList = new List<string>();
                    // Display text is taken from the English or Thai name according to the current
                    // language flag, and keeps the server's order.
                    foreach (ListOfValueEntity LOV in listOfValues.ListOfValues)
                    {
                        if (Helper.IsEngLanguage)
                        {
                            lovList.Add(LOV.ListOfValueNameEN);
                        }
                        else
                        {
                            lovList.Add(LOV.ListOfValueNameTH);
                        }
                    }
                    // Each key sets both the picker items and the matching entity list. The two
                    // must be assigned together, or the index-to-ID matching in Loading would be
                    // out of step.
                    switch (LOVIndex)
                    {
                        // SOURCE_OF_INCOME feeds the picker named pickerIncomeCountry.
                        case "SOURCE_OF_INCOME":
                            pickerIncomeCountry.ItemsSource = lovList;
                            this.IncomeCountryList = listOfValues.ListOfValues;
                            break;
                        case "OPEN_OBJECTIVE":
                            pickerOpenAccountObj.ItemsSource = lovList;
                            this.OpenAccountOjectiveList = listOfValues.ListOfValues;
                            break;
                        // SOURCE_OF_DEPOSITE feeds the picker named pickerIncomeSource.
                        case "SOURCE_OF_DEPOSITE":
                            pickerIncomeSource.ItemsSource = lovList;
                            this.SourceOfDepositList = listOfValues.ListOfValues;
                            break;
                        case "OCCUPATION":
                            pickerJob.ItemsSource = lovList;
                            this.OccupationList = listOfValues.ListOfValues;
                            break;
                        case "INCOME":
                            pickerIncome.ItemsSource = lovList;
                            this.IncomeList = listOfValues.ListOfValues;
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Back handler. It covers the pop with the waiting sign and removes the sign once PopAsync
        /// completes.
        /// </summary>
        private async void NavigationBack_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            await Navigation.PopAsync();
            FullWaitingSign.RemoveWaitingSign(this);
        }

    }
}
