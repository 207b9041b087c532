/*
 * Sends each step of an account-opening flow to the server: email and KYC checks,
 * identity-provider (IDP) selection and status polling, KYC and FATCA data, consents, the
 * account-opening call itself, and PIN registration. Every method first checks whether
 * PrinoMex.Current.Mode is "sim" and, if so, returns canned data without touching the network.
 * Otherwise it builds a string-keyed parameter dictionary, posts it with SendJsonRequestAsync to
 * one of four service URLs, and deserializes the reply into a DTO. Any exception inside the try
 * block becomes a result of the same type through CreateResultFromException, so callers inspect
 * the returned entity instead of catching. The state shared across calls here is two address-list
 * cache fields and a polling counter that links the simulated OpenAccount and OpenAccountInterval.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BrasaRex.DTO;
using BrasaRex.DTO.Cif;
using BrasaRex.DTO.CS;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.NCRS;
using BrasaRex.DTO.NDID;
using ListOfValueEntity = BrasaRex.DTO.NDID.ListOfValueEntity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using ModernHttpClient;

namespace BrasaRex.SAL
{
	public partial class SyrorelConnection
	{
		/// <summary>
		/// Asks the common service whether an email is already registered for this transaction. The
		/// three arguments go out unchanged under same-named keys, and a null transactionID is sent
		/// as a null value rather than being left out. In sim mode it waits 300 ms and reports
		/// Result false.
		/// </summary>
		public async Task<ResultEntity> CheckEmailExistingSYROREL(int? transactionID, string guidTransactionID, string email)
		{
			// This check sits outside the try block, so in sim mode nothing goes through the
			// exception-to-result conversion and no request is built.
			if (PrinoMex.Current.Mode == "sim") {
				await Task.Delay (300);
				return new ResultEntity {
					Result = false,
					ResultID ="123456"
				};					
			}

			try
			{
				string serviceName = "CheckEmailExistingSYROREL";
				// Dictionary.Add throws on a duplicate key. Because this happens inside the try
				// block, a key repeated by mistake comes back to the caller as an error result and
				// no request is sent; the same holds for every method below.
				IDictionary<string, object> parameter = new Dictionary<string, object>();
				parameter.Add("transactionID", transactionID);
				parameter.Add("guidTransactionID", guidTransactionID);
				parameter.Add("email", email);

			    // This is one of the two methods here that use the common service URL;
			    // ListDGLAddressValue is the other.
			    string url = URL_NDID_COMMON_SERVICE;
			    bool requestAES = true;

			    // The requestAES flag is handed on to SendJsonRequestAsync. It is true for every
			    // call in this file except OpenAccount and OpenAccountInterval.
			    string result = await SendJsonRequestAsync (url, serviceName, parameter, requestAES, true);

				return DeserializeObject<ResultEntity>(result);
			}
			catch (Exception ex)
			{
				// The caller gets a ResultEntity built from the exception rather than a thrown
				// error, so callers must check the returned entity for failure.
				return await CreateResultFromException<ResultEntity>(ex, false);
			}
		}

		/// <summary>
		/// Records which identity provider the user picked. Fields are copied from the provider
		/// entity, and some wire keys differ from the argument names: nodeID is sent as "asList"
		/// and provider.CompanyCode as "bankCode". In sim mode it returns Result true at once, with
		/// no delay.
		/// </summary>
		public async Task<ResultEntity> SelectedIDP(int? transactionID, string guidTransactionID, IdentityProvideEntity provider, string nodeID, string serviceID)
		{
			if (PrinoMex.Current.Mode == "sim")
			{
				return new ResultEntity
				{
					Result = true
				};
			}
			try
			{
				string serviceName = "SelectedIDP";
				IDictionary<string, object> parameter = new Dictionary<string, object>();
				parameter.Add ("transactionID", transactionID);
				parameter.Add ("guidTransactionID", guidTransactionID);
				// If provider is null, the first dereference here throws a NullReferenceException.
				// The catch block below then turns it into an error result.
				parameter.Add ("idpID", provider.IdpID);
				parameter.Add ("idpName", provider.IdpName);
				parameter.Add ("maxIAL", provider.MaxIAL);
				parameter.Add ("maxAAL", provider.MaxAAL);
				parameter.Add ("asList", nodeID);
				parameter.Add ("serviceID", serviceID);
				parameter.Add ("bankCode", provider.CompanyCode);
				parameter.Add ("isIDPAgent", provider.IsIDPAgent);

			    // The IDP selection, LOV lookup, close, status, submit, option and laser-ID calls
			    // all go to the unauthenticated NDID service URL.
			    string url = URL_NDID_UNAUTHEN_SERVICE;
			    bool requestAES = true;

				string result = await SendJsonRequestAsync (url, serviceName, parameter, requestAES, true);

				return DeserializeObject<ResultEntity>(result);
			}
			catch (Exception ex)
			{
				return await CreateResultFromException<ResultEntity>(ex, false);
			}
		}

		/// <summary>
		/// Sends the identity and occupation fields to the open-account service for a KYC-level
		/// check. Every argument is passed as a string under its own name. In sim mode it waits 300
		/// ms and returns Result false with an ErrorCode set.
		/// </summary>
		public async Task<ResultEntity> CheckKYCLevel(int? transactionID, string guidTransactionID, string firstNameTH, string citizenID, string fullNameTH, 
            string lastNameTH, string businessTypeID, string occupationID, string sourceOfIncomeID, string nationality)
		{
			if (PrinoMex.Current.Mode == "sim")
			{
				await Task.Delay (300);
				return new ResultEntity
				{
					Result = false,
					ResultID = "123456",
					ErrorCode="0000",
				};
			}
			try
			{
				string serviceName = "CheckKYCLevel";
				IDictionary<string, object> parameter = new Dictionary<string, object>();
				parameter.Add("transactionID", transactionID);
				parameter.Add("guidTransactionID", guidTransactionID);
				parameter.Add("firstNameTH", firstNameTH);
				parameter.Add("citizenID", citizenID);
				parameter.Add("fullNameTH", fullNameTH);
				parameter.Add("lastNameTH", lastNameTH);
				parameter.Add("businessTypeID", businessTypeID);
				parameter.Add("occupationID", occupationID);
				parameter.Add("sourceOfIncomeID", sourceOfIncomeID);
				parameter.Add("nationality", nationality);

			    // The KYC, FATCA, review, consent and account-opening calls share this
			    // open-account service URL.
			    string url = URL_NDID_OPENACCOUNT_SERVICE;
			    bool requestAES = true;

				string result = await SendJsonRequestAsync (url, serviceName, parameter, requestAES, true);

				return DeserializeObject<ResultEntity>(result);
			}
			catch (Exception ex)
			{
				return await CreateResultFromException<ResultEntity>(ex, false);
			}
		}

        /// <summary>
        /// Fetches a list-of-values entry for one IDP. The bankCode argument is sent under the key
        /// "idpID", so the server reads it as an IDP identifier.
        /// </summary>
        public async Task<ListOfValueEntity> GetContentLOVTypeByIdp(string lovType, string bankCode)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // In sim mode the returned text depends on lovType: "STEP_IDP" and any
                // unrecognised type get the same value, and "WAIT_IDP" gets a different one.
                if (lovType == "STEP_IDP")
                {
                    return new ListOfValueEntity()
                    {
                        ListOfValueNameEN = "https://www.yahoo.com",
                        ListOfValueNameTH = "https://www.yahoo.com"
                            
                    };
                }
                else if (lovType == "WAIT_IDP")
                {
                    return new ListOfValueEntity()
                    {
                        ListOfValueNameEN = "SCB Easy",
                        ListOfValueNameTH = "SCB Easy"
                    };
                }
                else
                {
                    return new ListOfValueEntity()
                    {
                        ListOfValueNameEN = "https://www.yahoo.com",
                        ListOfValueNameTH = "https://www.yahoo.com"
                    };
                }
            }

            try
            {
                string serviceName = "GetContentLOVTypeByIdp";
                IDictionary<string, object> parameter = new Dictionary<string, object>();
                parameter.Add ("lovType", lovType);
                // The wire key is "idpID" even though the argument is named bankCode. Renaming
                // either side changes what the server receives.
                parameter.Add ("idpID", bankCode);

			    string url = URL_NDID_UNAUTHEN_SERVICE;
			    bool requestAES = true;

				string result = await SendJsonRequestAsync(url, serviceName, parameter, requestAES, true);

				return DeserializeObject<ListOfValueEntity>(result);
			}
			catch (Exception ex)
			{
				return await CreateResultFromException<ListOfValueEntity>(ex, false);
			}
		}

        /// <summary>
        /// Asks the server to close the request tied to this transaction. In sim mode it returns a
        /// default ResultEntity with no fields set.
        /// </summary>
        public async Task<ResultEntity> CloseRequest(int? transactionID, string guidTransactionID)
		{
			if (PrinoMex.Current.Mode == "sim")
			{
				await Task.Delay (300);
				return new ResultEntity();
			}

			try
			{
				string serviceName = "CloseRequest";
				IDictionary<string, object> parameter = new Dictionary<string, object>();
				parameter.Add ("transactionID", transactionID);
				parameter.Add ("guidTransactionID", guidTransactionID);

			    string url = URL_NDID_UNAUTHEN_SERVICE;
			    bool requestAES = true;

				string result = await SendJsonRequestAsync(url, serviceName, parameter, requestAES, true);

				return DeserializeObject<ResultEntity>(result);
			}
			catch (Exception ex)
			{
				return await CreateResultFromException<ResultEntity>(ex, false);
			}
		}

        /// <summary>
        /// Polls the server for the IDP request status by RP reference number. In sim mode it waits
        /// 5000 ms and then returns an entity that has ErrorCode and ErrorMessage set but no
        /// Result, so the simulated flow gets this error-shaped reply on every call.
        /// </summary>
        public async Task<ResultEntity> CheckRequestStatus(int? transactionID, string guidTransactionID, string rpReferenceNumber)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(5000);
                return new ResultEntity()
                {

                    ErrorCode = "30000",
                    ErrorMessage = "เกิดข้อผิดพลาดโดย IDP"
                };
            }

            try
            {
                string serviceName = "CheckRequestStatus";
                IDictionary<string, object> parameter = new Dictionary<string, object>();
                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);
                // The argument rpReferenceNumber goes out under the shorter key "rpReferenceNo".
                parameter.Add("rpReferenceNo", rpReferenceNumber);

			    string url = URL_NDID_UNAUTHEN_SERVICE;
			    bool requestAES = true;

				string result = await SendJsonRequestAsync(url, serviceName, parameter, requestAES, true);

				return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Flattens an OpenAccountKycEntity into one flat parameter dictionary: ID-card, contact
        /// and office addresses, each split into parts plus a full form, and then personal and
        /// financial fields. A null OpenAccKyc throws on the first property read and comes back as
        /// an error result.
        /// </summary>
        public async Task<ResultEntity> SaveOpenAccKYC(int? transactionID, string guidTransactionID, OpenAccountKycEntity OpenAccKyc)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new ResultEntity
                {
                    Result = false,
                    ResultID = "123456",
                    ErrorCode = "0000",
                };
            }

            try
            {
                string serviceName = "SaveOpenAccKYC";
                IDictionary<string, object> parameter = new Dictionary<string, object>();
                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);

                // Several wire keys do not match the property names. For example,
                // SendDocumentAddress becomes "sendDocAddress", SourceOfDeposite becomes
                // "sourceOfDeposit", OccupationType becomes "businessType", Occupation becomes
                // "occupationCode" and IncomeRange becomes "income". The keys are what the server
                // sees, so only the property side can be renamed freely.
                parameter.Add("sendDocAddress", OpenAccKyc.SendDocumentAddress);

                parameter.Add("sourceOfIncome", OpenAccKyc.SourceOfIncome);

                parameter.Add("openObjective", OpenAccKyc.OpenObjective);

                parameter.Add("sourceOfDeposit", OpenAccKyc.SourceOfDeposite);

                parameter.Add("businessType", OpenAccKyc.OccupationType);

                parameter.Add("customerTitleTH", OpenAccKyc.TitleTH);

                parameter.Add("customerFirstNameTH", OpenAccKyc.FirstNameTH);

                parameter.Add("customerLastNameTH", OpenAccKyc.LastNameTH);

                parameter.Add("firstnameEN", OpenAccKyc.FirstNameEN);

                parameter.Add("lastnameEN", OpenAccKyc.LastNameEN);

                parameter.Add("idCardAddressAddrNo", OpenAccKyc.IDCardAddressAddrNo);

                parameter.Add("idCardAddressMoo", OpenAccKyc.IDCardAddressMoo);

                parameter.Add("idCardAddressBuilding", OpenAccKyc.IDCardAddressBuilding);

                parameter.Add("idCardAddressSoi", OpenAccKyc.IDCardAddressSoi);

                parameter.Add("idCardAddressRoad", OpenAccKyc.IDCardAddressRoad);

                parameter.Add("idCardAddressSubdistrict", OpenAccKyc.IDCardAddressSubdistrict);

                parameter.Add("idCardAddressDistrict", OpenAccKyc.IDCardAddressDistrict);

                parameter.Add("idCardAddressProvince", OpenAccKyc.IDCardAddressProvince);

                parameter.Add("idCardAddressZipCode", OpenAccKyc.IDCardAddressZipCode);

                parameter.Add("idCardAddressFull", OpenAccKyc.IDCardAddressFull);

                parameter.Add("contactAddressAddrNo", OpenAccKyc.ContactAddressAddrNo);

                parameter.Add("contactAddressMoo", OpenAccKyc.ContactAddressMoo);

                parameter.Add("contactAddressBuilding", OpenAccKyc.ContactAddressBuilding);

                parameter.Add("contactAddressSoi", OpenAccKyc.ContactAddressSoi);

                parameter.Add("contactAddressRoad", OpenAccKyc.ContactAddressRoad);

                parameter.Add("contactAddressSubdistrict", OpenAccKyc.ContactAddressSubdistrict);

                parameter.Add("contactAddressDistrict", OpenAccKyc.ContactAddressDistrict);

                parameter.Add("contactAddressProvince", OpenAccKyc.ContactAddressProvince);

                parameter.Add("contactAddressZipCode", OpenAccKyc.ContactAddressZipCode);

                parameter.Add("contactAddressFull", OpenAccKyc.ContactAddressFull);

                // Occupation is sent here under "occupationCode", while OccupationType was sent
                // earlier under "businessType".
                parameter.Add("occupationCode", OpenAccKyc.Occupation);

                parameter.Add("officeAddressAddrNo", OpenAccKyc.OfficeAddressAddrNo);

                parameter.Add("officeAddressMoo", OpenAccKyc.OfficeAddressMoo);

                parameter.Add("officeAddressBuilding", OpenAccKyc.OfficeAddressBuilding);

                parameter.Add("officeAddressSoi", OpenAccKyc.OfficeAddressSoi);

                parameter.Add("officeAddressRoad", OpenAccKyc.OfficeAddressRoad);

                parameter.Add("officeAddressSubdistrict", OpenAccKyc.OfficeAddressSubdistrict);

                parameter.Add("officeAddressDistrict", OpenAccKyc.OfficeAddressDistrict);

                parameter.Add("officeAddressProvince", OpenAccKyc.OfficeAddressProvince);

                parameter.Add("officeAddressZipCode", OpenAccKyc.OfficeAddressZipCode);

                parameter.Add("officeAddressFull", OpenAccKyc.OfficeAddressFull);

                parameter.Add("email", OpenAccKyc.Email);

                parameter.Add("income", OpenAccKyc.IncomeRange);

                parameter.Add("maritalStatus", OpenAccKyc.MaritalStatus);

                parameter.Add("gender", OpenAccKyc.Gender);

			    string url = URL_NDID_OPENACCOUNT_SERVICE;
			    bool requestAES = true;

				string result = await SendJsonRequestAsync(url, serviceName, parameter, requestAES, true);

				return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Submits the transaction's request to the chosen IDP and returns the request identifiers.
        /// In sim mode it returns at once a fixed RequestID and RPReferenceNo, with no delay.
        /// </summary>
        public async Task<RPRequestEntity> SubmitRequestToIDP(int? transactionID, string guidTransactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new RPRequestEntity()
                {
                    RequestID = "123",
                    RPReferenceNo = "REF1234567890"
                };
            }

            try
            {
                string serviceName = "SubmitRequestToIDP";
                IDictionary<string, object> parameter = new Dictionary<string, object>();
                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);

			    string url = URL_NDID_UNAUTHEN_SERVICE;
			    bool requestAES = true;

				string result = await SendJsonRequestAsync(url, serviceName, parameter, requestAES, true);

				return DeserializeObject<RPRequestEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RPRequestEntity>(ex, false);
            }
        }

        /// <summary>
        /// Loads the FATCA question list for the transaction. In sim mode it returns MockFatcaList
        /// after 300 ms, the same source GetReviewApp uses for its second item.
        /// </summary>
        public async Task<OpenAccountFatcaList> GetFATCA(int? transactionID, string guidTransactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return MockFatcaList;
            }

            try
            {
                string serviceName = "GetFATCA";
                IDictionary<string, object> parameter = new Dictionary<string, object>();
                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);

			    string url = URL_NDID_OPENACCOUNT_SERVICE;
			    bool requestAES = true;

                string result = await SendJsonRequestAsync(url, serviceName, parameter, requestAES, true);

                return DeserializeObject<OpenAccountFatcaList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<OpenAccountFatcaList>(ex, false);
            }
        }

        /// <summary>
        /// Saves the FATCA answers. The whole fatcaData list is added as one parameter value, so it
        /// travels as a nested object under "fatcaData" rather than as flat keys.
        /// </summary>
        public async Task<ResultEntity> SaveFATCA(int? transactionID, string guidTransactionID, OpenAccountFatcaList fatcaData)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // Result depends on guidTransactionID: "abc" gives true, while null or "" gives
                // false. That lets sim callers reach both branches.
                return new ResultEntity
                {
                    Result = !string.IsNullOrEmpty(guidTransactionID),
                    ResultID = "123456",
                    ErrorCode = "0000",
                    ErrorMessage = "Hello Error"
                };
            }

            try
            {
                string serviceName = "SaveFATCA";
                IDictionary<string, object> parameter = new Dictionary<string, object>();
                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);
                parameter.Add("fatcaData", fatcaData);

			    string url = URL_NDID_OPENACCOUNT_SERVICE; 
			    bool requestAES = true;

				string result = await SendJsonRequestAsync(url, serviceName, parameter, requestAES, true);

				return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Returns the KYC data and the FATCA list together for the review screen.
        /// </summary>
        public async Task<NDIDGetReviewAppEntity> GetReviewApp(int? transactionID, string guidTransactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);

                return new NDIDGetReviewAppEntity()
                {
                    Item1 = new OpenAccountKycEntity()
                    {
                        CanEditGovAddress = false,
                        TitleTH = "นาง",
                        FirstNameTH = "สมหญิง",
                        MiddleNameTH = "",
                        LastNameTH = "ใจดี",
                        TitleEN = "Miss",
                        FirstNameEN = "Somying",
                        LastNameEN = "Jaidee",
                        CitizenID = "000000000000",
                        DateOfBirth = Convert.ToDateTime("2018-07-20T12:53:56.915076+07:00"),
                        IDCardAddressFull = "บริษัท ตัวอย่าง จำกัด 99 ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพฯ 10000",
                        ContactAddressFull = "ตามที่อยู่ในบัตรประชาชน ",
                        Occupation = "อาชีพส่วนตัว",
                        BusinessType = "IT",
                        OfficeAddressFull = "ตามที่อยู่ปัจจุบัน",
                        SendDocAddress = "ตามที่อยู่ปัจจุบัน",
                        MobileNo = "0800000000",
                        Email = "customer@mail.example",
                        Nationality = "ไทย",
                        IncomeRange = "50,000 - 99,999 บาท",
                        MaritalStatus = "โสด",
                        Gender = "หญิง",
                        SourceOfIncome = "ไทย",
                        OpenObjective = "ออมเงิน",
                        SourceOfDeposite = "เงินออม",
                        ProductName = "ออมทรัพย์ออนไลน์",
                        IDCardImgPath = "",
                        ImageCardDisplay = "",
                        OptionText = "บัตรประจำตัวประชาชน",
                        Selfie1ImgPath = "",
                        BranchName = "สาขาตัวอย่าง",
                        RefNo = "EXMP10527"
                    },
                    Item2 = MockFatcaList
                };
            }
            try
            {
                string serviceName = "GetReviewApp";

                IDictionary<string, object> parameter = new Dictionary<string, object>();
                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);

			    string url = URL_NDID_OPENACCOUNT_SERVICE;
			    bool requestAES = true;

				string result = await SendJsonRequestAsync(url, serviceName, parameter, requestAES, true);

                // The outer reply is deserialized first into NDIDGetReviewAppEntityMock. Then each
                // of its Item1 and Item2 is passed to DeserializeObject again, so the server sends
                // the two parts as separate nested payloads.
                NDIDGetReviewAppEntityMock entity = DeserializeObject<NDIDGetReviewAppEntityMock>(result);
                // If the outer entity is null, reading entity.Item1 throws, and the catch block
                // returns an error-shaped NDIDGetReviewAppEntity.
                return new NDIDGetReviewAppEntity()
                {
                    Item1 = DeserializeObject<OpenAccountKycEntity>(entity.Item1),
                    Item2 = DeserializeObject<OpenAccountFatcaList>(entity.Item2)
                };
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<NDIDGetReviewAppEntity>(ex, false);
            }
        }

        /// <summary>
        /// Sends the user's consent choices. Each of the six booleans goes under its own key, and a
        /// false value is sent as well, not left out.
        /// </summary>
        public async Task<ResultEntity> SubmitConsent(int? transactionID, string guidTransactionID, 
            bool consentEsignature, bool consentOpenSYROREL, bool consentOpenTerm, bool consentCrossSell, 
            bool consentNDID, bool consentPrivacy)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // As in SaveFATCA, the simulated Result is true only when a non-empty
                // guidTransactionID is given.
                return new ResultEntity
                {
                    Result = !string.IsNullOrEmpty(guidTransactionID),
                    ResultID = "123456",
                    ErrorCode = "0000",
                    ErrorMessage = ""
                };
            }

            try
            {
                string serviceName = "SubmitConsent";

                IDictionary<string, object> parameter = new Dictionary<string, object>();
                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);
                parameter.Add("consentEsignature", consentEsignature);
                parameter.Add("consentOpenSYROREL", consentOpenSYROREL);
                parameter.Add("consentOpenTerm", consentOpenTerm);
                parameter.Add("consentCrossSell", consentCrossSell);
                parameter.Add("consentNDID", consentNDID);
                parameter.Add("consentPrivacy", consentPrivacy);

			    string url = URL_NDID_OPENACCOUNT_SERVICE;
			    bool requestAES = true;

				string result = await SendJsonRequestAsync(url, serviceName, parameter, requestAES, true);

				return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Starts account opening for the transaction. Unlike the other calls, it changes the
        /// client timeout for this one request and sends with requestAES false.
        /// </summary>
        public async Task<ResultEntity> OpenAccount(int? transactionID, string guidTransactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);
                // Resetting the counter restarts the simulated OpenAccountInterval sequence, so
                // every simulated open starts a fresh run of polls.
                openAccountPollingCounter = 0;
                return new ResultEntity
                {
                    Result = !string.IsNullOrEmpty(guidTransactionID),
                    ResultID = "123456",
                    ErrorCode = "X09",
                    ErrorMessage = ""
                };
            }

            try
            {
                // The timeout is changed before the request is sent and restored in the finally
                // block. It therefore affects only this call, even when the request throws.
                SetTimeOut(300d);
                string serviceName = "OpenAccount";

                IDictionary<string, object> parameter = new Dictionary<string, object>();
                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);

			    string url = URL_NDID_OPENACCOUNT_SERVICE;
			    // requestAES is false for this call and for OpenAccountInterval only; every other
			    // method in this file passes true.
			    bool requestAES = false;

				string result = await SendJsonRequestAsync(url, serviceName, parameter, requestAES, true);

				return DeserializeObject<ResultEntity>(result); 
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
            finally
            {
                // Runs on success, on error and after the catch block has built its result, so a
                // later call never inherits the changed timeout.
                SetDefaultTimeOut();
            }
        }

        /// <summary>
        /// Polls the status of an account opening started by OpenAccount. It sends only
        /// transactionID, with no guidTransactionID, and uses the same changed-timeout,
        /// requestAES-false pattern.
        /// </summary>
        public async Task<ResultEntity> OpenAccountInterval(int? transactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);

                // Trace after OpenAccount has reset the counter to 0: calls one to four raise it
                // to 1 through 4 and get ResultID "1". The fifth call raises it to 5, fails the
                // test and gets ResultID "9" with ErrorCode set. Later calls keep returning "9"
                // until OpenAccount runs again.
                openAccountPollingCounter++;
                if(openAccountPollingCounter < 5) 
                {
                    return new ResultEntity()
                    {
                        ResultID = "1",
                    };
                }

                return new ResultEntity()
                {
                    ResultID = "9",
                    ErrorCode = "0000",
                    ErrorMessage = ""
                };
            }

            try
            {
                SetTimeOut(300d);
                string serviceName = "OpenAccountInterval";

                IDictionary<string, object> parameter = new Dictionary<string, object>();
                parameter.Add("transactionID", transactionID);

			    string url = URL_NDID_OPENACCOUNT_SERVICE;
			    bool requestAES = false;

				string result = await SendJsonRequestAsync(url, serviceName, parameter, requestAES, true);

				return DeserializeObject<ResultEntity>(result); 
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
            finally
            {
                // This restores the default timeout just as OpenAccount does, including when the
                // request throws.
                SetDefaultTimeOut();
            }
        }


        /// <summary>
        /// Registers the user's PIN against the transaction through the authorize service and
        /// returns the new account and customer details. The server-side service name is
        /// "RegisterPin" and the PIN goes under the key "PIN".
        /// </summary>
        public async Task<RegisterPinResultEntity> NDIDRegisterPin(int? transactionID, string guidTransactionID, string confirmPin)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // In sim mode the returned entity has Result true, a fixed token and guid,
                // CreatedDate set to the current time, and CustMD5 derived from the fixed CustID
                // with ToCustMD5.
                return new RegisterPinResultEntity
                {
                    AccName = "Mrs. Somying Jaidee",
                    AccType = AccountType.Saving,
                    AccNo = "1234567890",
                    CreatedDate = DateTime.Now,
                    CustID = "TestCustID",
                    CustMD5 = "TestCustID".ToCustMD5(),
                    Token = "sim_token",
                    Guid = "sim_guid",
                    Result = true
                };
            }

            try
            {
                string serviceName = "RegisterPin";
                IDictionary<string, object> parameter = new Dictionary<string, object>();
                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);
                parameter.Add("PIN", confirmPin);

			    string url = URL_NDID_AUTHORIZE_SERVICE;
			    bool requestAES = true;

				string result = await SendJsonRequestAsync(url, serviceName, parameter, requestAES, true);

				return DeserializeObject<RegisterPinResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RegisterPinResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Returns a province list whose entries nest districts, sub-districts and zip codes. Lists
        /// fetched without a provinceId are cached per applyType (1 or 2). Other applyType values
        /// are always fetched from the server.
        /// </summary>
        public async Task<DGLProvinceList> ListDGLAddressValue(int applyType = 1, string provinceId = null)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The sim branch ignores both arguments and returns a one-entry tree: one
                // province, one district, one sub-district and one zip code.
                await Task.Delay(1000);
                return new DGLProvinceList()
                {
                    TotalRecord = 1,
                    Provinces = new List<DGLProvinceEntity>()
                    {
                        new DGLProvinceEntity()
                        {
                            ProvinceId = "10",
                            NameEn = "Bangkok",
                            NameTh = "กรุงเทพ",
                            District = new DGLDistrictList()
                            {
                                TotalRecord = 1,
                                Districts = new List<DGLDistrictEntity>()
                                {
                                    new DGLDistrictEntity()
                                    {
                                        ProvinceId = "10",
                                        DistrictId = "00009",
                                        NameEn = "KrongTaey",
                                        NameTh = "คลองเตย",
                                        SubDistrict = new DGLSubDistrictList()
                                        {
                                            TotalRecord = 1,
                                            SubDistricts = new List<DGLSubDistrictEntity>()
                                            {
                                                new DGLSubDistrictEntity()
                                                {
                                                    DistrictId = "00009",
                                                    SubDistrictId = "0000007500",
                                                    NameEn = "Prakanong",
                                                    NameTh = "พระขโนง",
                                                    ZipCode = new DGLZipCodeList()
                                                    {
                                                        TotalRecord = 1,
                                                        ZipCode = new List<DGLZipCodeEntity>()
                                                        {
                                                            new DGLZipCodeEntity()
                                                            {
                                                                ZipcodeId = "07529",
                                                                Zipcode = "10110",
                                                                ProvinceId = "10",
                                                                DistrictId = "00009",
                                                                SubDistrictId = "0000007500",
                                                                ActiveStatus = 1,
                                                                ProvinceDescTh = "Bangkok",
                                                                ProvinceDescEn = "กรุงเทพ",
                                                                DistrictDescTh = "KrongTaey",
                                                                DistrictDescEn = "คลองเตย",
                                                                SubDistrictDescTh = "Prakanong",
                                                                SubDistrictDescEn = "พระขโนง"
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                };
            }

            // Example: calling ListDGLAddressValue() with the defaults (applyType 1, no
            // provinceId) checks cachedDGLAddressValueList_1. It returns the cache only when the
            // cache holds at least one province; otherwise it falls through to the request.
            if (applyType == 1 && provinceId == null)
            {
                if(cachedDGLAddressValueList_1 != null && cachedDGLAddressValueList_1.Provinces != null && cachedDGLAddressValueList_1.Provinces.Count > 0) {
                    // The cache holds only lists fetched without a provinceId; calls that pass a
                    // provinceId always go to the server.
                    return cachedDGLAddressValueList_1;
                }
            }
            else if(applyType == 2 && provinceId == null)
            {
                // The applyType 2 cache is read under the same conditions as the applyType 1
                // cache: no provinceId and a non-empty Provinces list.
                if (cachedDGLAddressValueList_2 != null && cachedDGLAddressValueList_2.Provinces != null && cachedDGLAddressValueList_2.Provinces.Count > 0)
                {
                    return cachedDGLAddressValueList_2;
                }
            }

            try
            {
                string serviceName = "ListDGLAddressValue";
                IDictionary<string, object> parameter = new Dictionary<string, object>();
                parameter.Add("applytype", applyType);
                // provinceId is always added, including when it is null, so the server receives
                // the key with a null value.
                parameter.Add("provinceId", provinceId);

			    string url = URL_NDID_COMMON_SERVICE;
			    bool requestAES = true;

				string jsonResult = await SendJsonRequestAsync(url, serviceName, parameter, requestAES, true);

                // The reply string is passed through DGL_GZipDecompress before JSON parsing. Only
                // this method in the file does that step.
                var result = DeserializeObject<DGLProvinceList>(
                    DGL_GZipDecompress(jsonResult)
                );

                // A result is cached only if it came from a call without a provinceId, is not an
                // error, and has at least one province. An empty or failed reply is therefore
                // never cached, and the next call tries the server again.
                if (provinceId == null && !result.IsError() && result.Provinces != null && result.Provinces.Count > 0)
                {
                    if (applyType == 1)
                    {
                        cachedDGLAddressValueList_1 = result;
                    }
                    else if (applyType == 2)
                    {
                        cachedDGLAddressValueList_2 = result;
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DGLProvinceList>(ex, false);
            }    
        }

        /// <summary>
        /// Sends the option the user chose for this transaction as an integer optionID. In sim mode
        /// it returns a default ResultEntity after 300 ms.
        /// </summary>
        public async Task<ResultEntity> SelectedOption(int? transactionID, string guidTransactionID, int optionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new ResultEntity();
            }

            try
            {
                string serviceName = "SelectedOption";
                IDictionary<string, object> parameter = new Dictionary<string, object>();
                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);
                parameter.Add("optionID", optionID);

                string url = URL_NDID_UNAUTHEN_SERVICE;
                bool requestAES = true;

                string result = await SendJsonRequestAsync(url, serviceName, parameter, requestAES, true);

                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Sends the laser ID for the transaction to the unauthenticated service under the key
        /// "laserID". In sim mode it returns a default ResultEntity after 300 ms.
        /// </summary>
        public async Task<ResultEntity> UpdateLaserIDCard(int? transactionID, string guidTransactionID, string laserID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new ResultEntity();
            }

            try
            {
                string serviceName = "UpdateLaserIDCard";
                IDictionary<string, object> parameter = new Dictionary<string, object>();
                parameter.Add("transactionID", transactionID);
                parameter.Add("guidTransactionID", guidTransactionID);
                parameter.Add("laserID", laserID);

                string url = URL_NDID_UNAUTHEN_SERVICE;
                bool requestAES = true;

                string result = await SendJsonRequestAsync(url, serviceName, parameter, requestAES, true);

                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
	}
}
