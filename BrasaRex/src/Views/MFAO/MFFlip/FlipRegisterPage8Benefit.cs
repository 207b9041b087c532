/*
 * Handles the benefit section of a registration page: each picker handler turns the chosen display
 * name into a code by finding it in the master-data list of values under a fixed MasterDataID. The
 * codes go into page properties or straight onto MFAOInfo.MFAODetail. The card-type choice decides
 * which of three input groups (choosecid, choosepassport, choosenocid) is visible and whether the
 * typed ID number and country survive. Two check boxes switch the expiry mode, and
 * CheckExpiredDate validates the date against the visible group. Every handler except the
 * check-box ones swallows all exceptions, so a failed lookup leaves whatever was assigned before
 * the throw.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using BrasaRex.Resources;
using BrasaRex.SAL;
using Xamarin.Essentials;

namespace BrasaRex.Views.MFAO.MFFlip
{
    public partial class FlipRegisterPage8Benefit : ContentPage
    {
        /// <summary>
        /// Index 0 counts as no choice; that case, or absent master data, falls to the restore
        /// branch instead of a lookup.
        /// </summary>
        private void BenefitTypeCard_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                if (e.SelectedIndex > 0 & LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0)
                {
                    // Card types live under MasterDataID "12"; if it or the name is not found,
                    // Find returns null and the next property access throws into the empty catch,
                    // leaving TxtBenefitTypeCard unchanged.
                    var Result = LOVData.MasterData.Find(x => x.MasterDataID == "12");
                    // The option list is read by picker position, so its order must match the
                    // picker items one for one.
                    var typeCardSelected = TypeCardOptionList[e.SelectedIndex];
                    var PersonalTypeCardIDValueFind = Result.MasterDataValue.ListOfValues.Find(x => x.ValueName == typeCardSelected);
                    TxtBenefitTypeCard = PersonalTypeCardIDValueFind.ListOfValueID;

                    if (TxtBenefitTypeCard == "01")
                    {
                        choosecid.IsVisible = true;
                        choosenocid.IsVisible = false;
                        choosepassport.IsVisible = false;
                        EntryBenefitCitizenId.EntryKeyborad = Keyboard.Numeric;
                        // The self-assignment keeps the typed number only when the saved type was
                        // already "01"; switching from a saved "06" to "01" clears it.
                        if (MFAOInfo.MFAODetail.BnfTypeCard == "01")
                        {
                            TxtBenefitCitizenId = TxtBenefitCitizenId;
                        }
                        else
                        {
                            TxtBenefitCitizenId = "";
                        }
                    }
                    else if (TxtBenefitTypeCard == "06")
                    {
                        choosecid.IsVisible = false;
                        choosenocid.IsVisible = false;
                        choosepassport.IsVisible = true;
                        EntryBenefitCitizenId.EntryKeyborad = Keyboard.Default;
                        if (MFAOInfo.MFAODetail.BnfTypeCard == "06")
                        {
                            TxtBenefitCitizenId = TxtBenefitCitizenId;
                        }
                        else
                        {
                            TxtBenefitCitizenId = "";
                            MFAOInfo.MFAODetail.BnfCountry = "";

                        }
                    }
                    else
                    {
                        choosecid.IsVisible = false;
                        choosepassport.IsVisible = false;
                        choosenocid.IsVisible = true;
                        EntryBenefitCitizenId.EntryKeyborad = Keyboard.Default;
                        MFAOInfo.MFAODetail.BnfCountry = "";
                        // Here the number is kept unless the saved type was "01", e.g. saved "01"
                        // then choosing another type empties the field.
                        if (MFAOInfo.MFAODetail.BnfTypeCard != "01")
                        {
                            TxtBenefitCitizenId = TxtBenefitCitizenId;
                        }
                        else
                        {
                            TxtBenefitCitizenId = "";
                        }

                    }
                }
                else
                {
                    // Restores the groups from the saved type when the picker is at index 0 or
                    // master data is missing.
                    if (MFAOInfo.MFAODetail.BnfTypeCard != null)
                    {
                        if (MFAOInfo.MFAODetail.BnfTypeCard == "01")
                        {
                            choosecid.IsVisible = true;
                            choosenocid.IsVisible = false;
                            choosepassport.IsVisible = false;
                        }
                        else
                        {
                            choosecid.IsVisible = false;
                            choosenocid.IsVisible = true;
                            choosepassport.IsVisible = false;
                        }
                        // The code's numeric value is used as the picker index, e.g. "06" selects
                        // index 6; a null code converts to 0 and a non-numeric one throws into the
                        // catch.
                        PickerTypeCard.SelectedIndex = Convert.ToInt32(TxtBenefitTypeCard);
                    }
                    else
                    {
                        // With no saved type, every group is hidden and the code and country are
                        // cleared.
                        choosecid.IsVisible = false;
                        choosenocid.IsVisible = false;
                        choosepassport.IsVisible = false;
                        TxtBenefitTypeCard = null;
                        MFAOInfo.MFAODetail.BnfCountry = "";
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Relations come from MasterDataID "10" and store the list code; picking index 0 clears it
        /// to null.
        /// </summary>
        private void BenefitRelation_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                if (e.SelectedIndex > 0 & LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0)
                {
                    var Result = LOVData.MasterData.Find(x => x.MasterDataID == "10");
                    var relationSelected = RelationOptionList[e.SelectedIndex];
                    var PersonalRelationValueFind = Result.MasterDataValue.ListOfValues.Find(x => x.ValueName == relationSelected);
                    TxtBenefitRelation = PersonalRelationValueFind.ListOfValueID;
                }
                else
                {
                    TxtBenefitRelation = null;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A valid date runs from today through exactly ten years ahead, both ends included: today
        /// plus 10 years passes, one day later fails; a null date fails both lifted comparisons and
        /// counts as expired.
        /// </summary>
        private void CheckExpiredDate()
        {
            try
            {
                isExpiredDate = true;
                if (TxtPersonalCitizenExpiredDate >= DateTime.Today.Date && TxtPersonalCitizenExpiredDate <= DateTime.Today.Date.AddYears(10))
                {
                    isExpiredDate = false;
                }
                // The visible group decides which date picker gets the red or gray line; linecid
                // is recolored in both cases.
                if (!choosenocid.IsVisible)
                {
                    if (isExpiredDate == true) //neu ngay het hang sai
                    {
                        DatePickerCitizenExpired.ModeLineColor = ColorLineEntry.Red;
                        linecid.Color = Color.Red;
                        // DisplayAlert is not awaited, so the method returns while the alert is
                        // still showing.
                        DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_ExpiredDate, RegisterResources.OK);

                    }
                    else
                    {
                        DatePickerCitizenExpired.ModeLineColor = ColorLineEntry.Gray;
                        linecid.Color = Color.LightGray;
                    }
                }
                else
                {
                    if (isExpiredDate == true) //neu ngay het hang sai
                    {
                        DatePickerCitizenExpired2.ModeLineColor = ColorLineEntry.Red;
                        linecid.Color = Color.Red;
                        DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_ExpiredDate, RegisterResources.OK);

                    }
                    else
                    {
                        DatePickerCitizenExpired2.ModeLineColor = ColorLineEntry.Gray;
                        linecid.Color = Color.LightGray;

                    }
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// The guard means reselecting the current mode keeps the entered date; only a real switch
        /// to mode 1 clears it and shows the date picker in place of linecid.
        /// </summary>
        private void ChooseDate1_CheckChanged(object sender, EventArgs e)
        {
            if (MFAOInfo.MFAODetail.isBnfCheckCID != 1)
            {
                DatePickerCitizenExpired.ModeLineColor = ColorLineEntry.Gray;
                linecid.Color = Color.LightGray;
                DatePickerCitizenExpired.IsVisible = true;
                linecid.IsVisible = false;
                MFAOInfo.MFAODetail.isBnfCheckCID = 1;
                TxtPersonalCitizenExpiredDate = null;

            }
            // Both boxes are forced so exactly one is checked, whatever state raised the event.
            ChooseDate1.Checked = true;
            ChooseDate2.Checked = false;
            linecid.Color = Color.LightGray;
        }

        /// <summary>
        /// Mode 2 mirrors mode 1: the date picker is hidden, linecid shown, and the date cleared on
        /// a real switch.
        /// </summary>
        private void ChooseDate2_CheckChanged(object sender, EventArgs e)
        {
            if (MFAOInfo.MFAODetail.isBnfCheckCID != 2)
            {
                DatePickerCitizenExpired.ModeLineColor = ColorLineEntry.Gray;
                linecid.Color = Color.LightGray;
                DatePickerCitizenExpired.IsVisible = false;
                linecid.IsVisible = true;
                MFAOInfo.MFAODetail.isBnfCheckCID = 2;
                TxtPersonalCitizenExpiredDate = null;

            }
            ChooseDate1.Checked = false;
            ChooseDate2.Checked = true;
            linecid.Color = Color.LightGray;
        }

        /// <summary>
        /// This relation list uses MasterDataID "17" and, unlike the other relation handler, writes
        /// the display name into TxtBenefitRelation, so whichever handler ran last decides its
        /// value.
        /// </summary>
        private void PickerBenefitRelation_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                if (e.SelectedIndex > 0 & LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0)
                {
                    var Result = LOVData.MasterData.Find(x => x.MasterDataID == "17");
                    var PositionSelected = BenefitRelationOptionList[e.SelectedIndex];
                    var PositionValueFind = Result.MasterDataValue.ListOfValues.Find(x => x.ValueName == PositionSelected);
                    TxtBenefitRelation = PositionValueFind.ValueName;
                    MFAOInfo.MFAODetail.BnfRelationship = PositionValueFind.ValueName;
                    MFAOInfo.MFAODetail.BnfRelationshipType = PositionValueFind.ListOfValueID;
                    // Only type "3" shows the free-text relation entry; any other type hides it
                    // and empties BnfRelationship, leaving just the code in BnfRelationshipType.
                    if (MFAOInfo.MFAODetail.BnfRelationshipType == "3")
                    {
                        EntryBenefitRelation.IsVisible = true;
                    }
                    else
                    {
                        EntryBenefitRelation.IsVisible = false;
                        MFAOInfo.MFAODetail.BnfRelationship = "";
                    }
                }
                else
                {
                    TxtBenefitRelation = null;
                }
            }
            catch (Exception)
            {
            }
        }

        private void DatePickerCountryExpired_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                // Posted before any check, so it runs on every change, including index 0 and
                // failed lookups.
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfCountry", "Y");
                if (e.SelectedIndex > 0 & LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0)
                {
                    // Countries come from MasterDataID "15"; TxtPersonalCountryExpired is read as
                    // the list of country names by picker position.
                    var Result = LOVData.MasterData.Find(x => x.MasterDataID == "15");
                    var countrySelected = TxtPersonalCountryExpired[e.SelectedIndex];
                    var countryvaluefind = Result.MasterDataValue.ListOfValues.Find(x => x.ValueName == countrySelected);
                    MFAOInfo.MFAODetail.BnfCountry = countryvaluefind.ListOfValueID;
                }
                else
                {
                    // Index 0 or missing master data resets the country to an empty string rather
                    // than null.
                    MFAOInfo.MFAODetail.BnfCountry = "";
                }
            }
            catch (Exception)
            {
            }
        }
    }

}
