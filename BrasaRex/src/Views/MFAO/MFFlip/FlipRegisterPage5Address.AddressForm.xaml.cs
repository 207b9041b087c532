/*
 * Runs the address-confirmation step of a registration flow. On load it copies the customer's
 * ID-card address into the card fields and the current-address fields. If saved selections and
 * current-address parts exist in MFAOInfo.MFAODetail and FullAddress, it restores them. If not, it
 * resolves the card's province ID and builds a one-line card address. The RS selectors and the
 * four Address*Flag fields record which of four addresses is chosen, and IsCorrect records whether
 * the card address matched the province, district, sub-district and zip lookup lists. Pressing
 * Next checks rules that depend on OccupationFlagAddress, writes every field back to MFAODetail
 * and FullAddress, then saves on a background task before moving to the contact page.
 */
using BrasaRex.Model;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO.MFFlip
{
    public partial class FlipRegisterPage5Address : ContentPage
    {
        /// <summary>
        /// Fills the page state from CustInfo and, when it exists, from earlier saved state. The
        /// first block of copies runs in every case, so the ID-card parts always come from
        /// CustInfo. The current-address parts are then replaced by whichever branch runs. The
        /// whole body sits in a try with an empty catch, so an exception part-way through keeps
        /// only the fields assigned up to that point.
        /// </summary>
        private void MainLoadForm()
        {
            try
            {
                // Each ID-card part is read through GetValueOrDefault with an empty-string default
                // before being stored in its own field.
                TxtAddressInIDcardNo = ExtentionStaticClass.GetValueOrDefault(CustInfo.SepAddr, "");
                TxtAddressInIDcardMoo = ExtentionStaticClass.GetValueOrDefault(CustInfo.Group, "");
                TxtAddressInIDcardBuilding = ExtentionStaticClass.GetValueOrDefault(CustInfo.Building, "");
                TxtAddressInIDcardAlley = ExtentionStaticClass.GetValueOrDefault(CustInfo.Soi, "");
                TxtAddressInIDcardRoad = ExtentionStaticClass.GetValueOrDefault(CustInfo.Road, "");
                TxtAddressInIDcardProvince = ExtentionStaticClass.GetValueOrDefault(CustInfo.ProvinceName, "");
                TxtAddressInIDcardAmphur = ExtentionStaticClass.GetValueOrDefault(CustInfo.Amphur, "");
                TxtAddressInIDcardDistrict = ExtentionStaticClass.GetValueOrDefault(CustInfo.District, "");
                TxtAddressInIDcardZipCode = ExtentionStaticClass.GetValueOrDefault(CustInfo.ZipCode, "");
                // The current-address parts start as copies of the card parts, so both sets hold
                // the same values until one of the branches below replaces them.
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

                // Saved state is used only when MFAOInfo is present and both the card and current
                // full-address strings are non-null. The working and other strings may still be
                // null in that case. In any other case the else branch rebuilds everything from
                // CustInfo.
                if (MFAOInfo != null && FullAddress.FullAddressInIDCard != null && FullAddress.FullAddressCurrent != null)
                {
                    TxtAddressInIDcard = ExtentionStaticClass.GetValueOrDefault(FullAddress.FullAddressInIDCard, "");
                    TxtAddressCurrentAddress = ExtentionStaticClass.GetValueOrDefault(FullAddress.FullAddressCurrent, "");
                    TxtAddressWorkingAddress = ExtentionStaticClass.GetValueOrDefault(FullAddress.FullAddressWorking, "");
                    TxtAddressOther = ExtentionStaticClass.GetValueOrDefault(FullAddress.FullAddressOther, "");

                    // A blank working address hides that selector, so the user cannot pick an
                    // address that has no text.
                    if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressWorkingAddress))
                    {
                        RSAddressWorkingAddress.IsVisible = false;
                    }

                    // The four flag checks below are separate ifs, not an else-if chain. If more
                    // than one saved flag equals 1, the last match wins, in the order card,
                    // current, working, other. For example, Address1Flag = 1 and Address3Flag = 1
                    // leaves only the working selector chosen. Every matching block copies all
                    // four flags in the same way. If no flag equals 1, the selectors and flag
                    // fields keep whatever values they held before.
                    if (MFAOInfo.MFAODetail.Address1Flag == 1)
                    {
                        RSAddressIDcard.Selected = true;
                        RSAddressCurrentAddress.Selected = false;
                        RSAddressWorkingAddress.Selected = false;
                        RSAddressOther.Selected = false;
                        AddressInIDcardFlag = MFAOInfo.MFAODetail.Address1Flag;
                        AddressCurrentFlag = MFAOInfo.MFAODetail.Address2Flag;
                        AddressWorkingFlag = MFAOInfo.MFAODetail.Address3Flag;
                        AddressOtherFlag = MFAOInfo.MFAODetail.Address4Flag;
                    }
                    if (MFAOInfo.MFAODetail.Address2Flag == 1)
                    {
                        RSAddressIDcard.Selected = false;
                        RSAddressCurrentAddress.Selected = true;
                        RSAddressWorkingAddress.Selected = false;
                        RSAddressOther.Selected = false;
                        AddressInIDcardFlag = MFAOInfo.MFAODetail.Address1Flag;
                        AddressCurrentFlag = MFAOInfo.MFAODetail.Address2Flag;
                        AddressWorkingFlag = MFAOInfo.MFAODetail.Address3Flag;
                        AddressOtherFlag = MFAOInfo.MFAODetail.Address4Flag;
                    }
                    if (MFAOInfo.MFAODetail.Address3Flag == 1)
                    {
                        RSAddressIDcard.Selected = false;
                        RSAddressCurrentAddress.Selected = false;
                        RSAddressWorkingAddress.Selected = true;
                        RSAddressOther.Selected = false;
                        AddressInIDcardFlag = MFAOInfo.MFAODetail.Address1Flag;
                        AddressCurrentFlag = MFAOInfo.MFAODetail.Address2Flag;
                        AddressWorkingFlag = MFAOInfo.MFAODetail.Address3Flag;
                        AddressOtherFlag = MFAOInfo.MFAODetail.Address4Flag;
                    }
                    if (MFAOInfo.MFAODetail.Address4Flag == 1)
                    {
                        RSAddressIDcard.Selected = false;
                        RSAddressCurrentAddress.Selected = false;
                        RSAddressWorkingAddress.Selected = false;
                        RSAddressOther.Selected = true;
                        AddressInIDcardFlag = MFAOInfo.MFAODetail.Address1Flag;
                        AddressCurrentFlag = MFAOInfo.MFAODetail.Address2Flag;
                        AddressWorkingFlag = MFAOInfo.MFAODetail.Address3Flag;
                        AddressOtherFlag = MFAOInfo.MFAODetail.Address4Flag;
                    }

                    // The saved current-address parts replace the copies taken from CustInfo.
                    // MFAODetail stores what this page calls Amphur in District2 and what it calls
                    // District in SubDistrict2. KeepInfoToEntity writes them back with the same
                    // mapping. The card province ID is also restored from ProvinceCode1.
                    TxtAddressCurrentNo = MFAOInfo.MFAODetail.BuildingNo2;
                    TxtAddressCurrentMoo = MFAOInfo.MFAODetail.Moo2;
                    TxtAddressCurrentBuilding = MFAOInfo.MFAODetail.Building2;
                    TxtAddressCurrentAlley = MFAOInfo.MFAODetail.Alley2;
                    TxtAddressCurrentRoad = MFAOInfo.MFAODetail.Road2;
                    TxtAddressCurrentProvince = MFAOInfo.MFAODetail.Province2;
                    TxtAddressCurrentAmphur = MFAOInfo.MFAODetail.District2;
                    TxtAddressCurrentDistrict = MFAOInfo.MFAODetail.SubDistrict2;
                    TxtAddressCurrentZipCode = MFAOInfo.MFAODetail.ZipCode2;
                    TxtAddressCurrentProvinceID = MFAOInfo.MFAODetail.ProvinceCode2;
                    TxtAddressInIDcardProvinceID = MFAOInfo.MFAODetail.ProvinceCode1;
                }
                else
                {
                    // With no saved state, the current address is taken from CustInfo again, this
                    // time without the empty-string default used above. A null part therefore
                    // stays null here instead of becoming empty.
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

                    // The province lookup runs only when the current province ID is blank. If the
                    // ID is already present, IsCorrect keeps its previous value.
                    // Helper.GetProvince matches the card province name against the province list
                    // held by RegisterDetailModel.Current.
                    if (ExtentionStaticClass.IsNullOrEmpty(TxtAddressCurrentProvinceID))
                    {
                        SelectObjProvince = Helper.GetProvince(
                            RegisterDetailModel.Current.ResponseDataAddressList.Provinces,
                            TxtAddressInIDcardProvince
                            , false);

                        // On a match, the card province ID is set and copied to the current
                        // address when both province names are equal, and IsCorrect becomes true.
                        // With no match, IsCorrect becomes false, which later makes Next show the
                        // incomplete-address alert when the card address is selected.
                        if (SelectObjProvince != null)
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

                    }

                    // The flags are cleared first, so a fresh load starts with no address chosen.
                    // The card one-liner is built next, and that step also overwrites the current
                    // full-address string.
                    SetAddressFlag();
                    SetFullAddressInIDCard();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds TxtAddressInIDcard by labelling each non-blank card part in the UI language and
        /// joining the parts with spaces in this order: number, group, building, alley, road,
        /// sub-district, district, province, zip. For example, in English, number 12, Moo 3, road
        /// Main, province X and zip 10100 give "12 Moo 3 Road Main Province X 10100". Each label
        /// field is assigned only when its source is non-blank, so it otherwise keeps any earlier
        /// value.
        /// </summary>
        private void SetFullAddressInIDCard()
        {
            try
            {
                // The Moo, Building, Soi, Road, District, Amphur and Province fields hold labelled
                // fragments that the appending steps below read back. The label text depends on
                // Helper.IsEngLanguage.
                if (!string.IsNullOrWhiteSpace(TxtAddressInIDcardMoo))
                {
                    Moo = Helper.IsEngLanguage ? ("Moo " + TxtAddressInIDcardMoo) : ("หมู่ " + TxtAddressInIDcardMoo);
                }
                if (!string.IsNullOrWhiteSpace(TxtAddressInIDcardBuilding))
                {
                    Building = Helper.IsEngLanguage ? ("Building " + TxtAddressInIDcardBuilding) : ("อาคาร " + TxtAddressInIDcardBuilding);
                }
                if (!string.IsNullOrWhiteSpace(TxtAddressInIDcardAlley))
                {
                    Soi = Helper.IsEngLanguage ? ("Soi " + TxtAddressInIDcardAlley) : ("ซอย " + TxtAddressInIDcardAlley);
                }
                if (!string.IsNullOrWhiteSpace(TxtAddressInIDcardRoad))
                {
                    Road = Helper.IsEngLanguage ? ("Road " + TxtAddressInIDcardRoad) : ("ถนน " + TxtAddressInIDcardRoad);
                }
                if (!string.IsNullOrWhiteSpace(TxtAddressInIDcardProvince))
                {
                    // The province name is compared with one fixed Thai literal. A match selects
                    // one pair of Thai labels for sub-district and district, and anything else
                    // selects the other pair. These labels are used only in Thai mode and are set
                    // only when the province is non-blank.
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
                    Province = Helper.IsEngLanguage ? ("Province " + TxtAddressInIDcardProvince) : ("จังหวัด " + TxtAddressInIDcardProvince);
                }
                if (!string.IsNullOrEmpty(TxtAddressInIDcardDistrict) || !string.IsNullOrEmpty(TxtAddressInIDcardDistrict))
                {
                    // In English, the field this page calls District is labelled "SubDistrict" and
                    // the Amphur field is labelled "District", matching how these two fields are
                    // stored in MFAODetail.
                    District = Helper.IsEngLanguage ? ("SubDistrict " + TxtAddressInIDcardDistrict) : (SubDistrictTextTH + " " + TxtAddressInIDcardDistrict);
                }
                if (!string.IsNullOrEmpty(TxtAddressInIDcardAmphur))
                {
                    Amphur = Helper.IsEngLanguage ? ("District " + TxtAddressInIDcardAmphur) : (DistrictTextTH + " " + TxtAddressInIDcardAmphur);
                }
                // Only a non-blank house number starts the string with an assignment. Every later
                // part is appended, so when the number is blank, the parts are added to whatever
                // TxtAddressInIDcard already held.
                if (!ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressInIDcardNo))
                {
                    TxtAddressInIDcard = TxtAddressInIDcardNo + " ";
                }
                if (!ExtentionStaticClass.IsNullOrWhiteSpace(Moo))
                {
                    TxtAddressInIDcard = TxtAddressInIDcard + Moo + " ";
                }
                if (!ExtentionStaticClass.IsNullOrWhiteSpace(Building))
                {
                    TxtAddressInIDcard = TxtAddressInIDcard + Building + " ";
                }
                if (!ExtentionStaticClass.IsNullOrWhiteSpace(Soi))
                {
                    TxtAddressInIDcard = TxtAddressInIDcard + Soi + " ";
                }
                if (!ExtentionStaticClass.IsNullOrWhiteSpace(Road))
                {
                    TxtAddressInIDcard = TxtAddressInIDcard + Road + " ";
                }
                if (!ExtentionStaticClass.IsNullOrWhiteSpace(District))
                {
                    TxtAddressInIDcard = TxtAddressInIDcard + District + " ";
                }
                if (!ExtentionStaticClass.IsNullOrWhiteSpace(Amphur))
                {
                    TxtAddressInIDcard = TxtAddressInIDcard + Amphur + " ";
                }
                if (!ExtentionStaticClass.IsNullOrWhiteSpace(Province))
                {
                    TxtAddressInIDcard = TxtAddressInIDcard + Province + " ";
                }
                if (!ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressInIDcardZipCode))
                {
                    // The zip code is appended with no trailing space. When the zip is blank, the
                    // string ends with the space left after the last labelled part.
                    TxtAddressInIDcard += TxtAddressInIDcardZipCode;
                }

                // On this path the current full address is always identical to the card one-liner,
                // so both selectors show the same text.
                TxtAddressCurrentAddress = TxtAddressInIDcard;

                // Options with blank text are hidden. Because current equals card at this point,
                // both disappear together when the card text is blank.
                if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressInIDcard))
                {
                    RSAddressIDcard.IsVisible = false;
                }
                if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressCurrentAddress))
                {
                    RSAddressCurrentAddress.IsVisible = false;
                }
                if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressWorkingAddress))
                {
                    RSAddressWorkingAddress.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Validates the chosen address and moves on. It posts an analytics event, resets the entry
        /// colours, and refreshes the current-address selection if it is active. Next it requires
        /// the core current-address parts, then applies the rule set chosen by
        /// OccupationFlagAddress. Each failed rule shows one alert and stops. Only a full pass
        /// saves the data and calls GoNextPage.
        /// </summary>
        private void btnNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("UpgradeMf", "ClickUpgradeMfConfirmAddressSubmit", "Y");
                // Colours are reset before any check, so only the fields that fail on this tap end
                // up marked red.
                EntryAddressCurrentAddress.ResetColor();
                EntryAddressWorkingAddress.ResetColor();

                // The current-address selection handler runs again before the checks read the
                // current-address fields.
                if (RSAddressCurrentAddress.Selected)
                {
                    ReCheckRSAddressCurrentAddress_SelectChanged();
                }

                // Number, province, Amphur, District, zip and province ID of the current address
                // must all be non-blank. Moo, building, alley and road are optional. When any
                // required part fails, this single alert shows and none of the occupation rules
                // run.
                if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressCurrentNo)
                    || ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressCurrentProvince)
                    || ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressCurrentAmphur)
                    || ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressCurrentDistrict)
                    || ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressCurrentZipCode)
                    || ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressCurrentProvinceID))
                {
                    // The red line goes on the current-address entry only, even though the failing
                    // part may be any one of the six.
                    EntryAddressCurrentAddress.ModeLineColor = Custom.ColorLineEntry.Red;

                    DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage,
                            BrasaRex.Resources.MFAOResources.Error_AddressValid,
                            BrasaRex.Resources.RegisterResources.OK);
                }
                else
                {
                    // With OccupationFlagAddress equal to 1, both the current and working full
                    // addresses are required. The first failing rule wins, in this order: blank
                    // text, other address selected without text, card or current selected while
                    // IsCorrect is false, no selector chosen. A value other than 0 or 1 matches
                    // neither branch, and the tap then has no further effect.
                    if (MFAOInfo.MFAODetail.OccupationFlagAddress == 1)
                    {
                        if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressCurrentAddress) ||
                            ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressWorkingAddress))
                        {
                            // Both entries can be marked red on the same tap, while only one alert
                            // is shown.
                            if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressCurrentAddress))
                            {
                                EntryAddressCurrentAddress.ModeLineColor = Custom.ColorLineEntry.Red;
                            }
                            if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressWorkingAddress))
                            {
                                EntryAddressWorkingAddress.ModeLineColor = Custom.ColorLineEntry.Red;
                            }

                            DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage,
                            BrasaRex.Resources.RegisterResources.Error_Address,
                            BrasaRex.Resources.RegisterResources.OK);
                        }
                        else if (RSAddressOther.Selected && ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressOther))
                        {
                            DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage,
                            BrasaRex.Resources.MFAOResources.Error_AddressOther,
                            BrasaRex.Resources.RegisterResources.OK);
                        }
                        else if ((RSAddressIDcard.Selected || RSAddressCurrentAddress.Selected) && IsCorrect == false)
                        {
                            DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage,
                            BrasaRex.Resources.MFAOResources.Error_AddressIncomplete,
                            BrasaRex.Resources.RegisterResources.OK);
                        }
                        else if (!RSAddressIDcard.Selected
                                && !RSAddressCurrentAddress.Selected
                                && !RSAddressWorkingAddress.Selected
                                && !RSAddressOther.Selected)
                        {
                            DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage,
                                BrasaRex.Resources.RegisterResources.Error_SelectAddress,
                                BrasaRex.Resources.RegisterResources.OK);
                        }
                        else if (!ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressCurrentAddress) &&
                            !ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressWorkingAddress) &&
                            ((RSAddressIDcard.Selected && IsCorrect)
                            || (RSAddressCurrentAddress.Selected)
                            || (RSAddressWorkingAddress.Selected)
                            || (RSAddressOther.Selected && !ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressOther))))
                        {
                            // Once the earlier branches are ruled out, the final condition holds
                            // whenever any selector is chosen. For example, if card is selected,
                            // IsCorrect must already be true, or the previous branch would have
                            // shown its alert. KeepInfoToEntity must run before GoNextPage because
                            // GoNextPage sends MFAODetail. KeepFullAddress fills the FullAddress
                            // object handed to the next page.
                            KeepInfoToEntity();
                            KeepFullAddress();
                            GoNextPage();
                        }
                    }
                    else if (MFAOInfo.MFAODetail.OccupationFlagAddress == 0)
                    {
                        // With OccupationFlagAddress equal to 0, the working address is optional.
                        // IsCorrect blocks only a selected card address, so a selected current
                        // address passes even when IsCorrect is false. The working text is checked
                        // only in the final condition, when working is the selected option.
                        if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressCurrentAddress))
                        {
                            EntryAddressCurrentAddress.ModeLineColor = Custom.ColorLineEntry.Red;
                            DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage,
                            BrasaRex.Resources.RegisterResources.Error_Address,
                            BrasaRex.Resources.RegisterResources.OK);
                        }
                        else if (RSAddressOther.Selected && ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressOther))
                        {
                            DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage,
                            BrasaRex.Resources.MFAOResources.Error_AddressOther,
                            BrasaRex.Resources.RegisterResources.OK);
                        }
                        else if (RSAddressIDcard.Selected && IsCorrect == false)
                        {
                            DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage,
                            BrasaRex.Resources.MFAOResources.Error_AddressIncomplete,
                            BrasaRex.Resources.RegisterResources.OK);
                        }
                        else if (!RSAddressIDcard.Selected
                                && !RSAddressCurrentAddress.Selected
                                && !RSAddressWorkingAddress.Selected
                                && !RSAddressOther.Selected)
                        {
                            DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage,
                                BrasaRex.Resources.RegisterResources.Error_SelectAddress,
                                BrasaRex.Resources.RegisterResources.OK);
                        }
                        else if (!ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressCurrentAddress) &&
                            ((RSAddressIDcard.Selected && IsCorrect)
                            || (RSAddressCurrentAddress.Selected)
                            || (RSAddressWorkingAddress.Selected && !ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressWorkingAddress))
                            || (RSAddressOther.Selected && !ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressOther))))
                        {
                            KeepInfoToEntity();
                            KeepFullAddress();
                            GoNextPage();
                        }


                    }
                }

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Going back pops this page without calling KeepInfoToEntity, so selection changes made
        /// here are not written to MFAODetail.
        /// </summary>
        async private void btnBack_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }

        /// <summary>
        /// Clears all four selection flags. A selector handler must set one of them to 1 before the
        /// value saved by KeepInfoToEntity marks an address as chosen.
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
            }
        }

        /// <summary>
        /// Copies the four address sets into MFAODetail slots 1 to 4 in the order card, current,
        /// working, other, then copies the flags into Address1Flag to Address4Flag. MainLoadForm
        /// reads these same slots back on a later visit.
        /// </summary>
        private void KeepInfoToEntity()
        {
            try
            {
                MFAOInfo.MFAODetail.BuildingNo1 = TxtAddressInIDcardNo;
                MFAOInfo.MFAODetail.Moo1 = TxtAddressInIDcardMoo;
                MFAOInfo.MFAODetail.Building1 = TxtAddressInIDcardBuilding;
                MFAOInfo.MFAODetail.Alley1 = TxtAddressInIDcardAlley;
                MFAOInfo.MFAODetail.Road1 = TxtAddressInIDcardRoad;
                MFAOInfo.MFAODetail.Province1 = TxtAddressInIDcardProvince;
                // Amphur is stored as District and District as SubDistrict here and in each of the
                // other three blocks, the reverse of the names this page uses.
                MFAOInfo.MFAODetail.District1 = TxtAddressInIDcardAmphur;
                MFAOInfo.MFAODetail.SubDistrict1 = TxtAddressInIDcardDistrict;
                MFAOInfo.MFAODetail.ZipCode1 = TxtAddressInIDcardZipCode;
                MFAOInfo.MFAODetail.ProvinceCode1 = TxtAddressInIDcardProvinceID;


                MFAOInfo.MFAODetail.BuildingNo2 = TxtAddressCurrentNo;
                MFAOInfo.MFAODetail.Moo2 = TxtAddressCurrentMoo;
                MFAOInfo.MFAODetail.Building2 = TxtAddressCurrentBuilding;
                MFAOInfo.MFAODetail.Alley2 = TxtAddressCurrentAlley;
                MFAOInfo.MFAODetail.Road2 = TxtAddressCurrentRoad;
                MFAOInfo.MFAODetail.Province2 = TxtAddressCurrentProvince;
                MFAOInfo.MFAODetail.District2 = TxtAddressCurrentAmphur;
                MFAOInfo.MFAODetail.SubDistrict2 = TxtAddressCurrentDistrict;
                MFAOInfo.MFAODetail.ZipCode2 = TxtAddressCurrentZipCode;
                MFAOInfo.MFAODetail.ProvinceCode2 = TxtAddressCurrentProvinceID;

                MFAOInfo.MFAODetail.BuildingNo3 = TxtAddressWorkingNo;
                MFAOInfo.MFAODetail.Moo3 = TxtAddressWorkingMoo;
                MFAOInfo.MFAODetail.Building3 = TxtAddressWorkingBuilding;
                MFAOInfo.MFAODetail.Alley3 = TxtAddressWorkingAlley;
                MFAOInfo.MFAODetail.Road3 = TxtAddressWorkingRoad;
                MFAOInfo.MFAODetail.Province3 = TxtAddressWorkingProvince;
                MFAOInfo.MFAODetail.District3 = TxtAddressWorkingAmphur;
                MFAOInfo.MFAODetail.SubDistrict3 = TxtAddressWorkingDistrict;
                MFAOInfo.MFAODetail.ZipCode3 = TxtAddressWorkingZipCode;
                MFAOInfo.MFAODetail.ProvinceCode3 = TxtAddressWorkingProvinceID;

                // The other-address set is the only one of the four that also carries a floor
                // value.
                MFAOInfo.MFAODetail.BuildingNo4 = TxtAddressOtherNo;
                MFAOInfo.MFAODetail.Moo4 = TxtAddressOtherMoo;
                MFAOInfo.MFAODetail.Building4 = TxtAddressOtherBuilding;
                MFAOInfo.MFAODetail.Floor4 = TxtAddressOtherFloor;
                MFAOInfo.MFAODetail.Alley4 = TxtAddressOtherAlley;
                MFAOInfo.MFAODetail.Road4 = TxtAddressOtherRoad;
                MFAOInfo.MFAODetail.Province4 = TxtAddressOtherProvince;
                MFAOInfo.MFAODetail.District4 = TxtAddressOtherAmphur;
                MFAOInfo.MFAODetail.SubDistrict4 = TxtAddressOtherDistrict;
                MFAOInfo.MFAODetail.ZipCode4 = TxtAddressOtherZipCode;
                MFAOInfo.MFAODetail.ProvinceCode4 = TxtAddressOtherProvinceID;

                // Exactly one flag is 1 only if a selector handler has run since SetAddressFlag
                // cleared them. Otherwise all four are saved as 0.
                MFAOInfo.MFAODetail.Address1Flag = AddressInIDcardFlag;
                MFAOInfo.MFAODetail.Address2Flag = AddressCurrentFlag;
                MFAOInfo.MFAODetail.Address3Flag = AddressWorkingFlag;
                MFAOInfo.MFAODetail.Address4Flag = AddressOtherFlag;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Stores the four one-line strings. MainLoadForm restores from them only when the card and
        /// current strings are both non-null.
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
            }
        }

        /// <summary>
        /// Starts the save on a thread-pool task, so the click handler returns straight away. The
        /// surrounding try covers only the starting of that task. The task shows a waiting sign,
        /// awaits FlipKeepInfoToTemp with transactionID and MFAODetail, removes the sign and keeps
        /// the result in statusTransactionState.
        /// </summary>
        public void GoNextPage()
        {
            try
            {
                Task.Run(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    // The result is kept in a field, so it remains readable on the page after the
                    // task finishes.
                    statusTransactionState = await PrinoMex.Current.Connection.FlipKeepInfoToTemp(transactionID, MFAOInfo.MFAODetail);
                    FullWaitingSign.RemoveWaitingSign(this);

                    // Navigation and alerts are posted to the main thread through
                    // Device.BeginInvokeOnMainThread because this code runs off it. On success,
                    // the contact page receives the same CustInfo, MFAOInfo, LOVData, FullAddress
                    // and AccountList references.
                    if (statusTransactionState.Result == true)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new FlipRegisterPage6Contact(CustInfo, MFAOInfo, LOVData, FullAddress, AccountList));
                        });
                    }
                    else
                    {
                        // When the save fails, IsUnsuccessPage chooses between a full error page
                        // that shows the server's ErrorMessage and a generic transaction-state
                        // alert on this page.
                        if (statusTransactionState.IsUnsuccessPage == true)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(statusTransactionState.ErrorMessage, BrasaRex.Resources.MFAOResources.flip_message_unsuccess));
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage,
                                BrasaRex.Resources.MFAOResources.Error_TranSessionState,
                                BrasaRex.Resources.RegisterResources.OK);
                            });
                        }
                    }



                });
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Sets the code field to 1 and opens the edit page with it. The edit page receives only
        /// that number, and the value also stays stored in this page.
        /// </summary>
        async private void editCurrentAddress_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Code 1 is used for the current address and code 2 for the working address.
                code = 1;
                await NavigationUtils.PushPageWithoutTabBar(this, new FlipRegisterEditAddress(code));
            }
            catch (Exception ex)
            {
            }
        }

        async private void editWorkingAddress_Tapped(object sender, EventArgs e)
        {
            try
            {
                code = 2;
                await NavigationUtils.PushPageWithoutTabBar(this, new FlipRegisterEditAddress(code));
            }
            catch (Exception ex)
            {
            }
        }

        async private void editOtherAddress_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The other-address edit also posts an analytics element before opening the edit
                // page with code 3.
                PrinoMex.Current.PostElement("UpgradeMf", "UpgradeMfAddressEdit", "Y");
                code = 3;
                await NavigationUtils.PushPageWithoutTabBar(this, new FlipRegisterEditAddress(code));
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Runs on every selection change, including a deselect. IsCorrect is cleared first, so
        /// deselecting the card address always leaves it false.
        /// </summary>
        private void RSAddressIDcard_SelectChanged(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "UpgradeMfAddressAsHomeRegistration", "Y");
                IsCorrect = false;
                if (RSAddressIDcard.Selected)
                {
                    // Choosing the card address deselects the other three options, hides the
                    // other-address section, clears its text and sets the flags to 1, 0, 0, 0.
                    RSAddressCurrentAddress.Selected = false;
                    RSAddressWorkingAddress.Selected = false;
                    RSAddressOther.Selected = false;
                    STAddressOther.IsVisible = false;
                    TxtAddressOther = "";
                    AddressInIDcardFlag = 1;
                    AddressCurrentFlag = 0;
                    AddressWorkingFlag = 0;
                    AddressOtherFlag = 0;

                    // IsCorrect starts true only when the card house number is non-blank. Each
                    // later step updates IsCorrect only while it is still true, so the first
                    // failure sticks. For example, with number 12 and a province that is found but
                    // a district name missing from it, IsCorrect becomes false, the sub-district
                    // and zip are left unchanged, and the alert shows.
                    if (!ExtentionStaticClass.IsNullOrWhiteSpace(TxtAddressInIDcardNo))
                    {
                        IsCorrect = true;
                    }
                    else
                    {
                        IsCorrect = false;
                    }

                    // All four lookups run even after a failure. Each one takes the previous
                    // result, possibly null, as its parent: province, then district within that
                    // province, then sub-district within that district, then zip within that
                    // sub-district.
                    SelectObjProvince = Helper.GetProvince(
                                RegisterDetailModel.Current.ResponseDataAddressList.Provinces,
                                TxtAddressInIDcardProvince, false);

                    if (IsCorrect == true)
                    {
                        if (SelectObjProvince != null)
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
                    }

                    // The district is matched by name within SelectObjProvince. The lookup runs
                    // regardless, but its result is used only while IsCorrect is still true.
                    SelectObjAmphur = Helper.GetDistrict(
                                SelectObjProvince, TxtAddressInIDcardAmphur, false);

                    if (IsCorrect == true)
                    {
                        if (SelectObjAmphur != null)
                        {
                            // On a match, the card district and sub-district names are replaced by
                            // the list's NameTh and the zip by the list's Zipcode. The stored
                            // values then match the lookup data rather than the text taken from
                            // the card.
                            TxtAddressInIDcardAmphur = SelectObjAmphur.NameTh;
                            IsCorrect = true;
                        }
                        else
                        {
                            IsCorrect = false;
                        }
                    }

                    SelectObjDistrict = Helper.GetSubDistrict(
                                SelectObjAmphur, TxtAddressInIDcardDistrict, false);

                    if (IsCorrect == true)
                    {
                        if (SelectObjDistrict != null)
                        {
                            TxtAddressInIDcardDistrict = SelectObjDistrict.NameTh;
                            IsCorrect = true;
                        }
                        else
                        {
                            IsCorrect = false;
                        }
                    }

                    SelectObjZipCode = Helper.GetZipCode(
                                SelectObjDistrict, TxtAddressInIDcardZipCode, false);

                    if (IsCorrect == true)
                    {
                        if (SelectObjZipCode != null)
                        {
                            TxtAddressInIDcardZipCode = SelectObjZipCode.Zipcode;
                            IsCorrect = true;
                        }
                        else
                        {
                            IsCorrect = false;
                        }
                    }

                    // Any failure in the chain ends in one incomplete-address alert. The card
                    // address stays selected, and Next will block it again through IsCorrect.
                    if (IsCorrect == false)
                    {
                        DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage,
                                BrasaRex.Resources.MFAOResources.Error_AddressIncomplete,
                                BrasaRex.Resources.RegisterResources.OK);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
