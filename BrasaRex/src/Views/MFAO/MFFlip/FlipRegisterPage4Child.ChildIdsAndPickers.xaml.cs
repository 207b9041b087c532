/*
 * Handles edits to the second and third child ID entries and selection changes on the three child
 * title pickers and three child card-type pickers of this page. Each handler first posts a
 * tracking element through PrinoMex.Current. It then turns the picker choice into a list-of-values
 * ID taken from LOVData master data, using set "8" for titles and set "12" for card types, and
 * stores it in the matching TxtChild property. The stored card type decides how the ID text is
 * cleaned: "01" gives dashed digits and other types give letters and digits. Exceptions are caught
 * and discarded, so a failed lookup leaves earlier values in place.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using System;
using System.Text;
using Xamarin.Forms;

namespace BrasaRex.Views.MFAO.MFFlip
{
    public partial class FlipRegisterPage4Child : ContentPage
    {
        /// <summary>
        /// Rewrites TxtChildCitizenId2 into the format that TxtChildTypeCard2 calls for. The
        /// handler's own write-back can raise this event again, so laserIdUpdating2 is set first to
        /// make any nested call skip the work.
        /// </summary>
        private void EntryChildCitizenId2_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation4ChildCitizenId2", "Y");
                if (!laserIdUpdating2)
                {
                    laserIdUpdating2 = true;

                    // Card type "01" keeps only the digits 0 to 9, so pasted dashes, spaces and
                    // letters are all dropped before the dashes are rebuilt.
                    if (TxtChildTypeCard2 == "01")
                    {
                        StringBuilder srcField = new StringBuilder();
                        foreach (char c in TxtChildCitizenId2)
                        {
                            if ((c >= '0' && c <= '9'))
                            {
                                srcField.Append(c);
                            }

                        }
                        string laserId = srcField.ToString();
                        //Remove
                        laserId = laserId.Replace("-", "");
                        //Format
                        if (laserId.Length > 13)
                        {
                            // Caps the input at 13 digits. The dashes are then inserted from the
                            // right end first, so each insert position still counts digits only.
                            // Example: "1234567890123" becomes "123456789012-3", then
                            // "1234567890-12-3", then "12345-67890-12-3", then
                            // "1-2345-67890-12-3".
                            laserId = laserId.Remove(13);
                        }
                        if (laserId.Length > 12)
                        {
                            laserId = laserId.Insert(12, "-");
                        }
                        if (laserId.Length > 10)
                        {
                            laserId = laserId.Insert(10, "-");
                        }
                        if (laserId.Length > 5)
                        {
                            laserId = laserId.Insert(5, "-");
                        }
                        // On partial input only the matching inserts run. Example: "123456" has 6
                        // characters, so it gets "12345-6" and then "1-2345-6".
                        if (laserId.Length > 1)
                        {
                            laserId = laserId.Insert(1, "-");
                        }
                        // The text is written only when it differs, so text that is already
                        // formatted causes no extra write.
                        if (laserId != TxtChildCitizenId2)
                        {
                            TxtChildCitizenId2 = laserId;
                        }
                    }
                    else
                    {
                        StringBuilder srcField = new StringBuilder();
                        foreach (char c in TxtChildCitizenId2)
                        {
                            // Any other card type keeps ASCII letters and digits only, so dashes,
                            // spaces and other symbols are removed.
                            if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z'))
                            {
                                srcField.Append(c);
                            }

                        }
                        string laserId = srcField.ToString();
                        // Filtering can only remove characters, so equal lengths mean nothing was
                        // dropped and no write is needed.
                        if (TxtChildCitizenId2.Length != laserId.Length)
                        {
                            TxtChildCitizenId2 = laserId;
                        }
                        // The 20-character cap is applied after filtering. Example: 25 letters and
                        // digits are cut to the first 20.
                        if (TxtChildCitizenId2.Length > 20)
                        {
                            TxtChildCitizenId2 = TxtChildCitizenId2.Remove(20);
                        }
                    }

                    laserIdUpdating2 = false;
                }
            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// Does the same as the second-child handler, but for TxtChildCitizenId3 and
        /// TxtChildTypeCard3, with its own laserIdUpdating3 guard.
        /// </summary>
        private void EntryChildCitizenId3_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation4ChildCitizenId3", "Y");
                if (!laserIdUpdating3)
                {
                    laserIdUpdating3 = true;

                    if (TxtChildTypeCard3 == "01")
                    {
                        StringBuilder srcField = new StringBuilder();
                        foreach (char c in TxtChildCitizenId3)
                        {
                            if ((c >= '0' && c <= '9'))
                            {
                                srcField.Append(c);
                            }

                        }
                        string laserId = srcField.ToString();
                        //Remove
                        laserId = laserId.Replace("-", "");
                        //Format
                        if (laserId.Length > 13)
                        {
                            laserId = laserId.Remove(13);
                        }
                        if (laserId.Length > 12)
                        {
                            laserId = laserId.Insert(12, "-");
                        }
                        if (laserId.Length > 10)
                        {
                            laserId = laserId.Insert(10, "-");
                        }
                        if (laserId.Length > 5)
                        {
                            laserId = laserId.Insert(5, "-");
                        }
                        if (laserId.Length > 1)
                        {
                            laserId = laserId.Insert(1, "-");
                        }
                        if (laserId != TxtChildCitizenId3)
                        {
                            TxtChildCitizenId3 = laserId;
                        }
                    }
                    else
                    {
                        StringBuilder srcField = new StringBuilder();
                        foreach (char c in TxtChildCitizenId3)
                        {
                            if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z'))
                            {
                                srcField.Append(c);
                            }

                        }
                        string laserId = srcField.ToString();
                        if (TxtChildCitizenId3.Length != laserId.Length)
                        {
                            TxtChildCitizenId3 = laserId;
                        }
                        if (TxtChildCitizenId3.Length > 20)
                        {
                            TxtChildCitizenId3 = TxtChildCitizenId3.Remove(20);
                        }
                    }
                    laserIdUpdating3 = false;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Maps the first child's title picker to a title ID and shows or hides the free-text
        /// "other" title field.
        /// </summary>
        private void ChildTitle1_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation4ChildTitle1", "Y");
                // Index 0 counts as no selection and falls to the else branch, which clears the
                // ID. The LOVData checks keep the lookup from running before the master data has
                // loaded.
                if (e.SelectedIndex > 0 & LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0)
                {
                    // Set "8" holds the titles. The picked display name from TitleOptionList at
                    // the same index is looked up by ValueName to get its ListOfValueID. If either
                    // Find returns null, the exception is swallowed and TxtChildTitle1 keeps its
                    // old value.
                    MFAOMasterDataValueEntity masterData = LOVData.MasterData.Find(x => x.MasterDataID == "8");
                    string titleSelected = TitleOptionList[e.SelectedIndex];
                    ListOfValueEntity referenceValue = masterData.MasterDataValue.ListOfValues.Find(x => x.ValueName == titleSelected);
                    TxtChildTitle1 = referenceValue.ListOfValueID;
                }
                else
                {
                    TxtChildTitle1 = null;
                }
                // Title ID "6" shows the "other" entry. Any other ID hides it and blanks its text,
                // so a stale "other" value is not kept with a different title.
                if (TxtChildTitle1 == "6")
                {
                    STChildTitle1Other.IsVisible = true;

                }
                else
                {
                    STChildTitle1Other.IsVisible = false;
                    TxtChildTitle1Other = "";
                }
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Works like the first-child title handler, but with a fallback for saved data.
        /// </summary>
        private void ChildTitle2_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation4ChildTitle2", "Y");
                if (e.SelectedIndex > 0 & LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0)
                {
                    MFAOMasterDataValueEntity masterData = LOVData.MasterData.Find(x => x.MasterDataID == "8");
                    string titleSelected = TitleOptionList[e.SelectedIndex];
                    ListOfValueEntity referenceValue = masterData.MasterDataValue.ListOfValues.Find(x => x.ValueName == titleSelected);
                    TxtChildTitle2 = referenceValue.ListOfValueID;
                }
                else if (MFAOInfo.MFAODetail.ChildTitleName2 != null)
                {
                    PickerTitle2.SelectedIndex = Convert.ToInt32(TxtChildTitle2);
                }
                else
                {
                    TxtChildTitle2 = null;
                }
                if (TxtChildTitle2 == "6")
                {
                    STChildTitle2Other.IsVisible = true;

                }
                else
                {
                    STChildTitle2Other.IsVisible = false;
                    TxtChildTitle2Other = "";
                }
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Works the same as the second-child title handler, but uses TxtChildTitle3, PickerTitle3,
        /// STChildTitle3Other and ChildTitleName3.
        /// </summary>
        private void ChildTitle3_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation4ChildTitle3", "Y");
                if (e.SelectedIndex > 0 & LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0)
                {
                    MFAOMasterDataValueEntity masterData = LOVData.MasterData.Find(x => x.MasterDataID == "8");
                    string titleSelected = TitleOptionList[e.SelectedIndex];
                    ListOfValueEntity referenceValue = masterData.MasterDataValue.ListOfValues.Find(x => x.ValueName == titleSelected);
                    TxtChildTitle3 = referenceValue.ListOfValueID;
                }
                else if (MFAOInfo.MFAODetail.ChildTitleName3 != null)
                {
                    PickerTitle3.SelectedIndex = Convert.ToInt32(TxtChildTitle3);
                }
                else
                {
                    TxtChildTitle3 = null;
                }
                if (TxtChildTitle3 == "6")
                {
                    STChildTitle3Other.IsVisible = true;

                }
                else
                {
                    STChildTitle3Other.IsVisible = false;
                    TxtChildTitle3Other = "";
                }
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Maps the first child's card-type picker to an ID from master data set "12" and chooses
        /// the keyboard for that child's ID entry.
        /// </summary>
        private void ChildTypeCard1_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation4ChildTypeCard1", "Y");
                if (e.SelectedIndex > 0 & LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0)
                {
                    MFAOMasterDataValueEntity masterData = LOVData.MasterData.Find(x => x.MasterDataID == "12");
                    string typeCardSelected = TypeCardOptionList[e.SelectedIndex];
                    ListOfValueEntity referenceValue = masterData.MasterDataValue.ListOfValues.Find(x => x.ValueName == typeCardSelected);
                    TxtChildTypeCard1 = referenceValue.ListOfValueID;
                    // The numeric keyboard for type "01" fits the digits-only cleaning that the ID
                    // entry handlers apply to that card type. Other types get the default
                    // keyboard, since they accept letters.
                    if (TxtChildTypeCard1 == "01")
                    {
                        EntryChildCitizenId1.EntryKeyborad = Keyboard.Numeric;
                    }
                    else
                    {
                        EntryChildCitizenId1.EntryKeyborad = Keyboard.Default;
                    }
                }
                else if (MFAOInfo.MFAODetail.ChildTypeCard1 != null)
                {
                    PickerTypeCard1.SelectedIndex = Convert.ToInt32(TxtChildTypeCard1);
                }
                else
                {
                    // Clearing the card type also makes the ID handlers use the letters-and-digits
                    // rule, because only "01" picks the dashed format.
                    TxtChildTypeCard1 = null;
                }
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Works the same as the first-child card-type handler, for TxtChildTypeCard2 and
        /// EntryChildCitizenId2. The value set here decides which branch
        /// EntryChildCitizenId2_TextChanged takes.
        /// </summary>
        private void ChildTypeCard2_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation4ChildTypeCard2", "Y");
                if (e.SelectedIndex > 0 & LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0)
                {
                    MFAOMasterDataValueEntity masterData = LOVData.MasterData.Find(x => x.MasterDataID == "12");
                    string typeCardSelected = TypeCardOptionList[e.SelectedIndex];
                    ListOfValueEntity referenceValue = masterData.MasterDataValue.ListOfValues.Find(x => x.ValueName == typeCardSelected);
                    TxtChildTypeCard2 = referenceValue.ListOfValueID;
                    if (TxtChildTypeCard2 == "01")
                    {
                        EntryChildCitizenId2.EntryKeyborad = Keyboard.Numeric;
                    }
                    else
                    {
                        EntryChildCitizenId2.EntryKeyborad = Keyboard.Default;
                    }
                }
                else if (MFAOInfo.MFAODetail.ChildTypeCard2 != null)
                {
                    PickerTypeCard2.SelectedIndex = Convert.ToInt32(TxtChildTypeCard2);
                }
                else
                {
                    TxtChildTypeCard2 = null;
                }
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Works the same as the first-child card-type handler, for TxtChildTypeCard3 and
        /// EntryChildCitizenId3. The value set here decides the format used by
        /// EntryChildCitizenId3_TextChanged.
        /// </summary>
        private void ChildTypeCard3_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "ClickUpgradeMfPersonalInformation4ChildTypeCard3", "Y");
                if (e.SelectedIndex > 0 & LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0)
                {
                    MFAOMasterDataValueEntity masterData = LOVData.MasterData.Find(x => x.MasterDataID == "12");
                    string typeCardSelected = TypeCardOptionList[e.SelectedIndex];
                    ListOfValueEntity referenceValue = masterData.MasterDataValue.ListOfValues.Find(x => x.ValueName == typeCardSelected);
                    TxtChildTypeCard3 = referenceValue.ListOfValueID;
                    if (TxtChildTypeCard3 == "01")
                    {
                        EntryChildCitizenId3.EntryKeyborad = Keyboard.Numeric;
                    }
                    else
                    {
                        EntryChildCitizenId3.EntryKeyborad = Keyboard.Default;
                    }
                }
                else if (MFAOInfo.MFAODetail.ChildTypeCard3 != null)
                {
                    PickerTypeCard3.SelectedIndex = Convert.ToInt32(TxtChildTypeCard3);
                }
                else
                {
                    TxtChildTypeCard3 = null;
                }
            }
            catch (Exception)
            {

            }

        }
    }
}
