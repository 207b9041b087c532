/*
 * Wraps the server calls for changing a mobile number, face recognition, PIN checks, QR login and
 * OTP handling as async methods on the partial SyrorelConnection class, each returning a typed
 * entity. When PrinoMex.Current.Mode equals "sim", a method returns a fixed or randomised entity.
 * Otherwise it posts a parameter dictionary keyed by wire names and deserialises the reply. The
 * first eight methods, up to CheckPinNewDevice, post to URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE and
 * the rest to URL_REGISTER_AUTHENTICATED_SERVICE. The only state shared between methods is
 * Application.Current.Properties, so in sim mode PreChangeMobileNo must run before either confirm
 * call for its register type to affect the RefNo they return.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections.Generic;
using BrasaRex.DTO;
using Xamarin.Forms;
using Xamarin.Essentials;
using ModernHttpClient;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        #region Post

        /// <summary>
        /// Starts a mobile-number change. In sim mode the register type is stored in the
        /// application property bag so that ConfirmChangeMobileNo and ConfirmChangeMobileNoBELNERIO
        /// can read it back later. Real calls never write that key, so the link exists only in
        /// simulation.
        /// </summary>
        public async Task<ResultEntity> PreChangeMobileNo(int registerType, string mobileCountryID, string mobileNo)
        {
            // The sim branch is inside the try as well, so an exception raised while touching
            // Application.Current.Properties is returned as a failed entity like a network error.
            try
            {
                // The mode test is an ordinal, case-sensitive string comparison, so "Sim" or "SIM"
                // takes the real network path.
                if (PrinoMex.Current.Mode == "sim")
                {
                    // Stored as a string. The confirm calls compare it with "4", so changing this
                    // to store the int would make their RefNo check always false.
                    Application.Current.Properties["PreChangeMobileNoRegisterType"] = registerType.ToString();
                    // The property is written before this delay, so a confirm call started during
                    // that second already sees the new register type.
                    await Task.Delay(1000);
                    // The canned reply ignores mobileCountryID and mobileNo, so every sim call
                    // reports the same country and number whatever was entered.
                    return new ResultEntity()
                    {
                        Result = true,
                        ResultID = "Thailand (+66)",
                        ResultValue = "0812345678"
                    };
                }

                const string method = "PreChangeMobileNo";
                // The keys are the parameter names sent to the server. RegisterType goes out as an
                // int here, while the sim branch keeps only a string copy.
                IDictionary<string, object> param = new Dictionary<string, object>
                {
                    {"RegisterType", registerType},
                    {"MobileCountryID", mobileCountryID},
                    {"MobileNo", mobileNo}
                };

                // Every call follows one pattern: sim mode returns canned data after a one-second
                // delay, otherwise the named method is posted with its parameters. Any exception
                // is turned into a failed result of the same type instead of being thrown, so
                // callers must check the returned entity rather than catch.
                var result = await SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, method, param, true, true);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                // The failure comes back as the same entity type the method declares, so callers
                // get one return shape whether the call succeeded or failed.
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }


        /// <summary>
        /// Sends no parameters. The server is expected to identify the pending change from the
        /// session opened by PreChangeMobileNo.
        /// </summary>
        public async Task<OTPEntity> ConfirmChangeMobileNo()
        {
            try
            {
                // Nothing is written in this branch. It only reads the two property keys, so
                // calling it repeatedly gives the same answer until those keys change.
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // Only a stored register type of exactly "4" yields a RefNo. If
                    // PreChangeMobileNo was never called in sim mode, the key is absent and RefNo
                    // stays null.
                    var isRefNo = Application.Current.Properties.TryGetValue("PreChangeMobileNoRegisterType", out object v) && v as string == "4";
                    // The "ForgotPinVerifyUserStatus" key is written elsewhere and must hold the
                    // string "True". A boxed bool fails the "as string" cast, so RefNoType falls
                    // back to 5.
                    var isForgotPinVerifyUserStatus = Application.Current.Properties.TryGetValue("ForgotPinVerifyUserStatus", out object v2) && v2 as string == "True";
                    // For example, a stored register type "4" with ForgotPinVerifyUserStatus
                    // "True" gives RefNo "REF123456789" and RefNoType 6. A stored type "2" with no
                    // status key gives a null RefNo and RefNoType 5. OTPRefNo and MobileNo never
                    // vary.
                    return new OTPEntity()
                    {
                        RefNo = isRefNo ? "REF123456789" : null,
                        RefNoType = isForgotPinVerifyUserStatus ? 6 : 5,
                        OTPRefNo = "3536",
                        MobileNo = "0812345678"
                    };
                }

                const string method = "ConfirmChangeMobileNo";
                // An empty dictionary, not null, is passed, so this call has the same shape as the
                // ones that carry parameters.
                IDictionary<string, object> param = new Dictionary<string, object>();

                var result = await SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, method, param, true, true);
                return DeserializeObject<OTPEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<OTPEntity>(ex);
            }
        }

        /// <summary>
        /// In sim mode any OTP and reference number pass, including empty or null strings, because
        /// neither argument is read before returning success.
        /// </summary>
        public async Task<ResultEntity> CheckOTPChangeMobileNo(string otpRefNo, string otp)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    return new ResultEntity()
                    {
                        Result = true
                    };
                }

                const string method = "CheckOTPChangeMobileNo";
                // Both values travel as one two-element array under the single key "OTP", with the
                // reference number at index 0 and the code at index 1. Swapping the arguments
                // swaps their positions in the request.
                IDictionary<string, object> param = new Dictionary<string, object>
                {
                    { "OTP", new string[] { otpRefNo, otp } }
                };

                var result = await SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, method, param, true, true);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Sim mode returns the same canned answer as ConfirmChangeMobileNo, and confirmFlag is
        /// ignored there. The two blocks have to be edited together to stay consistent.
        /// </summary>
        public async Task<OTPEntity> ConfirmChangeMobileNoBELNERIO(bool confirmFlag)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // These reads use the same keys and compared strings as ConfirmChangeMobileNo.
                    // A change to a key or a value there needs the same change here, or the two
                    // confirm paths diverge in simulation.
                    var isRefNo = Application.Current.Properties.TryGetValue("PreChangeMobileNoRegisterType", out object v) && v as string == "4";
                    var isForgotPinVerifyUserStatus = Application.Current.Properties.TryGetValue("ForgotPinVerifyUserStatus", out object v2) && v2 as string == "True";
                    return new OTPEntity()
                    {
                        RefNo = isRefNo ? "REF123456789" : null,
                        RefNoType = isForgotPinVerifyUserStatus ? 6 : 5,
                        OTPRefNo = "3536",
                        MobileNo = "0812345678"
                    };
                }
                const string method = "ConfirmChangeMobileNoBELNERIO";
                // ConfirmFlag is the only difference from ConfirmChangeMobileNo on the real path.
                // It reaches the server as a bool under this key.
                IDictionary<string, object> param = new Dictionary<string, object>
                {
                    {"ConfirmFlag", confirmFlag}
                };

                var result = await SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, method, param, true, true);
                return DeserializeObject<OTPEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<OTPEntity>(ex);
            }
        }

        public async Task<ResultEntity> CheckVerifyCountFaceRecognition()
        {
            try
            {
                // Unlike the other sim branches this one has no delay, so it returns a completed
                // task at once.
                if (PrinoMex.Current.Mode == "sim")
                {
                    // The face-recognition count check always passes in simulation, so a flow
                    // gated on it proceeds straight to FaceRecognition.
                    return new ResultEntity()
                    {
                        Result = true,
                    };
                }

                const string method = "CheckVerifyCountFaceRecognition";
                // No parameters are sent, so the server must work out whose verification count to
                // check without anything supplied here.
                IDictionary<string, object> param = new Dictionary<string, object>();

                var result = await SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, method, param, true, true);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        public async Task<OTPEntity> FaceRecognition(string faceImage)
        {
            try
            {
                // The image argument is not looked at in sim mode, so even a null or empty image
                // gets the minute-based outcome below.
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    // Fails on even minutes and succeeds on odd ones, so both the
                    // unsuccessful-page path and the success path can be exercised. For example,
                    // 10:42 gives the error and 10:43 gives the OTP.
                    if (DateTime.Now.Minute % 2 == 0)
                    {
                        // The error entity leaves OTPRefNo and MobileNo unassigned, so a caller
                        // reading them after an unsuccessful attempt gets their defaults.
                        return new OTPEntity()
                        {
                            IsUnsuccessPage = true,
                            ErrorCode = "9999",
                            ErrorMessage = "Unsuccess Page Sim Mode Error"
                        };
                    }
                    // The success entity leaves IsUnsuccessPage and the error fields unassigned.
                    // Callers tell the two sim outcomes apart by those fields.
                    return new OTPEntity()
                    {
                        OTPRefNo = "1234",
                        MobileNo = "0812345678"
                    };
                }

                const string method = "FaceRecognition";
                // The image string is put into the request unchanged, with no size, format or null
                // check in this method.
                IDictionary<string, object> param = new Dictionary<string, object>
                {
                    {"FaceImage", faceImage}
                };

                var result = await SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, method, param, true, true);
                return DeserializeObject<OTPEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<OTPEntity>(ex);
            }
        }

        /// <summary>
        /// In sim mode no Result flag is set, only an error code. Callers therefore see this call
        /// as failed in simulation.
        /// </summary>
        public async Task<ResultEntity> LogAppSaveDataError(string custID)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // Result is not assigned here, so it keeps its default. Only ErrorCode and
                    // ErrorMessage carry information in this sim reply.
                    return new ResultEntity()
                    {
                        ErrorCode = "M0689",
                        ErrorMessage = "AppSaveDataError"
                    };
                }

                const string method = "LogAppSaveDataError";
                // custID is sent exactly as passed, so a null ID becomes a null value in the
                // dictionary rather than an exception here.
                IDictionary<string, object> param = new Dictionary<string, object>
                {
                    {"CustID", custID}
                };

                var result = await SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, method, param, true, true);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        public async Task<RegisterResultEntity> CheckPinNewDevice(string pin)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // Any PIN, right or wrong, yields this success entity in simulation, so
                    // wrong-PIN handling cannot be reached through this method in sim mode.
                    return new RegisterResultEntity()
                    {
                        Result = true,
                        Guid = "sim_guid",
                        Token = "sim_dynamictoken",
                        CustID = "TestCustId",
                        CustMD5 = ("TestCustId").ToCustMD5()
                    };
                }

                const string method = "CheckPinNewDevice";
                IDictionary<string, object> param = new Dictionary<string, object>
                {
                    {"PIN", pin}
                };

                var result = await SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, method, param, true, true);
                return DeserializeObject<RegisterResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RegisterResultEntity>(ex);
            }
        }

        public async Task<ResultEntity> SetUpTouchID(bool isEnable, string personalAuth)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // isEnable and personalAuth are ignored here, so both enabling and disabling
                    // report success in simulation.
                    return new ResultEntity()
                    {
                        Result = true,
                    };
                }

                const string method = "SetUpTouchID";
                IDictionary<string, object> param = new Dictionary<string, object>
                {
                    {"IsEnable", isEnable},
                    {"PersonalAuth", personalAuth}  
                };

                // From here on the calls use the authenticated service URL rather than the
                // register/authorize one. They are expected to run only after sign-in.
                var result = await SendJsonRequestAsync(URL_REGISTER_AUTHENTICATED_SERVICE, method, param, true, true);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        public async Task<ResultEntity> ScanQRLoginBRABEDEX(String qrValue)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // Any scanned value, including an empty string, is accepted in sim mode. No
                    // format check on the QR content happens in this method.
                    return new ResultEntity()
                    {
                        Result = true
                    };
                }

                const string method = "ScanQRLoginBRABEDEX";
                IDictionary<string, object> param = new Dictionary<string, object>
                {
                    {"ScanValue", qrValue}                  
                };

                var result = await SendJsonRequestAsync(URL_REGISTER_AUTHENTICATED_SERVICE, method, param, true, true);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        public async Task<ResultEntity> ConfirmScanQRLoginBRABEDEX()
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    // This call succeeds whether or not ScanQRLoginBRABEDEX ran first, because
                    // neither sim branch stores anything for the other to read.
                    await Task.Delay(1000);
                    return new ResultEntity()
                    {
                        Result = true
                    };
                }

                const string method = "ConfirmScanQRLoginBRABEDEX";
                // The confirmation sends an empty parameter set, so nothing from the earlier scan
                // is passed along by this method.
                IDictionary<string, object> param = new Dictionary<string, object>();

                var result = await SendJsonRequestAsync(URL_REGISTER_AUTHENTICATED_SERVICE, method, param, true, true);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        public async Task<ResultEntity> ConfirmPINScanQRLoginBRABEDEX(String pin)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // In sim mode any PIN starting with "9" simulates a locked PIN (M0293). For
                    // example, "912345" is locked and "123456" succeeds. A null PIN is treated as
                    // an empty string instead of throwing.
                    if (pin.GetValueOrDefault("").StartsWith("9"))
                    {
                        // Result is left at its default here, so callers detect the lock through
                        // ErrorCode, which comes from SyrorelConsts rather than a literal.
                        return new ResultEntity()
                        {
                            ErrorCode = SyrorelConsts.ErrorCode.OtpOrPinLocked,
                            ErrorMessage = "PIN Locked"
                        };
                    }
                    return new ResultEntity()
                    {
                        Result = true
                    };
                }

                const string method = "ConfirmPINScanQRLoginBRABEDEX";
                IDictionary<string, object> param = new Dictionary<string, object>
                {
                    {"PIN", pin}                  
                };

                var result = await SendJsonRequestAsync(URL_REGISTER_AUTHENTICATED_SERVICE, method, param, true, true);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        public async Task<UserStatusEntity> GenTicketCASAwoCardAuthen()
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // Only RefNo is set, so every other UserStatusEntity field, including
                    // UserType, keeps its default in this sim reply.
                    return new UserStatusEntity()
                    {
                        RefNo = "REF0123456789"
                    };
                }

                const string method = "GenTicketCASAwoCardAuthen";
                // No parameters are sent. Only the ticket reference in the reply matters to
                // callers of this method.
                IDictionary<string, object> param = new Dictionary<string, object>();

                var result = await SendJsonRequestAsync(URL_REGISTER_AUTHENTICATED_SERVICE, method, param, true, true);
                return DeserializeObject<UserStatusEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<UserStatusEntity>(ex);
            }
        }

        public async Task<ResultEntity> VerifyUnlockOTPAuthen(RegisterInfoEntity registerInfo)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // Sim mode reports success with an explicit "0000" code and message, unlike
                    // most sim branches, which leave the error fields unset.
                    return new ResultEntity()
                    {
                        Result = true,
                        ErrorCode = "0000",
                        ErrorMessage = "Success"
                    };
                }

                const string method = "VerifyUnlockOTPAuthen";
                IDictionary<string, object> param = new Dictionary<string, object>
                {
                    {"RegisterInfo", registerInfo}
                };

                var result = await SendJsonRequestAsync(URL_REGISTER_AUTHENTICATED_SERVICE, method, param, true, true);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        public async Task<OTPEntity> GetOTPRefNoAuthen()
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // Random.Next excludes its upper bound, so the number lies between 0 and 9998,
                    // and the "0000" format pads it to four digits. For example, 7 becomes "0007"
                    // and 123 becomes "0123", so 9999 never appears.
                    return new OTPEntity()
                    {
                        OTPRefNo = new Random().Next(0, 9999).ToString("0000"),
                        MobileNo = "0812345678"
                    };
                }

                const string method = "GetOTPRefNoAuthen";
                IDictionary<string, object> param = new Dictionary<string, object>();

                var result = await SendJsonRequestAsync(URL_REGISTER_AUTHENTICATED_SERVICE, method, param, true, true);
                return DeserializeObject<OTPEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<OTPEntity>(ex);
            }
        }

        public async Task<UserStatusEntity> GetUserTypeChangeMobile(bool hasExistingMobileNo)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // Sim mode picks UserType 7 or 3 at random, each with equal chance, so both
                    // change-mobile branches get exercised. hasExistingMobileNo is ignored here.
                    int[] possibles = { 7, 3 };
                    // The index is 0 or 1 because the upper bound is exclusive. Index 0 gives
                    // UserType 7 and index 1 gives UserType 3.
                    var i = new Random().Next(0, possibles.Length);
                    // Only UserType is filled in, so any other UserStatusEntity field a caller
                    // reads in this flow keeps its default in simulation.
                    return new UserStatusEntity()
                    {
                        UserType = possibles[i]    
                    };
                }

                // The server method is "GetUserType", not the C# method name. Renaming this
                // constant would change the request that is sent.
                const string method = "GetUserType";
                // The wire key is "ExistMobileNo", which differs from the C# parameter name, so
                // renaming either side alone would break the match.
                IDictionary<string, object> param = new Dictionary<string, object>
                {
                    {"ExistMobileNo", hasExistingMobileNo}    
                };

                var result = await SendJsonRequestAsync(URL_REGISTER_AUTHENTICATED_SERVICE, method, param, true, true);
                return DeserializeObject<UserStatusEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<UserStatusEntity>(ex);
            }
        }

        public async Task<ResultEntity> VerifyInfoForChangeMobileNoAuthen(RegisterInfoEntity registerInfo)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // This mirrors VerifyUnlockOTPAuthen's parameter shape, but its sim reply sets
                    // only Result and leaves the error fields unset.
                    return new ResultEntity()
                    {
                        Result = true
                    };
                }

                const string method = "VerifyInfoForChangeMobileNoAuthen";
                IDictionary<string, object> param = new Dictionary<string, object>
                {
                    {"RegisterInfo", registerInfo}
                };

                var result = await SendJsonRequestAsync(URL_REGISTER_AUTHENTICATED_SERVICE, method, param, true, true);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        #endregion
    }
}
