/*
 * Sends the account-registration, terms, privacy-notice and change-mobile-number requests to
 * remote services and returns typed results. Every method follows one pattern: when
 * PrinoMex.Current.Mode is "sim" it waits one second and returns a canned entity; otherwise it
 * builds a dictionary of named parameters and passes it, with a method name, to
 * SendJsonRequestAsync. Its response string goes to DeserializeObject as the method's return type.
 * The first three methods target URL_REGISTER_AUTHENTICATED_SERVICE and the rest
 * URL_REGISTER_MICRO_SERVICE. Any exception is turned into a result of the same type by
 * CreateResultFromException rather than reaching the caller.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.ManageAccount;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Starts the change of mobile number for a registered user by sending the register type,
        /// country ID and number; the result comes back as a ResultEntity with Result, ResultID and
        /// ResultValue.
        /// </summary>
        public async Task<ResultEntity> PreChangeMobileNoAuthen(int registerType,
            string mobileCountryID, string mobileNo)
        {
            // The try covers the sim branch, the request and deserialization, so a failure at any
            // of these steps returns through the catch below.
            try
            {
                // The check is an ordinal, case-sensitive string comparison, so only the exact
                // value "sim" selects canned data; "Sim" or "SIM" goes to the live service.
                if (PrinoMex.Current.Mode == "sim")
                {
                    //Sim mode
                    await Task.Delay(1000);
                    // The canned result puts a country label in ResultID and a number in
                    // ResultValue, so screens reading those two fields have something to show in
                    // sim mode.
                    return new ResultEntity() { Result = true, ResultID = "Thailand (+66)", ResultValue = "0812345678" };
                }

                string method = "PreChangeMobileNoAuthen";
                // The dictionary keys are the parameter names the service receives, so renaming a
                // key changes the request even if the C# parameter stays the same.
                var inputParam = new Dictionary<string, object>{
                    { "RegisterType",registerType},
                    { "MobileCountryID", mobileCountryID},
                    { "MobileNo", mobileNo }
                };

                var responseStr = await SendJsonRequestAsync(URL_REGISTER_AUTHENTICATED_SERVICE,
                    method, inputParam,
                    true, true);

                return this.DeserializeObject<ResultEntity>(responseStr);
            }
            catch (Exception e)
            {
                // The exception is handed over whole, and the awaited helper builds the
                // ResultEntity returned in place of a throw.
                return await this.CreateResultFromException<ResultEntity>(e);
            }
        }

        /// <summary>
        /// Asks the authenticated service to confirm the number change and returns an OTPEntity
        /// whose OTPRefNo is the reference the caller later passes to CheckOTPChangeMobileNoAuthen.
        /// </summary>
        public async Task<OTPEntity> ConfirmChangeMobileNoAuthen()
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    //Sim mode
                    await Task.Delay(1000);
                    return new OTPEntity() { OTPRefNo = "3536", MobileNo = "0812345678" };
                }

                string method = "ConfirmChangeMobileNoAuthen";
                // No parameters are sent, so the method name is the only thing that sets this
                // request apart from others to the same URL.
                var inputParam = new Dictionary<string, object>{
                };

                var responseStr = await SendJsonRequestAsync(URL_REGISTER_AUTHENTICATED_SERVICE,
                    method, inputParam,
                    true, true);

                return this.DeserializeObject<OTPEntity>(responseStr);
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<OTPEntity>(e);
            }
        }

        /// <summary>
        /// Checks the one-time password for the number change, taking the reference number and the
        /// code the user typed.
        /// </summary>
        public async Task<ResultEntity> CheckOTPChangeMobileNoAuthen(string otpRefNo, string otp)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    //Sim mode
                    await Task.Delay(1000);
                    return new ResultEntity() { Result = true };
                }

                string method = "CheckOTPChangeMobileNoAuthen";
                // Both values travel under the single key "OTP" as a two-element array with the
                // reference first and the code second; swapping the arguments swaps their
                // positions in the request.
                var inputParam = new Dictionary<string, object>{
                    { "OTP", new string[]{ otpRefNo, otp } }
                };

                var responseStr = await SendJsonRequestAsync(URL_REGISTER_AUTHENTICATED_SERVICE,
                    method, inputParam,
                    true, true);

                return this.DeserializeObject<ResultEntity>(responseStr);
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e);
            }
        }

        /// <summary>
        /// Records acceptance of the terms and conditions, sending the version string together with
        /// the MSISDN value.
        /// </summary>
        public async Task<ResultEntity> AcceptTermAndCond(string version, string msisdnValue)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    //Sim mode
                    await Task.Delay(1000);
                    return new ResultEntity() { Result = true };
                }

                string method = "AcceptTermAndCond";
                var inputParam = new Dictionary<string, object>{
                    { "Version",version},
                    { "MSISDNValue",msisdnValue}
                };

                var responseStr = await SendJsonRequestAsync(URL_REGISTER_MICRO_SERVICE,
                    method, inputParam,
                    true, true);

                return this.DeserializeObject<ResultEntity>(responseStr);
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e);
            }
        }

        /// <summary>
        /// Checks an account number against a temporary password on the register service and
        /// returns the service's ResultEntity.
        /// </summary>
        public async Task<ResultEntity> VerifyTempPassword(string accountNo, string tempPassword)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    //Sim mode
                    await Task.Delay(1000);
                    return new ResultEntity() { Result = true };
                }

                string method = "VerifyTempPassword";
                var inputParam = new Dictionary<string, object>{
                    { "AccountNo",accountNo},
                    { "TempPassword",tempPassword}
                };

                var responseStr = await SendJsonRequestAsync(URL_REGISTER_MICRO_SERVICE,
                    method, inputParam,
                    true, true);

                return this.DeserializeObject<ResultEntity>(responseStr);
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e);
            }
        }

        /// <summary>
        /// Sends only the passbook/OD value; the service method name is
        /// "ValidatePassbookODTempPassword", not the name of this C# method, so that string is what
        /// the service receives.
        /// </summary>
        public async Task<ResultEntity> RegisterAccount(string passbookOD)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    //Sim mode
                    await Task.Delay(1000);
                    return new ResultEntity() { Result = true };
                }

                string method = "ValidatePassbookODTempPassword";
                var inputParam = new Dictionary<string, object>{
                    { "PassbookOD", passbookOD }
                };

                var responseStr = await SendJsonRequestAsync(URL_REGISTER_MICRO_SERVICE,
                    method, inputParam,
                    true, true);

                return this.DeserializeObject<ResultEntity>(responseStr);
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e);
            }
        }

        /// <summary>
        /// Submits the registration details and returns the customer profile the service finds, or
        /// an entity carrying ErrorCode and ErrorMessage.
        /// </summary>
        public async Task<CustInfoBusEntity> VerifyInfoRegister(RegisterInfoEntity registerInfo)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    //Sim mode
                    await Task.Delay(1000);

                    // In sim mode the last character of CitizenID picks the outcome:
                    // "1234567890123" ends in '3' and returns the sample profile, while one ending
                    // in '9' returns error "9999". An empty CitizenID makes Last throw
                    // InvalidOperationException, and a null one throws NullReferenceException;
                    // both go to the catch.
                    if (!string.Equals(registerInfo.CitizenID.ToCharArray().Last(), '9'))
                    {
                        // Sample profile with Thai and English names, e-mail, OTP mobile number
                        // and MobileCountryID 231, used when the sim check passes.
                        return new CustInfoBusEntity()
                        {
                            FirstNameTH = "โหมดซิม",
                            LastNameTH = "มูเลชั่น",
                            FirstNameEN = "ModeSim",
                            LastNameEN = "Mulation",
                            Email = "sim@mulation.example",
                            MobileNoOTP = "0812345678",
                            MobileCountryID = 231,
                        };
                    }
                    else
                    {
                        return new CustInfoBusEntity()
                        {
                            ErrorCode = "9999",
                            ErrorMessage = "Mode Sim Error"
                        };
                    }
                }

                string method = "VerifyInfoRegister";
                // The whole RegisterInfoEntity goes in under one key instead of being split into
                // separate parameters.
                Dictionary<string, object> inputParam = new Dictionary<string, object>{
                    {"RegisterInfo", registerInfo },
                };

                var responseStr = await SendJsonRequestAsync(URL_REGISTER_MICRO_SERVICE,
                    method, inputParam,
                    true, true);

                return this.DeserializeObject<CustInfoBusEntity>(responseStr);
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<CustInfoBusEntity>(e);
            }
        }

        /// <summary>
        /// Confirms registration by sending the e-mail and the profile image as a Base64 string;
        /// GetOTPRefRegister sends the same two keys and differs only in its method name and result
        /// type.
        /// </summary>
        public async Task<ResultEntity> ConfirmRegisterAccount(string email, string profileImageBase64)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    //Sim mode
                    await Task.Delay(1000);
                    // The canned confirmation fills ResultID and ResultValue as well as Result,
                    // for code that reads those fields after success.
                    return new ResultEntity() { ResultID = "R170712000002", ResultValue = "1", Result = true };
                }

                string method = "ConfirmRegisterAccount";
                var inputParam = new Dictionary<string, object>
                {
                    { "Email", email },
                    { "ProfileImage", profileImageBase64}
                };

                var responseStr = await SendJsonRequestAsync(URL_REGISTER_MICRO_SERVICE,
                    method, inputParam,
                    true, true);

                return this.DeserializeObject<ResultEntity>(responseStr);
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e);
            }
        }

        /// <summary>
        /// Requests an OTP for registration with the same e-mail and image payload and returns an
        /// MngAccOTPEntity holding the OTP reference and the mobile number.
        /// </summary>
        public async Task<MngAccOTPEntity> GetOTPRefRegister(string email, string profileImageBase64)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    //Sim mode
                    await Task.Delay(1000);
                    return new MngAccOTPEntity() { OTPRefNo = "1234", MobileNo = "0812345678" };
                }

                string method = "GetOTPRefRegister";
                var inputParam = new Dictionary<string, object>
                {
                    { "Email", email },
                    { "ProfileImage", profileImageBase64}
                };

                var responseStr = await SendJsonRequestAsync(URL_REGISTER_MICRO_SERVICE,
                    method, inputParam,
                    true, true);

                return this.DeserializeObject<MngAccOTPEntity>(responseStr);
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<MngAccOTPEntity>(e);
            }
        }

        /// <summary>
        /// Checks the registration OTP and returns the account list; unlike
        /// CheckOTPChangeMobileNoAuthen, the caller builds the string array and it is sent
        /// unchanged under "OTP".
        /// </summary>
        public async Task<BrasaRex.DTO.AccountList> CheckOTPRegister(string[] otp)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    //Sim mode
                    await Task.Delay(1000);
                    // The sim list holds twenty accounts: five Saving, seven Current, two eSaving
                    // and six MutualFund. Three of them have an empty AccNickName, so both named
                    // and unnamed accounts appear.
                    return new AccountList
                    {
                        Account = new List<AccountEntity>
                        {
                            new AccountEntity { AccNo = "1234567890", AccNickName = "", AccType=AccountType.Saving },
                            new AccountEntity { AccNo = "1234567891", AccNickName = "1234567891n", AccType=AccountType.Saving },
                            new AccountEntity { AccNo = "1234567892", AccNickName = "1234567892n", AccType=AccountType.Saving },
                            new AccountEntity { AccNo = "1234567893", AccNickName = "1234567893n", AccType=AccountType.Saving },
                            new AccountEntity { AccNo = "1234567894", AccNickName = "", AccType=AccountType.Saving },
                            new AccountEntity { AccNo = "1234567895", AccNickName = "1234567895n", AccType=AccountType.Current },
                            new AccountEntity { AccNo = "1234567896", AccNickName = "1234567896n", AccType=AccountType.Current },
                            new AccountEntity { AccNo = "1234567897", AccNickName = "1234567897n", AccType=AccountType.Current },
                            new AccountEntity { AccNo = "1234567898", AccNickName = "", AccType=AccountType.Current },
                            new AccountEntity { AccNo = "1234567899", AccNickName = "1234567899n", AccType=AccountType.Current },
                            new AccountEntity { AccNo = "1234567800", AccNickName = "1234567800n", AccType=AccountType.Current },
                            new AccountEntity { AccNo = "1234567801", AccNickName = "1234567801n", AccType=AccountType.Current },
                            new AccountEntity { AccNo = "1234567802", AccNickName = "1234567802n", AccType=AccountType.eSaving },
                            new AccountEntity { AccNo = "1234567803", AccNickName = "1234567803n", AccType=AccountType.eSaving },
                            new AccountEntity { AccNo = "1234567804", AccNickName = "1234567804n", AccType=AccountType.MutualFund },
                            new AccountEntity { AccNo = "1234567805", AccNickName = "1234567805n", AccType=AccountType.MutualFund },
                            new AccountEntity { AccNo = "1234567806", AccNickName = "1234567806n", AccType=AccountType.MutualFund },
                            new AccountEntity { AccNo = "1234567807", AccNickName = "1234567807n", AccType=AccountType.MutualFund },
                            new AccountEntity { AccNo = "1234567808", AccNickName = "1234567808n", AccType=AccountType.MutualFund },
                            new AccountEntity { AccNo = "1234567809", AccNickName = "1234567809n", AccType=AccountType.MutualFund },
                        }
                    };
                }

                string method = "CheckOTPRegister";
                var inputParam = new Dictionary<string, object>
                {
                    { "OTP", otp}
                };

                var responseStr = await SendJsonRequestAsync(URL_REGISTER_MICRO_SERVICE,
                    method, inputParam,
                    true, true);

                return this.DeserializeObject<AccountList>(responseStr);
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<AccountList>(e);
            }
        }

        /// <summary>
        /// Variant of the registration OTP check under the method name "CheckOTPRegisterBELNERIO";
        /// it sends the same "OTP" array but expects only a ResultEntity, not an account list.
        /// </summary>
        public async Task<ResultEntity> CheckOTPRegisterBELNERIO(string[] otp)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    //Sim mode
                    await Task.Delay(1000);
                    return new ResultEntity() { Result = true };
                }

                string method = "CheckOTPRegisterBELNERIO";
                var inputParam = new Dictionary<string, object>
                {
                    { "OTP", otp}
                };

                var responseStr = await SendJsonRequestAsync(URL_REGISTER_MICRO_SERVICE,
                    method, inputParam,
                    true, true);

                return this.DeserializeObject<ResultEntity>(responseStr);
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e);
            }
        }

        /// <summary>
        /// Sends the accounts the user picked as one comma-separated string of account numbers, not
        /// as a list of objects.
        /// </summary>
        public async Task<ResultEntity> SelectProduct(List<AccountEntity> selectAccountList)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    //Sim mode
                    await Task.Delay(1000);
                    return new ResultEntity() { Result = true };
                }

                string method = "SelectProduct";
                var inputParam = new Dictionary<string, object>
                {
                    { "SelectAccountList", string.Join(",", selectAccountList.Select(x => x.AccNo.GetValueOrDefault("").Trim())) }
                };

                var responseStr = await SendJsonRequestAsync(URL_REGISTER_MICRO_SERVICE,
                    method, inputParam,
                    true, true);

                return this.DeserializeObject<ResultEntity>(responseStr);
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e);
            }
        }

        /// <summary>
        /// Registers the PIN and returns a RegisterResultEntity carrying the identifiers and token
        /// the service sends back.
        /// </summary>
        public async Task<RegisterResultEntity> RegisterPin(string pin)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    //Sim mode
                    await Task.Delay(1000);
                    // The canned result fills Guid, Token, CustID and a CustMD5 computed from the
                    // same CustID string with ToCustMD5, so CustID and CustMD5 stay consistent in
                    // sim mode.
                    return new RegisterResultEntity() { Result = true, Guid = "sim_guid", Token = "sim_dynamictoken", CustID = "TestCustId", CustMD5 = "TestCustId".ToCustMD5() };
                }

                string method = "RegisterPin";
                var inputParam = new Dictionary<string, object>
                {
                    { "PIN", pin }
                };

                var responseStr = await SendJsonRequestAsync(URL_REGISTER_MICRO_SERVICE,
                    method, inputParam,
                    true, true);

                return this.DeserializeObject<RegisterResultEntity>(responseStr);
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<RegisterResultEntity>(e);
            }
        }

        /// <summary>
        /// Fetches the privacy notice shown during registration; no parameters are sent.
        /// </summary>
        public async Task<DTO.PDPA.PrivacyNoticeEntity> GetRegisterPrivacyNotice()
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    //Sim mode
                    await Task.Delay(1000);
                    // Sim mode returns a default-constructed notice with no properties set, so
                    // screens get an empty notice, not sample text.
                    return new DTO.PDPA.PrivacyNoticeEntity();
                }

                string method = "GetRegisterPrivacyNotice";
                var inputParam = new Dictionary<string, object>();

                var responseStr = await SendJsonRequestAsync(URL_REGISTER_MICRO_SERVICE,
                    method, inputParam,
                    true, true);

                return this.DeserializeObject<DTO.PDPA.PrivacyNoticeEntity>(responseStr);
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<DTO.PDPA.PrivacyNoticeEntity>(e);
            }
        }

        /// <summary>
        /// Reports that the registration privacy notice was displayed, with an empty parameter set,
        /// and returns the service's ResultEntity.
        /// </summary>
        public async Task<ResultEntity> ConfirmDisplayRegisterPrivacyNotice()
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    //Sim mode
                    await Task.Delay(1000);
                    return new ResultEntity() { Result = true };
                }

                string method = "ConfirmDisplayRegisterPrivacyNotice";
                // An empty dictionary is still passed, so SendJsonRequestAsync always receives a
                // parameter object even when there is nothing to send.
                var inputParam = new Dictionary<string, object>();

                var responseStr = await SendJsonRequestAsync(URL_REGISTER_MICRO_SERVICE,
                    method, inputParam,
                    true, true);

                return this.DeserializeObject<ResultEntity>(responseStr);
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e);
            }
        }
    }
}
