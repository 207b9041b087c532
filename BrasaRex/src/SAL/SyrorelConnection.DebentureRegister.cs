/*
 * Wraps the server calls for debenture registration, suitability scoring, identity checks,
 * deferred deep-link campaign status and lending availability. Each method builds a dictionary of
 * request fields, sends it to one of the service URLs through the shared SendRequestAsync or
 * SendJsonRequestAsync helpers, and deserializes the response text into the expected result type.
 * Debenture calls put the operation name in a "servicename" field; deep-link and some lending
 * calls pass it as a separate argument to the JSON sender. Several methods return a fixed result
 * when PrinoMex.Current.Mode is "sim" and skip the network. Exceptions are turned into a result of
 * the same type through CreateResultFromException, so callers get a result object, not a thrown
 * error.
 */
using FENLAREX.SYROREL.DTO;
using FENLAREX.SYROREL.DTO.DebentureCustInfo;
using ModernHttpClient;
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.DTO.ATK;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.Service;
using BrasaRex.Views.DigitalLending;
using static BrasaRex.Views.DigitalLending.Migrations.AlertAndNotifySYRORELUser;
using BrasaRex.Views.Login;
using BrasaRex.Views.NDID.NDIDModels;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using static BrasaRex.Views.Login.DeferredDeeplink;

namespace BrasaRex.SAL
{
    /// <summary>
    /// Class that service with SYROREL Service Api
    /// </summary>
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Fetches the current customer's debenture profile; the request carries only the operation
        /// name.
        /// </summary>
        public async Task<DebentureCustInfoEntity> GetDebentureProfile()
        {
            // In "sim" mode it returns an empty entity after a one-second delay and never calls
            // the server.
            if (PrinoMex.Current.Mode == "sim")
            {
                DebentureCustInfoEntity dataMock = new DebentureCustInfoEntity();
                await Task.Delay(1000);
                return dataMock;
            }

            try
            {
                var bodyRequestParameter = new Dictionary<string, string>();
                bodyRequestParameter.Add("servicename", "getdebentureprofile");
                // The operation is chosen by the "servicename" field, not by the URL, because
                // every debenture call posts to the same URL_DEBENTURE_SERVICE endpoint.
                string strResult = await SendRequestAsync(URL_DEBENTURE_SERVICE, bodyRequestParameter, true, true);
                return DeserializeObject<DebentureCustInfoEntity>(strResult);
            }
            catch (Exception ex)
            {
                // Any failure, in sending or in deserializing, is converted into a
                // DebentureCustInfoEntity by CreateResultFromException instead of propagating to
                // the caller.
                return await CreateResultFromException<DebentureCustInfoEntity>(ex, false);
            }
        }
        /// <summary>
        /// Sends the edited profile as a JSON string in the "dataDebenture" field and returns the
        /// server's result with a localized success message.
        /// </summary>
        public async Task<ResultEntity> UpdateDebentureProfile(DebentureCustInfoEntity debentureInfo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                var dataMock = new ResultEntity();
                dataMock.Result = true;
                dataMock.ErrorCode = "0000";
                // The language check upper-cases first, so "th" and "TH" both select the Thai
                // message; any other language gets the English text.
                if(PrinoMex.Current.Language.ToUpper() == "TH") {
                    dataMock.ErrorMessage = "แก้ไขข้อมูลสำเร็จแล้ว";
                } else {
                    dataMock.ErrorMessage = "Edit Profile Success.";
                }
                await Task.Delay(1000);
                return dataMock;
            }

