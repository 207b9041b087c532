/*
 * Keeps four address selectors (ID card, current, working, other) mutually exclusive and mirrors
 * the choice in four integer flags, where exactly one flag is 1 after a selection. Each handler
 * first reports the event through PrinoMex.Current.PostElement, then clears the other selectors
 * and shows or hides the other-address panel. Choosing the current address also checks the typed
 * province, amphur, district and zip code against
 * RegisterDetailModel.Current.ResponseDataAddressList. That check records its outcome in IsCorrect
 * and shows an alert on failure. All handlers share the page's Txt*, SelectObj* and flag fields,
 * and each catches and discards any exception, so assignments made before the failure stay in
 * place.
 */
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.DigitalLending.Object;
using BrasaRex.Models;
using BrasaRex.Models.Address;
using BrasaRex.Resources;
using BrasaRex.Resources.NonLocalizedResources;
using BrasaRex.Service;
using BrasaRex.SAL;
using BrasaRex.ViewModels.DigitalLending;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using BrasaRex.DTO;

namespace BrasaRex.Views.MFAO.MFFlip
{
    public partial class FlipRegisterPage5Address : ContentPage
    {
        /// <summary>
        /// Runs on every change of the current-address selector, including deselection.
        /// </summary>
        private void RSAddressCurrentAddress_SelectChanged(object sender, EventArgs e)
        {
            try
            {
                // The event is posted before the Selected check, so it is also sent when the
                // selector is turned off.
                BrasaRex.SAL.PrinoMex.Current.PostElement("UpgradeMf", "UpgradeMfAddressAsCurrent", "Y");
                if (RSAddressCurrentAddress.Selected)
                {
                    RSAddressIDcard.Selected = false;
                    RSAddressWorkingAddress.Selected = false;
                    RSAddressOther.Selected = false;
                    STAddressOther.IsVisible = false;
                    // The other-address text is cleared along with hiding its panel, so a stale
                    // value is not kept while another choice is active.
                    TxtAddressOther = "";
                    AddressInIDcardFlag = 0;
                    AddressCurrentFlag = 1;
                    AddressWorkingFlag = 0;
                    AddressOtherFlag = 0;
                    // Validation runs only when all four current-address fields equal the CustInfo
                    // values. If any field differs, the flags are set but IsCorrect is left
                    // unchanged.
                    if (TxtAddressCurrentProvince == CustInfo.ProvinceName && TxtAddressCurrentAmphur == CustInfo.Amphur
                    && TxtAddressCurrentDistrict == CustInfo.District && TxtAddressCurrentZipCode == CustInfo.ZipCode)
                    {
                        // The chain starts as true only when an ID card number is present. A blank
                        // number makes the whole check fail even if every lookup below succeeds.
                        if (!TxtAddressInIDcardNo.IsNullOrWhiteSpace())
                        {
                            IsCorrect = true;
                        }
                        else
                        {
                            IsCorrect = false;
                        }
                        // Each lookup narrows the previous result: the province selects amphurs,
                        // the amphur selects districts, and the district selects zip codes. The
                        // false argument is passed unchanged to every lookup.
                        SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, TxtAddressCurrentProvince, false);
                        // Once IsCorrect is false it stays false through the remaining steps. For
                        // example, a found province but an unmatched amphur gives false at the
                        // amphur step, and the district and zip steps cannot restore it.
                        if (IsCorrect && SelectObjProvince != null) {TxtAddressCurrentProvinceID = SelectObjProvince.ProvinceId; IsCorrect = true;} else {IsCorrect = false;}
                        SelectObjAmphur = Helper.GetDistrict(SelectObjProvince, TxtAddressCurrentAmphur, false);
                        // On a match, the typed text is replaced with the lookup's NameTh value,
                        // so later code sees the list's spelling.
                        if (IsCorrect && SelectObjAmphur != null) {TxtAddressCurrentAmphur = SelectObjAmphur.NameTh; IsCorrect = true;} else {IsCorrect = false;}
                        SelectObjDistrict = Helper.GetSubDistrict(SelectObjAmphur, TxtAddressCurrentDistrict, false);
                        if (IsCorrect && SelectObjDistrict != null) {TxtAddressCurrentDistrict = SelectObjDistrict.NameTh; IsCorrect = true;} else {IsCorrect = false;}
                        SelectObjZipCode = Helper.GetZipCode(SelectObjDistrict, TxtAddressCurrentZipCode, false);
                        if (IsCorrect && SelectObjZipCode != null) {TxtAddressCurrentZipCode = SelectObjZipCode.Zipcode; IsCorrect = true;} else {IsCorrect = false;}
                        // A single alert covers every failure cause, whether the ID number is
                        // missing or any of the four levels did not match.
                        if (!IsCorrect)
                        {
                            DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_AddressIncomplete, RegisterResources.OK);
                        }
                    }
                }
            }
            catch (Exception E) { }
        }
        /// <summary>
        /// Unlike the current-address handler, this one does not validate the amphur, district or
        /// zip code, and it does not change IsCorrect.
        /// </summary>
        private void RSAddressWorkingAddress_SelectChanged(object sender, EventArgs e)
        {
            try
            {
                BrasaRex.SAL.PrinoMex.Current.PostElement("UpgradeMf", "UpgradeMfAddressAsWorkplace", "Y");
                if (RSAddressWorkingAddress.Selected)
                {
                    RSAddressIDcard.Selected = false;
                    RSAddressCurrentAddress.Selected = false;
                    RSAddressOther.Selected = false;
                    STAddressOther.IsVisible = false;
                    TxtAddressOther = "";
                    AddressInIDcardFlag = 0;
                    AddressCurrentFlag = 0;
                    AddressWorkingFlag = 1;
                    AddressOtherFlag = 0;
                }
                // This lookup runs whether the selector was turned on or off.
                SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, TxtAddressCurrentProvince, false);
                // An existing province ID is never overwritten; it is only filled in when empty
                // and the province name matches an entry.
                if (TxtAddressCurrentProvinceID.IsNullOrEmpty() && SelectObjProvince != null)
                {
                    TxtAddressCurrentProvinceID = SelectObjProvince.ProvinceId;
                }
            }
            catch (Exception E) { }
        }
        /// <summary>
        /// This is the only handler that makes the other-address panel visible.
        /// </summary>
        private void RSAddressOther_SelectChanged(object sender, EventArgs e)
        {
            try
            {
                BrasaRex.SAL.PrinoMex.Current.PostElement("UpgradeMf", "UpgradeMfAddressOther", "Y");
                if (RSAddressOther.Selected)
                {
                    RSAddressIDcard.Selected = false;
                    RSAddressWorkingAddress.Selected = false;
                    RSAddressCurrentAddress.Selected = false;
                    STAddressOther.IsVisible = true;
                    AddressInIDcardFlag = 0;
                    AddressCurrentFlag = 0;
                    AddressWorkingFlag = 0;
                    AddressOtherFlag = 1;
                }
                else if (!RSAddressOther.Selected)
                {
                    STAddressOther.IsVisible = false;
                    TxtAddressOther = "";
                    AddressOtherFlag = 0;
                }
                // This step matches the working handler: the province ID is filled in only when it
                // is empty.
                SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, TxtAddressCurrentProvince, false);
                if (TxtAddressCurrentProvinceID.IsNullOrEmpty() && SelectObjProvince != null)
                {
                    TxtAddressCurrentProvinceID = SelectObjProvince.ProvinceId;
                }
            }
            catch (Exception E) { }
        }
        /// <summary>
        /// Takes no event arguments, so it can be called directly to re-run the current-address
        /// selection logic.
        /// </summary>
        private void ReCheckRSAddressCurrentAddress_SelectChanged()
        {
            try
            {
                BrasaRex.SAL.PrinoMex.Current.PostElement("UpgradeMf", "UpgradeMfAddressAsCurrent", "Y");
                // Does nothing beyond posting the event unless the current-address selector is
                // already selected.
                if (RSAddressCurrentAddress.Selected)
                {
                    RSAddressIDcard.Selected = false;
                    RSAddressWorkingAddress.Selected = false;
                    RSAddressOther.Selected = false;
                    STAddressOther.IsVisible = false;
                    TxtAddressOther = "";
                    AddressInIDcardFlag = 0;
                    AddressCurrentFlag = 1;
                    AddressWorkingFlag = 0;
                    AddressOtherFlag = 0;
                    // Unlike the event handler, there is no CustInfo equality guard here. The full
                    // province-to-zip check always runs whenever the selector is on.
                    if (!TxtAddressInIDcardNo.IsNullOrWhiteSpace())
                    {
                        IsCorrect = true;
                    }
                    else
                    {
                        IsCorrect = false;
                    }
                    SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, TxtAddressCurrentProvince, false);
                    if (IsCorrect && SelectObjProvince != null) { TxtAddressCurrentProvinceID = SelectObjProvince.ProvinceId; IsCorrect = true; } else { IsCorrect = false; }
                    SelectObjAmphur = Helper.GetDistrict(SelectObjProvince, TxtAddressCurrentAmphur, false);
                    if (IsCorrect && SelectObjAmphur != null) { TxtAddressCurrentAmphur = SelectObjAmphur.NameTh; IsCorrect = true; } else { IsCorrect = false; }
                    SelectObjDistrict = Helper.GetSubDistrict(SelectObjAmphur, TxtAddressCurrentDistrict, false);
                    if (IsCorrect && SelectObjDistrict != null) { TxtAddressCurrentDistrict = SelectObjDistrict.NameTh; IsCorrect = true; } else { IsCorrect = false; }
                    SelectObjZipCode = Helper.GetZipCode(SelectObjDistrict, TxtAddressCurrentZipCode, false);
                    if (IsCorrect && SelectObjZipCode != null) { TxtAddressCurrentZipCode = SelectObjZipCode.Zipcode; IsCorrect = true; } else { IsCorrect = false; }
                    if (!IsCorrect)
                    {
                        DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_AddressIncomplete, RegisterResources.OK);
                    }
                }
            }
            catch (Exception E) { }
        }
    }
}
