/*
 * Fills the third traveller's form from master data and saved details, and sets up two independent
 * cascading address chains. The chains are province → amphur → district → zip code: the unsuffixed
 * pickers feed the SelectObj* fields, and the pickers ending in 2 feed the SelectObj*2 fields.
 * Each SelectedIndexChanged handler resolves its own level from the picked text, reloads the level
 * below, and resets that level to index 0. The handlers must be attached before any index is set,
 * because setting an index is what starts the cascade. On first load, the saved third-traveller
 * address is restored if one exists; otherwise the first traveller's address is copied in.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Views.DigitalLending;
using System.Collections.ObjectModel;

namespace BrasaRex.Views.TA
{
    public partial class TravelInsuranceTravellerInformaiton3 : ContentPage
    {
        #region Properties

        /// <summary>
        /// The body contains no await, so it all runs synchronously on the caller's thread, and the
        /// returned task is already complete when the method returns.
        /// </summary>
        public async Task LoadInfoAsync()
        {
            // Any exception thrown outside the picker handlers lands in the empty catch at the
            // end. Loading stops at that point, and every later step, including the address setup,
            // is skipped.
            try
            {
                // Both MasterDataList and a non-empty MasterData list are required before any
                // option list is built. If either is missing, the title, benefit and tax pickers
                // keep whatever items they already had.
                if (MasterDataList != null && MasterDataList.MasterData.Count > 0)
                {
                    // List.Find returns the first entry whose MasterDataID matches, or null when
                    // none does.
                    MFAOMasterDataValueEntity masterdata = MasterDataList.MasterData.Find(x => x.MasterDataID == "1");
                    // TitleOptionList and BenefitTitleOptionList are built from the same
                    // ListOfValues in the same order, so an index in one refers to the same entry
                    // in the other. They differ only in whether ValueNameEN or ValueName is shown.
                    TitleOptionList = new ObservableCollection<string>(masterdata.MasterDataValue.ListOfValues.Select(x => x.ValueNameEN));
                    // The name passed to OnPropertyChanged must match the property name exactly,
                    // or bindings to the new collection are not refreshed.
                    OnPropertyChanged("TitleOptionList");
                    BenefitTitleOptionList = new ObservableCollection<string>(masterdata.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                    OnPropertyChanged("BenefitTitleOptionList");
                    // Benefit is kept in a field rather than a local because the beneficiary
                    // lookup below needs its ListOfValues again, to match by ListOfValueID.
                    Benefit = MasterDataList.MasterData.Find(x => x.MasterDataID == "4");
                    BenefitOptionList = new ObservableCollection<string>(Benefit.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                    OnPropertyChanged("BenefitOptionList");

                    MFAOMasterDataValueEntity taxAddress = MasterDataList.MasterData.Find(x => x.MasterDataID == "5");
                    TaxAddressOptionList = new ObservableCollection<string>(taxAddress.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                    OnPropertyChanged("TaxAddressOptionList");
                    // A non-empty Title3 is what tells this code that the third traveller has
                    // saved details. Only then are the title, beneficiary and tax pickers restored
                    // from TAInfo and TADetailModel.Current.
                    if (!TAInfo.Title3.IsNullOrEmpty())
                    {
                        // IndexOfDisplay turns the saved display text into a position in the given
                        // list, so Title3 must match an entry of TitleOptionList, which holds the
                        // ValueNameEN strings.
                        Title.SelectedIndex = IndexOfDisplay(TitleOptionList, TAInfo.Title3);
                        // When BnfLaw3 is false, the separate beneficiary section is shown, and
                        // its title picker is restored from BnfTitle3. That lookup also uses
                        // TitleOptionList, so BnfTitle3 is matched against the English names.
                        if (!TAInfo.BnfLaw3)
                        {
                            BenefitOther.IsVisible = true;
                            TitleOther.SelectedIndex = IndexOfDisplay(TitleOptionList, TAInfo.BnfTitle3);
                        }
                        // The tax address type is restored from TaxTraverller3.Taxtype. That value
                        // must be one of the ValueName strings in TaxAddressOptionList.
                        TaxAddressPicker.SelectedIndex = IndexOfDisplay(TaxAddressOptionList, TADetailModel.Current.TaxTraverller3.Taxtype);
                        // benefitcode3 should match a ListOfValueID in the list. If none matches,
                        // Find returns null and the beneficiary picker is left as it is.
                        var benefit3 = Benefit.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TADetailModel.Current.benefitcode3);
                        // The saved benefitcode3 is stored as an ID, not as text. It is mapped to
                        // its ValueName first, because BenefitOptionList holds the names.
                        if (benefit3 != null)
                            PersonalBenefit.SelectedIndex = IndexOfDisplay(BenefitOptionList, benefit3.ValueName);
                    }
                }

                // Everything from here on is skipped when MasterAddress is null, leaving all eight
                // address pickers untouched.
                if (MasterAddress != null)
                {
                    // The selection is cleared before the province list is reloaded, so the
                    // enabled flags computed later do not rely on a province from an earlier load.
                    SelectObjProvince = null;
                    LoadPickerOfProvince(PickerAddressProvince.ctrPicker, MasterAddress.Provinces, true);
                    // Handlers are added with +=, so each call of this method attaches another
                    // copy. Each copy repeats the same reload work on every change.
                    PickerAddressProvince.ctrPicker.SelectedIndexChanged += (Sender, e) =>
                    {
                        var provinceName = "";
                        try
                        {
                            Picker picker = (Picker)Sender;
                            // A SelectedIndex of -1 (nothing picked) or one past the end gives an
                            // empty name. GetProvince is then asked to resolve "" rather than
                            // indexing out of range.
                            provinceName = (picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count) ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                            // Because the reloads sit in finally, the lower levels are rebuilt
                            // even if this lookup throws. In that case they use whatever
                            // SelectObjProvince held before, which is null right after the reset
                            // above.
                            SelectObjProvince = GetProvince(MasterAddress.Provinces, provinceName, false);
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            //Display
                            PickerAddressProvince.lblDisplayData.Text = provinceName;
                            //Change Amphur
                            LoadPickerOfDistrict(PickerAddressAmphur.ctrPicker, SelectObjProvince, true);
                            // Setting index 0 once the amphur handler is attached lets it resolve
                            // SelectObjAmphur from the new list, and it then reloads the district
                            // picker itself. The two lines below reload the district again from
                            // the SelectObjAmphur that results.
                            PickerAddressAmphur.ctrPicker.SelectedIndex = 0;
                            //Change District
                            LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                            PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                            //Change ZipCode
                            PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                            //Amphur Enabled
                            PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                            // A level is enabled only when its parent resolved to an object. For
                            // example, with no province found, amphur, district and zip code are
                            // all disabled, whatever their items are.
                            PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                            PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;

                            // ChangeColorButton is called last, after every SelectObj* field and
                            // enabled flag has been updated, so it sees the final state of this
                            // change.
                            ChangeColorButton();
                        }
                    };
                    // The amphur level is reset and loaded from SelectObjProvince, which is still
                    // null at this point. Its real items arrive only when the province handler
                    // runs.
                    SelectObjAmphur = null;
                    LoadPickerOfDistrict(PickerAddressAmphur.ctrPicker, SelectObjProvince, true);
                    PickerAddressAmphur.ctrPicker.SelectedIndexChanged += (Sender, e) =>
                    {
                        var curAmphur = "";
                        try
                        {
                            Picker picker = (Picker)Sender;
                            // The amphur text is resolved inside SelectObjProvince, so the same
                            // name under a different province gives a different object.
                            curAmphur = (picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count) ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                            SelectObjAmphur = GetDistrict(SelectObjProvince, curAmphur, false);
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            //display
                            PickerAddressAmphur.lblDisplayData.Text = curAmphur;
                            //Change District
                            LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                            // Resetting the district picker to 0 lets its handler pick up the
                            // first sub-district of the newly chosen amphur. That handler in turn
                            // reloads the zip codes.
                            PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                            //Change ZipCode
                            PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                            //Amphur Enabled
                            PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                            PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                            PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;

                            ChangeColorButton();
                        }
                    };
                    // SelectObjDistrict is cleared here so the zip-code picker starts disabled
                    // until a district resolves.
                    SelectObjDistrict = null;
                    LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                    PickerAddressDistrict.ctrPicker.SelectedIndexChanged += (Sender, e) =>
                    {
                        var curDistrict = "";
                        try
                        {
                            Picker picker = (Picker)Sender;
                            curDistrict = (picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count) ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                            // GetSubDistrict looks the name up inside SelectObjAmphur. The result
                            // is the object the zip-code picker is loaded from.
                            SelectObjDistrict = GetSubDistrict(SelectObjAmphur, curDistrict, false);
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            //display
                            PickerAddressDistrict.lblDisplayData.Text = curDistrict;
                            //Change ZipCode
                            LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
                            // The zip-code list depends only on SelectObjDistrict, so this is the
                            // deepest reload in the chain. The zip-code handler below reloads
                            // nothing.
                            PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                            //Amphur Enabled
                            PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                            PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                            PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;

                            ChangeColorButton();
                        }
                    };
                    // Unlike the other levels, the zip-code selection is kept only as a bool that
                    // says whether the picked text is numeric.
                    SelectObjZipCode = false;
                    LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
                    PickerAddressZipCode.ctrPicker.SelectedIndexChanged += (Sender, e) =>
                    {
                        var curZipCode = "";
                        try
                        {
                            Picker picker = (Picker)Sender;
                            curZipCode = (picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count) ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                            // TryParse gives true for text such as "10110" and false for "" or any
                            // text that is not a number. The parsed value itself is thrown away.
                            SelectObjZipCode = int.TryParse(curZipCode, out int _tryZipCode);
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            //display
                            PickerAddressZipCode.lblDisplayData.Text = curZipCode;

                            //Amphur Enabled
                            PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                            PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                            // The zip-code handler changes no SelectObj* field that these flags
                            // read. The flags are recomputed here only to keep the three levels
                            // consistent after a pick.
                            PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;

                            ChangeColorButton();
                        }
                    };
                    // With all four handlers attached, the indexes are set top-down: the province
                    // change cascades through amphur and district, and the lines below settle any
                    // level whose change did not fire.
                    PickerAddressProvince.ctrPicker.SelectedIndex = 0;
                    PickerAddressAmphur.ctrPicker.SelectedIndex = 0;
                    PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                    PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                    // The enabled flags are set again here because setting an index that already
                    // holds 0 raises no change event. In that case the handlers above have not
                    // computed them.
                    PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                    PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                    PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;

                    // Picker 2

                    SelectObjProvince2 = null;
                    // The second chain uses the same province master list but keeps its own
                    // SelectObj*2 fields, so picking here never changes the first chain.
                    LoadPickerOfProvince(PickerAddressProvince2.ctrPicker, MasterAddress.Provinces, true);
                    PickerAddressProvince2.ctrPicker.SelectedIndexChanged += (Sender, e) =>
                    {
                        var provinceName = "";
                        try
                        {
                            Picker picker = (Picker)Sender;
                            provinceName = (picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count) ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                            // Only SelectObjProvince2 is written here. The unsuffixed fields used
                            // by the first chain stay as they were.
                            SelectObjProvince2 = GetProvince(MasterAddress.Provinces, provinceName, false);
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            //Display
                            PickerAddressProvince2.lblDisplayData.Text = provinceName;
                            //Change Amphur
                            LoadPickerOfDistrict(PickerAddressAmphur2.ctrPicker, SelectObjProvince2, true);
                            // Like the first chain, this lets the second amphur handler resolve
                            // SelectObjAmphur2 before the district picker below is reloaded from
                            // it.
                            PickerAddressAmphur2.ctrPicker.SelectedIndex = 0;
                            //Change District
                            LoadPickerOfSubDistrict(PickerAddressDistrict2.ctrPicker, SelectObjAmphur2, true);
                            PickerAddressDistrict2.ctrPicker.SelectedIndex = 0;
                            //Change ZipCode
                            PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;
                            //Amphur Enabled
                            PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                            PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                            // PickerAddressZipcode2 is spelled with a lower-case c, unlike
                            // PickerAddressZipCode in the first chain. Any new code must use these
                            // names as they stand.
                            PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;

                            ChangeColorButton();
                        }
                    };
                    SelectObjAmphur2 = null;
                    LoadPickerOfDistrict(PickerAddressAmphur2.ctrPicker, SelectObjProvince2, true);
                    PickerAddressAmphur2.ctrPicker.SelectedIndexChanged += (Sender, e) =>
                    {
                        var curAmphur = "";
                        try
                        {
                            Picker picker = (Picker)Sender;
                            curAmphur = (picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count) ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                            // The amphur name is resolved inside SelectObjProvince2. If the second
                            // province did not resolve, this lookup has no parent object.
                            SelectObjAmphur2 = GetDistrict(SelectObjProvince2, curAmphur, false);
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            //display
                            PickerAddressAmphur2.lblDisplayData.Text = curAmphur;
                            //Change District
                            LoadPickerOfSubDistrict(PickerAddressDistrict2.ctrPicker, SelectObjAmphur2, true);
                            // Reset to 0 so the second district handler resolves the first
                            // sub-district and reloads the second zip-code list.
                            PickerAddressDistrict2.ctrPicker.SelectedIndex = 0;
                            //Change ZipCode
                            PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;
                            //Amphur Enabled
                            PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                            PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                            PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;
                            ChangeColorButton();
                        }
                    };
                    // Cleared before loading so that PickerAddressZipcode2 stays disabled until a
                    // district in the second chain resolves.
                    SelectObjDistrict2 = null;
                    LoadPickerOfSubDistrict(PickerAddressDistrict2.ctrPicker, SelectObjAmphur2, true);
                    PickerAddressDistrict2.ctrPicker.SelectedIndexChanged += (Sender, e) =>
                    {
                        var curDistrict = "";
                        try
                        {
                            Picker picker = (Picker)Sender;
                            curDistrict = (picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count) ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                            // The result feeds only LoadPickerOfZipCode for PickerAddressZipcode2
                            // and the enabled flag of that picker.
                            SelectObjDistrict2 = GetSubDistrict(SelectObjAmphur2, curDistrict, false);
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            //display
                            PickerAddressDistrict2.lblDisplayData.Text = curDistrict;
                            //Change ZipCode
                            LoadPickerOfZipCode(PickerAddressZipcode2.ctrPicker, SelectObjDistrict2, true);
                            // The second zip-code handler reloads nothing, so this reset is the
                            // last step of the second chain's cascade.
                            PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;
                            //Amphur Enabled
                            PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                            PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                            PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;

                            ChangeColorButton();
                        }
                    };
                    // SelectObjZipCode2 is a separate bool from SelectObjZipCode, so each chain's
                    // zip code is checked on its own.
                    SelectObjZipCode2 = false;
                    LoadPickerOfZipCode(PickerAddressZipcode2.ctrPicker, SelectObjDistrict2, true);
                    PickerAddressZipcode2.ctrPicker.SelectedIndexChanged += (Sender, e) =>
                    {
                        var curZipCode = "";
                        try
                        {
                            Picker picker = (Picker)Sender;
                            curZipCode = (picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count) ? Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                            // As in the first chain, this is true only when the picked text parses
                            // as an int, and the parsed value is not kept.
                            SelectObjZipCode2 = int.TryParse(curZipCode, out int _tryZipCode);
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            //display
                            PickerAddressZipcode2.lblDisplayData.Text = curZipCode;

                            //Amphur Enabled
                            PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                            PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                            PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;

                            ChangeColorButton();
                        }
                    };
                    // The second chain is started top-down in the same way as the first. It starts
                    // at index 0 unless the tax address is restored further down.
                    PickerAddressProvince2.ctrPicker.SelectedIndex = 0;
                    PickerAddressAmphur2.ctrPicker.SelectedIndex = 0;
                    PickerAddressDistrict2.ctrPicker.SelectedIndex = 0;
                    PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;
                    // These flags are set again for the case where an index already held 0 and its
                    // handler did not run.
                    PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                    PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                    PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;

                    // The saved address is restored only while IsFirstLoad is set. On other loads,
                    // both chains keep the index-0 selections made above.
                    if (IsFirstLoad)
                    {
                        if (!TAInfo.Title3.IsNullOrEmpty())
                        {
                            // Each level is set in order, from province down to zip code. Setting
                            // the province fires its handler, which reloads the amphur items, so
                            // the next line searches the amphur list of the restored province.
                            // Doing these out of order would search a stale list.
                            PickerAddressProvince.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressProvince.ctrPicker.Items, TADetailModel.Current.Traverller3.Province);
                            PickerAddressAmphur.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressAmphur.ctrPicker.Items, TADetailModel.Current.Traverller3.District);
                            PickerAddressDistrict.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressDistrict.ctrPicker.Items, TADetailModel.Current.Traverller3.SubDistrict);
                            PickerAddressZipCode.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressZipCode.ctrPicker.Items, TADetailModel.Current.Traverller3.ZipCode);
                            // When TaxAddress is set, the separate tax address section is shown,
                            // and the second chain is restored from TaxTraverller3 in the same
                            // top-down order.
                            if (TaxAddress)
                            {
                                PersonalTaxAddress.IsVisible = true;
                                PickerAddressProvince2.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressProvince2.ctrPicker.Items, TADetailModel.Current.TaxTraverller3.Province);
                                PickerAddressAmphur2.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressAmphur2.ctrPicker.Items, TADetailModel.Current.TaxTraverller3.District);
                                PickerAddressDistrict2.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressDistrict2.ctrPicker.Items, TADetailModel.Current.TaxTraverller3.SubDistrict);
                                PickerAddressZipcode2.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressZipcode2.ctrPicker.Items, TADetailModel.Current.TaxTraverller3.ZipCode);
                            }
                        }
                        else
                        {
                            // With no saved third traveller, the main address is copied from
                            // Traverller1 in the same top-down order. The second chain stays at
                            // its index-0 selections.
                            PickerAddressProvince.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressProvince.ctrPicker.Items, TADetailModel.Current.Traverller1.Province);
                            PickerAddressAmphur.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressAmphur.ctrPicker.Items, TADetailModel.Current.Traverller1.District);
                            PickerAddressDistrict.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressDistrict.ctrPicker.Items, TADetailModel.Current.Traverller1.SubDistrict);
                            PickerAddressZipCode.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressZipCode.ctrPicker.Items, TADetailModel.Current.Traverller1.ZipCode);
                        }
                    }
                }
            }
            catch { }
        }


        #endregion
    }
}
