/*
 * Wraps backend calls for banner campaigns, campaign-click logging, a module config lookup, mobile
 * top-up and bill inquiry, personnel limits with OTP confirmation, and SWIFT international
 * transfer. Each live path puts named fields in a dictionary and sends it. The non-SWIFT calls use
 * SendRequestAsync, with a "servicename" entry naming the operation; the SWIFT calls use
 * SendJsonRequestAsync, with an action path under URL_SWIFT_SERVICE. The reply string is turned
 * into the declared return type by DeserializeObject. Many methods first compare
 * PrinoMex.Current.Mode with "sim" and return canned objects without sending anything; the top-up,
 * bill and limit methods have no such branch. Exceptions inside a try go to
 * CreateResultFromException, and its result of the same type is returned instead of the exception
 * being rethrown here.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using BrasaRex.DTO.TransferSwift;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Returns a page of banner campaigns; campaignPage and campaignType are only used on the
        /// live path and are sent as decimal strings, e.g. campaignPage 2 becomes "2".
        /// </summary>
        public async Task<BannerCampaignList> ListBannerCampaignByPersonalPublished(int campaignPage, int campaignType)
        {
            // The mode check is an ordinal, case-sensitive string comparison, so only the exact
            // value "sim" selects the canned branch; "SIM" goes to the live service.
            if (PrinoMex.Current.Mode == "sim")
            {
                // The 1000 ms wait runs before the list is built, so even the simulated call
                // completes only after a real delay and callers still go through an actual await.
                await Task.Delay(1000);
                // The canned list starts empty and is filled with five campaigns, CampaignID 1 to
                // 5, whatever page or type was requested.
                var tmp = new BannerCampaignList { BannerCampaigns = new List<BannerCampaignEntity>() };
                // Campaign 1 fills every localized field and all three action slots. Its slots mix
                // ActionType 3, whose ActionURL holds a web address, with ActionType 4, whose
                // ActionURL holds a numeric string.
                tmp.BannerCampaigns.Add(new BannerCampaignEntity
                {
                    CampaignID = 1,
                    IconEnglishPath = "https://www.bank.example/bank/getmedia/4220c365-ebe3-4001-bf28-f4beb185403b/homeforcash-banner-02.jpg.aspx?resizemode=1",
                    IconThaiPath = "https://www.bank.example/bank/getmedia/4220c365-ebe3-4001-bf28-f4beb185403b/homeforcash-banner-02.jpg.aspx?resizemode=1",
                    ImageEnglishPath = "https://www.bank.example/bank/getmedia/4220c365-ebe3-4001-bf28-f4beb185403b/homeforcash-banner-02.jpg.aspx?resizemode=1",
                    ImageThaiPath = "https://www.bank.example/bank/getmedia/4220c365-ebe3-4001-bf28-f4beb185403b/homeforcash-banner-02.jpg.aspx?resizemode=1",
                    DetailEnglish = "Detail in <b>English</b> welcome to Example Bank",
                    DetailThai = "Detail in <b>Thai</b> welcome to Example Bank",
                    ActionType1 = 3,
                    ActionURL1 = "https://www.macthai.com",
                    ActionURLEN1 = "https://www.yahoo.com",
                    ButtonNameEN1 = "Apply Now",
                    ButtonNameTH1 = "สมัครเลย",
                    ActionType2 = 4,
                    ActionURL2 = "34",
                    ButtonNameEN2 = "OPEN ACCOUNT",
                    ButtonNameTH2 = "เปิดบัญชี",
                    ActionType3 = 4,
                    ActionURL3 = "1",
                    ButtonNameEN3 = "TRANSFER",
                    ButtonNameTH3 = "โอนเงิน"
                });
                // Campaign 2 sets no Image or Detail fields, so it exercises callers that get only
                // icon paths and buttons.
                tmp.BannerCampaigns.Add(new BannerCampaignEntity
                {
                    CampaignID = 2,
                    IconEnglishPath = "https://www.bank.example/bank/getmedia/c570433e-5d2f-43c2-b843-50204c3217aa/kse-mgm-banner-02.jpg.aspx?resizemode=1",
                    IconThaiPath = "https://www.bank.example/bank/getmedia/c570433e-5d2f-43c2-b843-50204c3217aa/kse-mgm-banner-02.jpg.aspx?resizemode=1",
                    ActionType1 = 3,
                    ActionURL1 = "http://www.yahoo.com",
                    ActionURLEN1 = "http://www.yahoo.com",
                    ActionType2 = 3,
                    ButtonNameEN2 = "MORE DETAIL",
                    ButtonNameTH2 = "รายละเอิียด",
                    ActionURL2 = "http://www.bank.example",
                    ActionURLEN2 = "http://www.bank.example",
                    ActionType3 = 4,
                    ActionURL3 = "35",
                    ButtonNameEN3 = "SETTINGS",
                    ButtonNameTH3 = "ตั้งค่า"

                });
                // Campaigns 3, 4 and 5 each set only slot 1, with ActionType 4 and a distinct
                // numeric ActionURL1, and leave slots 2 and 3 at their defaults.
                tmp.BannerCampaigns.Add(new BannerCampaignEntity
                {
                    CampaignID = 3,
                    IconEnglishPath = "https://www.bank.example/bank/getmedia/c9340343-c075-4467-8140-0ca6a4096cd2/partner-banner-02.jpg.aspx?resizemode=1",
                    IconThaiPath = "https://www.bank.example/bank/getmedia/c9340343-c075-4467-8140-0ca6a4096cd2/partner-banner-02.jpg.aspx?resizemode=1",
                    ActionType1 = 4,
                    ActionURL1 = "1001"
                });
                tmp.BannerCampaigns.Add(new BannerCampaignEntity
                {
                    CampaignID = 4,
                    IconEnglishPath = "https://www.bank.example/bank/getmedia/c9340343-c075-4467-8140-0ca6a4096cd2/partner-banner-02.jpg.aspx?resizemode=1",
                    IconThaiPath = "https://www.bank.example/bank/getmedia/c9340343-c075-4467-8140-0ca6a4096cd2/partner-banner-02.jpg.aspx?resizemode=1",
                    ActionType1 = 4,
                    ActionURL1 = "1002"
                });
                tmp.BannerCampaigns.Add(new BannerCampaignEntity
                {
                    CampaignID = 5,
                    IconEnglishPath = "https://www.bank.example/bank/getmedia/c9340343-c075-4467-8140-0ca6a4096cd2/partner-banner-02.jpg.aspx?resizemode=1",
                    IconThaiPath = "https://www.bank.example/bank/getmedia/c9340343-c075-4467-8140-0ca6a4096cd2/partner-banner-02.jpg.aspx?resizemode=1",
                    ActionType1 = 4,
                    ActionURL1 = "1004"
                });
                // Returned directly, so the simulated result never passes through
                // DeserializeObject, unlike the other banner method's sim branch.
                return tmp;
            }

            // Real implementation
            try
            {
                // Keys are distinct literals; Dictionary.Add throws ArgumentException on a
                // repeated key, and that would be caught below.
                IDictionary<string, string> datas = new Dictionary<string, string>();
                datas.Add("servicename", "listbannercampaignforpersonalpublished");
                datas.Add("campaignPage", Convert.ToString(campaignPage));
                datas.Add("campaignType", Convert.ToString(campaignType));
                // Request and response both go through the common thread service endpoint, like
                // the other banner, logging and config calls here.
                var responseString = await SendRequestAsync(URL_COMMON_THREAD_SERVICE, datas, true, true);
                return DeserializeObject<BannerCampaignList>(responseString);
            }
            catch (Exception ex)
            {
                // Any failure in sending or parsing ends here, so the Task completes with a
                // BannerCampaignList built from the exception rather than faulting.
                return await CreateResultFromException<BannerCampaignList>(ex);
            }
        }

        /// <summary>
        /// Fetches generic plus personal banners for one page, identified on the live path by the
        /// custMd5 value and a device number; the simulated path ignores all three arguments.
        /// </summary>
        public async Task<BannerCampaignList> ListBannerCampaignPublishGenericAndPersonal(int campaignPage, string custMd5, string deviceNumber)
        {
            // Simulation for testing
            if (PrinoMex.Current.Mode == "sim")
            {
                // Same one-second delay as the other banner method.
                await Task.Delay(1000);

                // The canned reply is kept as a raw JSON literal in the service's own field
                // layout, not built as objects.
                var tmp ="{\"BannerCampaigns\":[{\"CampaignID\":3,\"BannerMasterID\":47,\"BannerName\":\"esaving newcust\",\"CategoryID\":54,\"CampaignType\":1,\"CampaignTarget\":1,\"CampaignName\":\"Generic Default New Cust\",\"CampaignStatus\":3,\"CampaignCode\":\"TestDisplay    \",\"DetailThai\":null,\"DetailEnglish\":null,\"IconThaiPath\":\"https://kmauat.bank.example/SYROREL.SIT11/Main.Service/resource/cmsimage/bannermaster/20201109_145200865.jpg\",\"IconEnglishPath\":\"https://kmauat.bank.example/SYROREL.SIT11/Main.Service/resource/cmsimage/bannermaster/20201109_14520605.jpg\",\"ImageThaiPath\":\"https://kmauat.bank.example/SYROREL.SIT11/Main.Service/resource/cmsimage/bannermaster/20201109_145217319.jpg\",\"ImageEnglishPath\":\"https://kmauat.bank.example/SYROREL.SIT11/Main.Service/resource/cmsimage/bannermaster/20201109_145222266.jpg\",\"Sequence\":1,\"IsActive\":true,\"PublishDate\":\"2020-12-04T17:44:52.543\",\"DisplayPeriods\":null,\"ActionType1\":2,\"ActionURL1\":null,\"ActionURLEN1\":null,\"ActionType2\":3,\"ActionURL2\":\"https://www.facebook.com/ExampleBank/posts/2132639066784742/\",\"ActionURLEN2\":\"https://www.facebook.com/ExampleBank/posts/2132639066784742/\",\"ActionType3\":4,\"ActionURL3\":\"34\",\"ActionURLEN3\":null,\"IsDelete\":false,\"SubCateryName\":null,\"ParentCategoryName\":null,\"CampaignPage\":1,\"OperatingSystem\":1,\"DisplayBegin\":\"2020-04-17T12:00:00\",\"DisplayEnd\":\"2021-12-31T00:00:00\",\"ButtonNameTH1\":\"เปิดบัญชี\",\"ButtonNameEN1\":\"Open account\",\"ButtonNameTH2\":\"รายละเอียด\",\"ButtonNameEN2\":\"detail\",\"ButtonNameTH3\":\"เปิด\",\"ButtonNameEN3\":\"open acc\",\"BannerType\":1,\"BannerTemplateID\":\"2020110914530001\",\"LeadRefNo\":null,\"CreatedBy\":\"system\",\"CreatedDate\":\"2020-12-04T17:43:22.717\",\"UpdatedBy\":null,\"UpdatedDate\":null,\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false},{\"CampaignID\":3,\"BannerMasterID\":48,\"BannerName\":\"judhaiwownew1\",\"CategoryID\":54,\"CampaignType\":1,\"CampaignTarget\":1,\"CampaignName\":\"Generic Default New Cust\",\"CampaignStatus\":3,\"CampaignCode\":\"TestDisplay    \",\"DetailThai\":null,\"DetailEnglish\":null,\"IconThaiPath\":\"https://kmauat.bank.example/SYROREL.SIT11/Main.Service/resource/cmsimage/bannermaster/20201111_151217360.png\",\"IconEnglishPath\":\"https://kmauat.bank.example/SYROREL.SIT11/Main.Service/resource/cmsimage/bannermaster/20201111_151228240.png\",\"ImageThaiPath\":null,\"ImageEnglishPath\":null,\"Sequence\":2,\"IsActive\":true,\"PublishDate\":\"2020-12-04T17:44:52.543\",\"DisplayPeriods\":null,\"ActionType1\":4,\"ActionURL1\":\"56\",\"ActionURLEN1\":null,\"ActionType2\":1,\"ActionURL2\":null,\"ActionURLEN2\":null,\"ActionType3\":1,\"ActionURL3\":null,\"ActionURLEN3\":null,\"IsDelete\":false,\"SubCateryName\":null,\"ParentCategoryName\":null,\"CampaignPage\":1,\"OperatingSystem\":1,\"DisplayBegin\":\"2020-04-17T12:00:00\",\"DisplayEnd\":\"2021-12-31T00:00:00\",\"ButtonNameTH1\":\"เปิดบัญชี\",\"ButtonNameEN1\":\"Apply Now\",\"ButtonNameTH2\":null,\"ButtonNameEN2\":null,\"ButtonNameTH3\":null,\"ButtonNameEN3\":null,\"BannerType\":1,\"BannerTemplateID\":\"2020111115130001\",\"LeadRefNo\":null,\"CreatedBy\":\"system\",\"CreatedDate\":\"2020-12-04T17:43:22.723\",\"UpdatedBy\":null,\"UpdatedDate\":null,\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false},{\"CampaignID\":3,\"BannerMasterID\":44,\"BannerName\":\"SYROREL IFin\",\"CategoryID\":54,\"CampaignType\":1,\"CampaignTarget\":1,\"CampaignName\":\"Generic Default New Cust\",\"CampaignStatus\":3,\"CampaignCode\":\"TestDisplay    \",\"DetailThai\":null,\"DetailEnglish\":null,\"IconThaiPath\":\"https://kmauat.bank.example/SYROREL.SIT11/Main.Service/resource/cmsimage/bannermaster/20201111_152126171.jpg\",\"IconEnglishPath\":\"https://kmauat.bank.example/SYROREL.SIT11/Main.Service/resource/cmsimage/bannermaster/20201111_152144885.jpg\",\"ImageThaiPath\":null,\"ImageEnglishPath\":null,\"Sequence\":3,\"IsActive\":true,\"PublishDate\":\"2020-12-04T17:44:52.543\",\"DisplayPeriods\":null,\"ActionType1\":4,\"ActionURL1\":\"48\",\"ActionURLEN1\":null,\"ActionType2\":1,\"ActionURL2\":null,\"ActionURLEN2\":null,\"ActionType3\":1,\"ActionURL3\":null,\"ActionURLEN3\":null,\"IsDelete\":false,\"SubCateryName\":null,\"ParentCategoryName\":null,\"CampaignPage\":1,\"OperatingSystem\":1,\"DisplayBegin\":\"2020-04-17T12:00:00\",\"DisplayEnd\":\"2021-12-31T00:00:00\",\"ButtonNameTH1\":\"ไอฟิน\",\"ButtonNameEN1\":\"SYROREL IFin\",\"ButtonNameTH2\":null,\"ButtonNameEN2\":null,\"ButtonNameTH3\":null,\"ButtonNameEN3\":null,\"BannerType\":1,\"BannerTemplateID\":\"2020101517320001\",\"LeadRefNo\":null,\"CreatedBy\":\"system\",\"CreatedDate\":\"2020-12-04T17:43:22.73\",\"UpdatedBy\":null,\"UpdatedDate\":null,\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}";

                // Parsing the literal with the same DeserializeObject as live replies means a
                // change to BannerCampaignList or its entity that breaks mapping also shows up in
                // sim mode.
                return DeserializeObject<BannerCampaignList>(tmp);
            }

            try
            {
                IDictionary<string, string> datas = new Dictionary<string, string>();
                datas.Add("servicename", "listbannercampaignpublishgenericandpersonal");
                datas.Add("campaignPage", Convert.ToString(campaignPage));
                // custMd5 and deviceNumber are added even when null, because Dictionary values may
                // be null; only the keys are fixed.
                datas.Add("custmd5", custMd5);
                datas.Add("deviceIdFromrevisitpage", deviceNumber);
                // The app version from PrinoMex.Version is sent with every request of this kind.
                datas.Add("syrorelVersion", PrinoMex.Version);
                var responseString = await SendRequestAsync(URL_COMMON_THREAD_SERVICE, datas, true, true);
                return DeserializeObject<BannerCampaignList>(responseString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<BannerCampaignList>(ex);
            }
        }

        /// <summary>
        /// Logs a banner interaction together with the whole campaign list that was on screen. The
        /// nullable ints pass through Convert.ToString, which returns an empty string for null; for
        /// example, actionType null is sent as "" and actionType 5 as "5".
        /// </summary>
        public async Task<ResultEntity> CRM_AddLogCampaignBanner(int? actionType, int? campaignPage, int? callActionType, string callActionDetail, string buttonName, BannerCampaignList campaignList, string custMd5)
        {
            // SIM = assume success
            if (PrinoMex.Current.Mode == "sim")
            {
                // The simulated branch returns at once, with no delay and no serialization, using
                // the same "0000" code the simulated TransferSwift returns.
                return new ResultEntity
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };
            }

            try
            {
                // Serialization is inside the try, so a failure while serializing campaignList
                // also becomes a returned ResultEntity. A null list serializes to the text "null",
                // which is still sent.
                string serializeobject = Newtonsoft.Json.JsonConvert.SerializeObject(campaignList);
                IDictionary<string, string> datas = new Dictionary<string, string>();
                datas.Add("servicename", "crm_addlogbannercampaign");
                datas.Add("actiontype", Convert.ToString(actionType));
                datas.Add("campaignPage", Convert.ToString(campaignPage));
                // contenttype is a fixed value and is not taken from any argument.
                datas.Add("contenttype", "8");
                datas.Add("callActionType", Convert.ToString(callActionType));
                datas.Add("callActionDetail", callActionDetail);
                datas.Add("buttonName", buttonName);
                // The entire serialized list travels as one string field, so request size grows
                // with the number of banners in campaignList.
                datas.Add("campaignData", serializeobject);
                datas.Add("custmd5", custMd5);
                var responseString = await SendRequestAsync(
                                URL_COMMON_THREAD_SERVICE, datas, true, true
                             );
                return DeserializeObject<ResultEntity>(responseString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Reads one named configuration value for a module. The simulated branch answers only the
        /// three MKP names it knows, and every other pair gets an empty entity.
        /// </summary>
        public async Task<SystemConfigEntity> GetConfigByConfigNameStaticForMKP(string moduleCode, string configName)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // Both comparisons are case-sensitive; for example ("MKP", "MKP_URL_TH") returns
                // the test page address, while ("mkp", "MKP_URL_TH") falls through to the empty
                // entity.
                if (moduleCode == "MKP")
                {
                    if (configName == "MKP_URL_EN" || configName == "MKP_URL_TH")
                    {
                        return new SystemConfigEntity
                        {
                            ConfigValue = "https://test.example/testjs/test.html"
                        };
                    }
                }
                // The value is the string "True", not a bool, so callers must parse ConfigValue
                // themselves.
                if (moduleCode == "MKP" && configName == "MKP_TIP_IS_CLOSE_MODE")
                {
                    return new SystemConfigEntity
                    {
                        ConfigValue = "True"
                    };
                }


                // Any unrecognised module or name yields a SystemConfigEntity with no ConfigValue
                // set, instead of an error.
                return new SystemConfigEntity();
            }

            try
            {
                IDictionary<string, string> datas = new Dictionary<string, string>();
                datas.Add("servicename", "getsystemconfigbynamestaticformkp");
                datas.Add("modulecode", moduleCode);
                datas.Add("configname", configName);
                var responseString = await SendRequestAsync(
                                URL_COMMON_THREAD_SERVICE, datas, true, true
                             );
                return DeserializeObject<SystemConfigEntity>(responseString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<SystemConfigEntity>(ex);
            }
        }

        /// <summary>
        /// Starts a top-up by sending the token and source account. There is no sim branch, so this
        /// always calls URL_MOBILE_TOPUP_SERVICE, even in sim mode.
        /// </summary>
        public async Task<TransactionEntity> PreTopupPayment(string tokenId, string fromAccNo = null, string fromAccID = null, bool ignoreSessionTimeOut = false)
        {
            try
            {
                IDictionary<string, string> datas = new Dictionary<string, string>();
                datas.Add("servicename", "prepayment");
                datas.Add("TokenID", tokenId);
                // Unlike TopupPayment, the optional account fields are always added, and a null
                // default goes in as a null value rather than being left out.
                datas.Add("frAccNo", fromAccNo);
                datas.Add("frAccID", fromAccID);
                var responseString = await SendRequestAsync(URL_MOBILE_TOPUP_SERVICE, datas, true, true);
                return DeserializeObject<TransactionEntity>(responseString);
            }
            catch (Exception ex)
            {
                // ignoreSessionTimeOut is only used here, passed on to CreateResultFromException;
                // it has no effect on the request itself.
                return await CreateResultFromException<TransactionEntity>(ex, ignoreSessionTimeOut);
            }
        }

        /// <summary>
        /// Looks up a bill by the partner's bill id and biller id on the top-up service, always
        /// live.
        /// </summary>
        public async Task<ResultPayment> GetBillInfo(string partnerBillId, string billerId)
        {
            try
            {
                IDictionary<string, string> datas = new Dictionary<string, string>();
                datas.Add("servicename", "inquirybill");
                datas.Add("billerId", billerId);
                // The partnerBillId argument is sent under the key "billid", and billerId under
                // "billerId".
                datas.Add("billid", partnerBillId);
                var responseString = await SendRequestAsync(URL_MOBILE_TOPUP_SERVICE, datas, true, true);
                return DeserializeObject<ResultPayment>(responseString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultPayment>(ex);
            }
        }

        /// <summary>
        /// Completes a top-up. Every argument is optional, and the request carries only the ones
        /// supplied.
        /// </summary>
        public async Task<TransactionEntity> TopupPayment(
                                                    string otpRefNo = null,
                                                    string otpPassword = null,
                                                    string refno = null
                                                    )
        {
            try
            {
                IDictionary<string, string> datas = new Dictionary<string, string>();
                datas.Add("servicename", "paymenttopup");
                // Each field is added only when not null. An empty string is still sent, so
                // TopupPayment(refno: "") sends servicename and an empty refno, while
                // TopupPayment() sends servicename alone.
                if (otpRefNo != null) datas.Add("otprefno", otpRefNo);
                if (otpPassword != null) datas.Add("otppassword", otpPassword);
                if (refno != null) datas.Add("refno", refno);
                var responseString = await SendRequestAsync(URL_MOBILE_TOPUP_SERVICE, datas, true, true);
                return DeserializeObject<TransactionEntity>(responseString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex);
            }
        }

        /// <summary>
        /// Reads the user's personnel limits from URL_MOBILE_SERVICE with no fields beyond the
        /// service name, and has no sim branch.
        /// </summary>
        public async Task<PersonnelLimitEntity> GetPersonnellimit()
        {
            try
            {
                IDictionary<string, string> datas = new Dictionary<string, string>();
                datas.Add("servicename", "getpersonnellimit");
                var responseString = await SendRequestAsync(
                                URL_MOBILE_SERVICE, datas, true, true
                             );
                return DeserializeObject<PersonnelLimitEntity>(responseString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<PersonnelLimitEntity>(ex);
            }
        }

        /// <summary>
        /// Requests an OTP reference for changing the transfer and bill-pay limits. Omitted
        /// arguments default to "", so both keys are always present, possibly empty.
        /// </summary>
        public async Task<ResultEntity> GetOtpToSetPersonnellimit(string transfer = "", string billpay = "")
        {
            try
            {
                IDictionary<string, string> datas = new Dictionary<string, string>();
                datas.Add("servicename", "getotpreftosetpersonnellimit");
                datas.Add("transferlimit", transfer);
                datas.Add("billpaylimit", billpay);
                var responseString = await SendRequestAsync(
                                URL_MOBILE_SERVICE, datas, true, true
                             ).ConfigureAwait(false);
                return DeserializeObject<ResultEntity>(responseString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Sends the OTP password together with the same transferlimit and billpaylimit keys that
        /// GetOtpToSetPersonnellimit sends.
        /// </summary>
        public async Task<ResultEntity> ConfirmOtpToSetPersonnellimit(string otpPasword, string transfer, string billpay)
        {
            try
            {
                IDictionary<string, string> datas = new Dictionary<string, string>();
                datas.Add("servicename", "confirmotptosetpersonnellimit");
                // The argument otpPasword is spelled as declared; it goes out under the key
                // "otppassword".
                datas.Add("otppassword", otpPasword);
                datas.Add("transferlimit", transfer);
                datas.Add("billpaylimit", billpay);
                var responseString = await SendRequestAsync(
                                URL_MOBILE_SERVICE, datas, true, true
                             ).ConfigureAwait(false);
                return DeserializeObject<ResultEntity>(responseString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        // TRANSFER SWIFT
        public async Task<TransactionSwiftEntity> PreTransferSwift(TransactionSwiftEntity transferData)
        {
            // The simulated branch returns a default TransactionSwiftEntity with nothing set and
            // no delay.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new TransactionSwiftEntity();
            }

            try
            {
                // The SWIFT calls use an object-valued dictionary, so whole entities can be nested
                // and are serialized by SendJsonRequestAsync rather than flattened into strings.
                IDictionary<string, object> datas = new Dictionary<string, object>();
                datas.Add("transactionEntity", transferData);
                // refNoSchedule is always sent as an empty string, whatever transferData contains.
                datas.Add("refNoSchedule", string.Empty);
                // The interpolated string has no placeholders, so the action is always this fixed
                // path, resolved against URL_SWIFT_SERVICE.
                var action = $"InterTransfer/PreInterTransfer";
                var responseString = await SendJsonRequestAsync(URL_SWIFT_SERVICE, action, datas, true, true);
                return DeserializeObject<TransactionSwiftEntity>(responseString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionSwiftEntity>(ex);
            }
        }

        /// <summary>
        /// Asks the SWIFT service for the fee on the given transaction; in sim mode it returns an
        /// empty entity, so fee fields keep their defaults.
        /// </summary>
        public async Task<TransactionSwiftEntity> InterTransferFeeSwift(TransactionSwiftEntity request)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new TransactionSwiftEntity();
            }

            try
            {
                IDictionary<string, object> datas = new Dictionary<string, object>();
                datas.Add("transactionEntity", request);
                var action = $"InterTransfer/InterTransferFee";
                var responseString = await SendJsonRequestAsync(URL_SWIFT_SERVICE, action, datas, true, true);
                return DeserializeObject<TransactionSwiftEntity>(responseString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionSwiftEntity>(ex);
            }
        }

        /// <summary>
        /// Checks a PIN through the SWIFT service, wrapping the request under the key
        /// "checkPinRequest".
        /// </summary>
        public async Task<ResultEntity> ConfirmPINSwift(CheckPINSwiftRequestEntity checkPINRequest)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The simulated result carries ErrorCode "123", not the "0000" that the simulated
                // TransferSwift and CRM log return.
                return new ResultEntity
                {
                    ErrorCode = "123"
                };
            }

            try
            {
                IDictionary<string, object> datas = new Dictionary<string, object>();
                datas.Add("checkPinRequest", checkPINRequest);
                var action = $"CheckOTP/CheckPin";
                var responseString = await SendJsonRequestAsync(URL_SWIFT_SERVICE, action, datas, true, true);
                return DeserializeObject<ResultEntity>(responseString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Confirms the transfer with no arguments of its own. The request dictionary stays empty,
        /// so only the action path identifies the call.
        /// </summary>
        public async Task<TransactionSwiftEntity> TransferSwift()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // In sim mode it reports ErrorCode "0000" without contacting the service.
                return new TransactionSwiftEntity
                {
                    ErrorCode = "0000"
                };
            }

            try
            {
                // An empty dictionary is still passed, so SendJsonRequestAsync gets a body object
                // rather than null.
                IDictionary<string, object> datas = new Dictionary<string, object>();
                var action = $"InterTransfer/ConfirmInterTransfer";
                var responseString = await SendJsonRequestAsync(URL_SWIFT_SERVICE, action, datas, true, true);
                return DeserializeObject<TransactionSwiftEntity>(responseString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionSwiftEntity>(ex);
            }
        }

        /// <summary>
        /// Lists destination countries. The simulated list has two entries, and the second has an
        /// empty FlagImagePath, so flag display must cope with a missing image.
        /// </summary>
        public async Task<ListCountrySwift> ListCountrySwift()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ListCountrySwift
                {
                    Countries = new List<CountrySwiftEntity>
                    {
                        new CountrySwiftEntity{FlagImagePath = "https://kmauat.bank.example/SYROREL.UAT10/TVC.Service/resource/TVC/Currency/JPY.png", CountryName = "JAPAN",CountryCode = "JPY"},
                        new CountrySwiftEntity{FlagImagePath = "", CountryName = "LAOS",CountryCode = "VTE"},
                    }
                };
            }

            try
            {
                // The master-data list calls send an empty string dictionary; the action path
                // alone selects the data.
                IDictionary<string, string> datas = new Dictionary<string, string>();
                var action = $"MasterData/ListCountrySwift";
                var responseString = await SendJsonRequestAsync(URL_SWIFT_SERVICE, action, datas, true, true);
                return DeserializeObject<ListCountrySwift>(responseString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ListCountrySwift>(ex);
            }
        }

        /// <summary>
        /// Lists currencies usable for SWIFT. Every stub entry has CurrencyID 1, and only
        /// CurrencyCode and the names differ between them.
        /// </summary>
        public async Task<ListCurrencySwift> ListCurrencySwift()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ListCurrencySwift
                {
                    Currencies = new List<CurrencySwiftEntity>
                    {
                        new CurrencySwiftEntity{CurrencyCode = "AUD", CurrencyID = 1, CurrencyName = "AUD", CurrencyNameTH = "AUD"},
                        new CurrencySwiftEntity{CurrencyCode = "JPY", CurrencyID = 1, CurrencyName = "JPY", CurrencyNameTH = "JPY"},
                        new CurrencySwiftEntity{CurrencyCode = "THB", CurrencyID = 1, CurrencyName = "THB", CurrencyNameTH = "THB"}
                    }
                };
            }

            try
            {
                IDictionary<string, string> datas = new Dictionary<string, string>();
                var action = $"MasterData/ListCurrencyOfSwift";
                var responseString = await SendJsonRequestAsync(URL_SWIFT_SERVICE, action, datas, true, true);
                return DeserializeObject<ListCurrencySwift>(responseString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ListCurrencySwift>(ex);
            }
        }

        /// <summary>
        /// Lists vostro banks. The stub returns two active entries with IDs 1 and 2.
        /// </summary>
        public async Task<ListVostroBank> ListVostroBankSwift()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ListVostroBank
                {
                    VostroBanks = new List<VostroBankEntity>
                    {
                        new VostroBankEntity{VostroBankID = 1, VostroBankName = "BANK OF TOKYO-MITSUBISHI UFJ", Status = true},
                        new VostroBankEntity { VostroBankID = 2, VostroBankName = "Others", Status = true }
                    }
                };
            }

            try
            {
                IDictionary<string, string> datas = new Dictionary<string, string>();
                var action = $"VostroBank/ListVostroBank";
                var responseString = await SendJsonRequestAsync(URL_SWIFT_SERVICE, action, datas, true, true);
                return DeserializeObject<ListVostroBank>(responseString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ListVostroBank>(ex);
            }
        }

        /// <summary>
        /// Lists who bears the bank charges. The stub offers two types, with IDs 1 and 2.
        /// </summary>
        public async Task<ListBankChargeTypeSwift> ListBankChargeTypeSwift()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // BankChargeTypes = { ... } has no new, so it calls Add on the collection the
                // object already holds. If ListBankChargeTypeSwift ever leaves that property null,
                // this line throws NullReferenceException.
                return new ListBankChargeTypeSwift
                {
                    BankChargeTypes = {
                        new BankChargeTypeSwiftEntity{ NameEN = "Charge Our (Paid by Sender)", NameTH ="ผู้โอนรับภาระ", ID = 1},
                        new BankChargeTypeSwiftEntity{ NameEN = "Charge Share (Paid by Receiver)", NameTH = "ผู้รับเงินรับภาระ", ID = 2},
                    }
                };
            }

            try
            {
                IDictionary<string, string> datas = new Dictionary<string, string>();
                var action = $"MasterData/ListBankChargeTypeSwift";
                var responseString = await SendJsonRequestAsync(URL_SWIFT_SERVICE, action, datas, true, true);
                return DeserializeObject<ListBankChargeTypeSwift>(responseString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ListBankChargeTypeSwift>(ex);
            }
        }

        /// <summary>
        /// Validates a transfer against limits, wrapping the request under
        /// "validateTransferRequest" and posting to Validation/ValidateTransferLimit.
        /// </summary>
        public async Task<ValidateTransferResponseEntity> ValidateTransfer(ValidateTransferRequestEntity request)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The simulated answer fills only the name, address and email fields with fixed
                // sample values. Every other field of the response keeps its default.
                return new ValidateTransferResponseEntity
                {
                    FirstName = "Jane",
                    LastName = "Doe",
                    SwiftAddress = "1 SAMPLE ROAD BANGKOK",
                    Email = "jane.doe@mail.example"
                };
            }

            try
            {
                IDictionary<string, object> datas = new Dictionary<string, object>();
                datas.Add("validateTransferRequest", request);
                var action = $"Validation/ValidateTransferLimit";
                var responseString = await SendJsonRequestAsync(URL_SWIFT_SERVICE, action, datas, true, true);
                return DeserializeObject<ValidateTransferResponseEntity>(responseString);
            }
            catch (Exception ex)
            {
                // As in every method here, a failed call still yields a
                // ValidateTransferResponseEntity, so callers must inspect the returned object
                // rather than catch exceptions from this method.
                return await CreateResultFromException<ValidateTransferResponseEntity>(ex);
            }
        }
    }
}
