/*
 * Refreshes the fifth traveller's form after a language change. The title, benefit title, benefit
 * and tax address picker lists are rebuilt from master data entries picked by fixed ids, and saved
 * choices are restored when traveller 5 has a title. Then two address chains, personal and tax,
 * are reloaded. In each chain, a picker's SelectedIndexChanged handler resolves the chosen text
 * against the level above, reloads the next picker, resets the lower pickers to index 0, enables
 * each level only once its parent resolves, and calls ChangeColorButton. On first load, saved
 * addresses are set top-down. Every exception in the method is caught and dropped.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.ViewModels;
using BrasaRex.ViewModels.MFAOModel;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Picker = Xamarin.Forms.Picker;
using VisualElement = Xamarin.Forms.VisualElement;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Net.Mobile.Forms;
namespace BrasaRex.Views.TA
{
    public partial class TravelInsuranceTravellerInformaiton5 : ContentPage
	{
		/// <summary>
		/// Runs inside one try block. Any failure, such as a master data id that Find does not
		/// return, stops the method at that point and leaves the pickers partly rebuilt with no
		/// error shown.
		/// </summary>
		private async Task UpdateLanguageAgain()
		{
			try
			{
				// A null list and an empty MasterData both skip the option lists and the restored
				// choices, but the address section below still runs.
				if (MasterDataList != null && MasterDataList.MasterData.Count > 0)
				{
					// Entry "1" feeds two lists: TitleOptionList takes ValueNameEN, while
					// BenefitTitleOptionList takes ValueName from the same values. A null result
					// from Find throws on the next line and ends the method through the outer
					// catch.
					MFAOMasterDataValueEntity titlels2 = MasterDataList.MasterData.Find((MFAOMasterDataValueEntity x) => x.MasterDataID == "1");
					TitleOptionList = new ObservableCollection<string>(titlels2.MasterDataValue.ListOfValues.Select((ListOfValueEntity x) => x.ValueNameEN));
					// New collection instances are assigned, so this OnPropertyChanged call with
					// the property name is what makes bindings pick up the rebuilt list.
					OnPropertyChanged("TitleOptionList");
					BenefitTitleOptionList = new ObservableCollection<string>(titlels2.MasterDataValue.ListOfValues.Select((ListOfValueEntity x) => x.ValueName));
					OnPropertyChanged("BenefitTitleOptionList");
					// Benefit is kept in a field because its ListOfValues is used again below to
					// map the saved benefit code to a display name.
					Benefit = MasterDataList.MasterData.Find((MFAOMasterDataValueEntity x) => x.MasterDataID == "4");
					BenefitOptionList = new ObservableCollection<string>(Benefit.MasterDataValue.ListOfValues.Select((ListOfValueEntity x) => x.ValueName));
					OnPropertyChanged("BenefitOptionList");
					MFAOMasterDataValueEntity titlels = MasterDataList.MasterData.Find((MFAOMasterDataValueEntity x) => x.MasterDataID == "5");
					TaxAddressOptionList = new ObservableCollection<string>(titlels.MasterDataValue.ListOfValues.Select((ListOfValueEntity x) => x.ValueName));
					OnPropertyChanged("TaxAddressOptionList");
					// Saved choices are restored only when traveller 5 already has a title. The
					// index of each saved text is looked up in the freshly rebuilt list.
					if (!ExtentionStaticClass.IsNullOrEmpty(TAInfo.Title5))
					{
						Title.SelectedIndex = IndexOfDisplay(TitleOptionList, TAInfo.Title5);
						// When BnfLaw5 is false, the BenefitOther section is shown and its title
						// picker is restored from BnfTitle5, searched in TitleOptionList.
						if (!TAInfo.BnfLaw5)
						{
							BenefitOther.IsVisible = true;
							TitleOther.SelectedIndex = IndexOfDisplay(TitleOptionList, TAInfo.BnfTitle5);
						}
						// The tax address type comes from TaxTraverller5.Taxtype and is matched
						// against the list built from entry "5".
						TaxAddressPicker.SelectedIndex = IndexOfDisplay(TaxAddressOptionList, TADetailModel.Current.TaxTraverller5.Taxtype);
						// The saved benefit code is mapped to its display name before the index
						// search. An unknown code makes Find return null, and the picker is left as it is.
						ListOfValueEntity benefit5 = Benefit.MasterDataValue.ListOfValues.Find((ListOfValueEntity x) => x.ListOfValueID == TADetailModel.Current.benefitcode5);
						if (benefit5 != null)
							PersonalBenefit.SelectedIndex = IndexOfDisplay(BenefitOptionList, benefit5.ValueName);
					}
				}
				// The address section depends only on MasterAddress, not on MasterDataList.
				if (MasterAddress != null)
				{
					// Each level's selection is cleared and its picker loaded before its handler
					// is attached. The next level is then loaded from that cleared parent.
					SelectObjProvince = null;
					LoadPickerOfProvince(PickerAddressProvince.ctrPicker, MasterAddress.Provinces, isAddPleaseSelect: true);
					// Handler for the personal province picker. The finally block runs even when
					// the lookup throws, so the label, the lower pickers and the enabled states
					// are refreshed on every change.
					PickerAddressProvince.ctrPicker.SelectedIndexChanged += delegate (object sender, EventArgs e)
					{
						string text = "";
						try
						{
							Picker picker4 = sender as Picker;
							// The text is empty when the index is outside the items, for example
							// SelectedIndex -1 after a reload, or index 5 with only 5 items; an
							// empty name is then passed to GetProvince.
							text = ((picker4.SelectedIndex <= -1 || picker4.SelectedIndex >= picker4.Items.Count) ? "" : Helper.Trim(picker4.Items[picker4.SelectedIndex]));
							SelectObjProvince = GetProvince(MasterAddress.Provinces, text, false);
						}
						catch (Exception)
						{
						}
						finally
						{
							PickerAddressProvince.lblDisplayData.Text = text;
							// The Amphur picker is reloaded from the new province and set to index
							// 0, which can run its own handler. SelectObjAmphur, read on the next
							// reload, is whatever value is current at that point.
							LoadPickerOfDistrict(PickerAddressAmphur.ctrPicker, SelectObjProvince, true);
							PickerAddressAmphur.ctrPicker.SelectedIndex = 0;
							LoadPickerOfSubDistrict(PickerAddressDistrict.ctrPicker, SelectObjAmphur, true);
							PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
							PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
							// Enabling rule: a level is enabled only when the level above resolved
							// to an object. For example, a province that GetProvince could not
							// find leaves the Amphur picker disabled.
							PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
							PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
							PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;
							ChangeColorButton();
						}
					};
					SelectObjAmphur = null;
					LoadPickerOfDistrict(PickerAddressAmphur.ctrPicker, SelectObjProvince, true);
					// Same pattern one level down: the chosen text is resolved within
					// SelectObjProvince, and only the pickers below are reloaded and reset.
					PickerAddressAmphur.ctrPicker.SelectedIndexChanged += delegate (object sender, EventArgs e)
					{
						string text3 = "";
						try
						{
							Picker picker3 = sender as Picker;
							text3 = ((picker3.SelectedIndex <= -1 || picker3.SelectedIndex >= picker3.Items.Count) ? "" : Helper.Trim(picker3.Items[picker3.SelectedIndex]));
							SelectObjAmphur = GetDistrict(SelectObjProvince, text3, false);
						}
						catch (Exception)
						{
						}
						finally
						{
							PickerAddressAmphur.lblDisplayData.Text = text3;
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
					// The subdistrict handler reloads only the zip code picker, using the resolved
					// SelectObjDistrict.
					PickerAddressDistrict.ctrPicker.SelectedIndexChanged += delegate (object sender, EventArgs e)
					{
						string selectedText3 = "";
						try
						{
							Picker picker2 = sender as Picker;
							selectedText3 = ((picker2.SelectedIndex <= -1 || picker2.SelectedIndex >= picker2.Items.Count) ? "" : Helper.Trim(picker2.Items[picker2.SelectedIndex]));
							SelectObjDistrict = GetSubDistrict(SelectObjAmphur, selectedText3, false);
						}
						catch (Exception)
						{
						}
						finally
						{
							PickerAddressDistrict.lblDisplayData.Text = selectedText3;
							LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
							PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
							PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
							PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
							PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;
							ChangeColorButton();
						}
					};
					// SelectObjZipCode is a flag, not an object. It is true when the chosen text
					// parses as an int: "12345" gives true, and the empty text from index -1 gives
					// false.
					SelectObjZipCode = false;
					LoadPickerOfZipCode(PickerAddressZipCode.ctrPicker, SelectObjDistrict, true);
					PickerAddressZipCode.ctrPicker.SelectedIndexChanged += delegate (object sender, EventArgs e)
					{
						string text = "";
						try
						{
							Picker picker = sender as Picker;
							text = ((picker.SelectedIndex <= -1 || picker.SelectedIndex >= picker.Items.Count) ? "" : Helper.Trim(picker.Items[picker.SelectedIndex]));
							int result;
							SelectObjZipCode = int.TryParse(text, out result);
						}
						catch (Exception)
						{
						}
						finally
						{
							PickerAddressZipCode.lblDisplayData.Text = text;
							PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
							PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
							PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;
							ChangeColorButton();
						}
					};
					// With every handler attached, the pickers are set to index 0 top-down, so the
					// chain starts from the first entries and the enabled states match the
					// resolved selections.
					PickerAddressProvince.ctrPicker.SelectedIndex = 0;
					PickerAddressAmphur.ctrPicker.SelectedIndex = 0;
					PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
					PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
					PickerAddressAmphur.IsEnabled = SelectObjProvince != null;
					PickerAddressDistrict.IsEnabled = SelectObjAmphur != null;
					PickerAddressZipCode.IsEnabled = SelectObjDistrict != null;
					// The tax address chain repeats the same steps with its own "2" pickers and
					// selections. Apart from ChangeColorButton, its handlers touch only that
					// state, never the personal address fields.
					SelectObjProvince2 = null;
					LoadPickerOfProvince(PickerAddressProvince2.ctrPicker, MasterAddress.Provinces, isAddPleaseSelect: true);
					PickerAddressProvince2.ctrPicker.SelectedIndexChanged += delegate (object sender, EventArgs e)
					{
						string text2 = "";
						try
						{
							Picker picker6 = sender as Picker;
							text2 = ((picker6.SelectedIndex <= -1 || picker6.SelectedIndex >= picker6.Items.Count) ? "" : Helper.Trim(picker6.Items[picker6.SelectedIndex]));
							SelectObjProvince2 = GetProvince(MasterAddress.Provinces, text2, false);
						}
						catch (Exception)
						{
						}
						finally
						{
							PickerAddressProvince2.lblDisplayData.Text = text2;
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
					PickerAddressAmphur2.ctrPicker.SelectedIndexChanged += delegate (object sender, EventArgs e)
					{
						string selectedText2 = "";
						try
						{
							Picker picker5 = sender as Picker;
							selectedText2 = ((picker5.SelectedIndex <= -1 || picker5.SelectedIndex >= picker5.Items.Count) ? "" : Helper.Trim(picker5.Items[picker5.SelectedIndex]));
							SelectObjAmphur2 = GetDistrict(SelectObjProvince2, selectedText2, false);
						}
						catch (Exception)
						{
						}
						finally
						{
							PickerAddressAmphur2.lblDisplayData.Text = selectedText2;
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
					PickerAddressDistrict2.ctrPicker.SelectedIndexChanged += delegate (object sender, EventArgs e)
					{
						string selectedText = "";
						try
						{
							Picker picker4 = sender as Picker;
							selectedText = ((picker4.SelectedIndex <= -1 || picker4.SelectedIndex >= picker4.Items.Count) ? "" : Helper.Trim(picker4.Items[picker4.SelectedIndex]));
							SelectObjDistrict2 = GetSubDistrict(SelectObjAmphur2, selectedText, false);
						}
						catch (Exception)
						{
						}
						finally
						{
							PickerAddressDistrict2.lblDisplayData.Text = selectedText;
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
					PickerAddressZipcode2.ctrPicker.SelectedIndexChanged += delegate (object sender, EventArgs e)
					{
						string text = "";
						try
						{
							Picker picker = sender as Picker;
							text = ((picker.SelectedIndex <= -1 || picker.SelectedIndex >= picker.Items.Count) ? "" : Helper.Trim(picker.Items[picker.SelectedIndex]));
							int result;
							SelectObjZipCode2 = int.TryParse(text, out result);
						}
						catch (Exception)
						{
						}
						finally
						{
							PickerAddressZipcode2.lblDisplayData.Text = text;
							PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
							PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
							PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;
							ChangeColorButton();
						}
					};
					PickerAddressProvince2.ctrPicker.SelectedIndex = 0;
					PickerAddressAmphur2.ctrPicker.SelectedIndex = 0;
					PickerAddressDistrict2.ctrPicker.SelectedIndex = 0;
					PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;
					PickerAddressAmphur2.IsEnabled = SelectObjProvince2 != null;
					PickerAddressDistrict2.IsEnabled = SelectObjAmphur2 != null;
					PickerAddressZipcode2.IsEnabled = SelectObjDistrict2 != null;
					// On first load, the saved address is set top-down. Each assignment that
					// changes an index runs that picker's handler, which reloads the next picker,
					// so the following IndexOfDisplay searches freshly loaded items. Setting a
					// lower level first would lose that choice when the level above resets it to
					// 0.
					if (IsFirstLoad)
					{
						if (!ExtentionStaticClass.IsNullOrEmpty(TAInfo.Title5))
						{
							PickerAddressProvince.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressProvince.ctrPicker.Items, TADetailModel.Current.Traverller5.Province);
							PickerAddressAmphur.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressAmphur.ctrPicker.Items, TADetailModel.Current.Traverller5.District);
							PickerAddressDistrict.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressDistrict.ctrPicker.Items, TADetailModel.Current.Traverller5.SubDistrict);
							PickerAddressZipCode.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressZipCode.ctrPicker.Items, TADetailModel.Current.Traverller5.ZipCode);
							// TaxAddress decides whether the tax address section is shown and its
							// chain restored from TaxTraverller5.
							if (TaxAddress)
							{
								PersonalTaxAddress.IsVisible = true;
								PickerAddressProvince2.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressProvince2.ctrPicker.Items, TADetailModel.Current.TaxTraverller5.Province);
								PickerAddressAmphur2.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressAmphur2.ctrPicker.Items, TADetailModel.Current.TaxTraverller5.District);
								PickerAddressDistrict2.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressDistrict2.ctrPicker.Items, TADetailModel.Current.TaxTraverller5.SubDistrict);
								PickerAddressZipcode2.ctrPicker.SelectedIndex = IndexOfDisplay(PickerAddressZipcode2.ctrPicker.Items, TADetailModel.Current.TaxTraverller5.ZipCode);
							}
						}
						else
						{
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
