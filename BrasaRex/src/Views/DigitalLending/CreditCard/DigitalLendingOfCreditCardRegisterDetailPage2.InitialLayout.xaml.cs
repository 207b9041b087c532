/*
 * Fills the controls of the second credit-card registration page from the saved page-2 data on
 * RegisterDetailModel.Current. It also links the four address pickers into a cascade: province,
 * then district, then sub-district, then zip code. Each picker's handler turns the selected text
 * into an object and stores it in a SelectObj field. It then reloads the pickers below from that
 * object, reselects their saved values and enables a lower picker only when the level above
 * resolved. The remaining handlers reset validation colours on entries, and ClearAddress blanks
 * the address.
 */
using System;
using BrasaRex.Helpers;
using Xamarin.Forms;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
    public partial class DigitalLendingOfCreditCardRegisterDetailPage2 : ContentPage
    {
        /// <summary>
        /// Restores the page state. It attaches the cascade handlers before it restores the saved
        /// picker selections, so those selections can flow down the cascade. The picker handlers
        /// are added with +=, so each call adds one more handler to each address picker.
        /// </summary>
        private void SetLayoutInitial()
        {
            imgYes = ImageSource.FromResource(PathImgtick);
            imgNo = ImageSource.FromResource(PathImgOvel);
            // Both lists are emptied first so that repeated calls rebuild them instead of
            // appending to them.
            AddressStatusList.Clear();
            AddressStatusListForCheck.Clear();
            // Every ownership entry's display name goes into the picker list. The load is asked to
            // include a please-select entry.
            foreach (var item in Helper.LoadLovList(RegisterDetailModel.Current.ResponseDataLovList, "OWNER_SHIP", isAddPleaseSelect: true))
            {
                AddressStatusList.Add(item.NameDisplay);
                // Only entries whose id is "5" or "6" are kept in the check list. These are full
                // objects, not just names.
                if ("5".Equals(item.DglLovId, StringComparison.OrdinalIgnoreCase)
                    || "6".Equals(item.DglLovId, StringComparison.OrdinalIgnoreCase))
                {
                    AddressStatusListForCheck.Add(item);
                }
            }
            // Runs after both lists are refilled, so it sees the current contents.
            UpdateDialogAddress();
            // The same list instance is assigned again after its contents changed. Clearing
            // ItemsSource first makes the picker rebind, because setting a bindable property to
            // its current value does not notify.
            PickerAddressStatus.ctrPicker.ItemsSource = null;
            PickerAddressStatus.ctrPicker.ItemsSource = AddressStatusList;
            PickerAddressStatus.lblDisplayData.Text = "";
            PickerAddressStatus.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressStatus.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage2.AddressStatus);
            EntryPayMonthy.Text = RegisterDetailModel.Current.CreditCardPage2.PayMonthy;
            EntryCurrentAddressDurationMonthTime.Text = RegisterDetailModel.Current.CreditCardPage2.CurrentAddressDurationOfMonth;
            EntryCurrentAddressDurationYearTime.Text = RegisterDetailModel.Current.CreditCardPage2.CurrentAddressDurationOfYear;
            // True when the customer profile carries a KycCustomer object.
            bool isKyc = RegisterDetailModel.Current.CustomerProfile.KycCustomer != null;
            // Phone precedence: a saved page-2 phone wins; otherwise a KYC customer gets the home
            // phone and extension from the confirmed profile; otherwise both entries keep their
            // current text.
            if (RegisterDetailModel.Current.CreditCardPage2?.CurrentAddressPhoneNumber != null)
            {
                EntryCurrentAddressPhoneNumber.Text = RegisterDetailModel.Current.CreditCardPage2.CurrentAddressPhoneNumber;
                EntryCurrentAddressPhoneNumberExt.Text = RegisterDetailModel.Current.CreditCardPage2.CurrentAddressPhoneNumberExt;
            }
            else if (isKyc)
            {
                EntryCurrentAddressPhoneNumber.Text = RegisterDetailModel.Current.ConfirmProfileData.Extra_Home_Phone;
                EntryCurrentAddressPhoneNumberExt.Text = RegisterDetailModel.Current.ConfirmProfileData.Extra_Home_Phone_Ex;
            }
            // The tap handlers run with null sender and args only when exactly one of the two
            // flags is set. When both or neither are set, neither option is applied.
            if (RegisterDetailModel.Current.CreditCardPage2.AccordingHouseRegistration && !RegisterDetailModel.Current.CreditCardPage2.SelfIdentify)
            {
                LabelAccordingHouseRegistration_Tapped(null, null);
            }
            else if (!RegisterDetailModel.Current.CreditCardPage2.AccordingHouseRegistration && RegisterDetailModel.Current.CreditCardPage2.SelfIdentify)
            {
                LabelSelfIdentify_Tapped(null, null);
            }
            // House-registration address parts are restored; the alley entry takes AddressSoiHr.
            EntryAddressNumber.Text = RegisterDetailModel.Current.CreditCardPage2.AddressNumberHr;
            EntryAddressGroup.Text = RegisterDetailModel.Current.CreditCardPage2.AddressGroupHr;
            EntryAddressVillage.Text = RegisterDetailModel.Current.CreditCardPage2.AddressVillageHr;
            EntryAddressAlley.Text = RegisterDetailModel.Current.CreditCardPage2.AddressSoiHr;
            EntryAddressRoad.Text = RegisterDetailModel.Current.CreditCardPage2.AddressRoadHr;

            // Each level's stored object is reset before its picker is loaded. Lower pickers
            // therefore load from null until a selection above them resolves.
            SelectObjProvince = null;
            Helper.LoadPickerOfProvince(PickerAddressProvince.ctrPicker, RegisterDetailModel.Current.ResponseDataAddressList.Provinces, true);
            // The selected text is trimmed; an index outside the items, such as -1, gives "". If
            // the lookup throws, the error is logged and SelectObjProvince keeps its earlier
            // value.
            PickerAddressProvince.ctrPicker.SelectedIndexChanged += (sender, e) =>
            {
                string valOption = "";
                try
                {
                    var picker = sender as BrasaRex.Views.Custom.UIPatching.PickerPatching;
                    valOption = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                    SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, valOption, false);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
                finally
                {
                    // The finally block runs even after a failed lookup, so the label and the
                    // dependent pickers are always rebuilt from whatever SelectObjProvince now
                    // holds.
                    PickerAddressProvince.lblDisplayData.Text = valOption;
                    // Reloading districts and reselecting the saved district fires the district
                    // handler when the index changes. That handler updates SelectObjDistrict
                    // before the sub-district list below is loaded from it.
                    Helper.LoadPickerOfDistrict(PickerAddressDistrict.ctrPicker, SelectObjProvince, true);
                    PickerAddressDistrict.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressDistrict.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage2.DistrictOptionHr);
                    Helper.LoadPickerOfSubDistrict(PickerAddressCanton.ctrPicker, SelectObjDistrict, true);
                    PickerAddressCanton.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressCanton.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage2.SubDistrictOptionHr);
                    Helper.LoadPickerOfZipCode(PickerAddressPostcode.ctrPicker, SelectObjSubDistrict, true);
                    PickerAddressPostcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressPostcode.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage2.ZipCodeOptionHr);
                    // A lower picker is enabled only if the object one level above resolved. For
                    // example, a null SelectObjDistrict disables the sub-district picker.
                    PickerAddressDistrict.IsEnabled = SelectObjProvince != null;
                    PickerAddressCanton.IsEnabled = SelectObjDistrict != null;
                    PickerAddressPostcode.IsEnabled = SelectObjSubDistrict != null;
                }
            };

            SelectObjDistrict = null;
            Helper.LoadPickerOfDistrict(PickerAddressDistrict.ctrPicker, SelectObjProvince, true);
            // Same pattern one level down. It leaves the province picker and SelectObjProvince
            // untouched.
            PickerAddressDistrict.ctrPicker.SelectedIndexChanged += (sender, e) =>
            {
                string valOption = "";
                try
                {
                    var picker = sender as BrasaRex.Views.Custom.UIPatching.PickerPatching;
                    valOption = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                    // The district is looked up inside the currently selected province object.
                    SelectObjDistrict = Helper.GetDistrict(SelectObjProvince, valOption, false);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
                finally
                {
                    PickerAddressDistrict.lblDisplayData.Text = valOption;
                    Helper.LoadPickerOfSubDistrict(PickerAddressCanton.ctrPicker, SelectObjDistrict, true);
                    PickerAddressCanton.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressCanton.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage2.SubDistrictOptionHr);
                    Helper.LoadPickerOfZipCode(PickerAddressPostcode.ctrPicker, SelectObjSubDistrict, true);
                    PickerAddressPostcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressPostcode.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage2.ZipCodeOptionHr);
                    PickerAddressDistrict.IsEnabled = SelectObjProvince != null;
                    PickerAddressCanton.IsEnabled = SelectObjDistrict != null;
                    PickerAddressPostcode.IsEnabled = SelectObjSubDistrict != null;
                }
            };

            SelectObjSubDistrict = null;
            Helper.LoadPickerOfSubDistrict(PickerAddressCanton.ctrPicker, SelectObjDistrict, true);
            // Sub-district handler; it only rebuilds the zip-code picker below it.
            PickerAddressCanton.ctrPicker.SelectedIndexChanged += (sender, e) =>
            {
                string valOption = "";
                try
                {
                    var picker = sender as BrasaRex.Views.Custom.UIPatching.PickerPatching;
                    valOption = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                    SelectObjSubDistrict = Helper.GetSubDistrict(SelectObjDistrict, valOption, false);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
                finally
                {
                    PickerAddressCanton.lblDisplayData.Text = valOption;
                    Helper.LoadPickerOfZipCode(PickerAddressPostcode.ctrPicker, SelectObjSubDistrict, true);
                    PickerAddressPostcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressPostcode.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage2.ZipCodeOptionHr);
                    PickerAddressDistrict.IsEnabled = SelectObjProvince != null;
                    PickerAddressCanton.IsEnabled = SelectObjDistrict != null;
                    PickerAddressPostcode.IsEnabled = SelectObjSubDistrict != null;
                }
            };

            SelectObjZipCode = null;
            Helper.LoadPickerOfZipCode(PickerAddressPostcode.ctrPicker, SelectObjSubDistrict, true);
            // Last level: it stores the zip-code object and its label text, with nothing below to
            // reload.
            PickerAddressPostcode.ctrPicker.SelectedIndexChanged += (sender, e) =>
            {
                string valOption = "";
                try
                {
                    var picker = sender as BrasaRex.Views.Custom.UIPatching.PickerPatching;
                    valOption = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                    SelectObjZipCode = Helper.GetZipCode(SelectObjSubDistrict, valOption, false);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
                finally
                {
                    PickerAddressPostcode.lblDisplayData.Text = valOption;
                    PickerAddressDistrict.IsEnabled = SelectObjProvince != null;
                    PickerAddressCanton.IsEnabled = SelectObjDistrict != null;
                    PickerAddressPostcode.IsEnabled = SelectObjSubDistrict != null;
                }
            };
            
            // The saved selections are applied top-down only after all four handlers are attached.
            // Each assignment can cascade through the handlers, and the following lines reapply
            // the same saved texts.
            PickerAddressProvince.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressProvince.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage2.ProvinceOptionHr);
            PickerAddressDistrict.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressDistrict.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage2.DistrictOptionHr);
            PickerAddressCanton.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressCanton.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage2.SubDistrictOptionHr);
            PickerAddressPostcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressPostcode.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage2.ZipCodeOptionHr);
            // The final enable state comes from the saved option texts rather than the resolved
            // objects, and it overrides what the handlers set. For example, a null or
            // please-select ProvinceOptionHr disables the district picker.
            PickerAddressDistrict.IsEnabled = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(RegisterDetailModel.Current.CreditCardPage2.ProvinceOptionHr);
            PickerAddressCanton.IsEnabled = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(RegisterDetailModel.Current.CreditCardPage2.DistrictOptionHr);
            PickerAddressPostcode.IsEnabled = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(RegisterDetailModel.Current.CreditCardPage2.SubDistrictOptionHr);
            
        }

        /// <summary>
        /// Schedules UpdatePayMonthyBox on the main thread. The try only covers the scheduling; an
        /// exception thrown inside the deferred call is not caught here.
        /// </summary>
        void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    UpdatePayMonthyBox();
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Editing either duration entry resets both the year and month entries to a gray line and
        /// black text, clearing any validation highlight on the pair.
        /// </summary>
        void OnTextChangeDurationLineColor(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    EntryCurrentAddressDurationYearTime.lineColorEntry.Color = EntryCurrentAddressDurationYearTime.LineGray;
                    EntryCurrentAddressDurationYearTime.txtBoxData.TextColor = EntryCurrentAddressDurationYearTime.BlackColor;

                    EntryCurrentAddressDurationMonthTime.lineColorEntry.Color = EntryCurrentAddressDurationMonthTime.LineGray;
                    EntryCurrentAddressDurationMonthTime.txtBoxData.TextColor = EntryCurrentAddressDurationMonthTime.BlackColor;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Resets the road entry's line and text colours on the main thread.
        /// </summary>
        public void OnTextChangeCancelValidateGroup(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    EntryAddressRoad.lineColorEntry.Color = EntryAddressRoad.LineGray;
                    EntryAddressRoad.txtBoxData.TextColor = EntryAddressRoad.BlackColor;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }


        /// <summary>
        /// Resets the group entry's line and text colours on the main thread.
        /// </summary>
        public void OnTextChangeCancelValidateRoad(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    EntryAddressGroup.lineColorEntry.Color = EntryAddressGroup.LineGray;
                    EntryAddressGroup.txtBoxData.TextColor = EntryAddressGroup.BlackColor;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Blanks the five text entries and sets each address picker to index 0, all on the main
        /// thread.
        /// </summary>
        void ClearAddress()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                EntryAddressNumber.Text = "";
                EntryAddressAlley.Text = "";
                EntryAddressGroup.Text = "";
                EntryAddressRoad.Text = "";
                EntryAddressVillage.Text = "";
                // The province picker is set first. When its index changes, its handler reloads
                // the lower pickers and reselects their saved values before their own index-0
                // assignments run.
                PickerAddressProvince.ctrPicker.SelectedIndex = 0;
                PickerAddressCanton.ctrPicker.SelectedIndex = 0;
                PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                PickerAddressPostcode.ctrPicker.SelectedIndex = 0;
            });
        }
    }
}
