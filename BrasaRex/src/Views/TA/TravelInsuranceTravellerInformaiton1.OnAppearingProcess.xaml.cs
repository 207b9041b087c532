/*
 * Fills the traveller-information page's pickers when it appears. The title, beneficiary-title,
 * benefit and tax-address option lists are built from master-data entries, and on the first load
 * the saved traveller values are selected in them. Two four-level address cascades (province,
 * district, subdistrict, zip code) are then built from the address master data: one for the
 * personal address and one for the tax address. Each level's SelectedIndexChanged handler stores
 * the chosen object in a SelectObj field, reloads and resets the levels below, enables a level
 * only when its parent is chosen, and calls ChangeColorButton. Setting the indexes after the
 * handlers are attached drives that cascade from the top down.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.Views.Custom;
using BrasaRex.APIs;
using BrasaRex.StaticClass;
using BrasaRex.SQLite;
using BrasaRex.Function;
using BrasaRex.DTO;
using System.Net.Http;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using SkiaSharp;
using BrasaRex.Views.Custom.Effect;
using BrasaRex.Merge;

namespace BrasaRex.Views.TA
{
    public partial class TravelInsuranceTravellerInformaiton1 : ContentPage
    {

        /// <summary>
        /// Runs on every appearance; handlers are attached with += each time, so repeated
        /// appearances stack extra handlers on the same pickers. Any exception is logged by the
        /// outer catch, which also removes the waiting sign.
        /// </summary>
        internal async Task OnAppearingProcess()
        {
            // A failure anywhere in this block, including a null result from a master-data Find,
            // jumps to the outer catch and skips every later step.
            try
            {
                // If there is no master data, the option lists are left as they were and the
                // address setup below still runs.
                if (MasterDataList != null && MasterDataList.MasterData.Count > 0)
                {
                    // List.Find returns null when no entry has this ID, so the property access on
                    // the next line would throw into the outer catch. The same holds for entries
                    // "4" and "5".
                    MFAOMasterDataValueEntity DataMasterDatavaluebyTH = MasterDataList.MasterData.Find(x => x.MasterDataID == "1");
                    // Entry "1" feeds two lists: English names here, and ValueName for the
                    // beneficiary title below. TitleOther is also filled from this English list.
                    TitleOptionList = new ObservableCollection<string>(DataMasterDatavaluebyTH.MasterDataValue.ListOfValues.Select(x => x.ValueNameEN));
                    OnPropertyChanged(nameof(TitleOptionList));

                    BenefitTitleOptionList = new ObservableCollection<string>(DataMasterDatavaluebyTH.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                    OnPropertyChanged(nameof(BenefitTitleOptionList));

                    // Kept in a field rather than a local, because the benefit restore below maps
                    // a stored benefit code back to its display name through it.
                    Benefit = MasterDataList.MasterData.Find(x => x.MasterDataID == "4");

                    BenefitOptionList = new ObservableCollection<string>(Benefit.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                    OnPropertyChanged(nameof(BenefitOptionList));

                    MFAOMasterDataValueEntity DataSourceofIncome = MasterDataList.MasterData.Find(x => x.MasterDataID == "5");

                    TaxAddressOptionList = new ObservableCollection<string>(DataSourceofIncome.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                    // The last value of entry "5" is dropped from the tax-address choices. An
                    // empty list would make this RemoveAt(-1), which throws into the outer catch.
                    TaxAddressOptionList.RemoveAt(TaxAddressOptionList.Count - 1);
                    OnPropertyChanged(nameof(TaxAddressOptionList));

                    //โหลดค่าเดิม
                    if (IsFirstLoad && ExtentionStaticClass.IsNullOrEmpty(TAInfo.Title1))
                    {
                        // An empty Title1 on first load means nothing has been saved for this
                        // traveller yet, so only the title is preselected, from TitleName.
                        Title.SelectedIndex = IndexOfDisplay(TitleOptionList, TAInfo.TitleName, 0);
                    }
                    else if (IsFirstLoad && !ExtentionStaticClass.IsNullOrEmpty(TAInfo.Title1))
                    {
                        // A non-empty Title1 means the traveller's form was filled before, so the
                        // title, beneficiary, tax type and benefit are all restored.
                        Title.SelectedIndex = IndexOfDisplay(TitleOptionList, TAInfo.Title1, 0);
                        // When BnfLaw1 is false, the separate beneficiary section is shown and its
                        // title picker is restored from BnfTitle1.
                        if (!TAInfo.BnfLaw1)
                        {
                            BenefitOther.IsVisible = true;
                            TitleOther.SelectedIndex = IndexOfDisplay(TitleOptionList, TAInfo.BnfTitle1, 0);
                        }
                        // The tax-type picker is matched by the saved Taxtype text against the
                        // trimmed entry-"5" list.
                        TaxAddressPicker.SelectedIndex = IndexOfDisplay(TaxAddressOptionList, TADetailModel.Current.TaxTraverller1.Taxtype, 0);
                        // The stored benefit code is mapped to its display name before lookup; if
                        // no entry has that code, an empty name is used and the default applies.
                        PersonalBenefit.SelectedIndex = IndexOfDisplay(BenefitOptionList, Benefit.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TADetailModel.Current.benefitcode1)?.ValueName ?? "", 0);
                    }
                }


                // Without address master data, all eight address pickers are left untouched.
                if (MasterAddress != null)
                {
                    // The previous appearance's selection is cleared before reloading, so the
                    // district load below does not start from a stale province.
                    SelectObjProvince = null;
                    LoadPickerOfProvince(PickerAddressProvince.ctrPicker, MasterAddress.Provinces, true);
                    // Province handler: it resolves the chosen name to a province object and then
                    // rebuilds the three levels below it.
                    PickerAddressProvince.ctrPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        string value = "";
                        try
                        {
                            Picker publicPicker = sender as Picker;
                            // An index of -1 (nothing chosen) or past the end of Items yields an
                            // empty string instead of an out-of-range read.
                            value = publicPicker.SelectedIndex > -1 && publicPicker.SelectedIndex < publicPicker.Items.Count ? BrasaRex.Views.DigitalLending.Helper.Trim(publicPicker.Items[publicPicker.SelectedIndex]) : "";

                            // If this lookup throws, SelectObjProvince keeps its earlier value,
                            // because the assignment never happens.
                            SelectObjProvince = GetProvince(MasterAddress.Provinces, value, false);
                        }
                        catch (Exception)
                        { }
                        finally
                        {
                            // The refresh sits in finally, so the label and the lower levels are
                            // rebuilt even when the lookup failed.
                            PickerAddressProvince.lblDisplayData.Text = value;

                            LoadPickerOfDistrict(PickerAddressAmphur.ctrPicker, SelectObjProvince, true);
                            PickerAddressAmphur.ctrPicker.SelectedIndex = 0;

                            // This runs with whatever SelectObjAmphur holds at this point. If the
                            // district handler did not fire (the index was unchanged), that is
                            // still the earlier district.
                            LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                            PickerAddressDistrict.ctrPicker.SelectedIndex = 0;

                            // The zip list is not reloaded here; the subdistrict handler reloads
                            // it when its own index change fires.
                            PickerAddressZipCode.ctrPicker.SelectedIndex = 0;


                            // A level is enabled only when the level above resolved to an object.
                            // For example, a null province leaves district, subdistrict and zip
                            // disabled.
                            PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                            PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                            PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;

                            // ChangeColorButton is called last in every handler, so it sees the
                            // selection after the whole cascade has settled.
                            ChangeColorButton();
                        }
                    };

                    // The district level mirrors the province level one step down. It is loaded
                    // from the province resolved so far, which is null on a fresh appearance.
                    SelectObjAmphur = null;
                    LoadPickerOfDistrict(PickerAddressAmphur.ctrPicker, SelectObjProvince, true);
                    PickerAddressAmphur.ctrPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        string value = "";
                        try
                        {
                            Picker publicPicker = sender as Picker;
                            value = publicPicker.SelectedIndex > -1 && publicPicker.SelectedIndex < publicPicker.Items.Count ? BrasaRex.Views.DigitalLending.Helper.Trim(publicPicker.Items[publicPicker.SelectedIndex]) : "";

                            // GetDistrict searches only inside SelectObjProvince, so a district
                            // name is resolved against the currently chosen province.
                            SelectObjAmphur = GetDistrict(SelectObjProvince, value, false);
                        }
                        catch (Exception)
                        { }
                        finally
                        {
                            PickerAddressAmphur.lblDisplayData.Text = value;

                            LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                            // Resetting the subdistrict index raises its handler, which reloads
                            // the zip list for the new subdistrict.
                            PickerAddressDistrict.ctrPicker.SelectedIndex = 0;

                            PickerAddressZipCode.ctrPicker.SelectedIndex = 0;

                            PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                            PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                            PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;

                            ChangeColorButton();
                        }
                    };

                    // The subdistrict level is the last one holding an object. The zip level below
                    // keeps only a bool.
                    SelectObjDistrict = null;
                    LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
                    PickerAddressDistrict.ctrPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        string value = "";
                        try
                        {
                            Picker publicPicker = sender as Picker;
                            value = publicPicker.SelectedIndex > -1 && publicPicker.SelectedIndex < publicPicker.Items.Count ? BrasaRex.Views.DigitalLending.Helper.Trim(publicPicker.Items[publicPicker.SelectedIndex]) : "";

                            // The resulting SelectObjDistrict decides whether the zip picker is
                            // enabled and which codes it lists.
                            SelectObjDistrict = GetSubDistrict(SelectObjAmphur, value, false);
                        }
                        catch (Exception)
                        { }
                        finally
                        {
                            PickerAddressDistrict.lblDisplayData.Text = value;

                            // This is the only place in the personal-address cascade where the zip
                            // list is reloaded.
                            LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
                            PickerAddressZipCode.ctrPicker.SelectedIndex = 0;


                            PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                            PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                            PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;

                            ChangeColorButton();
                        }
                    };

                    // SelectObjZipCode is a flag, not an object: it becomes true when the chosen
                    // zip text parses as an int.
                    SelectObjZipCode = false;
                    LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
                    PickerAddressZipCode.ctrPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        string value = "";
                        try
                        {
                            Picker publicPicker = sender as Picker;
                            value = publicPicker.SelectedIndex > -1 && publicPicker.SelectedIndex < publicPicker.Items.Count ? BrasaRex.Views.DigitalLending.Helper.Trim(publicPicker.Items[publicPicker.SelectedIndex]) : "";

                            int validCode = 0;
                            // Only the parse result is kept; validCode is discarded. For example,
                            // "12345" gives true, while an empty string from index -1 gives false.
                            SelectObjZipCode = int.TryParse(value, out validCode);
                        }
                        catch (Exception)
                        { }
                        finally
                        {
                            // The zip handler reloads nothing below itself. It only updates its
                            // label, re-applies the enable rules and refreshes the button.
                            PickerAddressZipCode.lblDisplayData.Text = value;

                            PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                            PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                            PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;

                            ChangeColorButton();
                        }
                    };


                    // Setting the indexes top-down after all four handlers are attached runs the
                    // cascade. A handler fires only when the index actually changes.
                    PickerAddressProvince.ctrPicker.SelectedIndex = 0;
                    PickerAddressAmphur.ctrPicker.SelectedIndex = 0;
                    PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                    PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                    // The enable flags are applied again here, because a handler that did not fire
                    // would not have set them.
                    PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
                    PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
                    PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;



                    // The tax-address cascade repeats the personal one with the separate *2 fields
                    // and pickers, so the two addresses never share a selection.
                    SelectObjProvince2 = null;
                    LoadPickerOfProvince(PickerAddressProvince2.ctrPicker, MasterAddress.Provinces, true);
                    // Same province logic as above, writing to SelectObjProvince2 and rebuilding
                    // only the tax-address levels.
                    PickerAddressProvince2.ctrPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        string value = "";
                        try
                        {
                            Picker publicPicker = sender as Picker;
                            value = publicPicker.SelectedIndex > -1 && publicPicker.SelectedIndex < publicPicker.Items.Count ? BrasaRex.Views.DigitalLending.Helper.Trim(publicPicker.Items[publicPicker.SelectedIndex]) : "";

                            SelectObjProvince2 = GetProvince(MasterAddress.Provinces, value, false);
                        }
                        catch (Exception)
                        { }
                        finally
                        {
                            PickerAddressProvince2.lblDisplayData.Text = value;

                            LoadPickerOfDistrict(PickerAddressAmphur2.ctrPicker, SelectObjProvince2, true);
                            // As in the first cascade, the district index is set before the
                            // subdistrict load so that SelectObjAmphur2 reflects the new province.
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
                    PickerAddressAmphur2.ctrPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        string value = "";
                        try
                        {
                            Picker publicPicker = sender as Picker;
                            value = publicPicker.SelectedIndex > -1 && publicPicker.SelectedIndex < publicPicker.Items.Count ? BrasaRex.Views.DigitalLending.Helper.Trim(publicPicker.Items[publicPicker.SelectedIndex]) : "";

                            // The district is resolved within SelectObjProvince2, never within the
                            // personal-address province.
                            SelectObjAmphur2 = GetDistrict(SelectObjProvince2, value, false);
                        }
                        catch (Exception)
                        { }
                        finally
                        {
                            PickerAddressAmphur2.lblDisplayData.Text = value;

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
                    PickerAddressDistrict2.ctrPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        string value = "";
                        try
                        {
                            Picker publicPicker = sender as Picker;
                            value = publicPicker.SelectedIndex > -1 && publicPicker.SelectedIndex < publicPicker.Items.Count ? BrasaRex.Views.DigitalLending.Helper.Trim(publicPicker.Items[publicPicker.SelectedIndex]) : "";

                            // The subdistrict object chosen here is what the tax zip list is
                            // loaded from.
                            SelectObjDistrict2 = GetSubDistrict(SelectObjAmphur2, value, false);
                        }
                        catch (Exception)
                        { }
                        finally
                        {
                            PickerAddressDistrict2.lblDisplayData.Text = value;

                            LoadPickerOfZipCode(PickerAddressZipcode2.ctrPicker, SelectObjDistrict2, true);
                            PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;


                            PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                            PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                            PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;

                            ChangeColorButton();
                        }
                    };

                    // A bool flag, as for the personal zip: true when the chosen text parses as an
                    // int.
                    SelectObjZipCode2 = false;
                    LoadPickerOfZipCode(PickerAddressZipcode2.ctrPicker, SelectObjDistrict2, true);
                    PickerAddressZipcode2.ctrPicker.SelectedIndexChanged += (sender, e) =>
                    {
                        string value = "";
                        try
                        {
                            Picker publicPicker = sender as Picker;
                            value = publicPicker.SelectedIndex > -1 && publicPicker.SelectedIndex < publicPicker.Items.Count ? BrasaRex.Views.DigitalLending.Helper.Trim(publicPicker.Items[publicPicker.SelectedIndex]) : "";

                            int validCode = 0;
                            SelectObjZipCode2 = int.TryParse(value, out validCode);
                        }
                        catch (Exception)
                        { }
                        finally
                        {
                            PickerAddressZipcode2.lblDisplayData.Text = value;

                            PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                            PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                            PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;

                            ChangeColorButton();
                        }
                    };


                    // Triggers the tax-address cascade from the top, in the same order as for the
                    // personal address.
                    PickerAddressProvince2.ctrPicker.SelectedIndex = 0;
                    PickerAddressAmphur2.ctrPicker.SelectedIndex = 0;
                    PickerAddressDistrict2.ctrPicker.SelectedIndex = 0;
                    PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;
                    // The enable flags are re-applied in case no tax-address handler fired.
                    PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
                    PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
                    PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;

                    // Saved addresses are restored only when IsFirstLoad is set. On other
                    // appearances the pickers keep the index-0 state set above.
                    if (IsFirstLoad)
                    {
                        if (!ExtentionStaticClass.IsNullOrEmpty(TAInfo.Title1))
                        {
                            #region Up
                            // Each assignment raises that level's handler, which reloads the next
                            // level's Items before the next line searches them. This is why
                            // province, district, subdistrict and zip must be set in this order.
                            PickerAddressProvince.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressProvince.ctrPicker.Items, TADetailModel.Current.Traverller1.Province, 0);
                            PickerAddressAmphur.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressAmphur.ctrPicker.Items, TADetailModel.Current.Traverller1.District, 0);
                            PickerAddressDistrict.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressDistrict.ctrPicker.Items, TADetailModel.Current.Traverller1.SubDistrict, 0);
                            PickerAddressZipCode.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressZipCode.ctrPicker.Items, TADetailModel.Current.Traverller1.ZipCode, 0);
                            #endregion

                            // The saved TaxAddress flag decides whether the separate tax-address
                            // section is shown and filled.
                            TaxAddress = TADetailModel.Current.TaxTraverller1.TaxAddress;

                            #region Down
                            if (TaxAddress)
                            {
                                PersonalTaxAddress.IsVisible = true;
                                // Same top-down restore as the personal address, using the saved
                                // tax-address fields.
                                PickerAddressProvince2.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressProvince2.ctrPicker.Items, TADetailModel.Current.TaxTraverller1.Province, 0);
                                PickerAddressAmphur2.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressAmphur2.ctrPicker.Items, TADetailModel.Current.TaxTraverller1.District, 0);
                                PickerAddressDistrict2.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressDistrict2.ctrPicker.Items, TADetailModel.Current.TaxTraverller1.SubDistrict, 0);
                                PickerAddressZipcode2.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressZipcode2.ctrPicker.Items, TADetailModel.Current.TaxTraverller1.ZipCode, 0);
                            }
                            #endregion

                        }
                        else
                        {
                            // A form that has not been saved yet has no traveller address. Only
                            // the province is preselected, by matching TAInfo.Province1 against
                            // each province's ProvinceCodeRM.
                            string value = "";
                            foreach (var item in MasterAddress.Provinces)
                            {
                                if (item.ProvinceCodeRM == TAInfo.Province1)
                                {
                                    // The Thai or English name is chosen to match the language the
                                    // picker items were loaded in. If several provinces match, the
                                    // last one wins; if none match, value stays empty.
                                    value = BrasaRex.Views.DigitalLending.Helper.IsThaiLanguage == true ? item.ProvinceName : item.ProvinceNameEng;
                                }
                            }
                            PickerAddressProvince.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressProvince.ctrPicker.Items, value, 0);


                            // The zip from TAInfo is appended as an extra item rather than looked
                            // up in the loaded list. Index 1 points at it only when the list held
                            // exactly one entry before the Add.
                            PickerAddressZipCode.ctrPicker.Items.Add(TAInfo.ZipCode1);
                            PickerAddressZipCode.ctrPicker.SelectedIndex = 1;

                            // Enabled directly, because SelectObjDistrict may still be null here,
                            // and the rule used elsewhere would then leave the zip picker
                            // disabled.
                            PickerAddressZipCode.IsEnabled = true;
                        }
                    }
                }

                // Removed on the success path here, and in the catch below on failure, so the
                // waiting sign never stays up.
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                // The exception is only written to the debug output. The page stays with whatever
                // pickers were filled before the failure.
                System.Diagnostics.Debug.WriteLine(ex);
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
    }
}
