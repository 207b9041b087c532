/*
 * Wraps a set of mobile-banking service calls: bill payment, loan balance, statements, account
 * details, securities portfolio, a multi-step fixed-deposit cash-out, and account lists. Every
 * method has the same shape. In simulation mode it returns canned data, sometimes after a short
 * delay, and makes no network call. Otherwise it builds a string dictionary whose "servicename"
 * entry selects the operation, sends it through SendRequestAsync to URL_MOBILE_SERVICE, and
 * deserializes the returned text into the method's result type. Any exception on the live path is
 * passed to CreateResultFromException, and the method returns what that builds instead of
 * throwing. In simulation the cash-out steps and BillPayment share the _savedTransactionEntity
 * field.
 */
using BrasaRex.DTO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// All three arguments are optional. Only the non-null ones are added to the request, so a
        /// call with no arguments sends only the service name.
        /// </summary>
        public async Task<TransactionEntity> BillPayment(string otpRefNo = null, string otpPassword = null, string refno = null)
        {
            // The mode is read from PrinoMex.Current on every call, so changing the setting takes
            // effect on the next request.
            if (PrinoMex.Current.Mode == "sim")
            {
                // The 500 ms pause makes the simulated call finish later, the way a network round
                // trip would.
                await Task.Delay(500);
                // In simulation, OTP checking happens only when otpRefNo is given. Only the two
                // fixed codes pass; any other password sets error TEST001. A call without otpRefNo
                // always succeeds.
                if (otpRefNo != null)
                {
                    // A null otpPassword fails this test too, because null equals neither code.
                    // For example, otpRefNo "A1" with otpPassword null sets TEST001.
                    if (otpPassword != "123456" &&
                       otpPassword != "121212")
                    {
                        // This mutates the shared _savedTransactionEntity, so it throws if no
                        // earlier simulated step has created it.
                        _savedTransactionEntity.ErrorCode = "TEST001";
                        // The code and the message are set together, so callers can test ErrorCode
                        // and show ErrorMessage from the same object.
                        _savedTransactionEntity.ErrorMessage = "Invalid OTP";
                    }

                    else
                    {
                        // "000000" is the success code in this branch. ErrorMessage is set to null
                        // so the text from an earlier failed attempt on the same shared object
                        // does not carry over.
                        _savedTransactionEntity.ErrorCode = "000000";
                        _savedTransactionEntity.ErrorMessage = null;
                    }

                }

                else
                {
                    // The same reset as the success branch, so a call without OTP also clears any
                    // error left on the shared entity.
                    _savedTransactionEntity.ErrorCode = "000000";
                    _savedTransactionEntity.ErrorMessage = null;
                }

                // The shared instance itself is returned, so the caller and later simulated steps
                // all hold one object, and a later write shows up in every reference.
                return _savedTransactionEntity;
            }
            // Only the live path sits inside the try, so errors from the simulated branch above
            // propagate to the caller unchanged.
            try
            {
                // A new dictionary is built per call, so no parameters carry over between
                // requests.
                IDictionary<string, string> requestedParam = new Dictionary<string, string>();
                // Dictionary.Add throws on a duplicate key, so each parameter name must be added
                // only once.
                requestedParam.Add("servicename", "BillPayment");

                if (otpRefNo != null)
                {
                    // A parameter is left out when its argument is null, not sent with an empty
                    // value. That is how the service can tell an absent value from a blank one.
                    requestedParam.Add("otprefno", otpRefNo);
                }

                if (otpPassword != null)
                {
                    requestedParam.Add("otppassword", otpPassword);
                }

                if (refno != null)
                {
                    requestedParam.Add("refno", refno);
                }

                // BillPayment is the only call here that passes false as the third flag to
                // SendRequestAsync. All other services pass true.
                var content = await SendRequestAsync(URL_MOBILE_SERVICE, requestedParam, false, true);
                // On the live path ErrorCode and ErrorMessage come from the deserialized response,
                // not from the fixed codes used in simulation.
                var result = DeserializeObject<TransactionEntity>(content);
                return result;
            }
            catch (Exception objException)
            {
                // Every catch block in this class passes false as the second argument, so all of
                // them build their error results the same way.
                var result = await CreateResultFromException<TransactionEntity>(objException, false);
                return result;
            }

        }
        /// <summary>
        /// The simulated and live results can differ in shape. Simulation always reports a home
        /// loan, whatever AccType is passed.
        /// </summary>
        public async Task<AccountEntity> LoanInquiryBalance(int AccType, string AccNo)
        {
            // These values are used only for the simulated response.
            int totalPaymentDue = 1000000;
            // These locals are read only inside the simulation branch. The live path ignores them.
            int loanLimit = 5000;
            // Both AccType and AccNo are ignored in simulation.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // NextPaymentDate is today's date with no time part, so the simulated due date
                // moves with the device clock.
                var result = new AccountEntity
                {
                    NextPaymentDate = DateTime.Today,
                    TotalPaymentDue = totalPaymentDue,
                    LoanLimit = loanLimit,
                    AccType = AccountType.HomeLoan
                };
                return result;
            }
            try
            {
                IDictionary<string, string> requestedParam = new Dictionary<string, string>();
                requestedParam.Add("servicename", "LoanInquiryBalance");

                // AccType is sent as its decimal text, for example 3 is sent as "3".
                requestedParam.Add("acctype", AccType.ToString());
                // AccNo is added even when null. Unlike BillPayment, there is no null check here.
                requestedParam.Add("accno", AccNo);

                // The first flag is true here, as in every service call in this class except
                // BillPayment.
                var content = await SendRequestAsync(URL_MOBILE_SERVICE, requestedParam, true,true);
                var result = DeserializeObject<AccountEntity>(content);
                return result;
            }
            catch (Exception objException)
            {
                var result = await CreateResultFromException<AccountEntity>(objException, false);
                return result;
            }
        }
        /// <summary>
        /// Returns the statements that are not yet billed for one account. The only input is the
        /// account number, with no paging.
        /// </summary>
        public async Task<StatementList> ListUnBillStatement(string accountNo)
        {
            // This check uses the _mode field, while most methods read
            // PrinoMex.Current.Mode. The two can differ if the setting changes after _mode
            // was set.
            if (_mode == "sim")
            {
                // In simulation this returns an empty list right away, with no delay.
                StatementList statementList = new StatementList();
                // Callers get a new StatementList with nothing added to it.
                return statementList;
            }
            try
            {
                IDictionary<string, string> requestedParam = new Dictionary<string, string>();
                requestedParam.Add("servicename", "ListUnBillStatement");
                // The account number is the only filter sent. Unlike ListBillStatement, no page
                // index is passed.
                requestedParam.Add("accno", accountNo);

                var content = await SendRequestAsync(URL_MOBILE_SERVICE, requestedParam, true, true);
                var result = DeserializeObject<StatementList>(content);
                return result;
            }
            catch (Exception objException)
            {
                var result = await CreateResultFromException<StatementList>(objException, false);
                return result;
            }
        }

        /// <summary>
        /// Returns one page of billed statements. index picks the page, and negative values are
        /// treated as the first page.
        /// </summary>
        public async Task<StatementList> ListBillStatement(string accountNo, int index)
        {
            // This method also reads the _mode field rather than PrinoMex.Current.Mode, so its
            // simulation switch follows the same setting as ListUnBillStatement.
            if (_mode == "sim")
            {
                StatementList statementList = new StatementList();
                return statementList;
            }
            try
            {
                // A negative page index is clamped to 0 before sending.
                if (index < 0)
                {
                    // A call with index -3 therefore asks for the same page as index 0.
                    index = 0;
                }
                IDictionary<string, string> requestedParam = new Dictionary<string, string>();
                // The service name is sent in lowercase. The text is passed exactly as written, so
                // its case is part of the request.
                requestedParam.Add("servicename", "listbillstatement");
                requestedParam.Add("accno", accountNo);
                // The page index is sent as decimal text. For example, index 2 becomes "2".
                requestedParam.Add("index", index.ToString());

                var content = await SendRequestAsync(URL_MOBILE_SERVICE, requestedParam, true, true);
                var result = DeserializeObject<StatementList>(content);
                return result;
            }
            catch (Exception objException)
            {
                var result = await CreateResultFromException<StatementList>(objException, false);
                return result;
            }
        }
        /// <summary>
        /// There is no simulation branch, so this always calls the service, even in simulation
        /// mode.
        /// </summary>
        public async Task<StatementSummaryShareEntity> GetStatementSummaryShare(string cardNo, string cycleCut)
        {
            // cardNo and cycleCut are sent exactly as given, with no format check on the client
            // side.
            try
            {
                IDictionary<string, string> requestedParam = new Dictionary<string, string>();
                requestedParam.Add("servicename", "GetStatementSummaryShare");
                // Statement summaries are keyed by card number, not by the account number the
                // other statement calls use.
                requestedParam.Add("cardno", cardNo);
                requestedParam.Add("cyclecut", cycleCut);

                var content = await SendRequestAsync(URL_MOBILE_SERVICE, requestedParam, true, true);
                var result = DeserializeObject<StatementSummaryShareEntity>(content);
                return result;
            }
            catch (Exception objException)
            {
                var result = await CreateResultFromException<StatementSummaryShareEntity>(objException, false);
                return result;
            }
        }
        /// <summary>
        /// Returns the details of one account. In simulation the accNo argument is ignored.
        /// </summary>
        public async Task<AccountEntity> GetAccInfoByAccNo(string accNo)
        {
           
            // The simulated record matches the first account in ListMyAccount's sample list: same
            // ID, number and balances.
            if (_mode == "sim")
            {
                // The balances need the decimal suffix m, because 9999999999.99 is beyond int
                // range and has a fraction.
                AccountEntity response = new AccountEntity()
                {
                    AccID = 1,
                    AccGroup = AccountGroup.Owner,
                    AccType = AccountType.Saving,
                    AccNo = "1234567891",
                    AvailBal = 9999999999.99m,
                    LedgerBal = 9999999999.99m,
                    AccNickName = "Big Account"
                };
                return response;
            }
            try
            {
                IDictionary<string, string> requestedParam = new Dictionary<string, string>();
                requestedParam.Add("servicename", "getaccinfobyaccno");
                requestedParam.Add("accno", accNo);
                // Only the account number is sent, so the service alone decides which fields of
                // AccountEntity come back.
                string resultContent = await SendRequestAsync(URL_MOBILE_SERVICE, requestedParam, true, true);
                AccountEntity result = DeserializeObject<AccountEntity>(resultContent);
                return result;
            }
            catch (Exception objException)
            {
                var result = await CreateResultFromException<AccountEntity>(objException, false);
                return result;
            }
        }
        /// <summary>
        /// Returns the securities holdings for one sub-account. The simulated data ignores both
        /// arguments.
        /// </summary>
        public async Task<SecuritiesPortList> ListPortfolio(string accNo, string subAccNo)
        {
            // This branch reads PrinoMex.Current.Mode, unlike the statement and account-info
            // methods above, which read _mode.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // The six sample holdings share symbol, volume and prices and differ only in
                // Unrealized (0, 50, -20, -10, -5, 5), so zero, gain and loss cases can all be
                // displayed.
                SecuritiesPortList response = new SecuritiesPortList()
                {
                    SubAccNo = "123456",
                    LineAvailable = 10000000,
                    CashBalance = 3000,
                    SecuritiesPort = new List<SecuritiesPortEntity>()
                    {
                        new SecuritiesPortEntity {
                            // Unrealized is set directly and not derived from the prices. Volume
                            // 1000 at 23 against an average of 20 would give (23 - 20) × 1000 =
                            // 3000, yet these entries show 0, 50 and other values.
                            Symbol = "QUAVARIA",
                            AvailVol=1000,
                            AvgPrice=20,
                            MarketPrice=23,
                            Unrealized=0
                        },
                        new SecuritiesPortEntity {
                            Symbol = "QUAVARIA",
                            AvailVol=1000,
                            AvgPrice=20,
                            MarketPrice=23,
                            Unrealized=50
                        },
                        new SecuritiesPortEntity {
                            Symbol = "QUAVARIA",
                            AvailVol=1000,
                            AvgPrice=20,
                            MarketPrice=23,
                            Unrealized=-20
                        },
                        new SecuritiesPortEntity {
                            Symbol = "QUAVARIA",
                            AvailVol=1000,
                            AvgPrice=20,
                            MarketPrice=23,
                            Unrealized=-10
                        },
                        new SecuritiesPortEntity {
                            Symbol = "QUAVARIA",
                            AvailVol=1000,
                            AvgPrice=20,
                            MarketPrice=23,
                            Unrealized=-5
                        },
                        new SecuritiesPortEntity {
                            Symbol = "QUAVARIA",
                            AvailVol=1000,
                            AvgPrice=20,
                            MarketPrice=23,
                            Unrealized=5
                        }
                    }
                };
                return response;
            }
            try
            {
                IDictionary<string, string> requestedParam = new Dictionary<string, string>();
                requestedParam.Add("servicename", "listportfolio");
                requestedParam.Add("accno", accNo);
                requestedParam.Add("subaccno", subAccNo);
                // Both the account and the sub-account number are sent, and the service returns
                // the holdings for that pair.
                string resultContent = await SendRequestAsync(URL_MOBILE_SERVICE, requestedParam, true, true);
                SecuritiesPortList result = DeserializeObject<SecuritiesPortList>(resultContent);
                return result;
            }
            catch (Exception objException)
            {
                var result = await CreateResultFromException<SecuritiesPortList>(objException, false);
                return result;
            }
        }
        /// <summary>
        /// First step of the cash-out sequence. It returns the source and destination account
        /// details the later steps build on.
        /// </summary>
        public async Task<TransactionEntity> CheckBookBankAndConsent(string accNo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // This step replaces _savedTransactionEntity with a new instance. The later
                // simulated cash-out steps and BillPayment write into this object and would see
                // stale or null state without it.
                _savedTransactionEntity = new TransactionEntity()
                {
                    FrAccNo = accNo,
                    FrAccNameEN = "Test Account Name 1",
                    FrAccNameTH = "บัญชีทดสอบ 1",
                    FrBankCode = "025",
                    FixedDepType = 1
                };
                // The destination account number is the same accNo used for the source, so the
                // sample moves money between two records with one number.
                _savedTransactionEntity.ToAccNo = accNo;
                _savedTransactionEntity.ToAccNameEN = "Test Account Name 2";
                _savedTransactionEntity.ToAccNameTH = "บัญชีทดสอบ 2";
                _savedTransactionEntity.ToBankCode = "025";
                _savedTransactionEntity.ToBankName = "ธนาคารตัวอย่าง";
                // The newly created shared instance is returned, so the caller holds the same
                // object the later simulated steps will change.
                return _savedTransactionEntity;
            }
            try
            {
                IDictionary<string, string> requestedParam = new Dictionary<string, string>();
                requestedParam.Add("servicename", "checkbookbankandconsent");
                // Only the account number is sent here. The transaction type and amount are chosen
                // in the next step.
                requestedParam.Add("accno", accNo);
                // The same fixed-deposit cash-out sequence appears in this class:
                // CheckBookBankAndConsent, SelectGetCash, AcceptTermsGetCash, PreGetCash,
                // ConfirmGetCash, GetCash. In simulation each step mutates the shared
                // _savedTransactionEntity, so they must run in that order.
                string resultContent = await SendRequestAsync(URL_MOBILE_SERVICE, requestedParam, true, true);
                TransactionEntity result = DeserializeObject<TransactionEntity>(resultContent);
                return result;
            }
            catch (Exception objException)
            {
                var result = await CreateResultFromException<TransactionEntity>(objException, false);
                return result;
            }
        }
        /// <summary>
        /// Second step: it records which transaction type and amount the user picked.
        /// </summary>
        public async Task<TransactionEntity> SelectGetCash(string accNo, TransactionType transactionType, decimal amount)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // This mutates the entity created by CheckBookBankAndConsent rather than building
                // a new one. It throws NullReferenceException if no earlier step has set
                // _savedTransactionEntity.
                _savedTransactionEntity.TransactionType = transactionType;
                // The amount is stored as given, with no range check. Zero or negative amounts are
                // kept as they are.
                _savedTransactionEntity.Amount = amount;
                return _savedTransactionEntity;
            }
            try
            {
                IDictionary<string, string> requestedParam = new Dictionary<string, string>();
                requestedParam.Add("servicename", "selectgetcash");
                requestedParam.Add("accno", accNo);
                // Enum values are sent as their integer form: an enum's GetHashCode returns its
                // underlying value, so renumbering TransactionType changes what the service
                // receives.
                requestedParam.Add("transactiontype", transactionType.GetHashCode().ToString());
                // The amount is formatted with the invariant culture, so the decimal separator
                // sent does not depend on the device locale.
                requestedParam.Add("amount", Convert.ToString(amount, CultureInfo.InvariantCulture));
                // For example, 1500.5m is sent as "1500.5", even on a device whose culture writes
                // "1500,5".
                string resultContent = await SendRequestAsync(URL_MOBILE_SERVICE, requestedParam, true, true);
                TransactionEntity result = DeserializeObject<TransactionEntity>(resultContent);
                return result;
            }
            catch (Exception objException)
            {
                var result = await CreateResultFromException<TransactionEntity>(objException, false);
                return result;
            }
        }
        /// <summary>
        /// Third step: it returns the destination details and the list of interest options for the
        /// chosen transaction type.
        /// </summary>
        public async Task<TransactionEntity> AcceptTermsGetCash(string accNo, TransactionType transactionType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The destination fields are set again with the same values
                // CheckBookBankAndConsent used, so they stay consistent even if an earlier step
                // changed them.
                _savedTransactionEntity.ToAccNo = accNo;
                _savedTransactionEntity.ToAccNameEN = "Test Account Name 2";
                _savedTransactionEntity.ToAccNameTH = "บัญชีทดสอบ 2";
                _savedTransactionEntity.ToBankCode = "025";
                _savedTransactionEntity.ToBankName = "ธนาคารตัวอย่าง";
                _savedTransactionEntity.TransactionType = transactionType;
                // Each entry is a single "label|value" string. The part after the pipe, here "12",
                // is passed back to PreGetCash as tointerest.
                _savedTransactionEntity.ListInterest = new List<String[]>
                {
                   new  String[]{"12 เดือน|12"}
                };
                // The starting ToInterest of 3 is replaced when PreGetCash parses the option
                // picked from ListInterest. For example, picking "12 เดือน|12" and passing "12"
                // sets it to 12.
                decimal interest = 3m;
                _savedTransactionEntity.ToInterest = interest;
                return _savedTransactionEntity;
            }
            try
            {
                IDictionary<string, string> requestedParam = new Dictionary<string, string>();
                requestedParam.Add("servicename", "accepttermsgetcash");
                requestedParam.Add("accno", accNo);
                // The transaction type is sent again at each step. The client keeps no server-side
                // state, so every request carries its own context.
                requestedParam.Add("transactiontype", transactionType.GetHashCode().ToString());
                string resultContent = await SendRequestAsync(URL_MOBILE_SERVICE, requestedParam, true, true);
                TransactionEntity result = DeserializeObject<TransactionEntity>(resultContent);
                return result;
            }
            catch (Exception objException)
            {
                var result = await CreateResultFromException<TransactionEntity>(objException, false);
                return result;
            }
        }
        /// <summary>
        /// Fourth step: it sends the selected interest option and gets back the details to show
        /// before confirming.
        /// </summary>
        public async Task<TransactionEntity> PreGetCash(string accNo, TransactionType transactionType, string tointerest)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The source fields are rewritten from accNo, so the source shown matches this
                // call's argument rather than the one given to CheckBookBankAndConsent.
                _savedTransactionEntity.FrAccNo = accNo;
                _savedTransactionEntity.FrAccNameEN = "Test Account Name 1";
                _savedTransactionEntity.FrAccNameTH = "บัญชีทดสอบ 1";
                _savedTransactionEntity.FrBankCode = "025";
                _savedTransactionEntity.TransactionType = transactionType;
                // Convert.ToDecimal parses with the current culture, and it throws on text that is
                // not a number. With the sample rate list, "12" gives 12m. A null argument gives
                // 0m.
                _savedTransactionEntity.ToInterest = Convert.ToDecimal(tointerest);
                return _savedTransactionEntity;
            }
            try
            {
                IDictionary<string, string> requestedParam = new Dictionary<string, string>();
                requestedParam.Add("servicename", "pregetcash");
                requestedParam.Add("accno", accNo);
                requestedParam.Add("transactiontype", transactionType.GetHashCode().ToString());
                // On the live path tointerest is sent as raw text and never parsed here, so only
                // simulation can throw on text that is not a number.
                requestedParam.Add("tointerest", tointerest);
                string resultContent = await SendRequestAsync(URL_MOBILE_SERVICE, requestedParam, true, true);
                TransactionEntity result = DeserializeObject<TransactionEntity>(resultContent);
                return result;
            }
            catch (Exception objException)
            {
                var result = await CreateResultFromException<TransactionEntity>(objException, false);
                return result;
            }
        }
        /// <summary>
        /// Fifth step: it confirms the cash-out before the OTP-protected final step.
        /// </summary>
        public async Task<TransactionEntity> ConfirmGetCash(string accNo, TransactionType transactionType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // In simulation this returns whatever the earlier steps accumulated in
                // _savedTransactionEntity, with no change.
                return _savedTransactionEntity;
            }
            try
            {
                IDictionary<string, string> requestedParam = new Dictionary<string, string>();
                requestedParam.Add("servicename", "confirmgetcash");
                requestedParam.Add("accno", accNo);
                // Only the account and the transaction type are sent. Amount and interest are not
                // sent again at this step.
                requestedParam.Add("transactiontype", transactionType.GetHashCode().ToString());
                string resultContent = await SendRequestAsync(URL_MOBILE_SERVICE, requestedParam, true, true);
                TransactionEntity result = DeserializeObject<TransactionEntity>(resultContent);
                return result;
            }
            catch (Exception objException)
            {
                var result = await CreateResultFromException<TransactionEntity>(objException, false);
                return result;
            }
        }
        /// <summary>
        /// Final step: it carries out the cash-out, guarded by an OTP on the live path.
        /// </summary>
        public async Task<TransactionEntity> GetCash(string accNo, TransactionType transactionType, string otpPassword)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // Simulation stamps the local clock time and ignores otpPassword. Unlike
                // BillPayment, no OTP value is rejected here.
                _savedTransactionEntity.TranDateTime = DateTime.Now;
                return _savedTransactionEntity;
            }
            try
            {
                IDictionary<string, string> requestedParam = new Dictionary<string, string>();
                requestedParam.Add("servicename", "getcash");
                requestedParam.Add("accno", accNo);
                requestedParam.Add("transactiontype", transactionType.GetHashCode().ToString());
                // The OTP is added even when null, since there is no null check here.
                requestedParam.Add("otppassword", otpPassword);
                string resultContent = await SendRequestAsync(URL_MOBILE_SERVICE, requestedParam, true, true);
                TransactionEntity result = DeserializeObject<TransactionEntity>(resultContent);
                return result;
            }
            catch (Exception objException)
            {
                var result = await CreateResultFromException<TransactionEntity>(objException, false);
                return result;
            }
        }
        /// <summary>
        /// Returns every account the user holds. In simulation the list covers one or more accounts
        /// of each account type.
        /// </summary>
        public async Task<AccountList> ListMyAccount()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The amounts below are sample figures used only in simulation mode. Several
                // accounts share the same variable, so their available and ledger balances are
                // equal.
                int MutualFund = 200000000;
                // Account 4 uses currentBalance for both balances, so its available and ledger
                // amounts are equal.
                int currentBalance = 40000000;
                int PL = 5000000;
                int fixedBalance = 600000;

                int creditCardUse = 45000;
                int homeLoanUse = 450000;
                int personalLoanUse = 250000;

                int mutualFundBalance = 6000000;
                int autoLoanOutstanding = 200;

                // CCY and autoLoanLedger feed the auto loan's AvailBal and LedgerBal, so that is
                // the one sample account where the two balances differ.
                int CCY = 143414;
                int autoLoanLedger = 144115;

                int creditLine = 10000;
                int purchasingPower = 1000;
                int realized = 10;

                // The one-second delay comes before the list is built, so callers see the whole
                // result at once after the pause.
                await Task.Delay(1000);
                // All three sample auto loans share this one StatementAutoEntity instance, so
                // changing it through one loan shows on all three.
                var statementAuto = new StatementAutoEntity
                {
                    OSBalanceIncVat = autoLoanOutstanding
                };
                // AccIDs run from 1 to 10. The mutual fund and auto loan entries set no AccID and
                // keep the property's default value.
                var result = new AccountList
                {
                    Account = new List<AccountEntity>
                    {
                          new AccountEntity
                          {
                              // Account 3 sets both balances to null, which gives callers a sample
                              // account with no balance to display.
                              AccID = 1,
                              AccGroup = AccountGroup.Owner,
                              AccType = AccountType.Saving,
                              AccNo = "1234567891",
                              AvailBal = 9999999999.99m,
                              LedgerBal = 9999999999.99m,
                              AccNickName = "Big Account"
                          },
                          new AccountEntity
                          {
                              AccID = 2,
                              AccGroup = AccountGroup.Owner,
                              AccType = AccountType.eSaving,
                              AccNo = "1234567892",
                              AvailBal = MutualFund,
                              LedgerBal = MutualFund
                          },
                          new AccountEntity
                          {
                              AccID = 3,
                              AccGroup = AccountGroup.Owner,
                              AccType = AccountType.Current,
                              AccNo = "1234567893",
                              AvailBal = null,
                              LedgerBal = null
                          },
                          new AccountEntity
                          {
                              AccID = 4,
                              AccGroup = AccountGroup.Owner,
                              AccType = AccountType.Current,
                              AccNo = "1234567894",
                              AvailBal = currentBalance,
                              LedgerBal = currentBalance
                          },
                          new AccountEntity
                          {
                              AccID=5,
                              AccGroup = AccountGroup.Owner,
                              AccType = AccountType.Fixed,
                              AccNo="1234567895",
                              AvailBal = PL,
                              LedgerBal = PL
                          },
                          new AccountEntity
                          {
                              AccID=6,
                              AccGroup = AccountGroup.Owner,
                              AccType = AccountType.Fixed,
                              AccNo="1234567896",
                              AvailBal = fixedBalance,
                              LedgerBal = fixedBalance
                          },
                          new AccountEntity
                          {
                              AccID = 7,
                              AccGroup = AccountGroup.Owner,
                              AccType = AccountType.CreditCard,
                              AccNo = "4784450000000000",
                              CreditUse = creditCardUse,
                              OutstandingBalance = creditCardUse
                          },
                          new AccountEntity
                          {
                              AccID = 8,
                              AccGroup = AccountGroup.Owner,
                              AccType = AccountType.HomeLoan,
                              AccNo = "1234567897",
                              CreditUse = homeLoanUse,
                              OutstandingBalance = homeLoanUse
                          },
                          new AccountEntity
                          {
                              AccID = 9,
                              AccGroup = AccountGroup.Owner,
                              AccType = AccountType.PersonalLoan,
                              AccNo = "1234567898",
                              CreditUse = personalLoanUse,
                              OutstandingBalance = personalLoanUse
                          },
                          new AccountEntity()
                          {
                              AccType = AccountType.MutualFund,
                              AccNo = "9999999999",
                              AvailBal = mutualFundBalance,
                              LedgerBal = mutualFundBalance,
                              BranchName = "สาขาเพลินจิต",
                              mutualFundCustList =new MutualFundCutomerList{Fund=new List<MutualFundCutomerEntity>() { new MutualFundCutomerEntity() {
                                   // UnitBAL and PortfolioVal are set on their own. A zero unit
                                   // balance alongside a value of 12 is not derived from any rate.
                                   FundCode="KFCASH",
                                   MFAccountNo="7778017500",
                                   UnitBAL = 0.0m,
                                   PortfolioVal=12.0m,
                                  } } }
                          },
                          new AccountEntity
                          {
                              AccID = 10,
                              AccGroup = AccountGroup.Owner,
                              AccType = AccountType.Securities,
                              AccNo = "4784450",
                              AccName = "firstname lastname",
                              UserID = "firstname lastname",
                              SecuritiesList = new SecuritiesList
                              {
                                  Securities=new List<SecuritiesEntity>()
                                  {
                                      new SecuritiesEntity
                                      {
                                          // MarketValue reuses purchasingPower, so both show 1000
                                          // in the sample.
                                          CreditLine=creditLine,
                                          PowerPurchasing=purchasingPower,
                                          MarketValue=purchasingPower,
                                          Realized=realized,
                                          SubAccNo="1333245"
                                      }
                                  }
                              }
                          },
                          new AccountEntity
                          {
                              AccType = AccountType.AutoLoan,
                              AccNo = "245452",
                              AvailBal = CCY,
                              LedgerBal = autoLoanLedger,
                              AutoLoanList = new AutoLoanList
                              {
                                  AutoLoan = new List<AutoLoanEntity>
                                  {
                                      new AutoLoanEntity
                                      {
                                          // The three sample loans share one registration and
                                          // today's road-tax date, and differ only in brand.
                                          AutoBrand = "Toyota",
                                          StatementAuto = statementAuto,
                                          AutoRegistration = "ABC123",
                                          RoadTaxExpireDate = DateTime.Today
                                      },
                                      new AutoLoanEntity
                                      {
                                          AutoBrand = "Yamaha",
                                          StatementAuto = statementAuto,
                                          AutoRegistration = "ABC123",
                                          RoadTaxExpireDate = DateTime.Today
                                      },
                                      new AutoLoanEntity
                                      {
                                          AutoBrand = "Mazda",
                                          StatementAuto = statementAuto,
                                          AutoRegistration = "ABC123",
                                          RoadTaxExpireDate = DateTime.Today
                                      }
                                  }
                              }
                          }
                    },
                    IsChangeDisplayAccount = true
                };
                // IsChangeDisplayAccount is true in the sample, while on the live path its value
                // comes from the response.
                return result;
            }
            try
            {
                IDictionary<string, string> requestedParam = new Dictionary<string, string>();
                requestedParam.Add("servicename", "listmyaccount");

                // No parameters are sent beyond the service name, so the service decides which
                // accounts and balances to include.
                string resultContent = await SendRequestAsync(URL_MOBILE_SERVICE, requestedParam, true, true);

                AccountList response = DeserializeObject<AccountList>(resultContent);
                return response;
            }
            catch (Exception ex)
            {
                AccountList result = await CreateResultFromException<AccountList>(ex, false);
                return result;
            }
        }
        /// <summary>
        /// A null accType means all account types: the service receives "all". withbalance is sent
        /// as "True" or "False", the text bool.ToString gives.
        /// </summary>
        public async Task<AccountList> ListAccountInquiryByAccType(int? accType, bool withbalance=true)
        {
            // Returns the accounts of one type, or all types when accType is null, through the
            // same service ListMyAccount uses.
            if (PrinoMex.Current.Mode == "sim")
            {
                // The result starts as a new list, so an account type with no match returns an
                // empty list, not null.
                AccountList response = new AccountList();

                // Simulation filters the results of ListAccountByCustIDNew instead of the sample
                // list in ListMyAccount.
                var accounts = await ListAccountByCustIDNew();

                response.Account = new List<AccountEntity>();
                // For example, an accType equal to Saving's enum value keeps only the accounts
                // whose AccType is Saving. The loop reads accounts.Account, so it depends on
                // ListAccountByCustIDNew filling that list.
                foreach (var item in accounts.Account)
                {
                    // The enum's integer value is compared with accType. A null accType never
                    // matches, so simulation returns an empty list where the live service would
                    // return all accounts.
                    if (item.AccType.GetHashCode() == accType)
                    {
                        // The accounts are kept in the source list's order.
                        response.Account.Add(item);
                    }
                }
                return response;
            }
            try
            {
                IDictionary<string, string> requestedParam = new Dictionary<string, string>();
                // This uses the same service name as ListMyAccount; the acctype and withbalance
                // parameters are what narrow the result.
                requestedParam.Add("servicename", "listmyaccount");

                // For example, accType 5 is sent as "5" and a null accType is sent as "all".
                if (accType.HasValue)
                    requestedParam.Add("acctype", accType.Value.ToString());
                else
                    requestedParam.Add("acctype", "all");
                // The default of true sends "True", which asks for balances along with the account
                // list.
                requestedParam.Add("withbalance", withbalance.ToString());

                string resultContent = await SendRequestAsync(URL_MOBILE_SERVICE, requestedParam, true, true);
                AccountList response = DeserializeObject<AccountList>(resultContent);
                return response;
            }
            catch (Exception ex)
            {
                AccountList result = await CreateResultFromException<AccountList>(ex, false);
                return result;
            }
        }
        /// <summary>
        /// The same filtering as ListAccountInquiryByAccType, but against the V2 service and the V2
        /// simulated source.
        /// </summary>
        public async Task<AccountList> ListAccountInquiryByAccTypeV2(int? accType, bool withbalance = true)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                AccountList response = new AccountList();

                // Simulation filters the list from ListAccountByCustIDNewV2, not the V1 source, so
                // the two versions can return different accounts.
                var accounts = await ListAccountByCustIDNewV2();
                // The simulation path sets the global IsListV2 flag. The live path never sets it,
                // so the flag's state differs between the two modes.
                PrinoMex.Current.IsListV2 = true;
                response.Account = new List<AccountEntity>();
                foreach (var item in accounts.Account)
                {
                    // As in V1, the enum's integer value is compared with accType, so a null
                    // accType matches nothing in simulation.
                    if (item.AccType.GetHashCode() == accType)
                    {
                        response.Account.Add(item);
                    }
                }
                return response;
            }
            try
            {
                IDictionary<string, string> requestedParam = new Dictionary<string, string>();
                // Unlike the V1 method, this sends the V2 service name. The parameters are the
                // same.
                requestedParam.Add("servicename", "listmyaccountV2");

                // The acctype encoding matches V1: decimal text for a value and "all" for null.
                if (accType.HasValue)
                    requestedParam.Add("acctype", accType.Value.ToString());
                else
                    requestedParam.Add("acctype", "all");
                // withbalance is sent as "True" or "False", exactly as in the V1 request.
                requestedParam.Add("withbalance", withbalance.ToString());

                string resultContent = await SendRequestAsync(URL_MOBILE_SERVICE, requestedParam, true, true);
                AccountList response = DeserializeObject<AccountList>(resultContent);
                return response;
            }
            catch (Exception ex)
            {
                AccountList result = await CreateResultFromException<AccountList>(ex, false);
                return result;
            }
        }

    }

}
