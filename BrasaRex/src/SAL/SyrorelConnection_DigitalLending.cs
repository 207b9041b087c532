/*
 * Wraps the lending and e-signature backend calls of the partial SyrorelConnection class, each
 * method taking typed arguments and returning a DTO. Every method first checks whether
 * PrinoMex.Current.Mode is "sim"; if it is, it returns a hard-coded result, most of them after a
 * Task.Delay, and sends no request. Otherwise it packs its arguments into a dictionary and sends
 * it through one of two shared helpers. SendJsonRequestAsync takes the service name as its own
 * argument, while SendRequestAsync expects the name as a "servicename" entry in a string-only
 * dictionary. The response string is deserialized into the return type, after a gzip decompression
 * step in the system-config call, and exceptions caught inside the try are turned into a result of
 * that same type by CreateResultFromException.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SYS = System;
using System.IO.Compression;
using BrasaRex.SAL.Interface;
using BrasaRex.DTO.TransferToOutside;
using ModernHttpClient;
using BrasaRex.ExceptionHandler;
using System.Net.Http;
using Rg.Plugins.Popup.Services;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Sends draftId and citizenId to the "inquire" service on the ICONFIRM service URL, with
        /// the auth-header and AES-key flags set, and deserializes the reply into a
        /// QRCodeBARCodeEntity. Any exception thrown by the request or by deserialization comes
        /// back as an entity built by CreateResultFromException rather than being rethrown, so
        /// callers get a result object either way.
        /// </summary>
        public async Task<DTO.DigitalLending.ESignature.QRCodeBARCodeEntity> ESignatureIConfirmCheckInvalidQRCode(string draftId, string citizenId)
        {
            var dt = DateTime.Now;

            // In "sim" mode no request is sent. After a fixed delay that mimics network latency, a
            // canned success with ErrorCode "0000" is returned. This check sits outside the try,
            // so a failure in PrinoMex propagates to the caller instead of becoming an error
            // result.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);

                return new DTO.DigitalLending.ESignature.QRCodeBARCodeEntity
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    IsUnsuccessPage = false
                };
            }

            try
            {
               
                string servicename = "inquire";

                // The keys are the field names the service receives, with this exact casing. Add
                // throws on a repeated key, and that exception would land in the catch below as an
                // error result.
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("draftId", draftId);
                parameters.Add("citizenId", citizenId);

                var result = await SendJsonRequestAsync(
                URL_ESIGNATURE_NEWCUSTOMER_ICONFIRM_SERVICE_AUTHEN,
                servicename,
                parameters,
                sendAuthenHeader: true,
                sendKeyAes: true);


                return this.DeserializeObject<DTO.DigitalLending.ESignature.QRCodeBARCodeEntity>(result);

            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.DigitalLending.ESignature.QRCodeBARCodeEntity>(ex);
            }
        }

        /// <summary>
        /// Queries the "identificationstatus" service with the same two identifiers. Unlike the
        /// inquire and cancel calls, which use URL_ESIGNATURE_NEWCUSTOMER_ICONFIRM_SERVICE_AUTHEN,
        /// it targets the CUSTOMER_SERVICE_AUTHEN URL.
        /// </summary>
        public async Task<DTO.DigitalLending.ESignature.QRCodeBARCodeEntity> ESignatureIConfirmCheckRequestStatus(string draftId, string citizenId)
        {
            var dt = DateTime.Now;

            // In sim mode the status is always "waiting", so caller branches that depend on any
            // other IdentificationStatus value are not reached while simulating.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);

                return new DTO.DigitalLending.ESignature.QRCodeBARCodeEntity
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    IsUnsuccessPage = false,
                    IdentificationStatus = "waiting"
                };
            }

            try
            {

                string servicename = "identificationstatus";

                IDictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("draftId", draftId);
                parameters.Add("citizenId", citizenId);

                var result = await SendJsonRequestAsync(
                URL_ESIGNATURE_NEWCUSTOMER_ICONFIRM_CUSTOMER_SERVICE_AUTHEN,
                servicename,
                parameters,
                sendAuthenHeader: true,
                sendKeyAes: true);


                return this.DeserializeObject<DTO.DigitalLending.ESignature.QRCodeBARCodeEntity>(result);

            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.DigitalLending.ESignature.QRCodeBARCodeEntity>(ex);
            }
        }

        /// <summary>
        /// Sends the "cancel" request to the same URL as the inquire call. Besides the two
        /// identifiers, it also passes dateOfBirth and cardExpiryDate as they are, with no
        /// formatting applied here.
        /// </summary>
        public async Task<DTO.DigitalLending.ESignature.QRCodeBARCodeEntity> ESignatureIConfirmCancelQRCode(string draftId, string citizenId, string dateOfBirth, string cardExpiryDate)
        {
            var dt = DateTime.Now;

            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);

                // This canned result sets no IsUnsuccessPage, so that property keeps its type
                // default, unlike the other two ICONFIRM sim results, which set it to false.
                return new DTO.DigitalLending.ESignature.QRCodeBARCodeEntity
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                };
            }

            try
            {

                string servicename = "cancel";

                IDictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("draftId", draftId);
                parameters.Add("citizenId", citizenId);
                parameters.Add("dateOfBirth", dateOfBirth);
                parameters.Add("cardExpiryDate", cardExpiryDate);


                var result = await SendJsonRequestAsync(
                URL_ESIGNATURE_NEWCUSTOMER_ICONFIRM_SERVICE_AUTHEN,
                servicename,
                parameters,
                sendAuthenHeader: true,
                sendKeyAes: true);


                return this.DeserializeObject<DTO.DigitalLending.ESignature.QRCodeBARCodeEntity>(result);

            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.DigitalLending.ESignature.QRCodeBARCodeEntity>(ex);
            }
        }

        /// <summary>
        /// Posts an ESignatureCustomerEntity to the RMCustomerModify service on
        /// URL_ESIGNATURE_SERVICE and maps the reply to a ResultEntity.
        /// </summary>
        public async Task<DTO.ResultEntity> IFinESigRMCustomerModify(DTO.DigitalLending.ESignature.ESignatureCustomerEntity requestModifyRM, string channel = null)
        {
            var dt = DateTime.Now;

            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);

                return new DTO.ResultEntity
                {
                    Result = true,
                    ResultValue = "",
                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };
            }

            try
            {

                string servicename = "RMCustomerModify";

                IDictionary<string, object> parameters = new Dictionary<string, object>();
                // The entity goes in as a nested object value; SendJsonRequestAsync is the helper
                // here because the dictionary holds objects, not only strings.
                parameters.Add("requestModifyRM", requestModifyRM);
                // The channel key is added even when channel keeps its null default, so the
                // request always carries the field.
                parameters.Add("channel", channel);
                

                var result = await SendJsonRequestAsync(
                URL_ESIGNATURE_SERVICE,
                servicename,
                parameters,
                sendAuthenHeader: true,
                sendKeyAes: true);


                return this.DeserializeObject<DTO.ResultEntity>(result);

            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Asks the CheckSelfiePhotoInECM service about a single draft and returns its
        /// ResultEntity.
        /// </summary>
        public async Task<DTO.ResultEntity> IFinESigCheckSelfiePhotoInECM(string draftID)
        {
            var dt = DateTime.Now;

            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);

                return new DTO.ResultEntity
                {
                    Result = true,
                    ResultValue = "",
                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };
            }

            try
            {

                string servicename = "CheckSelfiePhotoInECM";

                IDictionary<string, object> parameters = new Dictionary<string, object>();
                // The key is spelled "draftID" here and in the other URL_ESIGNATURE_SERVICE calls,
                // but "draftId" in the ICONFIRM calls. Each service receives the key exactly as
                // written, so the spellings cannot be unified.
                parameters.Add("draftID", draftID);


                var result = await SendJsonRequestAsync(
                URL_ESIGNATURE_SERVICE,
                servicename,
                parameters,
                sendAuthenHeader: true,
                sendKeyAes: true);


                return this.DeserializeObject<DTO.ResultEntity>(result);

            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Forwards eight applicant fields to the DropLeadToTelesale service. Every argument is
        /// sent as given, including nulls, because nothing in this method validates or trims them.
        /// </summary>
        public async Task<DTO.ResultEntity> IFinESigDropLeadToTelesale(string draftID, string firstName, string lastName, string citizenID, string mobile, string email, string occupation, string saralyRange)
        {
            var dt = DateTime.Now;

            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);

                return new DTO.ResultEntity
                {
                    Result = true,
                    ResultValue = "",
                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };
            }

            try
            {

                string servicename = "DropLeadToTelesale";

                IDictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("draftID", draftID);
                parameters.Add("firstName", firstName);
                parameters.Add("lastName", lastName);
                parameters.Add("citizenID", citizenID);
                parameters.Add("mobile", mobile);
                parameters.Add("email", email);
                parameters.Add("occupation", occupation);
                // The key name saralyRange is exactly what the service receives, so renaming the
                // key changes the request even if the parameter name stays the same.
                parameters.Add("saralyRange", saralyRange);


                var result = await SendJsonRequestAsync(
                URL_ESIGNATURE_SERVICE,
                servicename,
                parameters,
                sendAuthenHeader: true,
                sendKeyAes: true);


                return this.DeserializeObject<DTO.ResultEntity>(result);

            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex);
            }
        }

        #region ESignaturePDPA
        /// <summary>
        /// Fetches consent data for a citizen from ESignatureGetConsent. citizenID defaults to an
        /// empty string, and that empty string is sent as the value when no ID is passed.
        /// </summary>
        public async Task<DTO.PDPA.ConsentResultEntity> ESignatureGetConsent(string citizenID = "")
        {
            try
            {
                // Here the sim check sits inside the try, unlike the methods above. An exception
                // while reading PrinoMex.Current therefore becomes an error result instead of
                // propagating.
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    // The empty initializer leaves every property of the consent result at its
                    // default value.
                    return new DTO.PDPA.ConsentResultEntity()
                    {
                        
                    };
                }

                string servicename = "ESignatureGetConsent";

                IDictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("citizenID", citizenID);


                var result = await SendJsonRequestAsync(
                URL_ESIGNATURE_SERVICE,
                servicename,
                parameters,
                sendAuthenHeader: true,
                sendKeyAes: true);


                return this.DeserializeObject<DTO.PDPA.ConsentResultEntity>(result);

            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.PDPA.ConsentResultEntity>(ex);
            }
        }

        /// <summary>
        /// Saves a SaveConsentEntity against a draft through ESignatureAddPDPA. The consent object
        /// is sent as a nested value next to draftID.
        /// </summary>
        public async Task<DTO.ResultEntity> ESignatureAddPDPA(string draftID, DTO.PDPA.SaveConsentEntity consent)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    // Only Result is set, so ErrorCode and ErrorMessage stay at their defaults in
                    // sim mode.
                    return new DTO.ResultEntity()
                    {
                        Result = true,
                    };
                }

                string servicename = "ESignatureAddPDPA";

                IDictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("draftID", draftID);
                parameters.Add("consent", consent);

                var result = await SendJsonRequestAsync(
                URL_ESIGNATURE_SERVICE,
                servicename,
                parameters,
                sendAuthenHeader: true,
                sendKeyAes: true);


                return this.DeserializeObject<DTO.ResultEntity>(result);

            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex);
            }
        }
        #endregion

        #region NDID
        /// <summary>
        /// Confirms a PIN for a transaction. Unlike most calls in this class, it uses
        /// SendRequestAsync against URL_DIGITALLENDING_SERVICE instead of the JSON helper.
        /// </summary>
        public async Task<DTO.ResultEntity> ESignatureConfirmPIN(string PIN, string tranID)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    return new DTO.ResultEntity()
                    {
                        Result = true,
                    };
                }

                IDictionary<string, string> parameters = new Dictionary<string, string>();

                // SendRequestAsync takes no service-name argument, so the name travels as an
                // ordinary "servicename" entry alongside PIN and tranID. That is also why the
                // dictionary is typed string-to-string.
                parameters.Add("servicename", "ESignatureConfirmPIN");
                parameters.Add("PIN", PIN);
                parameters.Add("tranID", tranID);

                var result = await SendRequestAsync(
                    URL_DIGITALLENDING_SERVICE,
                    parameters,
                    sendAuthenHeader: true,
                    sendKeyAes: true);

                

                return this.DeserializeObject<DTO.ResultEntity>(result);

            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Checks the PIN login state for a transaction through ESignatureCheckCustomerLoginPIN. In
        /// sim mode it returns Result true with ResultValue "2".
        /// </summary>
        public async Task<DTO.ResultEntity> ESignatureCheckCustomerLoginPIN(long? transactionID)
        {
            var dt = DateTime.Now;

            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);

                return new DTO.ResultEntity
                {
                    Result = true,
                    ResultValue = "2",
                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };
            }

            try
            {

                string servicename = "ESignatureCheckCustomerLoginPIN";
                // A null transaction ID is replaced with 0 before it is boxed into the dictionary.
                // For example, a call with null sends transactionID 0, while a call with 57 sends
                // 57.
                transactionID = transactionID ?? 0;

                IDictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("transactionID", transactionID);


                var result = await SendJsonRequestAsync(
                URL_ESIGNATURE_SERVICE,
                servicename,
                parameters,
                sendAuthenHeader: true,
                sendKeyAes: true);


                return this.DeserializeObject<DTO.ResultEntity>(result);

            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Closes an NDID request identified by both a numeric and a GUID-style transaction ID. In
        /// sim mode it returns a success result at once, with no delay.
        /// </summary>
        public async Task<DTO.ResultEntity> ESignatureCloseRequestNDID(long? transactionID, string guidTransactionID)
        {

            if (PrinoMex.Current.Mode == "sim")
            {
                return new DTO.ResultEntity
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    IsUnsuccessPage = false,
                    Result = true,
                };
            }


            try
            {

                string servicename = "CloseRequestNDID";

                IDictionary<string, object> parameters = new Dictionary<string, object>();
                // Unlike ESignatureCheckCustomerLoginPIN, there is no null coalescing here, so a
                // null transactionID goes into the dictionary as null rather than 0.
                parameters.Add("transactionID", transactionID);
                parameters.Add("guidTransactionID", guidTransactionID);


                var result = await SendJsonRequestAsync(
                URL_ESIGNATURE_SERVICE,
                servicename,
                parameters,
                sendAuthenHeader: true,
                sendKeyAes: true);


                return this.DeserializeObject<DTO.ResultEntity>(result);

            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex);
            }
        }
        #endregion

        #region DigitalLending_ListSystemConfig
        /// <summary>
        /// Loads the lending module's configuration entries as a SystemConfigList. In sim mode it
        /// returns six fixed DGL entries, covering the recommendation flag and its messages plus
        /// the version-block flag, minimum version and block message.
        /// </summary>
        public async Task<DTO.SystemConfigList> DigitalLending_ListSystemConfig()
        {
            
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);

                return new DTO.SystemConfigList
                {
                    ErrorCode = "0000",
                    ErrorMessage = "success",
                    Configs = new List<DTO.SystemConfigEntity>
                    {
                        new DTO.SystemConfigEntity{ ModuleCode = "DGL", ConfigName = "DGL_IFIN_IS_SHOW_RECOMMEND", ConfigValue = "TRUE", ConfigDescription = "แจ้งเตือนลูกค้าก่อนขึ้นระบบ"},
                        new DTO.SystemConfigEntity{ ModuleCode = "DGL", ConfigName = "DGL_IFIN_SHOW_RECOMMEND_MSG", ConfigValue = "กรุณาทำรายการการสมัครสินเชื่อให้สำเร็จ \nภายในวันที่ 23 เมษายน 2563 \nหากเกินระยะเวลาที่กำหนด ใบสมัครของท่านจะหมดอายุ", ConfigDescription = "แจ้งเตือนลูกค้าก่อนขึ้นระบบ"},
                        new DTO.SystemConfigEntity{ ModuleCode = "DGL", ConfigName = "DGL_IFIN_SHOW_RECOMMEND_MSG_DRAFT", ConfigValue = "ท่านมีใบสมัครค้างไว้ในระบบ \nกรุณาทำให้สำเร็จภายในวันที่ 23 เมษายน 2563 \nหากเกินระยะเวลาที่กำหนด ใบสมัครของท่านจะหมดอายุ", ConfigDescription = "แจ้งเตือนลูกค้าก่อนขึ้นระบบ"},
                        new DTO.SystemConfigEntity{ ModuleCode = "DGL", ConfigName = "DGL_IFIN_BLOCKAPP_IS_CHECK_VERSION", ConfigValue = "TRUE", ConfigDescription = "แจ้งลูกค้าต้อง Update App"},
                        new DTO.SystemConfigEntity{ ModuleCode = "DGL", ConfigName = "DGL_IFIN_BLOCKAPP_VERSION", ConfigValue = "3.14.14", ConfigDescription = "แจ้งลูกค้าต้อง Update App"},
                        new DTO.SystemConfigEntity{ ModuleCode = "DGL", ConfigName = "DGL_IFIN_BLOCKAPP_MSG", ConfigValue = "ขออภัย กรุงศรีโมบายแอพพลิเคชั่น ไม่รองรับการทำรายการนี้ กรุณาอัพเดทให้เป็นเวอร์ชั่นล่าสุด", ConfigDescription = "แจ้งลูกค้าต้อง Update App"},
                    },

                };

            }
            
            try
            {

                // A string-only dictionary is used because SendRequestAsync carries the service
                // name as an entry.
                IDictionary<string, string> parameters = new Dictionary<string, string>();

                parameters.Add("servicename", "listsystemconfigbymodulecodedgl"); //fixed servicename

                var result = await SendRequestAsync(
                    URL_DIGITALLENDING_SERVICE,
                    parameters,
                    sendAuthenHeader: true,
                    sendKeyAes: true);


                // DGL_GZipDecompress runs on the raw response before deserialization, so this
                // service's reply is handled as compressed data. The product-group call below
                // deserializes its reply directly. An exception from decompression is caught like
                // any request failure.
                return this.DeserializeObject<DTO.SystemConfigList>(DGL_GZipDecompress(result));

            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.SystemConfigList>(ex);
            }
        }


        #endregion


        #region DigitalLending_ListProductGroup
        
        /// <summary>
        /// Returns the product groups shown on the lending menu. In sim mode it builds them from
        /// embedded JSON and patches the result. Otherwise it calls dgl_listproductgroup and
        /// normalizes the display names of each group.
        /// </summary>
        public async Task<DTO.DigitalLending.DGLProductGroupList> DigitalLending_ListProductGroup()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);

                // The embedded JSON holds exactly three ProductGroup entries, which is what makes
                // indices 0 to 2 below valid. Removing an entry would make those index accesses
                // throw, and because the sim branch is outside the try, that exception would reach
                // the caller.
                DTO.DigitalLending.DGLProductGroupList a = this.DeserializeObject<DTO.DigitalLending.DGLProductGroupList>("{\"ProductGroup\":[{\"applyType\":\"1\",\"dglCompanyCode\":\"PLOAN\",\"IsUnsuccessPage\":false,\"CreatedBy\":\"\",\"ConfirmFlow\":null,\"UpdatedDate\":\"2020-01-09T17:41:52.1613976+07:00\",\"displayNameTH\":\"สินเชื่อส่วนบุคคลกรุงศรี\",\"UpdatedBy\":\"\",\"CreatedDate\":\"2020-01-09T17:41:52.1613976+07:00\",\"IsError\":false,\"displayNameEN\":\"Dalviro Personal Loan\",\"menuID\":91,\"EAIErrorCode\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"companyImage\":\"https://www.lender-one.example/th/DigitalLending/Logo/logo153.aspx\",\"EAIErrorMessage\":null},{\"applyType\":\"1\",\"dglCompanyCode\":\"C4C\",\"IsUnsuccessPage\":false,\"CreatedBy\":\"\",\"ConfirmFlow\":null,\"UpdatedDate\":\"2020-01-09T17:41:52.1683953+07:00\",\"displayNameTH\":\"กรุงศรี คาร์ ฟอร์ แคช\",\"UpdatedBy\":\"\",\"CreatedDate\":\"2020-01-09T17:41:52.1683953+07:00\",\"IsError\":false,\"displayNameEN\":\"Car4Cash\",\"menuID\":92,\"EAIErrorCode\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"companyImage\":\"https://www.lender-two.example/th/DigitalLending/01logo/Logo.aspx\",\"EAIErrorMessage\":null},{\"applyType\":\"2\",\"dglCompanyCode\":\"CC\",\"IsUnsuccessPage\":false,\"CreatedBy\":\"\",\"ConfirmFlow\":null,\"UpdatedDate\":\"2020-01-09T17:41:52.1693995+07:00\",\"displayNameTH\":\"บัตรเครดิต\",\"UpdatedBy\":\"\",\"CreatedDate\":\"2020-01-09T17:41:52.1693995+07:00\",\"IsError\":false,\"displayNameEN\":\"Credit Card\",\"menuID\":93,\"EAIErrorCode\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"companyImage\":\"https://www.card.example/dlanding/logo-entity.html\",\"EAIErrorMessage\":null}],\"IsUnsuccessPage\":false,\"TotalRecord\":0,\"IsError\":false,\"EAIErrorCode\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"EAIErrorMessage\":null}");

                a.ProductGroup[0].companyImage = "https://www.bank.example/bank/getmedia/5a42c1d2-fdc0-470f-a22a-53f191019a91/ploan-january2020.aspx?resizemode=1";
                a.ProductGroup[0].companyImage = "https://www.bank.example/bank/getmedia/f59f95a7-aaaf-4031-b801-6b42549bc531/thumbnail-c4c-2017.jpg.aspx";
                a.ProductGroup[1].companyImage = "https://www.bank.example/bank/getmedia/c8d7b303-db88-403e-833a-ca847d1dc0d9/thumbnail-rodbaan-2017.jpg.aspx";
                a.ProductGroup[2].companyImage = "https://www.bank.example/bank/getmedia/86cd8a35-49bd-4bd5-bdae-67e205ee5b0f/thumbnail-po-2017.jpg.aspx";

                // These are the last companyImage assignments for each of the three entries, so
                // these are the image URLs the sim result carries.
                a.ProductGroup[0].companyImage = "https://uat.mobile.example/UAT8/Main.Service/resource/lending/thumbnail_IFIN.jpg";
                a.ProductGroup[1].companyImage = "https://uat.mobile.example/UAT8/Main.Service/resource/lending/thumbnail_C4C.jpg";
                a.ProductGroup[2].companyImage = "https://uat.mobile.example/UAT8/Main.Service/resource/lending/thumbnail_Credit.jpg";

                // The menuID and display names are overridden after deserialization, so these
                // values, not the ones in the JSON string, reach callers. For example, entry 0
                // ends with menuID 41 instead of 91.
                a.ProductGroup[0].menuID = 41; //Menu ID
                a.ProductGroup[0].displayNameTH = "สินเชื่อส่วนบุคคลกรุงศรี";
                a.ProductGroup[0].displayNameEN = "Dalviro iFIN";

                a.ProductGroup[1].menuID = 43; //Menu ID
                // The \n inside the literal is a real newline, matching the form the live path
                // produces after its replacement step.
                a.ProductGroup[1].displayNameTH = "สินเชื่อรถยนต์ \nกรุงศรี คาร์ ฟอร์ แคช";
                a.ProductGroup[1].displayNameEN = "สินเชื่อรถยนต์ \nกรุงศรี คาร์ ฟอร์ แคช";

                a.ProductGroup[2].menuID = 42; //Menu ID
                a.ProductGroup[2].displayNameTH = "บัตรเครดิต";
                a.ProductGroup[2].displayNameEN = "Credit Card";

                return a;
            }

            try
            {

                IDictionary<string, string> parameters = new Dictionary<string, string>();

                parameters.Add("servicename", "dgl_listproductgroup");

                var result = await SendRequestAsync(
                    URL_DIGITALLENDING_SERVICE,
                    parameters,
                    sendAuthenHeader: true,
                    sendKeyAes: true);


                // The reply goes straight to DeserializeObject here, without the gzip step used
                // for the system config.
                var a = this.DeserializeObject<DTO.DigitalLending.DGLProductGroupList>(result);

                // Any exception during the name cleanup is swallowed, so the deserialized list is
                // still returned. Entries processed before the failure keep their cleaned names,
                // and later entries stay as received.
                try
                {
                    // The guard skips cleanup when deserialization produced null, when the list is
                    // missing, or when it is empty; in each of those cases a is returned
                    // unchanged.
                    if (a != null && a.ProductGroup != null && a.ProductGroup.Count > 0)
                    {
                        for (int i = 0; i < a.ProductGroup.Count; i++)
                        {
                            // Helper.Trim runs first, then every two-character backslash-n
                            // sequence in the text is turned into a real line break. For example,
                            // the received text "Car\\nCash" becomes "Car" and "Cash" on two
                            // lines, matching the sim values.
                            a.ProductGroup[i].displayNameTH = Views.DigitalLending.Helper.Trim(a.ProductGroup[i].displayNameTH).Replace("\\n", "\n");
                            a.ProductGroup[i].displayNameEN = Views.DigitalLending.Helper.Trim(a.ProductGroup[i].displayNameEN).Replace("\\n", "\n");
                        }
                    }
                }
                catch (Exception) { }

                return a;

            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.DigitalLending.DGLProductGroupList>(ex);
            }
        }
        #endregion
    }
}
