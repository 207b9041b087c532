/*
 * Wraps the mobile service calls for the customer's accounts, saved transfer favourites,
 * transaction history, and the staged transfer and bill-payment flows. Each method fills a string
 * dictionary whose "servicename" key selects the operation, sends it through SendRequestAsync to
 * URL_MOBILE_SERVICE, and deserializes the reply into its return type; exceptions are handed to
 * CreateResultFromException instead. When PrinoMex.Current.Mode is "sim", most methods skip the
 * network and return canned objects after a delay. In that mode the Pre calls store their entity
 * in _savedTransactionEntity, which ConfirmTransfer, FundTransfer and ConfirmBillPayment then
 * mutate and return.
 */
using Newtonsoft.Json;
using Plugin.Permissions;
using Rg.Plugins.Popup.Services;
using SkiaSharp;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.DTO;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Returns the account list. No customer ID is placed in the parameters: the only key sent
        /// is the service name.
        /// </summary>
        public async Task<AccountList> ListPortfolioSingleAccByCustID()
        {
            // In "sim" mode this waits 200 ms and returns one canned owner savings account plus
            // customer info, without touching the network.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(200);
                AccountList response = new AccountList
                {
                    Account = new List<AccountEntity>()
                };
                AccountEntity account1 = new AccountEntity();
                account1.AccID = 1;
                account1.AccGroup = AccountGroup.Owner;
                account1.AccType = AccountType.Saving;
                account1.AccNo = "1234567891";
                // Both balances use 9999999999.99, the largest value with ten integer digits and
                // two decimals.
                account1.AvailBal = 9999999999.99m;
                account1.LedgerBal = 9999999999.99m;
                account1.AccNickName = "Big Account";

                response.Account.Add(account1);
                response.CustInfo = new CustInfoBusEntity() { FirstName = "Malee", LastName = "Sukjai", FullName = "Malee Sukjai" };

                return response;
            }

            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "listportfoliosingleaccbycustid");
                // ConfigureAwait(false) lets the continuation run off the captured synchronization
                // context, so the deserialization below may run on a thread-pool thread. No other
                // method in this class does this.
                var response = await SendRequestAsync(URL_MOBILE_SERVICE, parameters, true, true).ConfigureAwait(false);
                var result = DeserializeObject<AccountList>(response);
                return result;
            }
            catch (Exception ex)
            {
                // Any exception from the send or the deserialization lands here. The AccountList
                // that CreateResultFromException produces is returned in place of a service reply.
                var result = await this.CreateResultFromException<AccountList>(ex, false);

                return result;
            }
        }

        /// <summary>
        /// Removes a customer account by numeric ID. DeleteFavoriteTransfer sends the same
        /// operation under a lower-case service name.
        /// </summary>
        public async Task<ResultEntity> DeleteCustAccount(int accountID)
        {
            // In "sim" mode this waits one second and reports success without sending anything.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                var result = new ResultEntity() { Result = true };
                return result;
            }
            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "DeleteCustAccount");
                // The ID is sent as decimal text, so 42 becomes "42".
                parameters.Add("accid", accountID.ToString());                

                var response = await SendRequestAsync(URL_MOBILE_SERVICE, parameters, true, true);
                var result = DeserializeObject<ResultEntity>(response);
                return result;
            }
            catch (Exception ex)
            {
                var result = await this.CreateResultFromException<ResultEntity>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Updates a customer account. custID, accId and Nickname are added as given, null
        /// included, which a Dictionary value accepts.
        /// </summary>
        public async Task<ResultEntity> UpdateCustAccount(string custID, string accId, string Nickname, int UpdateType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                var result = new ResultEntity() { Result = true };
                return result;
            }
            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "UpdateCustAccount");
                parameters.Add("custid", custID);
                parameters.Add("accid", accId);
                parameters.Add("nickname", Nickname);
                // For an int, GetHashCode returns the value itself. An UpdateType of 2 is
                // therefore sent as "2", the same text ToString would give.
                parameters.Add("updatetype", UpdateType.GetHashCode().ToString());
                var response = await SendRequestAsync(URL_MOBILE_SERVICE, parameters, true, true);
                var result = DeserializeObject<ResultEntity>(response);
                return result;
            }
            catch (Exception ex)
            {
                var result = await this.CreateResultFromException<ResultEntity>(ex, false);
                return result;
            }
        }
        /// <summary>
        /// Lists the saved transfer destinations.
        /// </summary>
        public async Task<FavoriteTransferList> ListFavoriteTransfer()
        {
            // In "sim" mode this returns four canned favourites with FavType values 2, 2, 1 and 8.
            // The second has no nickname, and the fourth has no AccType and a longer account
            // number.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                FavoriteTransferList response = new FavoriteTransferList
                {
                    FavoriteTransfer = new List<FavoriteTransferEntity>()
                };

                response.FavoriteTransfer.Add(new FavoriteTransferEntity { AccID = 2001, AccType = 1, BankCode = "002", BankNameTH = "ธนาคารกรุงเทพ", BankNameEN = "Bangkok Bank", AccNo = "9112223334", AccNickName = "Seller's account", FavType = 2 });
                response.FavoriteTransfer.Add(new FavoriteTransferEntity { AccID = 2002, AccType = 1, BankCode = "002", BankNameTH = "ธนาคารกรุงเทพ", BankNameEN = "Bangkok Bank", AccNo = "9112223335", FavType = 2 });
                response.FavoriteTransfer.Add(new FavoriteTransferEntity { AccID = 2003, AccType = 1, BankCode = "025", BankNameTH = "ธนาคารกรุงศรีอยุธยา", BankNameEN = "Bank of Ayudhaya", AccNo = "1234567890", FavType = 1 });
                response.FavoriteTransfer.Add(new FavoriteTransferEntity { AccID = 2004, BankCode = "025", BankNameTH = "ธนาคารกรุงศรีอยุธยา", BankNameEN = "Bank of Ayudhaya", AccNo = "025000000000001", AccNickName = "My Friend", FavType = 8 });

                return response;
            }

            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "listfavtransfer");

                var response = await SendRequestAsync(URL_MOBILE_SERVICE, parameters, true, true);
                var result = DeserializeObject<FavoriteTransferList>(response);
                return result;
            }
            catch (Exception ex)
            {
                var result = await this.CreateResultFromException<FavoriteTransferList>(ex, false);
                return result;
            }
        }

        public async Task<FavoriteTransferEntity> AddFavoriteTransfer(string bankCode, string accNo, string accNickName, string toSMS, string toEmail, bool isPromptpay)
        {
            // In "sim" mode every argument is ignored and one fixed favourite is returned.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                FavoriteTransferEntity response = new FavoriteTransferEntity
                {
                    AccID = 2001,
                    AccType = 1,
                    BankCode = "002",
                    BankNameTH = "ธนาคารกรุงเทพ",
                    BankNameEN = "Bangkok Bank",
                    AccNo = "9112223334",
                    AccNickName = "Seller's account"
                };
                return response;
            }

            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "addfavtransfer");
                parameters.Add("bankcode", bankCode);
                parameters.Add("accNo", accNo);
                parameters.Add("nickname", accNickName);
                parameters.Add("tosmsnumber", toSMS);
                parameters.Add("toemail", toEmail);
                // The ispromptpay key is added only when the flag is true, so its value is always
                // "True"; a false flag means the key is absent.
                if (isPromptpay)
                {
                    parameters.Add("ispromptpay", isPromptpay.ToString());
                }

                // Here the raw reply string is held in result and the deserialized entity in
                // response, the reverse of the naming in the other methods.
                var result = await SendRequestAsync(URL_MOBILE_SERVICE, parameters, true, true);
                var response = DeserializeObject<FavoriteTransferEntity>(result);
                return response;
            }
            catch (Exception ex)
            {
                var result = await this.CreateResultFromException<FavoriteTransferEntity>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Edits a transfer favourite through the updatecustaccount operation, the one
        /// UpdateCustAccount sends under different casing.
        /// </summary>
        public async Task<ResultEntity> UpdateFavoriteTransfer(string bankCode, string accNo, string accid, string nickName, string toSMS, string toEmail)
        {
            // In "sim" mode this returns a fixed successful result with ResultID "123".
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                ResultEntity response = new ResultEntity
                {
                    ResultID = "123",
                    Result = true
                };
                return response;
            }

            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "updatecustaccount");
                parameters.Add("accno", accNo); 
                parameters.Add("accid", accid);
                parameters.Add("nickname", nickName);
                parameters.Add("tosmsnumber", toSMS);
                parameters.Add("toemail", toEmail);
                // The update type is fixed at 2 here, whereas UpdateCustAccount lets its caller
                // choose the value.
                parameters.Add("updatetype", (2).ToString());

                var result = await SendRequestAsync(URL_MOBILE_SERVICE, parameters, true, true);
                var response = DeserializeObject<ResultEntity>(result);
                return response;
            }
            catch (Exception ex)
            {
                var result = await this.CreateResultFromException<ResultEntity>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Deletes a favourite by sending its ID as accid to deletecustaccount. There is no "sim"
        /// branch, so this calls the service in every mode.
        /// </summary>
        public async Task<ResultEntity> DeleteFavoriteTransfer(int favID)
        {
            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "deletecustaccount");
                parameters.Add("accid", favID.ToString());  
                var result = await SendRequestAsync(URL_MOBILE_SERVICE, parameters, true, true);
                var response = DeserializeObject<ResultEntity>(result);
                return response;
            }
            catch (Exception ex)
            {
                var result = await this.CreateResultFromException<ResultEntity>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Convenience overload that forwards a null account number, so the full overload's accno
        /// check leaves that key out.
        /// </summary>
        public async Task<TransactionHisList> ListTransactionHistory(int? tranType, int pageIndex, int pageSize)
        {
            return await ListTransactionHistory(tranType, pageIndex, pageSize, null);
        }

        /// <summary>
        /// Reads one page of transaction history, optionally narrowed by type and account number.
        /// </summary>
        public async Task<TransactionHisList> ListTransactionHistory(int? tranType, int pageIndex, int pageSize, string accNo)
        {
            // In "sim" mode this returns three canned history entries, whatever the type, page or
            // account arguments are.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                var response = new TransactionHisList();
                var transactionLog = new List<TransactionHisEntity>();
                transactionLog.Add(new TransactionHisEntity
                {
                    TransactionType = TransactionType.ApplyTravelInsurance,
                    ToAccNo = "0010801758",
                    Amount = 295.0m,
                    CurrencyCode = null,
                    ToAccNickName = null,
                    ToAccName = "ประกันเดินทาง",
                    FrAccType = AccountType.CreditCard,
                    TranDateTime = DateTime.Parse("2019-09-12T18:58:20.993"),
                    FrAccNo = "4093451000745476",
                    Ref1 = "BAYMTA190930632"
                });

                transactionLog.Add(new TransactionHisEntity
                {
                    TransactionType = TransactionType.MKP,
                    ToAccNo = "3770002570",
                    Amount = 205.0m,
                    CurrencyCode = null,
                    ToAccNickName = null,
                    ToAccName = "McDonalds (Test)",
                    FrAccType = AccountType.Saving,
                    TranDateTime = DateTime.Parse("2020-03-17T10:10:52.17"),
                    FrAccNo = "0019458408",
                    Ref1 = "MKP200317A00001"
                });
                transactionLog.Add(new TransactionHisEntity
                {
                    TransactionType = TransactionType.CovidInsurance,
                    ToAccNo = "3770002570",
                    Amount = 450.0m,
                    CurrencyCode = null,
                    ToAccNickName = null,
                    ToAccName = "ทิพยประกันภัย",
                    FrAccType = AccountType.Saving,
                    TranDateTime = DateTime.Parse("2020-03-17T10:10:52.17"),
                    FrAccNo = "0019458408",
                    Ref1 = "DHP-123456789"
                });

                response.TransactionLog = transactionLog;

                return response;
            }

            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "listtransactionhistory");
                // A null tranType is sent as an empty string rather than omitted: null gives ""
                // and 3 gives "3".
                parameters.Add("tranhistorytype", tranType.HasValue ? tranType.Value.ToString() : "");
                // Page size and index are sent as given; this method neither checks nor adjusts
                // them.
                parameters.Add("pagesize", pageSize.ToString());
                parameters.Add("pageindex", pageIndex.ToString());
                // accno is added only when this test passes. accNo first goes through
                // GetValueOrDefault with an empty default, then the IsNullOrEmpty check, which is
                // how the null from the overload above is kept out.
                if (!(ExtentionStaticClass.GetValueOrDefault(accNo, "")).IsNullOrEmpty())
                {
                    parameters.Add("accno", accNo);
                }
                var response = await SendRequestAsync(URL_MOBILE_SERVICE, parameters, true, true);
                var result = DeserializeObject<TransactionHisList>(response);
                return result;
            }
            catch (Exception ex)
            {
                var result = await this.CreateResultFromException<TransactionHisList>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Builds the same request as ListTransactionHistory; only the service name
        /// listtransactionhistoryv2 differs.
        /// </summary>
        public async Task<TransactionHisList> ListTransactionHistoryV2(int? tranType, int pageIndex, int pageSize, string accNo)
        {
            // In "sim" mode this returns the same three canned entries as the first version.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                var response = new TransactionHisList();
                var transactionLog = new List<TransactionHisEntity>();
                transactionLog.Add(new TransactionHisEntity
                {
                    TransactionType = TransactionType.ApplyTravelInsurance,
                    ToAccNo = "0010801758",
                    Amount = 295.0m,
                    CurrencyCode = null,
                    ToAccNickName = null,
                    ToAccName = "ประกันเดินทาง",
                    FrAccType = AccountType.CreditCard,
                    TranDateTime = DateTime.Parse("2019-09-12T18:58:20.993"),
                    FrAccNo = "4093451000745476",
                    Ref1 = "BAYMTA190930632"
                });

                transactionLog.Add(new TransactionHisEntity
                {
                    TransactionType = TransactionType.MKP,
                    ToAccNo = "3770002570",
                    Amount = 205.0m,
                    CurrencyCode = null,
                    ToAccNickName = null,
                    ToAccName = "McDonalds (Test)",
                    FrAccType = AccountType.Saving,
                    TranDateTime = DateTime.Parse("2020-03-17T10:10:52.17"),
                    FrAccNo = "0019458408",
                    Ref1 = "MKP200317A00001"
                });
                transactionLog.Add(new TransactionHisEntity
                {
                    TransactionType = TransactionType.CovidInsurance,
                    ToAccNo = "3770002570",
                    Amount = 450.0m,
                    CurrencyCode = null,
                    ToAccNickName = null,
                    ToAccName = "ทิพยประกันภัย",
                    FrAccType = AccountType.Saving,
                    TranDateTime = DateTime.Parse("2020-03-17T10:10:52.17"),
                    FrAccNo = "0019458408",
                    Ref1 = "DHP-123456789"
                });

                response.TransactionLog = transactionLog;

                return response;
            }

            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                // Apart from this name, the parameter keys and rules below match the first
                // version, including the empty-string tranType and the conditional accno.
                parameters.Add("servicename", "listtransactionhistoryv2");
                parameters.Add("tranhistorytype", tranType.HasValue ? tranType.Value.ToString() : "");
                parameters.Add("pagesize", pageSize.ToString());
                parameters.Add("pageindex", pageIndex.ToString());
                if (!(ExtentionStaticClass.GetValueOrDefault(accNo, "")).IsNullOrEmpty())
                {
                    parameters.Add("accno", accNo);
                }

                var response = await SendRequestAsync(URL_MOBILE_SERVICE, parameters, true, true);
                var result = DeserializeObject<TransactionHisList>(response);
                return result;
            }
            catch (Exception ex)
            {
                var result = await this.CreateResultFromException<TransactionHisList>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Reads one page of bill-alert history. There is no "sim" branch, so this always calls the
        /// service.
        /// </summary>
        public async Task<TransactionBillAlertHisList> ListTransactionBillAlert(int pageIndex, int pageSize)
        {

            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "listtransactionbillalert");
                parameters.Add("pagesize", pageSize.ToString());
                parameters.Add("pageindex", pageIndex.ToString());

                var response = await SendRequestAsync(URL_MOBILE_SERVICE, parameters, true, true);
                var result = DeserializeObject<TransactionBillAlertHisList>(response);
                return result;
            }
            catch (Exception ex)
            {
                var result = await this.CreateResultFromException<TransactionBillAlertHisList>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Sends a transaction code to the updateeslipcount operation and returns its result. There
        /// is no "sim" branch.
        /// </summary>
        public async Task<ResultEntity> UpdateESlipCount(string trancode)
        {

            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "updateeslipcount");
                parameters.Add("trancode", trancode);

                var response = await SendRequestAsync(URL_MOBILE_SERVICE, parameters, true, true);
                var result = DeserializeObject<ResultEntity>(response);
                return result;
            }
            catch (Exception ex)
            {
                var result = await this.CreateResultFromException<ResultEntity>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Overload without QR data or a fixed-amount flag. It forwards null for both, so no
        /// isfixdeamount key is sent and qrcscanvalue goes in with a null value.
        /// </summary>
        public async Task<TransactionEntity> PreTransfer(TransactionType transactionType, RecurringType recurringType, DateTime startDate, DateTime endDate, string fromAccNo, string toBankCode, string toAccNo, string fixedDepType, decimal amount, string memo, int frAccID = 0, int toAccID = 0)
        {
            return await PreTransfer(transactionType, recurringType, startDate, endDate, fromAccNo, toBankCode, toAccNo, fixedDepType, amount, memo, null, null,frAccID,toAccID);
        }

        /// <summary>
        /// First step of a transfer. The TransactionEntity built here in "sim" mode is the object
        /// that ConfirmTransfer and FundTransfer later act on.
        /// </summary>
        public async Task<TransactionEntity> PreTransfer(TransactionType transactionType, RecurringType recurringType, DateTime startDate, DateTime endDate, string fromAccNo, string toBankCode, string toAccNo, string fixedDepType, decimal amount, string memo, bool? isfixedamount,string qrcscanvalue, int frAccID = 0,int toAccID = 0)
        {
            // In "sim" mode this builds an entity echoing the inputs, with a fixed fee of 25,
            // ConfirmFlow 1 and a fixed OTPRef.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                var response = new TransactionEntity
                {
                    TransactionType = transactionType,
                    RefNo = "1234567890",
                    Amount = amount,
                    TransferFee = 25m,
                    FrAccNo = fromAccNo,
                    FrAccNameEN = "Test Account Name 1",
                    FrAccNameTH = "ชื่อบัญชี 1",
                    ToBankCode = toBankCode,
                    ToAccNo = toAccNo,
                    ToAccNameEN = "Test Account Name 2",
                    ToAccNameTH = "ชื่อบัญชี 2",
                    TranDateTime = DateTime.Now,
                    RecurringType = recurringType,
                    StartDate = startDate,
                    EndDate = endDate,
                    Memo = memo,
                    OTPRef = "123456",
                    ConfirmFlow = 1,
                };

                // _savedTransactionEntity is shared state across the flow, and any later "sim"
                // PreTransfer or PreBillPayment replaces it.
                _savedTransactionEntity = response;
                return response;
            }

            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "PreTransfer");
                // Both enums are sent as their integer values, not their names.
                parameters.Add("transactiontype", Convert.ToString((int)transactionType));
                parameters.Add("recurringtype", Convert.ToString((int)recurringType));
                // Dates are sent only for a recurring type whose integer value is non-zero and
                // that is not Now. Such requests always carry both startdate and enddate.
                if ((int)recurringType != 0 && recurringType != RecurringType.Now)
                {
                    // InvariantCulture with dd/MM/yyyy keeps a Gregorian day/month/four-digit-year
                    // layout. A device culture with another calendar or separators would otherwise
                    // change the text.
                    parameters.Add("startdate", startDate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture));
                    // A one-time schedule sends its start date as the end date too, so endDate has
                    // no effect for it.
                    if (recurringType == RecurringType.OneTimeSchedule)
                        parameters.Add("enddate", startDate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture));
                    else
                        parameters.Add("enddate", endDate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture));
                }
                parameters.Add("fraccno", fromAccNo);
                parameters.Add("tobankcode", toBankCode);
                parameters.Add("toaccno", toAccNo);
                parameters.Add("fixeddeptype", fixedDepType);
                // InvariantCulture keeps '.' as the decimal separator: 1500.75m is sent as
                // "1500.75" even where the device culture would write "1500,75".
                parameters.Add("amount", Convert.ToString(amount, System.Globalization.CultureInfo.InvariantCulture));
                parameters.Add("memo", memo);
                parameters.Add("qrcscanvalue", qrcscanvalue);
                // Both account IDs are always sent, so an omitted ID arrives as "0".
                parameters.Add("fraccid", frAccID.ToString());
                parameters.Add("toaccid", toAccID.ToString());
                // The fixed-amount flag is sent as "True" or "False" only when the caller supplies
                // one, under the key name as it stands.
                if(isfixedamount !=null)
                {
                    parameters.Add("isfixdeamount", isfixedamount.ToString());
                }

                // Outside "sim" mode the returned entity is not stored in _savedTransactionEntity.
                var response = await SendRequestAsync(URL_MOBILE_SERVICE, parameters, true, true);
                var result = DeserializeObject<TransactionEntity>(response);
                return result;
            }
            catch (Exception ex)
            {
                var result = await this.CreateResultFromException<TransactionEntity>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Token-based bill-payment preparation with no "sim" branch. memo and refno are added only
        /// when non-null, unlike the fuller overload below, which always adds memo.
        /// </summary>
        public async Task<TransactionEntity> PreBillPayment(TransactionType transactionType, RecurringType recurringType, DateTime startDate, DateTime endDate, string fromAccNo,string memo, string tokenId, string refNo = null)
        {
            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "PreBillPayment");
                parameters.Add("transactiontype", Convert.ToString((int)transactionType));
                parameters.Add("recurringtype", Convert.ToString((int)recurringType));
                parameters.Add("tokenid", tokenId);
                if (memo != null)
                    parameters.Add("memo", memo);
                if (refNo != null)
                    parameters.Add("refno", refNo);

                // Same date rule as PreTransfer: dates are sent only for a non-zero, non-Now
                // recurring type, and a one-time schedule sends its start date as both dates.
                if ((int)recurringType != 0 && recurringType != RecurringType.Now)
                {
                    parameters.Add("startdate", startDate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture));
                    if (recurringType == RecurringType.OneTimeSchedule)
                        parameters.Add("enddate", startDate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture));
                    else
                        parameters.Add("enddate", endDate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture));
                }
                parameters.Add("fraccno", fromAccNo);

                var response = await SendRequestAsync(URL_MOBILE_SERVICE, parameters, true, true);
                var result = DeserializeObject<TransactionEntity>(response);
                return result;
            }
            catch (Exception ex)
            {
                var result = await this.CreateResultFromException<TransactionEntity>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Second step of a transfer. Only the service name is sent, so nothing in the parameters
        /// identifies the transfer being confirmed.
        /// </summary>
        public async Task<TransactionEntity> ConfirmTransfer()
        {
            // In "sim" mode this marks the entity stored by the last Pre call as successful and
            // returns that same object. PreTransfer or PreBillPayment must therefore have run
            // first in this mode.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                // This six-zero ErrorCode is the success value the "sim" branches write;
                // FundTransfer uses it too.
                _savedTransactionEntity.ErrorCode = "000000";
                _savedTransactionEntity.ErrorMessage = null;
                return _savedTransactionEntity;
            }

            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "ConfirmTransfer");

                var response = await SendRequestAsync(URL_MOBILE_SERVICE, parameters, true, true);
                var result = DeserializeObject<TransactionEntity>(response);
                return result;
            }
            catch (Exception ex)
            {
                var result = await this.CreateResultFromException<TransactionEntity>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Completes a transfer. All three arguments are optional, and each is sent only when
        /// non-null.
        /// </summary>
        public async Task<TransactionEntity> FundTransfer(string otpRefNo = null, string otpPassword = null, string refNo = null)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                // In "sim" mode the OTP check runs only when otpRefNo is given. Any password other
                // than the two accepted literals sets a TEST001 error on the saved entity, and one
                // further literal also sets IsUnsuccessPage. With a null otpRefNo, success is
                // reported whatever the password.
                if (otpRefNo != null && otpPassword != "123456" && otpPassword != "121212")
                {
                    _savedTransactionEntity.ErrorCode = "TEST001";
                    _savedTransactionEntity.ErrorMessage = "TEST001 - Invalid OTP";
                    if (otpPassword == "000000")
                        _savedTransactionEntity.IsUnsuccessPage = true;
                }
                else
                {
                    _savedTransactionEntity.ErrorCode = "000000";
                    _savedTransactionEntity.ErrorMessage = null;
                }
                // The same saved object is returned, so the error fields set here stay on it for
                // the next "sim" call until a Pre call replaces it.
                return _savedTransactionEntity;
            }

            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "FundTransfer");
                if (otpRefNo != null)
                    parameters.Add("otprefno", otpRefNo);
                if (otpPassword != null)
                    parameters.Add("otppassword", otpPassword);
                if (refNo != null)
                    parameters.Add("refNo", refNo);

                var response = await SendRequestAsync(URL_MOBILE_SERVICE, parameters, true, true);
                var result = DeserializeObject<TransactionEntity>(response);
                return result;
            }
            catch (Exception ex)
            {
                var result = await this.CreateResultFromException<TransactionEntity>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Fuller bill-payment preparation that sends biller, reference, tax, plan and donation
        /// fields along with the accounts and amount.
        /// </summary>
        public async Task<TransactionEntity> PreBillPayment(TransactionType transactionType, RecurringType recurringType, DateTime startDate, DateTime endDate, string fromAccNo, string toAccNo, string billerCode, decimal? amount, string memo, string ref1, string ref2, string ref3, string EdonationCate, string taxId, string suffix, string plan = null, string RefNoTA = null, int frAccID = 0, int toAccID = 0)
        {
            // In "sim" mode this echoes the inputs with a fixed fee of 500, ConfirmFlow 1 and a
            // fixed ResponseConfirm3 text.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                var response = new TransactionEntity
                {
                    TransactionType = transactionType,
                    RefNo = "1234567890",
                    Amount = amount,
                    TransferFee = 500m,
                    FrAccNo = fromAccNo,
                    FrAccNameEN = "Test Account Name 1",
                    FrAccNameTH = "ชื่อบัญชี 1",
                    ToAccNo = toAccNo,
                    ToAccNameEN = "Test Account Name 2",
                    ToAccNameTH = "ชื่อบัญชี 2",
                    TranDateTime = DateTime.Now,
                    RecurringType = recurringType,
                    StartDate = startDate,
                    EndDate = endDate,
                    Memo = memo,
                    Ref1 = ref1,
                    Ref2 = ref2,
                    Ref3 = ref3,
                    OTPRef = "123456",
                    ConfirmFlow = 1,
                    ResponseConfirm3 = "247.25"
                };

                // Storing the entity here is what gives ConfirmBillPayment and FundTransfer an
                // object to update in "sim" mode.
                _savedTransactionEntity = response;
                return response;
            }

            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "PreBillPayment");
                parameters.Add("transactiontype", Convert.ToString((int)transactionType));
                parameters.Add("recurringtype", Convert.ToString((int)recurringType));
                // Same date rule as the other Pre calls: a one-time schedule sends startDate for
                // both dates.
                if ((int)recurringType != 0 && recurringType != RecurringType.Now)
                {
                    parameters.Add("startdate", startDate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture));
                    if (recurringType == RecurringType.OneTimeSchedule)
                        parameters.Add("enddate", startDate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture));
                    else
                        parameters.Add("enddate", endDate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture));
                }
                parameters.Add("fraccno", fromAccNo);
                parameters.Add("toaccno", toAccNo);
                parameters.Add("billercode", billerCode);
                // A null amount leaves the key out. A value is formatted with InvariantCulture, so
                // 99.5m becomes "99.5".
                if (amount != null)
                    parameters.Add("amount", Convert.ToString(amount, System.Globalization.CultureInfo.InvariantCulture));
                // Unlike amount, these text fields are always added, with null values when not
                // given; plan and RefNoTA default to null.
                parameters.Add("memo", memo);
                parameters.Add("ref1", ref1);
                parameters.Add("ref2", ref2);
                parameters.Add("ref3", ref3);
                parameters.Add("taxid", taxId);
                parameters.Add("suffix", suffix);
                parameters.Add("plan", plan);
                parameters.Add("RefNoTA", RefNoTA);
                parameters.Add("edonationcate", EdonationCate);
                // As in PreTransfer, account IDs that are not supplied are sent as "0".
                parameters.Add("fraccid", frAccID.ToString());
                parameters.Add("toaccid", toAccID.ToString());
                
                var response = await SendRequestAsync(URL_MOBILE_SERVICE, parameters, true, true);
                var result = DeserializeObject<TransactionEntity>(response);
                return result;
            }
            catch (Exception ex)
            {
                var result = await this.CreateResultFromException<TransactionEntity>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Second step of a bill payment. isMockMode is tested before the "sim" mode check, so it
        /// takes precedence in any mode.
        /// </summary>
        public async Task<TransactionEntity> ConfirmBillPayment(bool? consenteEDonation = null, bool isMockMode = false)
        {
            // The mock path waits two seconds and returns a new entity with ErrorCode "0000" and
            // ConfirmFlow -1, leaving _savedTransactionEntity unchanged.
            if (isMockMode)
            {
                await Task.Delay(2000);
                TransactionEntity tranMockPayment = new TransactionEntity
                {
                    ErrorCode = "0000",
                    ConfirmFlow =  -1
                };
                return tranMockPayment;
            }
            // In "sim" mode this marks the entity saved by the preceding Pre call as successful
            // and returns that same object.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                _savedTransactionEntity.ErrorCode = "000000";
                _savedTransactionEntity.ErrorMessage = null;
                return _savedTransactionEntity;
            }

            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "ConfirmBillPayment");
                // The consent flag is sent as "True" or "False" only when supplied; null leaves
                // the key out.
                if(consenteEDonation != null)
                {
                    parameters.Add("consentedonation", consenteEDonation.Value.ToString());
                }

                var response = await SendRequestAsync(URL_MOBILE_SERVICE, parameters, true, true);
                var result = DeserializeObject<TransactionEntity>(response);
                return result;
            }
            catch (Exception ex)
            {
                var result = await this.CreateResultFromException<TransactionEntity>(ex, false);
                return result;
            }
        }


    }
}
