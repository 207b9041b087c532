/*
 * Handlers for the benefit section of this page that turn picker and check-box choices into stored
 * values. The picker handlers take the chosen index, look up the item's display text in an option
 * list, find the matching entry in a master-data group of LOVData, and write its ID or name to a
 * page field or to static MFAOInfo properties. The two check-box handlers switch between two ways
 * of giving the citizen expiry date and record the mode in MFAOInfo.isBnfCheckCID.
 * CheckExpiredDate then checks that date and marks whichever expiry control is in use.
 */
using Plugin.Permissions;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Newtonsoft.Json;
using BrasaRex.API;
using BrasaRex.Resources;
using BrasaRex.DTO;
using BrasaRex.Functions;
using BrasaRex.Interface;
using BrasaRex.Service;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.OvenHuitMFAO;
using ModernHttpClient;
using System;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Xml.Serialization;
using System.Xml.Schema;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Xamarin.Essentials;
using Xamarin.Forms.Maps;
using System.Runtime.CompilerServices;


namespace BrasaRex.Views.MFAO
{
    public partial class MFAOInfo6Benefit : ContentPage
    {
        /// <summary>
        /// Index 0 and -1 both clear the value, because the test needs an index above 0. For index
        /// 2, the text at RelationOptionList[2] is looked up by ValueName in master-data group
        /// "10", and that entry's ListOfValueID is stored. If the group or the name is not found,
        /// the dereference throws, and the empty catch leaves TxtBenefitRelation as it was.
        /// </summary>
        private void BenefitRelation_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                if (e.SelectedIndex > 0 & LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0 )
                {
                    MFAOMasterDataValueEntity RelationValueSelected = LOVData.MasterData.Find((x) => x.MasterDataID == "10");
                    var RelationSelected = RelationOptionList[e.SelectedIndex];
                    ListOfValueEntity RelationID = RelationValueSelected.MasterDataValue.ListOfValues.Find((x) => x.ValueName == RelationSelected);
                    TxtBenefitRelation = RelationID.ListOfValueID;
                }
                else
                {
                    TxtBenefitRelation = null;
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// The date is valid only if it falls between today and ten years from today, both ends
        /// included. A date eleven years ahead is flagged, and so is yesterday. A null date fails
        /// both comparisons and so counts as expired.
        /// </summary>
        void CheckExpiredDate()
        {
            try
            {
                isExpiredDate = true;
                if (TxtPersonalCitizenExpiredDate >= DateTime.Today.Date && TxtPersonalCitizenExpiredDate <= DateTime.Today.Date.AddYears(10))
                {
                    isExpiredDate = false;
                }

                // choosenocid's visibility picks which of the two date pickers gets the red or
                // gray line. linecid is colored the same way in both branches.
                if (!choosenocid.IsVisible)
                {
                    if (isExpiredDate)
                    {
                        DatePickerCitizenExpired.ModeLineColor = ColorLineEntry.Red;
                        linecid.Color = Color.Red;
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
                    if (isExpiredDate)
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
            catch(Exception ex)
            {

            }
        }
        /// <summary>
        /// The reset runs only when the mode actually changes, so picking the same box again keeps
        /// the entered date. Switching modes clears the date and swaps which expiry control is
        /// shown.
        /// </summary>
        private void ChooseDate1_CheckChanged(object sender, EventArgs e)
        {
            if (MFAOInfo.isBnfCheckCID != 1)
            {
                DatePickerCitizenExpired.ModeLineColor = ColorLineEntry.Gray;
                linecid.Color = Color.LightGray;
                DatePickerCitizenExpired.IsVisible = true;
                linecid.IsVisible = false;
                MFAOInfo.isBnfCheckCID = 1;
                TxtPersonalCitizenExpiredDate = null;
            }
            // Both boxes are set on every call, so exactly one stays checked, as with a radio
            // pair.
            ChooseDate1.Checked = true;
            ChooseDate2.Checked = false;
            linecid.Color = Color.LightGray;
        }

        private void ChooseDate2_CheckChanged(object sender, EventArgs e)
        {
            if (MFAOInfo.isBnfCheckCID != 2)
            {
                DatePickerCitizenExpired.ModeLineColor = ColorLineEntry.Gray;
                linecid.Color = Color.LightGray;
                DatePickerCitizenExpired.IsVisible = false;
                linecid.IsVisible = true;
                MFAOInfo.isBnfCheckCID = 2;
                TxtPersonalCitizenExpiredDate = null;
            }
            ChooseDate1.Checked = false;
            ChooseDate2.Checked = true;
            linecid.Color = Color.LightGray;
        }

        /// <summary>
        /// Unlike BenefitRelation_OnSelectedIndexChanged, this handler stores the entry's ValueName
        /// in TxtBenefitRelation, and it uses master-data group "17".
        /// </summary>
        private void PickerBenefitRelation_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                if (e.SelectedIndex > 0 & LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0)
                {
                    MFAOMasterDataValueEntity BenefitRelationValueSelected = LOVData.MasterData.Find((x) => x.MasterDataID == "17");
                    var BenefitRelationSelected = BenefitRelationOptionList[e.SelectedIndex];
                    ListOfValueEntity BenefitRelationSelectedID = BenefitRelationValueSelected.MasterDataValue.ListOfValues.Find((x) => x.ValueName == BenefitRelationSelected);
                    TxtBenefitRelation = BenefitRelationSelectedID.ValueName;
                    MFAOInfo.BnfRelationship = BenefitRelationSelectedID.ValueName;
                    MFAOInfo.BnfRelationshipType = BenefitRelationSelectedID.ListOfValueID;
                    // Only relationship type "3" shows EntryBenefitRelation and keeps the picked
                    // name in BnfRelationship. Any other type hides the entry and empties
                    // BnfRelationship, leaving only BnfRelationshipType set.
                    if (MFAOInfo.BnfRelationshipType == "3")
                    {
                        EntryBenefitRelation.IsVisible = true;
                    }
                    else
                    {
                        EntryBenefitRelation.IsVisible = false;
                        MFAOInfo.BnfRelationship = "";
                    }
                }
                else
                {
                    TxtBenefitRelation = null;
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void DatePickerCountryExpired_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                // This post runs before the index check, so it happens on every change, including
                // a change back to index 0.
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfCountry", "Y");
                if (e.SelectedIndex > 0 & LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0)
                {
                    // The selected text comes from TxtPersonalCountryExpired and is matched in
                    // group "15". Its ID goes to MFAOInfo.BnfCountry, while no selection stores an
                    // empty string rather than null.
                    MFAOMasterDataValueEntity CountryValueSelected = LOVData.MasterData.Find((x) => x.MasterDataID == "15");
                    var CountrySelected = TxtPersonalCountryExpired[e.SelectedIndex];
                    ListOfValueEntity CountryID = CountryValueSelected.MasterDataValue.ListOfValues.Find((x) => x.ValueName == CountrySelected);
                    MFAOInfo.BnfCountry = CountryID.ListOfValueID;
                }
                else
                {
                    MFAOInfo.BnfCountry = "";
                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}
