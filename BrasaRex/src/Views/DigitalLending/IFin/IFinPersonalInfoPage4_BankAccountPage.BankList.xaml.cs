/*
 * Drives the bank section of the IFin bank account page, with SelectedBank and the IFinModel and
 * IFinSaveDraftModel singletons as shared state. LoadingWaitSign turns the indicator on, and
 * LoadingDataSource turns it off only at the end of a run that throws nothing. LoadingDataSource
 * reads the cached bank list, selects a bank, shows the matching account input, restores the draft
 * account number and sets the payment radios. A tap on a bank row stores the choice in both
 * models, resets the account inputs, collapses the list and re-evaluates the button.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin
{
    public partial class IFinPersonalInfoPage4_BankAccountPage : ContentPage
    {

        void LoadingWaitSign()
        {
            IsIndicatorRunning = true;
        }
        async void LoadingDataSource()
        {
            try
            {
                // The placeholder stays only while no bank is set; it is cleared once SelectedBank
                // is assigned.
                BankEntry.Text = "กรุณาเลือก";
                // After the error dialog, execution still falls through to set the radios and
                // clear the indicator.
                if (IFinModel.Instance.MyBankList.IsError() || IFinModel.Instance.MyBankList.Bank == null)
                {
                    await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, IFinModel.Instance.MyBankList);
                }
                else
                {
                    // First throws when no bank passes IsFenlarexBankCode; the catch below then logs it
                    // and the rest of the setup, including clearing the indicator, is skipped.
                    SelectedBank = IFinModel.Instance.MyBankList.Bank.First(o => AccountUtils.IsFenlarexBankCode(o.BankCode));
                    // The list is filled with just one item, the selected bank.
                    BankListView.ItemsSource = new List<BrasaRex.DTO.BankEntity>() { SelectedBank };
                    if (SelectedBank != null && AccountUtils.IsFenlarexBankCode(SelectedBank.BankCode))
                    {
                        dalviroAccount.IsVisible = true;
                        otherAccount.IsVisible = false;
                        dalviromethod.IsVisible = true;
                        if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.saveAllPageDataModel.Account_Number))
                        {
                            // The saved number is passed through Helper.GetDisplayAccountNo so
                            // that it matches the picker's display-formatted items.
                            picker_dalviroAccount.ctrPicker.SelectedItem = Helper.GetDisplayAccountNo(IFinSaveDraftModel.Instance.saveAllPageDataModel.Account_Number);
                        }
                    }
                    else
                    {
                        dalviroAccount.IsVisible = false;
                        otherAccount.IsVisible = true;
                        dalviromethod.IsVisible = true;
                        // The draft number is restored into the free-text entry except when the
                        // bank code is "025".
                        if (SelectedBank.BankCode != "025" && !string.IsNullOrEmpty(IFinSaveDraftModel.Instance.saveAllPageDataModel.Account_Number))
                        {
                            entry_otherAccount.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Account_Number;
                        }
                    }
                    // Raised so that bindings on SelectedBank refresh after the direct assignment
                    // above.
                    OnPropertyChanged(nameof(SelectedBank));
                    BankEntry.Text = "";
                }

                // _payMethod has three states: true checks RSBymyself, false checks RSDeduction,
                // and null unchecks both.
                if (_payMethod != null && _payMethod==true)
                {
                    RSBymyself.Checked = true;
                }
                else if (_payMethod != null && _payMethod == false)
                {
                    RSDeduction.Checked = true;
                }
                else
                {
                    RSBymyself.Checked = false;
                    RSDeduction.Checked = false;
                }

                // The binding context is assigned after all values are set, so bindings read the
                // final state.
                BindingContext = this;
                _isFirstLoad = false;
                IsIndicatorRunning = false;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private async void BankListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Posted on every tap, before the null check, so it is recorded even when no item ends
            // up selected.
            BrasaRex.SAL.PrinoMex.Current.PostElement(nameof(ElementFile.ApplyIFin), nameof(ElementApplyIFin.BankForReceiveMoney), "Y");
            try
            {
                if (BankListView.SelectedItem != null)
                {
                    // If the item is not a BankEntity, the as-cast yields null, the next line
                    // throws, and the catch shows the error dialog.
                    SelectedBank = BankListView.SelectedItem as BrasaRex.DTO.BankEntity;
                    if (AccountUtils.IsFenlarexBankCode(SelectedBank.BankCode))
                    {
                        dalviroAccount.IsVisible = true;
                        otherAccount.IsVisible = false;
                        // Switching to this bank type resets the picker to its first account and
                        // restores the gray line color.
                        picker_dalviroAccount.ctrPicker.SelectedIndex = 0;
                        picker_dalviroAccount.ModeLineColor = ColorLineEntry.Gray;
                    }
                    else
                    {
                        dalviroAccount.IsVisible = false;
                        otherAccount.IsVisible = true;
                        // Clears any account number typed for a previously chosen bank.
                        entry_otherAccount.Text = null;
                    }
                    // The choice is written to both models so the next page and the saved draft
                    // agree.
                    IFinModel.Instance.Page5SelectAccount.BankReceive = SelectedBank;
                    IFinSaveDraftModel.Instance.BankReceive = SelectedBank;
                    OnPropertyChanged(nameof(SelectedBank));
                    BankEntry.Text = "";
                    // Deselecting lets the same row be tapped again; the null check above skips
                    // the work when no item is selected.
                    BankListView.SelectedItem = null;
                    CollapseBankList();
                    CheckEnabledButton();
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private async void RadioMessenger_CheckedChanged(object sender, EventArgs e)
        {

        }
    }
}
