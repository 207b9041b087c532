/*
 * Fills an address-confirmation page from the customer's ID-card data or from previously saved
 * application data. It lets the user pick one of four address options (ID card, current, working,
 * other) through selectable rows, and on Next checks that choice. It then copies every address
 * field and the four option flags into MFAOInfo and the summary strings into FullAddress, saves
 * MFAOInfo remotely, and opens the contact page. MainLoadForm seeds the fields,
 * SetFullAddressInIDCard builds the one-line ID-card address, and the ID-card selection handler
 * checks that address against master data and sets IsCorrect, which btnNext_Clicked later reads.
 * KeepInfoToEntity and KeepFullAddress must run before GoNextPage, because GoNextPage sends
 * MFAOInfo as it stands.
 */
using BrasaRex.Custom;
using BrasaRex.Models.DigitalLending.Masterdata;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO
{
    public partial class MFAOInfo3Address : ContentPage
    {
        /// <summary>
        /// Loads the page state along one of two paths: restoring from MFAOInfo and FullAddress
        /// when saved summaries exist, or building fresh from CustInfo. Either way the ID-card
        /// fields are first read from CustInfo, each through GetValueOrDefault with an empty-string
        /// default.
        /// </summary>
        private void MainLoadForm()
        {
            try
            {
                TxtAddressInIDcardNo = CustInfo.SepAddr.GetValueOrDefault("");
                TxtAddressInIDcardMoo = CustInfo.Group.GetValueOrDefault("");
                TxtAddressInIDcardBuilding = CustInfo.Building.GetValueOrDefault("");
                TxtAddressInIDcardAlley = CustInfo.Soi.GetValueOrDefault("");
                TxtAddressInIDcardRoad = CustInfo.Road.GetValueOrDefault("");
                TxtAddressInIDcardProvince = CustInfo.ProvinceName.GetValueOrDefault("");
                TxtAddressInIDcardAmphur = CustInfo.Amphur.GetValueOrDefault("");
                TxtAddressInIDcardDistrict = CustInfo.District.GetValueOrDefault("");
                TxtAddressInIDcardZipCode = CustInfo.ZipCode.GetValueOrDefault("");

                // The current-address fields start as a copy of the ID-card values; both branches
                // below then overwrite them, so this copy is only a baseline.
                TxtAddressCurrentNo = TxtAddressInIDcardNo;
                TxtAddressCurrentMoo = TxtAddressInIDcardMoo;
                TxtAddressCurrentBuilding = TxtAddressInIDcardBuilding;
                TxtAddressCurrentAlley = TxtAddressInIDcardAlley;
                TxtAddressCurrentRoad = TxtAddressInIDcardRoad;
                TxtAddressCurrentProvince = TxtAddressInIDcardProvince;
                TxtAddressCurrentAmphur = TxtAddressInIDcardAmphur;
                TxtAddressCurrentDistrict = TxtAddressInIDcardDistrict;
                TxtAddressCurrentZipCode = TxtAddressInIDcardZipCode;
                TxtAddressCurrentProvinceID = TxtAddressInIDcardProvinceID;

                // The restore path runs only when MFAOInfo and both the ID-card and current
                // full-address strings are present; otherwise the page is built fresh from
                // CustInfo.
                if (MFAOInfo != null && FullAddress.FullAddressInIDCard != null && FullAddress.FullAddressCurrent != null)
                {
                    TxtAddressInIDcard = FullAddress.FullAddressInIDCard.GetValueOrDefault("");
                    TxtAddressCurrentAddress = FullAddress.FullAddressCurrent.GetValueOrDefault("");
                    TxtAddressWorkingAddress = FullAddress.FullAddressWorking.GetValueOrDefault("");
                    TxtAddressOther = FullAddress.FullAddressOther.GetValueOrDefault("");
                    // An empty working-address summary hides its row so it cannot be chosen.
                    if (TxtAddressWorkingAddress.IsNullOrWhiteSpace())
                    {
                        RSAddressWorkingAddress.IsVisible = false;
                    }
                    // These four checks are independent ifs, not an else chain, so if more than
                    // one flag is 1 the last one wins the selection: flags 1,0,0,1 leave only the
                    // Other row selected. Every branch copies the same four flags, and if no flag
                    // is 1 the rows and the local flag fields are left as they were.
                    if (MFAOInfo.Address1Flag == 1)
                    {
                        RSAddressIDcard.Selected = true;
                        RSAddressCurrentAddress.Selected = false;
                        RSAddressWorkingAddress.Selected = false;
                        RSAddressOther.Selected = false;
                        AddressInIDcardFlag = MFAOInfo.Address1Flag;
                        AddressCurrentFlag = MFAOInfo.Address2Flag;
                        AddressWorkingFlag = MFAOInfo.Address3Flag;
                        AddressOtherFlag = MFAOInfo.Address4Flag;
                    }
                    if (MFAOInfo.Address2Flag == 1)
                    {
                        RSAddressIDcard.Selected = false;
                        RSAddressCurrentAddress.Selected = true;
                        RSAddressWorkingAddress.Selected = false;
                        RSAddressOther.Selected = false;
                        AddressInIDcardFlag = MFAOInfo.Address1Flag;
                        AddressCurrentFlag = MFAOInfo.Address2Flag;
                        AddressWorkingFlag = MFAOInfo.Address3Flag;
                        AddressOtherFlag = MFAOInfo.Address4Flag;
                    }
                    if (MFAOInfo.Address3Flag == 1)
                    {
                        RSAddressIDcard.Selected = false;
                        RSAddressCurrentAddress.Selected = false;
                        RSAddressWorkingAddress.Selected = true;
                        RSAddressOther.Selected = false;
                        AddressInIDcardFlag = MFAOInfo.Address1Flag;
                        AddressCurrentFlag = MFAOInfo.Address2Flag;
                        AddressWorkingFlag = MFAOInfo.Address3Flag;
                        AddressOtherFlag = MFAOInfo.Address4Flag;
                    }
                    if (MFAOInfo.Address4Flag == 1)
                    {
                        RSAddressIDcard.Selected = false;
                        RSAddressCurrentAddress.Selected = false;
                        RSAddressWorkingAddress.Selected = false;
                        RSAddressOther.Selected = true;
                        AddressInIDcardFlag = MFAOInfo.Address1Flag;
                        AddressCurrentFlag = MFAOInfo.Address2Flag;
                        AddressWorkingFlag = MFAOInfo.Address3Flag;
                        AddressOtherFlag = MFAOInfo.Address4Flag;
                    }
                    // Slot 2 of MFAOInfo holds the saved current address, which replaces the
                    // ID-card copy made above. Note that MFAOInfo's District2 feeds the Amphur
                    // field and SubDistrict2 feeds the District field.
                    TxtAddressCurrentNo = MFAOInfo.BuildingNo2;
                    TxtAddressCurrentMoo = MFAOInfo.Moo2;
                    TxtAddressCurrentBuilding = MFAOInfo.Building2;
                    TxtAddressCurrentAlley = MFAOInfo.Alley2;
                    TxtAddressCurrentRoad = MFAOInfo.Road2;
                    TxtAddressCurrentProvince = MFAOInfo.Province2;
                    TxtAddressCurrentAmphur = MFAOInfo.District2;
                    TxtAddressCurrentDistrict = MFAOInfo.SubDistrict2;
                    TxtAddressCurrentZipCode = MFAOInfo.ZipCode2;
                    TxtAddressCurrentProvinceID = MFAOInfo.ProvinceCode2;
                }
                else
                {
                    // The fresh path reads the current address straight from CustInfo without
                    // GetValueOrDefault, so these fields can be null here, unlike the ID-card
                    // fields set above.
                    TxtAddressCurrentNo = CustInfo.SepAddr;
                    TxtAddressCurrentMoo = CustInfo.Group;
                    TxtAddressCurrentBuilding = CustInfo.Building;
                    TxtAddressCurrentAlley = CustInfo.Soi;
                    TxtAddressCurrentRoad = CustInfo.Road;
                    TxtAddressCurrentProvince = CustInfo.ProvinceName;
                    TxtAddressCurrentAmphur = CustInfo.Amphur;
                    TxtAddressCurrentDistrict = CustInfo.District;
                    TxtAddressCurrentZipCode = CustInfo.ZipCode;
                    TxtAddressCurrentProvinceID = TxtAddressInIDcardProvinceID;

                    // With no province ID yet, the province is looked up by name in the
                    // master-data list. IsCorrect becomes true only when that lookup finds a
                    // match. When an ID is already present, the lookup is skipped and IsCorrect
                    // keeps its earlier value.
                    if (TxtAddressCurrentProvinceID.IsNullOrEmpty())
                    {
                        SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, TxtAddressInIDcardProvince, false);
                        if (SelectObjProvince != null)
                        {
                            TxtAddressInIDcardProvinceID = SelectObjProvince.ProvinceId;
                            // The current-address province ID takes the ID-card one only when the
                            // two province names match.
                            if (TxtAddressInIDcardProvince == TxtAddressCurrentProvince)
                            {
                                TxtAddressCurrentProvinceID = TxtAddressInIDcardProvinceID;
                            }
                            IsCorrect = true;
                        }
                        else
                        {
                            IsCorrect = false;
                        }
                    }

                    // All four option flags are reset to 0, so no option counts as chosen until
                    // the user taps a row. After that the ID-card summary string is built.
                    SetAddressFlag();
                    SetFullAddressInIDCard();
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the method at the failing step; fields set before it keep
                // their new values and nothing is shown to the user.
                string Exception = ex.Message;
            }
        }
        /// <summary>
        /// Builds the one-line ID-card address from the separate ID-card fields, with English or
        /// Thai labels depending on Helper.IsEngLanguage. Parts are appended in a fixed order:
        /// number, Moo, Building, Soi, Road, District, Amphur, Province, zip code, each followed by
        /// a space except the zip. For example, in English with number "12", road "Main", province
        /// "X" and zip "10100", the result is "12 Road Main Province X 10100". The part fields
        /// (Moo, Building and so on) are only assigned when their input is non-blank, so otherwise
        /// they keep whatever value they already held.
        /// </summary>
        private void SetFullAddressInIDCard()
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(TxtAddressInIDcardMoo))
                {
                    if (Helper.IsEngLanguage)
                    {
                        Moo = "Moo " + TxtAddressInIDcardMoo;
                    }
                    else
                    {
                        Moo = "หมู่ " + TxtAddressInIDcardMoo;
                    }
                }
                if (!string.IsNullOrWhiteSpace(TxtAddressInIDcardBuilding))
                {
                    if (Helper.IsEngLanguage)
                    {
                        Building = "Building " + TxtAddressInIDcardBuilding;
                    }
                    else
                    {
                        Building = "อาคาร " + TxtAddressInIDcardBuilding;
                    }
                }
                if (!string.IsNullOrWhiteSpace(TxtAddressInIDcardAlley))
                {
                    if (Helper.IsEngLanguage)
                    {
                        Soi = "Soi " + TxtAddressInIDcardAlley;
                    }
                    else
                    {
                        Soi = "ซอย " + TxtAddressInIDcardAlley;
                    }
                }
                if (!string.IsNullOrWhiteSpace(TxtAddressInIDcardRoad))
                {
                    if (Helper.IsEngLanguage)
                    {
                        Road = "Road " + TxtAddressInIDcardRoad;
                    }
                    else
                    {
                        Road = "ถนน " + TxtAddressInIDcardRoad;
                    }
                }
                if (!string.IsNullOrWhiteSpace(TxtAddressInIDcardProvince))
                {
                    // The Thai labels for the sub-district and district parts depend on the
                    // province: one literal province name selects one pair and every other
                    // province the other. They are set here before use at the District and Amphur
                    // steps; with a blank province they keep any earlier value.
                    if (TxtAddressInIDcardProvince == "กรุงเทพมหานคร")
                    {
                        SubDistrictTextTH = "แขวง";
                        DistrictTextTH = "เขต";
                    }
                    else
                    {
                        SubDistrictTextTH = "ตำบล";
                        DistrictTextTH = "อำเภอ";
                    }
                    if (Helper.IsEngLanguage)
                    {
                        Province = "Province " + TxtAddressInIDcardProvince;
                    }
                    else
                    {
                        Province = "จังหวัด " + TxtAddressInIDcardProvince;
                    }
                }
                // In English mode the District field is labelled "SubDistrict" and, below, the
                // Amphur field is labelled "District", matching how KeepInfoToEntity stores
                // District as SubDistrict1 and Amphur as District1.
                if (!string.IsNullOrEmpty(TxtAddressInIDcardDistrict) || !string.IsNullOrEmpty(TxtAddressInIDcardDistrict))
                {
                    if (Helper.IsEngLanguage)
                    {
                        District = "SubDistrict " + TxtAddressInIDcardDistrict;
                    }
                    else
                    {
                        District = SubDistrictTextTH + " " + TxtAddressInIDcardDistrict;
                    }
                }
                if (!string.IsNullOrEmpty(TxtAddressInIDcardAmphur))
                {
                    if (Helper.IsEngLanguage)
                    {
                        Amphur = "District " + TxtAddressInIDcardAmphur;
                    }
                    else
                    {
                        Amphur = DistrictTextTH + " " + TxtAddressInIDcardAmphur;
                    }
                }
                // The string is only started fresh when the house number is non-blank; with a
                // blank number, the parts are appended to whatever TxtAddressInIDcard already
                // holds.
                if (!TxtAddressInIDcardNo.IsNullOrWhiteSpace())
                {
                    TxtAddressInIDcard = TxtAddressInIDcardNo + " ";
                }
                if (!Moo.IsNullOrWhiteSpace())
                {
                    TxtAddressInIDcard = TxtAddressInIDcard + Moo + " ";
                }
                if (!Building.IsNullOrWhiteSpace())
                {
                    TxtAddressInIDcard = TxtAddressInIDcard + Building + " ";
                }
                if (!Soi.IsNullOrWhiteSpace())
                {
                    TxtAddressInIDcard = TxtAddressInIDcard + Soi + " ";
                }
                if (!Road.IsNullOrWhiteSpace())
                {
                    TxtAddressInIDcard = TxtAddressInIDcard + Road + " ";
                }
                if (!District.IsNullOrWhiteSpace())
                {
                    TxtAddressInIDcard = TxtAddressInIDcard + District + " ";
                }
                if (!Amphur.IsNullOrWhiteSpace())
                {
                    TxtAddressInIDcard = TxtAddressInIDcard + Amphur + " ";
                }
                if (!Province.IsNullOrWhiteSpace())
                {
                    TxtAddressInIDcard = TxtAddressInIDcard + Province + " ";
                }
                if (!TxtAddressInIDcardZipCode.IsNullOrWhiteSpace())
                {
                    TxtAddressInIDcard += TxtAddressInIDcardZipCode;
                }
                // The current-address summary is set to mirror the ID-card summary; MainLoadForm
                // calls this only on the fresh path, where both addresses come from the same
                // CustInfo data.
                TxtAddressCurrentAddress = TxtAddressInIDcard;

                // Rows whose summary is blank are hidden so the user cannot choose an empty
                // address.
                if (TxtAddressInIDcard.IsNullOrWhiteSpace())
                {
                    RSAddressIDcard.IsVisible = false;
                }
                if (TxtAddressCurrentAddress.IsNullOrWhiteSpace())
                {
                    RSAddressCurrentAddress.IsVisible = false;
                }
                if (TxtAddressWorkingAddress.IsNullOrWhiteSpace())
                {
                    RSAddressWorkingAddress.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                // Any exception stops the string building at the failing step; the partly built
                // summaries stay as they are.
                string Exception = ex.Message;
            }
        }
        /// <summary>
        /// Checks the chosen address and, only when all checks pass, stores it and starts the
        /// save-and-navigate step. Every check that fails shows an alert and stops without saving.
        /// </summary>
        private void btnNext_Clicked(object sender, EventArgs e)
        {
            try
            {//------------------------KMASDK------------------------
                PrinoMex.Current.PostEvent("ApplyMf", "ClickApplyMfConfirmAddressSubmit", "Y");
                //------------------------KMASDK------------------------

                EntryAddressCurrentAddress.ResetColor();
                // Both entry underlines are reset first so that only the fields failing this
                // attempt are shown in red.
                EntryAddressWorkingAddress.ResetColor();
                // This runs before the field checks below, so those checks read the
                // current-address values as they stand after the re-check.
                if (RSAddressCurrentAddress.Selected)
                {
                    ReCheckRSAddressCurrentAddress_SelectChanged();
                }

                // Every current-address part except Moo, Building, Alley and Road must be filled,
                // including the province ID, whichever option is selected. For example, a blank
                // zip code blocks Next even when the Other row is chosen.
                if (TxtAddressCurrentNo.IsNullOrWhiteSpace() || TxtAddressCurrentProvince.IsNullOrWhiteSpace()
                    || TxtAddressCurrentAmphur.IsNullOrWhiteSpace() || TxtAddressCurrentDistrict.IsNullOrWhiteSpace()
                    || TxtAddressCurrentZipCode.IsNullOrWhiteSpace() || TxtAddressCurrentProvinceID.IsNullOrWhiteSpace())
                {

                    EntryAddressCurrentAddress.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_AddressValid, RegisterResources.OK);
                }
                else if (MFAOInfo.OccupationFlagAddress == 1)
                {   //เลือก มีหลาย Address
                    // When OccupationFlagAddress is 1, both the current and the working summaries
                    // are required; each blank one gets a red underline before the single alert.
                    // When OccupationFlagAddress is neither 0 nor 1, no branch runs and nothing is
                    // saved or shown.
                    if (TxtAddressCurrentAddress.IsNullOrWhiteSpace() ||
                    TxtAddressWorkingAddress.IsNullOrWhiteSpace())
                    {
                        if (TxtAddressCurrentAddress.IsNullOrWhiteSpace())
                        {
                            EntryAddressCurrentAddress.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                        }
                        if (TxtAddressWorkingAddress.IsNullOrWhiteSpace())
                        {
                            EntryAddressWorkingAddress.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                        }
                        DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_Address, RegisterResources.OK);
                    }
                    else if (RSAddressOther.Selected && TxtAddressOther.IsNullOrWhiteSpace())
                    {
                        DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_AddressOther, RegisterResources.OK);
                    }
                    else if ((RSAddressIDcard.Selected || RSAddressCurrentAddress.Selected) && !IsCorrect)
                    {
                        DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_AddressIncomplete, RegisterResources.OK);
                    }
                    else if (!RSAddressIDcard.Selected && !RSAddressCurrentAddress.Selected && !RSAddressWorkingAddress.Selected
                        && !RSAddressOther.Selected)
                    {
                        DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_SelectAddress, RegisterResources.OK);
                    }
                    else if (!TxtAddressCurrentAddress.IsNullOrWhiteSpace()
                    && !TxtAddressWorkingAddress.IsNullOrWhiteSpace()
                    && ((RSAddressIDcard.Selected && IsCorrect) || (RSAddressCurrentAddress.Selected)
                    || (RSAddressWorkingAddress.Selected && !TxtAddressWorkingAddress.IsNullOrWhiteSpace()) ||
                    (RSAddressOther.Selected && !TxtAddressOther.IsNullOrWhiteSpace())))
                    {
                        // These three calls must stay in this order: the entity and full-address
                        // objects are filled before GoNextPage sends MFAOInfo and passes
                        // FullAddress on.
                        KeepInfoToEntity();
                        KeepFullAddress();
                        GoNextPage();
                    }
                }
                else if (MFAOInfo.OccupationFlagAddress == 0)
                {   //เลือก address ปัจจุบัน
                    // When OccupationFlagAddress is 0, only the current-address summary is
                    // required; the working address is not checked.
                    if (TxtAddressCurrentAddress.IsNullOrWhiteSpace())
                    {
                        EntryAddressCurrentAddress.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                        DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_Address, RegisterResources.OK);

                    }
                    else if (RSAddressOther.Selected && TxtAddressOther.IsNullOrWhiteSpace())
                    {
                        DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_AddressOther, RegisterResources.OK);
                    }
                    else if ((RSAddressIDcard.Selected || RSAddressCurrentAddress.Selected) && !IsCorrect)
                    {
                        DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_AddressIncomplete, RegisterResources.OK);
                    }
                    else if (!RSAddressIDcard.Selected && !RSAddressCurrentAddress.Selected && !RSAddressWorkingAddress.Selected
                        && !RSAddressOther.Selected)
                    {
                        DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_SelectAddress, RegisterResources.OK);
                    }
                    else if (!TxtAddressCurrentAddress.IsNullOrWhiteSpace() &&
                    ((RSAddressIDcard.Selected && IsCorrect) || (RSAddressCurrentAddress.Selected) ||
                    (RSAddressWorkingAddress.Selected && !TxtAddressWorkingAddress.IsNullOrWhiteSpace()) ||
                    (RSAddressOther.Selected && !TxtAddressOther.IsNullOrWhiteSpace())))
                    {
                        // The same save order as the branch above: fill MFAOInfo, then
                        // FullAddress, then save and navigate.
                        KeepInfoToEntity();
                        KeepFullAddress();
                        GoNextPage();
                    }
                }


            }
            catch (Exception ex)
            {
                // An exception here skips the remaining checks and saving, without any alert.
                string Exception = ex.Message;
            }

        }
        /// <summary>
        /// Goes back without storing anything; values changed on this page are not written to
        /// MFAOInfo.
        /// </summary>
        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }
        /// <summary>
        /// Sets all four option flags to 0, so that no address counts as chosen.
        /// </summary>
        private void SetAddressFlag()
        {
            try
            {
                AddressInIDcardFlag = 0;
                AddressCurrentFlag = 0;
                AddressWorkingFlag = 0;
                AddressOtherFlag = 0;
            }
            catch (Exception ex)
            {
                string Exception = ex.Message;
            }
        }
        /// <summary>
        /// Copies the page fields into MFAOInfo's four numbered slots: 1 for ID card, 2 for
        /// current, 3 for working and 4 for other. It writes whatever the fields hold at this
        /// point, so slots for options not chosen are stored too. Only slot 4 has a Floor value.
        /// The flags written at the end are the ones MainLoadForm reads back to reselect a row when
        /// the page is restored.
        /// </summary>
        private void KeepInfoToEntity()
        {
            try
            {
                MFAOInfo.BuildingNo1 = TxtAddressInIDcardNo;
                MFAOInfo.Moo1 = TxtAddressInIDcardMoo;
                MFAOInfo.Building1 = TxtAddressInIDcardBuilding;
                MFAOInfo.Alley1 = TxtAddressInIDcardAlley;
                MFAOInfo.Road1 = TxtAddressInIDcardRoad;
                MFAOInfo.Province1 = TxtAddressInIDcardProvince;
                // Across all four slots, the Amphur field maps to DistrictN and the District field
                // maps to SubDistrictN.
                MFAOInfo.District1 = TxtAddressInIDcardAmphur;
                MFAOInfo.SubDistrict1 = TxtAddressInIDcardDistrict;
                MFAOInfo.ZipCode1 = TxtAddressInIDcardZipCode;
                MFAOInfo.ProvinceCode1 = TxtAddressInIDcardProvinceID;

                MFAOInfo.BuildingNo2 = TxtAddressCurrentNo;
                MFAOInfo.Moo2 = TxtAddressCurrentMoo;
                MFAOInfo.Building2 = TxtAddressCurrentBuilding;
                MFAOInfo.Alley2 = TxtAddressCurrentAlley;
                MFAOInfo.Road2 = TxtAddressCurrentRoad;
                MFAOInfo.Province2 = TxtAddressCurrentProvince;
                MFAOInfo.District2 = TxtAddressCurrentAmphur;
                MFAOInfo.SubDistrict2 = TxtAddressCurrentDistrict;
                MFAOInfo.ZipCode2 = TxtAddressCurrentZipCode;
                MFAOInfo.ProvinceCode2 = TxtAddressCurrentProvinceID;

                MFAOInfo.BuildingNo3 = TxtAddressWorkingNo;
                MFAOInfo.Moo3 = TxtAddressWorkingMoo;
                MFAOInfo.Building3 = TxtAddressWorkingBuilding;
                MFAOInfo.Alley3 = TxtAddressWorkingAlley;
                MFAOInfo.Road3 = TxtAddressWorkingRoad;
                MFAOInfo.Province3 = TxtAddressWorkingProvince;
                MFAOInfo.District3 = TxtAddressWorkingAmphur;
                MFAOInfo.SubDistrict3 = TxtAddressWorkingDistrict;
                MFAOInfo.ZipCode3 = TxtAddressWorkingZipCode;
                MFAOInfo.ProvinceCode3 = TxtAddressWorkingProvinceID;

                MFAOInfo.BuildingNo4 = TxtAddressOtherNo;
                MFAOInfo.Moo4 = TxtAddressOtherMoo;
                MFAOInfo.Building4 = TxtAddressOtherBuilding;
                MFAOInfo.Floor4 = TxtAddressOtherFloor;
                MFAOInfo.Alley4 = TxtAddressOtherAlley;
                MFAOInfo.Road4 = TxtAddressOtherRoad;
                MFAOInfo.Province4 = TxtAddressOtherProvince;
                MFAOInfo.District4 = TxtAddressOtherAmphur;
                MFAOInfo.SubDistrict4 = TxtAddressOtherDistrict;
                MFAOInfo.ZipCode4 = TxtAddressOtherZipCode;
                MFAOInfo.ProvinceCode4 = TxtAddressOtherProvinceID;

                // Exactly one of these is 1 after a row was tapped through
                // RSAddressIDcard_SelectChanged, which sets 1,0,0,0.
                MFAOInfo.Address1Flag = AddressInIDcardFlag;
                MFAOInfo.Address2Flag = AddressCurrentFlag;
                MFAOInfo.Address3Flag = AddressWorkingFlag;
                MFAOInfo.Address4Flag = AddressOtherFlag;
            }
            catch (Exception ex)
            {
                string Exception = ex.Message;
            }
        }
        /// <summary>
        /// Stores the four one-line summaries in FullAddress; MainLoadForm restores from these when
        /// FullAddressInIDCard and FullAddressCurrent are non-null.
        /// </summary>
        private void KeepFullAddress()
        {
            try
            {
                FullAddress.FullAddressInIDCard = TxtAddressInIDcard;
                FullAddress.FullAddressCurrent = TxtAddressCurrentAddress;
                FullAddress.FullAddressWorking = TxtAddressWorkingAddress;
                FullAddress.FullAddressOther = TxtAddressOther;
            }
            catch (Exception ex)
            {
                string Exception = ex.Message;
            }
        }
        /// <summary>
        /// Saves MFAOInfo under transactionID on a background task and returns at once. The
        /// try/catch here covers only starting the task, not the awaited call inside it. Page
        /// navigation and alerts are sent to the main thread with Device.BeginInvokeOnMainThread.
        /// </summary>
        public void GoNextPage()
        {
            try
            {
                Task.Run(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    // The result is kept in the statusTransactionState field, and the branches
                    // below read it to choose the next screen.
                    statusTransactionState = await PrinoMex.Current.Connection.KeepInfoToTemp(transactionID, MFAOInfo);
                    FullWaitingSign.RemoveWaitingSign(this);

                    // On success the contact page gets the same CustInfo, MFAOInfo, LOVData,
                    // FullAddress and AccountList objects this page holds.
                    if (statusTransactionState.Result)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new MFAOInfo4Contact(CustInfo, MFAOInfo, LOVData, FullAddress, AccountList));
                        });
                    }
                    else
                    {
                        // Failures are routed in a set order: an unsuccessful-page flag opens the
                        // error page with the server message, code "M0601" shows the server's own
                        // message, and any other failure shows a fixed session-state message.
                        if (statusTransactionState.IsUnsuccessPage == true)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(statusTransactionState.ErrorMessage));
                            });
                        }
                        else if (statusTransactionState.ErrorCode == "M0601")
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await DisplayAlert(RegisterResources.ErrorAlertMessage, statusTransactionState.ErrorMessage, RegisterResources.OK);
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                            });
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                string Exception = ex.Message;
            }
        }
        /// <summary>
        /// Sets code to 1 and opens the address editor with it; the working and other handlers
        /// below use 2 and 3. The page stays on the navigation stack underneath the editor.
        /// </summary>
        private async void editCurrentAddress_Tapped(object sender, EventArgs e)
        {
            try
            {
                code = 1;
                await NavigationUtils.PushPageWithoutTabBar(this, new MFAOEditAddress(code));
            }
            catch (Exception ex)
            {
                string Exception = ex.Message;
            }
        }
        /// <summary>
        /// Same as the current-address editor, but with code 2.
        /// </summary>
        private async void editWorkingAddress_Tapped(object sender, EventArgs e)
        {
            try
            {
                code = 2;
                await NavigationUtils.PushPageWithoutTabBar(this, new MFAOEditAddress(code));
            }
            catch (Exception ex)
            {
                string Exception = ex.Message;
            }
        }
        /// <summary>
        /// Same as the other editors, with code 3, and it posts a tracking element first.
        /// </summary>
        private async void editOtherAddress_Tapped(object sender, EventArgs e)
        {
            try
            {//------------------------KMASDK------------------------
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfAddressEdit", "Y");
                //------------------------KMASDK------------------------
                code = 3;
                await NavigationUtils.PushPageWithoutTabBar(this, new MFAOEditAddress(code));
            }
            catch (Exception ex)
            {
                string Exception = ex.Message;
            }
        }
        /// <summary>
        /// Handles a change on the ID-card row. IsCorrect is cleared first, so deselecting the row
        /// leaves it false. Selecting the row clears the other three rows, hides and empties the
        /// other-address input, and sets the flags to 1,0,0,0. It then checks the ID-card address
        /// as a chain: house number, then province, district, sub-district and zip code, each
        /// looked up inside the result of the one before. Each step keeps IsCorrect true only if
        /// every earlier step passed, so the first failure leaves it false through to the alert at
        /// the end.
        /// </summary>
        private void RSAddressIDcard_SelectChanged(object sender, EventArgs e)
        {
            try
            {//------------------------KMASDK------------------------
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfAddressAsHomeRegistration", "Y");
                //------------------------KMASDK------------------------

                IsCorrect = false;
                if (RSAddressIDcard.Selected)
                {
                    RSAddressCurrentAddress.Selected = false;
                    RSAddressWorkingAddress.Selected = false;
                    RSAddressOther.Selected = false;
                    STAddressOther.IsVisible = false;
                    TxtAddressOther = "";
                    AddressInIDcardFlag = 1;
                    AddressCurrentFlag = 0;
                    AddressWorkingFlag = 0;
                    AddressOtherFlag = 0;

                    if (!TxtAddressInIDcardNo.IsNullOrWhiteSpace())
                    {
                        IsCorrect = true;
                    }
                    else
                    {
                        IsCorrect = false;
                    }

                    // The province lookup runs even when the house number is blank, but its ID is
                    // only taken over when IsCorrect is still true.
                    SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, TxtAddressInIDcardProvince, false);
                    if (IsCorrect && SelectObjProvince != null)
                    {
                        TxtAddressInIDcardProvinceID = SelectObjProvince.ProvinceId;
                        if (TxtAddressInIDcardProvince == TxtAddressCurrentProvince)
                        {
                            TxtAddressCurrentProvinceID = TxtAddressInIDcardProvinceID;
                        }
                        IsCorrect = true;
                    }
                    else
                    {
                        IsCorrect = false;
                    }
                    // The district is looked up inside the matched province. On a match, the typed
                    // name is replaced by the master-data Thai name.
                    SelectObjAmphur = Helper.GetDistrict(SelectObjProvince, TxtAddressInIDcardAmphur, false);
                    if (IsCorrect && SelectObjAmphur != null)
                    {
                        TxtAddressInIDcardAmphur = SelectObjAmphur.NameTh;
                        IsCorrect = true;
                    }
                    else
                    {
                        IsCorrect = false;
                    }
                    // The sub-district is looked up inside the matched district, and on a match
                    // the typed name is replaced by its Thai name.
                    SelectObjDistrict = Helper.GetSubDistrict(SelectObjAmphur, TxtAddressInIDcardDistrict, false);
                    if (IsCorrect && SelectObjDistrict != null)
                    {
                        TxtAddressInIDcardDistrict = SelectObjDistrict.NameTh;
                        IsCorrect = true;
                    }
                    else
                    {
                        IsCorrect = false;
                    }
                    // The zip code is looked up inside the matched sub-district, and on a match it
                    // is replaced by the master-data value. For example, if the province matches
                    // but the district does not, IsCorrect turns false at the district step and
                    // stays false through this step.
                    SelectObjZipCode = Helper.GetZipCode(SelectObjDistrict, TxtAddressInIDcardZipCode, false);
                    if (IsCorrect && SelectObjZipCode != null)
                    {
                        TxtAddressInIDcardZipCode = SelectObjZipCode.Zipcode;
                        IsCorrect = true;
                    }
                    else
                    {
                        IsCorrect = false;
                    }
                    // Only a failed check gives feedback here; a passing address is accepted
                    // without a message.
                    if (!IsCorrect)
                    {
                        DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_AddressIncomplete, RegisterResources.OK);
                    }
                }
            }
            catch (Exception ex)
            {
                string Exception = ex.Message;
            }

        }
    }
}
