/*
 * Fills the fourth traveller's page of the travel insurance form from master data and saved
 * answers, and wires the two address cascades. LoadData first builds the title, beneficiary and
 * tax-address option lists from MasterDataList entries picked by ID. It raises OnPropertyChanged
 * so bound pickers refresh, and it restores the saved title, beneficiary and tax type when
 * TAInfo.Title4 is filled. It then loads province, amphur, district and zip code pickers for the
 * home address and, with the same code on the fields ending in 2, for the tax address. Each
 * picker's handler stores the chosen object, refills and resets the next picker, enables the
 * pickers below and calls ChangeColorButton; on first load saved addresses are pushed in
 * parent-to-child order.
 */
using BrasaRex.DTO;
using BrasaRex.Funtions;
using BrasaRex.Models;
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TA
{
    public partial class TravelInsuranceTravellerInformaiton4 : ContentPage
    {
        /// <summary>
        /// Expects MasterDataList, MasterAddress, TAInfo and TADetailModel.Current to be set before
        /// it runs; each of the two blocks is skipped when its master source is null. Each call
        /// attaches a new set of anonymous handlers to the eight address pickers, which cannot be
        /// detached by reference, so running it again makes one selection run its handler once per
        /// call.
        /// </summary>
        private async Task LoadData()
        {
            // Any exception in either block ends the method at the outer empty catch, leaving the
            // pickers after that point unloaded and unwired.
            try
            {
                // Count is read only after the null check short-circuits, so a null MasterDataList
                // skips the block without throwing.
                if (MasterDataList != null && MasterDataList.MasterData.Count > 0)
                {
                    #region Title
                    // Find returns null when no entry has ID "1"; the next line then throws, and
                    // the outer catch skips everything after it, including the whole address
                    // setup.
                    MFAOMasterDataValueEntity masterData = MasterDataList.MasterData.Find(x => x.MasterDataID == "1");
                    // Both title lists come from the same ListOfValues in the same order, English
                    // names for the traveller's title and ValueName for the beneficiary title, so
                    // one index points at the same value in both.
                    TitleOptionList = new ObservableCollection<string>(masterData.MasterDataValue.ListOfValues.Select(x => x.ValueNameEN));
                    // Raised by name because the collection is replaced, not changed in place, so
                    // bindings would otherwise keep showing the old collection.
                    OnPropertyChanged("TitleOptionList");
                    BenefitTitleOptionList = new ObservableCollection<string>(masterData.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                    OnPropertyChanged("BenefitTitleOptionList");
                    #endregion

                    #region Benefit Legal
                    // Benefit is kept as a field because the beneficiary restore below looks up
                    // benefitcode4 by ListOfValueID in its full value list, which
                    // BenefitOptionList, holding only names, cannot do.
                    Benefit = MasterDataList.MasterData.Find(x => x.MasterDataID == "4");
                    BenefitOptionList = new ObservableCollection<string>(Benefit.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                    OnPropertyChanged("BenefitOptionList");
                    #endregion

                    #region TaxAddress
                    // Same lookup pattern as the title; a missing entry again throws into the
                    // outer catch.
                    MFAOMasterDataValueEntity masterData2 = MasterDataList.MasterData.Find(x => x.MasterDataID == "5");
                    TaxAddressOptionList = new ObservableCollection<string>(masterData2.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                    OnPropertyChanged("TaxAddressOptionList");
                    #endregion

                    // Only a page that already has a saved title for traveller 4 restores these
                    // pickers; otherwise they keep their current selections.
                    if (!ExtentionStaticClass.IsNullOrEmpty(TAInfo.Title4))
                    {
                        #region benefit
                        // IndexOfDisplay maps the saved text back to a position in the option
                        // list, so the saved value must be one of the TitleOptionList texts to be
                        // found.
                        Title.SelectedIndex = IndexOfDisplay(TitleOptionList, TAInfo.Title4);
                        // When BnfLaw4 is false the BenefitOther section is shown and its title
                        // picker is restored from BnfTitle4, looked up in TitleOptionList; when
                        // true the section keeps its current visibility.
                        if (!TAInfo.BnfLaw4)
                        {
                            BenefitOther.IsVisible = true;
                            TitleOther.SelectedIndex = IndexOfDisplay(TitleOptionList, TAInfo.BnfTitle4);
                        }
                        #endregion

                        // The tax type comes from TADetailModel.Current, not TAInfo, so both
                        // sources must already hold this traveller's data.
                        TaxAddressPicker.SelectedIndex = IndexOfDisplay(TaxAddressOptionList, TADetailModel.Current.TaxTraverller4.Taxtype);
                        // Find returns null when benefitcode4 is not in the list; the beneficiary
                        // picker is then left as it is.
                        var benefit4 = Benefit.MasterDataValue.ListOfValues.Find(i => i.ListOfValueID == TADetailModel.Current.benefitcode4);
                        if (benefit4 != null)
                            PersonalBenefit.SelectedIndex = IndexOfDisplay(BenefitOptionList, benefit4.ValueName);
                    }
                }
                // Runs even when the master data block was skipped, as long as MasterAddress is
                // set.
                if (MasterAddress != null)
                {
                    #region Province
                    // Cleared first so the amphur list loaded below is built from no province.
                    SelectObjProvince = null;
                    // The handler is attached after the items are loaded, so loading cannot run
                    // it; the selection that drives the cascade comes from the SelectedIndex
                    // assignments further down.
                    LoadPickerOfProvince(PickerAddressProvince.ctrPicker, MasterAddress.Provinces, true);
                    PickerAddressProvince.ctrPicker.SelectedIndexChanged += delegate (object sender, EventArgs e)
                    {
                        // Starts empty so the finally block still has a value to show if the cast
                        // or the lookup throws.
                        string value = "";
                        try
                        {
                            Picker picker = (Picker)sender;
                            // Guards both ends of the range; index -1, which Picker uses for no
                            // selection, gives an empty value instead of an out-of-range read.
                            value = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? BrasaRex.Views.DigitalLending.Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                            // If GetProvince throws, the assignment is skipped and
                            // SelectObjProvince keeps the previous province while the label shows
                            // the new text.
                            SelectObjProvince = GetProvince(MasterAddress.Provinces, value, false);
                        }
                        catch (Exception) { }

                        finally
                        {
                            // Runs whether or not the lookup succeeded, so the child pickers are
                            // always rebuilt from whatever SelectObjProvince now holds.
                            this.PickerAddressProvince.lblDisplayData.Text = value;
                            LoadPickerOfDistrict(PickerAddressAmphur.ctrPicker, SelectObjProvince, true);
                            // Setting index 0 can raise the amphur handler at once, which updates
                            // SelectObjAmphur before the next line reads it to build the district
                            // list.
                            PickerAddressAmphur.ctrPicker.SelectedIndex = 0;
                            LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                            PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                            PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                            // Each lower picker is enabled only while its parent object is set;
                            // with no province resolved the amphur picker is disabled.
                            PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                            PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                            PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;

                            // Called after the selection state is updated so it sees the new
                            // Select objects.
                            ChangeColorButton();
                        }
                    };
                    #endregion

                    #region Amphur
                    SelectObjAmphur = null;
                    // SelectObjProvince is still null here, so the amphur picker starts with
                    // whatever LoadPickerOfDistrict builds for no province.
                    LoadPickerOfDistrict(PickerAddressAmphur.ctrPicker, SelectObjProvince, true);
                    PickerAddressAmphur.ctrPicker.SelectedIndexChanged += delegate (object sender, EventArgs e)
                    {
                        string value = "";
                        try
                        {
                            Picker picker = (Picker)sender;
                            value = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? BrasaRex.Views.DigitalLending.Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                            // Looked up under the current SelectObjProvince, so the province
                            // handler must have resolved a province first.
                            SelectObjAmphur = GetDistrict(SelectObjProvince, value, false);
                        }
                        catch (Exception) { }

                        finally
                        {
                            this.PickerAddressAmphur.lblDisplayData.Text = value;
                            LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                            PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                            PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                            // All three enabled flags are set again in every handler, so they
                            // match the Select fields whichever handler ran last.
                            PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                            PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                            PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;

                            ChangeColorButton();
                        }
                    };
                    #endregion

                    #region District
                    SelectObjDistrict = null;
                    // Built from SelectObjAmphur, still null at this point, like the amphur list
                    // above.
                    LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                    PickerAddressDistrict.ctrPicker.SelectedIndexChanged += delegate (object sender, EventArgs e)
                    {
                        string value = "";
                        try
                        {
                            Picker picker = (Picker)sender;
                            value = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? BrasaRex.Views.DigitalLending.Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                            // A failed lookup leaves SelectObjDistrict at its previous value,
                            // which the zip list below is then built from.
                            SelectObjDistrict = GetSubDistrict(SelectObjAmphur, value, false);
                        }
                        catch (Exception) { }

                        finally
                        {
                            this.PickerAddressDistrict.lblDisplayData.Text = value;
                            // The zip list depends only on the district, so choosing a district
                            // refills it and resets it to index 0.
                            LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
                            PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                            PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                            PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                            PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;

                            ChangeColorButton();
                        }
                    };
                    #endregion

                    #region ZipCode
                    // The zip step keeps only a flag, not an object: it records whether the chosen
                    // text is a number.
                    SelectObjZipCode = false;
                    LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
                    PickerAddressZipCode.ctrPicker.SelectedIndexChanged += delegate (object sender, EventArgs e)
                    {
                        string value = "";
                        try
                        {
                            Picker picker = (Picker)sender;
                            value = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? BrasaRex.Views.DigitalLending.Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                            int number = 0;
                            // A picker text such as 12345 sets the flag true, while an empty or
                            // non-numeric text sets it false.
                            SelectObjZipCode = int.TryParse(value, out number);
                        }
                        catch (Exception) { }

                        finally
                        {
                            this.PickerAddressZipCode.lblDisplayData.Text = value;
                            PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                            PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                            // Being the last step, the zip handler refills no list and only
                            // refreshes enabled flags and the button.
                            PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;

                            ChangeColorButton();
                        }
                    };
                    #endregion

                    // These assignments start the cascade: each one that changes the index runs
                    // its handler, which fills the next list from the new selection, so the order
                    // province, amphur, district, zip matters.
                    PickerAddressProvince.ctrPicker.SelectedIndex = 0;
                    PickerAddressAmphur.ctrPicker.SelectedIndex = 0;
                    PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                    PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                    // Recomputed after the cascade because a picker whose index did not change
                    // raised no handler to update the flags.
                    PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                    PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                    PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;

                    #region Tax Province
                    // The tax address repeats the home address cascade on the pickers and Select
                    // fields ending in 2; the two sets share no Select fields, so a choice in one
                    // never changes the other.
                    SelectObjProvince2 = null;
                    LoadPickerOfProvince(PickerAddressProvince2.ctrPicker, MasterAddress.Provinces, true);
                    PickerAddressProvince2.ctrPicker.SelectedIndexChanged += delegate (object sender, EventArgs e)
                    {
                        string value = "";
                        try
                        {
                            Picker picker = (Picker)sender;
                            value = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? BrasaRex.Views.DigitalLending.Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                            SelectObjProvince2 = GetProvince(MasterAddress.Provinces, value, false);
                        }
                        catch (Exception) { }

                        finally
                        {
                            this.PickerAddressProvince2.lblDisplayData.Text = value;
                            LoadPickerOfDistrict(PickerAddressAmphur2.ctrPicker, SelectObjProvince2, true);
                            PickerAddressAmphur2.ctrPicker.SelectedIndex = 0;
                            LoadPickerOfSubDistrict(PickerAddressDistrict2.ctrPicker, SelectObjAmphur2, true);
                            PickerAddressDistrict2.ctrPicker.SelectedIndex = 0;
                            // The tax zip picker is PickerAddressZipcode2, with a lower-case c,
                            // unlike PickerAddressZipCode of the home address.
                            PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;
                            PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                            PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                            PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;

                            ChangeColorButton();
                        }
                    };
                    #endregion

                    #region Tax Amphur
                    SelectObjAmphur2 = null;
                    LoadPickerOfDistrict(PickerAddressAmphur2.ctrPicker, SelectObjProvince2, true);
                    PickerAddressAmphur2.ctrPicker.SelectedIndexChanged += delegate (object sender, EventArgs e)
                    {
                        string value = "";
                        try
                        {
                            Picker picker = (Picker)sender;
                            value = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? BrasaRex.Views.DigitalLending.Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                            // Resolved under SelectObjProvince2, the tax province, not the home
                            // one.
                            SelectObjAmphur2 = GetDistrict(SelectObjProvince2, value, false);
                        }
                        catch (Exception) { }

                        finally
                        {
                            this.PickerAddressAmphur2.lblDisplayData.Text = value;
                            LoadPickerOfSubDistrict(PickerAddressDistrict2.ctrPicker, SelectObjAmphur2, true);
                            PickerAddressDistrict2.ctrPicker.SelectedIndex = 0;
                            PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;
                            PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                            PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                            PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;

                            ChangeColorButton();
                        }
                    };
                    #endregion

                    #region Tax District
                    SelectObjDistrict2 = null;
                    LoadPickerOfSubDistrict(PickerAddressDistrict2.ctrPicker, SelectObjAmphur2, true);
                    PickerAddressDistrict2.ctrPicker.SelectedIndexChanged += delegate (object sender, EventArgs e)
                    {
                        string value = "";
                        try
                        {
                            Picker picker = (Picker)sender;
                            value = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? BrasaRex.Views.DigitalLending.Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                            SelectObjDistrict2 = GetSubDistrict(SelectObjAmphur2, value, false);
                        }
                        catch (Exception) { }

                        finally
                        {
                            this.PickerAddressDistrict2.lblDisplayData.Text = value;
                            // Refills the tax zip list only from SelectObjDistrict2.
                            LoadPickerOfZipCode(PickerAddressZipcode2.ctrPicker, SelectObjDistrict2, true);
                            PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;
                            PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                            PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                            PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;

                            ChangeColorButton();
                        }
                    };
                    #endregion

                    #region Tax ZipCode
                    SelectObjZipCode2 = false;
                    LoadPickerOfZipCode(PickerAddressZipcode2.ctrPicker, SelectObjDistrict2, true);
                    PickerAddressZipcode2.ctrPicker.SelectedIndexChanged += delegate (object sender, EventArgs e)
                    {
                        string value = "";
                        try
                        {
                            Picker picker = (Picker)sender;
                            value = picker.SelectedIndex > -1 && picker.SelectedIndex < picker.Items.Count ? BrasaRex.Views.DigitalLending.Helper.Trim(picker.Items[picker.SelectedIndex]) : "";
                            int number = 0;
                            // Same rule as the home zip: the flag is true only when the text
                            // parses as an int.
                            SelectObjZipCode2 = int.TryParse(value, out number);

                        }
                        catch (Exception) { }

                        finally
                        {
                            this.PickerAddressZipcode2.lblDisplayData.Text = value;
                            PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                            PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                            PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;

                            ChangeColorButton();
                        }
                    };
                    #endregion

                    // Starts the tax cascade the same way as the home one, parent first.
                    PickerAddressProvince2.ctrPicker.SelectedIndex = 0;
                    PickerAddressAmphur2.ctrPicker.SelectedIndex = 0;
                    PickerAddressDistrict2.ctrPicker.SelectedIndex = 0;
                    PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;
                    PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                    PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                    PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;

                    // Saved addresses are pushed into the pickers only when IsFirstLoad is set;
                    // otherwise the pickers stay on the index 0 chosen above.
                    if (IsFirstLoad)
                    {
                        if (!ExtentionStaticClass.IsNullOrEmpty(TAInfo.Title4))
                        {
                            // Province is set first so its handler refills the amphur items before
                            // the saved amphur text is searched; each following line relies on the
                            // line before it in the same way.
                            PickerAddressProvince.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressProvince.ctrPicker.Items, TADetailModel.Current.Traverller4.Province);
                            PickerAddressAmphur.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressAmphur.ctrPicker.Items, TADetailModel.Current.Traverller4.District);
                            PickerAddressDistrict.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressDistrict.ctrPicker.Items, TADetailModel.Current.Traverller4.SubDistrict);
                            PickerAddressZipCode.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressZipCode.ctrPicker.Items, TADetailModel.Current.Traverller4.ZipCode);
                            // The tax section is shown and restored only when TaxAddress is set;
                            // otherwise the tax pickers stay at index 0 and PersonalTaxAddress
                            // keeps its visibility.
                            if (TaxAddress)
                            {
                                PersonalTaxAddress.IsVisible = true;

                                // Same parent-to-child order as the home address, using
                                // TaxTraverller4's saved values.
                                PickerAddressProvince2.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressProvince2.ctrPicker.Items, TADetailModel.Current.TaxTraverller4.Province);
                                PickerAddressAmphur2.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressAmphur2.ctrPicker.Items, TADetailModel.Current.TaxTraverller4.District);
                                PickerAddressDistrict2.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressDistrict2.ctrPicker.Items, TADetailModel.Current.TaxTraverller4.SubDistrict);
                                PickerAddressZipcode2.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressZipcode2.ctrPicker.Items, TADetailModel.Current.TaxTraverller4.ZipCode);
                            }
                        }
                        else
                        {
                            // With no saved title for traveller 4, the home address is prefilled
                            // from Traverller1's address; the tax pickers are left at index 0.
                            PickerAddressProvince.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressProvince.ctrPicker.Items, TADetailModel.Current.Traverller1.Province);
                            PickerAddressAmphur.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressAmphur.ctrPicker.Items, TADetailModel.Current.Traverller1.District);
                            PickerAddressDistrict.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressDistrict.ctrPicker.Items, TADetailModel.Current.Traverller1.SubDistrict);
                            PickerAddressZipCode.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressZipCode.ctrPicker.Items, TADetailModel.Current.Traverller1.ZipCode);
                        }
                    }

                }

            }
            catch
            {
                
            }
        }
    }
}
