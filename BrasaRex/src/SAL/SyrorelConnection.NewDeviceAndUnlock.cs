/*
 * Wraps actions of the register, authenticate and authorize service that handle a new device,
 * unlocking, activating, resetting the PIN and changing the mobile number. Each method puts its
 * arguments in a parameter dictionary and sends it with an action name to
 * URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE through SendJsonRequestAsync. DeserializeObject then turns
 * the JSON reply into the method's entity type. When PrinoMex.Current.Mode is "sim", each method
 * waits one second and returns a fixed or builder-made result without contacting the service. Some
 * methods add SyrorelIdentity.Current.CustIdMd5, read at call time, and any exception is passed to
 * CreateResultFromException, whose result is returned in its place.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BrasaRex.DTO;
using System.Net.Http;
using Newtonsoft.Json.Serialization;
using Xamarin.Essentials;
using BrasaRex.LocalData;
using BrasaRex.AppHelper;
using SkiaSharp;
using Newtonsoft.Json.Linq;
using BrasaRex.Van;


namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Returns the user's type and status for an account and citizen ID on a new device. In sim
        /// mode the result comes from ModeSimResponseBuilder, keyed by accInfo, and echoes both
        /// arguments. It carries a random OTP reference, because Random.Next excludes its upper
        /// bound and gives 0 to 9998; the "0000" format pads it to four digits, so 42 becomes
        /// "0042".
        /// </summary>
        public async Task<NewDeviceOTPEntity> VerifyUserStatusForNewDevice(string accInfo, string citizenID)
        {
            try
            {
                // The comparison is exact and case-sensitive, so "Sim", an empty string or null
                // all take the network path below.
                if (PrinoMex.Current.Mode == "sim")
                {
                    // Waits one second before answering, so the simulated call still completes
                    // asynchronously, as the real one does.
                    await Task.Delay(1000);

                    // The builder chooses the simulated status from accInfo alone; citizenID does
                    // not affect which case is returned.
                    var _modeSimUserStatus = ModeSimResponseBuilder.GetModeSimGetUserStatus(accInfo);
                    return new NewDeviceOTPEntity
                    {
                        UserType = _modeSimUserStatus.UserType,
                        UserStatus = _modeSimUserStatus.UserStatus,
                        AccInfo = accInfo,
                        CitizenID = citizenID,
                        OTPRefNo = new Random().Next(0, 9999).ToString("0000"),
                        MobileNo = "0812345678",
                        ErrorCode = _modeSimUserStatus.ErrorCode,
                        ErrorMessage = _modeSimUserStatus.ErrorMessage,
                        IsUnsuccessPage = _modeSimUserStatus.IsUnsuccessPage,
                        IsBRABEDEXUser = _modeSimUserStatus.IsFirstLoginWithBrabedex,
                        IsGotoSelfie = _modeSimUserStatus.IsGotoSelfie
                    };
                }


                var actionName = "VerifyUserStatusForNewDevice";
                // These keys are the field names the service receives, so renaming them changes
                // the request the server sees.
                IDictionary<string, Object> parameters = new Dictionary<string, Object>
                {
                    { "AccInfo", accInfo },
                    { "CitizenID", citizenID }
                };
                // Every call in this class passes true as the last argument of
                // SendJsonRequestAsync; the raw reply string is then parsed by DeserializeObject.
                string requestResult = await this.SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, actionName, parameters, true);
                return this.DeserializeObject<NewDeviceOTPEntity>(requestResult);
            }
            catch (Exception ex)
            {
                // Failures while sending, awaiting or parsing all end here, and the method returns
                // an entity of the declared type built from the exception.
                return await CreateResultFromException<NewDeviceOTPEntity>(ex);
            }
        }

        /// <summary>
        /// A variant of the status check that identifies the user by citizen ID, birth date,
        /// postcode and mobile number instead of account details.
        /// </summary>
        public async Task<NewDeviceOTPEntity> VerifyUserStatusForNewDeviceBELNERIOCheckMobileNo(string citizenID, string dateOfBirth, string postcode, string mobileNo)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    // Here the simulated status is keyed by postcode, and dateOfBirth and mobileNo
                    // are ignored in sim mode. IsGotoSelfie is not set, so it keeps its default
                    // value.
                    var _modeSimUserStatus = ModeSimResponseBuilder.GetModeSimGetUserStatus(postcode);
                    return new NewDeviceOTPEntity
                    {
                        UserType = _modeSimUserStatus.UserType,
                        UserStatus = _modeSimUserStatus.UserStatus,
                        Postcode = postcode,
                        CitizenID = citizenID,
                        OTPRefNo = new Random().Next(0, 9999).ToString("0000"),
                        MobileNo = "0812345678",
                        ErrorCode = _modeSimUserStatus.ErrorCode,
                        ErrorMessage = _modeSimUserStatus.ErrorMessage,
                        IsUnsuccessPage = _modeSimUserStatus.IsUnsuccessPage,
                        IsBRABEDEXUser = _modeSimUserStatus.IsFirstLoginWithBrabedex
                    };
                }


                // The action name matches the method name and is sent as is; the service selects
                // the operation by this string.
                var actionName = "VerifyUserStatusForNewDeviceBELNERIOCheckMobileNo";
                IDictionary<string, Object> parameters = new Dictionary<string, Object>
                {
                    { "CitizenID", citizenID },
                    { "DateOfBirth", dateOfBirth },
                    { "Postcode", postcode },
                    { "MobileNo", mobileNo }
                };
                string requestResult = await this.SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, actionName, parameters, true);
                return this.DeserializeObject<NewDeviceOTPEntity>(requestResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<NewDeviceOTPEntity>(ex);
            }
        }


        /// <summary>
        /// Checks registration details for an inactive user on a new device and returns customer
        /// data.
        /// </summary>
        public async Task<CustomerInfoEntity> VerifyInfoForNewDeviceInactive(RegisterInfoEntity registerInfo)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);


                    // The simulated customer is fixed, with English and Thai names, whatever
                    // registerInfo contains.
                    var customerInfo = new CustomerInfoEntity();
                    customerInfo.FirstNameEN = "Sample";
                    customerInfo.LastNameEN = "Customer";
                    customerInfo.FirstNameTH = "ทดสอบ";
                    customerInfo.LastNameTH = "ผู้ใช้งาน";
                    customerInfo.MobileNoOTP = "0800000000";
                    customerInfo.MobileNoOTP = "0891234567";
                    return customerInfo;
                }


                var actionName = "VerifyInfoForNewDeviceInactive";
                // The whole RegisterInfoEntity goes in as one value under "RegisterInfo", and its
                // fields are serialized as a nested JSON object along with the request.
                IDictionary<string, Object> parameters = new Dictionary<string, Object>
                {
                    { "RegisterInfo", registerInfo }
                };
                string requestResult = await this.SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, actionName, parameters, true);
                return this.DeserializeObject<CustomerInfoEntity>(requestResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<CustomerInfoEntity>(ex);
            }
        }

        /// <summary>
        /// Verifies registration details for a new device belonging to a BRABEDEX user.
        /// </summary>
        public async Task<OTPEntity> VerifyInfoForNewDeviceBRABEDEXUser(RegisterInfoEntity registerInfo)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    // Sim mode hands registerInfo to the shared builder after this method's own
                    // one-second delay. The unlock and activate checks use the same builder, so
                    // all three get the same kind of simulated answer.
                    return await ModeSimResponseBuilder.GetVerifyInfoResponseSim(registerInfo);
                }


                var actionName = "VerifyInfoForNewDeviceBRABEDEXUser";
                IDictionary<string, Object> parameters = new Dictionary<string, Object>
                {
                    { "RegisterInfo", registerInfo }
                };
                string requestResult = await this.SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, actionName, parameters, true);
                // The reply is parsed as NewDeviceOTPEntity even though the declared return type
                // is OTPEntity, which works because NewDeviceOTPEntity is assignable to OTPEntity.
                // The exception path below builds the same concrete type.
                return this.DeserializeObject<NewDeviceOTPEntity>(requestResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<NewDeviceOTPEntity>(ex);
            }
        }

        /// <summary>
        /// Asks the service for an OTP reference and the mobile number it belongs to.
        /// </summary>
        public async Task<OTPEntity> GetOTPRefNo()
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    // The simulated reference is four digits from 0000 to 9998, and the number is
                    // always 0812345678.
                    return new OTPEntity { OTPRefNo = new Random().Next(0, 9999).ToString("0000"), MobileNo = "0812345678" };
                }


                var actionName = "GetOTPRefNo";
                // The dictionary is empty, so the action name is the only thing that varies in
                // this request.
                IDictionary<string, Object> parameters = new Dictionary<string, Object>
                {
                };
                string requestResult = await this.SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, actionName, parameters, true);
                return this.DeserializeObject<OTPEntity>(requestResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<OTPEntity>(ex);
            }
        }

        /// <summary>
        /// Checks the details a user enters to unlock their account.
        /// </summary>
        public async Task<OTPEntity> VerifyInfoUnlockUser(RegisterInfoEntity registerInfo)
        {
            try
            {

                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    return await ModeSimResponseBuilder.GetVerifyInfoResponseSim(registerInfo);
                }


                // The action name "VerifyInfoForUnlockUser" differs from the method name, so
                // searching the service for the method name will not find it.
                var actionName = "VerifyInfoForUnlockUser";
                IDictionary<string, Object> parameters = new Dictionary<string, Object>
                {
                    { "CustMD5", SyrorelIdentity.Current.CustIdMd5 },
                    { "RegisterInfo", registerInfo }
                };
                string requestResult = await this.SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, actionName, parameters, true);
                return this.DeserializeObject<OTPEntity>(requestResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<OTPEntity>(ex);
            }
        }


        /// <summary>
        /// Requests a reference number for unlocking a CASA user without a card, in sim mode always
        /// "UU0123456789".
        /// </summary>
        public async Task<UserStatusEntity> GenTicketUnlockUserCASAwoCard()
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    return new UserStatusEntity { RefNo = "UU0123456789" };
                }


                var actionName = "GenTicketUnlockUserCASAwoCard";
                IDictionary<string, Object> parameters = new Dictionary<string, Object>
                {
                    { "CustMD5", SyrorelIdentity.Current.CustIdMd5 }
                };
                string requestResult = await this.SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, actionName, parameters, true);
                return this.DeserializeObject<UserStatusEntity>(requestResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<UserStatusEntity>(ex);
            }
        }


        /// <summary>
        /// Same request shape as the unlock check, with the customer hash and registration details,
        /// but under the activation action name.
        /// </summary>
        public async Task<OTPEntity> VerifyInfoForActivateUser(RegisterInfoEntity registerInfo)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    return await ModeSimResponseBuilder.GetVerifyInfoResponseSim(registerInfo);
                }


                var actionName = "VerifyInfoForActivateUser";
                IDictionary<string, Object> parameters = new Dictionary<string, Object>
                {
                    { "CustMD5", SyrorelIdentity.Current.CustIdMd5 },
                    { "RegisterInfo", registerInfo }
                };
                string requestResult = await this.SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, actionName, parameters, true);
                return this.DeserializeObject<OTPEntity>(requestResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<OTPEntity>(ex);
            }
        }


        /// <summary>
        /// Sends a new PIN and returns the registration result with the customer and session fields
        /// of RegisterResultEntity.
        /// </summary>
        public async Task<RegisterResultEntity> ResetPin(string pin)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    // The simulated result succeeds with fixed values. CustMD5 is made from
                    // "testCust" through the ToCustMD5 extension, so it matches the simulated
                    // CustID.
                    return new RegisterResultEntity
                    {
                        Result = true,
                        Guid = "sim_guid",
                        Token = "sim_dynamictoken",
                        CustID = "testCust",
                        CustMD5 = "testCust".ToCustMD5()
                    };
                }


                var actionName = "ResetPin";
                IDictionary<string, Object> parameters = new Dictionary<string, Object>
                {
                    { "PIN", pin }
                };
                string requestResult = await this.SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, actionName, parameters, true);
                return this.DeserializeObject<RegisterResultEntity>(requestResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RegisterResultEntity>(ex);
            }
        }


        /// <summary>
        /// Requests a reference number for the CASA flow without a card. Unlike
        /// GenTicketUnlockUserCASAwoCard it sends no customer hash, and the simulated RefNo is
        /// "REF0123456789".
        /// </summary>
        public async Task<UserStatusEntity> GenTicketCASAwoCard()
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    return new UserStatusEntity { RefNo = "REF0123456789" };
                }


                var actionName = "GenTicketCASAwoCard";
                IDictionary<string, Object> parameters = new Dictionary<string, Object>
                {
                };
                string requestResult = await this.SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, actionName, parameters, true);
                return this.DeserializeObject<UserStatusEntity>(requestResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<UserStatusEntity>(ex);
            }
        }


        /// <summary>
        /// Checks an OTP against its reference number with the service's "CheckOTP" action.
        /// </summary>
        public async Task<ResultEntity> CheckOTPAuthenAuthorize(string otpRefNo, string otp)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    // Sim mode treats "123456" as the locked case and returns Result false with
                    // OtpOrPinLocked. Any other OTP, even an empty one, returns Result true, so
                    // otp "654321" succeeds.
                    if (otp == "123456")
                    {
                        return new ResultEntity
                        {
                            Result = false,
                            ErrorCode = SyrorelConsts.ErrorCode.OtpOrPinLocked,
                            ErrorMessage = "OTP or PIN is locked due to wrong OTP and PIN attemp 3 times."
                        };
                    }
                    return new ResultEntity { Result = true };
                }


                var actionName = "CheckOTP";
                IDictionary<string, Object> parameters = new Dictionary<string, Object>
                {
                    { "OTP", new string[] { otpRefNo, otp} }
                };
                string requestResult = await this.SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, actionName, parameters, true);
                return this.DeserializeObject<ResultEntity>(requestResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }


        /// <summary>
        /// Checks the OTP step of the unlock flow, with the OTP data carried inside registerInfo.
        /// </summary>
        public async Task<ResultEntity> VerifyUnlockOTP(RegisterInfoEntity registerInfo)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    // The simulated success also fills ErrorCode "0000" and ErrorMessage
                    // "Success", unlike the other sim results that set only Result.
                    return new ResultEntity { Result = true, ErrorCode = "0000", ErrorMessage = "Success" };
                }


                var actionName = "VerifyUnlockOTP";
                IDictionary<string, Object> parameters = new Dictionary<string, Object>
                {
                    { "RegisterInfo", registerInfo }
                };
                string requestResult = await this.SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, actionName, parameters, true);
                return this.DeserializeObject<ResultEntity>(requestResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }


        /// <summary>
        /// Gets an OTP reference for an inactive CASA user without a card, identified by the
        /// customer hash from the current identity.
        /// </summary>
        public async Task<OTPEntity> GetOTPRefNoInactiveCASAwoCard()
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    // Simulated in the same way as GetOTPRefNo, with a random four-digit reference
                    // and a fixed number.
                    return new OTPEntity { OTPRefNo = new Random().Next(0, 9999).ToString("0000"), MobileNo = "0812345678" };
                }


                var actionName = "GetOTPRefNoInactiveCASAwoCard";
                IDictionary<string, Object> parameters = new Dictionary<string, Object>
                {
                    { "CustMD5", SyrorelIdentity.Current.CustIdMd5 }
                };
                string requestResult = await this.SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, actionName, parameters, true);
                return this.DeserializeObject<OTPEntity>(requestResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<OTPEntity>(ex);
            }
        }


        /// <summary>
        /// Checks registration details before the mobile number is changed. In sim mode it always
        /// succeeds without looking at registerInfo.
        /// </summary>
        public async Task<ResultEntity> VerifyInfoForChangeMobileNo(RegisterInfoEntity registerInfo)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    return new ResultEntity { Result = true };
                }


                var actionName = "VerifyInfoForChangeMobileNo";
                IDictionary<string, Object> parameters = new Dictionary<string, Object>
                {
                    { "RegisterInfo", registerInfo }
                };
                string requestResult = await this.SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, actionName, parameters, true);
                // Only ResultEntity's fields are read from the reply, so any extra data the
                // service returns is dropped.
                return this.DeserializeObject<ResultEntity>(requestResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }
    }
}
