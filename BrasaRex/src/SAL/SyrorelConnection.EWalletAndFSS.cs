/*
 * Requests server-side work for email verification and profile, e-payment authorisation, e-wallet
 * application and account linking, an FB app event, FSS requests and insurance OTP display, as
 * async methods on SyrorelConnection. Most methods first compare PrinoMex.Current.Mode with "sim"
 * and, on a match, return an object built in memory without any network call. Otherwise they fill
 * a dictionary and either pass it, with a "servicename" entry, to SendRequestAsync, or pass a
 * service name plus the dictionary or an entity to SendJsonRequestAsync, then run the returned
 * text through DeserializeObject into the method's return type. Exceptions raised inside a try
 * block are handed to CreateResultFromException, and its result of the same type is returned. The
 * shared state read here is PrinoMex.Current (its Mode and Connection), PrinoMex.Version, this
 * instance's CustomerID and the endpoint URL constants.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.DTO;
using BrasaRex.DTO.Statement.FSS;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        #region EmailVerification

        /// <summary>
        /// Sends the email-verification fields under service name "checkemailstate" and returns the
        /// server's reply as an EmailVerEntity.
        /// </summary>
        public async Task<EmailVerEntity> UpdateOTP(EmailVerEntity emailVer)
        {
            // In sim mode it waits 200 ms and returns an EmailVerEntity with no fields set,
            // without making any request.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(200);
                return new EmailVerEntity();
            }

            try
            {
                // A null emailVer makes the property reads below throw inside the try, so the
                // error comes back through CreateResultFromException instead of leaving the
                // method.
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "checkemailstate");
                parameters.Add("EMAIL", emailVer.Email);
                parameters.Add("MainEmail", emailVer.MainEmail);
                parameters.Add("RetrunEmail", emailVer.RetrunEmail);
                // Null property values are stored as they are; Dictionary.Add accepts null values
                // and only needs the keys to be non-null and unique.
                parameters.Add("IsFlowAppform", emailVer.IsFlowAppform.ToString());
                
                // GetProfile and UpdateProfileAccountEmailVer post to this same
                // URL_EMAIL_VERIFICATION endpoint, so the servicename entry is the only thing that
                // tells the three calls apart.
                var response = await SendRequestAsync(URL_EMAIL_VERIFICATION, parameters, true, true);
                return DeserializeObject<EmailVerEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<EmailVerEntity>(ex);
            }            
        }

        /// <summary>
        /// Fetches the profile for this instance's CustomerID under service "getprofile" and
        /// returns it as a CustInfoBusEntity.
        /// </summary>
        public async Task<CustInfoBusEntity> GetProfile()
        {
            // Sim mode builds the whole profile in memory and copies only CustomerID from this
            // connection. MobileNoOTP is assigned twice, so the later assignment is the value
            // returned.
            if (PrinoMex.Current.Mode == "sim")
            {
                var objSim = new CustInfoBusEntity();
                objSim.CustomerID = CustomerID;
                objSim.FirstName = "Somchai";
                objSim.LastName = "Jaidee";
                objSim.FirstNameEN = "Somchai";
                objSim.LastNameEN = "Jaidee";
                objSim.FirstNameTH = "สมหญิง";
                objSim.LastNameTH = "ใจดี";
                objSim.IsSetupPIN = true;
                objSim.CitizenID = "1000000000001";
                objSim.MobileNoOTP = "0800000001";
                objSim.IsKSE = true;
                // AddressType and BizAddressType hold the enum's integer value, so the entity
                // carries ints rather than CustInfoAddressType members.
                objSim.AddressType = (int)CustInfoAddressType.CurrAddress;
                objSim.Address = "123 ถ.สุขุมวิท 71 แขวงบางจาก เขตพระโขนง กรุงเทพมหานคร 10110"; //Address
                objSim.BizAddressType = (int)CustInfoAddressType.BizAddress;
                objSim.BizAddress = "111 ถ.สุขุมวิท 101 แขวงบางจาก เขตพระโขนง"; //Address
                // BizProvince packs an English and a Thai spelling into one string, with a pipe
                // between them.
                objSim.BizProvince = "Bangkok|กรุงเทพมหานคร";
                objSim.BizZipCode = "10260";
                objSim.MobileNoOTP = "0891234567";
                return objSim;

            }

            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "getprofile");
                // The custid value comes from this instance's CustomerID, not from
                // PrinoMex.Current.Connection, which is where UpdateProfileAccountEmailVer reads
                // it.
                parameters.Add("custid", CustomerID);


                var response = await SendRequestAsync(URL_EMAIL_VERIFICATION, parameters, true,true);
                return DeserializeObject<CustInfoBusEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<CustInfoBusEntity>(ex);
            }
        }

        /// <summary>
        /// Updates the nickname, email, address and profile image in one "updateprofile" call and
        /// returns the server's ResultEntity.
        /// </summary>
        public async Task<ResultEntity> UpdateProfileAccountEmailVer(string nickName,string email,string address,ActionType imgAction,byte[] image)
        {
            // Sim mode waits 300 ms and reports Result true, whatever arguments were passed.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return  new ResultEntity { Result = true };
            }

            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "updateprofile");
                // The customer ID is read from the global PrinoMex.Current.Connection. If Current
                // or Connection is null, the read throws here and the catch converts the error.
                parameters.Add("custid", PrinoMex.Current.Connection.CustomerID);
                parameters.Add("nickname", nickName);
                parameters.Add("email",email);
                parameters.Add("address", address);
                // The image action is sent as the enum's underlying integer in decimal text, so a
                // member whose value is 2 is sent as "2".
                parameters.Add("imageaction", ((int)imgAction).ToString());
                // A non-empty image is Base64-encoded, so for example 3 bytes become 4 characters.
                // A null array and a zero-length array both add the key with a null value, so
                // "profileimage64" is always present.
                if (image !=null && image.Length > 0)
                {
                    parameters.Add("profileimage64", Convert.ToBase64String(image));
                }
                else
                {
                    parameters.Add("profileimage64", null);
                }
                var response = await SendRequestAsync(URL_EMAIL_VERIFICATION, parameters, true, true);
                return DeserializeObject<ResultEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        #endregion


        #region ePayment

        /// <summary>
        /// Starts e-payment authorisation. It wraps refKey and refType in an EPaymentEntity with an
        /// empty RefSys and sends it, together with the flow name, to service "preepayautherize".
        /// </summary>
        public async Task<ResultEntity> PreTermPage(string sourceForm,string refKey, AutherizeType refType)
        {
            // Sim mode answers at once with Result true and skips the delay that most other sim
            // branches use.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity { Result = true };
            }

            try
            {
                string servicename = "preepayautherize";
                var epay = new EPaymentEntity { RefSys = String.Empty, RefKey = refKey, RefType = refType };
                // The dictionary's value type is object, so the EPaymentEntity itself, not a
                // string form of it, is handed to SendJsonRequestAsync.
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("RequestEPayment", epay);
                parameters.Add("FlowType", sourceForm);

                // SendJsonRequestAsync takes the service name as a separate argument rather than
                // as a dictionary entry, unlike the SendRequestAsync calls.
                var response = await SendJsonRequestAsync(URL_EPAYAUTHEN_SERVICE, servicename, parameters, true, true);
                return DeserializeObject<ResultEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        

        /// <summary>
        /// Sends only ActionType to "confirmepayautherize", on the same endpoint that PreTermPage
        /// and SubmitEPay use.
        /// </summary>
        public async Task<ResultEntity> ConfirmEPay(String actionType)
        {
            // Sim mode waits 500 ms and reports Result true.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                return new ResultEntity { Result = true };
            }

            try
            {
                string servicename = "confirmepayautherize";
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("ActionType", actionType);

                var response = await SendJsonRequestAsync(URL_EPAYAUTHEN_SERVICE, servicename, parameters, true, true);

                return DeserializeObject<ResultEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Sends the OTP and action type to "submitepayautherize" and returns the server's
        /// ResultEntity.
        /// </summary>
        public async Task<ResultEntity> SubmitEPay(string otpPassword, String actionType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                var res = new ResultEntity();
                // Sim mode accepts "123456", "121212" or a null OTP and sets ErrorCode "000000"
                // with a null message. Any other value, for example "999999", gets ErrorCode
                // "TEST001" and "Invalid OTP". Result is never set on either path, so it keeps its
                // default.
                if(otpPassword != "123456" && otpPassword != "121212" && otpPassword != null)
                {
                    res.ErrorCode = "TEST001";
                    res.ErrorMessage = "Invalid OTP";
                }
                else
                {
                    res.ErrorCode = "000000";
                    res.ErrorMessage = null;
                }
               
                return res;
            }

            try
            {
                string servicename = "submitepayautherize";
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                // A null OTP leaves out the OTPPassword key entirely, so the server then receives
                // only ActionType.
                if (otpPassword != null)
                    parameters.Add("OTPPassword", otpPassword);
                parameters.Add("ActionType", actionType);
                var response = await SendJsonRequestAsync(URL_EPAYAUTHEN_SERVICE, servicename, parameters, true, true);

                return DeserializeObject<ResultEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex); ;
            }
        }




        #endregion
        #region E-Wallet Application


        /// <summary>
        /// Sends only the service name "verifyapplyewallet". None of the e-wallet calls here pass
        /// data from one step to the next, so the caller and the server must hold any ordering
        /// between them.
        /// </summary>
        public async Task<ResultEntity> VerifyApplyEWallet()
        {
            if (PrinoMex.Current.Mode == "sim")
            {

                await Task.Delay(200);
                // Sim mode waits 200 ms and returns a ResultEntity with none of its fields set, as
                // the other e-wallet sim branches do.
                return new ResultEntity();
            }

            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "verifyapplyewallet");

                // ConfigureAwait(false) lets the rest of the method, including DeserializeObject,
                // run off the captured synchronisation context. The e-wallet and insurance calls
                // do the same, while the email, e-payment, FB and FSS calls resume on the captured
                // context.
                var response = await SendRequestAsync(URL_EWALLETSYSTEM_SERVICE, parameters, true, true).ConfigureAwait(false);
                return DeserializeObject<ResultEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex); ; ;
            }
        }

        /// <summary>
        /// Sends the citizen ID and an optional date of birth under "preapplyewallet" and reads the
        /// reply back as an AccountBankEntity.
        /// </summary>
        public async Task<AccountBankEntity> PreApplyEWallet(string CitizenID, DateTime? dob)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(200);
                return new AccountBankEntity();
            }

            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "preapplyewallet");
                parameters.Add("citizen", CitizenID);
                // When dob is null, the "dob" key is left out rather than sent empty. Otherwise
                // the date is formatted by ToDateStringFormat with the Bank format type and false
                // as its second argument.
                if (dob != null)
                {
                    parameters.Add("dob", dob != null ? dob.Value.ToDateStringFormat((int)DateFormatType.Bank, false) : "");
                }

                var response = await SendRequestAsync(URL_EWALLETSYSTEM_SERVICE, parameters, true, true).ConfigureAwait(false);
                return DeserializeObject<AccountBankEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<AccountBankEntity>(ex); ;
            }
        }

        /// <summary>
        /// Sends the email address under "confirmapplyewallet" and returns the server's
        /// ResultEntity.
        /// </summary>
        public async Task<ResultEntity> ConfirmApplyEWallet(string email)
        {
            if (PrinoMex.Current.Mode == "sim")
            {

                await Task.Delay(200);
                return new ResultEntity();
            }

            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "confirmapplyewallet");
                parameters.Add("email", email);

                var response = await SendRequestAsync(URL_EWALLETSYSTEM_SERVICE, parameters, true, true).ConfigureAwait(false);
                return DeserializeObject<ResultEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex); ; ;
            }
        }

        /// <summary>
        /// Submits the OTP under "applyewallet". Unlike SubmitEPay, it adds the key even when
        /// otpPassword is null.
        /// </summary>
        public async Task<ResultEntity> ApplyEWallet(string otpPassword)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(200);
                return new ResultEntity();
            }

            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "applyewallet");
                parameters.Add("otppassword", otpPassword);

                var response = await SendRequestAsync(URL_EWALLETSYSTEM_SERVICE, parameters, true, true).ConfigureAwait(false);
                return DeserializeObject<ResultEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex); ; ;
            }
        }

        /// <summary>
        /// Asks for the accounts tied to a citizen ID under "preaddaccountewallet" and returns them
        /// as an AccountList.
        /// </summary>
        public async Task<AccountList> PreAddAccountEWallet(string citizenID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(200);
                // Sim mode returns an AccountList whose Account list is empty but not null, so
                // callers can iterate it without a null check.
                return new AccountList { Account = new List<AccountEntity>() };
            }

            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "preaddaccountewallet");
                parameters.Add("citizen", citizenID);
                var response = await SendRequestAsync(URL_EWALLETSYSTEM_SERVICE, parameters, true, true).ConfigureAwait(false);
                return DeserializeObject<AccountList>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<AccountList>(ex); ; ;
            }
        }

        /// <summary>
        /// Sends only the service name "confirmaddaccountewallet".
        /// </summary>
        public async Task<ResultEntity> ConfirmAddAccountEWallet()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(200);
                return new ResultEntity();
            }

            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "confirmaddaccountewallet");
                var response = await SendRequestAsync(URL_EWALLETSYSTEM_SERVICE, parameters, true, true).ConfigureAwait(false);
                return DeserializeObject<ResultEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex); ; ;
            }
        }

        /// <summary>
        /// Sends the OTP and the account selection under "addaccountewallet". listAccount is passed
        /// through as a single string, so its layout is whatever the caller builds.
        /// </summary>
        public async Task<ResultEntity> AddAccountEWallet(string listAccount, string otpPassword)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(200);
                return new ResultEntity();
            }

            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "addaccountewallet");
                parameters.Add("otppassword", otpPassword);
                parameters.Add("accountList", listAccount);

                var response = await SendRequestAsync(URL_EWALLETSYSTEM_SERVICE, parameters, true, true).ConfigureAwait(false);
                return DeserializeObject<ResultEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex); ; ;
            }
        }
        #endregion

        /// <summary>
        /// Sends an app event to URL_FB_API as service "PostEventFB". The FBAppEventEntity itself
        /// is the payload rather than a parameter dictionary.
        /// </summary>
        public async Task<ResultEntity> PostEventFB(FBAppEventEntity appEvent)
        {
            try
            {
                // Here and in the FSS methods, the sim check sits inside the try. An exception
                // thrown while reading PrinoMex.Current is therefore converted by the catch,
                // whereas in the methods above it leaves the method.
                if (PrinoMex.Current.Mode == "sim")
                {
                    // Sim mode waits one second and reports Result true.
                    await Task.Delay(1000);

                    return new ResultEntity { Result = true };
                }
                string servicename = "PostEventFB";


                var response = await SendJsonRequestAsync(URL_FB_API, servicename, appEvent, true, true);

                return DeserializeObject<ResultEntity>(response);



            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Calls "FSSPreValidationCheck" on URL_FSS_SEVICE with an empty dictionary, so the request
        /// carries no parameters of its own.
        /// </summary>
        public async Task<ResultEntity> FSSPreValidationCheck()
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    return new ResultEntity { Result = true };
                }
                string servicename = "FSSPreValidationCheck";
                IDictionary<string, object> parameters = new Dictionary<string, object>();


                var response = await SendJsonRequestAsync(URL_FSS_SEVICE, servicename, parameters, true, true);

                return DeserializeObject<ResultEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Fetches FSS prefill data: English and Thai names, a citizen ID, a list of official
        /// authorities and a list of currency codes.
        /// </summary>
        public async Task<FSSPreFillEntity> FSSGetPreFill()
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // Sim mode returns five authorities with IDs "1" to "5", each named in Thai
                    // and English, and nine currency codes with THB first.
                    return new FSSPreFillEntity
                    {
                        NameEN = "MR. JOHN SAMPLE",
                        NameTH = "นาย จอห์น แซมเปิล",
                        CitizenID = "1000000000002",
                        OfficialAuthList = new OfficialAuthList
                        {
                            OfficialAuth = new List<OfficialAuthEntity> {
                            new OfficialAuthEntity{ OfficialAuthID="1", OfficialAuthTH="ยื่นต่อสถานทูต", OfficialAuthEN="Embassy" },
                            new OfficialAuthEntity{ OfficialAuthID="2", OfficialAuthTH="ยื่นต่อสถานศึกษาในต่างประเทศ", OfficialAuthEN="Educational institution" },
                            new OfficialAuthEntity{ OfficialAuthID="3", OfficialAuthTH="สำนักงานกองตรวจคนเข้าเมือง", OfficialAuthEN="Immigration (To apply/extend visa at immigration in Thailand)" },
                            new OfficialAuthEntity{ OfficialAuthID="4", OfficialAuthTH="กรมพัฒนาธุรกิจการค้า", OfficialAuthEN="Department of Business Development" },
                            new OfficialAuthEntity{ OfficialAuthID="5", OfficialAuthTH="สำนักงาน ปปช.", OfficialAuthEN="Office of the National Anti-Corruption Commission" } } },
                        CurrencyList = new CurrencyList { Currency = new List<CurrencyEntity> { new CurrencyEntity { CurrencyCode = "THB" }, new CurrencyEntity { CurrencyCode = "GBP" }, new CurrencyEntity { CurrencyCode = "USD" }, new CurrencyEntity { CurrencyCode = "AUD" }, new CurrencyEntity { CurrencyCode = "JPY" }, new CurrencyEntity { CurrencyCode = "EUR" }, new CurrencyEntity { CurrencyCode = "CAD" }, new CurrencyEntity { CurrencyCode = "CHF" }, new CurrencyEntity { CurrencyCode = "NZD" } } }
                    };
                }
                string servicename = "GetFSSPreFill";
                IDictionary<string, object> parameters = new Dictionary<string, object>();


                var response = await SendJsonRequestAsync(URL_FSS_SEVICE, servicename, parameters, true, true);

                return DeserializeObject<FSSPreFillEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<FSSPreFillEntity>(ex);
            }
        }

        /// <summary>
        /// Fetches the accounts offered for an FSS request from "GetFSSAccountCASATD", sending no
        /// parameters.
        /// </summary>
        public async Task<AccountList> FSSGetAccountCASATD()
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);


                    // Sim mode returns 18 accounts that mix the Saving, Current and Fixed types.
                    // None of them has a balance or an account group set.
                    return new AccountList
                    {
                        Account = new List<AccountEntity> {
                            new AccountEntity{ AccNo="1234567891", AccNickName="มานะนะครับ",AccType= AccountType.Saving},
                            new AccountEntity{ AccNo="1234567892", AccNickName="ปิตินะครับ",AccType= AccountType.Current},
                            new AccountEntity{ AccNo="1234567893", AccNickName="มานีนะคะ",AccType= AccountType.Fixed},
                            new AccountEntity{ AccNo="1234567894", AccNickName="พี่ชูใจนะคะ",AccType= AccountType.Fixed},
                            new AccountEntity{ AccNo="1234567895", AccNickName="พี่สมหญิงนะคะ",AccType= AccountType.Current},
                            new AccountEntity{ AccNo="1234567896", AccNickName="พี่สมศรีนะคะ",AccType= AccountType.Saving},
                            new AccountEntity{ AccNo="1234567897", AccNickName="มานะนะครับ 2",AccType= AccountType.Saving},
                            new AccountEntity{ AccNo="1234567898", AccNickName="ปิตินะครับ 2",AccType= AccountType.Current},
                            new AccountEntity{ AccNo="1234567899", AccNickName="มานีนะคะ 2",AccType= AccountType.Fixed},
                            new AccountEntity{ AccNo="1234567800", AccNickName="พี่ชูใจนะคะ 2",AccType= AccountType.Fixed},
                            new AccountEntity{ AccNo="1234567801", AccNickName="พี่สมหญิงนะคะ 2",AccType= AccountType.Current},
                            new AccountEntity{ AccNo="1234567802", AccNickName="พี่สมศรีนะคะ 2",AccType= AccountType.Saving},
                            new AccountEntity{ AccNo="1234567803", AccNickName="มานะนะครับ 3",AccType= AccountType.Saving},
                            new AccountEntity{ AccNo="1234567804", AccNickName="ปิตินะครับ 3",AccType= AccountType.Current},
                            new AccountEntity{ AccNo="1234567805", AccNickName="มานีนะคะ 3",AccType= AccountType.Fixed},
                            new AccountEntity{ AccNo="1234567806", AccNickName="พี่ชูใจนะคะ 3",AccType= AccountType.Fixed},
                            new AccountEntity{ AccNo="1234567807", AccNickName="พี่สมหญิงนะคะ 3",AccType= AccountType.Current},
                            new AccountEntity{ AccNo="1234567808", AccNickName="พี่สมศรีนะคะ 3",AccType= AccountType.Saving}
                        }
                    };
                }
                string servicename = "GetFSSAccountCASATD";
                IDictionary<string, object> parameters = new Dictionary<string, object>();

                var response = await SendJsonRequestAsync(URL_FSS_SEVICE, servicename, parameters, true, true);

                return DeserializeObject<AccountList>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<AccountList>(ex);
            }
        }

        /// <summary>
        /// Confirms consent under "FSSConfirmConsent" and returns an AccountList rather than a
        /// ResultEntity.
        /// </summary>
        public async Task<AccountList> FSSConfirmConsent()
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    // Sim mode returns four accounts. Three are marked AccGroup Owner and the last
                    // keeps the default group. LedgerBal is set only on the first two, to 0 and
                    // 2000.25.
                    return new AccountList
                    {
                        Account = new List<AccountEntity> {
                            new AccountEntity{ AccNo="1234567891", AccNickName="มานะนะครับ",AccType= AccountType.Saving, LedgerBal =0,AccGroup= AccountGroup.Owner},
                            new AccountEntity{ AccNo="1234567892", AccNickName="ปิตินะครับ",AccType= AccountType.Current, LedgerBal =2000.25M, AccGroup= AccountGroup.Owner },
                            new AccountEntity{ AccNo="1234567895", AccNickName="พี่สมหญิงนะคะ",AccType= AccountType.Current, AccGroup= AccountGroup.Owner },
                            new AccountEntity{ AccNo="1234567896", AccNickName="พี่สมศรีนะคะ",AccType= AccountType.Saving},
                        }
                    };
                }
                string servicename = "FSSConfirmConsent";
                IDictionary<string, object> parameters = new Dictionary<string, object>();

                var response = await SendJsonRequestAsync(URL_FSS_SEVICE, servicename, parameters, true, true);

                return DeserializeObject<AccountList>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<AccountList>(ex);
            }
        }

        /// <summary>
        /// Sends the caller's FSSReqConfirmEntity, wrapped under the key "ReqConfirm", to
        /// "GetFSSConfirm" and returns the reply as an FSSResultEntity.
        /// </summary>
        public async Task<FSSResultEntity> FSSGetConfirm(FSSReqConfirmEntity reqConfirmEntity)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    // The sim result matches field for field the one FSSConfirmRequest builds: one
                    // copy, FeeAmount 100, a fee account, a reference number and a transaction
                    // time string.
                    return new FSSResultEntity
                    {
                        FeeAccount = new RequestAccountEntity { AccountName = "มานะนะครับ", AccountNumber = "0010222567" },
                        ToAccount = "Request Certificate of Finance",
                        Copy = 1,
                        FeeAmount = 100,
                        RefNo = "XYZRFS19092600001",
                        TransDate = "20190926 141021"
                    };
                }
                string servicename = "GetFSSConfirm";
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("ReqConfirm", reqConfirmEntity);
                var response = await SendJsonRequestAsync(URL_FSS_SEVICE, servicename, parameters, true, true);

                return DeserializeObject<FSSResultEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<FSSResultEntity>(ex);
            }
        }

        /// <summary>
        /// Calls "ConfirmRequestFSS" with an empty dictionary. Unlike FSSGetConfirm, it sends no
        /// request entity, so it relies on nothing passed in by the caller.
        /// </summary>
        public async Task<FSSResultEntity> FSSConfirmRequest()
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    return new FSSResultEntity
                    {
                        FeeAccount = new RequestAccountEntity { AccountName = "มานะนะครับ", AccountNumber = "0010222567" },
                        ToAccount = "Request Certificate of Finance",
                        Copy = 1,
                        FeeAmount = 100,
                        RefNo = "XYZRFS19092600001",
                        TransDate = "20190926 141021"
                    };
                }
                string servicename = "ConfirmRequestFSS";
                IDictionary<string, object> parameters = new Dictionary<string, object>();

                var response = await SendJsonRequestAsync(URL_FSS_SEVICE, servicename, parameters, true, true);

                return DeserializeObject<FSSResultEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<FSSResultEntity>(ex);
            }
        }

        /// <summary>
        /// Asks the insurance proxy through "ShouldDisplayTC" whether terms and conditions should
        /// be shown, sending the app version from PrinoMex.Version.
        /// </summary>
        public async Task<TermsCondsInsuranceEntity> CheckTermAndCondInsurance()
        {
            // Sim mode returns shouldDisplayTC "No" at once, with no delay.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new TermsCondsInsuranceEntity { shouldDisplayTC = "No" };
            }

            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename","ShouldDisplayTC");
                parameters.Add("checkAppVersion", PrinoMex.Version);


                // The URL is a plain concatenation of ServerUrl, ServicePath and the
                // InsuranceProxy resource. Nothing is inserted between the parts, so each one must
                // carry its own slashes.
                var response = await SendRequestAsync(PrinoMex.Current.Connection.ServerUrl
                    + PrinoMex.Current.Connection.ServicePath
                    + Resources.ServerResources.InsuranceProxy, parameters, true, true).ConfigureAwait(false);

                return DeserializeObject<TermsCondsInsuranceEntity>(response);
            }
            catch (Exception ex)
            {
                // This catch passes true as a second argument to CreateResultFromException, which
                // no other catch here does.
                return await CreateResultFromException<TermsCondsInsuranceEntity>(ex, true);
            }
        }

        /// <summary>
        /// Makes no request and does not check Mode. Every call waits one second and returns Result
        /// true, IsUserAndOTPLock false and ResultValue "1".
        /// </summary>
        public async Task<ResultEntity> CheckDisplayPopupAnyInsurance()
        {
            await Task.Delay(1000);
            return new ResultEntity { Result = true, IsUserAndOTPLock = false, ResultValue = "1" };
        }

        /// <summary>
        /// Has no sim branch, so it contacts URL_Insurance_SERVICE in every mode. It sends
        /// "GetOtpDisplayInsurance" with the customer ID read from the global connection.
        /// </summary>
        public async Task<ResultEntity> GetOtpInsurance()
        {
            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "GetOtpDisplayInsurance");
                // A null PrinoMex.Current or Connection throws here inside the try and comes back
                // as a converted ResultEntity.
                parameters.Add("custId", PrinoMex.Current.Connection.CustomerID);

                var response = await SendRequestAsync(URL_Insurance_SERVICE, parameters, true, true).ConfigureAwait(false);
                return DeserializeObject<ResultEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex); ; ;
            }
        }

        /// <summary>
        /// Also has no sim branch. It sends the OTP under "confirmotpdisplayinsurance", adding the
        /// key even when the OTP is null, and returns the server's ResultEntity.
        /// </summary>
        public async Task<ResultEntity> ConfirmOtpInsurance(string otpPassword)
        {
            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "confirmotpdisplayinsurance");
                parameters.Add("otpPassword", otpPassword);

                var response = await SendRequestAsync(URL_Insurance_SERVICE, parameters, true, true).ConfigureAwait(false);

                return DeserializeObject<ResultEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex); ; ;
            }
        }
    }
}
