/*
 * Runs the bank-account step of the IFin application: the user picks or types a receiving account,
 * a payment method, a deduction day and a signing channel. Radio, picker and text events update
 * the nullable _payMethod and _payChannels fields and the field line colours, then call
 * CheckEnabledButton, which enables Next only when every answer is valid. SaveData copies the
 * answers into the IFinSaveDraftModel singleton, and SaveDraftData serializes that singleton into
 * the draft database, so SaveData must run first for this page's answers to be stored. ReadData
 * restores the bank and radios from the same singleton. _isFirstLoad suppresses empty-field
 * alerts, and _isBackButtonEnabled gates alerts on Android.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BrasaRex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Services;
using Plugin.Permissions;
using KingFinanceService.SYRORELApi.Model;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Models;

namespace BrasaRex.Views.DigitalLending.IFin
{
    public partial class IFinPersonalInfoPage4_BankAccountPage : ContentPage
    {
        /// <summary>
        /// Copies the page's current answers into the shared draft singleton. Any exception is
        /// swallowed, so a failure partway leaves the draft half updated with no signal to the
        /// caller.
        /// </summary>
        private void SaveData()
        {
            try
            {
                IFinSaveDraftModel.Instance.BankReceive = SelectedBank;

                IFinSaveDraftModel.Instance.saveAllPageDataModel.Bank_Code = SelectedBank.BankCode ?? string.Empty;
                IFinSaveDraftModel.Instance.saveAllPageDataModel.Bank_Des = SelectedBank.BankNameTH ?? string.Empty;

                // Bank "025" with a real pick (index 0 is the prompt) stores the picked account
                // and sets Get_Bank to 1. Every other case stores the typed account and sets
                // Get_Bank to 0.
                if (SelectedBank.BankCode == "025" && picker_dalviroAccount.ctrPicker.SelectedIndex > 0)
                {
                    IFinSaveDraftModel.Instance.saveAllPageDataModel.Account_Number = receiveAccountDalviro;
                    IFinSaveDraftModel.Instance.saveAllPageDataModel.Get_Bank = 1;
                }
                else
                {
                    IFinSaveDraftModel.Instance.saveAllPageDataModel.Account_Number = entry_otherAccount.Text ?? string.Empty;
                    IFinSaveDraftModel.Instance.saveAllPageDataModel.Get_Bank = 0;
                }


                // _payMethod is nullable and read with .Value here, so calling this before either
                // payment radio is set throws and is swallowed by the catch below.
                if (_payMethod.Value == true)
                {
                    IFinSaveDraftModel.Instance.saveAllPageDataModel.Payment_Type = "1";
                    IFinSaveDraftModel.Instance.saveAllPageDataModel.Payment_Type_Des = "MANUAL";
                }
                else
                {
                    IFinSaveDraftModel.Instance.saveAllPageDataModel.Payment_Type = "2";
                    IFinSaveDraftModel.Instance.saveAllPageDataModel.Payment_Type_Des = "AUTO";
                    // Dashes are stripped from the displayed account, so "123-4-56789-0" is saved
                    // as "1234567890". An empty picker saves an empty string.
                    var pickerItemObj = IFinHelper.ValidateNotNullWithoutRedLine(picker_dalviroAccountDeduction) ? Helper.ObjToStr(picker_dalviroAccountDeduction.ctrPicker.SelectedItem).Replace("-", "") : "";
                    IFinSaveDraftModel.Instance.saveAllPageDataModel.Debit_Acc_No = pickerItemObj;
                }

                // The due-date fields are written only when a day is chosen. Otherwise the
                // previous draft values are kept.
                if (IFinHelper.ValidateNotNullWithoutRedLine(Picker_DeductionDate))
                {
                    // The month-end item maps to type "1" and any specific day maps to "2". The
                    // displayed text is stored as Pay_Due_Date_Month either way.
                    if (Helper.ObjToStr(Picker_DeductionDate.SelectedItem) == "ทุกสิ้นเดือน")
                    {
                        IFinSaveDraftModel.Instance.saveAllPageDataModel.Pay_Due_Date_Type = "1";
                    }
                    else
                    {
                        IFinSaveDraftModel.Instance.saveAllPageDataModel.Pay_Due_Date_Type = "2";
                    }
                    IFinSaveDraftModel.Instance.saveAllPageDataModel.Pay_Due_Date_Month = Helper.ObjToStr(Picker_DeductionDate.SelectedItem);
                }

                // The messenger channel maps to code SYROREL00001 and the branch channel to SYROREL00002.
                // ReadData switches on these same codes, so both places must change together.
                if (_payChannels.Value == true)
                {
                    IFinSaveDraftModel.Instance.saveAllPageDataModel.Lead_Dsa = "SYROREL00001";
                    IFinSaveDraftModel.Instance.saveAllPageDataModel.Lead_Dsa_Des = "พนักงานรับ-ส่งเอกสาร";
                }
                else
                {
                    IFinSaveDraftModel.Instance.saveAllPageDataModel.Lead_Dsa = "SYROREL00002";
                    IFinSaveDraftModel.Instance.saveAllPageDataModel.Lead_Dsa_Des = "สาขาของธนาคาร";
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Restores the bank selection and both radio groups from the draft singleton, using the
        /// same codes that SaveData writes. The account, deduction account and due date are not
        /// restored here.
        /// </summary>
        private void ReadData()
        {
            try
            {
                // All control and field updates are queued to the UI thread, so they run after
                // this method has returned.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // BankReceive is dereferenced without a null check. A draft whose bank has a
                    // null BankCode clears the selection instead of showing an empty bank.
                    if (IFinSaveDraftModel.Instance.BankReceive.BankCode == null)
                    {
                        SelectedBank = null;
                    }
                    else
                    {
                        SelectedBank = IFinSaveDraftModel.Instance.BankReceive;
                    }

                    // "1" restores self payment and "2" restores auto debit with the
                    // deduction-account section shown. Any other value leaves both radios and
                    // _payMethod unchanged, so the page stays incomplete until the user picks one.
                    switch (IFinSaveDraftModel.Instance.saveAllPageDataModel.Payment_Type)
                    {
                        case "1":
                            RSDeduction.Checked = false;
                            RSBymyself.Checked = true;
                            _payMethod = true;
                            DalviroAccountDeduction.IsVisible = false;
                            break;
                        case "2":
                            RSDeduction.Checked = true;
                            RSBymyself.Checked = false;
                            _payMethod = false;
                            DalviroAccountDeduction.IsVisible = true;
                            break;
                        default:
                            break;
                    }

                    // An unknown or empty Lead_Dsa leaves _payChannels unset, which keeps Next
                    // disabled.
                    switch (IFinSaveDraftModel.Instance.saveAllPageDataModel.Lead_Dsa)
                    {
                        case "SYROREL00001":
                            RadioMessenger.Checked = true;
                            RadioBankBranch.Checked = false;
                            _payChannels = true;
                            break;
                        case "SYROREL00002":
                            RadioMessenger.Checked = false;
                            RadioBankBranch.Checked = true;
                            _payChannels = false;
                            break;
                        default:
                            break;
                    }

                });
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Handles every radio on the page, routed by the sender's AutomationId. The handler keeps
        /// each pair exclusive by hand, setting one Checked to true and the other to false, and it
        /// records the choice in _payMethod or _payChannels for SaveData and CheckEnabledButton.
        /// </summary>
        private void RadioButton_SelectChanged(object sender, EventArgs e)
        {
            try
            {
                switch (((BrasaRex.Views.Custom.SyrorelRadioButton)sender).AutomationId)
                {
                    case "rdo_baybankaccountselfpayment":
                        // Each branch first reports the choice through PostElement under the
                        // "ApplyIFin" group, then updates the controls.
                        BrasaRex.SAL.PrinoMex.Current.PostElement("ApplyIFin", "SelfPayment", "Y");
                        RSDeduction.Checked = false;
                        RSBymyself.Checked = true;
                        _payMethod = true;
                        DalviroAccountDeduction.IsVisible = false;
                        break;
                    case "rdo_baybankaccountautodebit":
                        BrasaRex.SAL.PrinoMex.Current.PostElement("ApplyIFin", "AutoDebitPayment", "Y");
                        RSDeduction.Checked = true;
                        RSBymyself.Checked = false;
                        _payMethod = false;
                        DalviroAccountDeduction.IsVisible = true;
                        // Choosing auto debit resets the deduction picker to its prompt item, so
                        // an earlier pick must be made again before Next is enabled.
                        picker_dalviroAccountDeduction.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Gray;
                        picker_dalviroAccountDeduction.ctrPicker.SelectedItem = IFinResources.txtaddselect_deduct_money_account;
                        break;
                    case "RadioMessenger":
                        BrasaRex.SAL.PrinoMex.Current.PostElement("ApplyIFin", "SignWithMessenger", "Y");
                        RadioMessenger.Checked = true;
                        RadioBankBranch.Checked = false;
                        _payChannels = true;
                        break;
                    case "RadioBankBranch":
                        BrasaRex.SAL.PrinoMex.Current.PostElement("ApplyIFin", "SignAtBranch", "Y");
                        RadioMessenger.Checked = false;
                        RadioBankBranch.Checked = true;
                        _payChannels = false;
                        break;
                    default:
                        break;
                }

                // The completeness check runs even for an unrecognised AutomationId, so Next
                // always reflects the current state after any radio tap.
                CheckEnabledButton();

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Works out whether Next may be enabled from five checks that must all be true. For
        /// example, bank 025 with an account picked, auto debit with a deduction account picked, a
        /// due day chosen and a channel chosen enables Next, but if the channel radio is untouched
        /// Next stays disabled.
        /// </summary>
        private void CheckEnabledButton()
        {

            // Every check starts false, so a branch that never sets one counts as not valid.
            var ValidateFullAccount = false;
            var ValidatemethodDeductionBank = false;
            var ValidateChannels = false;
            var ValidateDeductionDate = false;
            var ValidateFullpayment = false;

            try
            {

                // For bank 025 the account must come from the picker, with index above 0. For
                // other banks the typed number must pass the 12/10 length check.
                if (SelectedBank != null && SelectedBank.BankCode == "025" && picker_dalviroAccount.ctrPicker.SelectedIndex > 0)
                {
                    ValidateFullAccount = true;
                    ValidatemethodDeductionBank = true;
                }
                else if (SelectedBank != null && SelectedBank.BankCode != "025" && IFinHelper.ValidateMaxLengthWithoutRedLine(entry_otherAccount, 12, 10))
                {
                    ValidateFullAccount = true;
                    ValidatemethodDeductionBank = true;
                }
                else
                {
                    ValidateFullAccount = false;
                    ValidatemethodDeductionBank = false;
                }

                // No payment choice yet means the page is incomplete. Auto debit additionally
                // needs a deduction account picked beyond the prompt item.
                if (!_payMethod.HasValue)
                {
                    ValidateFullpayment = false;
                }
                else if (_payMethod.Value)
                {
                    ValidateFullpayment = true;
                }
                else
                {
                    // Index 0 is the prompt item, so auto debit counts only once a real deduction
                    // account is chosen.
                    ValidateFullpayment = picker_dalviroAccountDeduction.ctrPicker.SelectedIndex > 0 ? true : false;
                }

                // The due day is required for both payment methods, not only for auto debit.
                ValidateDeductionDate = IFinHelper.ValidateNotNullWithoutRedLine(Picker_DeductionDate);

                // Only whether a channel was chosen matters here; which channel it is has no
                // effect on Next.
                ValidateChannels = _payChannels.HasValue ? true : false;


                // If anything above throws, control goes to the catch and Next keeps its previous
                // enabled state.
                if (ValidateFullAccount && ValidatemethodDeductionBank && ValidateChannels && ValidateDeductionDate &&
                 ValidateFullpayment)
                {
                    NextButton.IsEnabled = true;
                }
                else
                {
                    NextButton.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Shows an error dialog with a single OK button. On Android the dialog appears only while
        /// _isBackButtonEnabled is true. On iOS the flag is cleared before the dialog is queued and
        /// set back inside the queued action once DisplayAlert has been called.
        /// </summary>
        private void AlertMessage(string messageError)
        {
            try
            {
                if (Device.RuntimePlatform == "Android" && _isBackButtonEnabled)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        DisplayAlert("", messageError, IFinResources.ifin_alert_message_ok);
                    });
                }

                if (Device.RuntimePlatform == "iOS")
                {
                    _isBackButtonEnabled = false;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        DisplayAlert("", messageError, IFinResources.ifin_alert_message_ok);
                        _isBackButtonEnabled = true;
                    });
                }
            }
            catch (OperationCanceledException e)
            {

            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Resets the line colour, warns about an empty account picker only for banks that
        /// AccountUtils.IsFenlarexBankCode accepts, then rechecks Next.
        /// </summary>
        void picker_dalviroAccount_Unfocused(object sender, FocusEventArgs e)
        {
            picker_dalviroAccount.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Gray;
            // While the page is first loading the empty-field alert is skipped, so restoring a
            // draft does not raise errors.
            if (!IFinHelper.ValidateNotNull(picker_dalviroAccount) && AccountUtils.IsFenlarexBankCode(SelectedBank.BankCode) && !_isFirstLoad)
            {
                AlertMessage(IFinResources.ifin_alert_message22);
            }

            CheckEnabledButton();
        }

        /// <summary>
        /// Same pattern for the due-day picker: the line goes grey, an empty pick after first load
        /// shows alert 25, and Next is rechecked.
        /// </summary>
        void Picker_DeductionDate_Unfocused(object sender, FocusEventArgs e)
        {
            Picker_DeductionDate.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Gray;

            if (!IFinHelper.ValidateNotNull(Picker_DeductionDate) && !_isFirstLoad)
            {
                AlertMessage(IFinResources.ifin_alert_message25);
            }

            CheckEnabledButton();
        }

        /// <summary>
        /// The empty deduction-account alert fires even while self payment is selected, whenever
        /// this picker loses focus empty after first load.
        /// </summary>
        void picker_dalviroAccountDeduction_Unfocused(object sender, FocusEventArgs e)
        {
            picker_dalviroAccountDeduction.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Gray;

            if (!IFinHelper.ValidateNotNull(picker_dalviroAccountDeduction) && !_isFirstLoad)
            {
                AlertMessage(IFinResources.ifin_alert_message24);
            }

            CheckEnabledButton();
        }

        /// <summary>
        /// Keeps the typed account to digits only and at most 13 characters, then rechecks Next.
        /// </summary>
        public void OtherAccount_TextChanged(object sender, EventArgs e)
        {
            try
            {
                entry_otherAccount.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Gray;

                // An empty entry returns here without rechecking Next. The unfocus handler
                // rechecks it later.
                if (!Helper.ValidateNotNull(entry_otherAccount))
                {
                    return;
                }

                StringBuilder stringBuilder = new StringBuilder();

                string sourceString = entry_otherAccount.Text;

                // The alert is raised once for each non-digit character, so pasting "12-34-5"
                // shows two alerts and keeps "12345".
                foreach (char c in sourceString)
                {
                    if (c >= '0' && c <= '9')
                    {
                        stringBuilder.Append(c);
                    }
                    else
                    {
                        AlertMessage(IFinResources.ifin_alert_message17);
                    }

                }

                string testReplaceStr = stringBuilder.ToString();

                // Text is rewritten only when something was removed, which keeps the re-entrant
                // TextChanged call from looping.
                if (entry_otherAccount.Text.Length != testReplaceStr.Length)
                {
                    entry_otherAccount.Text = testReplaceStr;
                }

                // Entries longer than 13 characters are cut to their first 13, so 15 digits keep
                // only the first 13. Setting Text raises TextChanged again, and that second pass
                // finds nothing left to change.
                if (entry_otherAccount.Text.Length > 13)
                {
                    entry_otherAccount.Text = entry_otherAccount.Text.Remove(13);
                }

                CheckEnabledButton();

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Runs the field checks with their alerts, then the silent completeness check.
        /// </summary>
        void entry_otherAccount_Unfocused(object sender, FocusEventArgs e)
        {
            ValidateReceiveAcc();
            CheckEnabledButton();
        }

        /// <summary>
        /// Checks the typed account only while the otherAccount section is visible. The flag makes
        /// the checks stop at the first failure, so an empty field shows only the "fill in" alert
        /// and never the length alert as well.
        /// </summary>
        private void ValidateReceiveAcc()
        {
            entry_otherAccount.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Gray;
            var inputFull = Helper.ValidateNotNull(entry_otherAccount);
            var flag = true;

            if (flag && !inputFull && otherAccount.IsVisible == true)
            {
                AlertMessage(IFinResources.ifin_alert_message_fullfill);
                flag = false;
            }

            // A length failure is the only case here that turns the line red. The red line stays
            // until TextChanged or the next unfocus sets it back to grey.
            if (flag && otherAccount.IsVisible == true && !Helper.ValidateMaxLength(entry_otherAccount, 12, 10))
            {
                AlertMessage(IFinResources.ifin_alert_message23);
                entry_otherAccount.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                flag = false;
            }

            // When the length check passes, the line is set back to grey, clearing the red left by
            // an earlier failure.
            if (flag && otherAccount.IsVisible == true)
            {
                if (Helper.ValidateMaxLength(entry_otherAccount, 12, 10))
                {
                    entry_otherAccount.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Gray;
                    flag = false;
                }
            }
        }

        /// <summary>
        /// Saves the whole draft singleton, not just this page, as one serialized string with a
        /// checksum of that same string stored as Code. LastSavePoint records this page as save
        /// point 6.
        /// </summary>
        private void SaveDraftData()
        {
            string NewSerialize = IFinHelper.IFinSerialize(IFinSaveDraftModel.Instance);

            var key = IFinHelper.IFinCalculateChecksum(NewSerialize);

            IFinModel.IFinDraftDatabase item = new IFinModel.IFinDraftDatabase()
            {
                DraftID = IFinModel.Instance.DraftId,
                SaveData = NewSerialize,
                SaveDraftDate = DateTime.Now,
                LastSavePoint = 6,
                Code = key
            };

            // Every call reads all draft rows and then filters them in memory by DraftId.
            var DataAccess = new IFinDataAccess();

            // If rows already exist for the DraftId, the last matching ID is reused so the save
            // updates that row instead of adding a new one.
            var DraftIDList = DataAccess.ConnectDBGetItems().Where(i => i.DraftID == IFinModel.Instance.DraftId).Select(i => i.ID).ToList();

            // No row for this DraftId means ID stays unset and a new row is saved. Otherwise the
            // row is saved under the last matching ID.
            if (DraftIDList.Count() == 0)
            {
                DataAccess.ConnectDBSaveItem(item);
            }
            else
            {
                item.ID = DraftIDList.LastOrDefault();
                DataAccess.ConnectDBSaveItem(item);
            }
        }

    }
}
