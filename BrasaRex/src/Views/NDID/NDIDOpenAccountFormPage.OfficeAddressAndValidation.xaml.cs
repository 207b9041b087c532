/*
 * Handles editing of the office address, back navigation and field validation on the NDID
 * open-account form page. Tapping the office address first reports an element through
 * PrinoMex.Current.PostElement, with names chosen from NDIDAltTrustSource, CurrentFlowName and
 * CurrentFlowNameALTTS. It then either shows an action sheet that copies the ID-card or contact
 * address into the office fields, or pushes NDIDAddressFormPopupPage bound to the same FormData.
 * IsNextPage resets the line colours of the entries and pickers and reports whether every required
 * value is present. The two ValidateNotNull overloads check a single control and colour its line.
 */
using System;
using BrasaRex.DTO.NDID;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Resources;
using BrasaRex.Views.DigitalLending;

namespace BrasaRex.Views.NDID
{
    public partial class NDIDOpenAccountFormPage
    {
        /// <summary>
        /// Tap handler for the office address row. The PostElement calls below run before the try
        /// block, so an exception thrown by them is not caught by its empty catch.
        /// </summary>
        async void OnOfficeEditValue(object sender, EventArgs eventArgs)
        {
            // When NDIDAltTrustSource is false, only ALTTS value 6 gets its own element names. Any
            // other ALTTS value falls to the else pair. CurrentFlowName 1 selects the
            // ApplyNewAccount names and 2 selects the ApplyNewUser names. Any other flow value
            // posts nothing.
            if (!PrinoMex.Current.NDIDAltTrustSource)
            {
                if (PrinoMex.Current.CurrentFlowName == 1)
                {
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
                    {
                        PrinoMex.Current.PostElement("ApplyNewAccountWithExistingNDID",
                                "SelectApplyNewAccountWithExistingNDIDWorkAddress",
                                "Y");
                    }
                    else
                    {
                        PrinoMex.Current.PostElement("ApplyNewAccountWithNdid",
                                "EditApplyNewAccountWithNdidWorkAddress",
                                "Y");
                    }

                }
                else if (PrinoMex.Current.CurrentFlowName == 2)
                {
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
                    {
                        PrinoMex.Current.PostElement("ApplyNewUserWithExistingNDID",
                                "SelectApplyNewUserWithExistingNDIDWorkAddress",
                                "Y");
                    }
                    else
                    {
                        PrinoMex.Current.PostElement("ApplyNewUser", "EditApplyNewUserWorkAddress", "Y");
                    }

                }
            }
            else

            {
                // When NDIDAltTrustSource is true, only ALTTS values 3, 4 and 5 post an element.
                // For example, flow 2 with ALTTS 6 posts nothing here.
                if (PrinoMex.Current.CurrentFlowName == 1)
                {

                    if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
                    {
                        PrinoMex.Current.PostElement("ApplyNewAccountWithIConfirm",
                                            "EditApplyNewAccountWithIConfirmWorkAddress",
                                            "Y");
                    }
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
                    {
                        PrinoMex.Current.PostElement("ApplyNewAccountWith711",
                                     "EditApplyNewAccountWith711WorkAddress",
                                     "Y");
                    }
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
                    {
                        PrinoMex.Current.PostElement("ApplyNewAccountWithExistingDipChip",
                                "EditApplyNewAccountWithExistingDipChipWorkAddress",
                                "Y");
                    }
                }
                else if (PrinoMex.Current.CurrentFlowName == 2)
                {

                    if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
                    {
                        PrinoMex.Current.PostElement("ApplyNewUserWithIConfirm",
                            "EditApplyNewUserWithIConfirmWorkAddress",
                            "Y");
                    }
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
                    {
                        PrinoMex.Current.PostElement("ApplyNewUserWith711",
                        "EditApplyNewUserWith711WorkAddress",
                        "Y");
                    }
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
                    {
                        PrinoMex.Current.PostElement("ApplyNewUserWithExistingDipChip",
                            "EditApplyNewUserWithExistingDipChipWorkAddress",
                            "Y");
                    }
                }
            }

            // Any exception from the action sheet, the address copy or navigation is caught and
            // dropped, so the handler returns quietly.
            try
            {
                // The office address counts as missing unless OfficeLabel shows non-whitespace
                // text. The IsNullOrWhiteSpace test alone decides this, because it also covers
                // null and empty.
                var bNotHaveWorkAddress = true;
                if ((!string.IsNullOrEmpty(OfficeLabel.Text)) && (!string.IsNullOrWhiteSpace(OfficeLabel.Text)))
                    bNotHaveWorkAddress = false;

                // The three-choice sheet appears only when no office address is shown yet. An
                // existing address goes straight to the popup editor in the else branch.
                if (bNotHaveWorkAddress)
                {
                    var title = NDIDResources.reviewopenaccountform_officeaddress;
                    var addressArray = new string[] {
                        NDIDResources.openaccountcusinfopage_action_sheet_1,
                        NDIDResources.openaccountcusinfopage_action_sheet_2,
                        NDIDResources.openaccountcusinfopage_action_sheet_3
                    };

                    // The three checks below compare the returned text with the sheet options.
                    // Choosing Cancel returns the cancel text, which matches none of them, so
                    // nothing changes.
                    var text = await DisplayActionSheet(title, NDIDResources.existingkma_button_cancel, null, addressArray);
                    // The first option copies the ID-card address.
                    if (text.Equals(addressArray[0]))
                    {
                        // The copy happens only when the ID-card address has a full text.
                        // Otherwise the office fields and label stay as they were, but the Next
                        // button is still re-evaluated.
                        if (!string.IsNullOrEmpty(FormData.IDCardAddressFull))
                        {
                            // Sets the page's updateOfficeAddress flag before the office fields
                            // are overwritten.
                            updateOfficeAddress = true;

                            // Each component is copied field by field, along with the full text,
                            // so the office address matches the ID-card address part for part.
                            this.FormData.OfficeAddressAddrNo = this.FormData.IDCardAddressAddrNo;
                            this.FormData.OfficeAddressMoo = this.FormData.IDCardAddressMoo;
                            this.FormData.OfficeAddressBuilding = this.FormData.IDCardAddressBuilding;
                            this.FormData.OfficeAddressSoi = this.FormData.IDCardAddressSoi;
                            this.FormData.OfficeAddressRoad = this.FormData.IDCardAddressRoad;
                            this.FormData.OfficeAddressSubdistrict = this.FormData.IDCardAddressSubdistrict;
                            this.FormData.OfficeAddressDistrict = this.FormData.IDCardAddressDistrict;
                            this.FormData.OfficeAddressProvince = this.FormData.IDCardAddressProvince;
                            this.FormData.OfficeAddressZipCode = this.FormData.IDCardAddressZipCode;
                            this.FormData.OfficeAddressFull = this.FormData.IDCardAddressFull;

                            OfficeLabel.Text = FormData.IDCardAddressFull;
                        }

                        // Called after the copy so the Next button reflects the new office
                        // address. It is also called when nothing was copied.
                        UpdateNextButton();
                    }
                    // The second option copies the contact address, following the same rules as
                    // the ID-card branch above.
                    if (text.Equals(addressArray[1]))
                    {
                        if (!string.IsNullOrEmpty(FormData.ContactAddressFull))
                        {
                            updateOfficeAddress = true;
                            this.FormData.OfficeAddressAddrNo = this.FormData.ContactAddressAddrNo;
                            this.FormData.OfficeAddressMoo = this.FormData.ContactAddressMoo;
                            this.FormData.OfficeAddressBuilding = this.FormData.ContactAddressBuilding;
                            this.FormData.OfficeAddressSoi = this.FormData.ContactAddressSoi;
                            this.FormData.OfficeAddressRoad = this.FormData.ContactAddressRoad;
                            this.FormData.OfficeAddressSubdistrict = this.FormData.ContactAddressSubdistrict;
                            this.FormData.OfficeAddressDistrict = this.FormData.ContactAddressDistrict;
                            this.FormData.OfficeAddressProvince = this.FormData.ContactAddressProvince;
                            this.FormData.OfficeAddressZipCode = this.FormData.ContactAddressZipCode;
                            this.FormData.OfficeAddressFull = this.FormData.ContactAddressFull;

                            OfficeLabel.Text = FormData.ContactAddressFull;
                        }

                        UpdateNextButton();
                    }
                    // The third option opens the manual address form. It gets Type 2 and the live
                    // FormData object, so values entered there are written into this page's form
                    // data.
                    if (text.Equals(addressArray[2]))
                    {
                        var _next = new NDIDAddressFormPopupPage
                        {
                            TitleName = OfficeAddressHeaderLabel.Text,
                            Type = 2,
                            AddressInfo = FormData
                        };

                        await Navigation.PushAsync(_next);
                    }
                }
                else
                {
                    // Editing an address that already exists always opens the same popup with the
                    // same arguments, with no action sheet.
                    var _next = new NDIDAddressFormPopupPage
                    {
                        TitleName = OfficeAddressHeaderLabel.Text,
                        Type = 2,
                        AddressInfo = FormData
                    };
                    await Navigation.PushAsync(_next);
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Passes this page, a new NDIDStatusPage and 0 to
        /// NavigationUtils.PushAndRemoveNavigationStack.
        /// </summary>
        async void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDStatusPage(), 0);
        }

        /// <summary>
        /// Returns whether the form may advance. Every control's line is first reset to gray, so
        /// red marks left by an earlier check do not persist.
        /// </summary>
        bool IsNextPage()
        {
            this.FirstNameEntry.ModeLineColor = ColorLineEntry.Gray;
            this.LastNameEntry.ModeLineColor = ColorLineEntry.Gray;
            this.SexPicker.ModeLineColor = ColorLineEntry.Gray;
            this.StatusPicker.ModeLineColor = ColorLineEntry.Gray;
            this.JobPicker.ModeLineColor = ColorLineEntry.Gray;
            this.IncomePicker.ModeLineColor = ColorLineEntry.Gray;
            this.SalaryPicker.ModeLineColor = ColorLineEntry.Gray;
            this.ObjectivePicker.ModeLineColor = ColorLineEntry.Gray;
            this.SourcePicker.ModeLineColor = ColorLineEntry.Gray;
            this.EmailEntry.ModeLineColor = ColorLineEntry.Gray;

            // The controls are checked with Helper.ValidateNotNull, not this page's own overloads.
            // Because && short-circuits, the checks stop at the first one that fails. Each address
            // is trimmed after a null-to-empty swap, so an address made only of spaces counts as
            // missing.
            if (Helper.ValidateNotNull(FirstNameEntry)
                && Helper.ValidateNotNull(LastNameEntry)
                && Helper.ValidateNotNull(SexPicker)
                && Helper.ValidateNotNull(StatusPicker)
                && Helper.ValidateNotNull(JobPicker)
                && Helper.ValidateNotNull(IncomePicker)
                && Helper.ValidateNotNull(SalaryPicker)
                && Helper.ValidateNotNull(ObjectivePicker)
                && Helper.ValidateNotNull(SourcePicker)
                && Helper.ValidateNotNull(EmailEntry)
                && !string.IsNullOrEmpty((FormData.IDCardAddressFull ?? "").Trim())
                && !string.IsNullOrEmpty((FormData.ContactAddressFull ?? "").Trim()))
            {

                // The office address matters only when requiredOfficeAddress is set. For example,
                // if it is false, an empty OfficeAddressFull still returns true. If it is true, a
                // value of "  " trims to empty and the method returns false.
                if ((requiredOfficeAddress && !string.IsNullOrEmpty((FormData.OfficeAddressFull ?? "").Trim()))
                    || (!requiredOfficeAddress))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Entry overload. Text for which Helper.IsNoValue holds turns the line red and returns
        /// false. Otherwise the line is set to gray and the method returns true.
        /// </summary>
        bool ValidateNotNull(SyrorelEntryLineColor lineColor)
        {
            if (Helper.IsNoValue(lineColor.Text))
            {
                lineColor.ModeLineColor = ColorLineEntry.Gray;
                // Red is the colour that stays. It comes after the gray assignment on the line
                // above.
                lineColor.ModeLineColor = ColorLineEntry.Red;
                return false;
            }

            lineColor.ModeLineColor = ColorLineEntry.Gray;
            return true;
        }

        /// <summary>
        /// Static picker overload. The selected item is converted to a string with Helper.ObjToStr.
        /// If SelectOptionModel classes that string as a null or please-select option, the line
        /// turns red and the method returns false.
        /// </summary>
        public static bool ValidateNotNull(SyrorelBindablePicker lineColor)
        {
            if (SelectOptionModel.IsOptionOfNullOrPleaseSelect(Helper.ObjToStr(lineColor.SelectedItem)))
            {
                lineColor.ModeLineColor = Views.Custom.ColorLineEntry.Gray;
                lineColor.ModeLineColor = Views.Custom.ColorLineEntry.Red;
                return false;
            }

            lineColor.ModeLineColor = Views.Custom.ColorLineEntry.Gray;
            return true;
        }
    }
}
