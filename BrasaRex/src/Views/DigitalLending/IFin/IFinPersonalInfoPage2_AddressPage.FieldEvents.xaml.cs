/*
 * Handlers for the pickers and entries of an address form, plus saving and restoring its draft.
 * Nearly every handler first calls ValidateData so the page re-checks its whole state, then shows
 * an AlertMessage if its own field fails a check. The phone TextChanged handlers strip every
 * non-digit and write the result back; their Unfocused handlers then run length and format checks.
 * SaveDraftData serializes the shared IFinSaveDraftModel.Instance, adds a checksum and stores it
 * under IFinModel.Instance.DraftId. ReadData copies values from that same shared model back into
 * the controls on the main thread and sets the mailingAddress field.
 */
using Newtonsoft.Json;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using System;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.Views.Custom.SyrorelBindablePicker;

namespace BrasaRex.Views.DigitalLending.IFin
{
    public partial class IFinPersonalInfoPage2_AddressPage : ContentPage
    {
        /// <summary>
        /// Runs when the register district picker loses focus: it revalidates the page, then alerts
        /// if nothing is selected. The other picker handlers below follow the same pattern with
        /// their own picker and message.
        /// </summary>
        private void PickerRegisterDistrict_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ValidateData();

                // ValidateData runs before this check, so page state is refreshed even when the
                // alert is shown.
                if (!IFinHelper.ValidateNotNull(PickerRegisterDistrict))
                {
                    AlertMessage(IFinResources.ifin_alert_message13);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Sub-district pickers use ifin_alert_message12 for both the register and office handlers.
        /// </summary>
        private void PickerRegisterSubDistrict_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ValidateData();

                if (!IFinHelper.ValidateNotNull(PickerRegisterSubDistrict))
                {
                    AlertMessage(IFinResources.ifin_alert_message12);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Zip code pickers share ifin_alert_message14 with the office zip code handler.
        /// </summary>
        private void PickerRegisterZipCode_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ValidateData();

                if (!IFinHelper.ValidateNotNull(PickerRegisterZipCode))
                {
                    AlertMessage(IFinResources.ifin_alert_message14);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Office address status uses ifin_alert_message16, which no other handler here uses.
        /// </summary>
        private void PickerOfficeAddressStatus_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ValidateData();

                if (!IFinHelper.ValidateNotNull(PickerOfficeAddressStatus))
                {
                    AlertMessage(IFinResources.ifin_alert_message16);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Office province alerts with ifin_alert_message11; no register province handler appears
        /// in this file.
        /// </summary>
        private void PickerOfficeProvince_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ValidateData();

                if (!IFinHelper.ValidateNotNull(PickerOfficeProvince))
                {
                    AlertMessage(IFinResources.ifin_alert_message11);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Shares ifin_alert_message13 with the register district handler.
        /// </summary>
        private void PickerOfficeDistrict_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ValidateData();

                if (!IFinHelper.ValidateNotNull(PickerOfficeDistrict))
                {
                    AlertMessage(IFinResources.ifin_alert_message13);
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void PickerOfficeSubDistrict_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ValidateData();

                if (!IFinHelper.ValidateNotNull(PickerOfficeSubDistrict))
                {
                    AlertMessage(IFinResources.ifin_alert_message12);
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void PickerOfficeZipCode_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ValidateData();

                if (!IFinHelper.ValidateNotNull(PickerOfficeZipCode))
                {
                    AlertMessage(IFinResources.ifin_alert_message14);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Keeps only the ASCII digits '0' to '9' from the entry text. Every other character is
        /// dropped and raises its own alert.
        /// </summary>
        private void EntryAddPhone_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The sender must be a SyrorelEntryLineColor; any other sender throws here, and
                // the exception is swallowed below.
                var syrorelEntryline = (SyrorelEntryLineColor)sender;
                var stringBuilder = new StringBuilder();
                var numPhone = syrorelEntryline.Text;

                // If Text is null, the foreach throws, so nothing is filtered and ValidateData is
                // skipped.
                foreach (var c in numPhone)
                {
                    var canAdd = true;

                    if (canAdd && c == '\u0E3F')
                        canAdd = false;

                    if (canAdd && c == ' ')
                        canAdd = false;

                    // Digits are appended and skip the alert through continue; only rejected
                    // characters reach the alert below.
                    if (canAdd && c >= '0' && c <= '9')
                    {
                        stringBuilder.Append(c);
                        continue;
                    }
                    else
                        canAdd = false;

                    // The alert fires once per rejected character. For example, "08-12 3" appends
                    // "08123" and shows two alerts, one for '-' and one for the space.
                    if (!canAdd)
                    {
                        AlertMessage(IFinResources.ifin_alert_message9);
                    }
                }

                var stringNum = stringBuilder.ToString();
                // The filtered string is built from the original text, so an equal length means
                // nothing was removed; only then does Text stay untouched.
                if (syrorelEntryline.Text.Length != stringNum.Length)
                {
                    // Assigning a different Text raises TextChanged again. The second pass sees
                    // only digits, so it shows no alert and makes no further change.
                    syrorelEntryline.Text = stringNum;
                }

                // Runs after any rewrite of Text, so validation sees the digits-only value.
                ValidateData();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Checks the phone entry when it loses focus. An empty entry is accepted with no alert.
        /// </summary>
        private void EntryAddPhone_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ValidateData();
                var canPass = true;

                // Resets the entry's line colour to gray each time focus leaves, whatever the
                // result of the checks below.
                EntryAddPhone.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Gray;

                if (!Helper.IsNoValue(EntryAddPhone.Text))
                {
                    // canPass makes the checks run in order and stop at the first failure, so at
                    // most one alert is shown.
                    if (canPass && !Helper.ValidateMaxLength(EntryAddPhone, 10, 9))
                    {
                        AlertMessage(IFinResources.ifin_alert_message9);
                        canPass = false;
                    }

                    // Runs only if the length check passed.
                    if (canPass && !IFinHelper.ValidateBothPhoneNumber_FixDefect(EntryAddPhone))
                    {
                        AlertMessage(IFinResources.ifin_alert_message9);
                        canPass = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Filters the sender's text to digits the same way as EntryAddPhone_TextChanged, alerting
        /// once per rejected character.
        /// </summary>
        private void EntryOfficePhone_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var syrorelEntryline = (SyrorelEntryLineColor)sender;
                var stringBuilder = new StringBuilder();
                var numPhone = syrorelEntryline.Text;

                foreach (var c in numPhone)
                {
                    var canAdd = true;

                    if (canAdd && c == '\u0E3F')
                        canAdd = false;

                    if (canAdd && c == ' ')
                        canAdd = false;

                    if (canAdd && c >= '0' && c <= '9')
                    {
                        stringBuilder.Append(c);
                        continue;
                    }
                    else
                        canAdd = false;
                    
                    if (!canAdd)
                    {
                        Helper.ValidateNotNull(EntryOfficeAddPhone);
                        AlertMessage(IFinResources.ifin_alert_message9);
                    }
                }

                var stringNum = stringBuilder.ToString();
                // Writing the filtered text back raises TextChanged again; that pass finds only
                // digits and changes nothing.
                if (syrorelEntryline.Text.Length != stringNum.Length)
                {
                    syrorelEntryline.Text = stringNum;
                }

                ValidateData();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Unlike EntryAddPhone_Unfocused, this has no empty-text guard, so both checks run even
        /// when the field is blank.
        /// </summary>
        private void EntryOfficePhone_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ValidateData();
                var canPass = true;

                EntryOfficeAddPhone.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Gray;

                // canPass lets only the first failing check alert; the home-number check runs only
                // after the length check passes.
                if (canPass && !Helper.ValidateMaxLength(EntryOfficeAddPhone, 9, 9))
                {
                    AlertMessage(IFinResources.ifin_alert_message9);
                    canPass = false;
                }

                if (canPass && !IFinHelper.ValidateHomeNumber_FixDefect(EntryOfficeAddPhone))
                {
                    AlertMessage(IFinResources.ifin_alert_message9);
                    canPass = false;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Applies the same digit-only filtering to the extension entry.
        /// </summary>
        private void EntryOfficeExtensionPhone_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var syrorelEntryline = (SyrorelEntryLineColor)sender;
                var stringBuilder = new StringBuilder();
                var numPhone = syrorelEntryline.Text;

                foreach (var c in numPhone)
                {
                    var canAdd = true;

                    if (canAdd && c == '\u0E3F')
                        canAdd = false;

                    if (canAdd && c == ' ')
                        canAdd = false;

                    if (canAdd && c >= '0' && c <= '9')
                    {
                        stringBuilder.Append(c);
                        continue;
                    }
                    else
                        canAdd = false;
                    
                    if (!canAdd)
                    {
                        AlertMessage(IFinResources.ifin_alert_message9);
                    }
                }

                var stringNum = stringBuilder.ToString();
                if (syrorelEntryline.Text.Length != stringNum.Length)
                {
                    syrorelEntryline.Text = stringNum;
                }

                ValidateData();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The extension has no focus-loss check of its own; it only revalidates the page.
        /// </summary>
        private void EntryOfficeExtensionPhone_Unfocused(object sender, FocusEventArgs e)
        {
            ValidateData();
        }

        /// <summary>
        /// Revalidates the page on every keystroke; the email format is checked only when focus
        /// leaves.
        /// </summary>
        private void EntryEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            ValidateData();
        }

        /// <summary>
        /// Alerts with ifin_alert_message15 when IFinHelper.ValidateEmailIFin rejects the text.
        /// </summary>
        private void EntryEmail_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ValidateData();

                if (!IFinHelper.ValidateEmailIFin(EntryEmail.Text))
                {
                    AlertMessage(IFinResources.ifin_alert_message15);
                    return;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Keeps the character counter beside the register address entry in step with its text,
        /// shown against a limit of 200.
        /// </summary>
        private void EntryRegisterNewAddress_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ValidateData();

                // Both branches give the same form for zero; for example, 37 characters shows "
                // (37/200)". A null Text throws here and is passed to Helper.DebugError.
                if (EntryRegisterNewAddress.Text.Length == 0)
                {
                    RegisterNewAddressLabelCount.Text = " (0/200)";
                }
                else
                {
                    RegisterNewAddressLabelCount.Text = string.Format(" ({0}/200)", EntryRegisterNewAddress.Text.Length);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// On focus loss, an address that fails Helper.ValidateNotNull resets the counter to "
        /// (0/200)" and shows the fill-in alert.
        /// </summary>
        private void EntryRegisterNewAddress_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ValidateData();

                if (!Helper.ValidateNotNull(EntryRegisterNewAddress))
                {
                    RegisterNewAddressLabelCount.Text = " (0/200)";
                    AlertMessage(IFinResources.ifin_alert_message_fullfill);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Same counter logic as the register address, for the office address entry and its label.
        /// </summary>
        private void EntryOfficeAddress_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ValidateData();

                if (EntryOfficeAddress.Text.Length == 0)
                {
                    OfficeAddressLabelCount.Text = " (0/200)";
                }
                else
                {
                    OfficeAddressLabelCount.Text = string.Format(" ({0}/200)", EntryOfficeAddress.Text.Length);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Same empty check and counter reset as EntryRegisterNewAddress_Unfocused.
        /// </summary>
        private void EntryOfficeAddress_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ValidateData();

                if (!Helper.ValidateNotNull(EntryOfficeAddress))
                {
                    OfficeAddressLabelCount.Text = " (0/200)";
                    AlertMessage(IFinResources.ifin_alert_message_fullfill);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// The office name has no counter; typing only revalidates the page.
        /// </summary>
        private void EntryOfficeName_TextChanged(object sender, TextChangedEventArgs e)
        {
            ValidateData();
        }

        /// <summary>
        /// Alerts with the shared fill-in message when the office name fails
        /// Helper.ValidateNotNull.
        /// </summary>
        private void EntryOfficeName_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ValidateData();

                if (!Helper.ValidateNotNull(EntryOfficeName))
                {
                    AlertMessage(IFinResources.ifin_alert_message_fullfill);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Stores the current draft as one database record. It reuses the ID of an existing record
        /// with the same DraftId, or saves a record with no ID when none exists.
        /// </summary>
        void SaveDraftData()
        {
            string str = IFinHelper.IFinSerialize(IFinSaveDraftModel.Instance);
            // The checksum is computed from the exact serialized string stored in SaveData, so the
            // two must stay paired.
            string checksum = IFinHelper.IFinCalculateChecksum(str);

            // LastSavePoint is set to 4 for every save from this page. SaveDraftDate uses local
            // time from DateTime.Now.
            var saveItem = new IFinModel.IFinDraftDatabase
            {
                DraftID = IFinModel.Instance.DraftId,
                SaveData = str,
                SaveDraftDate = DateTime.Now,
                LastSavePoint = 4,
                Code = checksum
            };

            var dataAccess = new IFinDataAccess();
            var dataSaves = dataAccess.ConnectDBGetItems();
            // Loads every stored draft and keeps the IDs of those whose DraftID matches the
            // current draft, in the order ConnectDBGetItems returns them.
            var lastIndex = dataSaves.Where(i => i.DraftID == IFinModel.Instance.DraftId).Select(i => i.ID).ToList();

            // With no matching record, the item is saved with its ID left at its default value.
            if (lastIndex.Count() == 0)
            {
                dataAccess.ConnectDBSaveItem(saveItem);
                return;
            }

            // With one or more matches, the last ID in the returned order is reused, so the save
            // carries that existing record's ID.
            saveItem.ID = lastIndex.LastOrDefault();
            dataAccess.ConnectDBSaveItem(saveItem);
        }

        /// <summary>
        /// Copies saved draft values into the controls. All UI writes are queued to the main thread
        /// through Device.BeginInvokeOnMainThread.
        /// </summary>
        private void ReadData()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // ?? keeps the picker's current selection only when the saved description is
                    // null. An empty string is still assigned; the office picker below uses
                    // IsNullOrEmpty instead.
                    PickerRegisterAddressStatus.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.saveAllPageDataModel.Address_Status_Des ?? PickerRegisterAddressStatus.ctrPicker.SelectedItem;

                    // Only "BURDEN_FREE" and "BETWEEN_INSTALLMENT" change the radio pair. Any
                    // other value, including null turned into a string, leaves both buttons as
                    // they were.
                    switch (Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.Home_Personal_Status))
                    {
                        case "BURDEN_FREE":
                            RadioButtonInstallmentCompleted.Checked = true;
                            RadioButtonInstalment.Checked = false;
                            break;
                        case "BETWEEN_INSTALLMENT":
                            RadioButtonInstallmentCompleted.Checked = false;
                            RadioButtonInstalment.Checked = true;
                            break;
                    }

                    // Office
                    PickerOfficeAddressStatus.ctrPicker.SelectedItem = !string.IsNullOrEmpty(IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Title_Des) ? IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Title_Des : PickerOfficeAddressStatus.ctrPicker.SelectedItem;
                    // Unlike the pickers, empty saved values clear the entry to "" instead of
                    // keeping what it shows. Setting Text raises TextChanged, so the office
                    // address counter and ValidateData update from here.
                    EntryOfficeName.Text = !string.IsNullOrEmpty(IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Name) ? IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Name : "";
                    EntryOfficeAddress.Text = !string.IsNullOrEmpty(IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Address) ? IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Address : "";

                    // Setting the phone text raises EntryOfficePhone_TextChanged, which strips any
                    // non-digits in the saved value and alerts for each one.
                    EntryOfficeAddPhone.Text = !string.IsNullOrEmpty(IFinSaveDraftModel.Instance.saveAllPageDataModel.Phone1) ? IFinSaveDraftModel.Instance.saveAllPageDataModel.Phone1 : "";
                    EntryOfficeExtensionPhone.Text = !string.IsNullOrEmpty(IFinSaveDraftModel.Instance.saveAllPageDataModel.Phone1_To) ? IFinSaveDraftModel.Instance.saveAllPageDataModel.Phone1_To : "";

                    // "02" selects the office address radio button and "01" the current address
                    // one. Any other value leaves mailingAddress and both radio buttons unchanged.
                    if (IFinSaveDraftModel.Instance.saveAllPageDataModel.Mailing_Address == "02")
                    {
                        mailingAddress = "02";
                        RadioButtonOfficeAddress.Checked = true;
                        RadioButtonCurrentAddress.Checked = false;
                    }
                    else
                    {
                        // Each branch sets both radio buttons explicitly, so exactly one stays
                        // checked whichever code was saved.
                        if (IFinSaveDraftModel.Instance.saveAllPageDataModel.Mailing_Address == "01")
                        {
                            mailingAddress = "01";
                            RadioButtonCurrentAddress.Checked = true;
                            RadioButtonOfficeAddress.Checked = false;
                        }
                    }
                });
            }
            catch (Exception ex)
            {
            }
        }
    }
}
