/*
 * Client calls for an account-opening and identity-check flow, plus biometric PIN and
 * privacy-consent steps, added to a partial connection class. Most methods follow one pattern.
 * When PrinoMex.Current.Mode equals "sim", the method waits a fixed delay and returns a canned
 * result without a network call. Otherwise it packs its arguments into a string-keyed dictionary,
 * sends them with SendJsonRequestAsync to one of three service URLs under a service name, and
 * deserializes the JSON reply into its return type, turning any exception into a result of that
 * type. In sim mode the shared fields ndidInvalidOtpCount and saveRequestSelfie2PollingCounter
 * carry state between calls, so the order of calls changes the canned answers.
 */
#region Using

using System;
using System.Threading.Tasks;
using System.Collections.Generic;

#endregion

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Verifies a PIN through URL_NDID_SERVICE under the name VerifyPINFlowRevokeBiometric. In
        /// sim mode only "123456" passes. Every other value increments ndidInvalidOtpCount, the
        /// same field VerifyOTPRegister uses, and a correct PIN here does not reset it.
        /// </summary>
        public async Task<DTO.ResultEntity> VerifyPINFlowRevokeBiometric(string pinPassword)
        {
            // Mode is compared with ordinal, case-sensitive string equality, so only the exact
            // value "sim" selects the canned branch. Any other value, including null, goes on to
            // the service call.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                if (pinPassword == "123456")
                {
                    return new DTO.ResultEntity
                    {
                        Result = true
                    };
                }
                else
                {
                    // Starting from 0, as CheckExistingSYRORELUser's sim branch leaves it, the
                    // first and second wrong PINs give IsUnsuccessPage false. The third wrong PIN
                    // (count 3 > 2) and every later one give true.
                    ndidInvalidOtpCount++;
                    return new DTO.ResultEntity
                    {
                        Result = false,
                        ErrorCode = "12345",
                        ErrorMessage = "Invalid PIN",
                        IsUnsuccessPage = (ndidInvalidOtpCount > 2) ? true : false
                    };
                }
            }
            // Building the payload, sending it and deserializing the reply all sit inside the try.
            // Any exception from these steps comes back as a ResultEntity from the catch instead
            // of reaching the caller.
            try
            {
                var serviceName = "VerifyPINFlowRevokeBiometric";

                // Dictionary.Add throws on a repeated key, so each key may appear once per
                // payload. Such a throw would also be caught below and returned as a result.
                IDictionary<string, object> dataToSend = new Dictionary<string, object>();
                dataToSend.Add("pinPassword", pinPassword);

                var resultJson = await SendJsonRequestAsync(URL_NDID_SERVICE, serviceName, dataToSend, true, true);
                return DeserializeObject<DTO.ResultEntity>(resultJson);
            }
            catch (Exception ex)
            {
                // CreateResultFromException is generic in the return type, which lets each method
                // here return its own DTO type on failure instead of a shared error type.
                return await CreateResultFromException<DTO.ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Sends the biometric on/off flag as isEnable to URL_NDID_SERVICE. The sim branch ignores
        /// isEnable and always reports Result false with code "9999", so enabling and disabling
        /// look the same in sim mode.
        /// </summary>
        public async Task<DTO.ResultEntity> UpdateStatusBiometric( bool isEnable)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new DTO.ResultEntity
                {
                    Result = false,
                    ErrorCode = "9999",
                    ErrorMessage = "Success"
                };
            }
            try
            {
                var serviceName = "UpdateStatusBiometric";

                IDictionary<string, object> dataToSend = new Dictionary<string, object>();
                dataToSend.Add("isEnable", isEnable);

                var resultJson = await SendJsonRequestAsync(URL_NDID_SERVICE, serviceName, dataToSend, true, true);
                return DeserializeObject<DTO.ResultEntity>(resultJson);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Makes no service call and never reads the mode. In every mode it waits 300 ms and
        /// returns Result true with code "0000".
        /// </summary>
        public async Task<DTO.ResultEntity> CheckStatusBiometric()
        {
            await Task.Delay(300);
            return new DTO.ResultEntity
            {
                Result = true,
                ErrorCode = "0000",
                ErrorMessage = "Success"
            };
           
        }

        /// <summary>
        /// Fetches the privacy notice for a flow from URL_NDID_SERVICE as GetPrivacyNoticePDPA. The
        /// sim branch waits 2000 ms and returns ShowStatus true with a notice whose Thai and
        /// English header and body strings carry inline layout tags such as middle, b, size and n.
        /// </summary>
        public async Task<DTO.NDID.ShowResultEntity> NDIDGetPrivacyNotice(Views.NDID.NDIDPDPAHelper.NDIDFlowName FlowName)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                return new DTO.NDID.ShowResultEntity
                {
                    ShowStatus = true,
                    ErrorCode = "0000",
                    PrivacyNotice = new DTO.NDID.PrivacyNoticeEntity
                    {
                        PrivacyNoticeID = 1,
                        Version = "2.0.0",
                        HeaderSyrorelTH = "<middle><b><size=28>การจัดการข้อมูลส่วนบุคคล</size></b></middle>",
                        HeaderSyrorelEN = "<middle><b><size=28>Privacy Notice</size></b></middle>",
                        BodySyrorelTH = "<middle><size=14>ธนาคารตระหนักถึงความสำคัญของข้อมูลส่วนบุคคลของท่าน และธนาคารจะมุ่งมั่นรักษาความเป็นส่วนตัว ความปลอดภัยของข้อมูลส่วนบุคคลของท่านไว้เป็นอย่างดี เพื่อให้มั่นใจได้ว่าข้อมูลดังกล่าวจะถูกเก็บรวบรวม ใช้หรือเปิดเผยอย่างถูกต้องตามกฎหมายสามารถอ่านประกาศการคุ้มครองข้อมูลส่วนบุคคลของธนาคารได้ที่เว็บไซต์<n><b>www.bank.example/pdpa/privacy-notice-th</b></size></middle>",
                        BodySyrorelEN = "<middle><size=14>Bank...<n><b>www.bank.example/...</b></size></middle>",
                        LinkTH = "www.bank.example/pdpa/privacy-notice-th",
                        LinkEN = "www.bank.example/pdpa/privacy-notice-th"
                    }
                };
            }
            try
            {
                var serviceName = "GetPrivacyNoticePDPA";

                IDictionary<string, object> dataToSend = new Dictionary<string, object>();
                // The enum goes out as its member name via ToString, so renaming an NDIDFlowName
                // member changes the value the service receives.
                dataToSend.Add("FlowName", FlowName.ToString());

                var resultJson = await SendJsonRequestAsync(URL_NDID_SERVICE, serviceName, dataToSend, true, true);
                return DeserializeObject<DTO.NDID.ShowResultEntity>(resultJson);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.NDID.ShowResultEntity>(ex);
            }
        }

        /// <summary>
        /// Reads the consent state for a flow via GetConsentPDPA. Unlike the other sim branches,
        /// this one has no delay and gives ConsentResult false with code "0000"; the async method
        /// still returns a completed Task.
        /// </summary>
        public async Task<DTO.NDID.ConsentResultEntity> NDIDGetConsent(Views.NDID.NDIDPDPAHelper.NDIDFlowName FlowName)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new DTO.NDID.ConsentResultEntity
                {
                    ConsentResult = false,
                    ErrorCode = "0000"
                };
            }
            try
            {
                var serviceName = "GetConsentPDPA";

                IDictionary<string, object> dataToSend = new Dictionary<string, object>();
                dataToSend.Add("FlowName", FlowName.ToString());

                var resultJson = await SendJsonRequestAsync(URL_NDID_SERVICE, serviceName, dataToSend, true, true);
                return DeserializeObject<DTO.NDID.ConsentResultEntity>(resultJson);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.NDID.ConsentResultEntity>(ex);
            }
        }

        /// <summary>
        /// Sends ConfirmDisplayPrivacyNoticePDPA for one transaction, identified by the nullable
        /// numeric ID, the GUID string and refNo, together with the flow name. The sim branch waits
        /// 2000 ms and returns Result true.
        /// </summary>
        public async Task<DTO.ResultEntity> NDIDConfirmDisplayPrivacyNotice(
            int? transactionID,
            string guidTransactionID,
            string refNo,
            Views.NDID.NDIDPDPAHelper.NDIDFlowName FlowName
            )
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                return new DTO.ResultEntity
                {
                    Result = true,
                    ErrorCode = "0000"
                };
            }
            try
            {
                var serviceName = "ConfirmDisplayPrivacyNoticePDPA";

                IDictionary<string, object> dataToSend = new Dictionary<string, object>();
                // A null transactionID is still added under its key with a null value rather than
                // being left out of the payload.
                dataToSend.Add("transactionID", transactionID);
                dataToSend.Add("guidTransactionID", guidTransactionID);
                dataToSend.Add("refNo", refNo);
                dataToSend.Add("FlowName", FlowName.ToString());

                var resultJson = await SendJsonRequestAsync(URL_NDID_SERVICE, serviceName, dataToSend, true, true);
                return DeserializeObject<DTO.ResultEntity>(resultJson);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Saves the consent choices for a transaction and flow through SaveConsentPDPA. Each entry
        /// of allConsentValue becomes one ConsentActionEntity whose ConsentTypeCode is the key and
        /// whose Action is the string "1" for true or "0" for false.
        /// </summary>
        public async Task<DTO.ResultEntity> NDIDSaveConsentPDPA(
            int? transactionID,
            string guidTransactionID,
            string refNo,
            Views.NDID.NDIDPDPAHelper.NDIDFlowName FlowName,
            IDictionary<string, bool> allConsentValue
            )
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                return new DTO.ResultEntity
                {
                    Result = true,
                    ErrorCode = "0000"
                };
            }
            try
            {
                var ConsentAction = new List<DTO.NDID.ConsentActionEntity> { };
                // Example: {"A": true, "B": false} yields [{"A", "1"}, {"B", "0"}] in the
                // dictionary's enumeration order. An empty dictionary sends an empty ConsentAction
                // list. A null dictionary throws here inside the try, so no request is sent and
                // the caller gets the result built in the catch.
                foreach (KeyValuePair<string, bool> kv in allConsentValue)
                {
                    ConsentAction.Add(new DTO.NDID.ConsentActionEntity
                    {
                        ConsentTypeCode = kv.Key,
                        Action = kv.Value == true ? "1" : "0"
                    });
                }
                var serviceName = "SaveConsentPDPA";

                IDictionary<string, object> dataToSend = new Dictionary<string, object>();
                dataToSend.Add("transactionID", transactionID);
                dataToSend.Add("guidTransactionID", guidTransactionID);
                dataToSend.Add("refNo", refNo);
                dataToSend.Add("FlowName", FlowName.ToString());
                // The whole list goes in as one object value beside the scalar fields, so the
                // service receives the consent actions as a nested collection.
                dataToSend.Add("ConsentAction", ConsentAction);

                var resultJson = await SendJsonRequestAsync(URL_NDID_SERVICE, serviceName, dataToSend, true, true);
                return DeserializeObject<DTO.ResultEntity>(resultJson);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex);
            }
        }
        /// <summary>
        /// Loads data for one account number from URL_NDID_SERVICE. The sim branch returns an
        /// AccountEntity with only ErrorCode "9999" and a message set, and no account fields.
        /// </summary>
        public async Task<DTO.AccountEntity> GetDataOfEBookBank(string account)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new DTO.AccountEntity
                {
                    ErrorCode = "9999",
                    ErrorMessage = "Success"
                };
            }
            try
            {
                var serviceName = "GetDataOfEBookBank";

                IDictionary<string, object> dataToSend = new Dictionary<string, object>();
                dataToSend.Add("account", account);

                var resultJson = await SendJsonRequestAsync(URL_NDID_SERVICE, serviceName, dataToSend, true, true);
                return DeserializeObject<DTO.AccountEntity>(resultJson);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.AccountEntity>(ex);
            }
        }
        /// <summary>
        /// Checks an application's state. From here on the registration methods use
        /// URL_NDID_UNAUTHEN_SERVICE, except the three selfie-2 calls, while the methods above use
        /// URL_NDID_SERVICE. In sim mode Result is true exactly when guidTransactionID is neither
        /// null nor empty.
        /// </summary>
        public async Task<DTO.ResultEntity> CheckRequestState(int? transactionID, string guidTransactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new DTO.ResultEntity
                {
                    Result = !string.IsNullOrEmpty(guidTransactionID)
                };
            }
            try
            {
                var serviceName = "CheckRequestState";

                IDictionary<string, object> dataToSend = new Dictionary<string, object>();
                dataToSend.Add("transactionID", transactionID);
                dataToSend.Add("guidTransactionID", guidTransactionID);

                var resultJson = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, serviceName, dataToSend, true, true);
                return DeserializeObject<DTO.ResultEntity>(resultJson);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Sends the mobile number with the transaction IDs to CheckExistingSYRORELUser. In sim
        /// mode it first sets ndidInvalidOtpCount to 0, so both the wrong-OTP and wrong-PIN counts
        /// start afresh after this check.
        /// </summary>
        public async Task<DTO.ResultEntity> CheckExistingSYRORELUser(int? transactionID, string guidTransactionID, string mobileNo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                ndidInvalidOtpCount = 0;
                // One fixed test number gets Result true with code "M0379" and a Thai message.
                // Every other number gets Result false with ResultID "123456".
                if (mobileNo == "0888888888")
                {
                    return new DTO.ResultEntity
                    {
                        Result = true,
                        ErrorCode = "M0379",
                        ErrorMessage = "ท่านเคยเป็นผู้ใช้ Dalviro Mobile App (SYROREL) มาก่อนแล้ว กรุณาเข้าสู่ระบบเพื่อทำรายการต่อ"
                    };
                }
                return new DTO.ResultEntity
                {
                    Result = false,
                    ResultID = "123456"
                };
            }
            try
            {
                var serviceName = "CheckExistingSYRORELUser";

                IDictionary<string, object> dataToSend = new Dictionary<string, object>();
                dataToSend.Add("transactionID", transactionID);
                dataToSend.Add("guidTransactionID", guidTransactionID);
                dataToSend.Add("mobileNo", mobileNo);

                var resultJson = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, serviceName, dataToSend, true, true);
                return DeserializeObject<DTO.ResultEntity>(resultJson);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Verifies the registration OTP for a transaction and mobile number. In sim mode "123456"
        /// passes. "999999" returns code "M0377" with IsUnsuccessPage true and does not touch the
        /// counter. Any other code increments ndidInvalidOtpCount.
        /// </summary>
        public async Task<DTO.ResultEntity> VerifyOTPRegister(int? transactionID, string guidTransactionID, string mobileNo, string otpPassword)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                if (otpPassword == "123456")
                {
                    return new DTO.ResultEntity
                    {
                        Result = true
                    };
                }
                else if (otpPassword == "999999")
                {
                    return new DTO.ResultEntity
                    {
                        Result = false,
                        IsUnsuccessPage = true,
                        ErrorCode = "M0377",
                        ErrorMessage = "ใบสมัครที่คุณเคยทำรายการไว้ ได้หมดเวลาทำรายการแล้ว"
                    };
                }
                else
                {
                    ndidInvalidOtpCount++;
                    // With the counter at 0 after CheckExistingSYRORELUser, wrong codes one and
                    // two return "12345". The third wrong code and every later one return
                    // SyrorelConsts.ErrorCode.OtpOrPinLocked. A correct code does not reset the
                    // count, so later wrong codes keep adding to the earlier total.
                    if (ndidInvalidOtpCount >= 3)
                    {
                        return new DTO.ResultEntity
                        {
                            Result = false,
                            ErrorCode = SyrorelConsts.ErrorCode.OtpOrPinLocked,
                            ErrorMessage = "ไม่สามารถทำรายการได้ เนื่องจากท่านกรอกรหัส OTP ผิดเกินจำนวนครั้งที่กำหนด"
                        };
                    }
                    return new DTO.ResultEntity
                    {
                        Result = false,
                        ErrorCode = "12345",
                        ErrorMessage = "Invalid OTP"
                    };
                }
            }
            try
            {
                var serviceName = "VerifyOTPRegister";

                IDictionary<string, object> dataToSend = new Dictionary<string, object>();
                dataToSend.Add("transactionID", transactionID);
                dataToSend.Add("guidTransactionID", guidTransactionID);
                dataToSend.Add("mobileNo", mobileNo);
                dataToSend.Add("otpPassword", otpPassword);

                var resultJson = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, serviceName, dataToSend, true, true);
                return DeserializeObject<DTO.ResultEntity>(resultJson);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Returns the steps of a pending application, the current step and a ConfirmFlow value.
        /// The sim list holds seven states with IDs 1, 2, 4, 5, 6, 7 and 8, so IDs are not list
        /// positions. CurrentStateID 7 matches the single Yellow entry, with Green entries before
        /// it and a Gray one after.
        /// </summary>
        public async Task<DTO.NDID.StateList> GetPendingState(int? transactionID, string guidTransactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new DTO.NDID.StateList
                {
                    States = new List<DTO.NDID.StateEntity>
                    {
                         new DTO.NDID.StateEntity
                        {
                            // In every sim entry StateNameEN repeats the Thai text, and OptionID
                            // is 1 throughout.
                            StateID = 1,
                            IconType = DTO.NDIDStateIconType.Green,
                            StateNameTH = "ถ่ายรูปบัตรประชาชน",
                            StateNameEN = "ถ่ายรูปบัตรประชาชน",
                            OptionID=1
                        },
                        new DTO.NDID.StateEntity
                        {
                            StateID = 2,
                            IconType = DTO.NDIDStateIconType.Green,
                            StateNameTH = "ถ่ายรูปเซลฟี่",
                            StateNameEN = "ถ่ายรูปเซลฟี่",
                            OptionID=1
                        },
                         new DTO.NDID.StateEntity
                        {
                            StateID = 4,
                            IconType = DTO.NDIDStateIconType.Green,
                            StateNameTH = "ตรวจสอบสถานะบัตรประชาชน",
                            StateNameEN = "ตรวจสอบสถานะบัตรประชาชน",
                            OptionID=1
                        },
                       new DTO.NDID.StateEntity
                        {
                            StateID = 5,
                            IconType = DTO.NDIDStateIconType.Green,
                            StateNameTH = "ยืนยันตัวตนผ่านโมบายแอพของธนาคารอื่น",
                            StateNameEN = "ยืนยันตัวตนผ่านโมบายแอพของธนาคารอื่น",
                            OptionID=1
                        },
                       new DTO.NDID.StateEntity
                        {
                            StateID = 6,
                            IconType = DTO.NDIDStateIconType.Green,
                            StateNameTH = "กรอกข้อมูลเพื่อเปิดบัญชี",
                            StateNameEN = "กรอกข้อมูลเพื่อเปิดบัญชี",
                            OptionID=1
                        },
                       new DTO.NDID.StateEntity
                        {
                            StateID = 7,
                            IconType = DTO.NDIDStateIconType.Yellow,
                            StateNameTH = "ตั้งรหัสผู้ใช้งาน",
                            StateNameEN = "ตั้งรหัสผู้ใช้งาน",
                            OptionID=1
                        },
                       new DTO.NDID.StateEntity
                        {
                            StateID = 8,
                            IconType = DTO.NDIDStateIconType.Gray,
                            StateNameTH = "เริ่มต้นใช้งาน",
                            StateNameEN = "เริ่มต้นใช้งาน",
                            OptionID=1
                        }
                    },
                    CurrentStateID = 7,
                    ConfirmFlow = 1
                };
            }
            try
            {
                var serviceName = "GetPendingState";

                IDictionary<string, object> dataToSend = new Dictionary<string, object>();
                dataToSend.Add("transactionID", transactionID);
                dataToSend.Add("guidTransactionID", guidTransactionID);

                var resultJson = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, serviceName, dataToSend, true, true);
                return DeserializeObject<DTO.NDID.StateList>(resultJson);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.NDID.StateList>(ex);
            }
        }

        /// <summary>
        /// Fetches product details by ID. The sim branch echoes productID back and fills only the
        /// two detail URLs.
        /// </summary>
        public async Task<DTO.NDID.ProductEntity> GetProduct(int productID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new DTO.NDID.ProductEntity
                {
                    ProductID = productID,
                    ProductDetailUrlTH = "https://www.yahoo.com",
                    ProductDetailUrlEN = "https://www.yahoo.com",
                };
            }
            try
            {
                var serviceName = "GetProduct";

                IDictionary<string, object> dataToSend = new Dictionary<string, object>();
                dataToSend.Add("productID", productID);

                var resultJson = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, serviceName, dataToSend, true, true);
                return DeserializeObject<DTO.NDID.ProductEntity>(resultJson);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.NDID.ProductEntity>(ex);
            }
        }

        /// <summary>
        /// Sends an empty payload, so only the service name identifies the request. The sim branch
        /// returns a ResultEntity with no fields assigned, leaving each at the default its type
        /// gives.
        /// </summary>
        public async Task<DTO.ResultEntity> ServiceAvailable()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new DTO.ResultEntity
                {

                };
            }
            try
            {
                var serviceName = "ServiceAvailable";

                IDictionary<string, object> dataToSend = new Dictionary<string, object>();

                var resultJson = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, serviceName, dataToSend, true, true);
                return DeserializeObject<DTO.ResultEntity>(resultJson);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Records an application for productID under a transaction. For every input, its sim
        /// branch returns failure with code "M0612" and IsUnsuccessPage true.
        /// </summary>
        public async Task<DTO.ResultEntity> SaveRequestApply(int? transactionID, int productID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new DTO.ResultEntity
                {
                    Result = false,
                    ErrorCode = "M0612",
                    ErrorMessage = "โปรดทำการอัพเดท SYROREL ให้เป็นเวอร์ชั่นล่าสุด เพื่อใช้งานเมนูนี้",
                    IsUnsuccessPage = true
                };
            }
            try
            {
                var serviceName = "SaveRequestApply";

                IDictionary<string, object> dataToSend = new Dictionary<string, object>();
                dataToSend.Add("transactionID", transactionID);
                dataToSend.Add("productID", productID);

                var resultJson = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, serviceName, dataToSend, true, true);
                return DeserializeObject<DTO.ResultEntity>(resultJson);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Uploads the ID card's citizen ID, dates, names and two images, all passed as strings.
        /// The sim branch returns an empty ResultEntity.
        /// </summary>
        public async Task<DTO.ResultEntity> SaveRequestIDCard(int? transactionID, string guidTransactionID, string citizenID, string dateOfBirthEN, string dateOfBirthTH, string idCardImage, string idCardFaceImage, string firstNameEN, string lastNameEN, string fullNameEN)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new DTO.ResultEntity
                {

                };
            }
            // SetTimeOut(300.0) is called inside the try, so the finally below puts the default
            // back on every exit path, including an exception handled by the catch. Without the
            // finally, whatever SetTimeOut changed would not be put back.
            try
            {
                // set timeout
                this.SetTimeOut(300.0);

                var serviceName = "SaveRequestIDCard";

                IDictionary<string, object> dataToSend = new Dictionary<string, object>();
                dataToSend.Add("transactionID", transactionID);
                dataToSend.Add("guidTransactionID", guidTransactionID);
                dataToSend.Add("citizenID", citizenID);
                dataToSend.Add("dateOfBirthEN", dateOfBirthEN);
                dataToSend.Add("dateOfBirthTH", dateOfBirthTH);
                dataToSend.Add("idCardImage", idCardImage);
                dataToSend.Add("idCardFaceImage", idCardFaceImage);
                dataToSend.Add("firstNameEN", firstNameEN);
                dataToSend.Add("lastNameEN", lastNameEN);
                dataToSend.Add("fullNameEN", fullNameEN);

                var resultJson = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, serviceName, dataToSend, true, true);
                return DeserializeObject<DTO.ResultEntity>(resultJson);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex);
            }
            finally
            {
                // The finally runs after the return value or the catch's result is produced and
                // before the returned task completes, so the default timeout is back before the
                // caller resumes.
                this.SetDefaultTimeOut();
            }
        }

        /// <summary>
        /// Uploads the first selfie image for a transaction, using the same raised-timeout pattern
        /// as SaveRequestIDCard. The sim branch returns an empty ResultEntity.
        /// </summary>
        public async Task<DTO.ResultEntity> SaveRequestSelfie1(int? transactionID, string guidTransactionID, string selfieFaceImage1)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new DTO.ResultEntity
                {

                };
            }
            try
            {
                // set timeout
                this.SetTimeOut(300.0);

                var serviceName = "SaveRequestSelfie1";

                IDictionary<string, object> dataToSend = new Dictionary<string, object>();
                dataToSend.Add("transactionID", transactionID);
                dataToSend.Add("guidTransactionID", guidTransactionID);
                dataToSend.Add("selfieFaceImage1", selfieFaceImage1);

                var resultJson = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, serviceName, dataToSend, true, true);

                // reset timeout
                this.SetDefaultTimeOut();

                // On success, SetDefaultTimeOut has already run before this line, and the finally
                // runs it again. On an exception, only the finally restores it.
                return DeserializeObject<DTO.ResultEntity>(resultJson);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex);
            }
            finally
            {
                this.SetDefaultTimeOut();
            }
        }

        /// <summary>
        /// Starts the second selfie step on URL_NDID_OPENACCOUNT_SERVICE. The parameter named
        /// selfieFaceImage1 is sent under the key selfieFaceImage2. Here and in
        /// SaveRequestSelfie2Interval, the fourth SendJsonRequestAsync argument is false, where the
        /// other calls in this class pass true.
        /// </summary>
        public async Task<DTO.ResultEntity> SaveRequestSelfie2(int? transactionID, string guidTransactionID, string selfieFaceImage1)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                // Resetting the polling counter makes each sim call begin a fresh sequence for
                // SaveRequestSelfie2Interval. The call itself then returns Result false with code
                // "X09".
                saveRequestSelfie2PollingCounter = 0;
                return new DTO.ResultEntity
                {
                    Result = false,
                    ErrorCode = "X09"
                };
            }
            try
            {
                // set timeout
                this.SetTimeOut(300.0);

                var serviceName = "SaveRequestSelfie2";

                IDictionary<string, object> dataToSend = new Dictionary<string, object>();
                dataToSend.Add("transactionID", transactionID);
                dataToSend.Add("guidTransactionID", guidTransactionID);
                dataToSend.Add("selfieFaceImage2", selfieFaceImage1);

                var resultJson = await SendJsonRequestAsync(URL_NDID_OPENACCOUNT_SERVICE, serviceName, dataToSend, false, true);
                return DeserializeObject<DTO.ResultEntity>(resultJson);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex);
            }
            finally
            {
                this.SetDefaultTimeOut();
            }
        }

        /// <summary>
        /// Polls the outcome of the second selfie step by transaction ID alone, with the raised
        /// timeout and its reset in the finally.
        /// </summary>
        public async Task<DTO.ResultEntity> SaveRequestSelfie2Interval(int? transactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                saveRequestSelfie2PollingCounter++;
                // After SaveRequestSelfie2 sets the counter to 0, polls one to four see counts 1
                // to 4 and get only ResultID "1". Poll five and every later poll get Result true,
                // ResultID "9" and code "0000". Without that reset, the counter keeps growing, so
                // every poll returns the finished result.
                if (saveRequestSelfie2PollingCounter < 5)
                {
                    return new DTO.ResultEntity
                    {
                        ResultID = "1"
                    };
                }
                return new DTO.ResultEntity
                {
                    Result = true,
                    ResultID = "9",
                    ErrorCode = "0000",
                    ErrorMessage = "",
                };
            }
            
            try
            {
                // set timeout
                this.SetTimeOut(300.0);

                var serviceName = "SaveRequestSelfie2Interval";

                IDictionary<string, object> dataToSend = new Dictionary<string, object>();
                dataToSend.Add("transactionID", transactionID);
                var resultJson = await SendJsonRequestAsync(URL_NDID_OPENACCOUNT_SERVICE, serviceName, dataToSend, false, true);
                return DeserializeObject<DTO.ResultEntity>(resultJson);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex);
            }
            finally
            {
                this.SetDefaultTimeOut();
            }
        }

        /// <summary>
        /// Sends a selfie under the key selfieFaceImage2 to VerifySelfie2 on
        /// URL_NDID_OPENACCOUNT_SERVICE, like SaveRequestSelfie2 but with true as the fourth
        /// SendJsonRequestAsync argument. The sim branch waits 2000 ms and returns Result true.
        /// </summary>
        public async Task<DTO.ResultEntity> VerifySelfie2(int? transactionID, string guidTransactionID, string selfieFaceImage1)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                return new DTO.ResultEntity
                {
                    Result = true
                };
            }
            try
            {
                // set timeout
                this.SetTimeOut(300.0);

                var serviceName = "VerifySelfie2";

                IDictionary<string, object> dataToSend = new Dictionary<string, object>();
                dataToSend.Add("transactionID", transactionID);
                dataToSend.Add("guidTransactionID", guidTransactionID);
                dataToSend.Add("selfieFaceImage2", selfieFaceImage1);

                var resultJson = await SendJsonRequestAsync(URL_NDID_OPENACCOUNT_SERVICE, serviceName, dataToSend, true, true);
                return DeserializeObject<DTO.ResultEntity>(resultJson);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex);
            }
            finally
            {
                this.SetDefaultTimeOut();
            }
        }

        /// <summary>
        /// Fetches the customer profile for a transaction as an RPRequestEntity. The sim profile is
        /// fixed data that ignores both arguments.
        /// </summary>
        public async Task<DTO.NDID.RPRequestEntity> GetCustomerProfile(int? transactionID, string guidTransactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new DTO.NDID.RPRequestEntity
                {
                    CustomerCitizenID = "1234567890123",
                    CustomerTitleTH = "นส.",
                    CustomerFirstNameTH = "สมหญิง",
                    CustomerLastNameTH = "ใจดี",
                    CustomerFirstNameEN = "Miss Somying",
                    CustomerLastNameEN = "Jaidee",
                    CustomerDOB = new DateTime(1993, 9, 18),
                    CustomerCardExpiredDate = new DateTime(2018, 12, 31),
                    LaserID = "123456789012",
                    CustomerGender = "FEMALE",
                    Nationality = "ไทย"
                };
            }

            try
            {
                var serviceName = "GetCustomerProfile";

                IDictionary<string, object> dataToSend = new Dictionary<string, object>();
                dataToSend.Add("transactionID", transactionID);
                dataToSend.Add("guidTransactionID", guidTransactionID);

                var resultJson = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, serviceName, dataToSend, true, true);
                return DeserializeObject<DTO.NDID.RPRequestEntity>(resultJson);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.NDID.RPRequestEntity>(ex);
            }
        }

        /// <summary>
        /// Sends profile fields, with the birth and card-expiry dates as preformatted Thai strings,
        /// and deserializes the reply as an RPRequestEntity. In sim mode the arguments are ignored,
        /// so the returned CustomerCitizenID need not match the citizenID sent.
        /// </summary>
        public async Task<DTO.NDID.RPRequestEntity> CheckAndSaveCustomerProfile(int? transactionID, string guidTransactionID, string citizenID, string titleTH, string firstNameTH, string lastNameTH, string dateOfBirthTH, string cardExpiredDateTH, string laser)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new DTO.NDID.RPRequestEntity
                {
                    CustomerCitizenID = "3469900000000",
                    CustomerTitleTH = "นาย",
                    CustomerFirstNameTH = "ทดสอบ",
                    CustomerLastNameTH = "ทดสอบสกุล",
                    CustomerDOB = new DateTime(1990, 12, 31),
                    CustomerCardExpiredDate = new DateTime(2018, 12, 31)
                };
            }

            try
            {
                var serviceName = "CheckAndSaveCustomerProfile";

                IDictionary<string, object> dataToSend = new Dictionary<string, object>();
                dataToSend.Add("transactionID", transactionID);
                dataToSend.Add("guidTransactionID", guidTransactionID);
                dataToSend.Add("citizenID", citizenID);
                dataToSend.Add("titleTH", titleTH);
                dataToSend.Add("firstNameTH", firstNameTH);
                dataToSend.Add("lastNameTH", lastNameTH);
                dataToSend.Add("dateOfBirthTH", dateOfBirthTH);
                dataToSend.Add("cardExpiredDateTH", cardExpiredDateTH);
                dataToSend.Add("laser", laser);

                var resultJson = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, serviceName, dataToSend, true, true);
                return DeserializeObject<DTO.NDID.RPRequestEntity>(resultJson);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.NDID.RPRequestEntity>(ex);
            }
        }

        /// <summary>
        /// Sends InActiveRequestRegister for a transaction, with flow passed as a plain int. In sim
        /// mode Result is true only when guidTransactionID is non-empty, the same rule as
        /// CheckRequestState.
        /// </summary>
        public async Task<DTO.ResultEntity> InActiveRequestRegister(int? transactionID, string guidTransactionID, int flow)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new DTO.ResultEntity
                {
                    Result = !string.IsNullOrEmpty(guidTransactionID)
                };
            }
            try
            {
                var serviceName = "InActiveRequestRegister";

                IDictionary<string, object> dataToSend = new Dictionary<string, object>();
                dataToSend.Add("transactionID", transactionID);
                dataToSend.Add("guidTransactionID", guidTransactionID);
                dataToSend.Add("flow", flow);

                var resultJson = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, serviceName, dataToSend, true, true);
                return DeserializeObject<DTO.ResultEntity>(resultJson);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex);
            }
        }
    }
}
