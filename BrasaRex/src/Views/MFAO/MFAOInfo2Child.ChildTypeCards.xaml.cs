/*
 * Three handlers keep each of three child ID-card-type pickers in step with a stored card-type
 * code and with the keyboard of the matching citizen-ID entry. On a real selection, the handler
 * looks up the chosen label in master-data entry "12" and stores its value ID. It then picks a
 * numeric keyboard when that ID is "01" and the default keyboard otherwise. With no selection or
 * no loaded data, it restores the picker from the stored code when the page's info has a card
 * type, or else clears the code. Any exception is caught and ignored, so failed lookups leave the
 * state unchanged.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.Helpers;
using BrasaRex.Views;
using Plugin.Permissions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using Xamarin.Forms.Maps;
using Xamarin.Essentials;
using ZXing.Net.Mobile.Forms;
using Rg.Plugins.Popup.Contracts;
using BrasaRex.Views.Custom;
using SkiaSharp;

namespace BrasaRex.Views.MFAO {
    public partial class MFAOInfo2Child : ContentPage {
        /// <summary>
        /// Handles the first slot; index 0 is treated as no selection, and a real choice needs
        /// master data already loaded into LOVData.
        /// </summary>
        private void ChildTypeCard1_OnSelectedIndexChanged(object sender, BrasaRex.Views.Custom.SelectedIndexChangedEventArgs e) {
            try {
                if (e.SelectedIndex > 0 & LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0) {
                    MFAOMasterDataValueEntity TypeCardValueOption = LOVData.MasterData.Find(x => x.MasterDataID == "12");
                    // The picker index is used directly into TypeCardOptionList, so that list must
                    // share the picker's order, including the entry at index 0.
                    string typeCardSelected = TypeCardOptionList[e.SelectedIndex];
                    // The match is by display name, so a label missing from the list gives null
                    // and the next line throws, which the catch absorbs.
                    var result = TypeCardValueOption.MasterDataValue.ListOfValues.Find(x => x.ValueName == typeCardSelected);
                    TxtChildTypeCard1 = result.ListOfValueID;
                    if (TxtChildTypeCard1 == "01") {
                        EntryChildCitizenId1.EntryKeyborad = Keyboard.Numeric;
                    } else {
                        EntryChildCitizenId1.EntryKeyborad = Keyboard.Default;
                    }
                } else if (MFAOInfo.ChildTypeCard1 != null) {
                    // The stored code is parsed as a number to become the picker index, e.g. "03"
                    // selects index 3.
                    PickerTypeCard1.SelectedIndex = Convert.ToInt32(TxtChildTypeCard1); 
                } else {
                    this.TxtChildTypeCard1 = null;
                }
            } catch (Exception) {

            }
        }

        /// <summary>
        /// Same steps as the first slot, but for the second card type, entry and picker.
        /// </summary>
        private void ChildTypeCard2_OnSelectedIndexChanged(object sender, BrasaRex.Views.Custom.SelectedIndexChangedEventArgs e) {
            try {
                if (e.SelectedIndex > 0 & LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0) {
                    MFAOMasterDataValueEntity TypeCardValueOption = LOVData.MasterData.Find(x => x.MasterDataID == "12");
                    string typeCardSelected = TypeCardOptionList[e.SelectedIndex];
                    var result = TypeCardValueOption.MasterDataValue.ListOfValues.Find(x => x.ValueName == typeCardSelected);
                    TxtChildTypeCard2 = result.ListOfValueID;
                    if (TxtChildTypeCard2 == "01") {
                        EntryChildCitizenId2.EntryKeyborad = Keyboard.Numeric;
                    } else {
                        EntryChildCitizenId2.EntryKeyborad = Keyboard.Default;
                    }
                } else if (MFAOInfo.ChildTypeCard2 != null) {
                    // As in the first slot, code "02" would restore index 2.
                    PickerTypeCard2.SelectedIndex = Convert.ToInt32(TxtChildTypeCard2);
                } else {
                    this.TxtChildTypeCard2 = null;
                }
            } catch (Exception) {

            }
        }
        /// <summary>
        /// Same steps again for the third slot.
        /// </summary>
        private void ChildTypeCard3_OnSelectedIndexChanged(object sender, BrasaRex.Views.Custom.SelectedIndexChangedEventArgs e) {
            try {
                if (e.SelectedIndex > 0 & LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0) {
                    MFAOMasterDataValueEntity TypeCardValueOption = LOVData.MasterData.Find(x => x.MasterDataID == "12");
                    string typeCardSelected = TypeCardOptionList[e.SelectedIndex];
                    var result = TypeCardValueOption.MasterDataValue.ListOfValues.Find(x => x.ValueName == typeCardSelected);
                    TxtChildTypeCard3 = result.ListOfValueID;
                    if (TxtChildTypeCard3 == "01") {
                        EntryChildCitizenId3.EntryKeyborad = Keyboard.Numeric;
                    } else {
                        EntryChildCitizenId3.EntryKeyborad = Keyboard.Default;
                    }
                } else if (MFAOInfo.ChildTypeCard3 != null) {
                    PickerTypeCard3.SelectedIndex = Convert.ToInt32(TxtChildTypeCard3);
                } else {
                    this.TxtChildTypeCard3 = null;
                }
            } catch (Exception) {

            }
        }
    }
}
