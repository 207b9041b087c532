/*
 * Lays out the transfer page for its current step. UpdateDisplay compares _currentState with
 * _minimumState, which still holds the step shown by the previous call. It positions the pointer,
 * shifts the background and selection panels, and sets up mutual fund amount entry when that flow
 * is involved. It then moves _minimumState into _lastState, stores the current step, and shows the
 * account selection views or the preview. The new confirm preview is rebuilt from tranEntity's
 * references, fee and bill alert dates.
 */
using BrasaRex.Database;
using BrasaRex.DateTimeTool;
using BrasaRex.DTO;
using BrasaRex.OTP;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Shared;
using BrasaRex.Views.Transfer;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Transfer
{
    public partial class TransferPage : ContentPage
    {
        /// <summary>
        /// Steps the transfer page can show; UpdateDisplay reads both the current step and the one
        /// from its previous call to choose positions and visibility.
        /// </summary>
        public enum TransferPageState
        {
            SelectFromAccount,
            SelectToAccount,
            EnterAmount,
            Preview,
            NewWealthEnterAmount,
            WealthPreview
        }

        /// <summary>
        /// Callers cannot await this async void method, so the work after the first await runs
        /// after control has returned to the caller.
        /// </summary>
        public async void UpdateDisplay()
        {
            UpdateBackNavigationBar();

            UpdateFromAccountDisplay();
            UpdateToAccountDisplay();

            if (_currentState == TransferPageState.SelectFromAccount)
            {
                // The pointer sits a quarter of the screen width left of centre, so a
                // 400-unit-wide screen gives -100, but it stays hidden in this step.
                Pointer.TranslationX = -DeviceInfo.Current.ScreenWidth / 4;
                Pointer.IsVisible = false;
            }
            else if (_currentState == TransferPageState.SelectToAccount)
            {
                // Mirrors the from-account position: on a 400-unit screen the pointer moves to
                // +100 and becomes visible under the destination side.
                Pointer.TranslationX = DeviceInfo.Current.ScreenWidth / 4;
                Pointer.IsVisible = true;
            }
            else
            {
                Pointer.IsVisible = false;
            }

            UpdateAccountSelectionPanelVisibility();

            // _minimumState has not been updated yet, so this matches returning to source
            // selection directly from mutual fund amount entry; the panels then stay partly
            // lifted.
            if (_currentState == TransferPageState.SelectFromAccount && _minimumState == TransferPageState.NewWealthEnterAmount)
            {
                BackgroundView.TranslationY = -40;
                AccountSelectionPanel.TranslationY = -55;
            }
            else if (_currentState == TransferPageState.SelectFromAccount || _currentState == TransferPageState.SelectToAccount)
            {
                BackgroundView.TranslationY = 0;
                AccountSelectionPanel.TranslationY = 0;
                PageTitleLabel.Opacity = 1;
            }
            else
            {
                // Every amount or preview step lifts both panels by 55 and fades the title out
                // without removing it from layout.
                BackgroundView.TranslationY = -55;
                AccountSelectionPanel.TranslationY = -55;
                PageTitleLabel.Opacity = 0;
            }

            // Runs while in wealth amount entry and also on the first call after leaving it,
            // because _minimumState still holds the previous step.
            if (_currentState == TransferPageState.NewWealthEnterAmount || _minimumState == TransferPageState.NewWealthEnterAmount)
            {
                var mutualFundInfo = ToAccount as MutualFundInfoEntity;
                // The last argument is 6 when the fund is bought from a credit card and 5
                // otherwise, so the account list follows the payment source.
                AccountList accounts = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false, 1, mutualFundInfo.BuyFromCreditCard ? 6 : 5);
                SelectAccImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.MF_selectAcc.png");
                // The account selector image is hidden when GetAccountList yields one or fewer for
                // these accounts and this fund.
                if (GetAccountList(accounts, mutualFundInfo) <= 1)
                {
                    SelectAccImage.IsVisible = false;
                }
                GetAssetCompImage();
                GetCurrencyAccountLabel(accountEntity);
                // These offsets override the ones set by the state checks above, so the wealth
                // layout wins whenever this branch runs.
                BackgroundView.TranslationY = -40;
                AccountSelectionPanel.TranslationY = -60;
                PageTitleLabel.Opacity = 0;
                PageTitleLabel.IsVisible = false;
                AmountEntryPanel.IsVisible = false;
                NewAmountEntryPanel.IsVisible = true;
                setDataDateTimeText.Text = TransferResources.transfer_fund_setdate;
                SetRecurring.IsVisible = IsRSPMutualFund;
                AmountPanel.IsVisible = false;
                Schedule_SetUp();
            }

            // This shift must come after every check above that reads _minimumState as the
            // previous step; moving it earlier would make those checks see the current step
            // instead.
            _lastState = _minimumState;
            _minimumState = _currentState;

            if (_currentState == TransferPageState.SelectFromAccount)
            {
                // Both selection views are prepared here so the destination view already exists
                // when the user moves on.
                PrepareFromAccountSelectionView();
                PrepareToAccountSelectionView();

                if (FromAccountSelectionView != null)
                {
                    FromAccountSelectionView.IsVisible = true;
                    FromAccountSelectionView.TranslationX = 0;
                }

                if (ToAccountSelectionView != null)
                {
                    ToAccountSelectionView.IsVisible = true;
                    ToAccountSelectionView.Opacity = 1;
                    // The destination view is visible but placed one full screen width to the
                    // right, outside the visible area, while the source view sits at 0.
                    ToAccountSelectionView.TranslationX = DeviceInfo.Current.ScreenWidth;
                }
            }
            else if (_currentState == TransferPageState.SelectToAccount)
            {
                // Only the destination view is prepared; the source view is hidden and its offset
                // reset so a later return starts from 0.
                PrepareToAccountSelectionView();

                if (FromAccountSelectionView != null)
                {
                    FromAccountSelectionView.IsVisible = false;
                    FromAccountSelectionView.TranslationX = 0;
                }

                if (ToAccountSelectionView != null)
                {
                    ToAccountSelectionView.IsVisible = true;
                    ToAccountSelectionView.Opacity = 1;
                    ToAccountSelectionView.TranslationX = 0;
                }
            }
            else if (_currentState == TransferPageState.EnterAmount)
            {
            }
            else if (_currentState == TransferPageState.Preview)
            {

                // isNewConfirm chooses between the rebuilt confirmation layout and the older
                // preview panel path.
                if (isNewConfirm)
                {
                    PreviewPanel.IsVisible = true;
                    PreviewPanel.TranslationX = 0;
                    ConfirmPanel.IsVisible = true;
                    LinePreview.IsVisible = false;
                    ScheduleIconLabel.IsVisible = false;
                    ScheduleIconImageWrapper.IsVisible = false;
                    ScheduleDetailLabel.IsVisible = false;
                    ScheduleValueLabel.IsVisible = false;
                    NoteIconLabel.IsVisible = false;
                    NoteIconImageWrapper.IsVisible = false;
                    NoteDetailLabel.IsVisible = false;
                    NextButton.Text = StringResources.button_CONFIRM;
                    // With no callback registered, the amount callback step is skipped.
                    if (_callback != null)
                        await _callback.OnAmountSubmitted(this, Amount);
                    // Clearing first keeps rows from piling up when UpdateDisplay runs more than
                    // once in the Preview state.
                    ConfirmLayout.Children.Clear();
                    if (!string.IsNullOrEmpty(tranEntity.Ref1))
                    {
                        ConfirmLayout.Children.Add(new SYRORELConfirmView(
                            ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png"),
                            TransferResources.scantopay_ref1,
                            tranEntity.Ref1,
                            null,
                            15, 0, false, default(Color?), false, 3, null, 30, 30, false, null));
                    }

                    if (!string.IsNullOrEmpty(tranEntity.Ref2))
                    {
                        // An e-donation whose Ref2 is exactly "0" shows no second reference row.
                        if (!(tranEntity.EDonation == true && tranEntity.Ref2 == "0"))
                        {
                            ConfirmLayout.Children.Add(new SYRORELConfirmView(
                            null,
                            TransferResources.scantopay_ref2,
                            tranEntity.Ref2,
                            null,
                            5, 0, false, default(Color?), false, 3, null, 30, 30, false, null));
                        }
                    }
                    if (!string.IsNullOrEmpty(tranEntity.Ref3))
                    {
                        // Ref3 is shown only for BScanCPay and BillAlertPayment transactions, even
                        // when it has a value.
                        if (tranEntity.TransactionType == TransactionType.BScanCPay || tranEntity.TransactionType == TransactionType.BillAlertPayment)
                        {
                            ConfirmLayout.Children.Add(new SYRORELConfirmView(
                            null,
                            TransferResources.scantopay_ref3,
                            tranEntity.Ref3,
                            null,
                            5, 0, false, default(Color?), false, 3, null, 30, 30, false, null));
                        }
                    }
                   
                    Color? colorDetail = null;
                    if (tranEntity.TransactionType == TransactionType.BillAlertPayment)
                    {
                        // Only a positive fee is coloured; a fee of 0 keeps the default colour
                        // because colorDetail stays null.
                        if (tranEntity.TransferFee > 0)
                        {
                            colorDetail = (Color)Application.Current.Resources["StrawberryColor"];
                        }
                        // The pattern's {amount} and {currency} placeholders are replaced; a fee
                        // of 1234.5 formats with N2 to 1,234.50 under an English culture.
                        ConfirmLayout.Children.Add(new SYRORELConfirmView(
                        ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"),
                        "+" + TransferResources.confirm_service_fee_pattern.Replace("{amount}",String.Format("{0:N2}",tranEntity.TransferFee)).Replace("{currency}",TransferResources.transfer_thb),
                        colorDetail
                        ));
                    }
                    else
                    {
                        // Other transactions show the fee as a fixed THB string, e.g. 12.5 becomes
                        // "+12.50 THB".
                        ConfirmLayout.Children.Add(new SYRORELConfirmView(
                        ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"),
                        TransferResources.scantopay_Fee,
                        string.Format("+{0} THB", String.Format("{0:N2}", tranEntity.TransferFee)),
                        null,
                        10, 0, false, default(Color?), false, 3, null, 30, 30, false, null));
                    }
                   
                    // Bill alert payments add due date, reference number and transaction date rows
                    // after the fee.
                    if (tranEntity.TransactionType == TransactionType.BillAlertPayment)
                    {
                        ConfirmLayout.Children.Add(new SYRORELConfirmView(
                        ImageSource.FromResource("BrasaRex.Images.Common.dueDate.png"),
                        TransferResources.confirm_label_expire_date,
                        tranEntity.DueDate.ToDateTimeStringFormat(false, false), null,
                        10, 0, false, default(Color?), false, 3, null, 30, 30, false, null));

                        ConfirmLayout.Children.Add(new SYRORELConfirmView(
                        ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"),
                        TransferResources.confirm_label_refno,
                        tranEntity.RefNo, null,
                        10, 0, false, default(Color?), false, 3, null, 30, 30, false, null));

                        ConfirmLayout.Children.Add(new SYRORELConfirmView(
                        ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"),
                        TransferResources.confirm_label_transaction_date,
                        tranEntity.TranDateTime.ToDateTimeStringFormat(false, false),null,
                        10, 0, false, default(Color?), false, 3, null, 30, 30, false, null));
                        // The larger top and bottom margins give room for the bill alert sub menu
                        // and note made visible next.
                        PreviewPanel.Margin = new Thickness(0,185,0,102);
                        SubMenuBillAlert.IsVisible = true;
                        NoteBillAlert.IsVisible = true;
                    }
                    // The displays are refreshed again after the callback step, so they show any
                    // values it changed.
                    UpdateFromAccountDisplay();
                    UpdateToAccountDisplay();
                    UpdateBackNavigationBar();
                    UpdateNextButton();
                    // The waiting sign is removed only after every confirmation row has been
                    // added.
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                else 
                {
                    if (_currentState == TransferPageState.NewWealthEnterAmount)
                    {
                        GetAssetCompImage();
                        AmountEntryPanel.IsVisible = false;
                        NewAmountEntryPanel.IsVisible = true;
                    }
                    else
                    {
                        PreviewPanel.IsVisible = true;
                        PreviewPanel.TranslationX = 0;
                        // The offset is queued on the main thread, so it runs after this method
                        // goes on and uses the panel heights at that time: heights of 300 and 100
                        // give (300 - 100) / 2 - 10 = 90.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Center the AmountPanel vertically within the AmountPreviewPanel, shifted up slightly
                            AmountPanel.TranslationY = ((AmountPreviewPanel.Height - AmountPanel.Height) / 2.0) - 10;
                        });
                        // The number pad and amount selection controls are pushed 100 units left
                        // in the preview layout.
                        NumPad.TranslationX = -100;
                        AmountSelectionView.TranslationX = -100;
                        AmountSelectionLabel.TranslationX = -100;
                    }
                }
            }
            // The next button is refreshed for every step; in the new confirm path this is its
            // second update.
            UpdateNextButton();
        }
    }
}
