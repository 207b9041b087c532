/*
 * Loads the banks and the customer's accounts for the Car4Cash receiving-account step, restores
 * the saved bank, account and payment choice from the draft, and moves on once the draft is saved
 * on the server. LoadBankAndAccountList caches both lists in Car4CashDraftModel.Current. On first
 * load it fills the bank list and shows either the in-house account picker or the free-text entry
 * for other banks. LoadBankMenu builds the picker rows with a prompt at row 0. Tapping a bank
 * stores it in the draft and resets both account inputs. Next_Clicked checks that a code-025
 * account is active, saves the draft at save point 6, and hands the result to ShowNextPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Components;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Dev = BrasaRex.Views.DigitalLending.Helper;


namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    public partial class Car4CashPersonalInfoPage5_BankAccount : ContentPage
    {

        async Task LoadBankAndAccountList()
        {
            try
            {
                // Changes to bound properties and controls in this method are posted to the main
                // thread rather than set directly.
                Device.BeginInvokeOnMainThread(() => IsIndicatorRunning = true);

                FullWaitingSign.ShowWaitingSign(this);
                // The draft is read inside a queued main-thread action, so SelectedBank and
                // _payMethod may still be unset when the requests below start; when the draft has
                // no payment method, _payMethod keeps its current value.
                Device.BeginInvokeOnMainThread(() =>
                {//Bug 1796
                    Car4CashDraftModel.DraftData = Car4CashDraftHelper.GetDraftList();
                    SelectedBank = Car4CashDraftModel.DraftData.Page5SelectAccount.BankReceive != null ? Car4CashDraftModel.DraftData.Page5SelectAccount.BankReceive : null;
                    _payMethod = Car4CashDraftModel.DraftData.Page5SelectAccount.PaymentMethod.HasValue
                    ? Car4CashDraftModel.DraftData.Page5SelectAccount.PaymentMethod.Value
                    : _payMethod;
                });

                // The bank list is requested only when no banks are cached, so an earlier result
                // whose Bank is null, such as a failed call, is fetched again.
                if (Car4CashDraftModel.Current.MyBankList.Bank == null)
                    Car4CashDraftModel.Current.MyBankList = await PrinoMex.Current.Connection.C4CBankList();

                // Accounts are fetched again when the cached result is missing, is an error or
                // holds no accounts, so an empty list is requested again on every load.
                if (Car4CashDraftModel.Current.MyAccountList == null || Car4CashDraftModel.Current.MyAccountList.IsError()
                    || Car4CashDraftModel.Current.MyAccountList?.Account == null
                    || Car4CashDraftModel.Current.MyAccountList?.Account?.Count <= 0)
                {
                    Car4CashDraftModel.Current.MyAccountList = await PrinoMex.Current.Connection.C4CListAccount();
                }

                // List setup and restoring the draft's selections run only on the first load;
                // later calls refresh the cached data and the Next button state.
                if (IsFirstLoad)
                {
                    await LoadAccountList();

                    // This setup is queued and not awaited, so the finally block can clear
                    // IsFirstLoad and remove the waiting sign before it runs.
                    Device.BeginInvokeOnMainThread(async () =>
                    {

                        BankEntry.Text = "กรุณาเลือก";
                        if (Car4CashDraftModel.Current.MyBankList.IsError() || Car4CashDraftModel.Current.MyBankList.Bank == null)
                        {
                            await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, Car4CashDraftModel.Current.MyBankList);
                        }
                        else
                        {

                            BankListView.ItemsSource = Car4CashDraftModel.Current.MyBankList.Bank;
                            //Bug 1649
                            if (SelectedBank == null)
                            {
                                // When neither the draft nor the user chose a bank, the first bank
                                // whose code AccountUtils.IsFenlarexBankCode accepts is preselected; if
                                // none matches, SelectedBank stays null and the other-bank entry
                                // is shown.
                                var defaultBank = Car4CashDraftModel.Current.MyBankList.Bank.FirstOrDefault(o => AccountUtils.IsFenlarexBankCode(o.BankCode));
                                SelectedBank = defaultBank;
                            }

                            // dalviroAccount holds the account picker and otherAccount the
                            // free-text number entry; exactly one of them is shown, while
                            // dalviromethod is shown in both cases.
                            if (SelectedBank != null && AccountUtils.IsFenlarexBankCode(SelectedBank.BankCode))
                            {
                                dalviroAccount.IsVisible = true;
                                otherAccount.IsVisible = false;
                                dalviromethod.IsVisible = true;
                            }
                            else
                            {
                                dalviroAccount.IsVisible = false;
                                otherAccount.IsVisible = true;
                                dalviromethod.IsVisible = true;
                            }
                            // Raised by name so that bindings on SelectedBank update after the
                            // property was set in code.
                            OnPropertyChanged("SelectedBank");

                            BankEntry.Text = "";
                        }

                        // true checks RSBymyself, false checks RSDeduction, and null leaves both
                        // unchecked.
                        if (_payMethod.HasValue && _payMethod.Value)
                        {
                            RSBymyself.Checked = true;
                        }
                        else if (_payMethod.HasValue && !_payMethod.Value)
                        {
                            RSDeduction.Checked = true;
                        }
                        else
                        {
                            RSBymyself.Checked = false;
                            RSDeduction.Checked = false;
                        }
                        // BindingContext is set only after the controls above are filled.
                        BindingContext = this;
                        _isFirstLoad = false;
                        IsIndicatorRunning = false;
                    });
                }

                // Runs on every call, possibly before the queued setup has chosen a default bank.
                CheckEnabledButton();
            }
            catch (Exception ex)
            {
                BrasaRex.Views.DigitalLending.Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                IsFirstLoad = false;
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Picker row 0 is the add-account prompt, and the accounts follow in MyAccountList order,
        /// formatted by Dev.GetDisplayAccountNo, so the account at list index i sits at row i + 1.
        /// </summary>
        void LoadBankMenu()
        {
            AccountReceiveList.Clear();

            if (AccountReceiveList.Contains("กรุณาเลือก"))
            {
                AccountReceiveList.Remove("กรุณาเลือก");
            }

            AccountReceiveList.Add(Car4CashResources.txtaddselect_receive_money_account);

            // MyAccountList must be set before this runs, because foreach over the null that ?.
            // yields throws.
            foreach (var r in Car4CashDraftModel.Current.MyAccountList?.Account)
            {
                AccountReceiveList.Add(Dev.GetDisplayAccountNo(r.AccNo));
            }

            if (AccountReceiveList == null || AccountReceiveList.Count <= 0)
            {
                dalviroAccount.IsVisible = false;
                otherAccount.IsVisible = true;

                if (Car4CashDraftModel.DraftData.Page5SelectAccount.BankReceive.BankCode != "025"
                    && !ExtentionStaticClass.IsNullOrWhiteSpace(Car4CashDraftModel.DraftData.Page5SelectAccount.BankAccountNo))
                {
                    Dev.Trim(Car4CashDraftModel.DraftData.Page5SelectAccount.BankAccountNo);
                }
                else
                {
                    Dev.Trim(entry_otherAccount.Text);
                }
            }
            else
            {
                // ItemsSource is set to null first so the picker reloads the refilled list, which
                // is the same object as before.
                picker_dalviroAccount.ctrPicker.ItemsSource = null;
                picker_dalviroAccount.ctrPicker.ItemsSource = AccountReceiveList;
                picker_dalviroAccount.lblDisplayData.Text = "";

                // For bank 025 with a saved account number, the picker selects the matching row.
                // FindIndex gives -1 when there is no match, and -1 + 1 lands on the prompt row 0.
                // For example, a saved number at list index 2 selects row 3.
                if (SelectedBank != null && SelectedBank.BankCode == "025"
                    && !ExtentionStaticClass.IsNullOrWhiteSpace(Car4CashDraftModel.DraftData.Page5SelectAccount.BankAccountNo))
                {
                    int? bankIndex = Car4CashDraftModel.Current.MyAccountList?.Account.FindIndex(x => x.AccNo == Car4CashDraftModel.DraftData.Page5SelectAccount.BankAccountNo);
                    picker_dalviroAccount.ctrPicker.SelectedIndex = (bankIndex != null) ? bankIndex.Value + 1 : 0;
                }
                else if (SelectedBank != null && SelectedBank.BankCode != "025"
                        && !ExtentionStaticClass.IsNullOrWhiteSpace(Car4CashDraftModel.DraftData.Page5SelectAccount.BankAccountNo))
                {
                    // For other banks the saved number goes into the free-text entry, read from
                    // Current rather than DraftData.
                    entry_otherAccount.Text = Car4CashDraftModel.Current.Page5SelectAccount.BankAccountNo;
                }
                else
                {
                    // Without a saved number, the prompt row stays selected.
                    picker_dalviroAccount.ctrPicker.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Tapping a bank switches which account input is shown and stores the bank in the current
        /// draft. It also clears the picker choice and the typed number, so input made for the
        /// previous bank is not kept.
        /// </summary>
        private async void BankListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (BankListView.SelectedItem != null)
                {
                    // Bug 1649
                    SelectedBank = BankListView.SelectedItem as BankEntity;
                    if (AccountUtils.IsFenlarexBankCode(SelectedBank.BankCode))
                    {
                        dalviroAccount.IsVisible = true;
                        otherAccount.IsVisible = false;
                    }
                    else
                    {
                        dalviroAccount.IsVisible = false;
                        otherAccount.IsVisible = true;
                    }

                    Car4CashDraftModel.Current.Page5SelectAccount.BankReceive = SelectedBank;
                    picker_dalviroAccount.ctrPicker.SelectedIndex = 0;
                    this.entry_otherAccount.Text = null;

                    OnPropertyChanged("SelectedBank");

                    BankEntry.Text = "";
                    // The list selection is cleared, since the choice is now held in SelectedBank
                    // and in the draft.
                    BankListView.SelectedItem = null;
                    CollapseBankList();
                    CheckEnabledButton();

                }
            }
            catch (Exception ex)
            {
                BrasaRex.Views.DigitalLending.Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Runs once the draft is saved: shows the error, or keeps the draft on the device and goes
        /// on to the document photos, as NextButton_Clicked does.
        /// </summary>
        private async void ShowNextPage(BrasaRex.DTO.ResultEntity result)
        {
            // Errors from the server save stay on this page with a dialog.
            if (result.IsError())
            {
                await ErrorUtils.ShowErrorDialog(this, result);
            }
            else
            {
                // The draft is stored locally only after the server save succeeds, so the local
                // copy never runs ahead of the server.
                Car4CashDraftHelper.SaveDraftList(Car4CashDraftModel.Current);
                await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashTakePhotoDocList(true));
            }
        }

        async void Next_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Stays true unless the active-account check fails; other banks, and bank 025 with
                // the prompt row selected, skip the check.
                bool isNotDalviro = true;

                // Bug 1710
                // สำหรับบัญชีกรุงศรี (025) ให้เรียกใช้งาน API C4CCheckActiveAccount เพื่อตรวจสอบว่าเลขที่บัญชีเป็น
                // บัญชีที่ active หรือไม่ ถ้าไม่ active ให้แจ้งเตือนผู้ใช้ ว่า "ขออภัยค่ะ เลขที่บัญชีนี้ไม่สามารถใช้งานได้ กรุณาทำรายการใหม่" 
                // แล้วให้กด OK จะกลับไปหน้าจอที่ 5 เหมือนเดิม
                if (SelectedBank.BankCode == "025" && !Dev.IsNoValue(Dev.ObjToStr(this.picker_dalviroAccount.ctrPicker.SelectedItem)))
                {
                    // Dashes are removed from the displayed picker text before the number is
                    // stored and sent for the check.
                    this.accNo = Dev.ObjToStr(this.picker_dalviroAccount.ctrPicker.SelectedItem).Replace("-", "");

                    BrasaRex.DTO.ResultEntity checkActiveResult = await PrinoMex.Current.Connection.C4CCheckActiveAccount(this.accNo);
                    if (checkActiveResult.IsError())
                    {
                        isNotDalviro = false;
                    }
                }

                if (isNotDalviro)
                {
                    // Records that the user pressed Next on this step before the draft is saved.
                    PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexBankAccountNext", "Y");

                    // The page's inputs are copied into the draft before the save point and time
                    // are set and the draft is sent.
                    this.SaveData();

                    DateTime currentDateTime = DateTime.Now;
                    // The draft is saved on the server at save point 6 along with the current
                    // time.
                    Car4CashDraftModel.Current.LatestSavePoint = 6;
                    Car4CashDraftModel.Current.SaveDateTime = DateTime.Now;

                    BrasaRex.DTO.ResultEntity result = await PrinoMex.Current.Connection.C4CSaveDraftData(Car4CashDraftModel.Current.DraftId, Car4CashDraftModel.Current.LatestSavePoint);

                    try
                    {
                        // ShowNextPage is async void, so the waiting sign comes off as soon as it
                        // starts, not after its dialog or navigation finishes.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            this.ShowNextPage(result);
                            FullWaitingSign.RemoveWaitingSign(this);//Bug 1913
                        });
                    }
                    catch (Exception)
                    {
                        FullWaitingSign.RemoveWaitingSign(this);//Bug 1913
                    }
                }
                else
                {
                    // The alert for an inactive account is queued and not awaited, so the user
                    // stays on this page and the waiting sign is removed at once.
                    Device.BeginInvokeOnMainThread(
                        async () => await this.DisplayAlert(@RegisterResources.ErrorAlertMessage, @Car4CashResources.car4cashpersonalinfopage5_bankaccount_errorunactiveaccount, @RegisterResources.OK));
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            }
            catch (Exception ex)
            {
                // Any failure in the check or the save is logged and shown to the user as an error
                // dialog.
                BrasaRex.Views.DigitalLending.Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
    }
}
