using System;
using System.Collections.Generic;
using BrasaRex.DTO;

using System.Net.Http;
using System.Net.Http.Headers;

using Newtonsoft.Json;
using Xamarin.Forms;
using BrasaRex.Extension;

using System.Threading.Tasks;
using System.Globalization;
using BrasaRex.Resources;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Searches COOP billers by keyword. The live path sends only billerName and the
        /// transaction type held in CoopMainPage.trantype. In "sim" mode it returns four billers
        /// built in code, and BillerKey echoes the search text so the caller can match the reply to
        /// its query.
        /// </summary>
        public async Task<BillerList> ListCoopBiller(string billerName, string billerCateE, string accNo, string subAccNo)
        {
            // The mode test is an exact, case-sensitive string comparison, so any other value,
            // including "Sim", takes the live service path.
            if (PrinoMex.Current.Mode == "sim")
            {
                // Waits 500 ms before building the result, so the "sim" path still completes
                // asynchronously.
                await Task.Delay(500);
                BillerList ret = new BillerList();
                ret.Biller = new List<BillerEntity>();

                // These entries differ in how many reference fields they define. The first has
                // only Ref1 plus PaymentTemplate and IsEditAmount, the second adds Ref2, and the
                // third and fourth add Ref3, so screens that read Ref1 to Ref3 can be exercised
                // with one, two or three references.
                ret.Biller.Add(new BillerEntity()
                {
                    BillerID = "1",
                    BillerName = "",
                    NameEN = "COOP 1",
                    NameTH = "สหกรณ์ 1",
                    BillerCode = "00001",
                    AccountNo = "1112223331",
                    Ref1Thai = "เลขที่บัญชี",
                    Ref1Eng = "Account No.",
                    IsEditAmount = false,
                    ImgPath = "",
                    PaymentType = "100",
                    PaymentTemplate = 3
                });

                ret.Biller.Add(new BillerEntity()
                {
                    BillerID = "2",
                    BillerName = "Test Biller",
                    NameEN = "COOP 2",
                    NameTH = "สหกรณ์ 2",
                    BillerCode = "00002",
                    AccountNo = "1112223332",
                    Ref1Thai = "เลขที่บัญชี",
                    Ref1Eng = "Account No.",
                    Ref2Thai = "เลขอ้างอิง",
                    Ref2Eng = "Ref No.",
                    ImgPath = ""
                });

                ret.Biller.Add(new BillerEntity()
                {
                    BillerID = "3",
                    BillerName = "Test Biller",
                    NameEN = "COOP 3",
                    NameTH = "สหกรณ์ 3",
                    BillerCode = "00002",
                    AccountNo = "1112223332",
                    Ref1Thai = "เลขที่บัญชี",
                    Ref1Eng = "Account No.",
                    Ref2Thai = "เลขอ้างอิง",
                    Ref2Eng = "Ref No.",
                    Ref3Thai = "รหัสสมาชิก",
                    Ref3Eng = "Member No.",
                    ImgPath = ""
                });

                ret.Biller.Add(new BillerEntity()
                {
                    BillerID = "4",
                    BillerName = "Test Biller",
                    NameEN = "COOP 4",
                    NameTH = "สหกรณ์ 4",
                    BillerCode = "00002",
                    AccountNo = "1112223332",
                    Ref1Thai = "เลขที่บัญชี",
                    Ref1Eng = "Account No.",
                    Ref2Thai = "เลขอ้างอิง",
                    Ref2Eng = "Ref No.",
                    Ref3Thai = "รหัสสมาชิก",
                    Ref3Eng = "Member No.",
                    ImgPath = ""
                });

                // The search term is copied back as BillerKey even when it is null.
                ret.BillerKey = billerName;

                return ret;
            }

            try
            {
                string serviceName = "getcoopaccountbykeyword";

                // A null search text is sent as an empty string, so the service always receives a
                // SearchText value. TranType comes from a static field on CoopMainPage; if that
                // value cannot be converted by Convert.ToInt32, the exception is caught below and
                // returned as an error result.
                RequestCoopAccountModel requestCoopAccountModel = new RequestCoopAccountModel()
                {
                    SearchText = (billerName != null ? billerName : ""),
                    TranType = Convert.ToInt32(BrasaRex.Views.COOP.CoopMainPage.trantype)
                };

                // This dictionary is typed as string-to-object, unlike the string-to-string
                // dictionaries used elsewhere, because it carries the whole request model under
                // one "searchkey" entry for SendJsonRequestAsync to serialize.
                IDictionary<string, object> paramList = new Dictionary<string, object>();
                paramList.Add("searchkey", requestCoopAccountModel);

                // The two trailing true arguments are passed the same way by every call in this
                // file.
                string returnJsonBillList = await this.SendJsonRequestAsync(URL_COOP_SERVICE, serviceName, paramList, true, true);
                return DeserializeObject<BillerList>(returnJsonBillList);
            }
            catch (Exception ex)
            {
                // Any failure, whether transport, conversion or deserialization, becomes a
                // BillerList through CreateResultFromException instead of propagating to the
                // caller.
                return await CreateResultFromException<BillerList>(ex);
            }
        }

        /// <summary>
        /// First step of a COOP loan payment. It sends all transaction details and returns the
        /// entity the confirm step works from. In "sim" mode the returned entity is also kept in
        /// _savedTransactionEntity, so CoopLoanPayment must be called after this method has run.
        /// </summary>
        public async Task<TransactionEntity> PreCoopLoanPayment(TransactionType transactionType, RecurringType recurringType, DateTime startDate,
            DateTime endDate, string fromAccNo, string toAccNo, string billerCode, decimal? amount, string memo, string ref1,
            string ref2, string ref3, string taxId, string suffix, string cardNo)
        {
            // The "sim" result mirrors the inputs and fills fixed names, RefNo, OTPRef and
            // ConfirmFlow. Storing it in _savedTransactionEntity is what lets CoopLoanPayment
            // later set an error code on this same object.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                TransactionEntity ret = new TransactionEntity();
                ret.TransactionType = transactionType;
                ret.RefNo = "1234567890";
                ret.Amount = amount;
                ret.TransferFee = 500;
                ret.FrAccNo = fromAccNo;
                ret.FrAccNameEN = "Test Account Name 1";
                ret.FrAccNameTH = "ชื่อบัญชี 1";
                ret.ToAccNo = toAccNo;
                ret.ToAccNameEN = "Test Account Name 2";
                ret.ToAccNameTH = "ชื่อบัญชี 2";
                ret.TranDateTime = DateTime.Now;
                ret.RecurringType = recurringType;
                ret.StartDate = (DateTime?)startDate;
                ret.EndDate = (DateTime?)endDate;
                ret.Memo = memo;
                ret.Ref1 = ref1;
                ret.Ref2 = ref2;
                ret.Ref3 = ref3;
                ret.OTPRef = "123456";
                ret.ConfirmFlow = 1;
                _savedTransactionEntity = ret;
                return ret;
            }

            try
            {
                string serviceName = "precooppayment";

                // Only COOPOrdinaryLoanPayment selects "precoopordinarypayment"; every other
                // transaction type, including unrelated ones, is sent to "precooppayment".
                if (transactionType == TransactionType.COOPOrdinaryLoanPayment)
                {

                    serviceName = "precoopordinarypayment";

                } else {
                    serviceName = "precooppayment";
                }



                // plan and refNoTA are always null in this method. Their keys are still added, so
                // the request always contains "plan" and "RefNoTA" entries with null values.
                string plan = null;
                string refNoTA = null;

                IDictionary<string, string> paramList = new Dictionary<string, string>();
                // The recurring type is sent as its integer value, not its name, because of the
                // int cast before Convert.ToString.
                paramList.Add("recurringtype", Convert.ToString((int)recurringType));

                // Dates are sent only for scheduled transfers. A recurring type of 0 or
                // RecurringType.Now sends neither date, so startDate and endDate are ignored for
                // immediate payments.
                if (recurringType != 0 && recurringType != RecurringType.Now)
                {
                    // Dates use "dd/MM/yyyy" with the invariant culture, so the 5th of March is
                    // sent as "05/03/" followed by the four-digit year. The day always comes first
                    // and Gregorian digits are used whatever the device culture is.
                    paramList.Add("startdate", startDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
                    // A one-time schedule sends startDate as both startdate and enddate, so the
                    // endDate argument is not used in that case.
                    if (recurringType == RecurringType.OneTimeSchedule)
                    {
                        paramList.Add("enddate", startDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        paramList.Add("enddate", endDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
                    }
                }


                paramList.Add("FrAccno", fromAccNo);
                paramList.Add("ToAccno", toAccNo);
                paramList.Add("BillerId", billerCode);
                // Amount is omitted entirely when null, rather than sent as an empty value. When
                // present, the invariant culture keeps a dot as the decimal separator, so 1234.50
                // is sent as "1234.50" even on a device set to a comma-decimal culture.
                if (amount != null)
                {
                    paramList.Add("Amount", Convert.ToString(amount, CultureInfo.InvariantCulture));
                }

                // Dictionary.Add throws on a repeated key; every key in this list is distinct, so
                // adding a new parameter needs a name not already used here.
                paramList.Add("Memo", memo);
                paramList.Add("ref1", ref1);
                paramList.Add("ref2", ref2);
                paramList.Add("ref3", ref3);
                paramList.Add("taxid", taxId);
                paramList.Add("suffix", suffix);
                paramList.Add("plan", plan);
                paramList.Add("RefNoTA", refNoTA);
                paramList.Add("CardNo", cardNo);
                // CustID comes from the connection's CustomerID member rather than from a
                // parameter, so the customer must be known to this connection before the call.
                paramList.Add("CustID", CustomerID);

                // The reply is deserialized into a TransactionEntity, which carries the data
                // needed for the confirmation step that follows.
                string jsonReturnString = await this.SendJsonRequestAsync(URL_COOP_SERVICE, serviceName, paramList, true, true);
                return DeserializeObject<TransactionEntity>(jsonReturnString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex);
            }
        }

        /// <summary>
        /// Second step of a COOP loan payment. It sends only the OTP, so the transaction being
        /// confirmed must already have been set up by PreCoopLoanPayment. In "sim" mode it reads
        /// and changes _savedTransactionEntity, which must have been set by a preceding Pre* call.
        /// </summary>
        public async Task<TransactionEntity> CoopLoanPayment(string otpPassword)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                // Only the two literal OTP values below count as valid in "sim" mode; anything
                // else, including null, sets ErrorCode "TEST001" and "Invalid OTP" on the saved
                // entity.
                if (otpPassword != "123456" && otpPassword != "121212")
                {
                    _savedTransactionEntity.ErrorCode = "TEST001";
                    _savedTransactionEntity.ErrorMessage = "Invalid OTP";
                }
                else
                {
                    // On success the error message is cleared as well, because the same saved
                    // object may still hold "Invalid OTP" from an earlier failed attempt.
                    _savedTransactionEntity.ErrorCode = "000000";
                    _savedTransactionEntity.ErrorMessage = null;
                }
                return _savedTransactionEntity;
            }

            try
            {
                string serviceName = "CoopLoanPayment";

                IDictionary<string, string> paramList = new Dictionary<string, string>();
                // A null OTP leaves the dictionary empty, so the service receives no OTPPassword
                // key at all rather than an empty one.
                if (otpPassword != null)
                {
                    paramList.Add("OTPPassword", otpPassword);
                }

                string jsonReturnString = await this.SendJsonRequestAsync(URL_COOP_SERVICE, serviceName, paramList, true, true);
                return DeserializeObject<TransactionEntity>(jsonReturnString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex);
            }
        }

        /// <summary>
        /// First step of a COOP deposit. It builds the same parameter set as PreCoopLoanPayment but
        /// always targets "precoopdeposit". Its result must be followed by either
        /// ConfirmCoopDeposit or CoopDeposit, which both rely on the state this call establishes.
        /// </summary>
        public async Task<TransactionEntity> PreCoopDeposit(TransactionType transactionType, RecurringType recurringType, DateTime startDate,
            DateTime endDate, string fromAccNo, string toAccNo, string billerCode, decimal? amount, string memo, string ref1,
            string ref2, string ref3, string taxId, string suffix, string cardNo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                TransactionEntity ret = new TransactionEntity();
                ret.TransactionType = transactionType;
                ret.RefNo = "1234567890";
                ret.Amount = amount;
                ret.TransferFee = 500;
                ret.FrAccNo = fromAccNo;
                ret.FrAccNameEN = "Test Account Name 1";
                ret.FrAccNameTH = "ชื่อบัญชี 1";
                ret.ToAccNo = toAccNo;
                ret.ToAccNameEN = "Test Account Name 2";
                ret.ToAccNameTH = "ชื่อบัญชี 2";
                ret.TranDateTime = DateTime.Now;
                ret.RecurringType = recurringType;
                ret.StartDate = (DateTime?)startDate;
                ret.EndDate = (DateTime?)endDate;
                ret.Memo = memo;
                ret.Ref1 = ref1;
                ret.Ref2 = ref2;
                ret.Ref3 = ref3;
                ret.OTPRef = "123456";
                ret.ConfirmFlow = 1;
                // This overwrites any entity saved by an earlier Pre* call, so in "sim" mode only
                // the most recent transaction can be confirmed.
                _savedTransactionEntity = ret;
                return ret;
            }

            try
            {
                string serviceName = "precoopdeposit";

                string plan = null;
                string refNoTA = null;

                IDictionary<string, string> paramList = new Dictionary<string, string>();
                paramList.Add("recurringtype", Convert.ToString((int)recurringType));

                // Same date rule as the loan payment: no dates for 0 or Now, the start date used
                // twice for OneTimeSchedule, and otherwise the real start and end dates in
                // "dd/MM/yyyy" invariant format.
                if (recurringType != 0 && recurringType != RecurringType.Now)
                {
                    paramList.Add("startdate", startDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
                    if (recurringType == RecurringType.OneTimeSchedule)
                    {
                        paramList.Add("enddate", startDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        paramList.Add("enddate", endDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
                    }
                }

                paramList.Add("FrAccno", fromAccNo);
                paramList.Add("ToAccno", toAccNo);
                paramList.Add("BillerId", billerCode);
                // As in PreCoopLoanPayment, a null amount drops the Amount key from the request.
                if (amount != null)
                {
                    paramList.Add("Amount", Convert.ToString(amount, CultureInfo.InvariantCulture));
                }
                paramList.Add("Memo", memo);
                paramList.Add("ref1", ref1);
                paramList.Add("ref2", ref2);
                paramList.Add("ref3", ref3);
                paramList.Add("taxid", taxId);
                paramList.Add("suffix", suffix);
                paramList.Add("plan", plan);
                paramList.Add("RefNoTA", refNoTA);
                paramList.Add("CardNo", cardNo);
                // CustID is taken from CustomerID on this connection, so a deposit request carries
                // the customer even though no customer parameter is passed in.
                paramList.Add("CustID", CustomerID);

                string jsonReturnString = await this.SendJsonRequestAsync(URL_COOP_SERVICE, serviceName, paramList, true, true);
                return DeserializeObject<TransactionEntity>(jsonReturnString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex);
            }
        }

        /// <summary>
        /// Confirms a prepared deposit without an OTP, optionally recording a donation consent. The
        /// default null argument means consent is not sent at all.
        /// </summary>
        public async Task<TransactionEntity> ConfirmCoopDeposit(bool? consenteEDonation = default(bool?))
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                // In "sim" mode this always succeeds and returns the entity saved by
                // PreCoopDeposit, with its error fields reset.
                _savedTransactionEntity.ErrorCode = "000000";
                _savedTransactionEntity.ErrorMessage = null;
                return _savedTransactionEntity;
            }

            try
            {
                string serviceName = "confirmcoopdeposit";

                IDictionary<string, string> paramList = new Dictionary<string, string>();
                // A tri-state flag: null omits the key, while true or false is sent through
                // bool.ToString(), which produces "True" or "False" with a capital first letter.
                if (consenteEDonation.HasValue)
                {
                    paramList.Add("consentedonation", consenteEDonation.Value.ToString());
                }

                string jsonReturnString = await this.SendJsonRequestAsync(URL_COOP_SERVICE, serviceName, paramList, true, true);
                return DeserializeObject<TransactionEntity>(jsonReturnString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex);
            }
        }

        /// <summary>
        /// OTP confirmation for a prepared deposit. It targets the service named "CoopLoanDeposit"
        /// and, unlike the other OTP confirm calls here, also sends CustID.
        /// </summary>
        public async Task<TransactionEntity> CoopDeposit(string otpPassword)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                // The OTP check in "sim" mode matches CoopLoanPayment: two accepted literals, with
                // any other value marking the saved entity with "TEST001".
                if (otpPassword != "123456" && otpPassword != "121212")
                {
                    _savedTransactionEntity.ErrorCode = "TEST001";
                    _savedTransactionEntity.ErrorMessage = "Invalid OTP";
                }
                else
                {
                    _savedTransactionEntity.ErrorCode = "000000";
                    _savedTransactionEntity.ErrorMessage = null;
                }
                return _savedTransactionEntity;
            }

            try
            {
                string serviceName = "CoopLoanDeposit";

                IDictionary<string, string> paramList = new Dictionary<string, string>();
                // CustID is added before the OTP, so the request still carries the customer even
                // when otpPassword is null and the OTP key is left out.
                paramList.Add("CustID", CustomerID);
                if (otpPassword != null)
                {
                    paramList.Add("OTPPassword", otpPassword);
                }

                string jsonReturnString = await this.SendJsonRequestAsync(URL_COOP_SERVICE, serviceName, paramList, true, true);
                return DeserializeObject<TransactionEntity>(jsonReturnString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex);
            }
        }

        /// <summary>
        /// First step of a COOP loan drawdown. Amount is a non-nullable decimal, so the Amount key
        /// is always sent, unlike the payment and deposit calls. The transaction type both selects
        /// the endpoint and is sent to the service.
        /// </summary>
        public async Task<TransactionEntity> PreCoopLoan(string toAccNo, decimal amount, string memo, TransactionType transactionType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                TransactionEntity ret = new TransactionEntity();
                ret.TransactionType = transactionType;
                ret.RefNo = "1234567890";
                ret.Amount = amount;
                ret.TransferFee = 25;
                // In "sim" mode both the from and to account numbers are set to toAccNo, because
                // this method receives no source account.
                ret.FrAccNo = toAccNo;
                ret.FrAccNameEN = "Test Account Name 1";
                ret.FrAccNameTH = "ชื่อบัญชี 1";
                ret.ToAccNo = toAccNo;
                ret.ToAccNameEN = "Test Account Name 2";
                ret.ToAccNameTH = "ชื่อบัญชี 2";
                ret.TranDateTime = DateTime.Now;
                ret.Memo = memo;
                ret.OTPRef = "123456";
                ret.ConfirmFlow = 1;
                _savedTransactionEntity = ret;
                return ret;
            }

            try
            {
                string serviceName = "";

                // COOPEmergencyLoan maps to "PreCoopLoan" and COOPOrdinaryLoan maps to
                // "PreCoopOrdinaryLoan".
                if (transactionType == TransactionType.COOPEmergencyLoan)
                {
                    serviceName = "PreCoopLoan";

                } else if (transactionType == TransactionType.COOPOrdinaryLoan)
                {
                    serviceName = "PreCoopOrdinaryLoan";
                }

                IDictionary<string, string> paramList = new Dictionary<string, string>();
                paramList.Add("ToAccno", toAccNo);
                // The invariant culture keeps the decimal separator a dot, so an amount of 5000.25
                // is sent as "5000.25".
                paramList.Add("Amount", Convert.ToString(amount, CultureInfo.InvariantCulture));
                paramList.Add("Memo", memo);
                // The transaction type is sent as the string form of the enum's GetHashCode
                // result, not as its name.
                paramList.Add("TransactionType", transactionType.GetHashCode().ToString());


                string jsonReturnString = await this.SendJsonRequestAsync(URL_COOP_SERVICE, serviceName, paramList, true, true);
                return DeserializeObject<TransactionEntity>(jsonReturnString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex);
            }
        }

        /// <summary>
        /// OTP confirmation for a loan prepared by PreCoopLoan, using the "CoopLoan" service. It
        /// sends nothing but the OTP, so it depends on the server-side state left by the Pre step.
        /// </summary>
        public async Task<TransactionEntity> CoopLoan(string otpPassword)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                // Same "sim" OTP rule as the other confirm calls. The result is the object stored
                // by the last Pre* call, whatever its transaction type.
                if (otpPassword != "123456" && otpPassword != "121212")
                {
                    _savedTransactionEntity.ErrorCode = "TEST001";
                    _savedTransactionEntity.ErrorMessage = "Invalid OTP";
                }
                else
                {
                    _savedTransactionEntity.ErrorCode = "000000";
                    _savedTransactionEntity.ErrorMessage = null;
                }
                return _savedTransactionEntity;
            }

            try
            {
                string serviceName = "CoopLoan";

                IDictionary<string, string> paramList = new Dictionary<string, string>();
                if (otpPassword != null)
                {
                    paramList.Add("OTPPassword", otpPassword);
                }

                string jsonReturnString = await this.SendJsonRequestAsync(URL_COOP_SERVICE, serviceName, paramList, true, true);
                return DeserializeObject<TransactionEntity>(jsonReturnString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex);
            }
        }

        /// <summary>
        /// First step of a COOP withdrawal. The transaction type is fixed to COOPWithdraw in "sim"
        /// mode, and the live request carries only the target account, amount and memo.
        /// </summary>
        public async Task<TransactionEntity> PreCoopWithdraw(string toAccNo, decimal amount, string memo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                TransactionEntity ret = new TransactionEntity();
                ret.TransactionType = TransactionType.COOPWithdraw;
                ret.RefNo = "1234567890";
                ret.Amount = amount;
                ret.TransferFee = 25;
                ret.FrAccNameEN = "Test Account Name 1";
                ret.FrAccNameTH = "ชื่อบัญชี 1";
                // As in PreCoopLoan, the single account argument fills both the from and to
                // account numbers of the "sim" result.
                ret.FrAccNo = toAccNo;
                ret.ToAccNo = toAccNo;
                ret.ToAccNameEN = "Test Account Name 2";
                ret.ToAccNameTH = "ชื่อบัญชี 2";
                ret.TranDateTime = DateTime.Now;
                ret.Memo = memo;
                ret.OTPRef = "123456";
                ret.ConfirmFlow = 1;
                _savedTransactionEntity = ret;
                return ret;
            }

            try
            {
                // Unlike the payment and deposit Pre calls, no CustID, dates or references are
                // sent here; only ToAccno, Amount and Memo go to the service.
                string serviceName = "PreCoopWithdraw";

                IDictionary<string, string> paramList = new Dictionary<string, string>();
                paramList.Add("ToAccno", toAccNo);
                paramList.Add("Amount", Convert.ToString(amount, CultureInfo.InvariantCulture));
                paramList.Add("Memo", memo);

                string jsonReturnString = await this.SendJsonRequestAsync(URL_COOP_SERVICE, serviceName, paramList, true, true);
                return DeserializeObject<TransactionEntity>(jsonReturnString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex);
            }

        }

        /// <summary>
        /// OTP confirmation for a withdrawal prepared by PreCoopWithdraw. It follows the same
        /// pattern as CoopLoan, including omitting the OTP key when otpPassword is null.
        /// </summary>
        public async Task<TransactionEntity> CoopWithdraw(string otpPassword)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                // Only the two literal OTPs pass in "sim" mode; any other value writes "TEST001"
                // and "Invalid OTP" into the shared saved entity.
                if (otpPassword != "123456" && otpPassword != "121212")
                {
                    _savedTransactionEntity.ErrorCode = "TEST001";
                    _savedTransactionEntity.ErrorMessage = "Invalid OTP";
                }
                else
                {
                    _savedTransactionEntity.ErrorCode = "000000";
                    _savedTransactionEntity.ErrorMessage = null;
                }
                return _savedTransactionEntity;
            }

            try
            {
                string serviceName = "CoopWithdraw";

                IDictionary<string, string> paramList = new Dictionary<string, string>();
                if (otpPassword != null)
                {
                    paramList.Add("OTPPassword", otpPassword);
                }

                string jsonReturnString = await this.SendJsonRequestAsync(URL_COOP_SERVICE, serviceName, paramList, true, true);
                return DeserializeObject<TransactionEntity>(jsonReturnString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex);
            }
        }

        /// <summary>
        /// Confirmation without an OTP. In "sim" mode it always succeeds on whatever transaction
        /// the last Pre* call saved.
        /// </summary>
        public async Task<TransactionEntity> ConfirmCoop()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                // Resetting ErrorCode to "000000" and clearing ErrorMessage turns the saved entity
                // into a success result, even if an earlier confirm attempt marked it as failed.
                _savedTransactionEntity.ErrorCode = "000000";
                _savedTransactionEntity.ErrorMessage = null;
                return _savedTransactionEntity;
            }

            try
            {
                string serviceName = "ConfirmCoop";

                // The request is sent with an empty parameter list, so the service must identify
                // the transaction from its own session state.
                IDictionary<string, string> paramList = new Dictionary<string, string>();

                string jsonReturnString = await this.SendJsonRequestAsync(URL_COOP_SERVICE, serviceName, paramList, true, true);
                return DeserializeObject<TransactionEntity>(jsonReturnString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex);
            }
        }

        /// <summary>
        /// Lists the customer's COOP accounts. The live request has no parameters. The "sim" branch
        /// returns immediately without the 500 ms delay used by most other methods.
        /// </summary>
        public async Task<AccountList> GetCoopAccount()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The "sim" account sets every COOP flag to true (IsCoopAccount, IsCoopLoanAccount
                // and IsCoopDepositAccount), so it qualifies for the loan, deposit and withdrawal
                // screens at once.
                AccountList ret = new AccountList();
                ret.Account = new List<AccountEntity>();

                // CreatedDate and UpdatedDate take DateTime.Now, so they change on every call; the
                // balance and limit values are fixed literals.
                AccountEntity item = new AccountEntity
                {
                    AccID = 651064,
                    CustID = "sacoop1",
                    AccountManageType = AccountManageType.INCOME,
                    AccGroup = AccountGroup.Owner,
                    PrimaryAcc = true,
                    BankCode = "025",
                    AccNo = "1499042282",
                    AccType = AccountType.Saving,
                    AccNickName = "บช สหกรณ์",
                    AccName = "บช สหกรณ์",
                    LedgerBal = 3590127.32M,
                    AvailBal = 3590127.32M,
                    AccDetail = null,
                    ToSMS = null,
                    ToEmail = null,
                    AccStatus = AccountStatus.Active,
                    IsLoanCard = null,
                    CardLoanAvaiLimit = null,
                    CardLoanBalance = null,
                    BillerCode = "09062",
                    OutstandingPrincipal = 0.00M,
                    LoanLimit = 2000000.00M,
                    Interest = 0.00M,
                    Reserve = 0.00M,
                    Reserve2 = 0.00M,
                    LoanPeriod = 0,
                    OutstandingBalance = 1994566.00M,
                    SellAccAvailBal = 0.00M,
                    CurrencyCode = "THB",
                    ImagePath = null,
                    CardNumber = "4000000000000002",
                    AccTypeNameTH = "ออมทรัพย์",
                    AccTypeNameEN = "",
                    BranchCode = "0149",
                    BranchNameEN = null,
                    BranchName = null,
                    IsCoopAccount = true,
                    IsCoopLoanAccount = true,
                    IsCoopDepositAccount = true,
                    CoopCode = "",
                    DepositBalance = 2000000.00M,
                    DepositAvail = 1997299.92M,
                    CoopBillerId = 39,
                    Biller_Name_TH = "ทดสอบจ่ายสหกรณ์ออมทรัพย์",
                    Biller_Name_Eng = "Test pay co-op",
                    IsAllowCommonLoanMenu = false,
                    CommonLimitAmount = 500000.00M,
                    EmergencyLimitAmount = 20500000.00M,
                    AccShortName = "UAT",
                    CreatedBy = "sa_keyin",
                    CreatedDate = DateTime.Now,
                    UpdatedBy = "sim_updater",
                    UpdatedDate = DateTime.Now,
                    ConfirmFlow = null,
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    IsUnsuccessPage = false
                };
                ret.Account.Add(item);
                ret.Account.Add(item);
                return ret;
            }

            try
            {
                string serviceName = "getcoopaccount";

                // An empty string-to-object dictionary is still passed, because
                // SendJsonRequestAsync takes a parameter list even when nothing needs to be sent.
                IDictionary<string, object> paramList = new Dictionary<string, object>();

                string returnJsonAccount = await this.SendJsonRequestAsync(URL_COOP_SERVICE, serviceName, paramList, true, true);
                return DeserializeObject<AccountList>(returnJsonAccount);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<AccountList>(ex);
            }

        }

        /// <summary>
        /// Asks the COOP service whether the terms and conditions are in place, returning a
        /// ResultEntity. The request is sent with an empty parameter list.
        /// </summary>
        public async Task<ResultEntity> CheckCoopTermAndCondision(string subType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                // The "sim" path always reports Result = true, so flows gated on acceptance
                // proceed without a prompt.
                return new ResultEntity() { Result = true };
            }

            try
            {
                // The reply is read into ResultEntity; any exception becomes a ResultEntity
                // through CreateResultFromException.
                string serviceName = "checkcooptermandcondition";
                IDictionary<string, string> paramList = new Dictionary<string, string>();

                string returnJsonAccount = await this.SendJsonRequestAsync(URL_COOP_SERVICE, serviceName, paramList, true, true);
                return DeserializeObject<ResultEntity>(returnJsonAccount);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }

        }

        /// <summary>
        /// Records a terms-and-conditions action for the customer by sending actionType to
        /// "addcooptermandcondition". The "sim" path always returns Result = true.
        /// </summary>
        public async Task<ResultEntity> AddCoopTermAndCondision(string actionType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                return new ResultEntity() { Result = true };
            }

            try
            {
                string serviceName = "addcooptermandcondition";
                IDictionary<string, string> paramList = new Dictionary<string, string>();
                // A null actionType is still added, as a null value under the "actionType" key.
                paramList.Add("actionType", actionType);

                string returnJsonAccount = await this.SendJsonRequestAsync(URL_COOP_SERVICE, serviceName, paramList, true, true);
                return DeserializeObject<ResultEntity>(returnJsonAccount);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }

        }

        /// <summary>
        /// Loads the customer profile. Unlike the COOP calls, it uses SendRequestAsync against
        /// URL_CUSTOMER_SERVICE, and the operation name travels inside the parameter list as
        /// "servicename" instead of as a separate argument.
        /// </summary>
        public async Task<CustInfoBusEntity> GetProfileAccount()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The "sim" profile is built with no delay and includes Thai and English names,
                // address fields and IsSetupPIN = true.
                CustInfoBusEntity ret = new CustInfoBusEntity();
                ret.CustomerID = "TestCustId";
                ret.FirstName = "Somchai";
                ret.LastName = "Testsuk";
                ret.FirstNameEN = "Somchai";
                ret.LastNameEN = "Testsuk";
                ret.FirstNameTH = "สมชาย";
                ret.LastNameTH = "ทดสอบดี";
                ret.IsSetupPIN = true;
                ret.CitizenID = "1100000000001";
                ret.MobileNoOTP = "0800000000";
                ret.IsKSE = true;
                ret.AddressType = 1;
                ret.Address = "123 ถ.สุขุมวิท 71 แขวงบางจาก เขตพระโขนง กรุงเทพมหานคร 10110";
                ret.BizAddressType = 2;
                ret.BizAddress = "111 ถ.สุขุมวิท 101 แขวงบางจาก เขตพระโขนง";
                ret.BizProvince = "Bangkok|กรุงเทพมหานคร";
                ret.BizZipCode = "10260";
                ret.MobileNoOTP = "0891234567";
                return ret;
            }

            try
            {
                IDictionary<string, string> paramList = new Dictionary<string, string>();
                // The "servicename" key is what selects the operation on the customer service, so
                // it must be present in every request sent through SendRequestAsync.
                paramList.Add("servicename", "GetProfileAccount");

                // The reply is deserialized into CustInfoBusEntity; failures return a
                // CustInfoBusEntity built by CreateResultFromException.
                string returnJsonAccount = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, paramList, true, true);
                return DeserializeObject<CustInfoBusEntity>(returnJsonAccount);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<CustInfoBusEntity>(ex);
            }
        }

        /// <summary>
        /// Loads only the profile data needed to change the mobile number, using the same
        /// customer-service transport as GetProfileAccount.
        /// </summary>
        public async Task<CustInfoBusEntity> GetProfileAccountForChangeMobile()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The "sim" result fills only MobileNoOTP, MobileCountryID and MobileCountryCode;
                // every other profile field keeps its default value.
                return new CustInfoBusEntity()
                {
                    MobileNoOTP = "0800000000",
                    MobileCountryID = 231 ,
                    MobileCountryCode = "0800000000"

                };
            }

            try
            {
                IDictionary<string, string> paramList = new Dictionary<string, string>();
                paramList.Add("servicename", "GetProfileAccountForChangeMobile");

                string returnJsonAccount = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, paramList, true, true);
                return DeserializeObject<CustInfoBusEntity>(returnJsonAccount);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<CustInfoBusEntity>(ex);
            }
        }

        /// <summary>
        /// Verifies the customer's card, PIN, account and identity details before an OTP unlock.
        /// This method has no "sim" branch, so it always calls the customer service whatever the
        /// mode.
        /// </summary>
        public async Task<CustInfoEntity> VerifyUnlockOTP(string cardNo, string atmPin, string accNo, DateTime? dateOfBirth, string CitizenOrPassport, string PassbookOrODLimit)
        {
            try
            {
                // Every key is always added; null arguments are sent as null values rather than
                // being left out.
                IDictionary<string, string> paramList = new Dictionary<string, string>();
                paramList.Add("servicename", "VerifyUnlockOTP");
                paramList.Add("cardno", cardNo);
                paramList.Add("atmpin", atmPin);
                paramList.Add("accno", accNo);
                // The date of birth is formatted with datetimeDefaultCulture, not the invariant
                // culture used by the COOP calls, and a missing date is sent as an empty string.
                // The pattern still puts the day first.
                paramList.Add("dateofbirth", dateOfBirth.HasValue ? dateOfBirth.Value.ToString("dd/MM/yyyy", datetimeDefaultCulture) : "");
                paramList.Add("citizenorpassport", CitizenOrPassport);
                paramList.Add("passbookorodlimit", PassbookOrODLimit);

                string jsonReturnString = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, paramList, true, true);
                return DeserializeObject<CustInfoEntity>(jsonReturnString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<CustInfoEntity>(ex);
            }
        }

        /// <summary>
        /// Credit-card variant of VerifyUnlockOTP. It sends only the card number, date of birth and
        /// citizen or passport number to "verifyunlockotpcreditcard", and it also has no "sim"
        /// branch.
        /// </summary>
        public async Task<CustInfoEntity> VerifyUnlockOTPCreditCard(string cardNo, DateTime? dateOfBirth
           , string CitizenOrPassport)
        {
            try
            {
                IDictionary<string, string> paramList = new Dictionary<string, string>();
                paramList.Add("servicename", "verifyunlockotpcreditcard");
                paramList.Add("cardno", cardNo);
                // Same date rule as VerifyUnlockOTP: "dd/MM/yyyy" in datetimeDefaultCulture, or an
                // empty string when no date is given.
                paramList.Add("dateofbirth", dateOfBirth.HasValue ? dateOfBirth.Value.ToString("dd/MM/yyyy", datetimeDefaultCulture) : "");
                paramList.Add("citizenorpassport", CitizenOrPassport);

                string jsonReturnString = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, paramList, true, true);
                return DeserializeObject<CustInfoEntity>(jsonReturnString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<CustInfoEntity>(ex);
            }
        }
    }
}
