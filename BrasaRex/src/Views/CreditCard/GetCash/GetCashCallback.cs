/*
 * Runs the installment get-cash flow for a credit card through three page callbacks.
 * GetCashInstallment1DetailCallBack shows the card, beneficiary, amount and a chosen condition,
 * sends that condition's value to PreGetCash, and opens a second preview page.
 * GetCashInstallment2DetailCallBack lists up to two installment plans from that response and calls
 * ConfirmGetCash on submit. Depending on ConfirmFlow, it either runs the transaction directly or
 * opens an OTP or PIN page backed by GetCashConfirmOTPCallback. Each callback removes its own page
 * from the navigation stack on the first "getcash-completed" message, so the flow's pages are
 * cleared once the transaction completes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.CreditCard.GetCash
{
    /// <summary>
    /// OTP page callback for the last step. It keeps the ConfirmGetCash response and the image
    /// sources so that ExecuteGetCash can run with the code the user enters.
    /// </summary>
    public class GetCashConfirmOTPCallback : ConfirmOTPCallbackNew
    {
        TransactionEntity tranData;

        private ImageSource _fromAccountImageSource;
        private ImageSource _toAccountImageSource;

        public GetCashConfirmOTPCallback(TransactionEntity __data, ImageSource fromAccountImageSource, ImageSource toAccountImageSource)
        {
            tranData = __data;
            _fromAccountImageSource = fromAccountImageSource;
            _toAccountImageSource = toAccountImageSource;
        }

        /// <summary>
        /// The result comes straight from ExecuteGetCash. The OTP box is cleared once that call
        /// returns, whether it succeeded or failed, so a retry starts with an empty entry.
        /// </summary>
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPassword)
        {
            bool result = await TransactionUtil.ExecuteGetCash(page, otpReferenceNo, otpPassword, tranData, _fromAccountImageSource, _toAccountImageSource);
            page.ClearOTP();
            return result;
        }

        public override void OnLoadPage(ConfirmOTPNewPage page, SyrorelOTPBox otpBox, SyrorelBackNavigationBar NavBack)
        {
            base.OnLoadPage(page, otpBox, NavBack);

            // The subscription is keyed by this callback instance. Unsubscribing inside the
            // handler means only the first "getcash-completed" message is acted on.
            MessagingCenter.Subscribe<object>(this, "getcash-completed", (obj) =>
            {
                MessagingCenter.Unsubscribe<object>(this, "getcash-completed");
                // Navigation changes go through the main thread because the message may be sent
                // from another thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Removal is only tried while the page is still on the stack, since the user
                    // may already have left it.
                    if (page.Navigation.NavigationStack.Contains(page))
                        page.Navigation.RemovePage(page);
                });
            });
        }

        /// <summary>
        /// Dropping the subscription first stops a popped page's callback from reacting to a later
        /// completion message.
        /// </summary>
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            MessagingCenter.Unsubscribe<object>(this, "getcash-completed");
            page.Navigation.PopAsync();
        }
    }

    /// <summary>
    /// First preview step of the installment get-cash flow. It shows the request summary, lets the
    /// condition change by message, and submits the chosen condition value.
    /// </summary>
    public class GetCashInstallment1DetailCallBack : IPreviewDetailPageCallBack
    {
        /// <summary>
        /// Row showing the condition name. It is kept so the selection handler can update its text
        /// later, and stays null until OnAppearing creates it.
        /// </summary>
        OverviewDetailRow _condition = null;
        /// <summary>
        /// Condition value sent to PreGetCash. It is set from ListInterest, then replaced by the
        /// constructor's period if one was given, then by any later selection message.
        /// </summary>
        string valueCondition;
        /// <summary>
        /// Period passed in by the caller. When not null, it replaces the first ListInterest entry
        /// for both the shown name and the submitted value.
        /// </summary>
        ConditionEnttiy _conditionPeriod;
        private ImageSource _fromAccountImageSource;
        private ImageSource _toAccountImageSource;

        /// <summary>
        /// OnAppearing runs each time the page shows, including after returning from the next page.
        /// This flag makes the rows be added only once.
        /// </summary>
        private bool _initialForm = true;

        public GetCashInstallment1DetailCallBack(ConditionEnttiy data, ImageSource fromAccountImageSource, ImageSource toAccountImageSource)
        {
            _conditionPeriod = data;
            _fromAccountImageSource = fromAccountImageSource;
            _toAccountImageSource = toAccountImageSource;
        }
        public void OnLoadForm(PreviewDetailPage page)
        {
            // A selection that arrives before OnAppearing has built the row is ignored, because
            // _condition is still null. Otherwise both the row text and the submitted value
            // change.
            MessagingCenter.Subscribe<ConditionEnttiy>(this, "selected-condition-getcash", (data) =>
            {
                if (_condition != null && data != null)
                {
                    _condition.TitleValue = data.PeriodName;
                    valueCondition = data.PeriodValue;
                }
            });

            MessagingCenter.Subscribe<object>(this, "getcash-completed", (obj) =>
            {
                // Both subscriptions are dropped together so neither handler runs again after the
                // flow has ended.
                MessagingCenter.Unsubscribe<object>(this, "getcash-completed");
                MessagingCenter.Unsubscribe<ConditionEnttiy>(this, "selected-condition-getcash");
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (page.Navigation.NavigationStack.Contains(page))
                        page.Navigation.RemovePage(page);
                });
            });
        }

        public Task OnAppearing(PreviewDetailPage page, StackLayout mainData, SyrorelTransactionHeaderView txnHeader)
        {
            if (_initialForm)
            {
                if (page.TransData != null)
                {
                    // Both card images are built from the card number, one as the default image
                    // and one as the actual image. The destination image comes from the bank code
                    // alone.
                    txnHeader.FromAccountDefaultImageSource = AccountUtils.GetCircleAccountCreditCardImage(new AccountEntity() { AccNo = page.TransData.FrCardNo, AccType = AccountType.CreditCard }, isDefaultImage: true);
                    txnHeader.FromAccountImageSource = AccountUtils.GetCircleAccountCreditCardImage(new AccountEntity() { AccNo = page.TransData.FrCardNo, AccType = AccountType.CreditCard }, isDefaultImage: false);
                    txnHeader.ToAccountImageSource = AccountUtils.GetCircleBankImageSource(page.TransData.ToBankCode);

                    txnHeader.FromAccountText = page.TransData.FrAccNameEN.GetValueOrDefault(AccountUtils.GetDisplayAccountType(new AccountEntity() { AccType = AccountType.CreditCard }));
                    txnHeader.FromAccountDetailText = AccountUtils.GetTypeMaskAccount(page.TransData.FrCardNo);
                    // The header always masks the destination number. The detail row further down
                    // masks it only for bank code "025".
                    txnHeader.ToAccountDetailText = AccountUtils.GetTypeMaskAccount(page.TransData.ToAccNo);

                    txnHeader.ToAccountText = page.TransData.ToAccNameEN;
                    Label subheader = page.SubHeaderLabel();
                    subheader.Text = CreditCardResources.GetCash_label_get_cash_overview;
                    string condition = "";
                    // Each ListInterest entry is read as a pair: index 0 is the text shown in the
                    // row and index 1 the value submitted. For example, an entry {"A", "B"} shows
                    // "A" and submits "B", unless _conditionPeriod is set and replaces both.
                    if (page.TransData.ListInterest != null && page.TransData.ListInterest.Count > 0)
                    {
                        if (page.TransData.ListInterest[0] != null && page.TransData.ListInterest[0].Length > 0)
                        {
                            condition = page.TransData.ListInterest[0][0];
                            valueCondition = page.TransData.ListInterest[0][1];
                        }
                    }
                    if (this._conditionPeriod != null)
                    {
                        condition = this._conditionPeriod.PeriodName;
                        valueCondition = this._conditionPeriod.PeriodValue;
                    }

                    string ToAccNo = page.TransData.ToAccNo;
                    // Only for bank code "025" is the account number row masked. Other banks show
                    // the number as received.
                    if (page.TransData.ToBankCode == "025")
                    {
                        ToAccNo = AccountUtils.GetTypeMaskAccount(page.TransData.ToAccNo);
                    }

                    var beneficiaryLine = new OverviewDetailRow(CreditCardResources.GetCash_label_beneficiary_name, page.TransData.ToBankName);
                    var accountNumberLine = new OverviewDetailRow(CreditCardResources.GetCash_label_account_number, ToAccNo);
                    var amountLine = new OverviewDetailRow(CreditCardResources.GetCash_label_cash_amount, page.TransData.Amount.ToDisplayAmount());
                    _condition = new OverviewDetailRow(CreditCardResources.GetCash_label_condition, condition);

                    // The top margin separates the first detail row from the sub-header.
                    beneficiaryLine.Margin = new Thickness(0, 26, 0, 0);

                    mainData.Children.Add(subheader);
                    mainData.Children.Add(beneficiaryLine);
                    mainData.Children.Add(accountNumberLine);
                    mainData.Children.Add(amountLine);
                    mainData.Children.Add(_condition);
                }
                // The indicator is cleared even when TransData is null, so the page does not stay
                // busy with nothing to show.
                page.IsIndicatorRunning = false;
                this._initialForm = false;
            }
            return Task.FromResult(true);
        }

        public async void OnSubmit(PreviewDetailPage page)
        {
            try
            {
                page.IsIndicatorRunning = true;

                // PreGetCash receives the card number, the installment transaction type and the
                // current valueCondition. That value reflects any selection made since the page
                // appeared.
                TransactionEntity result = await page.connection.PreGetCash(page.TransData.FrCardNo, TransactionType.ZENVAROGetCashInstallment, valueCondition);

                if (result != null)
                {
                    if (!result.IsError())
                    {
                        // The bank name is copied from the current data into the response so the
                        // next page's beneficiary row can show it.
                        result.ToBankName = page.TransData.ToBankName;
                        // The image sources are passed on unchanged so the confirm and OTP steps
                        // can hand them to ExecuteGetCash.
                        var nextpage = new PreviewDetailPage(result, new GetCashInstallment2DetailCallBack(_fromAccountImageSource, _toAccountImageSource));
                        await page.Navigation.PushAsync(nextpage);
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(page, result);
                    }
                }
                else
                {
                    // A null response is reported as a generic server error. A response that
                    // carries an error goes through ErrorUtils instead.
                    await page.DisplayAlert(null, "Server Error.", StringResources.button_ok);
                }
            }
            catch (Exception)
            {
                // Any exception here only stops the busy indicator; no alert is shown.
                page.IsIndicatorRunning = false;
            }
            finally
            {
                page.IsIndicatorRunning = false;
            }
        }
    }

    /// <summary>
    /// Second preview step. It shows the installment plans returned by PreGetCash and confirms the
    /// get-cash request.
    /// </summary>
    public class GetCashInstallment2DetailCallBack : IPreviewDetailPageCallBack
    {
        public ImageSource _fromAccountImageSource;
        public ImageSource _toAccountImageSource;

        /// <summary>
        /// Same one-time guard as the first step, so rows are not added again when the page
        /// reappears after the OTP page is popped.
        /// </summary>
        private bool _initialForm = true;

        public GetCashInstallment2DetailCallBack(ImageSource fromAccountImageSource, ImageSource toAccountImageSource)
        {
            _fromAccountImageSource = fromAccountImageSource;
            _toAccountImageSource = toAccountImageSource;
        }
        public void OnLoadForm(PreviewDetailPage page)
        {
            MessagingCenter.Subscribe<object>(this, "getcash-completed", (obj) =>
            {
                MessagingCenter.Unsubscribe<object>(this, "getcash-completed");
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (page.Navigation.NavigationStack.Contains(page))
                        page.Navigation.RemovePage(page);
                });
            });
        }

        public Task OnAppearing(PreviewDetailPage page, StackLayout mainData, SyrorelTransactionHeaderView txnHeader)
        {
            if (_initialForm)
            {
                if (page.TransData != null)
                {
                    txnHeader.FromAccountDefaultImageSource = AccountUtils.GetCircleAccountCreditCardImage(new AccountEntity() { AccNo = page.TransData.FrCardNo, AccType = AccountType.CreditCard }, isDefaultImage: true);
                    txnHeader.FromAccountImageSource = AccountUtils.GetCircleAccountCreditCardImage(new AccountEntity() { AccNo = page.TransData.FrCardNo, AccType = AccountType.CreditCard }, isDefaultImage: false);
                    txnHeader.ToAccountImageSource = AccountUtils.GetCircleBankImageSource(page.TransData.ToBankCode);

                    txnHeader.FromAccountText = page.TransData.FrAccNameEN.GetValueOrDefault(AccountUtils.GetDisplayAccountType(new AccountEntity() { AccType = AccountType.CreditCard }));
                    txnHeader.FromAccountDetailText = AccountUtils.GetTypeMaskAccount(page.TransData.FrCardNo);

                    txnHeader.ToAccountText = page.TransData.ToAccNameEN;
                    txnHeader.ToAccountDetailText = AccountUtils.GetTypeMaskAccount(page.TransData.ToAccNo);

                    // All three sub-headers come from the same factory: the overview title and the
                    // titles above the first and second plans.
                    Label subheader = page.SubHeaderLabel();
                    subheader.Text = CreditCardResources.GetCash_label_get_cash_overview;
                    Label step1 = page.SubHeaderLabel();
                    step1.Text = CreditCardResources.GetCash_label_installment_step_1;
                    Label step2 = page.SubHeaderLabel();
                    step2.Text = CreditCardResources.GetCash_label_installment_step_2;

                    string ToAccNo = page.TransData.ToAccNo;
                    if (page.TransData.ToBankCode == "025")
                    {
                        ToAccNo = AccountUtils.GetTypeMaskAccount(page.TransData.ToAccNo);
                    }

                    var totalAmountLine = new OverviewDetailRow(CreditCardResources.GetCash_label_total_amount, page.TransData.Amount.ToDisplayAmount());
                    // The period text is TotalTerm, a space, then the month label. For example, a
                    // TotalTerm of 6 gives "6 " followed by the label.
                    var installmentPeriodLine = new OverviewDetailRow(CreditCardResources.GetCash_label_installment_period, page.TransData.TotalTerm + " " + CreditCardResources.GetCash_label_month);
                    var beneficiaryLine = new OverviewDetailRow(CreditCardResources.GetCash_label_beneficiary_name, page.TransData.ToBankName);
                    var accountNumberLine = new OverviewDetailRow(CreditCardResources.GetCash_label_account_number, ToAccNo);

                    // Fallback texts for the first plan's rows. They are shown as they are when
                    // InstallmentList is null or empty.
                    string rate_percent = "0.00";
                    string rate_year = "0.00";
                    string term = "2";
                    string amount_installment = "2,000";

                    string rate_percent_2 = "0.00";
                    string rate_year_2 = "0.00";
                    string term_2 = "2";
                    string amount_installment_2 = "2,000";

                    // The first entry of InstallmentList fills the first plan's rate per month,
                    // rate per year, term and monthly amount.
                    if (page.TransData.InstallmentList != null && page.TransData.InstallmentList.Count > 0)
                    {
                        rate_percent = page.TransData.InstallmentList[0].InterestRatePerM;
                        rate_year = page.TransData.InstallmentList[0].InterestRatePerY;
                        term = page.TransData.InstallmentList[0].Term;
                        amount_installment = page.TransData.InstallmentList[0].InstallmentAmount.ToDisplayAmount();
                    }

                    // Rates are joined to the percent labels with no space between them. For
                    // example, "1.25" is followed directly by the per-month label.
                    var installmentInterestRateLine = new OverviewDetailRow(CreditCardResources.GetCash_label_interest_rate_fee, rate_percent + CreditCardResources.GetCash_label_percent_by_month);
                    var installmentInterestRateLineYear = new OverviewDetailRow(CreditCardResources.GetCash_label_interest_rate_fee, rate_year + CreditCardResources.GetCash_label_percent_by_year);
                    var installmentInstallmentPeriodLine = new OverviewDetailRow(CreditCardResources.GetCash_label_installment_period, term + " " + CreditCardResources.GetCash_label_month);
                    var installmentMonthlyInstallmentLine = new OverviewDetailRow(CreditCardResources.GetCash_label_monthly_installment, amount_installment);


                    beneficiaryLine.Margin = new Thickness(0, 10, 0, 0);
                    step1.Margin = new Thickness(0, 40, 0, 0);
                    step2.Margin = new Thickness(0, 40, 0, 0);

                    mainData.Children.Add(subheader);
                    mainData.Children.Add(totalAmountLine);
                    mainData.Children.Add(installmentPeriodLine);
                    mainData.Children.Add(beneficiaryLine);
                    mainData.Children.Add(accountNumberLine);

                    mainData.Children.Add(step1);
                    mainData.Children.Add(installmentInterestRateLine);
                    mainData.Children.Add(installmentInterestRateLineYear);
                    mainData.Children.Add(installmentInstallmentPeriodLine);
                    mainData.Children.Add(installmentMonthlyInstallmentLine);

                    // The second plan block, including its step title, is added only when
                    // InstallmentList has at least two entries. With one entry the page shows only
                    // the first plan.
                    if (page.TransData.InstallmentList != null && page.TransData.InstallmentList.Count > 1)
                    {
                        rate_percent_2 = page.TransData.InstallmentList[1].InterestRatePerM;
                        rate_year_2 = page.TransData.InstallmentList[1].InterestRatePerY;
                        term_2 = page.TransData.InstallmentList[1].Term;
                        amount_installment_2 = page.TransData.InstallmentList[1].InstallmentAmount.ToDisplayAmount();

                        var installmentInterestRateLine2 = new OverviewDetailRow(CreditCardResources.GetCash_label_interest_rate_fee, rate_percent_2 + CreditCardResources.GetCash_label_percent_by_month);
                        var installmentInterestRateLineYear2 = new OverviewDetailRow(CreditCardResources.GetCash_label_interest_rate_fee, rate_year_2 + CreditCardResources.GetCash_label_percent_by_year);
                        var installmentInstallmentPeriodLine2 = new OverviewDetailRow(CreditCardResources.GetCash_label_installment_period, term_2 + " " + CreditCardResources.GetCash_label_month);
                        var installmentMonthlyInstallmentLine2 = new OverviewDetailRow(CreditCardResources.GetCash_label_monthly_installment, amount_installment_2);

                        mainData.Children.Add(step2);
                        mainData.Children.Add(installmentInterestRateLine2);
                        mainData.Children.Add(installmentInterestRateLineYear2);
                        mainData.Children.Add(installmentInstallmentPeriodLine2);
                        mainData.Children.Add(installmentMonthlyInstallmentLine2);
                    }


                }
                page.IsIndicatorRunning = false;
                this._initialForm = false;
            }
            return Task.FromResult(true);
        }

        public async void OnSubmit(PreviewDetailPage page)
        {
            try
            {
                page.IsIndicatorRunning = true;

                // Only the card number and the transaction type are sent here; the amount and the
                // plan are not passed again.
                TransactionEntity result = await page.connection.ConfirmGetCash(page.TransData.FrCardNo, TransactionType.ZENVAROGetCashInstallment);
                // ConfirmGetCash returned; any later failure may follow a started transfer.

                page.IsIndicatorRunning = false;

                if (result != null)
                {
                    if (!result.IsError())
                    {
                        // ConfirmFlow -1 skips the OTP page. ExecuteGetCash runs at once with the
                        // returned OTPRef and an empty password.
                        if (result.ConfirmFlow == -1)
                        {
                            await TransactionUtil.ExecuteGetCash(page, result.OTPRef, "", result, _fromAccountImageSource, _toAccountImageSource);
                        }
                        else
                        {
                            string header = StringResources.OTPPage_header_page;
                            Custom.SyrorelOTPBox.OTPFlow flow = Custom.SyrorelOTPBox.OTPFlow.Normal;
                            // ConfirmFlow 1 switches the entry page to PIN mode with the PIN
                            // header. Any other value keeps the normal OTP flow and header.
                            if (result.ConfirmFlow == 1)
                            {
                                flow = Custom.SyrorelOTPBox.OTPFlow.PIN;
                                header = StringResources.OTPBox_Pin;
                            }

                            // The confirm callback gets the ConfirmGetCash response, not the
                            // earlier TransData, so ExecuteGetCash works with the confirmed
                            // transaction.
                            var nextpage = new ConfirmOTPNewPage(StringResources.button_back,
                                header,
                                result.OTPRef,
                                new GetCashConfirmOTPCallback(result, _fromAccountImageSource, _toAccountImageSource), flow,
                                null,
                                null, false);
                            await page.Navigation.PushAsync(nextpage);
                        }
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(page, result);
                    }
                }
                else
                {
                    await page.DisplayAlert(null, "Server Error.", StringResources.button_ok);
                }
            }
            catch (Exception)
            {
                // Unlike the first step, an exception here is reported to the user as a server
                // error.
                page.IsIndicatorRunning = false;
                await page.DisplayAlert(null, "Server Error.", StringResources.button_ok);
            }
            finally
            {
                page.IsIndicatorRunning = false;
            }
        }
    }
}
