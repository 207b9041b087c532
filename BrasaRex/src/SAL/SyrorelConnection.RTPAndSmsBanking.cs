/*
 * Makes the RTP, SMS banking and statement service calls, each with a simulation path. Every
 * method first checks whether PrinoMex.Current.Mode is "sim". If it is, the method returns
 * hard-coded sample entities; otherwise it builds a key/value payload and posts it. RTP calls all
 * go to URL_RTP_SERVICE through SendRequestAsync with string values and a "servicename" key. SMS
 * banking and statement calls go through SendJsonRequestAsync with a method name and object
 * values. DeserializeObject turns replies into entities and CreateResultFromException turns
 * failures into them, so the send, payment, apply and cancel step sequences all hand back entities
 * rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using BrasaRex.DTO;
using Statement = BrasaRex.DTO.Statement;
using BrasaRex.Resources;
using Newtonsoft.Json;
using static System.String;
using HttpMethod = System.Net.Http.HttpMethod;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        #region RTP

        /// <summary>
        /// Returns the RTP transactions for one transaction type and one RTP type. Outside
        /// simulation both arguments select rows on the service side. Inside simulation they only
        /// decide the type fields copied into every sample row, so any pair of arguments gets the
        /// same four rows.
        /// </summary>
        public async Task<RTPTransactionList> ListTransactionRTP(RTPTxnType rtpTrantype, RTPType rtpType)
        {
            // Every failure in the try, including from the simulation branch, becomes a result
            // built by CreateResultFromException. Callers get an entity back rather than an
            // exception.
            try
            {
                // In simulation mode this returns four sample rows without a network call. They
                // differ only in how many bill references are filled: none, three, two and one.
                if (PrinoMex.Current.Mode == "sim")
                {
                    // Transactions is given a new empty list here so the Add calls below always
                    // have a list to append to, whatever the entity's own default is.
                    var result = new RTPTransactionList
                    {
                        Transactions = new List<RTPTransactionEntity>()
                    };

                    // All sample rows share this amount. The type fields echo the caller's
                    // arguments so filtered screens still show data.
                    int amount = 1000;

                    // First sample row: a NATID sending proxy and an MSISDN receiving proxy whose
                    // account number equals the proxy id, with no bill references set.
                    var rtp = new RTPTransactionEntity();
                    rtp.SendingProxyId = "1111111111111";
                    rtp.SendingAccountName = "Test Test";
                    rtp.SendingAccountNo = "1111111111111";
                    rtp.SendingProxyType = ProxyType.NATID;
                    rtp.Txntype = rtpTrantype;
                    rtp.RequestAmount = amount;
                    rtp.ReceivingProxyId = "0802222222";
                    rtp.ReceivingProxyType = ProxyType.MSISDN;
                    rtp.ReceivingAccountName = "Test test";
                    rtp.ReceivingAccountNo = "0802222222";
                    rtp.Txntype = rtpTrantype;
                    // ExpiryDate is read from the clock just after InstructionDate, so each list
                    // sample expires at or a few ticks after its instruction time. The send-flow
                    // samples instead expire a full day after the call.
                    rtp.InstructionDate = DateTime.Now;
                    rtp.AdditionNote = "Test";
                    rtp.RTPType = rtpType;
                    rtp.ExpiryDate = DateTime.Now;
                    result.Transactions.Add(rtp);

                    // rtp is pointed at a new instance before the fields are set again, so the row
                    // already added keeps its own values and is not overwritten.
                    rtp = new RTPTransactionEntity();
                    rtp.SendingProxyId = "1111111111111";
                    rtp.SendingAccountName = "Test Test";
                    rtp.SendingAccountNo = "1111111111111";
                    rtp.SendingProxyType = ProxyType.NATID;
                    rtp.Txntype = rtpTrantype;
                    rtp.RequestAmount = amount;
                    rtp.ReceivingProxyId = "0802222222";
                    rtp.ReceivingProxyType = ProxyType.MSISDN;
                    rtp.ReceivingAccountName = "Test test";
                    rtp.ReceivingAccountNo = "0802222222";
                    rtp.Txntype = rtpTrantype;
                    rtp.InstructionDate = DateTime.Now;
                    rtp.AdditionNote = "Test";
                    rtp.RTPType = rtpType;
                    rtp.ExpiryDate = DateTime.Now;
                    rtp.BillReference1 = "11111111111";
                    rtp.BillReference2 = "22222222222";
                    rtp.BillReference3 = "33333333333";
                    result.Transactions.Add(rtp);

                    rtp = new RTPTransactionEntity();
                    rtp.SendingProxyId = "1111111111111";
                    rtp.SendingAccountName = "Test Test";
                    rtp.SendingAccountNo = "1111111111111";
                    rtp.SendingProxyType = ProxyType.NATID;
                    rtp.Txntype = rtpTrantype;
                    rtp.RequestAmount = amount;
                    rtp.ReceivingProxyId = "0802222222";
                    rtp.ReceivingProxyType = ProxyType.MSISDN;
                    rtp.ReceivingAccountName = "Test test";
                    rtp.ReceivingAccountNo = "0802222222";
                    rtp.Txntype = rtpTrantype;
                    rtp.InstructionDate = DateTime.Now;
                    rtp.AdditionNote = "Test";
                    rtp.RTPType = rtpType;
                    rtp.ExpiryDate = DateTime.Now;
                    rtp.BillReference1 = "11111111111";
                    rtp.BillReference2 = "22222222222";
                    result.Transactions.Add(rtp);

                    rtp = new RTPTransactionEntity();
                    rtp.SendingProxyId = "1111111111111";
                    rtp.SendingAccountName = "Test Test";
                    rtp.SendingAccountNo = "1111111111111";
                    rtp.SendingProxyType = ProxyType.NATID;
                    rtp.Txntype = rtpTrantype;
                    rtp.RequestAmount = amount;
                    rtp.ReceivingProxyId = "0802222222";
                    rtp.ReceivingProxyType = ProxyType.MSISDN;
                    rtp.ReceivingAccountName = "Test test";
                    rtp.ReceivingAccountNo = "0802222222";
                    rtp.Txntype = rtpTrantype;
                    rtp.InstructionDate = DateTime.Now;
                    rtp.AdditionNote = "Test";
                    rtp.RTPType = rtpType;
                    rtp.ExpiryDate = DateTime.Now;
                    rtp.BillReference1 = "11111111111";
                    result.Transactions.Add(rtp);

                    // Unlike the SMS banking and statement simulations, the RTP list sample comes
                    // back at once, with no Task.Delay.
                    return result;
                }

                // Every RTP method posts to the same URL_RTP_SERVICE, so the "servicename" entry
                // is what tells the service which operation is wanted. A typo in that string
                // reaches the service unchanged.
                IDictionary<string, string> data = new Dictionary<string, string>();
                data.Add("servicename", "listtransaction");
                // The enum goes over the wire as its number. For an int-backed enum, GetHashCode
                // gives the underlying value, so reordering or renumbering RTPTxnType changes what
                // the service receives.
                data.Add("rtptransactiontype", rtpTrantype.GetHashCode().ToString());
                // Same encoding as the line above: the numeric value of RTPType, not its name.
                data.Add("rtptype", rtpType.GetHashCode().ToString());

                // Any exception from the network call or from building the request leaves the try
                // here and is converted by the catch below.
                var response = await SendRequestAsync(URL_RTP_SERVICE, data);

                return DeserializeObject<RTPTransactionList>(response);
            }
            catch (Exception ex)
            {
                // The catch gives back an RTPTransactionList of the same type the success path
                // returns. Callers therefore tell failure from success by the entity's contents,
                // not by catching.
                return await CreateResultFromException<RTPTransactionList>(ex);
            }
        }

        /// <summary>
        /// In simulation mode the reference and proxy arguments are ignored and one fixed requester
        /// credit-transfer record is returned.
        /// </summary>
        public async Task<RTPTransactionEntity> GetTransactionRTP(string rtpReferenceID, string proxyID)
        {
            // Unlike the send steps, this method's simulation check sits inside the try. Anything
            // thrown while reading the mode is also turned into a result instead of reaching the
            // caller.
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    int amount = 1000;

                    var rtp = new RTPTransactionEntity();
                    rtp.SendingProxyId = "1111111111111";
                    rtp.SendingAccountName = "Test Test";
                    rtp.SendingAccountNo = "1111111111111";
                    rtp.SendingProxyType = ProxyType.NATID;
                    rtp.Txntype = RTPTxnType.REQUESTER;
                    rtp.RequestAmount = amount;
                    rtp.ReceivingProxyId = "0802222222";
                    rtp.ReceivingProxyType = ProxyType.MSISDN;
                    rtp.ReceivingAccountName = "Test test";
                    rtp.ReceivingAccountNo = "0802222222";
                    rtp.Txntype = RTPTxnType.REQUESTER;
                    rtp.InstructionDate = DateTime.Now;
                    rtp.AdditionNote = "Test";
                    rtp.RTPType = RTPType.CreditTransfer;
                    rtp.ExpiryDate = DateTime.Now;
                    // Only this single-record sample sets RTPreferenceid. The rows from
                    // ListTransactionRTP leave it at the entity default.
                    rtp.RTPreferenceid = "A00123456";

                    return rtp;
                }

                IDictionary<string, string> data = new Dictionary<string, string>();
                data.Add("servicename", "gettransaction");
                // Both values are stored as given. Dictionary accepts null values, so a null
                // argument becomes a null entry rather than failing at this point.
                data.Add("rtpreferenceid", rtpReferenceID);
                data.Add("proxyid", proxyID);

                var response = await SendRequestAsync(URL_RTP_SERVICE, data);

                return DeserializeObject<RTPTransactionEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RTPTransactionEntity>(ex);
            }
        }

        /// <summary>
        /// First step of the send flow. The whole entity is sent to the service, and the reply
        /// entity is returned for display. The later steps take no entity as input.
        /// </summary>
        public async Task<RTPTransactionEntity> PreSendRTP(RTPTransactionEntity rtp)
        {
            // This simulation check is outside the try, unlike the list and get methods. The same
            // fixed sample comes back for every send step, whatever rtp holds.
            if (PrinoMex.Current.Mode == "sim")
            {
                // The sample expires one day after the call, so expiry displays show a future
                // date.
                return new RTPTransactionEntity
                {
                    SubmitDate = DateTime.Now,
                    SendingAccountName = "Sending Acc Name",
                    ReceivingAccountName = "Receiving Acc Name",
                    ReceivingProxyType = ProxyType.MSISDN,
                    ReceivingProxyId = "0855555555",
                    SenderFee = 0,
                    RequestAmount = 300,
                    ExpiryDate = DateTime.Now.AddDays(1),
                    TransCode = "1234567890",
                    Txntype = RTPTxnType.REQUESTER,
                    RTPType = RTPType.CreditTransfer
                };
            }

            // Only the network part is guarded. The simulation branch above returns before this
            // try, so an exception thrown while reading the mode goes to the caller instead of
            // becoming a result.
            try
            {
                IDictionary<string, string> data = new Dictionary<string, string>();
                data.Add("servicename", "presendrtp");
                // Default Newtonsoft settings are used: null properties are written as JSON nulls,
                // and enums are written as numbers unless attributes on the entity say otherwise.
                // A null rtp serializes to the text null and is still sent.
                string rtpData = JsonConvert.SerializeObject(rtp);
                // The entity travels as JSON wrapped in Base64 of its UTF-8 bytes, inside one form
                // field. Renaming properties on RTPTransactionEntity changes the JSON keys the
                // service sees.
                data.Add("requestdata", Convert.ToBase64String(Encoding.UTF8.GetBytes(rtpData)));

                // The reply is parsed as RTPTransactionEntity, the same type that was sent, so the
                // service's answer replaces rather than merges with the caller's object.
                var response = await SendRequestAsync(URL_RTP_SERVICE, data);

                return DeserializeObject<RTPTransactionEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RTPTransactionEntity>(ex);
            }
        }

        /// <summary>
        /// This is the second step of the send flow and passes no arguments. The service has to
        /// match it to the earlier presendrtp call on its own side, so it must follow PreSendRTP.
        /// </summary>
        public async Task<RTPTransactionEntity> ConfirmSendRTP()
        {
            // Same fixed sample as PreSendRTP. Each call builds a new object, so SubmitDate and
            // the one-day ExpiryDate move forward with every step.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new RTPTransactionEntity
                {
                    SubmitDate = DateTime.Now,
                    SendingAccountName = "Sending Acc Name",
                    ReceivingAccountName = "Receiving Acc Name",
                    ReceivingProxyType = ProxyType.MSISDN,
                    ReceivingProxyId = "0855555555",
                    SenderFee = 0,
                    RequestAmount = 300,
                    ExpiryDate = DateTime.Now.AddDays(1),
                    TransCode = "1234567890",
                    Txntype = RTPTxnType.REQUESTER,
                    RTPType = RTPType.CreditTransfer
                };
            }

            try
            {
                IDictionary<string, string> data = new Dictionary<string, string>();
                // Only the service name is posted. Nothing here ties this call to a particular
                // pending request.
                data.Add("servicename", "confirmsendrtp");

                var response = await SendRequestAsync(URL_RTP_SERVICE, data);

                return DeserializeObject<RTPTransactionEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RTPTransactionEntity>(ex);
            }
        }

        /// <summary>
        /// This is the final send step, after PreSendRTP and ConfirmSendRTP. It carries the
        /// one-time password and its reference for the pending request.
        /// </summary>
        public async Task<RTPTransactionEntity> RequestSendRTP(string otpPassword, string otpReference)
        {
            // Like the other send steps, the simulation check is outside the try, and the OTP
            // arguments are ignored in simulation.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new RTPTransactionEntity
                {
                    SubmitDate = DateTime.Now,
                    SendingAccountName = "Sending Acc Name",
                    ReceivingAccountName = "Receiving Acc Name",
                    ReceivingProxyType = ProxyType.MSISDN,
                    ReceivingProxyId = "0855555555",
                    SenderFee = 0,
                    RequestAmount = 300,
                    ExpiryDate = DateTime.Now.AddDays(1),
                    TransCode = "1234567890",
                    Txntype = RTPTxnType.REQUESTER,
                    RTPType = RTPType.CreditTransfer
                };
            }

            try
            {
                IDictionary<string, string> data = new Dictionary<string, string>();
                data.Add("servicename", "requestsendrtp");
                // The OTP values go in as plain string fields under "otppassword" and
                // "otpreference". Null values are stored as null entries without a check here.
                data.Add("otppassword", otpPassword);
                data.Add("otpreference", otpReference);

                var response = await SendRequestAsync(URL_RTP_SERVICE, data);

                return DeserializeObject<RTPTransactionEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RTPTransactionEntity>(ex);
            }
        }

        #endregion

        /// <summary>
        /// The amount is passed through as the caller's string without parsing. In simulation every
        /// argument is ignored.
        /// </summary>
        public async Task<TransactionEntity> PrePaymentRTP(string transactionType, string RTPReferenceID, string proxyID, string amount)
        {
            // The payment steps keep their simulation check inside the try, unlike the send steps
            // above.
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    int amountd = 1000;

                    // Sample payment as a TransactionEntity rather than an RTPTransactionEntity.
                    // The account fields use FrAccNo and ToAccNo, so screens for the two flows
                    // read different property names.
                    var trans = new TransactionEntity();
                    trans.FrAccNo = "1111111111111";
                    trans.FrAccNameTH = "Test Test";
                    // The sample reference starts with a space. Code that trims or compares
                    // references sees that as it stands.
                    trans.RTPReferenceID = " A021111";
                    trans.TransactionType = TransactionType.TransferRequestRTP;
                    trans.Amount = amountd;
                    trans.ToAccNo = "0802222222";
                    trans.ToAccNameTH = "Test test";
                    trans.TranDateTime = DateTime.Now;
                    // EndDate and TranDateTime are both set from the clock, so the sample ends at
                    // the moment it was made.
                    trans.EndDate = DateTime.Now;
                    trans.RefNo = "BAYM000123";

                    return trans;
                }

                IDictionary<string, string> data = new Dictionary<string, string>();
                data.Add("servicename", "prepaymentrtp");
                // transactionType is sent as the caller's text. The list call, in contrast, sends
                // its enum arguments as numbers.
                data.Add("transactiontype", transactionType);
                data.Add("rtpreferenceid", RTPReferenceID);
                data.Add("proxyid", proxyID);
                data.Add("amount", amount);

                var response = await SendRequestAsync(URL_RTP_SERVICE, data);

                // The reply is read as TransactionEntity, so the payment steps and the send steps
                // return different entity types.
                return DeserializeObject<TransactionEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex);
            }
        }

        /// <summary>
        /// This is the second step of the payment flow and passes no arguments. It relies on the
        /// service remembering the preceding prepaymentrtp call.
        /// </summary>
        public async Task<TransactionEntity> ConfirmPaymentRTP()
        {
            // As in PrePaymentRTP, the simulation branch runs inside the try.
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    int amountd = 1000;

                    var trans = new TransactionEntity();
                    trans.FrAccNo = "1111111111111";
                    trans.FrAccNameTH = "Test Test";
                    trans.RTPReferenceID = " A021111";
                    trans.TransactionType = TransactionType.TransferRequestRTP;
                    trans.Amount = amountd;
                    trans.ToAccNo = "0802222222";
                    trans.ToAccNameTH = "Test test";
                    trans.TranDateTime = DateTime.Now;
                    // Only this simulated payment sets ConfirmFlow. The pre and request samples
                    // leave it at the entity's default, so screens that branch on it see -1 here
                    // only.
                    trans.ConfirmFlow = -1;
                    trans.EndDate = DateTime.Now;
                    trans.RefNo = "BAYM000123";

                    return trans;
                }

                IDictionary<string, string> data = new Dictionary<string, string>();
                // Only the service name is posted, as in ConfirmSendRTP.
                data.Add("servicename", "confirmpaymentrtp");

                var response = await SendRequestAsync(URL_RTP_SERVICE, data);

                return DeserializeObject<TransactionEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex);
            }
        }

        /// <summary>
        /// This is the final payment step. The OTP pair is sent under the keys this service
        /// expects, which differ from the send flow's "otpreference".
        /// </summary>
        public async Task<TransactionEntity> RequestPaymentRTP(string otpPassword, string otpReference)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    int amount = 1000;

                    // The final-step sample matches the pre-step sample field for field and leaves
                    // ConfirmFlow unset, so simulated screens cannot tell the two steps apart by
                    // contents.
                    var trans = new TransactionEntity();
                    trans.FrAccNo = "1111111111111";
                    trans.FrAccNameTH = "Test Test";
                    trans.RTPReferenceID = " A021111";
                    trans.TransactionType = TransactionType.TransferRequestRTP;
                    trans.Amount = amount;
                    trans.ToAccNo = "0802222222";
                    trans.ToAccNameTH = "Test test";
                    trans.TranDateTime = DateTime.Now;
                    trans.EndDate = DateTime.Now;
                    trans.RefNo = "BAYM000123";

                    return trans;
                }

                IDictionary<string, string> data = new Dictionary<string, string>();
                data.Add("servicename", "requestpaymentrtp");
                data.Add("otppassword", otpPassword);
                // The OTP reference is sent under "otprefernecno" exactly as spelled. The service
                // matches keys by their exact text, so this string must not be changed on its own.
                data.Add("otprefernecno", otpReference);

                var response = await SendRequestAsync(URL_RTP_SERVICE, data);

                return DeserializeObject<TransactionEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex);
            }
        }

        #region SMS Banking

        /// <summary>
        /// Fetches terms-and-conditions content for the given flag. The int is placed in an object
        /// dictionary and passed through SendJsonRequestAsync. In simulation the flag is ignored.
        /// </summary>
        public async Task<WebContentEntity> SmsBankingGetContentTermAndCond(int flagType)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    // Each simulated SMS banking call waits one second, so loading indicators can
                    // be seen.
                    await Task.Delay(1000);
                    // The simulated content is an empty entity. Screens must cope with all its
                    // fields unset.
                    return new WebContentEntity();
                }

                // The method name string selects the operation on URL_SMS_BANKING_SERVICE, playing
                // the part that "servicename" plays for the RTP calls.
                var method = "GetContentTermAndCond";
                IDictionary<string, object> data = new Dictionary<string, object>
                {
                    { "FlagType", flagType }
                };

                string response = await SendJsonRequestAsync(URL_SMS_BANKING_SERVICE, method, data);

                return DeserializeObject<WebContentEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<WebContentEntity>(ex);
            }
        }

        /// <summary>
        /// Lists the accounts for SMS banking. An empty parameter dictionary is still sent, so the
        /// request goes out with no arguments rather than being skipped.
        /// </summary>
        public async Task<AccountList> SmsBankingListAccount()
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // Three sample accounts with AccID 1 to 3. Only the first has a nickname. The
                    // second has a digit-only number, while the first and third carry X
                    // placeholders, so both display forms can be tested.
                    return new AccountList
                    {
                        Account = new List<AccountEntity>
                        {
                            new AccountEntity { AccID = 1, AccType = AccountType.Saving, AccNickName = "ชื่อเล่น", AccNo = "XXX-1-18347-X" },
                            new AccountEntity { AccID = 2, AccType = AccountType.Saving, AccNo = "700-1-18347-1" },
                            new AccountEntity { AccID = 3, AccType = AccountType.eSaving, AccNo = "XXX-1-18347-X" },
                        }
                    };
                }

                var method = "ListAccount";
                IDictionary<string, object> data = new Dictionary<string, object>();

                string response = await SendJsonRequestAsync(URL_SMS_BANKING_SERVICE, method, data);

                return DeserializeObject<AccountList>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<AccountList>(ex);
            }
        }

        /// <summary>
        /// First step of the apply flow, sending the chosen account id and mobile number. In
        /// simulation both are ignored, and the returned MobileNo is always the fixed sample.
        /// </summary>
        public async Task<SMSBankingEntity> SmsBankingPreApply(int accID, string mobileNo)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // TransactionDate is a string, not a DateTime. The pattern yields eight date
                    // digits, a space and six time digits, with HH on a 24-hour clock, so 3:04:05
                    // pm gives 150405. InvariantCulture keeps Gregorian digits whatever the device
                    // culture.
                    return new SMSBankingEntity
                    {
                        AccountName = "สมใจ ตัวอย่าง",
                        AccountNo = "XXX-1-17024-X",
                        PackageName = "แพ็กเกจ 1,000,000 บาท",
                        PackageDesc = "จ่าย 1,000,000 บาท/เดือน",
                        MobileNo = "081-234-5678",
                        RefNo = "BAYM927519284",
                        TransactionDate = DateTime.Now.ToString("yyyyMMdd HHmmss", System.Globalization.CultureInfo.InvariantCulture),
                    };
                }

                var method = "PreApplySMSBanking";
                IDictionary<string, object> data = new Dictionary<string, object>
                {
                    { "AccID", accID },
                    { "MobileNo", mobileNo },
                };

                string response = await SendJsonRequestAsync(URL_SMS_BANKING_SERVICE, method, data);

                return DeserializeObject<SMSBankingEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<SMSBankingEntity>(ex);
            }
        }

        /// <summary>
        /// Requests an OTP for the apply flow. It sends no parameters, so the service must know the
        /// pending apply from its own state.
        /// </summary>
        public async Task<OTPEntity> SmsBankingGetOTPApply()
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // The simulation fails with "OTP Locked" during odd minutes of the clock and
                    // succeeds in even ones. This lets both screens be exercised without a switch,
                    // but the outcome depends on when the call is made.
                    if (DateTime.Now.Minute % 2 == 1)
                    {
                        // The error entity carries IsUnsuccessPage and leaves OTPRefNo unset. For
                        // example, a call at minute 7 gets this result and a call at minute 8 gets
                        // the reference.
                        return new OTPEntity
                        {
                            ErrorCode = SyrorelConsts.ErrorCode.OtpOrPinLocked,
                            ErrorMessage = "OTP Locked",
                            IsUnsuccessPage = true
                        };
                    }
                    // The success sample always returns the same OTPRefNo and MobileNo, whatever
                    // account was chosen earlier.
                    return new OTPEntity
                    {
                        OTPRefNo = "1234",
                        MobileNo = "0812345678"
                    };
                }

                var method = "GetOTPApplySMSBanking";
                IDictionary<string, object> data = new Dictionary<string, object>();

                string response = await SendJsonRequestAsync(URL_SMS_BANKING_SERVICE, method, data);

                return DeserializeObject<OTPEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<OTPEntity>(ex);
            }
        }

        /// <summary>
        /// Confirms the apply with the OTP reference and code. In simulation the reference is never
        /// checked; only the code decides the outcome.
        /// </summary>
        public async Task<SMSBankingEntity> SmsBankingConfirmApply(string otpRef, string otp)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // In simulation, the code "999999" forces the locked-OTP error page. Any other
                    // code succeeds.
                    if (otp == "999999")
                    {
                        return new SMSBankingEntity
                        {
                            ErrorCode = SyrorelConsts.ErrorCode.OtpOrPinLocked,
                            ErrorMessage = "OTP Locked",
                            IsUnsuccessPage = true
                        };
                    }

                    // The success sample repeats the PreApply sample, with a fresh TransactionDate
                    // taken at this call.
                    return new SMSBankingEntity
                    {
                        AccountName = "สมใจ ตัวอย่าง",
                        AccountNo = "XXX-1-17024-X",
                        PackageName = "แพ็กเกจ 1,000,000 บาท",
                        PackageDesc = "จ่าย 1,000,000 บาท/เดือน",
                        MobileNo = "081-234-5678",
                        RefNo = "BAYM927519284",
                        TransactionDate = DateTime.Now.ToString("yyyyMMdd HHmmss", System.Globalization.CultureInfo.InvariantCulture),
                    };
                }

                var method = "ConfirmApplySMSBanking";
                // Both values travel under one "OTP" key as a two-element array, reference first
                // and code second. Swapping the arguments at a call site swaps their positions in
                // the request.
                IDictionary<string, object> data = new Dictionary<string, object>
                {
                    { "OTP", new[] { otpRef, otp } }
                };

                string response = await SendJsonRequestAsync(URL_SMS_BANKING_SERVICE, method, data);

                return DeserializeObject<SMSBankingEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<SMSBankingEntity>(ex);
            }
        }

        /// <summary>
        /// First step of the cancel flow, sending only the account id.
        /// </summary>
        public async Task<SMSBankingEntity> SmsBankingPreCancel(int accID)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // The cancel sample has no PackageName, PackageDesc or MobileNo, unlike the
                    // apply sample. Screens shared by both flows must cope with those fields being
                    // unset.
                    return new SMSBankingEntity
                    {
                        AccountName = "สมใจ ตัวอย่าง",
                        AccountNo = "XXX-1-17024-X",
                        RefNo = "BAYM927519284",
                        TransactionDate = DateTime.Now.ToString("yyyyMMdd HHmmss", System.Globalization.CultureInfo.InvariantCulture),
                    };
                }

                var method = "PreCancelSMSBanking";
                IDictionary<string, object> data = new Dictionary<string, object>
                {
                    { "AccID", accID }
                };

                string response = await SendJsonRequestAsync(URL_SMS_BANKING_SERVICE, method, data);

                return DeserializeObject<SMSBankingEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<SMSBankingEntity>(ex);
            }
        }

        /// <summary>
        /// Same structure as SmsBankingGetOTPApply; only the method name sent to the service
        /// differs.
        /// </summary>
        public async Task<OTPEntity> SmsBankingGetOTPCancel()
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // Same odd-minute rule as the apply flow: odd minutes give the locked error,
                    // even minutes give a reference.
                    if (DateTime.Now.Minute % 2 == 1)
                    {
                        return new OTPEntity
                        {
                            ErrorCode = SyrorelConsts.ErrorCode.OtpOrPinLocked,
                            ErrorMessage = "OTP Locked",
                            IsUnsuccessPage = true
                        };
                    }
                    return new OTPEntity
                    {
                        OTPRefNo = "1234",
                        MobileNo = "0812345678"
                    };
                }

                // Like the apply version, an empty parameter set is sent.
                var method = "GetOTPCancelSMSBanking";
                IDictionary<string, object> data = new Dictionary<string, object>();

                string response = await SendJsonRequestAsync(URL_SMS_BANKING_SERVICE, method, data);

                return DeserializeObject<OTPEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<OTPEntity>(ex);
            }
        }

        /// <summary>
        /// Mirror of SmsBankingConfirmApply for the cancel flow, with the same OTP array format and
        /// the same simulated locked-OTP code.
        /// </summary>
        public async Task<SMSBankingEntity> SmsBankingConfirmCancel(string otpRef, string otp)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // In simulation, the code "999999" forces the locked-OTP error. Any other code
                    // confirms the cancel.
                    if (otp == "999999")
                    {
                        return new SMSBankingEntity
                        {
                            ErrorCode = SyrorelConsts.ErrorCode.OtpOrPinLocked,
                            ErrorMessage = "OTP Locked",
                            IsUnsuccessPage = true
                        };
                    }

                    // On success the simulation repeats the PreCancel sample, with a fresh
                    // TransactionDate.
                    return new SMSBankingEntity
                    {
                        AccountName = "สมใจ ตัวอย่าง",
                        AccountNo = "XXX-1-17024-X",
                        RefNo = "BAYM927519284",
                        TransactionDate = DateTime.Now.ToString("yyyyMMdd HHmmss", System.Globalization.CultureInfo.InvariantCulture),
                    };
                }

                var method = "ConfirmCancelSMSBanking";
                // Same "OTP" array layout as the apply confirm: reference at index 0, code at
                // index 1.
                IDictionary<string, object> data = new Dictionary<string, object>
                {
                    { "OTP", new[] { otpRef, otp } }
                };

                string response = await SendJsonRequestAsync(URL_SMS_BANKING_SERVICE, method, data);

                return DeserializeObject<SMSBankingEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<SMSBankingEntity>(ex);
            }
        }

        #endregion

        #region Statement

        /// <summary>
        /// Checks whether the account may request a statement. The simulation starts from an
        /// all-success result and lets three specific account numbers alter it, so each screen
        /// outcome can be reached.
        /// </summary>
        public async Task<ResultEntity> CheckReqStmtCustCondition(string reqAccountNo)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    // Base sample: Result and ResultFlag are both true, and no error code is set.
                    // Every account number not listed below gets this result unchanged.
                    var result = new ResultEntity
                    {
                        ResultValue = "user@mail.example",
                        ResultFlag = true,
                        ResultID = "12",
                        ResultObjectValue = "1,3,9,12,24",
                        Result = true

                    };

                    // Each of these sample account numbers switches the simulation to one outcome.
                    // The first two keep Result true but add an error code and a localized
                    // message, with an extra delay.
                    if (reqAccountNo == "1234567892")
                    {
                        // This extra wait brings the total delay to two seconds for this account,
                        // against one second for the plain success case.
                        await Task.Delay(1000);

                        result.ErrorCode = SyrorelConsts.ErrorCode.OtherError;
                        // The message language follows PrinoMex.Current.Language: "th" gives
                        // Thai, and any other value gives English.
                        result.ErrorMessage = PrinoMex.Current.Language == "th" ? "บัญชีนี้จะสามารถขอรับรายการเดินบัญชีได้ในวันถัดไป" : "This account will be able to request bank statements within the next day.";
                    }
                    // This is a separate if, not an else. Because the compared values differ, at
                    // most one branch can apply to a given account number.
                    if (reqAccountNo == "1234567893")
                    {
                        await Task.Delay(1000);

                        result.ErrorCode = SyrorelConsts.ErrorCode.OtherError;
                        result.ErrorMessage = PrinoMex.Current.Language == "th" ? "ขออภัย ระบบไม่สามารถทำรายการได้ในขนาดนี้ กรุณาทำรายการใหม่ภายหลัง" : "Sorry, the service is unavailable at the moment. Please try again later.";
                    }
                    // This account returns the sample with ResultFlag false while Result stays
                    // true, so callers can test the flag apart from the error path.
                    if (reqAccountNo == "1234567894")
                    {
                        // No extra delay and no error fields are set here; only the flag changes.
                        result.ResultFlag = false;
                    }

                    return result;
                }

                var method = "CheckReqStmtCustCondition";
                // Only the account number is sent. The checks themselves happen on the statement
                // service.
                IDictionary<string, object> data = new Dictionary<string, object>
                {
                    { "ReqAccountNo", reqAccountNo }
                };

                string response = await SendJsonRequestAsync(URL_STATEMENT_SEVICE, method, data);

                return DeserializeObject<ResultEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Outside simulation, the language and email are forwarded as given, without any check
        /// here.
        /// </summary>
        public async Task<Statement.RequestStatementResultEntity> SubmitRequestStatement(string accountNo, DateTime dateFrom, DateTime dateTo, string language, string email)
        {
            // Submits a statement request for an account and date range. In simulation one
            // specific email triggers an error and any other returns an echo of the inputs.
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    // Trim means leading and trailing spaces are ignored. The == comparison is
                    // case-sensitive, though, so an upper-case version of the same address takes
                    // the success branch.
                    if (email.GetValueOrDefault("").Trim() == "fail@gmail.com")
                    {
                        // The error text comes from StringResources, so its language follows the
                        // app's resource localization rather than PrinoMex.Current.Language.
                        return new Statement.RequestStatementResultEntity
                        {
                            ErrorCode = SyrorelConsts.ErrorCode.OtherError,
                            ErrorMessage = StringResources.error_message_unexpected
                        };
                    }

                    // The success sample echoes the caller's account, dates, language and email,
                    // so confirmation screens show what was entered, with a fixed RequestRefNo.
                    return new Statement.RequestStatementResultEntity
                    {
                        RequestAccount = new Statement.HostBridgeAccountEntity
                        {
                            AccountNo = accountNo,
                            AccountName = "JANE SAMPLE"
                        },
                        RequestDateFrom = dateFrom.ToString("yyyyMMdd HHmmss", datetimeDefaultCulture),
                        RequestDateTo = dateTo.ToString("yyyyMMdd HHmmss", datetimeDefaultCulture),
                        RequestLanguage = language,
                        RequestEmail = email,
                        RequestRefNo = "A927519284",
                    };
                }

                var method = "SubmitRequestStatement";
                // Both dates are sent with their time part, in the "yyyyMMdd HHmmss" pattern under
                // datetimeDefaultCulture. ListApiFactoryStatement instead sends date-only
                // "yyyyMMdd" values, so the two endpoints get different formats.
                IDictionary<string, object> data = new Dictionary<string, object>
                {
                    { "ReqAccountNo", accountNo },
                    { "ReqDateFrom", dateFrom.ToString("yyyyMMdd HHmmss", datetimeDefaultCulture)},
                    { "ReqDateTo", dateTo.ToString("yyyyMMdd HHmmss", datetimeDefaultCulture) },
                    { "ReqLanguage", language },
                    { "ReqEmail", email },
                };

                string response = await SendJsonRequestAsync(URL_STATEMENT_SEVICE, method, data);

                return DeserializeObject<Statement.RequestStatementResultEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<Statement.RequestStatementResultEntity>(ex);
            }
        }

        /// <summary>
        /// Lists one page of statement transactions for a request reference and account, optionally
        /// bounded by dates. In simulation the date span alone chooses between a sample page and an
        /// error.
        /// </summary>
        public async Task<StatementList> ListApiFactoryStatement(string stmtRefID, string accountNo, DateTime? startDate, DateTime? endDate, int pageIndex, int pageSize)
        {
            try
            {

                if (PrinoMex.Current.Mode == "sim")
                {
                    // The one-second wait happens before the span check, so both simulated
                    // outcomes take the same time.
                    await Task.Delay(1000);

                    // A null date counts as now. With both dates null the span is 0 days, so the
                    // sample page is returned. The span is whole days, e.g. 19 days 23 hours
                    // counts as 19.
                    int daySpan = (endDate.GetValueOrDefault(DateTime.Now) - startDate.GetValueOrDefault(DateTime.Now)).Days;

                    // A span under 20 days returns three sample rows. A span of 20 days or more
                    // returns the "too many transactions" error, so both branches can be tested.
                    if (daySpan < 20)
                    {
                        // CheckFinalData is true for pageIndex 0, 1 and 2 and false from 3 on, so
                        // paging screens stop after the fourth page. The same three rows and
                        // TotalCount of 48 come back for every page and pageSize.
                        return new StatementList
                        {
                            AccountInfo = new Statement.HostBridgeAccountEntity
                            {
                                AccountNo = accountNo,
                                AccountName = "JANE SAMPLE"
                            },
                            CheckFinalData = pageIndex < 3,
                            TransactionList = new List<AccountTransactionEntity>
                            {
                                new AccountTransactionEntity
                                {
                                    // Each row echoes the caller's account number. ChequeNo is
                                    // whatever Helper.StrToInt yields for the dashed input with
                                    // fallback 0, converted back to text. The rows differ only in
                                    // TransactionDetail length and Credit, the first with a very
                                    // large credit for layout testing.
                                    AcctNo = accountNo,
                                    TransactionCode = "540",
                                    PostingDateTime = DateTime.Now.ToString("yyyyMMdd HHmmss", datetimeDefaultCulture),
                                    TransactionDateTime = DateTime.Now.ToString("yyyyMMdd HHmmss", datetimeDefaultCulture),
                                    ChequeNo = BrasaRex.Views.DigitalLending.Helper.StrToInt("001234-000-123", 0).ToString(),
                                    Debit=131.2,
                                    Balance = 25100,
                                    TransactionDetail = "12345678",
                                    BalanceSpecified=true,
                                    DebitSpecified =true,
                                    Credit = 987654321.12,
                                    CreditSpecified=true
                                },
                                new AccountTransactionEntity
                                {
                                    AcctNo = accountNo,
                                    TransactionCode = "540",
                                    PostingDateTime = DateTime.Now.ToString("yyyyMMdd HHmmss", datetimeDefaultCulture),
                                    TransactionDateTime = DateTime.Now.ToString("yyyyMMdd HHmmss", datetimeDefaultCulture),
                                    ChequeNo = BrasaRex.Views.DigitalLending.Helper.StrToInt("001234-000-123", 0).ToString(),
                                    BalanceSpecified=true,
                                    Debit=131.2,
                                    Balance = 25100,
                                    TransactionDetail = "12345678901234567890000010",
                                    DebitSpecified =true,
                                    Credit = 30.2,
                                    CreditSpecified=true
                                },
                                new AccountTransactionEntity
                                {
                                    AcctNo = accountNo,
                                    TransactionCode = "540",
                                    PostingDateTime = DateTime.Now.ToString("yyyyMMdd HHmmss", datetimeDefaultCulture),
                                    TransactionDateTime = DateTime.Now.ToString("yyyyMMdd HHmmss", datetimeDefaultCulture),
                                    ChequeNo = BrasaRex.Views.DigitalLending.Helper.StrToInt("001234-000-123", 0).ToString(),
                                    Debit=131.2,
                                     BalanceSpecified=true,
                                    Balance = 25100,
                                    TransactionDetail = "12345678",
                                    DebitSpecified =true,
                                    Credit = 30.6,
                                    CreditSpecified=true
                                },
                            },
                            TotalCount = 48
                        };
                    }

                    // Error branch for spans of 20 days or more, with the message language chosen
                    // the same way as in CheckReqStmtCustCondition.
                    return new StatementList
                    {
                        ErrorCode = SyrorelConsts.ErrorCode.OtherError,
                        ErrorMessage = PrinoMex.Current.Language == "th" ?
                            "ขออภัย ไม่สามารถดำเนินการได้ เนื่องจากยอดรวมรายการเดินเกินกว่าที่ระบบสามารถดำเนินการได้ในครั้งเดียว" :
                            "We are sorry, but it is not possible to proceed because the total number of transactions exceed the maximum capacity allowed at a time."
                    };
                }

                var method = "ListAPIFactoryStatement";
                // A null date is sent as an empty string rather than omitted, so the key is always
                // present. Dates carry no time part here; for example, any moment on one day gives
                // the same eight digits.
                IDictionary<string, object> data = new Dictionary<string, object>
                {
                    { "StmtRefID", stmtRefID },
                    { "ReqAccountNo", accountNo },
                    { "InquiryDateFrom", startDate.HasValue ? startDate.Value.ToString("yyyyMMdd", datetimeDefaultCulture) : "" },
                    { "InquiryDateTo", endDate.HasValue ? endDate.Value.ToString("yyyyMMdd", datetimeDefaultCulture) : ""},
                    { "PageIndex", pageIndex },
                    { "PageSize", pageSize },
                };

                // Like the other statement calls, the request goes to URL_STATEMENT_SEVICE, with
                // the operation chosen by the method name.
                string response = await SendJsonRequestAsync(URL_STATEMENT_SEVICE, method, data);

                return DeserializeObject<StatementList>(response);
            }
            catch (Exception ex)
            {
                // The catch returns a StatementList carrying the error, so paging code receives an
                // entity even when the request fails.
                return await CreateResultFromException<StatementList>(ex);
            }
        }

        #endregion
    }
}
