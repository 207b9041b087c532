/*
 * Loads the second traveller's title, beneficiary and tax-address option lists from master data,
 * restores that traveller's saved choices, and wires two cascading address pickers: the main
 * address and the tax address. In each cascade, choosing a province reloads the districts, a
 * district reloads the subdistricts, and a subdistrict reloads the zip codes. Each level stores
 * its result in a page field (SelectObjProvince, SelectObjAmphur, SelectObjDistrict,
 * SelectObjZipCode and their "2" twins), and the handler one level down reads that field. Every
 * handler ends by recomputing which pickers are enabled and calling ChangeColorButton.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.TA;
using BrasaRex.Service;
using BrasaRex.Views.Customer_and_POLicy;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.QLK;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TA
{
    public partial class TravelInsuranceTravellerInformaiton2 : ContentPage
    {
        /// <summary>
        /// Needs MasterDataList, MasterAddress, TAInfo and TADetailModel.Current to be set first.
        /// Any exception, such as a null from Find when a master data ID is absent, lands in the
        /// outer empty catch. The method then ends silently with the later steps undone.
        /// </summary>
        public async Task InitProvinceObject()
        {
            try
            {
                // A non-null list with at least one entry is required. If MasterData itself is
                // null, the Count call throws and the outer catch swallows it.
                if (MasterDataList != null && MasterDataList.MasterData.Count > 0)
                {
                    // Master data entry "1" feeds two pickers from the same ListOfValues in the
                    // same order. So an index means the same value in both TitleOptionList
                    // (ValueNameEN) and BenefitTitleOptionList (ValueName).
                    var masterData = MasterDataList.MasterData.Find(x => x.MasterDataID == "1");

                    // A new collection instance replaces the old one rather than being filled in
                    // place, so OnPropertyChanged must follow for bindings to see it.
                    TitleOptionList = new ObservableCollection<string>(masterData.MasterDataValue.ListOfValues.Select(x => x.ValueNameEN));
                    OnPropertyChanged("TitleOptionList");

                    BenefitTitleOptionList = new ObservableCollection<string>(masterData.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                    OnPropertyChanged("BenefitTitleOptionList");

                    // Benefit is kept in a page field rather than a local because the restore step
                    // below searches its ListOfValues by ListOfValueID.
                    Benefit = MasterDataList.MasterData.Find(x => x.MasterDataID == "4");
                    BenefitOptionList = new ObservableCollection<string>(Benefit.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                    OnPropertyChanged("BenefitOptionList");

                    // Entry "5" supplies the tax-address type options that TaxAddressPicker is
                    // restored against.
                    var masterData2 = MasterDataList.MasterData.Find(x => x.MasterDataID == "5");
                    TaxAddressOptionList = new ObservableCollection<string>(masterData2.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                    OnPropertyChanged("TaxAddressOptionList");

                    // Saved selections are restored only when traveller 2 already has a Title2. An
                    // empty title skips every picker in this block.
                    if (!ExtentionStaticClass.IsNullOrEmpty(TAInfo.Title2))
                    {
                        // IndexOfDisplay maps the saved display text back to a position in the
                        // option list, so restoring depends on the stored text matching an option
                        // exactly.
                        Title.SelectedIndex = IndexOfDisplay(TitleOptionList, TAInfo.Title2);
                        // When BnfLaw2 is false, the BenefitOther section is shown and its title
                        // picker is restored from BnfTitle2 using the same title list.
                        if (!TAInfo.BnfLaw2)
                        {
                            BenefitOther.IsVisible = true;
                            TitleOther.SelectedIndex = IndexOfDisplay(TitleOptionList, TAInfo.BnfTitle2);
                        }
                        TaxAddressPicker.SelectedIndex = IndexOfDisplay(TaxAddressOptionList, TADetailModel.Current.TaxTraverller2.Taxtype);
                        // This Find returns null when benefitcode2 matches no option; in that case
                        // the beneficiary picker is left as it is.
                        var benefit2 = Benefit.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TADetailModel.Current.benefitcode2);
                        if (benefit2 != null)
                            PersonalBenefit.SelectedIndex = IndexOfDisplay(BenefitOptionList, benefit2.ValueName);
                    }
                }
                // For each level, the cascade first clears the selected object, then loads the
                // picker from the parent object, then attaches its handler. At setup time the
                // lower levels are loaded with a still-null parent.
                if (MasterAddress != null)
                {
                    SelectObjProvince = null;
                    LoadPickerOfProvince(PickerAddressProvince.ctrPicker, MasterAddress.Provinces, true);
                    // Province handler: it takes the trimmed text of the selected item, resolves
                    // the province object by that name, and then in finally rebuilds everything
                    // below it. The finally runs even if the lookup throws, so the label and lower
                    // pickers are always refreshed.
                    PickerAddressProvince.ctrPicker.SelectedIndexChanged += delegate(object sender, EventArgs e)
                    {
                        string Text = "";
                        // An exception here is swallowed. Text keeps the value reached so far, ""
                        // if it failed before assignment, and the finally block still runs with
                        // it.
                        try
                        {
                            Picker _Origin = sender as Picker;
                            // The range check turns "no selection" into an empty string instead of
                            // an index error. For example, SelectedIndex -1, or 5 in a five-item
                            // list, both yield "".
                            Text = (_Origin.SelectedIndex <= -1 || _Origin.SelectedIndex >= _Origin.Items.Count) ? "" : Helper.Trim(_Origin.Items[_Origin.SelectedIndex]);
                            SelectObjProvince = GetProvince(MasterAddress.Provinces, Text, false);
                        }
                        catch (Exception)
                        {}
                        finally
                        {
                            PickerAddressProvince.lblDisplayData.Text = Text;
                            // The district list is rebuilt from the newly chosen province; a null
                            // province is passed through as is.
                            LoadPickerOfDistrict(PickerAddressAmphur.ctrPicker, SelectObjProvince, true);
                            // Resetting to the first item raises the district handler when the
                            // index actually changes. That handler sets SelectObjAmphur before the
                            // next line loads subdistricts from it.
                            PickerAddressAmphur.ctrPicker.SelectedIndex = 0;
                            LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                            PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                            PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                            // A lower picker is enabled only when the object above it resolved.
                            // For example, a province that matches but an unmatched district
                            // leaves the district picker enabled and the subdistrict and zip
                            // pickers disabled.
                            PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                            PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                            PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;
                            ChangeColorButton();
                        }
                    };
                    SelectObjAmphur = null;
                    LoadPickerOfDistrict(PickerAddressAmphur.ctrPicker, SelectObjProvince, true);
                    // District handler: it resolves the district within SelectObjProvince, then
                    // reloads subdistricts and resets the subdistrict and zip pickers. The
                    // province picker is left untouched.
                    PickerAddressAmphur.ctrPicker.SelectedIndexChanged += delegate(object sender, EventArgs e)
                    {
                        string Text = "";
                        try
                        {
                            Picker _Origin = sender as Picker;
                            Text = (_Origin.SelectedIndex <= -1 || _Origin.SelectedIndex >= _Origin.Items.Count) ? "" : Helper.Trim(_Origin.Items[_Origin.SelectedIndex]);
                            // A null SelectObjProvince is passed through here as is; whatever
                            // GetDistrict does with it, a throw is swallowed by the empty catch.
                            SelectObjAmphur = GetDistrict(SelectObjProvince, Text, false);
                        }
                        catch (Exception)
                        {}
                        finally
                        {
                            PickerAddressAmphur.lblDisplayData.Text = Text;
                            LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                            PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                            PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                            PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                            PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                            PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;
                            ChangeColorButton();
                        }
                    };
                    SelectObjDistrict = null;
                    LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                    // Subdistrict handler: it resolves the subdistrict within SelectObjAmphur and
                    // reloads the zip code list from it.
                    PickerAddressDistrict.ctrPicker.SelectedIndexChanged += delegate(object sender, EventArgs e)
                    {
                        string Text = "";
                        try
                        {
                            Picker _Origin = sender as Picker;
                            Text = (_Origin.SelectedIndex <= -1 || _Origin.SelectedIndex >= _Origin.Items.Count) ? "" : Helper.Trim(_Origin.Items[_Origin.SelectedIndex]);
                            SelectObjDistrict = GetSubDistrict(SelectObjAmphur, Text, false);
                        }
                        catch (Exception)
                        {}
                        finally
                        {
                            PickerAddressDistrict.lblDisplayData.Text = Text;
                            LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
                            PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                            PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                            PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                            PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;
                            ChangeColorButton();
                        }
                    };
                    // The zip level stores a bool rather than an object: whether the chosen text
                    // is numeric.
                    SelectObjZipCode = false;
                    LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
                    // Zip handler: this is the last level, so it only updates the label, the
                    // enabled states and the button color.
                    PickerAddressZipCode.ctrPicker.SelectedIndexChanged += delegate(object sender, EventArgs e)
                    {
                        string Text = "";
                        try
                        {
                            Picker _Origin = sender as Picker;
                            Text = (_Origin.SelectedIndex <= -1 || _Origin.SelectedIndex >= _Origin.Items.Count) ? "" : Helper.Trim(_Origin.Items[_Origin.SelectedIndex]);
                            // The result is true only when the text parses as an int. For example,
                            // "10200" gives true, while "" gives false.
                            SelectObjZipCode = int.TryParse(Text, out int _);
                        }
                        catch (Exception)
                        {}
                        finally
                        {
                            PickerAddressZipCode.lblDisplayData.Text = Text;
                            PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                            PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                            PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;
                            ChangeColorButton();
                        }
                    };
                    // Setting each picker to its first item top-down runs the handlers in order.
                    // Each one reloads the level below before that level's own index is set.
                    PickerAddressProvince.ctrPicker.SelectedIndex = 0;
                    PickerAddressAmphur.ctrPicker.SelectedIndex = 0;
                    PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                    PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                    // Enabled states are recomputed here as well, because a handler does not run
                    // when an index is already 0.
                    PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                    PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                    PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;
                    // The tax-address cascade repeats the same pattern with its own "2" fields and
                    // controls, independent of the main address cascade.
                    SelectObjProvince2 = null;
                    LoadPickerOfProvince(PickerAddressProvince2.ctrPicker, MasterAddress.Provinces, true);
                    // Tax province handler: it reloads the tax districts and resets the lower tax
                    // pickers, just like the main province handler.
                    PickerAddressProvince2.ctrPicker.SelectedIndexChanged += delegate(object sender, EventArgs e)
                    {
                        string Text = "";
                        try
                        {
                            Picker _Origin = sender as Picker;
                            Text = (_Origin.SelectedIndex <= -1 || _Origin.SelectedIndex >= _Origin.Items.Count) ? "" : Helper.Trim(_Origin.Items[_Origin.SelectedIndex]);
                            SelectObjProvince2 = GetProvince(MasterAddress.Provinces, Text, false);
                        }
                        catch (Exception)
                        {}
                        finally
                        {
                            PickerAddressProvince2.lblDisplayData.Text = Text;
                            // The district list is rebuilt from SelectObjProvince2. The
                            // main-address fields are never read in this cascade.
                            LoadPickerOfDistrict(PickerAddressAmphur2.ctrPicker, SelectObjProvince2, true);
                            PickerAddressAmphur2.ctrPicker.SelectedIndex = 0;
                            LoadPickerOfSubDistrict(PickerAddressDistrict2.ctrPicker, SelectObjAmphur2, true);
                            PickerAddressDistrict2.ctrPicker.SelectedIndex = 0;
                            PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;
                            PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                            PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                            PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;
                            ChangeColorButton();
                        }
                    };
                    SelectObjAmphur2 = null;
                    LoadPickerOfDistrict(PickerAddressAmphur2.ctrPicker, SelectObjProvince2, true);
                    // Tax district handler: it resolves the district within SelectObjProvince2 and
                    // rebuilds the tax subdistrict list.
                    PickerAddressAmphur2.ctrPicker.SelectedIndexChanged += delegate(object sender, EventArgs e)
                    {
                        string Text = "";
                        try
                        {
                            Picker _Origin = sender as Picker;
                            Text = (_Origin.SelectedIndex <= -1 || _Origin.SelectedIndex >= _Origin.Items.Count) ? "" : Helper.Trim(_Origin.Items[_Origin.SelectedIndex]);
                            SelectObjAmphur2 = GetDistrict(SelectObjProvince2, Text, false);
                        }
                        catch (Exception)
                        {}
                        finally
                        {
                            PickerAddressAmphur2.lblDisplayData.Text = Text;
                            LoadPickerOfSubDistrict(PickerAddressDistrict2.ctrPicker, SelectObjAmphur2, true);
                            PickerAddressDistrict2.ctrPicker.SelectedIndex = 0;
                            PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;
                            PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                            PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                            PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;
                            ChangeColorButton();
                        }
                    };
                    SelectObjDistrict2 = null;
                    LoadPickerOfSubDistrict(PickerAddressDistrict2.ctrPicker, SelectObjAmphur2, true);
                    // Tax subdistrict handler: it resolves within SelectObjAmphur2 and reloads the
                    // tax zip codes.
                    PickerAddressDistrict2.ctrPicker.SelectedIndexChanged += delegate(object sender, EventArgs e)
                    {
                        string Text = "";
                        try
                        {
                            Picker _Origin = sender as Picker;
                            Text = (_Origin.SelectedIndex <= -1 || _Origin.SelectedIndex >= _Origin.Items.Count) ? "" : Helper.Trim(_Origin.Items[_Origin.SelectedIndex]);
                            SelectObjDistrict2 = GetSubDistrict(SelectObjAmphur2, Text, false);
                        }
                        catch (Exception)
                        {}
                        finally
                        {
                            PickerAddressDistrict2.lblDisplayData.Text = Text;
                            LoadPickerOfZipCode(PickerAddressZipcode2.ctrPicker, SelectObjDistrict2, true);
                            PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;
                            PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                            PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                            PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;
                            ChangeColorButton();
                        }
                    };
                    SelectObjZipCode2 = false;
                    LoadPickerOfZipCode(PickerAddressZipcode2.ctrPicker, SelectObjDistrict2, true);
                    // Tax zip handler: it only sets SelectObjZipCode2, the label, the enabled
                    // states and the button color.
                    PickerAddressZipcode2.ctrPicker.SelectedIndexChanged += delegate(object sender, EventArgs e)
                    {
                        string Text = "";
                        try
                        {
                            Picker _Origin = sender as Picker;
                            Text = (_Origin.SelectedIndex <= -1 || _Origin.SelectedIndex >= _Origin.Items.Count) ? "" : Helper.Trim(_Origin.Items[_Origin.SelectedIndex]);
                            // The same numeric test as the main zip picker: SelectObjZipCode2 is
                            // true only for text that parses as an int.
                            SelectObjZipCode2 = int.TryParse(Text, out int _);
                        }
                        catch (Exception)
                        {}
                        finally
                        {
                            PickerAddressZipcode2.lblDisplayData.Text = Text;
                            PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                            PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                            PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;
                            ChangeColorButton();
                        }
                    };
                    // Defaults the tax cascade to the first items, top-down, in the same way as
                    // the main address cascade.
                    PickerAddressProvince2.ctrPicker.SelectedIndex = 0;
                    PickerAddressAmphur2.ctrPicker.SelectedIndex = 0;
                    PickerAddressDistrict2.ctrPicker.SelectedIndex = 0;
                    PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;
                    PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                    PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                    PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;
                    // Saved addresses are written back only on the first load. Each assignment
                    // goes top-down, because setting a province fires its handler, which loads the
                    // district items that the next IndexOfDisplay searches.
                    if (IsFirstLoad)
                    {
                        if (!ExtentionStaticClass.IsNullOrEmpty(TAInfo.Title2))
                        {
                            // The Items passed to IndexOfDisplay are read at the moment of the
                            // call. So the district lookup on the next line sees the list rebuilt
                            // for the saved province, not the default one.
                            PickerAddressProvince.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressProvince.ctrPicker.Items, TADetailModel.Current.Traverller2.Province);
                            PickerAddressAmphur.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressAmphur.ctrPicker.Items, TADetailModel.Current.Traverller2.District);
                            PickerAddressDistrict.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressDistrict.ctrPicker.Items, TADetailModel.Current.Traverller2.SubDistrict);
                            PickerAddressZipCode.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressZipCode.ctrPicker.Items, TADetailModel.Current.Traverller2.ZipCode);
                            // The tax address is restored and its section made visible only when
                            // TaxAddress is set. Otherwise the tax cascade keeps its first-item
                            // defaults.
                            if (TaxAddress)
                            {
                                PersonalTaxAddress.IsVisible = true;
                                // These restore in the same top-down order from TaxTraverller2,
                                // the record that also supplied Taxtype above.
                                PickerAddressProvince2.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressProvince2.ctrPicker.Items, TADetailModel.Current.TaxTraverller2.Province);
                                PickerAddressAmphur2.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressAmphur2.ctrPicker.Items, TADetailModel.Current.TaxTraverller2.District);
                                PickerAddressDistrict2.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressDistrict2.ctrPicker.Items, TADetailModel.Current.TaxTraverller2.SubDistrict);
                                PickerAddressZipcode2.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressZipcode2.ctrPicker.Items, TADetailModel.Current.TaxTraverller2.ZipCode);
                            }
                        }
                        else
                        {
                            // With no saved Title2, the main address is prefilled from traveller
                            // 1's address. The tax cascade is left at its defaults.
                            PickerAddressProvince.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressProvince.ctrPicker.Items, TADetailModel.Current.Traverller1.Province);
                            PickerAddressAmphur.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressAmphur.ctrPicker.Items, TADetailModel.Current.Traverller1.District);
                            PickerAddressDistrict.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressDistrict.ctrPicker.Items, TADetailModel.Current.Traverller1.SubDistrict);
                            PickerAddressZipCode.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressZipCode.ctrPicker.Items, TADetailModel.Current.Traverller1.ZipCode);
                        }
                    }
                }
            }
            catch
            {}
        }
    }
}
