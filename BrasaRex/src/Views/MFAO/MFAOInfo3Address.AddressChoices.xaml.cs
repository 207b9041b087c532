/*
 * Handles the address-choice selectors on the MFAO address page, where the current, workplace and
 * other address options behave as a mutually exclusive group. Each handler posts a tracking
 * element, clears the other selectors, and sets the four Address*Flag fields so that the chosen
 * option holds 1 and the rest hold 0. Choosing the current address also checks the current-address
 * province, amphur, district and zip code against the loaded address list, rewriting each field to
 * the list's own value and alerting when any part is not found.
 * ReCheckRSAddressCurrentAddress_SelectChanged runs that same check on demand, without the
 * CustInfo match that gates it in the event handler.
 */
using System;
using BrasaRex.Resources;
using BrasaRex.DTO;
using BrasaRex.SAL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Plugin.Connectivity;
using BrasaRex.Views.Custom;
using BrasaRex.Static;
using BrasaRex.Views.DigitalLending;
using BrasaRex.DTO.DigitalLending;
using System.Globalization;using System.Threading;
using SkiaSharp;
using SkiaSharp.Views.Forms;


namespace BrasaRex.Views.MFAO
{
    public partial class MFAOInfo3Address : ContentPage
    {
        /// <summary>
        /// Runs when the current-address selector changes, and does work only when it has become
        /// selected.
        /// </summary>
        private void RSAddressCurrentAddress_SelectChanged(object sender, EventArgs e)
        {
            try
            {
                // The element is posted before the Selected check, so it is sent on both selecting
                // and deselecting.
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfAddressAsCurrent", "Y");

                // Deselecting leaves the flags untouched, so AddressCurrentFlag can remain 1 until
                // another option is chosen.
                if (RSAddressCurrentAddress.Selected)
                {
                    // Clearing the other selectors keeps only one option selected at a time.
                    RSAddressIDcard.Selected = false;
                    RSAddressWorkingAddress.Selected = false;
                    RSAddressOther.Selected = false;

                    STAddressOther.IsVisible = false;
                    this.TxtAddressOther = "";
                    // Exactly one flag is 1 after this block; the same pattern is used for the
                    // workplace and other options.
                    this.AddressInIDcardFlag = 0;
                    this.AddressCurrentFlag = 1;
                    this.AddressWorkingFlag = 0;
                    this.AddressOtherFlag = 0;

                    // Validation runs only when all four current-address fields equal the customer
                    // info values; if any differs, selection succeeds with no check and no alert.
                    if (this.TxtAddressCurrentProvince == this.CustInfo.ProvinceName && this.TxtAddressCurrentAmphur == this.CustInfo.Amphur && this.TxtAddressCurrentDistrict == this.CustInfo.District && this.TxtAddressCurrentZipCode == this.CustInfo.ZipCode)
                    {
                        // IsCorrect starts from whether an ID card number is present; each later
                        // step keeps it true only if it was already true and its lookup returned a
                        // value.
                        if (!this.TxtAddressInIDcardNo.IsNullOrWhiteSpace())
                        {
                            this.IsCorrect = true;
                        }
                        else
                        {
                            this.IsCorrect = false;
                        }

                        // Every lookup still runs after an earlier failure, so a null province is
                        // passed on to the amphur lookup, a null amphur to the district lookup,
                        // and so on.
                        this.SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, this.TxtAddressCurrentProvince);
                        if (this.IsCorrect && this.SelectObjProvince != null)
                        {
                            this.TxtAddressCurrentProvinceID = this.SelectObjProvince.ProvinceId;
                            this.IsCorrect = true;
                        }
                        else
                        {
                            this.IsCorrect = false;
                        }

                        // On success the typed name is replaced by the list's NameTh, so later
                        // code sees the list spelling rather than the user's text.
                        this.SelectObjAmphur = Helper.GetDistrict(this.SelectObjProvince, this.TxtAddressCurrentAmphur);
                        if (this.IsCorrect && this.SelectObjAmphur != null)
                        {
                            this.TxtAddressCurrentAmphur = this.SelectObjAmphur.NameTh;
                            this.IsCorrect = true;
                        }
                        else
                        {
                            this.IsCorrect = false;
                        }

                        this.SelectObjDistrict = Helper.GetSubDistrict(this.SelectObjAmphur, this.TxtAddressCurrentDistrict);
                        if (this.IsCorrect && this.SelectObjDistrict != null)
                        {
                            this.TxtAddressCurrentDistrict = this.SelectObjDistrict.NameTh;
                            this.IsCorrect = true;
                        }
                        else
                        {
                            this.IsCorrect = false;
                        }

                        // For example, with an ID number present and province and amphur found but
                        // the district missing, IsCorrect becomes false at the district step, the
                        // zip lookup gets a null district, and the alert is shown.
                        this.SelectObjZipCode = Helper.GetZipCode(this.SelectObjDistrict, this.TxtAddressCurrentZipCode);
                        if (this.IsCorrect && this.SelectObjZipCode != null)
                        {
                            this.TxtAddressCurrentZipCode = this.SelectObjZipCode.Zipcode;
                            this.IsCorrect = true;
                        }
                        else
                        {
                            this.IsCorrect = false;

                        }

                        // One alert covers every failure reason, whether a missing ID number or
                        // any lookup that returned nothing.
                        if (!this.IsCorrect)
                        {
                            // The returned task is not awaited, so the handler finishes while the
                            // alert is still open.
                            DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_AddressIncomplete, RegisterResources.OK);
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Selecting the workplace option sets its flag; the province lookup below runs whether the
        /// selector was selected or deselected.
        /// </summary>
        private void RSAddressWorkingAddress_SelectChanged(object sender, EventArgs e)
        {
            try
            {
                // As with the current option, this element is posted on every change, including
                // deselection.
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfAddressAsWorkplace", "Y");

                if (RSAddressWorkingAddress.Selected)
                {
                    RSAddressIDcard.Selected = false;
                    RSAddressCurrentAddress.Selected = false;
                    RSAddressOther.Selected = false;

                    STAddressOther.IsVisible = false;
                    this.TxtAddressOther = "";
                    this.AddressInIDcardFlag = 0;
                    this.AddressCurrentFlag = 0;
                    this.AddressWorkingFlag = 1;
                    this.AddressOtherFlag = 0;

                }
                // The lookup uses the current-address province name, and fills the province ID
                // only when it is empty, so an ID already set is never overwritten here.
                this.SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, this.TxtAddressCurrentProvince);
                if (this.TxtAddressCurrentProvinceID.IsNullOrEmpty() && this.SelectObjProvince != null)
                {
                    this.TxtAddressCurrentProvinceID = this.SelectObjProvince.ProvinceId;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Selecting Other shows the free-text field; deselecting hides it and discards whatever
        /// was typed.
        /// </summary>
        private void RSAddressOther_SelectChanged(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfAddressOther", "Y");


                // Only this option has a deselect branch that resets its own flag; the other
                // handlers leave their flags as they were on deselection.
                if (RSAddressOther.Selected)
                {
                    RSAddressIDcard.Selected = false;
                    RSAddressWorkingAddress.Selected = false;
                    RSAddressCurrentAddress.Selected = false;

                    // The text is not cleared on selection, so text typed before the last deselect
                    // is already gone, and text typed since is kept.
                    STAddressOther.IsVisible = true;
                    this.AddressInIDcardFlag = 0;
                    this.AddressCurrentFlag = 0;
                    this.AddressWorkingFlag = 0;
                    this.AddressOtherFlag = 1;

                }
                else if (!RSAddressOther.Selected)
                {
                    // Hiding and clearing together ensure a hidden field never carries a stale
                    // value.
                    STAddressOther.IsVisible = false;
                    this.TxtAddressOther = "";
                    this.AddressOtherFlag = 0;
                }


                // Same province-ID backfill as the workplace handler, run after either branch.
                this.SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, this.TxtAddressCurrentProvince);
                if (this.TxtAddressCurrentProvinceID.IsNullOrEmpty() && this.SelectObjProvince != null)
                {
                    this.TxtAddressCurrentProvinceID = this.SelectObjProvince.ProvinceId;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Repeats the current-address handler's selection and validation without event arguments
        /// and without the CustInfo equality gate, so the lookups and possible alert run whenever
        /// the current option is selected.
        /// </summary>
        private void ReCheckRSAddressCurrentAddress_SelectChanged()
        {
            try
            {
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfAddressAsCurrent", "Y");

                if (RSAddressCurrentAddress.Selected)
                {
                    RSAddressIDcard.Selected = false;
                    RSAddressWorkingAddress.Selected = false;
                    RSAddressOther.Selected = false;

                    STAddressOther.IsVisible = false;
                    this.TxtAddressOther = "";
                    this.AddressInIDcardFlag = 0;
                    this.AddressCurrentFlag = 1;
                    this.AddressWorkingFlag = 0;
                    this.AddressOtherFlag = 0;

                    // From here on the chain matches the event handler: an ID-number check, then
                    // province, amphur, district and zip lookups, each one needing all earlier
                    // steps to have passed.
                    if (!this.TxtAddressInIDcardNo.IsNullOrWhiteSpace())
                    {
                        this.IsCorrect = true;
                    }
                    else
                    {
                        this.IsCorrect = false;
                    }

                    this.SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, this.TxtAddressCurrentProvince);
                    if (this.IsCorrect && this.SelectObjProvince != null)
                    {
                        this.TxtAddressCurrentProvinceID = this.SelectObjProvince.ProvinceId;
                        this.IsCorrect = true;
                    }
                    else
                    {
                        this.IsCorrect = false;
                    }

                    this.SelectObjAmphur = Helper.GetDistrict(this.SelectObjProvince, this.TxtAddressCurrentAmphur);
                    if (this.IsCorrect && this.SelectObjAmphur != null)
                    {
                        this.TxtAddressCurrentAmphur = this.SelectObjAmphur.NameTh;
                        this.IsCorrect = true;
                    }
                    else
                    {
                        this.IsCorrect = false;
                    }

                    this.SelectObjDistrict = Helper.GetSubDistrict(this.SelectObjAmphur, this.TxtAddressCurrentDistrict);
                    if (this.IsCorrect && this.SelectObjDistrict != null)
                    {
                        this.TxtAddressCurrentDistrict = this.SelectObjDistrict.NameTh;
                        this.IsCorrect = true;
                    }
                    else
                    {
                        this.IsCorrect = false;
                    }

                    this.SelectObjZipCode = Helper.GetZipCode(this.SelectObjDistrict, this.TxtAddressCurrentZipCode);
                    if (this.IsCorrect && this.SelectObjZipCode != null)
                    {
                        this.TxtAddressCurrentZipCode = this.SelectObjZipCode.Zipcode;
                        this.IsCorrect = true;
                    }
                    else
                    {
                        this.IsCorrect = false;

                    }

                    // Any exception thrown before this point is swallowed by the catch below,
                    // leaving flags and fields as far as they had been updated.
                    if (!this.IsCorrect)
                    {
                        DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_AddressIncomplete, RegisterResources.OK);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}
