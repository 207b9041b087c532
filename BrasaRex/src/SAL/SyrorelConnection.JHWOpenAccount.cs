/*
 * Wraps remote endpoints for an account-opening, identity-verification and debit-card flow as
 * async methods on the partial SyrorelConnection class. Each method first checks
 * PrinoMex.Current.Mode. When it is exactly "sim", the method returns a canned result after an
 * optional short delay and makes no network call. Otherwise it builds a Dictionary of named
 * parameters, posts it through SendJsonRequestAsync to one of the service base URL constants, and
 * deserializes the reply into the method's return type. In sim mode, ndidInvalidOtpCount and
 * openAccountExistingPollingCounterJHW carry state between calls, so the order in which the flow
 * calls these methods changes the mock answers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO.NDID;
using BrasaRex.DTO;
using BrasaRex.DTO.OpenAccOnline;
namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Marks a registration request inactive through InActiveRequestRegister on
        /// URL_NDID_UNAUTHEN_SERVICE, sending transactionID, guidTransactionID and flow; the
        /// outcome is entirely the deserialized ResultEntity.
        /// </summary>
        public async Task<ResultEntity> InActiveRequestRegisterJHW(int? transactionID, string guidTransactionID, int flow)
        {
            // The mode test is an exact, case-sensitive string comparison, so a value such as
            // "Sim" or "SIM" falls through to the real request.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // The mock succeeds only when a GUID is supplied: "abc" gives Result true, while
                // null or "" gives false, and no error code is set either way.
                return new ResultEntity() { Result = !string.IsNullOrEmpty(guidTransactionID) };
            }

            // Building the request, sending it and deserializing the reply all sit inside this
            // try, so a failure in any of them is handed to CreateResultFromException and its
            // result is returned instead of the exception being rethrown here; every request path
            // in this file follows the same pattern.
            try
            {
                // url holds only the endpoint name; the base address is passed to
                // SendJsonRequestAsync separately as the first argument.
                const string url = "InActiveRequestRegister";
                var parameter = new Dictionary<string, object>();
                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);
                parameter.Add("flow", flow);
                var result = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, url, parameter);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }
        /// <summary>
        /// Sends ID-card data for the existing-customer path to SaveRequestIDCardExisting on
        /// URL_NDID_SERVICE: both date-of-birth strings, the card and face images as strings, and
        /// the English name parts, all passed through as given with no checks in this method.
        /// </summary>
        public async Task<ResultEntity> SaveRequestIDCardExistingJHW(int? transactionID, string guidTransactionID, string citizenID, string dateOfBirthEN, string dateOfBirthTH, string idCardImage, string idCardFaceImage, string firstNameEN, string lastNameEN, string fullNameEN)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // The mock always reports success with ErrorCode "0000" and an empty ResultID,
                // whatever identity data is passed.
                return new ResultEntity() { ErrorCode = "0000", ErrorMessage = "Success", Result = true, ResultID = "" };
            }

            try
            {
                const string url = "SaveRequestIDCardExisting";
                var parameter = new Dictionary<string, object>();
                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);
                parameter.Add("citizenID", citizenID);
                parameter.Add("dateOfBirthEN", dateOfBirthEN);
                parameter.Add("dateOfBirthTH", dateOfBirthTH);
                parameter.Add("idCardImage", idCardImage);
                parameter.Add("idCardFaceImage", idCardFaceImage);
                parameter.Add("firstNameEN", firstNameEN);
                parameter.Add("lastNameEN", lastNameEN);
                parameter.Add("fullNameEN", fullNameEN);
                // Unlike InActiveRequestRegisterJHW, this call and most later ones target
                // URL_NDID_SERVICE rather than the unauthenticated base URL.
                var result = await SendJsonRequestAsync(URL_NDID_SERVICE, url, parameter);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// ใช้เช็คเลเซอร์ไอดี และเช็ค DOPA
        /// </summary>
        public async Task<ResultEntity> SaveLaserIDAndCheckDOPAJHW(int? transactionID, string guidTransactionID, string laserID)
        {
            // Both sim replies carry Result true and DoFatcaFlag true, so a caller has to read
            // ErrorCode to tell the mock's pass from its fail.
            if (PrinoMex.Current.Mode == "sim")
            {
                // The laser ID is lower-cased before the comparison, so "JC0123456789" and
                // "jc0123456789" both pass. A null laserID would throw here, outside the try.
                if (laserID.ToLower().Equals("jc0123456789"))
                {
                    await Task.Delay(300);
                    return new ResultEntity() { ErrorCode = "0000", ErrorMessage = "Success", Result = true, DoFatcaFlag = true };
                }

                await Task.Delay(300);
                // Any other laser ID yields ErrorCode "M0385" with the message "Not Success".
                return new ResultEntity() { ErrorCode = "M0385", ErrorMessage = "Not Success", Result = true, DoFatcaFlag = true };
            }

            try
            {
                const string url = "SaveLaserIDAndCheckDOPA";
                var parameter = new Dictionary<string, object>();
               
                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);
                parameter.Add("laserID", laserID);
                // productCode is a fixed 435 here rather than a parameter, so this endpoint is
                // always called for that product.
                parameter.Add("productCode", 435);

                var result = await SendJsonRequestAsync(URL_NDID_SERVICE, url, parameter);
               
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Submits the consent flags for the existing-customer path to SubmitConsent on
        /// URL_NDID_SERVICE with productCode 435; transactionID is a non-nullable int here, unlike
        /// most methods in this file.
        /// </summary>
        public async Task<ResultEntity> SubmitConsentExistingJHW(int transactionID, string guidTransactionID,
                    bool consentEsignature, bool consentOpenSYROREL, bool consentOpenTerm,
                    bool consentCrossSell, bool consentNDID, bool consentPrivacy)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The mock waits 10000 ms, ten seconds, far longer than the 300 ms used by the
                // other mocks, then returns ErrorCode "0000" without setting Result.
                await Task.Delay(10000);
                return new ResultEntity() { ErrorCode = "0000", ErrorMessage = "Success" };
            }

            try
            {
                const string url = "SubmitConsent";
                // consentOpenSYROREL is always sent as false by this method, whatever the caller
                // passes; the parameter value is discarded before the request is built.
                consentOpenSYROREL = false;
                var parameter = new Dictionary<string, object>();
                // Each key is added once; Dictionary.Add throws on a repeated key, and such an
                // exception would be caught below and turned into a result.
                parameter.Add("productCode", 435);

                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);
                parameter.Add("consentEsignature", consentEsignature);
                parameter.Add("consentOpenSYROREL", consentOpenSYROREL);
                parameter.Add("consentOpenTerm", consentOpenTerm);
                parameter.Add("consentCrossSell", consentCrossSell);
                parameter.Add("consentNDID", consentNDID);
                parameter.Add("consentPrivacy", consentPrivacy);
                var result = await SendJsonRequestAsync(URL_NDID_SERVICE, url, parameter);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Fetches FATCA answers for the existing-account path from GetFatcaExistingCASA with
        /// productCode 435; SaveFatcaExistingCASAJHW takes the same OpenAccountFatcaList type back
        /// as fatcaData.
        /// </summary>
        public async Task<OpenAccountFatcaList> GetFatcaExistingCASAJHW(int? transactionID, string guidTransactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // The mock ignores both IDs and returns MockFatcaList.
                return MockFatcaList;
            }

            try
            {
                const string url = "GetFatcaExistingCASA";
                var parameter = new Dictionary<string, object>();
                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);
                parameter.Add("productCode", 435);

                var result = await SendJsonRequestAsync(URL_NDID_SERVICE, url, parameter);
                return DeserializeObject<OpenAccountFatcaList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<OpenAccountFatcaList>(ex);
            }
        }

        /// <summary>
        /// Saves the FATCA answers; fatcaData is added to the dictionary as an object, so its shape
        /// in the request depends on how SendJsonRequestAsync serializes OpenAccountFatcaList.
        /// </summary>
        public async Task<ResultEntity> SaveFatcaExistingCASAJHW(int? transactionID, string guidTransactionID, OpenAccountFatcaList fatcaData)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // As in the other GUID-checking mocks, Result is true only for a non-empty
                // guidTransactionID, while ErrorCode stays "0000" even when Result is false.
                return new ResultEntity {
                    Result = !string.IsNullOrEmpty(guidTransactionID), ResultID = "123456",
                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };
            }

            try
            {
                const string url = "SaveFatcaExistingCASA";
                var parameter = new Dictionary<string, object>();
                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);
                parameter.Add("fatcaData", fatcaData);
                parameter.Add("productCode", 435);

                var result = await SendJsonRequestAsync(URL_NDID_SERVICE, url, parameter);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Reads the account holder's data through GetAccountData, sending productCode 435 with the
        /// two transaction IDs, and returns it as an AsInfoEntity.
        /// </summary>
        public async Task<AsInfoEntity> GetAccountDataJHW(int? transactionID, string guidTransactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // The two mock entities differ only in SourceOfDeposite: Thai text when Language
                // is "th", and "CHINA" for any other Language value, including null.
                if (PrinoMex.Current.Language == "th")
                {
                    // DateOfBirth is parsed from a string that carries a UTC offset, so
                    // Convert.ToDateTime adjusts it to the machine's local time zone. CitizenID
                    // keeps its spaces and dashes exactly as written.
                    return new AsInfoEntity()
                    {
                        ErrorCode = "0000",
                        ErrorMessage = null,
                        CustomerFirstName = "สุดา",
                        CustomerLastName = "ใจดี",
                        CitizenID = " - 0-123 4     001-1178   9-",
                        DateOfBirth = Convert.ToDateTime("2018-07-20T12:53:56.9150760+07:00"),
                        IdCardAddressFull = "บริษัท ตัวอย่าง จำกัด 99 ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพฯ 10000" + " ประเทศไทย โลก ระบบสุริยะจักรวาล กาแลคซี่ทางช้างเผือก",
                        ContactAddressFull = "บริษัท ตัวอย่าง จำกัด 99 ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพฯ 10000",
                        Email = "user@mail.example",
                        Occupation = "อาชีพส่วนตัว",
                        SourceOfDeposite = "จีน",
                        SourceOfIncome = "เงินเดือน/ค่าจ้าง",
                        OpenObjective = "ลงทุนในตราสาร/กองทุน",
                        AverageIncome = "50,000 - 99,999 บาท",
                        ConfirmFlow = 0,
                        edit_address_flag = true,
                        edit_Contactaddress_flag=true
                    };
                }
                else
                {
                    return new AsInfoEntity()
                    {
                        ErrorCode = "0000",
                        ErrorMessage = null,
                        CustomerFirstName = "สุดา",
                        CustomerLastName = "ใจดี",
                        CitizenID = " - 0-123 4     001-1178   9-",
                        DateOfBirth = Convert.ToDateTime("2018-07-20T12:53:56.9150760+07:00"),
                        IdCardAddressFull = "บริษัท ตัวอย่าง จำกัด 99 ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพฯ 10000" + " ประเทศไทย โลก ระบบสุริยะจักรวาล กาแลคซี่ทางช้างเผือก",
                        ContactAddressFull = "บริษัท ตัวอย่าง จำกัด 99 ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพฯ 10000",
                        Email = "user@mail.example",
                        Occupation = "อาชีพส่วนตัว",
                        SourceOfDeposite = "CHINA",
                        SourceOfIncome = "เงินเดือน/ค่าจ้าง",
                        OpenObjective = "ลงทุนในตราสาร/กองทุน",
                        AverageIncome = "50,000 - 99,999 บาท",
                        ConfirmFlow = 0,
                        edit_address_flag = true,
                        edit_Contactaddress_flag = true
                    };
                }
            }

            try
            {
                const string url = "GetAccountData";
                var parameter = new Dictionary<string, object>();
                parameter.Add("productCode", 435);
                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);
                var result = await SendJsonRequestAsync(URL_NDID_SERVICE, url, parameter);
                return DeserializeObject<AsInfoEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<AsInfoEntity>(ex);
            }
        }

        /// <summary>
        /// Checks the PIN for the existing-account form through VerifyPINExistingCasaForm on
        /// URL_NDID_SERVICE, sending productCode 435 and the PIN string as entered.
        /// </summary>
        public async Task<ResultEntity> VerifyPINExistingCasaFormJHW(int? transactionID, string guidTransactionID, string pinPassword)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // Only "123456" is accepted in sim mode; the real service decides otherwise.
                if (pinPassword == "123456")
                {
                    return new ResultEntity() { Result = true };
                }
                // The invalid-PIN count is shared with the OTP counter ndidInvalidOtpCount. The
                // third wrong PIN and every later one makes it greater than 2 and sets
                // IsUnsuccessPage. Only CheckExistingSYRORELUserJHW and RequestOTPExitingFormJHW
                // reset it in this file.
                ndidInvalidOtpCount += 1;
                return new ResultEntity() { Result = false, ErrorCode = "12345", ErrorMessage = "Invalid PIN", IsUnsuccessPage = ndidInvalidOtpCount > 2 ? true : false };
            }

            try
            {
                // This endpoint name differs from VerifyPIN, which VerifyPINJHW calls on the
                // unauthenticated base URL with a caller-chosen product code.
                const string url = "VerifyPINExistingCasaForm";
                var parameter = new Dictionary<string, object>();
                parameter.Add("productCode", 435);

                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);
                parameter.Add("pinPassword", pinPassword);
                var result = await SendJsonRequestAsync(URL_NDID_SERVICE, url, parameter);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Asks CheckKYCLevelAndOpenAccount to open the account after the KYC check, with
        /// productCode 435, and returns the new account as an AccountEntity.
        /// </summary>
        public async Task<AccountEntity> CheckKYCLevelAndOpenAccountJHW(int transactionID, string guidTransactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The mock takes 3000 ms and resets openAccountPollingCounter. That is a different
                // field from openAccountExistingPollingCounterJHW, so it does not restart the
                // polling sequence of CheckKYCLevelAndOpenAccountIntervalJHW.
                await Task.Delay(3000);
                openAccountPollingCounter = 0;
                // CreatedDate is parsed by Convert.ToDateTime under the current culture, and the
                // mock always returns AccType DSaving.
                return new AccountEntity()
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    CreatedDate = Convert.ToDateTime("27 Jul 2016 19:23:12"),
                    AccName = "Mrs. Suda Jaidee",
                    AccNo = "3041018372",
                    AccType = AccountType.DSaving,
                };
            }

            try
            {
                const string url = "CheckKYCLevelAndOpenAccount";
                var parameter = new Dictionary<string, object>();
                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);
                parameter.Add("productCode", 435);

                var result = await SendJsonRequestAsync(URL_NDID_SERVICE, url, parameter);
                return DeserializeObject<AccountEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<AccountEntity>(ex);
            }
        }

        /// <summary>
        /// Polls the open-account status with only transactionID and productCode 436, not the 435
        /// sent by CheckKYCLevelAndOpenAccountJHW. The status comes back in IntervalCode; in sim
        /// mode it moves from "1" to "9".
        /// </summary>
        public async Task<AccountEntity> CheckKYCLevelAndOpenAccountIntervalJHW(int? transactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // The counter is raised before the test, so from zero, calls one to four return
                // IntervalCode "1" and the fifth returns "9" with ErrorCode "0000". Nothing in
                // this file resets the counter, so every later call also returns "9".
                openAccountExistingPollingCounterJHW += 1;
                if (openAccountExistingPollingCounterJHW < 5)
                {
                    return new AccountEntity
                    {
                        ErrorMessage = "",
                        IntervalCode = "1"
                    };
                }
                else
                {
                    return new AccountEntity
                    {
                        ErrorMessage = "",
                        ErrorCode = "0000",
                        IntervalCode = "9"
                    };
                }
            }

            try
            {
                const string url = "CheckKYCLevelAndOpenAccountInterval";
                var parameter = new Dictionary<string, object>();
                parameter.Add("transactionID", transactionID);
                parameter.Add("productCode", 436);

                var result = await SendJsonRequestAsync(URL_NDID_SERVICE, url, parameter);

                return DeserializeObject<AccountEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<AccountEntity>(ex);
            }
        }

        /// <summary>
        /// Checks whether the mobile number already belongs to an existing user, through
        /// CheckExistingSYRORELUser on URL_NDID_UNAUTHEN_SERVICE with productCode 435.
        /// </summary>
        public async Task<ResultEntity> CheckExistingSYRORELUserJHW(int? transactionID, string guidTransactionID, string mobileNo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // The reset runs for both mock outcomes, before the number is tested.
                ndidInvalidOtpCount = 0;
                // Here Result true marks an existing user: "0888888888" returns true with
                // ErrorCode "M0379" and a Thai message, while any other number returns false with
                // ResultID "123456" and no error code.
                if (mobileNo == "0888888888")
                {
                    return new ResultEntity
                    {
                        Result = true,
                        ErrorCode = "M0379",
                        ErrorMessage = "ท่านเคยเป็นผู้ใช้ Dalviro Mobile App (SYROREL) มาก่อนแล้ว กรุณาเข้าสู่ระบบเพื่อทำรายการต่อ"
                        
                    };
                }
                else
                {
                    return
                        new ResultEntity
                        {
                            Result = false,
                            ResultID = "123456"
                        }; 
                }
            }

            try
            {
                const string url = "CheckExistingSYRORELUser";
                var parameter = new Dictionary<string, object>();
                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);
                parameter.Add("mobileNo", mobileNo);
                parameter.Add("productCode", 435);

                var result = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, url, parameter);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Submits the consent flags for this path. Unlike SubmitConsentExistingJHW, it passes
        /// consentOpenSYROREL through as given, posts to URL_NDID_OPENACCOUNT_SERVICE, and sends
        /// productCode 436 with a nullable transactionID.
        /// </summary>
        public async Task<ResultEntity> SubmitConsentJHW(int? transactionID, string guidTransactionID,
                        bool consentEsignature, bool consentOpenSYROREL, bool consentOpenTerm,
                        bool consentCrossSell, bool consentNDID, bool consentPrivacy)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // The mock waits 300 ms and returns Result true only for a non-empty
                // guidTransactionID, with ResultID "123456".
                return new ResultEntity { Result = !string.IsNullOrEmpty(guidTransactionID), ResultID = "123456", ErrorCode = "0000", ErrorMessage = "" };
            }
            try
            {
                const string url = "SubmitConsent";

                var parameter = new Dictionary<string, object>();
                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);
                parameter.Add("consentEsignature", consentEsignature);
                parameter.Add("consentOpenSYROREL", consentOpenSYROREL);
                parameter.Add("consentOpenTerm", consentOpenTerm);
                parameter.Add("consentCrossSell", consentCrossSell);
                parameter.Add("consentNDID", consentNDID);
                parameter.Add("consentPrivacy", consentPrivacy);
                parameter.Add("productCode", 436);

                var result = await SendJsonRequestAsync(URL_NDID_OPENACCOUNT_SERVICE, url, parameter);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        #region [Eform refact]

        /// <summary>
        /// Records the identity provider the user picked. The provider's fields go out as flat
        /// parameters, with CompanyCode sent as bankCode and nodeID sent as asList.
        /// </summary>
        public async Task<ResultEntity> SelectedIDPJHW(int? transactionID, string guidTransactionID, IdentityProvideEntity provider, string nodeID, string serviceID, ProductCode productCode)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // This mock returns at once, with no delay and Result true, whatever provider is
                // passed.
                return new ResultEntity() { Result = true };
            }
            // A null provider makes the property reads below throw inside this try, so it ends in
            // CreateResultFromException rather than escaping.
            try
            {
                const string url = "SelectedIDP";

                var parameter = new Dictionary<string, object>();
                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);
                parameter.Add("idpID", provider.IdpID);
                parameter.Add("idpName", provider.IdpName);
                parameter.Add("maxIAL", provider.MaxIAL);
                parameter.Add("maxAAL", provider.MaxAAL);
                parameter.Add("asList", nodeID);
                parameter.Add("serviceID", serviceID);
                parameter.Add("bankCode", provider.CompanyCode);
                // The ProductCode enum is sent as its integer value, so here the caller chooses
                // the product instead of a fixed 435 or 436.
                parameter.Add("productCode", (int)productCode);
                var result = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, url, parameter);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Retrieves request data through GetRequestDataFromAS on URL_NDID_OPENACCOUNT_SERVICE,
        /// using the caller's product code, and returns it as an OpenAccountKycEntity.
        /// </summary>
        public async Task<OpenAccountKycEntity> GetRequestDataFromASJHW(int? transactionID, string guidTransactionID, ProductCode productCode)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // The mock leaves SourceOfIncome, OpenObjective, SourceOfDeposite and Email empty
                // and gives Occupation as the code "C01", so those fields arrive blank or coded in
                // sim mode.
                return new OpenAccountKycEntity()
                {
                    FirstNameEN = "Suda",
                    LastNameEN = "Jaidee",
                    TitleTH = "นางสาว",
                    FirstNameTH = "สุดา",
                    LastNameTH = "ใจดี",
                    SourceOfIncome = "",
                    OpenObjective = "",
                    SourceOfDeposite = "",
                    IDCardAddressBuilding = "12/22",
                    IDCardAddressSoi = "ถนนตัวอย่าง",
                    IDCardAddressSubdistrict = "แขวงตัวอย่าง",
                    IDCardAddressDistrict = "เขตตัวอย่าง",
                    IDCardAddressProvince = "กรุงเทพฯ",
                    IDCardAddressZipCode = "10000",
                    ContactAddressBuilding = "12/22",
                    ContactAddressSoi = "ถนนตัวอย่าง",
                    ContactAddressSubdistrict = "แขวงตัวอย่าง",
                    ContactAddressDistrict = "เขตตัวอย่าง",
                    ContactAddressProvince = "กรุงเทพฯ",
                    ContactAddressZipCode = "10000",
                    Occupation = "C01",
                    OfficeAddressBuilding = "บริษัท ตัวอย่าง จำกัด 99",
                    OfficeAddressSoi = "ถนนตัวอย่าง",
                    OfficeAddressSubdistrict = "แขวงตัวอย่าง",
                    OfficeAddressDistrict = "เขตตัวอย่าง",
                    OfficeAddressProvince = "กรุงเทพฯ",
                    OfficeAddressZipCode = "10000",
                    Email = "",
                    IncomeRange = "5",
                    MaritalStatus = "S",
                    Gender = "F"
                };
            }

            try
            {
                const string url = "GetRequestDataFromAS";

                var parameter = new Dictionary<string, object>();
                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);
                parameter.Add("productCode", (int)productCode);

                var result = await SendJsonRequestAsync(URL_NDID_OPENACCOUNT_SERVICE, url, parameter);
                return DeserializeObject<OpenAccountKycEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<OpenAccountKycEntity>(ex);
            }
        }

        /// <summary>
        /// Verifies the PIN through VerifyPIN on URL_NDID_UNAUTHEN_SERVICE with a caller-chosen
        /// productCode.
        /// </summary>
        public async Task<ResultEntity> VerifyPINJHW(int? transactionID, string guidTransactionID, string pinPassword, ProductCode productCode)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                if (pinPassword == "123456")
                {
                    return new ResultEntity() { Result = true };
                }
                // This is the same ndidInvalidOtpCount that VerifyPINExistingCasaFormJHW raises,
                // so failures add up across both methods: two wrong PINs there and one here give a
                // count of 3 and IsUnsuccessPage true.
                ndidInvalidOtpCount += 1;
                return new ResultEntity() { Result = false, ErrorCode = "12345", ErrorMessage = "Invalid PIN", IsUnsuccessPage = ndidInvalidOtpCount > 2 ? true : false };
            }

            try
            {
                const string url = "VerifyPIN";
                var parameter = new Dictionary<string, object>();
                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);
                parameter.Add("pinPassword", pinPassword);
                parameter.Add("productCode", (int)productCode);

                var result = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, url, parameter);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Requests an OTP through RequestOTPExitingForm on URL_NDID_UNAUTHEN_SERVICE with the
        /// caller's product code.
        /// </summary>
        public async Task<ResultEntity> RequestOTPExitingFormJHW(int? transactionID, string guidTransactionID, ProductCode productCode)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // Resetting the shared count means a new OTP request restarts the failure
                // allowance for both PIN methods. The mock then returns Result false with ResultID
                // "123456".
                ndidInvalidOtpCount = 0;
                return new ResultEntity
                {
                    Result = false,
                    ResultID = "123456"
                };
            }

            try
            {
                const string url = "RequestOTPExitingForm";
                var parameter = new Dictionary<string, object>();
                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);
                parameter.Add("productCode", (int)productCode);

                var result = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, url, parameter);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        #endregion

        #region [Debit CARD]

        /// <summary>
        /// Asks ApplyDebitCard/CheckAvaibleAccount on URL_DSaving_MICRO_SERVICE whether an account
        /// is available for a debit card; an empty dictionary is sent, so the request carries no
        /// caller data.
        /// </summary>
        public async Task<JHWValidateCustomerInfoEntity> CheckAvaibleAccount()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // The mock sets CheckAvilable to "have", along with placeholder name and address
                // values.
                return new JHWValidateCustomerInfoEntity
                {
                    FirstNameEn = "test",
                    LastNameEn = "user",
                    District = "ตำบล",
                    Amphur="อำเภอ",
                    ProvinceName = "จังหวัด",
                    ZipCode = "10000",
                    CheckAvilable = "have"
                };
            }
            try
            {
                const string url = "ApplyDebitCard/CheckAvaibleAccount";
                var parameter = new Dictionary<string, object>();
                var result = await SendJsonRequestAsync(URL_DSaving_MICRO_SERVICE, url, parameter);
                return DeserializeObject<JHWValidateCustomerInfoEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<JHWValidateCustomerInfoEntity>(ex);
            }
        }
        /// <summary>
        /// Sends the card inquiry under the single key "applyCardInquiry" to
        /// ApplyDebitCard/PreTransfer; GetCostFeeJHW builds the same payload for a different
        /// endpoint.
        /// </summary>
        public async Task<JHWApplyCardInquiryResponseEntity> PreTransferJHW(JHWApplyCardInquiryRequestEntity applyCardInquiryInfo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // This mock returns with no delay and, unlike the GetCostFeeJHW mock, also fills
                // PenaltyFee, FrAccName and SyrorelReferenceCode.
                return new JHWApplyCardInquiryResponseEntity
                {
                    CardFee=0,
                    AnnualFee = 400,
                    DeliveryFee=0,
                    PenaltyFee=400,
                    TotalFee=400,
                    ErrorCode="0000",
                    ErrorMessage= "Successful",
                    FrAccName="test",
                    SyrorelReferenceCode="1234"
                };
            }
            try
            {
                var parameter = new Dictionary<string, object>();
                parameter.Add("applyCardInquiry", applyCardInquiryInfo);
                const string url = "ApplyDebitCard/PreTransfer";
                var result = await SendJsonRequestAsync(URL_DSaving_MICRO_SERVICE, url, parameter);
                return DeserializeObject<JHWApplyCardInquiryResponseEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<JHWApplyCardInquiryResponseEntity>(ex);
            }
        }
        /// <summary>
        /// Gets the card fees through ApplyDebitCard/ApplyCardInquiry, using the same request
        /// entity and key as PreTransferJHW.
        /// </summary>
        public async Task<JHWApplyCardInquiryResponseEntity> GetCostFeeJHW(JHWApplyCardInquiryRequestEntity applyCardInquiryInfo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The mock's TotalFee of 400 equals CardFee 0 plus AnnualFee 400 plus DeliveryFee
                // 0.
                return new JHWApplyCardInquiryResponseEntity
                {
                    CardFee = 0,
                    AnnualFee = 400,
                    DeliveryFee = 0,
                    TotalFee = 400,
                    ErrorCode = "0000",
                    ErrorMessage = "Successful",
                };
            }
            try
            {
                var parameter = new Dictionary<string, object>();
                parameter.Add("applyCardInquiry", applyCardInquiryInfo);
                const string url = "ApplyDebitCard/ApplyCardInquiry";
                var result = await SendJsonRequestAsync(URL_DSaving_MICRO_SERVICE, url, parameter);
                return DeserializeObject<JHWApplyCardInquiryResponseEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<JHWApplyCardInquiryResponseEntity>(ex);
            }
        }

        /// <summary>
        /// Applies for the card by sending the validated customer info, the PIN under the key
        /// "pin", tranCode and the activity type to ApplyDebitCard/ApplyCard.
        /// </summary>
        public async Task<JHWApplyCardResponseEntity> ApplyCardDsaving(JHWValidateCustomerInfoEntity validateCustomerInfoEntity, string tranCode, string pinPassword, ActivityType activityType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The mock returns with no delay and a CardStatus of "NEW_CARD", the enum member's
                // name produced by ToString.
                return new JHWApplyCardResponseEntity
                {
                    CardNumber = "1234567890123456",
                    CardStatus = JHWCardStatus.NEW_CARD.ToString(),
                    ErrorCode = "0000",
                    ErrorMessage = "Successful"
                };
            }

            try
            {
                var parameter = new Dictionary<string, object>();
                parameter.Add("validateCustomerInfoEntity", validateCustomerInfoEntity);
                parameter.Add("pin", pinPassword);
                parameter.Add("tranCode", tranCode);
                // The enum is cast to int before formatting, so a member with value 2 is sent as
                // the string "2" rather than as its name.
                parameter.Add("activityType", ((int)activityType).ToString());
                const string url = "ApplyDebitCard/ApplyCard";
                var result = await SendJsonRequestAsync(URL_DSaving_MICRO_SERVICE, url, parameter);
                return DeserializeObject<JHWApplyCardResponseEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<JHWApplyCardResponseEntity>(ex);
            }
        }

        /// <summary>
        /// Asks ApplyDebitCard/CheckHaveDebitCard whether the customer already holds a debit card;
        /// the request carries an empty parameter set.
        /// </summary>
        public async Task<ResultEntity> CheckHaveDebitCard()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The mock always reports Result true, with no delay.
                return new ResultEntity { Result = true };
            }
            try
            {
                var parameter = new Dictionary<string, object>();
                const string url = "ApplyDebitCard/CheckHaveDebitCard";
                var result = await SendJsonRequestAsync(URL_DSaving_MICRO_SERVICE, url, parameter);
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
