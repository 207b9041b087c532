/*
 * Runs the bank-selection part of the lending request page. Tapping the bank row toggles an
 * animated drop-down list, and picking an item stores the bank in the shared
 * RegisterDetailModel.Current.Page0. The pick then shows either an account picker or a free-text
 * account field. Choosing a different non-Fenlarex bank clears the saved account and deduction
 * choices and falls back to self-payment. SetUI_SelectPayBy then redraws the pay-by controls from
 * that same model, and IsBankListExpanded is the flag both animations read and set only when they
 * finish.
 */
using BrasaRex.Services;
using BrasaRex.DTO;
using Xamarin.Forms;
using BrasaRex.SAL;
using System;

namespace BrasaRex.Views.DigitalLending
{
    public partial class DigitalLendingOfRequestDocumentPage : ContentPage
    {
        /// <summary>
        /// Redraws the pay-by choice from IsPayBySelf, so callers must settle the Page0 fields
        /// first. The work is queued on the main thread because it changes views.
        /// </summary>
        private void SetUI_SelectPayBy()
        {
            Device.BeginInvokeOnMainThread(() =>
            {

                // Self-payment ticks the first image, hides the deduction section and clears the
                // deduction account and day, so they are not kept.
                if (RegisterDetailModel.Current.Page0.IsPayBySelf)
                {
                    imgYes1 = ImageSource.FromResource(PathImgtick);
                    imgNo1 = ImageSource.FromResource(PathImgOvel);

                    PaybyTelnetroAccount.IsVisible = false;

                    RegisterDetailModel.Current.Page0.AccountDeductedNumberOption = null;
                    RegisterDetailModel.Current.Page0.DayDeductedOption = null;
                    this.IsGetbackday1Flag = false;
                    this.SetModel();
                }
                else
                {
                    imgYes1 = ImageSource.FromResource(PathImgOvel);
                    imgNo1 = ImageSource.FromResource(PathImgtick);

                    PaybyTelnetroAccount.IsVisible = true;

                    this.IsGetbackday1Flag = true;
                    this.SetModel();
                }

                // Reselects the saved options in the pickers. After the self-payment branch, these
                // lookups run with the options already cleared to null.
                this.picker_pay_account.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(this.picker_pay_account.ctrPicker.Items, RegisterDetailModel.Current.Page0.AccountDeductedNumberOption, 0);
                // The entry shows the option's Value, or stays empty when no option is saved.
                this.entry_errorAccount.Text = RegisterDetailModel.Current.Page0.AccountDeductedNumberOption != null ? RegisterDetailModel.Current.Page0.AccountDeductedNumberOption.Value : "";
                this.picker_pay_day.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(this.picker_pay_day.ctrPicker.Items, RegisterDetailModel.Current.Page0.DayDeductedOption, 0);

            });
        }

        /* BANK */
        public async void Bank_Tapped(object sender, EventArgs e)
        {
            // The event is posted before the toggle, so it is sent even if the toggle fails.
            SAL.PrinoMex.Current.PostElement(
                    "ApplyIFin",
                    "ReceiveBank",
                    "Y"
                );

            try
            {
                // The flag only changes when an animation completes, so the choice depends on the
                // last finished animation.
                if (IsBankListExpanded) CollapseBankList();
                else ExpandBankList();
            }
            catch (Exception error)
            {
                Helper.DebugError(this, error);
                await ErrorUtils.ShowErrorDialog(this, error);
            }
        }

