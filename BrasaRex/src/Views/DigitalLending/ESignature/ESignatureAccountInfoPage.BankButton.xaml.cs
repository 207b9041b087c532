/*
 * Handles a tap on the bank selector for the receiving account. If a bank is selected in the list,
 * it is stored on the page and in both shared models, and the account input is switched between a
 * picker and a free-text entry by bank code. The list is then cleared and collapsed. With no
 * selection, the tap only expands the list, and any exception is logged and shown in a dialog.
 */
using SkiaSharp.Views.Forms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Controls;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    public partial class ESignatureAccountInfoPage : ContentPage
    {

        private async void BankButtonTapped(object sender, EventArgs e)
        {
            // Posted before the try, so every tap is tagged, including ones that only expand the
            // list.
            IFinHelper.TagPostElement("BankForReceiveMoney", "Y");
            try
            {
                if (BankListView.SelectedItem != null)
                {
                    SelectedBank = BankListView.SelectedItem as BankEntity;
                    if (AccountUtils.IsFenlarexBankCode(SelectedBank.BankCode))
                    {
                        GridDalviroReceiveAccount.IsVisible = true;
                        GridOtherReceiveAccount.IsVisible = false;
                        // Starts the picker at its first item instead of keeping an earlier
                        // choice.
                        PickerReceiveDalviroAccount.ctrPicker.SelectedIndex = 0;
                        PickerReceiveDalviroAccount.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Gray;
                    }
                    else
                    {
                        GridDalviroReceiveAccount.IsVisible = false;
                        GridOtherReceiveAccount.IsVisible = true;
                        // Drops any account number typed for a previously chosen bank.
                        EntryReceiveAccount.Text = null;
                    }
                    IFinModel.Instance.Page5SelectAccount.BankReceive = SelectedBank;
                    IFinSaveDraftModel.Instance.BankReceive = SelectedBank;

                    OnPropertyChanged("SelectedBank");
                    BankEntry.Text = "";
                    // Clearing the selection means the next tap with nothing chosen expands the
                    // list again.
                    BankListView.SelectedItem = null;
                    CollapseBankList();
                    CheckEnableButton();
                }
                else
                {
                    ExpandBankList();
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
    }
}