            try
            {
                var bodyRequestParameter = new Dictionary<string, string>();
                bodyRequestParameter.Add("servicename", "updatedebentureprofile");
                // The entity is serialized with Json.NET into one string value, so the whole
                // profile travels as a single form field.
                bodyRequestParameter.Add("dataDebenture", JsonConvert.SerializeObject(debentureInfo));
                string strResult = await SendRequestAsync(URL_DEBENTURE_SERVICE, bodyRequestParameter, true, true);
                var resultVal = DeserializeObject<ResultEntity>(strResult);
                // Only on code "0000" is the server's message replaced with the fixed localized
                // success text; any other code keeps the server's own ErrorMessage.
                if(resultVal.ErrorCode == "0000") {
                    if(PrinoMex.Current.Language.ToUpper() == "TH") {
                        resultVal.ErrorMessage = "แก้ไขข้อมูลสำเร็จแล้ว";
                    } else {
                        resultVal.ErrorMessage = "Edit Profile Success.";
                    }
                }
                return resultVal;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
        /// <summary>
        /// Asks the server whether the customer meets the conditions to register for debentures;
        /// the answer is in the returned ResultEntity.
        /// </summary>
        public async Task<ResultEntity> CheckRegisterDebentureCondition()
        {
            try
            {
                var bodyRequestParameter = new Dictionary<string, string>();
                bodyRequestParameter.Add("servicename", "checkregisterdebenturecondition");
                string strResult = await SendRequestAsync(URL_DEBENTURE_SERVICE, bodyRequestParameter, true, true);
                return DeserializeObject<ResultEntity>(strResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
        /// <summary>
        /// Fetches the registration data for the debenture flow, using the same entity type as the
        /// profile call.
        /// </summary>
        public async Task<DebentureCustInfoEntity> GetRegisterDebenture()
        {
            try
            {
                var bodyRequestParameter = new Dictionary<string, string>();
                bodyRequestParameter.Add("servicename", "getregisterdebenture");
                string strResult = await SendRequestAsync(URL_DEBENTURE_SERVICE, bodyRequestParameter, true, true);
                return DeserializeObject<DebentureCustInfoEntity>(strResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DebentureCustInfoEntity>(ex, false);
            }
        }
        /// <summary>
        /// Records consent acceptance for the given terms version and returns the updated customer
        /// entity.
        /// </summary>
        public async Task<DebentureCustInfoEntity> AccpetConsentDebenture(string TCVersion)
        {
            try
            {
                var bodyRequestParameter = new Dictionary<string, string>();
                bodyRequestParameter.Add("servicename", "acceptconsentdebenture");
                // The version string is passed through unchanged, so the caller must supply the
                // exact version that was shown to the user.
                bodyRequestParameter.Add("termversion", TCVersion);
                string strResult = await SendRequestAsync(URL_DEBENTURE_SERVICE, bodyRequestParameter, true, true);
                return DeserializeObject<DebentureCustInfoEntity>(strResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DebentureCustInfoEntity>(ex, false);
            }
        }
        /// <summary>
        /// Same shape as the consent call, but uses the "accepttermandconddebenture" operation with
        /// the same "termversion" field.
        /// </summary>
        public async Task<DebentureCustInfoEntity> AccpetTermAndCondDebenture(string TCVersion)
        {
            try
            {
                var bodyRequestParameter = new Dictionary<string, string>();
                bodyRequestParameter.Add("servicename", "accepttermandconddebenture");
                bodyRequestParameter.Add("termversion", TCVersion);
                string strResult = await SendRequestAsync(URL_DEBENTURE_SERVICE, bodyRequestParameter, true, true);
                return DeserializeObject<DebentureCustInfoEntity>(strResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DebentureCustInfoEntity>(ex, false);
            }
        }
        /// <summary>
        /// Loads a list of values for the income source field.
        /// </summary>
        public async Task<ListOfValueBusinessList> GetLOVIncome()
        {
            try
            {
                var bodyRequestParameter = new Dictionary<string, string>();
                bodyRequestParameter.Add("servicename", "getlistlov");
                // The list type key picks which list the server returns; a different key here
                // would load a different list on the same operation.
                bodyRequestParameter.Add("lovType", "DBT_COUNTRY_SOURCE_INCOME");
                string strResult = await SendRequestAsync(URL_DEBENTURE_SERVICE, bodyRequestParameter, true, true);
                return DeserializeObject<ListOfValueBusinessList>(strResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ListOfValueBusinessList>(ex, false);
            }
        }
        /// <summary>
        /// Sends the filled-in registration entity for server-side validation before registration
        /// goes on.
        /// </summary>
        public async Task<ResultEntity> ValidateRegisterDebenture(DebentureCustInfoEntity custInfoEntity)
        {
            try
            {
                var bodyRequestParameter = new Dictionary<string, string>();
                bodyRequestParameter.Add("servicename", "validateregisterdebenture");
                // The field name is lower-cased apart from "Info", and it is sent exactly as
                // written, so it must match the key the server reads.
                bodyRequestParameter.Add("debenturecustInfoentity", JsonConvert.SerializeObject(custInfoEntity));
                string strResult = await SendRequestAsync(URL_DEBENTURE_SERVICE, bodyRequestParameter, true, true);
                return DeserializeObject<ResultEntity>(strResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
        /// <summary>
        /// Posts the national ID, first and last name, date of birth and laser value under the
        /// "validatecid" operation; the date format is passed through as given.
        /// </summary>
        public async Task<ResultEntity> ValidateRegisterDOPA(string nationalid, string firstname, string lastname, string dateofbirth,string laser)
        {
            try
            {
                var bodyRequestParameter = new Dictionary<string, string>();
                bodyRequestParameter.Add("servicename", "validatecid");
                bodyRequestParameter.Add("nationalid", nationalid);
                bodyRequestParameter.Add("firstname", firstname);
                bodyRequestParameter.Add("lastname", lastname);
                bodyRequestParameter.Add("dateofbirth", dateofbirth);
                bodyRequestParameter.Add("laser", laser);
                string strResult = await SendRequestAsync(URL_DEBENTURE_SERVICE, bodyRequestParameter, true, true);
                return DeserializeObject<ResultEntity>(strResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
        /// <summary>
        /// Fetches the customer's suitability (risk profile) information.
        /// </summary>
        public async Task<RiskProfileEntity> GetCustSuitInfo()
        {
            try
            {
                var bodyRequestParameter = new Dictionary<string, string>();
                bodyRequestParameter.Add("servicename", "getcustsuitinfo");
                string strResult = await SendRequestAsync(URL_DEBENTURE_SERVICE, bodyRequestParameter, true, true);
                return DeserializeObject<RiskProfileEntity>(strResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RiskProfileEntity>(ex, false);
            }
        }
        /// <summary>
        /// Submits a suitability result, with a flag saying whether the existing score is to be
        /// reused.
        /// </summary>
        public async Task<ResultEntity> SuitExistingScore(RiskProfileEntity saveSuitResult, bool isOld)
        {
            try
            {
                var bodyRequestParameter = new Dictionary<string, string>();
                bodyRequestParameter.Add("servicename", "suitexistingscore");
                bodyRequestParameter.Add("riskprofileentity", JsonConvert.SerializeObject(saveSuitResult));
                // bool.ToString() yields "True" or "False" with a capital letter, so isOld true is
                // sent as "True".
                bodyRequestParameter.Add("useexscore", isOld.ToString());
                string strResult = await SendRequestAsync(URL_DEBENTURE_SERVICE, bodyRequestParameter, true, true);
                return DeserializeObject<ResultEntity>(strResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
        /// <summary>
        /// Sends the suitability answers as one string and gets back the recalculated risk profile.
        /// </summary>
        public async Task<RiskProfileEntity> SuitUpdateAnswer(string suitanswer)
        {
            try
            {
                var bodyRequestParameter = new Dictionary<string, string>();
                bodyRequestParameter.Add("servicename", "suitupdateanswer");
                bodyRequestParameter.Add("suitanswer", suitanswer);
                string strResult = await SendRequestAsync(URL_DEBENTURE_SERVICE, bodyRequestParameter, true, true);
                return DeserializeObject<RiskProfileEntity>(strResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RiskProfileEntity>(ex, false);
            }
        }
        /// <summary>
        /// Saves a newly scored suitability result; unlike SuitExistingScore it sends no reuse
        /// flag.
        /// </summary>
        public async Task<ResultEntity> SuitNewScore(RiskProfileEntity saveSuitResult)
        {
            try
            {
                var bodyRequestParameter = new Dictionary<string, string>();
                bodyRequestParameter.Add("servicename", "suitnewscore");
                bodyRequestParameter.Add("riskprofileentity", JsonConvert.SerializeObject(saveSuitResult));
                string strResult = await SendRequestAsync(URL_DEBENTURE_SERVICE, bodyRequestParameter, true, true);
                return DeserializeObject<ResultEntity>(strResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
        /// <summary>
        /// Sends the customer's sensitive-data acceptance choice; the value is passed as a string
        /// exactly as the caller gives it.
        /// </summary>
        public async Task<ResultEntity> AcceptSensitive(string isaccept)
        {
            try
            {
                var bodyRequestParameter = new Dictionary<string, string>();
                bodyRequestParameter.Add("servicename", "acceptsensitive");
                bodyRequestParameter.Add("isaccept", isaccept);
                string strResult = await SendRequestAsync(URL_DEBENTURE_SERVICE, bodyRequestParameter, true, true);
                return DeserializeObject<ResultEntity>(strResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
        /// <summary>
        /// Asks the server for the identity-check attempt count; the request carries only the
        /// operation name.
        /// </summary>
        public async Task<ResultEntity> CheckCountDOPA()
        {
            try
            {
                var bodyRequestParameter = new Dictionary<string, string>();
                bodyRequestParameter.Add("servicename", "checkcountdopa");
                string strResult = await SendRequestAsync(URL_DEBENTURE_SERVICE, bodyRequestParameter, true, true);
                return DeserializeObject<ResultEntity>(strResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
        /// <summary>
        /// Reports a deferred deep-link transaction's status to the deep-link service; "sim" mode
        /// returns a fixed success after 300 ms.
        /// </summary>
        public async Task<ResultEntity> UpdateStatusDeepLinkCampaign(string deeplinktranid, DeferredDeeplink.DeeplinkStatus status)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new ResultEntity() { Result = true, ErrorCode = "0000", ErrorMessage = "Success" };
            }

            try
            {
                string servicename = "UpdateStatusDeepLinkCampaign";
                // An object-valued dictionary is used here because SendJsonRequestAsync takes the
                // service name separately and serializes the fields as JSON.
                var bodyRequestParameter = new Dictionary<string, object>();
                bodyRequestParameter.Add("deeplinktranid", deeplinktranid);
                // The enum is sent by its member name, as produced by ToString().
                bodyRequestParameter.Add("status", status.ToString());
                string strResult = await SendJsonRequestAsync(URL_DEEPLINK_SERVICE, servicename, bodyRequestParameter, true, true);
                return DeserializeObject<ResultEntity>(strResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
        /// <summary>
        /// Same as UpdateStatusDeepLinkCampaign, with a reference number and optional mobile and
        /// account numbers added.
        /// </summary>
        public async Task<ResultEntity> UpdateStatusDeepLinkCampaignForNDID(string deeplinktranid, string refno, DeferredDeeplink.DeeplinkStatus status, string mobileno = null, string accno = null)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new ResultEntity() { Result = true, ErrorCode = "0000", ErrorMessage = "Success" };
            }

            try
            {
                string servicename = "UpdateStatusDeepLinkCampaignForNDID";
                var bodyRequestParameter = new Dictionary<string, object>();
                bodyRequestParameter.Add("deeplinktranid", deeplinktranid);
                bodyRequestParameter.Add("refno", refno);
                bodyRequestParameter.Add("status", status.ToString());
                // Optional values are added even when null, so the JSON body holds the keys with
                // null values rather than leaving them out.
                bodyRequestParameter.Add("mobileno", mobileno);
                bodyRequestParameter.Add("accno", accno);
                string strResult = await SendJsonRequestAsync(URL_DEEPLINK_SERVICE, servicename, bodyRequestParameter, true, true);
                return DeserializeObject<ResultEntity>(strResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
        /// <summary>
        /// Asks the deep-link service for a matching fingerprint for this device; the request body
        /// is an empty dictionary.
        /// </summary>
        public async Task<MatchingFingerprintResultEntity> CheckDeeplink()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new MatchingFingerprintResultEntity() { Result = true, ErrorCode = "0000", ErrorMessage = "Success" };
            }

            try
            {
                string servicename = "FindMatchingFingerprint";
                // No fields are added, so the server has only what SendJsonRequestAsync itself
                // attaches to identify the caller.
                var bodyRequestParameter = new Dictionary<string, object>();
                string strResult = await SendJsonRequestAsync(URL_DEEPLINK_SERVICE, servicename, bodyRequestParameter, true, true);
                return DeserializeObject<MatchingFingerprintResultEntity>(strResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<MatchingFingerprintResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Probes two lending endpoints with plain GET requests and reports a network error code if
        /// either does not answer with a success status.
        /// </summary>
        public async Task<ResultEntity> DGLLoan_ServiceAvailable()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // In "sim" mode a default ResultEntity is returned at once, with no delay and no
                // error code set.
                return new ResultEntity();
            }

            try
            {
                // The result starts empty; an unset ErrorCode is what the caller sees when both
                // probes succeed.
                ResultEntity result = new ResultEntity();
                string targetUrl = URL_HOST + DGLLoanServicePath;
                // The response body is never read, only the status; ConfigureAwait(false) lets the
                // continuation run off the captured context.
                using (HttpResponseMessage httpResponseMessage = await _httpClient.GetAsync(targetUrl)
                                    .ConfigureAwait(continueOnCapturedContext: false))
                {
                    // A non-2xx status sets "X05" with a "(DGL-API)" tag so the message shows
                    // which endpoint failed.
                    if (!httpResponseMessage.IsSuccessStatusCode)
                    {
                        result.ErrorCode = "X05";
                        result.ErrorMessage = StringResources.error_message_network + " (DGL-API)";
                    }
                }

                // The second probe runs even if the first failed, so both endpoints are always
                // checked when no exception occurs.
                string GetStatusUrlPublic = URL_HOST + DGLLoanServicePathUA;
                using (HttpResponseMessage httpResponseMessage = await _httpClient.GetAsync(GetStatusUrlPublic)
                                    .ConfigureAwait(continueOnCapturedContext: false))
                {
                    if (!httpResponseMessage.IsSuccessStatusCode)
                    {
                        // If both probes fail, this overwrites the first message, so the result
                        // names only the "(DGL-UA-API)" endpoint.
                        result.ErrorCode = "X05";
                        result.ErrorMessage = StringResources.error_message_network + " (DGL-UA-API)";
                    }
                }

                // Returns the same object in both cases; callers tell success from failure by
                // whether ErrorCode was set.
                return result;
            }
            catch (Exception ex)
            {
                // Unlike the other methods, exceptions here are logged and mapped directly to
                // "X05" with the exception message in parentheses, not passed to
                // CreateResultFromException.
                Helper.DebugError(this, ex);
                return new ResultEntity() { ErrorCode = "X05", ErrorMessage = StringResources.error_message_network + " (" + ex.Message + ")" };
            }
        }

        /// <summary>
        /// Asks the lending service whether the app can perform this transaction; the server
        /// answers through ErrorCode and ErrorMessage.
        /// </summary>
        public async Task<ResultEntity> IFinCheckAppReady()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                var modelDataDeviceOS = new IFinCheckAppReadyModel()
                {
                    Msg = "ขออภัย กรุงศรีโมบายแอปพลิเคชั่น ไม่รองรับการทำรายการนี้",
                    TxtLink = "คลิกที่นี่เพื่ออัพเดทให้เป็นเวอร์ชั่นล่าสุด",
                    Link = "https://apps.apple.com/th/app/dalviro/id571873195"
                };
                var modelDataDeviceAndroid = new IFinCheckAppReadyModel()
                {
                    Msg = "ขออภัย กรุงศรีโมบายแอปพลิเคชั่น ไม่รองรับการทำรายการนี้",
                    TxtLink = "คลิกที่นี่เพื่ออัพเดทให้เป็นเวอร์ชั่นล่าสุด",
                    Link = "https://play.google.com/store/apps/details?id=com.dalviro.syrorel"
                };
                var modelDataDeviceHuawei = new IFinCheckAppReadyModel()
                {
                    Msg = "ขออภัย กรุงศรีโมบายแอปพลิเคชั่น ไม่รองรับการทำรายการนี้",
                    TxtLink = "คลิกที่นี่เพื่ออัพเดทให้เป็นเวอร์ชั่นล่าสุด",
                    Link = "https://appgallery.huawei.com/#/app/C101625705"
                };

                // Only modelDataDeviceOS is serialized, with no indentation, and it becomes the
                // message text.
                string textMsg = JsonConvert.SerializeObject(modelDataDeviceOS, Newtonsoft.Json.Formatting.None);
                // "sim" mode returns the not-ready case: code "M0612", a JSON message holding
                // text, link text and link, and IsUnsuccessPage set so the caller can show a
                // failure page.
                return new ResultEntity() { ErrorCode = "M0612", ErrorMessage = textMsg, IsUnsuccessPage = true };
            }

            try
            {
                string servicename = "IFinCheckAppReady";
                // The body is empty; the operation is named only by the servicename argument to
                // SendJsonRequestAsync.
                var bodyRequestParameter = new Dictionary<string, string>();
                string strResult = await SendJsonRequestAsync(URL_DGLLOAN_SERVICE, servicename, bodyRequestParameter, true, true);
                return DeserializeObject<ResultEntity>(strResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
        /// <summary>
        /// Fetches product detail for the lending flow; the shown "sim" result carries a page
        /// address in ResultValue.
        /// </summary>
        public async Task<ResultEntity> GetProductDetail()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // In "sim" mode it returns success code "0000" with the address in ResultValue
                // after a one-second delay.
                return new ResultEntity() { ErrorCode = "0000", ErrorMessage = "Success", ResultValue = "https://www.dalviro.example/bank/th/lending/IFin.html" };
            }

            try
            {
                var bodyRequestParameter = new Dictionary<string, string>();
                bodyRequestParameter.Add("servicename", "getproductdetail");
                string strResult = await SendRequestAsync(URL_DGLLOAN_SERVICE, bodyRequestParameter, true, true);
                return DeserializeObject<ResultEntity>(strResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
    }
}
