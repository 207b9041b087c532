/*
 * Shows the confirmation screen for a statement request. On first appearance it fetches the
 * pending request for the session's reference ID off the UI thread, then builds a stack of
 * labelled rows from it: source account, requested accounts, language, date range, requesting
 * institution, creation date, reference, message and service IDs. Errors go either to a result
 * page built from the response or to an error dialog. Confirm runs a PIN check for the same
 * reference ID and, depending on the returned flow, moves to a waiting page or pushes a PIN entry
 * page whose nested callback verifies the PIN and then moves on to the waiting page. Two flags
 * hold shared state: one stops a reload after the first fetch, the other blocks a second confirm
 * while one is in progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID.DStatement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DStatementPreconfirmPage : ContentPage
    {
        /// <summary>
        /// Set inside the first fetch's main-thread callback, whether that fetch ended in an error
        /// or not, so later OnAppearing calls do not fetch again and the rows added by BindingData
        /// are not appended a second time. If the fetch throws before the callback runs, it stays
        /// false and the next appearance retries.
        /// </summary>
        private bool _dataLoaded = false;
        /// <summary>
        /// Starts as an empty entity and is replaced only when the fetch returns at least one
        /// account; BindingData reads every displayed field from it.
        /// </summary>
        private BrasaRex.DTO.NDID.PreTranferDStatementEntity preTranferDStatement = new BrasaRex.DTO.NDID.PreTranferDStatementEntity();
        /// <summary>
        /// Gate against repeated confirm taps. It is cleared on the first tap and set back only by
        /// OnAppearing or by an error that shows a dialog, so after a result page, waiting page or
        /// PIN page push, further taps do nothing until the page appears again.
        /// </summary>
        private bool firstCilck = true;
        public DStatementPreconfirmPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Binds the page to itself so XAML bindings resolve against this class's members.
            this.BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Re-arms confirm every time the page shows, for example after backing out of the PIN
            // page.
            firstCilck = true;
            if (!_dataLoaded)
            {
                // The service call runs on a worker thread; every UI change it makes is marshalled
                // back with BeginInvokeOnMainThread.
                Task.Run(UpdateDisplay);
            }
        }

        private async Task UpdateDisplay()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                // The same reference ID is sent again later by the PIN check in
                // ConfirmButton_Clicked.
                var result = await PrinoMex.Current.Connection.PreTranferDStatement(PrinoMex.Current.ReferenceID);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (result.IsError())
                    {
                        // An unsuccess-page error goes to a result page built from the response;
                        // any other error only shows a dialog and adds no rows to the page.
                        if (result.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new DStatementResultPage(result), 1);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, result);
                        }
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                    else if (result.account.Count > 0 && result != null)
                    {
                        // Stored in the field before BindingData runs, because BindingData reads
                        // the field and not this local.
                        preTranferDStatement = result;
                        await BindingData();
                        FullWaitingSign.RemoveWaitingSign(this);
                    }

                    _dataLoaded = true;
                });
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Builds the labelled rows from preTranferDStatement on the main thread and appends them
        /// to MainLayout in display order. It never clears MainLayout, so it must run once per page
        /// instance. The returned task completes as soon as the work is queued, not when the rows
        /// exist.
        /// </summary>
        private async Task BindingData()
        {
            if (preTranferDStatement != null)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    string BankMainAccount = preTranferDStatement.fromAccountNM;
                    ImageSource BankIcon = ImageSource.FromResource("BrasaRex.Images.Bank.bank_025.png");
                    string LabelGroupTranX = BrasaRex.Resources.NDIDResources.openaccsuccess_your_account;
                    string BankRequestTitle = BrasaRex.Resources.NDIDResources.select_bankrequest_name_title;
                    // A Thai UI shows the Thai marketing name; every other language code falls
                    // back to the English one.
                    string AccountBankReuqest = (PrinoMex.Current.Language == "th") ? preTranferDStatement.marketing_name_th : preTranferDStatement.marketing_name_en;
                    // The requesting institution's icon is looked up by company code, e.g. code
                    // "X" gives "BrasaRex.Images.NDID.NDIDChannel_X.png". When that exact embedded
                    // name is absent, a generic transfer icon is used instead.
                    string requestBankIcon = "BrasaRex.Images.NDID.NDIDChannel_" + preTranferDStatement.company_code + ".png";
                    if (CheckIfEmbeddedResourceExists(requestBankIcon) == false)
                    {
                        requestBankIcon = "BrasaRex.Images.Favorite.default_Fav_Transfer.png";
                    }
                    ImageSource RequestBankIcon = ImageSource.FromResource(requestBankIcon);
                    string DStatementRequestId = preTranferDStatement.statementId;
                    // The request's language code is matched case-sensitively against "TH" and
                    // "EN"; any other value, including lowercase, displays "-".
                    string DStatementLanguage = (preTranferDStatement.language == "TH") ? BrasaRex.Resources.NDIDResources.th_language_title : (preTranferDStatement.language == "EN") ? BrasaRex.Resources.NDIDResources.en_language_title : "-";
                    string RequestMessage = preTranferDStatement.request_message;
                    // Each filled array has five slots, padded with nulls that String.Format
                    // renders as empty text, so a template with up to five placeholders gets every
                    // slot. A count of zero or above five leaves this array empty.
                    string[] accountNoArray = new string[0];
                    if (preTranferDStatement.account.Count == 5)
                        accountNoArray = new[] { BankAccount(preTranferDStatement.account[0].accNo), BankAccount(preTranferDStatement.account[1].accNo), BankAccount(preTranferDStatement.account[2].accNo), BankAccount(preTranferDStatement.account[3].accNo), BankAccount(preTranferDStatement.account[4].accNo) };
                    else if (preTranferDStatement.account.Count == 4)
                        accountNoArray = new[] { BankAccount(preTranferDStatement.account[0].accNo), BankAccount(preTranferDStatement.account[1].accNo), BankAccount(preTranferDStatement.account[2].accNo), BankAccount(preTranferDStatement.account[3].accNo), null };
                    else if (preTranferDStatement.account.Count == 3)
                        accountNoArray = new[] { BankAccount(preTranferDStatement.account[0].accNo), BankAccount(preTranferDStatement.account[1].accNo), BankAccount(preTranferDStatement.account[2].accNo), null, null };
                    else if (preTranferDStatement.account.Count == 2)
                        accountNoArray = new[] { BankAccount(preTranferDStatement.account[0].accNo), BankAccount(preTranferDStatement.account[1].accNo), null, null, null };
                    else if (preTranferDStatement.account.Count == 1)
                        accountNoArray = new[] { BankAccount(preTranferDStatement.account[0].accNo), null, null, null, null };


                    // The string[] is passed as the params array, so slot 0 fills {0}, slot 1
                    // fills {1}, and so on.
                    string AccountRequest = String.Format(BrasaRex.Resources.NDIDResources.dstatement_preconfirm_ref_message, accountNoArray);

                    string DStatementServiceId = String.Format(BrasaRex.Resources.NDIDResources.preconfirm_dstatement_requestid_title, preTranferDStatement.service_Id, preTranferDStatement.Service_Request_Id);
                    string DStatementDate = preTranferDStatement.CreatedDate.ToDateTimeStringFormat(true, false, 0);
                    // Formats the booking start date and cuts off its last five characters. The
                    // formatter runs twice, once for the text and once for its length, and Remove
                    // throws if the text is shorter than five.
                    string DStatementFrom = preTranferDStatement.fromBookingDateTime.ToDateTimeStringFormat(false, false, 0, false).Remove(preTranferDStatement.fromBookingDateTime.ToDateTimeStringFormat(false, false, 0, false).Length - 5);
                    // Same five-character trim for the booking end date.
                    string DStatementTo = preTranferDStatement.toBookingDateTime.ToDateTimeStringFormat(false, false, 0, false).Remove(preTranferDStatement.toBookingDateTime.ToDateTimeStringFormat(false, false, 0, false).Length - 5);

                    // First row: the bank icon with the customer's source account name.
                    MainLayout.Children.Add(new SYRORELConfirmView(
                        BankIcon,
                        LabelGroupTranX,
                        BankMainAccount));

                    MainLayout.Children.Add(new SYRORELConfirmView(
                        null,
                        BrasaRex.Resources.NDIDResources.select_account_title,
                        AccountRequest));

                    MainLayout.Children.Add(new SYRORELConfirmView(
                        null,
                        BrasaRex.Resources.NDIDResources.select_language_title,
                        DStatementLanguage));

                    MainLayout.Children.Add(new SYRORELConfirmView(
                        null,
                        BrasaRex.Resources.NDIDResources.select_date_from_title,
                        DStatementFrom));

                    MainLayout.Children.Add(new SYRORELConfirmView(
                        null,
                        BrasaRex.Resources.NDIDResources.select_date_to_title,
                        DStatementTo));

                    MainLayout.Children.Add(new SYRORELConfirmView(
                        RequestBankIcon,
                        BankRequestTitle,
                        AccountBankReuqest));

                    MainLayout.Children.Add(new SYRORELConfirmView(
                        ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"),
                        BrasaRex.Resources.TransferResources.confirm_label_transaction_date,
                        DStatementDate));

                    MainLayout.Children.Add(new SYRORELConfirmView(
                       ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"),
                       BrasaRex.Resources.NDIDResources.dstatement_preconfirm_ref_title,
                       DStatementRequestId));

                    // The free-text message row is added only when the request carries one; the
                    // service ID row below is always last.
                    if (!string.IsNullOrEmpty(RequestMessage))
                    {
                        MainLayout.Children.Add(new SYRORELConfirmView(
                            null,
                            RequestMessage));
                    }

                    MainLayout.Children.Add(new SYRORELConfirmView(
                       null,
                       DStatementServiceId));

                });
            }
        }

        /// <summary>
        /// Formats one account number for display. With masking off, a number that already contains
        /// dashes is stripped of them, while a bare number gets dashes inserted. With masking on,
        /// only the character at index 3 and the five at indices 4 to 8 are kept, so "1234567890"
        /// shows as "XXX-4-56789-X". That branch needs at least nine characters or Substring
        /// throws.
        /// </summary>
        private String BankAccount(string accountNo)
        {
            if (!PrinoMex.Current.IsMask)
            {
                if (accountNo.Contains("-"))
                {
                    accountNo = accountNo.Replace("-", "").Trim();
                }

                else
                {
                    accountNo = accountNo.Replace("-", "");
                    // Dashes are inserted from the back so each insertion shifts only the
                    // characters to its right: "1234567890" becomes "123456789-0", then
                    // "1234-56789-0", then "123-4-56789-0".
                    if (accountNo.Length > 9) accountNo = accountNo.Insert(9, "-");
                    if (accountNo.Length > 4) accountNo = accountNo.Insert(4, "-");
                    if (accountNo.Length > 3) accountNo = accountNo.Insert(3, "-");
                }
            }
            else
            {
                accountNo = String.Format("XXX-{0}-{1}-X", accountNo.Substring(3, 1), accountNo.Substring(4, 5));
            }

            return accountNo;
        }

        /// <summary>
        /// Exact, case-sensitive match against this assembly's manifest resource names, so the name
        /// must be the full dotted resource path.
        /// </summary>
        private bool CheckIfEmbeddedResourceExists(string imagename)
        {
            var assembly = typeof(DStatementPreconfirmPage).GetTypeInfo().Assembly;
            var resourceNames = assembly.GetManifestResourceNames();

            if (resourceNames.Contains(imagename))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs the PIN check for the current reference ID and routes on the reply. Errors with an
        /// unsuccess page go to the result page; other errors re-arm confirm and show a dialog. On
        /// success the button is disabled, then ConfirmFlow -1 moves to the waiting page and
        /// ConfirmFlow 1 opens the PIN entry page with a DStatementPinCallback.
        /// </summary>
        public void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (firstCilck)
                {
                    // Cleared synchronously before the work is queued, so a second tap in the same
                    // UI turn is already ignored.
                    firstCilck = false;
                    Device.BeginInvokeOnMainThread(async () =>
                                                            {
                                                                PrinoMex.Current.AccountList = null;
                                                                var result = await PrinoMex.Current.Connection.DStatementCheckPin(PrinoMex.Current.ReferenceID);

                                                                if (result.IsError())
                                                                {
                                                                    if (result.IsUnsuccessPage == true)
                                                                    {
                                                                        await NavigationUtils.PushAndRemoveNavigationStack(this, new DStatementResultPage(result), 1);
                                                                    }
                                                                    else
                                                                    {
                                                                        // Re-armed before the dialog so the user can retry
                                                                        // after dismissing it.
                                                                        firstCilck = true;
                                                                        await ErrorUtils.ShowErrorDialog(this, result);
                                                                    }
                                                                    FullWaitingSign.RemoveWaitingSign(this);
                                                                    return;
                                                                }

                                                                // Disabled only after a successful check, so a
                                                                // failed check leaves the button usable.
                                                                ConfirmButton.IsEnabled = false;

                                                                if (result.ConfirmFlow == -1)
                                                                {
                                                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new DStatementWaitingPage(), 1);
                                                                }


                                                                else if (result.ConfirmFlow == 1)
                                                                {
                                                                    DStatementPinCallback callback = new DStatementPinCallback();

                                                                    string title = BrasaRex.Resources.StringResources.OTPBox_LoginPin;
                                                                    // The PIN flow passes an empty OTP reference to the
                                                                    // entry page.
                                                                    string reference = "";
                                                                    SyrorelOTPBox.OTPFlow type = SyrorelOTPBox.OTPFlow.PIN;

                                                                    ConfirmOTPNewPage otpPage = new ConfirmOTPNewPage(BrasaRex.Resources.StringResources.button_back, title, reference, callback, type, null);

                                                                    Device.BeginInvokeOnMainThread(async () =>
                                                                    {
                                                                        // Re-enabled just before the PIN page is pushed, so
                                                                        // the button works again if the user backs out.
                                                                        ConfirmButton.IsEnabled = true;
                                                                        await NavigationUtils.PushPageWithTabBar(this, otpPage);
                                                                    });
                                                                }
                                                            });
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Handles the PIN page's callbacks for this flow. Back pops the PIN page. Confirm sends
        /// the entered PIN for verification, then routes to a result page, an error dialog or the
        /// waiting page.
        /// </summary>
        class DStatementPinCallback : ConfirmOTPCallbackNew
        {
            public DStatementPinCallback() : base()
            {
            }

            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                // The pop is not awaited, so the callback returns as soon as the pop starts.
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// Verifies only the entered PIN. It returns true whenever the verification call comes
            /// back, whether with success or an error, and false only if an exception is thrown.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                try
                {
                    var result = await PrinoMex.Current.Connection.DStatementVerifyOTP(otpPasword);

                    if (result.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (result.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new DStatementResultPage(result), 1);
                                FullWaitingSign.RemoveWaitingSign(page);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(page, result);
                                FullWaitingSign.RemoveWaitingSign(page);
                            }
                        });
                        // Runs straight away, before the queued dialog or result page appears, so
                        // the PIN field is already empty when the user returns to it.
                        page.ClearOTP();
                        return true;
                    }


                    // On success the PIN page itself is replaced by the waiting page.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new DStatementWaitingPage(), 1);
                    });

                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }
    }
}
