/*
 * Event handlers for the occupation and income section of a form page. Each picker handler maps
 * the chosen display text back to an entry in LOVData's master data (looked up by a fixed ID
 * string) and stores that entry's ID in a Txt property. Some handlers also rebuild a dependent
 * option list or show and hide an "other" input. The text handlers strip disallowed characters and
 * cut the entry to 40 characters. Every handler first calls PrinoMex.Current.PostElement with a
 * field key and "Y", and an empty catch swallows any exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Resources;
using System.Collections.ObjectModel;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.ViewModels;

namespace BrasaRex.Views.MFAO
{
    public partial class MFAOInfo1Personal_2 : ContentPage
    {
        /// <summary>
        /// Occupation choice drives three later steps: the position list, the "other occupation"
        /// input and the position block. Each follows from the values stored in the first branch.
        /// </summary>
        private void PersonalOccupation_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                // Runs before any validation, so even choosing the placeholder at index 0 or
                // clearing the picker (index -1) makes this call.
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfOccupation", "Y");

                // Index 0 is the placeholder slot, as the Insert(0, txtAddSelected) calls in this
                // file show for the rebuilt lists, so only indexes above 0 are real choices. The
                // single & evaluates both sides, but neither has side effects.
                if (e.SelectedIndex > 0 & (LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0))
                {
                    // Entries are matched by ValueName, the same text shown in the picker. If the
                    // ID or the text is not found, Find returns null, the next dereference throws,
                    // and the empty catch ends the handler with earlier assignments kept.
                    MFAOMasterDataValueEntity DataMasterDataOccupation = LOVData.MasterData.Find(x => x.MasterDataID == "3");
                    string occupationSelected = OccupationOptionList[e.SelectedIndex];
                    ListOfValueEntity DataLovOccupation = DataMasterDataOccupation.MasterDataValue.ListOfValues.Find(x => x.ValueName == occupationSelected);
                    #region Integration
                    TxtPersonalOccupation = DataLovOccupation.ListOfValueID;
                    #endregion
                    TxtPersonalOccupationFlagAddress = DataLovOccupation.LOVFlagAddress;
                    TxtPersonalOccupationFlagType = DataLovOccupation.LOVFlagType;
                    PositionDepartmentName = DataLovOccupation.PositionDepartment;
                    // CategoryOcc filters the position list below. PositionDepartmentName decides
                    // whether the position block is shown at the end of the method.
                    CategoryOcc = DataLovOccupation.CategoryOcc;

                    MFAOMasterDataValueEntity DataMasterDataPositionName = LOVData.MasterData.Find(x => x.MasterDataID == "16");
                    // A null category or "ALL" in any letter case keeps every position. Example:
                    // CategoryOcc "Office" keeps only entries whose Description is exactly
                    // "Office". The Description match is case-sensitive, unlike the "ALL" check.
                    if (CategoryOcc != null && CategoryOcc.ToUpper() != "ALL")
                    {
                        List<ListOfValueEntity> lov = DataMasterDataPositionName.MasterDataValue.ListOfValues.FindAll(x => x.Description == CategoryOcc);
                        PositionNameOptionList = new ObservableCollection<string>(lov.Select(x => x.ValueName));
                    }
                    else
                    {
                        PositionNameOptionList = new ObservableCollection<string>(DataMasterDataPositionName.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                    }

                    // The placeholder goes back at index 0, so picker indexes stay aligned with
                    // the index > 0 checks in PickerPositionName_SelectedIndexChanged.
                    PositionNameOptionList.Insert(0, MFAOResources.txtAddSelected);
                    // A new collection object is assigned, so the change is announced by name for
                    // the bindings to pick up.
                    OnPropertyChanged("PositionNameOptionList");
                }
                else
                {
                    #region Integration
                    // PositionDepartmentName, CategoryOcc and the flag properties are not reset
                    // here. The visibility block below still runs on the previously chosen
                    // occupation's values.
                    TxtPersonalOccupation = null;
                    TxtPositionName = null;
                    #endregion
                }

                // After the reset above, TxtPersonalOccupation is null, so this shows the "other"
                // input only if OccupationOtherCode is also null.
                if (TxtPersonalOccupation == OccupationOtherCode)
                {
                    #region Integration
                    STPersonalOccupationOther.IsVisible = true;
                    #endregion
                }
                else
                {
                    #region Integration
                    STPersonalOccupationOther.IsVisible = false;
                    // Hiding the "other" input also empties its text, so a stale value is not kept
                    // once a different occupation is chosen.
                    TxtPersonalOccupationOther = "";
                    #endregion
                }

                if (PositionDepartmentName)
                {
                    #region Integration
                    STPositionName.IsVisible = true;
                    MFAOInfo.PositionDepartment = true;
                    // Restores the position last picked, which
                    // PickerPositionName_SelectedIndexChanged stored in MFAOInfo.PositionN. This
                    // replaces the null set in the reset branch when the block is shown.
                    TxtPositionName = MFAOInfo.PositionN;
                    #endregion
                }
                else
                {
                    #region Integration
                    STPositionName.IsVisible = false;
                    MFAOInfo.PositionDepartment = false;
                    TxtPositionName = "";
                    #endregion
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Stores the chosen position both on the page and in MFAOInfo, where the occupation
        /// handler reads PositionN back.
        /// </summary>
        private void PickerPositionName_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfPositionName", "Y");

                if (e.SelectedIndex > 0 & (LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0))
                {
                    MFAOMasterDataValueEntity DataMasterDataPositionName = LOVData.MasterData.Find(x => x.MasterDataID == "16");
                    // PositionNameOptionList may be the filtered list built by the occupation
                    // handler. The lookup still searches the full set of entries under ID "16" by
                    // text, so any duplicate ValueName resolves to the first match.
                    string positionSelected = PositionNameOptionList[e.SelectedIndex];
                    ListOfValueEntity DataLovOccupation = DataMasterDataPositionName.MasterDataValue.ListOfValues.Find(x => x.ValueName == positionSelected);
                    #region Integration
                    TxtPositionName = DataLovOccupation.ValueName;
                    MFAOInfo.PositionN = DataLovOccupation.ValueName;
                    // MFAOInfo keeps the display name (PositionN) and the ID (Position)
                    // separately. Only the display name is copied back into TxtPositionName.
                    MFAOInfo.Position = DataLovOccupation.ListOfValueID;
                    #endregion
                }
                else
                {
                    #region Integration
                    // Only the page property is cleared. MFAOInfo.PositionN and Position keep the
                    // last real choice.
                    TxtPositionName = null;
                    #endregion
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same pattern as the occupation handler without the dependent list. Choosing the code in
        /// BusinessTypeOtherCode reveals a free-text input.
        /// </summary>
        private void PersonalTypeOfBiz_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfBusinessType", "Y");

                if (e.SelectedIndex > 0 & (LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0))
                {
                    MFAOMasterDataValueEntity DataMasterDataTypeOfBiz = LOVData.MasterData.Find(x => x.MasterDataID == "4");
                    string typeOfBizSelected = TypeOfBizOptionList[e.SelectedIndex];
                    ListOfValueEntity DataLovTypeOfBiz = DataMasterDataTypeOfBiz.MasterDataValue.ListOfValues.Find(x => x.ValueName == typeOfBizSelected);
                    #region Integration
                    TxtPersonalTypeOfBiz = DataLovTypeOfBiz.ListOfValueID;
                    #endregion
                }
                else
                {
                    #region Integration
                    TxtPersonalTypeOfBiz = null;
                    #endregion
                }

                // A placeholder choice sets TxtPersonalTypeOfBiz to null, which hides the input
                // unless BusinessTypeOtherCode is null too.
                if (TxtPersonalTypeOfBiz == BusinessTypeOtherCode)
                {
                    #region Integration
                    STPersonalTypeOfBizOther.IsVisible = true;
                    #endregion
                }
                else
                {
                    #region Integration
                    STPersonalTypeOfBizOther.IsVisible = false;
                    TxtPersonalTypeOfBizOther = "";
                    #endregion
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Choosing a group rebuilds the list for the workplace picker. This handler makes no
        /// PostElement call.
        /// </summary>
        private void PersonalGroupOfWorkPlaceBusiness_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                if (e.SelectedIndex > 0 & (LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0))
                {
                    MFAOMasterDataValueEntity DataMasterDataGroupOfWorkPlaceBusiness = LOVData.MasterData.Find(x => x.MasterDataID == "14");
                    string GroupOfWorkPlaceBusinessSelected = GroupOfWorkPlaceBusinessOptionList[e.SelectedIndex];
                    ListOfValueEntity DataLovGroupOfWorkPlaceBusiness = DataMasterDataGroupOfWorkPlaceBusiness.MasterDataValue.ListOfValues.Find(x => x.ValueName == GroupOfWorkPlaceBusinessSelected);
                    #region Integration
                    TxtPersonalGroupOfWorkPlaceBusiness = DataLovGroupOfWorkPlaceBusiness.ListOfValueID;
                    #endregion

                    MFAOMasterDataValueEntity DataMasterDataWorkPlaceBusiness = LOVData.MasterData.Find(x => x.MasterDataID == "13");
                    // Child entries (ID "13") belong to a group when their Order equals the
                    // group's ID read as an integer. Example: group ID "2" keeps entries with
                    // Order 2. A non-numeric ID throws FormatException, which the catch swallows
                    // and leaves the old list in place. The conversion runs once per entry inside
                    // the lambda.
                    List<ListOfValueEntity> DataLovWorkPlaceBusiness = DataMasterDataWorkPlaceBusiness.MasterDataValue.ListOfValues.FindAll(x => x.Order == Convert.ToInt32(TxtPersonalGroupOfWorkPlaceBusiness));
                    WorkPlaceBusinessOptionList = new ObservableCollection<string>(DataLovWorkPlaceBusiness.Select(x => x.ValueName));
                    WorkPlaceBusinessOptionList.Insert(0, MFAOResources.txtAddSelected);
                    // The workplace selection already stored in TxtPersonalWorkPlaceBusiness is
                    // not cleared when the list is replaced.
                    OnPropertyChanged("WorkPlaceBusinessOptionList");
                }
                else
                {
                    #region Integration
                    // The dependent WorkPlaceBusinessOptionList is left as it was when the group
                    // is reset.
                    TxtPersonalGroupOfWorkPlaceBusiness = null;
                    #endregion
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Resolves the workplace text against all entries under ID "13", not only the filtered
        /// group.
        /// </summary>
        private void PersonalWorkPlaceBusiness_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                if (e.SelectedIndex > 0 & (LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0))
                {
                    MFAOMasterDataValueEntity DataMasterDataWorkPlaceBusiness = LOVData.MasterData.Find(x => x.MasterDataID == "13");
                    string WorkPlaceBusinessSelected = WorkPlaceBusinessOptionList[e.SelectedIndex];
                    ListOfValueEntity DataLovWorkPlaceBusiness = DataMasterDataWorkPlaceBusiness.MasterDataValue.ListOfValues.Find(x => x.ValueName == WorkPlaceBusinessSelected);
                    #region Integration
                    TxtPersonalWorkPlaceBusiness = DataLovWorkPlaceBusiness.ListOfValueID;
                    #endregion
                }
                else
                {
                    #region Integration
                    TxtPersonalWorkPlaceBusiness = null;
                    #endregion
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keeps two values from one entry: the ID in TxtPersonalIncome and the entry's Description
        /// in TxtPersonalIncome2. Both are cleared together.
        /// </summary>
        private void PersonalIncome_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfSalary", "Y");

                if (e.SelectedIndex > 0 & (LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0))
                {
                    MFAOMasterDataValueEntity DataMasterDataIncome = LOVData.MasterData.Find(x => x.MasterDataID == "5");
                    string incomeSelected = IncomeOptionList[e.SelectedIndex];
                    ListOfValueEntity DataLovIncome = DataMasterDataIncome.MasterDataValue.ListOfValues.Find(x => x.ValueName == incomeSelected);

                    #region Integration
                    TxtPersonalIncome = DataLovIncome.ListOfValueID;
                    TxtPersonalIncome2 = DataLovIncome.Description;
                    #endregion
                }
                else
                {
                    #region Integration
                    TxtPersonalIncome = null;
                    TxtPersonalIncome2 = null;
                    #endregion
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The "other" country code reveals both a container and a second picker handled by
        /// PersonalAllCountryOfIncome_SelectedIndexChanged.
        /// </summary>
        private void PersonalCountryOfIncome_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfIncomeCountry", "Y");

                if (e.SelectedIndex > 0 & (LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0))
                {
                    MFAOMasterDataValueEntity DataMasterDataCountryOfIncome = LOVData.MasterData.Find(x => x.MasterDataID == "6");
                    string countryOfIncomeSelected = CountryOfIncomeOptionList[e.SelectedIndex];
                    ListOfValueEntity DataLovCountryOfIncome = DataMasterDataCountryOfIncome.MasterDataValue.ListOfValues.Find(x => x.ValueName == countryOfIncomeSelected);
                    #region Integration
                    TxtPersonalCountryOfIncome = DataLovCountryOfIncome.ListOfValueID;
                    #endregion
                }
                else
                {
                    #region Integration
                    TxtPersonalCountryOfIncome = null;
                    #endregion
                }

                if (TxtPersonalCountryOfIncome == CountryOfIncomeOtherCode)
                {
                    #region Integration
                    STPersonalCountryOfIncomeOther.IsVisible = true;
                    PickerAllCountryOfIncome.IsVisible = true;
                    #endregion
                }
                else
                {
                    #region Integration
                    // Unlike the occupation, business type and source "other" branches, nothing is
                    // cleared when hiding. TxtCountryIncomeOther keeps its last value.
                    STPersonalCountryOfIncomeOther.IsVisible = false;
                    PickerAllCountryOfIncome.IsVisible = false;
                    #endregion
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same pattern as business type. SourceOfIncomeOtherCode reveals a free-text input, and
        /// any other choice empties that input.
        /// </summary>
        private void PersonalSourceOfIncome_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfSourceOfIncome", "Y");

                if (e.SelectedIndex > 0 & (LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0))
                {
                    MFAOMasterDataValueEntity DataMasterDataSourceOfIncome = LOVData.MasterData.Find(x => x.MasterDataID == "7");
                    string sourceOfIncomeSelected = SourceOfIncomeOptionList[e.SelectedIndex];
                    ListOfValueEntity DataLovSourceOfIncome = DataMasterDataSourceOfIncome.MasterDataValue.ListOfValues.Find(x => x.ValueName == sourceOfIncomeSelected);
                    #region Integration
                    TxtPersonalSourceOfIncome = DataLovSourceOfIncome.ListOfValueID;
                    #endregion
                }
                else
                {
                    #region Integration
                    TxtPersonalSourceOfIncome = null;
                    #endregion
                }

                if (TxtPersonalSourceOfIncome == SourceOfIncomeOtherCode)
                {
                    #region Integration
                    STPersonalSourceOfIncomeOther.IsVisible = true;
                    #endregion
                }
                else
                {
                    #region Integration
                    STPersonalSourceOfIncomeOther.IsVisible = false;
                    TxtPersonalSourceOfIncomeOther = "";
                    #endregion
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Filters the typed text down to the allowed code ranges, then limits it to 40 characters.
        /// The three TextChanged handlers below repeat this with their own property and PostElement
        /// key.
        /// </summary>
        private void EntryPersonalOccupationOther_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfOccupationOther", "Y");

                var filteredText = new StringBuilder();
                // The range 32..122 runs from space to lowercase 'z' in ASCII, so characters such
                // as '{', '|', '}' and '~' are dropped. Example: "A1{b" becomes "A1b". A null
                // property makes the foreach throw, and the catch swallows it.
                foreach (var c in TxtPersonalOccupationOther)
                {
                    // Eng || Thai
                    if ((c >= 3585 && c <= 3660) || (c >= 32 && c <= 122))
                    {
                        filteredText.Append(c);
                    }
                }

                // Writes back only when a character was removed, so unchanged text is not
                // reassigned.
                if (TxtPersonalOccupationOther.Length != filteredText.ToString().Length)
                {
                    TxtPersonalOccupationOther = filteredText.ToString();
                }

                if (TxtPersonalOccupationOther.Length > 40)
                {
                    // Remove(40) keeps the first 40 characters. Example: a 45-character entry
                    // loses its last 5. Filtering runs first, so the limit counts only kept
                    // characters.
                    TxtPersonalOccupationOther = TxtPersonalOccupationOther.Remove(40);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same filter and 40-character limit, applied to the workplace name with the
        /// "ApplyMfOffice" key.
        /// </summary>
        private void EntryPersonalWorkPlaceName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfOffice", "Y");

                var filteredText = new StringBuilder();
                foreach (var c in TxtPersonalWorkPlaceName)
                {
                    // Eng || Thai
                    if ((c >= 3585 && c <= 3660) || (c >= 32 && c <= 122))
                    {
                        filteredText.Append(c);
                    }
                }

                if (TxtPersonalWorkPlaceName.Length != filteredText.ToString().Length)
                {
                    TxtPersonalWorkPlaceName = filteredText.ToString();
                }

                if (TxtPersonalWorkPlaceName.Length > 40)
                {
                    TxtPersonalWorkPlaceName = TxtPersonalWorkPlaceName.Remove(40);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same filter and limit, applied to the "other" business type text.
        /// </summary>
        private void EntryPersonalTypeOfBizOther_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfBusinessTypeOther", "Y");

                var filteredText = new StringBuilder();
                foreach (var c in TxtPersonalTypeOfBizOther)
                {
                    // Eng || Thai
                    if ((c >= 3585 && c <= 3660) || (c >= 32 && c <= 122))
                    {
                        filteredText.Append(c);
                    }
                }

                if (TxtPersonalTypeOfBizOther.Length != filteredText.ToString().Length)
                {
                    TxtPersonalTypeOfBizOther = filteredText.ToString();
                }

                if (TxtPersonalTypeOfBizOther.Length > 40)
                {
                    TxtPersonalTypeOfBizOther = TxtPersonalTypeOfBizOther.Remove(40);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same filter and limit, applied to the "other" source of income text.
        /// </summary>
        private void EntryPersonalSourceOfIncomeOther_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfSourceOfIncomeOther", "Y");

                var filteredText = new StringBuilder();
                foreach (var c in TxtPersonalSourceOfIncomeOther)
                {
                    // Eng || Thai
                    if ((c >= 3585 && c <= 3660) || (c >= 32 && c <= 122))
                    {
                        filteredText.Append(c);
                    }
                }

                if (TxtPersonalSourceOfIncomeOther.Length != filteredText.ToString().Length)
                {
                    TxtPersonalSourceOfIncomeOther = filteredText.ToString();
                }

                if (TxtPersonalSourceOfIncomeOther.Length > 40)
                {
                    TxtPersonalSourceOfIncomeOther = TxtPersonalSourceOfIncomeOther.Remove(40);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Resolves the country picked from AllCountryList against master data ID "15". It posts
        /// the same "ApplyMfSalary" key as the income handler.
        /// </summary>
        private void PersonalAllCountryOfIncome_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfSalary", "Y");

                if (e.SelectedIndex > 0 & (LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0))
                {
                    MFAOMasterDataValueEntity DataMasterDataCountryOfIncome = LOVData.MasterData.Find(x => x.MasterDataID == "15");
                    // AllCountryList is indexed directly, so it must carry a placeholder at index
                    // 0 for the index > 0 check to line up.
                    string countrySelected = AllCountryList[e.SelectedIndex];
                    ListOfValueEntity DataLovCountryIncomeOther = DataMasterDataCountryOfIncome.MasterDataValue.ListOfValues.Find(x => x.ValueName == countrySelected);

                    #region Integration
                    TxtCountryIncomeOther = DataLovCountryIncomeOther.ListOfValueID;
                    #endregion
                }
                else
                {
                    #region Integration
                    // Selecting the placeholder clears the stored country. Hiding the picker in
                    // the country handler does not clear it.
                    TxtCountryIncomeOther = null;
                    #endregion
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
