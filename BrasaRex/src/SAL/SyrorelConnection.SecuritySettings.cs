/*
 * Wraps the customer-service backend operations for the logon unlock, profile, PIN, device,
 * notification, privilege and debenture screens as async methods on the partial SyrorelConnection
 * class. Each method builds a string dictionary whose "servicename" entry names the backend
 * operation, adds that operation's parameters, and passes it to SendRequestAsync with a service
 * URL. For most methods the response is then deserialized into the DTO type the method returns.
 * Any exception inside the try block is turned into a value of that same type by
 * CreateResultFromException, so callers get a result object instead of a thrown error;
 * AuthenPrivilege is the exception and returns null. Many methods first check
 * PrinoMex.Current.Mode for "sim" and return canned data after a short delay without touching the
 * network. Several device and profile methods read the customer ID from
 * PrinoMex.Current.Connection, so a connection with a customer ID must be in place before they are
 * called.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Timers;
using Newtonsoft.Json;
using BrasaRex.DTO;
using Xamarin.Forms;
using static BrasaRex.DTO.MBA022Summary;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        #region CustomerService Logon screen

        /// <summary>
        /// Has no "sim" branch, so it always goes to the backend. It sends only the birth date and
        /// citizen or passport number, with no customer ID.
        /// </summary>
        public async Task<CustInfoEntity> VerifyUnlockOTPAutoloan(DateTime? dateOfBirth, string CitizenOrPassport)
        {
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "verifyunlockotpautoloan");
                // A null birth date is sent as an empty string rather than omitting the key. A
                // date such as 5 March 1990 becomes "05/03/1990", formatted with the
                // datetimeDefaultCulture field instead of the thread's current culture, so the
                // calendar and separators come from that field.
                hashValue.Add("dateofbirth", dateOfBirth != null ? ((DateTime)dateOfBirth).ToString("dd/MM/yyyy", datetimeDefaultCulture) : "");
                hashValue.Add("citizenorpassport", CitizenOrPassport);
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<CustInfoEntity>(response);
            }
            catch (Exception ex) { return await this.CreateResultFromException<CustInfoEntity>(ex, false); }
        }

        /// <summary>
        /// Sends the service name alone, with no customer data. The returned CustInfoEntity carries
        /// whatever reference the backend issues for the unlock OTP.
        /// </summary>
        public async Task<CustInfoEntity> RequestRefNoUnlockOTP()
        {
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "requesrefnounlockotp");
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<CustInfoEntity>(response);
            }
            catch (Exception ex) { return await this.CreateResultFromException<CustInfoEntity>(ex, false); }
        }

        /// <summary>
        /// Sends every verification field in one request: card number, ATM PIN, account number,
        /// birth date, ID number and passbook or overdraft limit. Null arguments are added as null
        /// dictionary values, because Dictionary permits null values. The key names must match what
        /// the backend expects for this service name.
        /// </summary>
        public async Task<CustInfoEntity> VerifyUnlockOTPByCustIdMd5(string custIdMd5, string cardNo, string atmPin, string accNo, DateTime? dateOfBirth, string CitizenOrPassport, string PassbookOrODLimit)
        {
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "verifyunlockotpbycustid");
                hashValue.Add("custidmd5", custIdMd5);
                hashValue.Add("cardno", cardNo);
                hashValue.Add("atmpin", atmPin);
                hashValue.Add("accno", accNo);
                hashValue.Add("dateofbirth", dateOfBirth != null ? ((DateTime)dateOfBirth).ToString("dd/MM/yyyy", datetimeDefaultCulture) : "");
                hashValue.Add("citizenorpassport", CitizenOrPassport);
                hashValue.Add("passbookorodlimit", PassbookOrODLimit);
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<CustInfoEntity>(response);

            }
            catch (Exception ex) { return await this.CreateResultFromException<CustInfoEntity>(ex, false); }
        }

        /// <summary>
        /// Same request shape as VerifyUnlockOTPByCustIdMd5 but limited to card number, birth date
        /// and ID number, under its own service name.
        /// </summary>
        public async Task<CustInfoEntity> VerifyUnlockOTPCreditCardByCustIdMd5(string custIdMd5, string cardNo, DateTime? dateOfBirth, string CitizenOrPassport)
        {
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "verifyunlockotpcreditcardbycustid");
                hashValue.Add("custidmd5", custIdMd5);
                hashValue.Add("cardno", cardNo);
                hashValue.Add("dateofbirth", dateOfBirth != null ? ((DateTime)dateOfBirth).ToString("dd/MM/yyyy", datetimeDefaultCulture) : "");
                hashValue.Add("citizenorpassport", CitizenOrPassport);
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<CustInfoEntity>(response);
            }
            catch (Exception ex) { return await this.CreateResultFromException<CustInfoEntity>(ex, false); }
        }

        /// <summary>
        /// Like VerifyUnlockOTPAutoloan, but it also identifies the customer through the custIdMd5
        /// argument.
        /// </summary>
        public async Task<CustInfoEntity> VerifyUnlockOTPAutoloanByCustIdMd5(string custIdMd5, DateTime? dateOfBirth, string CitizenOrPassport)
        {
            try
            {

                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "verifyunlockotpautoloanbycustid");
                hashValue.Add("custidmd5", custIdMd5);
                hashValue.Add("dateofbirth", dateOfBirth != null ? ((DateTime)dateOfBirth).ToString("dd/MM/yyyy", datetimeDefaultCulture) : "");
                hashValue.Add("citizenorpassport", CitizenOrPassport);
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<CustInfoEntity>(response);
            }
            catch (Exception ex) { return await this.CreateResultFromException<CustInfoEntity>(ex, false); }
        }

        /// <summary>
        /// Variant of RequestRefNoUnlockOTP that identifies the customer by the custIdMd5 argument
        /// instead of sending no customer data.
        /// </summary>
        public async Task<CustInfoEntity> RequestRefNoUnlockOTPByCustIdMd5(string custIdMd5)
        {
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "requesrefnounlockotpbycustid");
                hashValue.Add("custidmd5", custIdMd5);
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<CustInfoEntity>(response);
            }
            catch (Exception ex) { return await this.CreateResultFromException<CustInfoEntity>(ex, false); }
        }
        #endregion


        #region Profile account screen

        /// <summary>
        /// In "sim" mode it waits 300 ms and reports success without sending anything, so the
        /// arguments are ignored there.
        /// </summary>
        public async Task<ResultEntity> UpdateProfileAccount(string nickName, string email, string address, ActionType imgAction, byte[] image)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new ResultEntity() { Result = true };
            }
            try
            {
               
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "UpdateProfileAccount");
                // The customer ID comes from PrinoMex.Current.Connection. If no connection
                // or customer ID is set there, the exception is caught and returned as a failed
                // ResultEntity.
                hashValue.Add("custidmd5", PrinoMex.Current.Connection.CustomerID.ToCustMD5());
                hashValue.Add("nickname", nickName);
                hashValue.Add("email", email);
                hashValue.Add("address", address);
                // The enum is sent as its underlying integer value in text form, for example an
                // action whose value is 2 is sent as "2".
                hashValue.Add("imageaction", ((int)imgAction).ToString());
                // A null or zero-length array both take the else branch, so the "profileimage64"
                // key is always present. Only the value differs.
                if (image != null && image.Length > 0)
                {
                    // Base64 turns each 3 bytes into 4 characters. For example, the bytes 1, 2, 3
                    // become "AQID", so the encoded image is about a third larger than the raw
                    // bytes.
                    hashValue.Add("profileimage64", Convert.ToBase64String(image));
                }
                else
                {
                    // The key is still added with a null value. How SendRequestAsync treats a null
                    // value is decided there, not here.
                    hashValue.Add("profileimage64", null);
                }
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<ResultEntity>(response);

            }
            catch (Exception ex) { return await this.CreateResultFromException<ResultEntity>(ex, false); }
        }


        /// <summary>
        /// In "sim" mode it returns a CustInfoEntity whose OTP array holds the single entry
        /// "123456" after a one-second delay. Live mode returns what the backend sends for the
        /// given customer.
        /// </summary>
        public async Task<CustInfoEntity> PreCancelUser(string custIdMd5)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                var hashValue = new CustInfoEntity();
                hashValue.OTP = new string[] { "123456" };
                return hashValue;
            }
            
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "precanceluser");
                hashValue.Add("custidmd5", custIdMd5);
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<CustInfoEntity>(response);
            }
            catch (Exception ex) { return await this.CreateResultFromException<CustInfoEntity>(ex, false); }
        }

        /// <summary>
        /// Sends the reference number and OTP unchanged. This method does not check them against
        /// any earlier PreCancelUser result.
        /// </summary>
        public async Task<CustInfoEntity> ConfirmCancelUser(string custIdMd5, string refNo, string otpPassword)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // The simulated result is always a failure page with ErrorCode "999", so in "sim"
                // mode a cancel can never complete.
                return new CustInfoEntity() {
                    IsUnsuccessPage = true,
                    ErrorCode = "999",
                    ErrorMessage = "Not allowed"
                };
            }
            
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "confirmcanceluser");
                hashValue.Add("custidmd5", custIdMd5);
                hashValue.Add("refno", refNo);
                hashValue.Add("otppassword", otpPassword);
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<CustInfoEntity>(response);
            }
            catch (Exception ex) { return await this.CreateResultFromException<CustInfoEntity>(ex, false); }
        }

        public async Task<CustInfoEntity> AddLogTouchID(string custIdMd5, bool isEnable)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The "sim" branch returns an empty entity at once, with no delay, unlike the
                // other simulated methods here.
                return new CustInfoEntity() { };
            }
            
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "addlogtouchid");
                hashValue.Add("custidmd5", custIdMd5);
                // bool.ToString yields "True" or "False" with a capital first letter, so those
                // exact strings are sent under "enable".
                hashValue.Add("enable", isEnable.ToString());
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<CustInfoEntity>(response);
            }
            catch (Exception ex) { return await this.CreateResultFromException<CustInfoEntity>(ex, false); }
        }



        /// <summary>
        /// Has no "sim" branch. The PIN is sent under "oldpin", the same key PreChangePIN uses for
        /// the current PIN.
        /// </summary>
        public async Task<CustInfoEntity> VerifyCurrentPIN(string custIdMd5, string currentPin)
        {
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "verifycurrentpin");
                hashValue.Add("custidmd5", custIdMd5);
                hashValue.Add("oldpin", currentPin);
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<CustInfoEntity>(response);
            }
            catch (Exception ex) { return await this.CreateResultFromException<CustInfoEntity>(ex, false); }
        }

        /// <summary>
        /// Sends old, new and confirmation PINs together. This method does not compare newPin with
        /// confirmPin, so any mismatch is left for the backend to report.
        /// </summary>
        public async Task<CustInfoEntity> PreChangePIN(string custIdMd5, string oldPin, string newPin, string confirmPin)
        {
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "prechangepin");
                hashValue.Add("custidmd5", custIdMd5);
                hashValue.Add("oldpin", oldPin);
                hashValue.Add("newpin", newPin);
                hashValue.Add("confirmpin", confirmPin);
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<CustInfoEntity>(response);
            }
            catch (Exception ex) { return await this.CreateResultFromException<CustInfoEntity>(ex, false); }
        }

        /// <summary>
        /// Second step of the PIN change: it forwards the reference number and OTP as given, under
        /// the same keys ConfirmCancelUser uses.
        /// </summary>
        public async Task<CustInfoEntity> ConfirmOTPChangePIN(string custIdMd5, string refNo, string otpPassword)
        {
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "confirmotpchangepin");
                hashValue.Add("custidmd5", custIdMd5);
                hashValue.Add("refno", refNo);
                hashValue.Add("otppassword", otpPassword);
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<CustInfoEntity>(response);
            }
            catch (Exception ex) { return await this.CreateResultFromException<CustInfoEntity>(ex, false); }
        }

        #endregion

        #region Terms and conditions Menu

        /// <summary>
        /// In "sim" mode it returns a fixed external URL as FullURL after one second. Live mode
        /// sends the service name alone.
        /// </summary>
        public async Task<TermsCondsBusEntity> GetTermsCondsAnyID()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new TermsCondsBusEntity() { FullURL = "https://www.google.co.th/?gws_rd=ssl" };
            }
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "gettermscondsanyid");
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<TermsCondsBusEntity>(response);
            }
            catch (Exception ex) { return await this.CreateResultFromException<TermsCondsBusEntity>(ex, false); }
        }

        #endregion

        #region Available balance and Outstanding balance Menu

        /// <summary>
        /// In "sim" mode it builds three owner savings accounts with consecutive account numbers
        /// ending 890, 891 and 892.
        /// </summary>
        public async Task<AccountList> ListAccountAnyID()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                var accountList = new AccountList()
                {
                    Account = new List<AccountEntity>()
                };

                // Simulated balances are set apart from the ledger balances. For account 1 the
                // available balance 123455 is higher than the ledger balance 10000, and for
                // account 3 the available balance 22000 is lower than the ledger balance 300000.
                var avai1 = 123455;
                var avai2 = 10000;
                var avai3 = 22000;

                var ledg1 = 10000;
                var ledg2 = 20000;
                var ledg3 = 300000;

                var account1 = new AccountEntity()
                {
                    AccGroup = AccountGroup.Owner,
                    AccNo = "1234567890",
                    AccName = "Mock account1",
                    AccType = AccountType.Saving,
                    AvailBal = avai1,
                    LedgerBal = ledg1
                };
                var account2 = new AccountEntity()
                {
                    AccGroup = AccountGroup.Owner,
                    AccNo = "1234567891",
                    AccName = "Mock account2",
                    AccType = AccountType.Saving,
                    AvailBal = avai2,
                    LedgerBal = ledg2
                };
                var account3 = new AccountEntity()
                {
                    AccGroup = AccountGroup.Owner,
                    AccNo = "1234567892",
                    AccName = "Mock account3",
                    AccType = AccountType.Saving,
                    AvailBal = avai3,
                    LedgerBal = ledg3
                };
                accountList.Account.Add(account1);
                accountList.Account.Add(account2);
                accountList.Account.Add(account3);
                return accountList;
            }
            // Live mode sends only the service name. The account list comes entirely from the
            // backend's reply.
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "listaccountanyid");
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<AccountList>(response);

            }
            catch (Exception ex) { return await this.CreateResultFromException<AccountList>(ex, false); }
        }

        /// <summary>
        /// CheckDisplayPopupAnyID and CheckMenuAnyID return identical simulated results, so in
        /// "sim" mode both report success with ResultValue "1".
        /// </summary>
        public async Task<ResultEntity> CheckDisplayPopupAnyID()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity()
                {
                    Result = true,
                    IsUserAndOTPLock = false,
                    ResultValue = "1"
                };
            }
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "checkdisplaypopupanyid");
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<ResultEntity>(response);
            }
            catch (Exception ex) { return await this.CreateResultFromException<ResultEntity>(ex, false); }
        }

        /// <summary>
        /// Same request shape as CheckDisplayPopupAnyID but with its own service name.
        /// </summary>
        public async Task<ResultEntity> CheckMenuAnyID()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity()
                {
                    Result = true,
                    IsUserAndOTPLock = false,
                    ResultValue = "1"
                };
            }
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "checkmenuanyid");
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<ResultEntity>(response);

            }
            catch (Exception ex) { return await this.CreateResultFromException<ResultEntity>(ex, false); }
        }
        #endregion

        /// <summary>
        /// The simulated list has five provinces with codes 1, 2, 3, 5 and 6. Each ProvinceCodeRM
        /// is the same number padded to two digits, for example "5" becomes "05".
        /// </summary>
        public async Task<ProvinceList> ListProvince()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                var provinces = new ProvinceList()
                { Provinces = new List<ProvinceEntity>()
                {
                    new ProvinceEntity(){ProvinceCode="1",ProvinceCodeRM="01",ProvinceName="กระบี่",ProvinceNameEnglish="Krabi"},
                    new ProvinceEntity(){ProvinceCode="2",ProvinceCodeRM="02",ProvinceName="ชัยนาท",ProvinceNameEnglish="Chainat"},
                    new ProvinceEntity(){ProvinceCode="3",ProvinceCodeRM="03",ProvinceName="ขอนแก่น",ProvinceNameEnglish="Khonkaen"},
                    new ProvinceEntity(){ProvinceCode="5",ProvinceCodeRM="05",ProvinceName="กรุงเทพฯ",ProvinceNameEnglish="Bangkok"},
                    new ProvinceEntity(){ProvinceCode="6",ProvinceCodeRM="06",ProvinceName="อ่างทอง",ProvinceNameEnglish="Angthong"}
                } };
                return provinces;
            }
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "listprovince");
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<ProvinceList>(response);
            }
            catch (Exception ex) { return await this.CreateResultFromException<ProvinceList>(ex, false); }
        }

        #region Manage user device menu
        /// <summary>
        /// AddOrReplaceDevice and AddOrDeleteDevice send the same keys and the same "1" flag and
        /// differ only in service name. Neither has a "sim" branch.
        /// </summary>
        public async Task<ResultEntity> AddOrReplaceDevice(string oldGUID, string newGUID)
        {
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "addorreplacedevice");
                // The customer ID is read from PrinoMex.Current.Connection rather than passed in.
                // A missing connection throws here and comes back through the catch as a failed
                // ResultEntity.
                hashValue.Add("custidmd5", PrinoMex.Current.Connection.CustomerID.ToCustMD5());
                hashValue.Add("olddeviceguid", oldGUID);
                hashValue.Add("newdeviceguid", newGUID);
                hashValue.Add("flagnewstepguid", "1");
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<ResultEntity>(response);

            }
            catch (Exception ex) { return await this.CreateResultFromException<ResultEntity>(ex, false); }
        }

        public async Task<ResultEntity> AddOrDeleteDevice(string oldGUID, string newGUID)
        {
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "addordeletedevice");
                hashValue.Add("custidmd5", PrinoMex.Current.Connection.CustomerID.ToCustMD5());
                hashValue.Add("olddeviceguid", oldGUID);
                hashValue.Add("newdeviceguid", newGUID);
                hashValue.Add("flagnewstepguid", "1");
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<ResultEntity>(response);

            }
            catch (Exception ex) { return await this.CreateResultFromException<ResultEntity>(ex, false); }
        }

        /// <summary>
        /// The PIN is sent under "oldpin", the same key VerifyCurrentPIN and PreChangePIN use. The
        /// customer ID again comes from the current connection.
        /// </summary>
        public async Task<ResultEntity> ConfirmPINAddOrDeleteDevice(string pin)
        {
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "confirmpinaddordeletedevice");
                hashValue.Add("custidmd5", PrinoMex.Current.Connection.CustomerID.ToCustMD5());
                hashValue.Add("oldpin", pin);
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<ResultEntity>(response);

            }
            catch (Exception ex) { return await this.CreateResultFromException<ResultEntity>(ex, false); }
        }

        /// <summary>
        /// Sends only the service name and the connection's customer ID. The device list is
        /// whatever DeviceManagementList the backend returns.
        /// </summary>
        public async Task<DeviceManagementList> ListDeviceManageForReplace()
        {
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "ListDeviceManageForReplace");
                hashValue.Add("custidmd5", PrinoMex.Current.Connection.CustomerID.ToCustMD5());

                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<DeviceManagementList>(response);

            }
            catch (Exception ex) { return await this.CreateResultFromException<DeviceManagementList>(ex, false); }
        }



        #endregion

        #region Pre-Register Transfer Services

        /// <summary>
        /// In "sim" mode this returns one transaction for each non-empty identifier given, using
        /// the refs "FENLAREX1234" for the citizen ID and "FENLAREX1235" for the mobile number. If both are
        /// empty, the list is empty but not null. fromAccNo and tcVersion are used only in live
        /// mode.
        /// </summary>
        public async Task<TransactionList> PreRegistAnyID(string fromAccNo, string citizenID, string mobileNo, string tcVersion)
        {
            // Both simulated entities are built first, and each is added only when its identifier
            // is non-empty, so a citizen ID alone gives one entry with ref "FENLAREX1234".
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                var trxList = new TransactionList();
                trxList.Transaction = new List<TransactionEntity>();

                var citizen = new TransactionEntity()
                {
                    TranDateTime = DateTime.Today,
                    Ref1 = citizenID,
                    RefNo = "FENLAREX1234"
                };
                var mobile = new TransactionEntity()
                {
                    TranDateTime = DateTime.Today,
                    Ref1 = mobileNo,
                    RefNo = "FENLAREX1235"
                };
                if (!string.IsNullOrEmpty(citizenID)) { trxList.Transaction.Add(citizen); }
                if (!string.IsNullOrEmpty(mobileNo)) { trxList.Transaction.Add(mobile); }
                return trxList;
            }
            try
            {
                // In live mode all four keys are always sent, including null or empty identifiers.
                // Choosing which registration to make is left to the backend.
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "preregisanyid");
                hashValue.Add("fromaccno", fromAccNo);
                hashValue.Add("citizenid", citizenID);
                hashValue.Add("mobileno", mobileNo);
                hashValue.Add("tcversion", tcVersion);
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<TransactionList>(response);
            }
            catch (Exception ex) { return await this.CreateResultFromException<TransactionList>(ex, false); }
        }

        #endregion



        #region Notification MSG
        /// <summary>
        /// menuid defaults to null. In live mode a null menuid leaves the "menuid" key out
        /// entirely, while an empty string is still sent.
        /// </summary>
        public async Task<NotificationMessageList> ListNotificationSYROREL(string menuid = null)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                var result = new NotificationMessageList();
                result.MessageList = new List<NotificationMessageEntity>();
                // The simulation depends on menuid: "8" gives one message with MenuID 8 and a zero
                // unread count, "25" gives an empty list with TotalUnreadMessage 1, and any other
                // value gives an empty list.
                if (menuid == "8")
                {
                    result.MessageList.Add(new NotificationMessageEntity { MenuID = 8 });
                }
                if(menuid == "25")
                {
                    result.TotalUnreadMessage = 1;
                }
                return result;
            }
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "listnotificationkma");
                if (menuid != null)
                {
                    hashValue.Add("menuid", menuid);
                }
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<NotificationMessageList>(response);
            }
            catch (Exception ex) { return await this.CreateResultFromException<NotificationMessageList>(ex, false); }
        }

        /// <summary>
        /// No "sim" branch. The int ID is sent as its decimal text, for example 42 becomes "42".
        /// </summary>
        public async Task<ResultEntity> UpdateReadNotificationSYROREL(int noti_id)
        {
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "updatereadnotification");
                // The notification ID is sent under "noti_id" here and in DeleteNotification, but
                // GetNotificationSYROREL sends it under "notiid".
                hashValue.Add("noti_id", noti_id.ToString());
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<ResultEntity>(response);
            }
            catch (Exception ex) { return await this.CreateResultFromException<ResultEntity>(ex, false); }
        }

        /// <summary>
        /// Same request shape as UpdateReadNotificationSYROREL, differing only in service name.
        /// </summary>
        public async Task<ResultEntity> DeleteNotification(int noti_id)
        {
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "deletenotification");
                hashValue.Add("noti_id", noti_id.ToString());
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<ResultEntity>(response);
            }
            catch (Exception ex) { return await this.CreateResultFromException<ResultEntity>(ex, false); }
        }

        public async Task<NotificationMessageEntity> GetNotificationSYROREL(int notiID)
        {
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "getnotificationkma");
                hashValue.Add("notiid", notiID.ToString());
                var response = await this.SendRequestAsync(URL_CUSTOMER_SERVICE, hashValue, true, true);
                return this.DeserializeObject<NotificationMessageEntity>(response);
            }
            catch (Exception ex) { return await this.CreateResultFromException<NotificationMessageEntity>(ex, false); }
        }
        #endregion

        #region Privilege simulation
        /// <summary>
        /// Builds a fixed CustInfoBusEntity in memory with no delay or network call. MobileNoOTP is
        /// assigned twice, so the returned profile holds the later value "0890000000".
        /// </summary>
        private CustInfoBusEntity GetProflieAccountSimulation()
        {
            var profile = new CustInfoBusEntity();
            profile.CustomerID = "TestCustId";
            profile.FirstName = "Tester";
            profile.LastName = "Sample";
            profile.FirstNameEN = "Tester";
            profile.LastNameEN = "Sample";
            profile.FirstNameTH = "ทดสอบ";
            profile.LastNameTH = "ตัวอย่าง";
            profile.IsSetupPIN = true;
            profile.CitizenID = "1000000000001";
            profile.MobileNoOTP = "0800000000";
            profile.IsKSE = true;
            profile.AddressType = (int)AddressType.Mailing;
            profile.Address = "123 ถ.สุขุมวิท 71 แขวงบางจาก เขตพระโขนง กรุงเทพมหานคร 10110";
            profile.BizAddressType = (int)AddressType.Business;
            profile.BizAddress = "111 ถ.สุขุมวิท 101 แขวงบางจาก เขตพระโขนง";
            // The province is stored as an English name and a Thai name joined by "|", so any code
            // reading it has to split on that character.
            profile.BizProvince = "Bangkok|กรุงเทพมหานคร";
            profile.BizZipCode = "10260";
            profile.MobileNoOTP = "0890000000";
            return profile;
        }
        #endregion
        #region Privilege Authorize Service method
        /// <summary>
        /// Every parameter is optional and defaults to null, and each is added under its key even
        /// when null. The request goes to URL_PRIVILEGE_AUTHORIZE_SERVICE instead of the
        /// customer-service URL.
        /// </summary>
        public async Task<string> AuthenPrivilege(string xid = null, string xType = null, string xlg = null, string pid = null, string detail = null, string vid = null)
        {
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename", "privilege");
                hashValue.Add("xid", xid);
                hashValue.Add("xType", xType);
                hashValue.Add("xlg", xlg);
                hashValue.Add("pid", pid);
                hashValue.Add("detail", detail);
                hashValue.Add("vid", vid);
                var response = await this.SendRequestAsync(URL_PRIVILEGE_AUTHORIZE_SERVICE, hashValue, true, true);
                // The raw response string is returned without deserialization, so parsing it is
                // left to the caller.
                return response;
            }
            catch (Exception) { }
            // Reached only when the request throws, because the empty catch swallows the
            // exception. Callers therefore get null on failure instead of a result object.
            return null;
        }
        #endregion

        /// <summary>
        /// Goes to URL_DEBENTURE_SERVICE. The service name and the "LaserID" key use mixed case,
        /// unlike the lowercase keys sent to the customer service. In "sim" mode any laser ID is
        /// accepted after one second.
        /// </summary>
        public async Task<ResultEntity> DebentureValidateLaserIDCard(string laserID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity() { Result = true };
            }
            try
            {
                var hashValue = new Dictionary<string, string>();
                hashValue.Add("servicename","ValidateLaserIDCard");
                hashValue.Add("LaserID",laserID);
                var response = await this.SendRequestAsync(URL_DEBENTURE_SERVICE, hashValue, true, true);
                return this.DeserializeObject<ResultEntity>(response);

            }
            catch (Exception ex) { return await this.CreateResultFromException<ResultEntity>(ex, false); }
        }



    }
}