        public async void Bank_Selected(object sender, EventArgs e)
        {
            try
            {
                // Clearing SelectedItem at the end of this method can raise selection again, and
                // this check makes that second call do nothing.
                if (BankListView.SelectedItem != null)
                {
                    SelectedBank = BankListView.SelectedItem as BankEntity;

                    // Fenlarex banks show the account picker and the method section, while other
                    // banks show the free-text account entry instead.
                    if (AccountUtils.IsFenlarexBankCode(SelectedBank.BankCode))
                    {
                        telnetroAccount.IsVisible = true;
                        otherAccount.IsVisible = false;

                        Lorbelormethod.IsVisible = true;

                    }
                    else
                    {
                        telnetroAccount.IsVisible = false;
                        otherAccount.IsVisible = true;

                        Lorbelormethod.IsVisible = false;

                        // The comparison ignores case, and a null stored bank never matches. So
                        // choosing the same code in different case keeps the saved choices, while
                        // a new code clears them.
                        if (!string.Equals(RegisterDetailModel.Current.Page0.BankReceive?.BankCode, SelectedBank.BankCode, StringComparison.OrdinalIgnoreCase))
                        {
                            RegisterDetailModel.Current.Page0.AccountReceiveNumberOption = null;

                            RegisterDetailModel.Current.Page0.AccountDeductedNumberOption = null;
                            RegisterDetailModel.Current.Page0.DayDeductedOption = null;
                            // Resetting to self-payment makes SetUI_SelectPayBy hide the deduction
                            // controls.
                            RegisterDetailModel.Current.Page0.IsPayBySelf = true;
                            RegisterDetailModel.Current.Page0.IsPayByDeductedFromAccount = false;
                        }
                    }

                    // The bank is stored only after the comparison above, which needs the previous
                    // value.
                    RegisterDetailModel.Current.Page0.BankReceive = SelectedBank;

                    //แสดงบัญชี SYROREL-IFIN ตามค่าที่ SAVE ไว้
                    this.picker_telnetroAccount.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(this.picker_telnetroAccount.ctrPicker.Items, RegisterDetailModel.Current.Page0.AccountReceiveNumberOption, 0);
                    this.entry_otherAccount.Text = RegisterDetailModel.Current.Page0.AccountReceiveNumberOption != null ? RegisterDetailModel.Current.Page0.AccountReceiveNumberOption.Value : "";

                    // This runs after BankReceive and any reset, so it reads the new state.
                    this.SetUI_SelectPayBy();

                    OnPropertyChanged("SelectedBank");
                    // Clearing the search text and selection lets the same bank be picked again.
                    this.BankEntry.Text = "";
                    this.BankListView.SelectedItem = null;



                    CollapseBankList();
                    this.SetModel();


                }
            }
            catch (Exception error)
            {
                Helper.DebugError(this, error);
                await ErrorUtils.ShowErrorDialog(this, error);
            }
        }

        private async void ExpandBankList()
        {
            try
            {
                if (IsBankListExpanded)
                    return;

                // OSVersionCode must convert to an integer. A non-numeric value throws, and the
                // catch below reports it.
                bool cantScroll = Device.RuntimePlatform == Device.Android && Convert.ToInt32(DeviceInfo.Current.OSVersionCode) < 21;

                // The list starts at height 0 before being shown, so it grows from nothing instead
                // of flashing at full size.
                BankListView.HeightRequest = 0;
                BankListView.IsVisible = true;

                var expand = new Animation((d) =>
                {
                    BankListView.HeightRequest = d;
                }, 0, 175);

                // The animation runs from 0 to 175 over 250 ms with 16 ms frames, which is about
                // 16 steps. The repeat callback returns false, so it runs once.
                expand.Commit(
                this,
                "expand",
                16,
                250,
                null,
                (arg1, arg2) =>
                {
                    if (cantScroll)
                    {
                        // A height request of -1 removes the fixed 175 height, letting the list
                        // size itself.
                        BankListView.HeightRequest = -1;
                    }
                    IsBankListExpanded = true;
                },
                () => { return false; }
                );
            }
            catch (Exception error)
            {
                Helper.DebugError(this, error);
                await ErrorUtils.ShowErrorDialog(this, error);
            }
        }

        private async void CollapseBankList()
        {
            try
            {
                if (!IsBankListExpanded)
                    return;

                bool cantScroll = Device.RuntimePlatform == Device.Android && Convert.ToInt32(DeviceInfo.Current.OSVersionCode) < 21;

                // The list shrinks from 175 to 0 and is hidden only in the finish callback, so it
                // stays visible while it animates.
                var dismiss = new Animation((d) =>
                {
                    BankListView.HeightRequest = d;
                }, 175, 0);

                dismiss.Commit(
                this,
                "collapse",
                16,
                250,
                null,
                (arg1, arg2) =>
                {
                    BankListView.IsVisible = false;
                    // The flag is cleared only after hiding, matching ExpandBankList, which sets
                    // it only when its animation ends.
                    IsBankListExpanded = false;
                },
                () => { return false; }
                );
            }
            catch (Exception error)
            {
                Helper.DebugError(this, error);
                await ErrorUtils.ShowErrorDialog(this, error);
            }
        }
    }
}
