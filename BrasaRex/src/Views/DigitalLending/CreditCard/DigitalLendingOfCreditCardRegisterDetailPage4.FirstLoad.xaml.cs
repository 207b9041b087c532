/*
 * Restores the credit-card loan step's saved session values into its controls and handles picking
 * a receiving bank. LoadFirstCreditCard4DataPageOfSession reads
 * RegisterDetailModel.Current.CreditCardPage4 to fill the slider, amount, repayment option,
 * installment pickers and bank list. When no bank is saved it writes a default bank back to the
 * model, then recomputes the promotion and calls UpdateDialog. BankListView_ItemSelected stores
 * the chosen bank in the same shared model and resets the list's selection.
 */
using BrasaRex.DTO;
using BrasaRex.Services;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
    // 線上申辦 信用卡員工認證 申貸內容
    public partial class DigitalLendingOfCreditCardRegisterDetailPage4 : ContentPage
    {
        /// <summary>
        /// Saves the tapped bank, sets the account number field's maximum length for that bank
        /// code, clears the bank text and, unless this is the first load, the account number, then
        /// collapses the list.
        /// </summary>
        public async void BankListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Android 會無反應
                if (BankListView.SelectedItem != null)
                {
                    SelectedBank = BankListView.SelectedItem as BankEntity;
                    // The choice goes into the shared session model as well as the page property,
                    // so it survives leaving and reloading this page.
                    RegisterDetailModel.Current.CreditCardPage4.BankReceive = SelectedBank;

                    // 設定 BankEntry 最大值
                    SetMaxLengthAccountNumber(SelectedBank.BankCode);

                    // Raised by hand because SelectedBank is assigned directly, so anything bound
                    // to it is told to refresh.
                    OnPropertyChanged(nameof(SelectedBank));
                    // IOS 目前有bug 所以自己做一個Entry 去模擬 不讓使用者做編輯
                    BankEntry.Text = "";

                    // 如果是初次加載View 不要把EntryLoanAccountReciveNumber.Text 值清除
                    if (!IsFristLoad)
                        EntryLoanAccountReciveNumber.Text = "";

                    // Clearing the selection lets the same bank be tapped again; the ItemSelected
                    // event this raises carries a null item and is skipped by the null check
                    // above.
                    BankListView.SelectedItem = null;
                    CollapseBankList();
                }
            }
            catch (Exception ex)
            {
                // Every failure is logged and then shown to the user as an error dialog.
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        /// <summary>
        /// 當載入 畫面時 抓取靜態 class 的值 放至畫面元件
        /// </summary>
        public async void LoadFirstCreditCard4DataPageOfSession()
        {
            try
            {
                // The stored limit is divided by ten for the slider's scale, so a limit of 50 puts
                // the slider at 5.
                ScaleSlider.Value = Helper.ObjToInt(RegisterDetailModel.Current.CreditCardPage4.LimitCreditCard) / 10;
                EntryLoanCashLimitNeed.Text = RegisterDetailModel.Current.CreditCardPage4.LimitNeed;

                // 預設選項
                // 還款方式
                if (RegisterDetailModel.Current.CreditCardPage4.MinimumPay == true ||
                RegisterDetailModel.Current.CreditCardPage4.MonthyPay == true)
                {
                    // A repayment option is preselected only when exactly one flag is true; if
                    // both are true, neither option is chosen here.
                    if (RegisterDetailModel.Current.CreditCardPage4.MonthyPay == false &&
                RegisterDetailModel.Current.CreditCardPage4.MinimumPay == true)
                    {
                        LabelUpper0_Tapped(null, null);
                    }
                    else if (RegisterDetailModel.Current.CreditCardPage4.MonthyPay == true &&
                    RegisterDetailModel.Current.CreditCardPage4.MinimumPay == false)
                    {
                        LabelLower0_Tapped(null, null);
                    }
                }

                // NOTE 僅為菲卡及產品設定預設值
                // 還款方式 隱藏最低還款選項
                if (RegisterDetailModel.Current.Product?.CompanyCode == "GCS")
                {
                    // For this company and product group, the monthly option is forced and the
                    // minimum-payment option is hidden, overriding the saved choice applied above.
                    if (RegisterDetailModel.Current.Product?.ProductGroup == "GROUP 10")
                    {
                        LabelLower0_Tapped(null, null);
                        IsMinimumPaymentVisible = false;
                    }
                }

                // 分期期數
                LoadInstallmentPeriodNumberList();
                // The displayed label is cleared before the saved value is looked up among the
                // picker items to get the selected index.
                PickerinstallmentPeriodNumber.lblDisplayData.Text = "";
                PickerinstallmentPeriodNumber.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerinstallmentPeriodNumber.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage4.InstallmentPeriodNumber, 0);

                // 指定週期繳款日
                LoadInstallmentPayDayList();
                PickerinstallmentDay.lblDisplayData.Text = "";
                PickerinstallmentDay.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerinstallmentDay.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage4.InstallmentPayDay,0);

                // 取得配合銀行列表
                // 取得配合銀行列表
                SelectedBank = RegisterDetailModel.Current.CreditCardPage4.BankReceive;

                // NOTE 網路結果如果有錯誤 顯示錯誤訊息
                if (RegisterDetailModel.Current.MyBankList.IsError() || RegisterDetailModel.Current.MyBankList.Bank == null)
                {
                    // 有錯誤 顯示錯誤訊息
                    await ErrorUtils.ShowErrorDialog(App.Current.MainPage, RegisterDetailModel.Current.MyBankList);
                }
                else
                {
                    // 沒錯誤 載入下拉銀行列表
                    BankListView.ItemsSource = RegisterDetailModel.Current.MyBankList.Bank;

                    // 如果有原本的Bank 就不預設選項 避免被洗掉
                    if (SelectedBank == null)
                    {
                        // 預設選項 盯旺卡預設台企銀
                        var defBank = RegisterDetailModel.Current.MyBankList.Bank.FirstOrDefault(o => AccountUtils.IsFenlarexBankCode(o.BankCode));
                        // The default bank is only applied when a saved bank is absent and a
                        // matching bank exists in the list. Otherwise SelectedBank stays null and
                        // the user picks a bank from the list.
                        if (defBank != null)
                        {
                            // The default is written back to the model so later steps read the
                            // same bank as the page shows.
                            SelectedBank = defBank;
                            RegisterDetailModel.Current.CreditCardPage4.BankReceive = SelectedBank;
                        }
                    }

                    // 設定 BankEntry 最大值
                    SetMaxLengthAccountNumber(SelectedBank?.BankCode);

                    // Raised after the default may have changed SelectedBank, so the bank display
                    // matches it.
                    OnPropertyChanged(nameof(SelectedBank));
                    // IOS 目前有bug 所以自己做一個Entry 去模擬 不讓使用者做編輯
                    BankEntry.Text = "";
                }
                // 撥款收款銀行帳號
                EntryLoanAccountReciveNumber.Text = RegisterDetailModel.Current.CreditCardPage4.AccountNo;

                //
                // 促銷活動
                //
                RegisterDetailModel.Current.CreditCardPage4.PromotionEntity = RegisterDetailModel.GetPromotionOfCashRe(RegisterDetailModel.Current.PromotionZENVAROList, RegisterDetailModel.Current.Product.CardFaceId, Helper.ObjToInt(EntryLoanCashLimitNeed.Text));

                // Runs last, after the promotion has been recomputed from the restored card face
                // and limit amount.
                UpdateDialog();
            }
            catch (Exception ex)
            {
                // Errors during loading are only logged and no dialog is shown, unlike in the bank
                // selection handler.
                Helper.DebugError(this, ex);
            }
        }
    }
}
