/*
 * Handles the picker and text-entry events for the occupation, position, business, workplace and
 * income fields of a registration page. Each picker handler first posts a tracking element through
 * PrinoMex.Current.PostElement. It then maps the chosen display text back to an entry in the
 * LOVData master list with a given MasterDataID and stores that entry's ListOfValueID in a bound
 * field. Some selections rebuild a dependent option list (positions after occupation, workplaces
 * after workplace group), and "other" codes show or hide a free-text section. Text handlers strip
 * disallowed characters and cap the length at 40, and every handler swallows its exceptions.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.KALibrary;
using BrasaRex.DAL;
using BrasaRex.Views.Custom;
using Xamarin.Essentials;
using System.Text;
using Rg.Plugins.Popup.Services;

namespace BrasaRex.Views.MFAO.MFFlip
{
	public partial class FlipRegisterPage2Personal : ContentPage
	{
		/// <summary>
		/// Resolves the chosen occupation, copies its flags, rebuilds the position list for its
		/// category, and toggles the "other occupation" and position sections.
		/// </summary>
		private void PersonalOccupation_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
		{
			try
			{
				PrinoMex.Current.PostElement("UpgradeMf", "UpgradeMfPersonalInformation2Occupation", "Y");

				// Index 0 is the placeholder text inserted at the top of each list, and -1 means
				// nothing is selected, so only indexes above 0 name a real value.
				if (e.SelectedIndex > 0
					&& LOVData != null
					&& LOVData.MasterData != null
					&& LOVData.MasterData.Count > 0)
				{
					MFAOMasterDataValueEntity OccData = LOVData.MasterData.Find(x => x.MasterDataID == "3");
					string OccupationSelected = OccupationOptionList[e.SelectedIndex];
					// The display name is the only link back to the entry, so if two entries share
					// a name, Find returns the first. If nothing matches, SelectedItem is null,
					// the next line throws, and the catch leaves the fields below unchanged.
					ListOfValueEntity SelectedItem = OccData.MasterDataValue.ListOfValues.Find(x => x.ValueName == OccupationSelected);

					TxtPersonalOccupation = SelectedItem.ListOfValueID;
					TxtPersonalOccupationFlagAddress = SelectedItem.LOVFlagAddress;
					TxtPersonalOccupationFlagType = SelectedItem.LOVFlagType;
					PositionDepartmentName = SelectedItem.PositionDepartment;
					CategoryOcc = SelectedItem.CategoryOcc;

					MFAOMasterDataValueEntity PosData = LOVData.MasterData.Find(x => x.MasterDataID == "16");
					// ToUpper makes the "ALL" test case-insensitive. Both a null category and
					// "ALL"/"all" offer every position, while any other category keeps only
					// positions whose Description equals it.
					if (CategoryOcc != null && CategoryOcc.ToUpper() != "ALL")
					{
						List<ListOfValueEntity> PosByCate = PosData.MasterDataValue.ListOfValues.FindAll(x => x.Description == CategoryOcc);
						PositionNameOptionList = new ObservableCollection<string>(PosByCate.Select(x => x.ValueName));
					}
					else
					{
						PositionNameOptionList = new ObservableCollection<string>(PosData.MasterDataValue.ListOfValues.Select(x => x.ValueName));
					}
					// The placeholder at index 0 keeps list positions aligned with the index > 0
					// checks in PickerPositionName_SelectedIndexChanged.
					PositionNameOptionList.Insert(0, MFAOResources.txtAddSelected);
					// The property now points at a new collection, so the picker's binding has to
					// be told to re-read it.
					OnPropertyChanged("PositionNameOptionList");
				}
				else
				{
					// Only the occupation and position are cleared here. PositionDepartmentName
					// keeps its last value, so the position section below follows the previous
					// real selection.
					TxtPersonalOccupation = null;
					TxtPositionName = null;
				}
				// After a deselection, TxtPersonalOccupation is null here, so the "other" section
				// is hidden unless OccupationOtherCode is also null.
				if (TxtPersonalOccupation == OccupationOtherCode)
				{
					STPersonalOccupationOther.IsVisible = true;
				}
				else
				{
					STPersonalOccupationOther.IsVisible = false;
					TxtPersonalOccupationOther = "";
				}
				// Any value other than true hides the position section and blanks the position
				// text.
				if (PositionDepartmentName == true)
				{
					STPositionName.IsVisible = true;
					MFAOInfo.MFAODetail.PositionDepartment = true;
					// Showing the section refills the position text from the value already held in
					// MFAODetail.
					TxtPositionName = MFAOInfo.MFAODetail.Position;
				}
				else
				{
					STPositionName.IsVisible = false;
					MFAOInfo.MFAODetail.PositionDepartment = false;
					TxtPositionName = "";
				}
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// Stores the chosen position's display name and ID both in the page field and in
		/// MFAOInfo.MFAODetail.
		/// </summary>
		private void PickerPositionName_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
		{
			try
			{
				PrinoMex.Current.PostElement("ApplyMf", "ApplyMfPositionName", "Y");

				if (e.SelectedIndex > 0
					&& LOVData != null
					&& LOVData.MasterData != null
					&& LOVData.MasterData.Count > 0)
				{
					// The master data with ID "16" is the same list the occupation handler
					// filtered to build PositionNameOptionList, so a name taken from that list can
					// be found here.
					MFAOMasterDataValueEntity MasData = LOVData.MasterData.Find(x => x.MasterDataID == "16");
					string IncomeSelected = PositionNameOptionList[e.SelectedIndex];
					ListOfValueEntity SelectedItem = MasData.MasterDataValue.ListOfValues.Find(x => x.ValueName == IncomeSelected);

					TxtPositionName = SelectedItem.ValueName;
					MFAOInfo.MFAODetail.PositionN = SelectedItem.ValueName;
					MFAOInfo.MFAODetail.Position = SelectedItem.ListOfValueID;
				}
				else
				{
					TxtPositionName = null;
				}
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// Maps the business type to its ID and shows the free-text section only for
		/// BusinessTypeOtherCode.
		/// </summary>
		private void PersonalTypeOfBiz_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
		{
			try
			{
				PrinoMex.Current.PostElement("UpgradeMf", "UpgradeMfPersonalInformation2TypeOfBiz", "Y");

				if (e.SelectedIndex > 0
					&& LOVData != null
					&& LOVData.MasterData != null
					&& LOVData.MasterData.Count > 0)
				{
					MFAOMasterDataValueEntity MasData = LOVData.MasterData.Find(x => x.MasterDataID == "4");
					string IncomeSelected = TypeOfBizOptionList[e.SelectedIndex];
					ListOfValueEntity SelectedItem = MasData.MasterDataValue.ListOfValues.Find(x => x.ValueName == IncomeSelected);

					TxtPersonalTypeOfBiz = SelectedItem.ListOfValueID;
				}
				else
				{
					TxtPersonalTypeOfBiz = null;
				}

				if (TxtPersonalTypeOfBiz == BusinessTypeOtherCode)
				{
					STPersonalTypeOfBizOther.IsVisible = true;
				}
				else
				{
					STPersonalTypeOfBizOther.IsVisible = false;
					// Hiding the section also blanks its text, so a value typed earlier is not
					// kept once another type is chosen.
					TxtPersonalTypeOfBizOther = "";
				}
			}
			catch (Exception ex)
			{
				// ignore
			}
		}

		/// <summary>
		/// Stores the workplace group and rebuilds the workplace picker with only the workplaces in
		/// that group.
		/// </summary>
		private void PersonalGroupOfWorkPlaceBusiness_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
		{
			try
			{
				PrinoMex.Current.PostElement("UpgradeMf", "UpgradeMfPersonalInformation2GroupOfWorkPlace", "Y");

				if (e.SelectedIndex > 0
					&& LOVData != null
					&& LOVData.MasterData != null
					&& LOVData.MasterData.Count > 0)
				{
					MFAOMasterDataValueEntity MasData = LOVData.MasterData.Find(x => x.MasterDataID == "14");
					string SelectedValue = GroupOfWorkPlaceBusinessOptionList[e.SelectedIndex];
					ListOfValueEntity SelectedItem = MasData.MasterDataValue.ListOfValues.Find(x => x.ValueName == SelectedValue);

					TxtPersonalGroupOfWorkPlaceBusiness = SelectedItem.ListOfValueID;

					// The group's ID is parsed as a number and matched against each workplace's
					// Order. For example, group ID "2" keeps the entries with Order 2. An ID that
					// is not numeric makes Convert.ToInt32 throw, so the list stays as it was.
					List<ListOfValueEntity> WorkPlaceData = LOVData.MasterData.Find(x => x.MasterDataID == "13")
						.MasterDataValue.ListOfValues.FindAll(x => x.Order == Convert.ToInt32(TxtPersonalGroupOfWorkPlaceBusiness));

					WorkPlaceBusinessOptionList = new ObservableCollection<string>(WorkPlaceData.Select(x => x.ValueName));
					WorkPlaceBusinessOptionList.Insert(0, MFAOResources.txtAddSelected);
					OnPropertyChanged("WorkPlaceBusinessOptionList");
				}
				else
				{
					// Deselecting the group leaves WorkPlaceBusinessOptionList as it is.
					TxtPersonalGroupOfWorkPlaceBusiness = null;
				}
			}
			catch (Exception ex)
			{
				// ignore
			}
		}

		/// <summary>
		/// Reads the selection from WorkPlaceBusinessOptionList, which holds only the filtered
		/// workplaces, and looks the name up in the full list with ID "13".
		/// </summary>
		private void PersonalWorkPlaceBusiness_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
		{
			try
			{
				PrinoMex.Current.PostElement("UpgradeMf", "UpgradeMfPersonalInformation2WorkPlaceBusiness", "Y");

				if (e.SelectedIndex > 0
					&& LOVData != null
					&& LOVData.MasterData != null
					&& LOVData.MasterData.Count > 0)
				{
					MFAOMasterDataValueEntity MasData = LOVData.MasterData.Find(x => x.MasterDataID == "13");
					string SelectedValue = WorkPlaceBusinessOptionList[e.SelectedIndex];
					ListOfValueEntity SelectedItem = MasData.MasterDataValue.ListOfValues.Find(x => x.ValueName == SelectedValue);

					TxtPersonalWorkPlaceBusiness = SelectedItem.ListOfValueID;
				}
				else
				{
					TxtPersonalWorkPlaceBusiness = null;
				}
			}
			catch (Exception ex)
			{
				// ignore
			}
		}

		/// <summary>
		/// Keeps both the income entry's ID and its Description. Deselecting clears both.
		/// </summary>
		private void PersonalIncome_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
		{
			try
			{
				PrinoMex.Current.PostElement("UpgradeMf", "UpgradeMfPersonalInformation2Income", "Y");

				if (e.SelectedIndex > 0
					&& LOVData != null
					&& LOVData.MasterData != null
					&& LOVData.MasterData.Count > 0)
				{
					MFAOMasterDataValueEntity MasData = LOVData.MasterData.Find(x => x.MasterDataID == "5");
					string IncomeSelected = IncomeOptionList[e.SelectedIndex];
					ListOfValueEntity SelectedItem = MasData.MasterDataValue.ListOfValues.Find(x => x.ValueName == IncomeSelected);

					TxtPersonalIncome = SelectedItem.ListOfValueID;
					TxtPersonalIncome2 = SelectedItem.Description;
				}
				else
				{
					TxtPersonalIncome = null;
					TxtPersonalIncome2 = null;
				}
			}
			catch (Exception ex)
			{
				// ignore
			}
		}

		/// <summary>
		/// Maps the country of income to its ID. For CountryOfIncomeOtherCode it shows the extra
		/// section together with its entry icon.
		/// </summary>
		private void PersonalCountryOfIncome_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
		{
			try
			{
				PrinoMex.Current.PostElement("UpgradeMf", "UpgradeMfPersonalInformation2CountryOfIncome", "Y");

				if (e.SelectedIndex > 0
					&& LOVData != null
					&& LOVData.MasterData != null
					&& LOVData.MasterData.Count > 0)
				{
					MFAOMasterDataValueEntity MasData = LOVData.MasterData.Find(x => x.MasterDataID == "6");
					string CountryOfIncomeSelected = CountryOfIncomeOptionList[e.SelectedIndex];
					ListOfValueEntity SelectedItem = MasData.MasterDataValue.ListOfValues.Find(x => x.ValueName == CountryOfIncomeSelected);

					TxtPersonalCountryOfIncome = SelectedItem.ListOfValueID;
				}
				else
				{
					TxtPersonalCountryOfIncome = null;
				}
				if (TxtPersonalCountryOfIncome == CountryOfIncomeOtherCode)
				{
					STPersonalCountryOfIncomeOther.IsVisible = true;
					EntryPersonalCountryOfIncomeOther.IsVisibleIcon = true;
				}
				else
				{
					STPersonalCountryOfIncomeOther.IsVisible = false;
					EntryPersonalCountryOfIncomeOther.IsVisibleIcon = false;
					// Hiding the "other country" section also blanks TxTPleaseSpecify, which is
					// the value the handler below fills.
					TxTPleaseSpecify = "";
				}

			}
			catch (Exception ex)
			{
				// ignore
			}
		}


		/// <summary>
		/// Posts its own tracking element, then looks up the selected value in the master data with
		/// ID "15" and stores that entry's ID in TxTPleaseSpecify.
		/// </summary>
		private void EntryPersonalCountryOfIncomeOther_TextChanged(object sender, SelectedIndexChangedEventArgs e)
		{
			try
			{
				PrinoMex.Current.PostElement("UpgradeMf", "UpgradeMfPersonalInformation2CountryOfIncomeOther", "Y");

				if (e.SelectedIndex > 0
				&& LOVData != null
				&& LOVData.MasterData != null
				&& LOVData.MasterData.Count > 0)
				{
					MFAOMasterDataValueEntity MasData = LOVData.MasterData.Find(x => x.MasterDataID == "15");
					string IncomeSelected = TxtPersonalCountryOfIncomeOther[e.SelectedIndex];
					ListOfValueEntity SelectedItem = MasData.MasterDataValue.ListOfValues.Find(x => x.ValueName == IncomeSelected);

					TxTPleaseSpecify = SelectedItem.ListOfValueID;
				}
				else
				{
					TxTPleaseSpecify = null;
				}
			}
			catch (Exception ex)
			{
				// ignore
			}
		}

		/// <summary>
		/// Maps the source of income to its ID and toggles the free-text section for
		/// SourceOfIncomeOtherCode, blanking it when hidden.
		/// </summary>
		private void PersonalSourceOfIncome_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
		{
			try
			{
				PrinoMex.Current.PostElement("UpgradeMf", "UpgradeMfPersonalInformation2SourceOfIncome", "Y");

				if (e.SelectedIndex > 0
					&& LOVData != null
					&& LOVData.MasterData != null
					&& LOVData.MasterData.Count > 0)
				{
					MFAOMasterDataValueEntity MasData = LOVData.MasterData.Find(x => x.MasterDataID == "7");
					string IncomeSelected = SourceOfIncomeOptionList[e.SelectedIndex];
					ListOfValueEntity SelectedItem = MasData.MasterDataValue.ListOfValues.Find(x => x.ValueName == IncomeSelected);

					TxtPersonalSourceOfIncome = SelectedItem.ListOfValueID;
				}
				else
				{
					TxtPersonalSourceOfIncome = null;
				}

				if (TxtPersonalSourceOfIncome == SourceOfIncomeOtherCode)
				{
					STPersonalSourceOfIncomeOther.IsVisible = true;
				}
				else
				{
					STPersonalSourceOfIncomeOther.IsVisible = false;
					TxtPersonalSourceOfIncomeOther = "";
				}
			}
			catch (Exception ex)
			{
				// ignore
			}
		}

		/// <summary>
		/// Filters the typed "other occupation" text down to allowed characters and at most 40 of
		/// them. The three text handlers below apply the same rule to their own fields.
		/// </summary>
		private void EntryPersonalOccupationOther_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				PrinoMex.Current.PostElement("UpgradeMf", "UpgradeMfPersonalInformation2OccupationOther", "Y");

				StringBuilder sb = new StringBuilder();
				foreach (char Data in TxtPersonalOccupationOther)
				{
					// Kept characters are U+0E01 to U+0E4C and space to 'z'. For example, "Café 1"
					// becomes "Caf 1" because 'é' lies above 'z'. The characters '{', '|', '}' and
					// '~' are dropped for the same reason.
					if ((Data >= '\u0E01' && Data <= '\u0E4C') || (Data >= ' ' && Data <= 'z'))
						sb.Append(Data);
				}
				// The field is assigned only when something was removed, so text that is already
				// valid is not rewritten.
				if (TxtPersonalOccupationOther.Length != sb.ToString().Length)
				{
					TxtPersonalOccupationOther = sb.ToString();
				}
				// Remove(40) keeps the first 40 characters, so 45 typed characters become 40. If
				// the field is null, the foreach above throws first and the catch leaves it
				// unchanged.
				if (TxtPersonalOccupationOther.Length > 40)
				{
					TxtPersonalOccupationOther = TxtPersonalOccupationOther.Remove(40);
				}
			}
			catch (Exception ex)
			{
				// ignore
			}
		}

		/// <summary>
		/// Applies the same character filter and 40-character limit to the workplace name.
		/// </summary>
		private void EntryPersonalWorkPlaceName_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				PrinoMex.Current.PostElement("UpgradeMf", "UpgradeMfPersonalInformation2WorkPlaceName", "Y");

				StringBuilder sb = new StringBuilder();
				foreach (char Data in TxtPersonalWorkPlaceName)
				{
					if ((Data >= '\u0E01' && Data <= '\u0E4C') || (Data >= ' ' && Data <= 'z'))
						sb.Append(Data);
				}
				if (TxtPersonalWorkPlaceName.Length != sb.ToString().Length)
				{
					TxtPersonalWorkPlaceName = sb.ToString();
				}

				if (TxtPersonalWorkPlaceName.Length > 40)
				{
					TxtPersonalWorkPlaceName = TxtPersonalWorkPlaceName.Remove(40);
				}
			}
			catch (Exception ex)
			{
				// ignore
			}
		}

		/// <summary>
		/// Applies the same character filter and 40-character limit to the "other business type"
		/// text.
		/// </summary>
		private void EntryPersonalTypeOfBizOther_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				PrinoMex.Current.PostElement("UpgradeMf", "UpgradeMfPersonalInformation2TypeOfBizOther", "Y");

				StringBuilder sb = new StringBuilder();
				foreach (char Data in TxtPersonalTypeOfBizOther)
				{
					if ((Data >= '\u0E01' && Data <= '\u0E4C') || (Data >= ' ' && Data <= 'z'))
						sb.Append(Data);
				}
				if (TxtPersonalTypeOfBizOther.Length != sb.ToString().Length)
				{
					TxtPersonalTypeOfBizOther = sb.ToString();
				}

				if (TxtPersonalTypeOfBizOther.Length > 40)
				{
					TxtPersonalTypeOfBizOther = TxtPersonalTypeOfBizOther.Remove(40);
				}
			}
			catch (Exception ex)
			{
				// ignore
			}
		}

		/// <summary>
		/// Applies the same character filter and 40-character limit to the "other source of income"
		/// text.
		/// </summary>
		private void EntryPersonalSourceOfIncomeOther_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				PrinoMex.Current.PostElement("UpgradeMf", "UpgradeMfPersonalInformation2SourceOfIncomeOther", "Y");

				StringBuilder sb = new StringBuilder();
				foreach (char Data in TxtPersonalSourceOfIncomeOther)
				{
					if ((Data >= '\u0E01' && Data <= '\u0E4C') || (Data >= ' ' && Data <= 'z'))
						sb.Append(Data);
				}
				if (TxtPersonalSourceOfIncomeOther.Length != sb.ToString().Length)
				{
					TxtPersonalSourceOfIncomeOther = sb.ToString();
				}

				if (TxtPersonalSourceOfIncomeOther.Length > 40)
				{
					TxtPersonalSourceOfIncomeOther = TxtPersonalSourceOfIncomeOther.Remove(40);
				}
			}
			catch (Exception ex)
			{
				// ignore
			}
		}
	}
}
