/*
 * Wraps the operations of a remote e-signature new-customer service as async methods. Each method
 * packs its parameters into a dictionary of named arguments and sends it with SendJsonRequestAsync
 * to URL_ESIGNATURE_NEWCUSTOMER_SERVICE, using an operation name equal to the method's own name.
 * The response string is deserialized into the method's return type, and any exception is routed
 * through CreateResultFromException. When PrinoMex.Current.Mode equals "sim", every method skips
 * the network and returns fixed data, usually after a delay. The methods do not enforce a call
 * order; their only shared state is two polling counters and the draft id read from
 * IFinModel.Instance.
 */
using MenuList;
using BrasaRex.DTO;
using BrasaRex.DTO.ASO;
using BrasaRex.DTO.Common;
using BrasaRex.DTO.Common.Caching;
using BrasaRex.DTO.Common.Params;
using BrasaRex.DTO.Common.Result;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.DigitalLending.ASO;
using BrasaRex.DTO.DigitalLending.IFin;
using BrasaRex.DTO.DigitalLending.ManualStatement;
using BrasaRex.DTO.DigitalLending.SignCA;
using BrasaRex.DTO.Login;
using BrasaRex.DTO.Master;
using BrasaRex.DTO.NDID;
using BrasaRex.DTO.NotifyHistory;
using BrasaRex.DTO.Registration;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.ViewModels;
using BrasaRex.ViewModels.DigitalLending.Close;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.DigitalLending.Close.Validations;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.ManualStatement;
using BrasaRex.Views.ManualStatement;
using Newtonsoft.Json;
using Plugin.Permissions;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        #region eSignature NewCustomer Services

        /// <summary>
        /// Fetches the identity providers offered for a citizen and draft, grouped into three
        /// lists, together with the services those providers can answer. The channel defaults to
        /// "ndid" and is sent on unchanged, so a caller that passes null sends a null value rather
        /// than the default.
        /// </summary>
        public async Task<NDIDv5IdentityProvideList> NewESignatureListIDP(string citizenID, string draftID, string channel = "ndid")
        {
            // The "sim" check comes first in every method here, so in that mode no request is
            // built and no exception path can be reached. The two-second delay makes the canned
            // reply arrive after a pause instead of at once.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                // The canned reply fills each provider list: three entries in Idps with ids "1" to
                // "3", three in IdpsByIden with ids "11" to "13", and a single entry with id "88"
                // in IdpsByAgent.
                var result = new NDIDv5IdentityProvideList
                {
                    Idps = new List<IdentityProvideEntity>
                    {
                       new IdentityProvideEntity {IdpID = "1", IdpName ="SCB Easy", CompanyCode="014", MarketingNameEN = "Siam Commercial Bank", MarketingNameTH = "ธนาคารไทยพาณิชย์"},
                       new IdentityProvideEntity {IdpID = "2", IdpName ="Bualuang mBanking", CompanyCode="002", MarketingNameEN = "Bangkok Bank", MarketingNameTH = "ธนาคารกรุงเทพ"},
                       new IdentityProvideEntity {IdpID = "3", IdpName ="K PLUS", CompanyCode="004", MarketingNameEN = "Kasikorn Bank", MarketingNameTH = "ธนาคารกสิกรไทย"}

                    },
                    IdpsByIden = new List<IdentityProvideEntity>
                    {
                       new IdentityProvideEntity {IdpID = "11", IdpName ="KTB Netbank", CompanyCode="006", MarketingNameEN = "Krung Thai Bank", MarketingNameTH = "ธนาคารกรุงไทย", ProxyOrSubsidiaryNameEN="KTB Netbank", ProxyOrSubsidiaryNameTH="เคทีบี เน็ตแบงค์"},
                       new IdentityProvideEntity {IdpID = "12", IdpName ="TMB Touch", CompanyCode="011", MarketingNameEN = "Thai Millitary Bank", MarketingNameTH = "ธนาคารทหารไทย"},
                       new IdentityProvideEntity {IdpID = "13", IdpName ="UOB Mighty", CompanyCode="024", MarketingNameEN = "United Overseas Bank", MarketingNameTH = "ธนาคารยูโอบี"}

                    },
                    IdpsByAgent = new List<IdentityProvideEntity>
                    {
                       new IdentityProvideEntity {IdpID = "88", IdpName ="AIS", CompanyCode="888", MarketingNameEN = "Advance Info Service", MarketingNameTH = "บริษัท แอดวานซ์ อินโฟร์ เซอร์วิส จํากัด (มหาชน)", ProxyOrSubsidiaryNameEN="AIS Kiosk", ProxyOrSubsidiaryNameTH="เอไอเอส คีออส"},
                    },
                    Service = new List<ServiceOperationEntity>
                    {
                        new ServiceOperationEntity
                        {
                            // The one service, id "21", has an authoritative-source list whose
                            // ReferenceIdpID values match the six ids in Idps and IdpsByIden, all
                            // on NodeID "1". Provider "88" from IdpsByAgent has no entry, so a
                            // lookup of its id in this list finds nothing.
                            ServiceID = "21",
                            ASList = new AuthoritativeSourceList
                            {
                                AsSource = new List<AuthoritativeSourceEntity>
                                {
                                   new AuthoritativeSourceEntity {ReferenceIdpID = "1", NodeID = "1"},
                                   new AuthoritativeSourceEntity {ReferenceIdpID = "2", NodeID = "1"},
                                   new AuthoritativeSourceEntity {ReferenceIdpID = "3", NodeID = "1"},
                                   new AuthoritativeSourceEntity {ReferenceIdpID = "11", NodeID = "1"},
                                   new AuthoritativeSourceEntity {ReferenceIdpID = "12", NodeID = "1"},
                                   new AuthoritativeSourceEntity {ReferenceIdpID = "13", NodeID = "1"}
                                }
                            }
                        }
                    }
                };

                return result;
            }

            try
            {
                // Every operation name in this file is a const that matches its method name
                // exactly. Renaming a method therefore does not change what is sent, but editing
                // this string does.
                const string wsUrl = "NewESignatureListIDP";
                // Dictionary.Add throws ArgumentException on a duplicate key. Any key added here
                // must stay distinct from the others, or the method ends up in the catch block
                // instead of sending.
                var arguments = new Dictionary<string, object>();
                arguments.Add("citizenID", citizenID);
                arguments.Add("draftID", draftID);
                arguments.Add("channel", channel);
                // Every method posts to the same service URL; only the operation name and the
                // arguments differ from one call to the next.
                var responseString = await this.SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, wsUrl, arguments);
                // The raw response is turned into the typed entity without further checks, and the
                // result is handed back to the caller as it is.
                var result = this.DeserializeObject<NDIDv5IdentityProvideList>(responseString);
                return result;
            }
            catch (Exception e)
            {
                // Failures in the request or in deserialization are passed to
                // CreateResultFromException with false, and its awaited value becomes the method's
                // return. The same pattern closes every method below.
                return await this.CreateResultFromException<NDIDv5IdentityProvideList>(e, false);
            }
        }

        /// <summary>
        /// Records which identity provider was chosen for a transaction. The provider's id, name,
        /// maximum IAL and AAL, and company code go out as separate arguments next to the chosen
        /// node and service ids.
        /// </summary>
        public async Task<ResultEntity> NewESignatureSelectedIDP(long? transactionID, string guidTransactionID, IdentityProvideEntity provider, string nodeID, string serviceID, string citizenID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                // The sim reply sets only Result to true and leaves every other field at its
                // default.
                var result = new ResultEntity { Result = true };
                return result;
            }

            try
            {
                const string wsUrl = "NewESignatureSelectedIDP";
                var arguments = new Dictionary<string, object>();
                arguments.Add("transactionID", transactionID);
                arguments.Add("guidTransactionID", guidTransactionID);
                // The provider is dereferenced without a null check, so a null provider throws
                // NullReferenceException on this line, inside the try block, and ends up in the
                // catch.
                arguments.Add("idpID", provider.IdpID);
                arguments.Add("idpName", provider.IdpName);
                arguments.Add("maxIAL", provider.MaxIAL);
                arguments.Add("maxAAL", provider.MaxAAL);
                // The node id is sent under the key "asList", not under a key named after the
                // node.
                arguments.Add("asList", nodeID);
                arguments.Add("serviceID", serviceID);
                // The provider's CompanyCode is sent as "bankCode". A provider built like the
                // canned entries above carries codes such as "014" here.
                arguments.Add("bankCode", provider.CompanyCode);
                arguments.Add("citizenID", citizenID);

                var responseString = await this.SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, wsUrl, arguments);
                var result = this.DeserializeObject<ResultEntity>(responseString);
                return result;
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e, false);
            }
        }

        /// <summary>
        /// Submits the request to the identity provider for a transaction and draft, and returns
        /// the request entity. In sim mode that entity has RequestID "123" and a fixed
        /// RPReferenceNo.
        /// </summary>
        public async Task<RPRequestEntity> NewESignatureSubmitRequestToIDP(long? transactionID, string guidTransactionID, string draftID, string citizenID, DateTime? dateOfBirth, string email, string channel = "ndid")
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                var result = new RPRequestEntity { RequestID = "123", RPReferenceNo = "REF1234567890" };

                // Unlike most sim branches, this one has no delay. Task.FromResult gives a task
                // that has already completed, so the await finishes at once.
                return await Task.FromResult(result);
            }

            try
            {
                const string wsUrl = "NewESignatureSubmitRequestToIDP";
                var arguments = new Dictionary<string, object>();
                arguments.Add("transactionID", transactionID);
                arguments.Add("guidTransactionID", guidTransactionID);
                arguments.Add("draftID", draftID);
                arguments.Add("citizenID", citizenID);
                // The nullable date of birth is added as it is, so a missing date goes into the
                // arguments as null instead of being left out.
                arguments.Add("dateOfBirth", dateOfBirth);
                arguments.Add("email", email);
                arguments.Add("channel", channel);

                // This is the only call in the file that passes the two extra positional arguments
                // (false, true) to SendJsonRequestAsync; all the other calls use the
                // three-argument form.
                var responseString = await this.SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, wsUrl, arguments, false, true);
                var result = this.DeserializeObject<RPRequestEntity>(responseString);
                return result;
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<RPRequestEntity>(e, false);
            }
        }

        /// <summary>
        /// Polled status check for the submit-to-provider step; the draft is identified only
        /// through IFinModel.Instance. In sim mode a call returns ResultValue "1" while waiting
        /// and, once the counter reaches five, ResultValue "10" with ErrorCode "0000".
        /// </summary>
        public async Task<ResultEntity> NewESignatureSubmitRequestToIDPInterval()
        {
            if (PrinoMex.Current.Mode == "sim")
            {

                await Task.Delay(300);

                // Trace: calls one to four raise the counter to 1, 2, 3 and 4, each below 5, and
                // return "1". The fifth call raises it to 5 and falls through to the "10" reply.
                this.newESigSubmitRequestToIDPPollingCounter++;
                if (this.newESigSubmitRequestToIDPPollingCounter < 5)
                {
                    return new ResultEntity
                    {
                        ErrorMessage = "",
                        ResultValue = "1",
                    };
                }

                // This method does not reset the counter. It is shared with
                // NewESignatureRMCustomerAddInterval, and only that method sets it back to 0, so
                // until then every later call here returns the "10" reply.
                return new ResultEntity
                {
                    ErrorMessage = "",
                    ErrorCode = "0000",
                    ResultValue = "10",
                };
            }

            try
            {
                const string wsUrl = "NewESignatureSubmitRequestToIDPInterval";
                var arguments = new Dictionary<string, object>();
                // The null-conditional operator sends a null draftId when IFinModel.Instance is
                // null, instead of throwing.
                arguments.Add("draftId", IFinModel.Instance?.DraftId);

                var responseString = await this.SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, wsUrl, arguments);
                ResultEntity result = this.DeserializeObject<ResultEntity>(responseString);
                return result;
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e, false);
            }
        }

        /// <summary>
        /// Asks for the status of a transaction's request, identified by its numeric and GUID ids
        /// and the reference number, and returns a ResultEntity.
        /// </summary>
        public async Task<ResultEntity> NewESignatureCheckRequestStatus(long? transactionID, string guidTransactionID, string rpReferenceNumber)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);
                // Because the minute is fixed at 2, UpdatedDate in the sim reply is always today's
                // date at 00:02:00.
                int randomNumber = 2;

                // The sim reply always reports ResultValue "wait" with Result true, so a caller
                // that polls on this value never leaves its waiting state in sim mode.
                var result = new ResultEntity
                {
                    ResultValue = "wait",
                    ErrorCode = "0000",
                    Result = true,
                    IsUnsuccessPage = false,
                    UpdatedDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, randomNumber, 0)
                };

                return result;
            }

            try
            {
                const string wsUrl = "NewESignatureCheckRequestStatus";
                var arguments = new Dictionary<string, object>();
                arguments.Add("transactionID", transactionID);
                arguments.Add("guidTransactionID", guidTransactionID);
                arguments.Add("rpReferenceNo", rpReferenceNumber);

                var responseString = await this.SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, wsUrl, arguments);
                var result = this.DeserializeObject<ResultEntity>(responseString);
                return result;
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e, false);
            }
        }

        /// <summary>
        /// Looks up navigation for a citizen id; the citizen id is the only argument sent.
        /// </summary>
        public async Task<ResultEntity> NewESignatureNavigationSearch(string citizenID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);
                // The sim reply returns success code "0000" and carries a fixed Thai-language text
                // in ResultValue.
                var result = new ResultEntity
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    ResultValue = "สร้างและใช้ลายมือชื่ออิเล็กทรอนิกส์ เพื่อ"
                };
                return result;
            }

            try
            {
                const string wsUrl = "NewESignatureNavigationSearch";
                var arguments = new Dictionary<string, object>();
                arguments.Add("citizenID", citizenID);

                var responseString = await this.SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, wsUrl, arguments);
                var result = this.DeserializeObject<ResultEntity>(responseString);
                return result;
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e, false);
            }
        }

        /// <summary>
        /// Fetches the NCB consent reference and date for a transaction.
        /// </summary>
        public async Task<NCBConsentRefEntity> NewESignatureGetNCBConsent(long? transactionID, string guidTransactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // This sim branch has no delay, and the consent date it returns is the moment of
                // the call.
                var result = new NCBConsentRefEntity
                {
                    ErrorCode = "0000",
                    ErrorMessage = "",
                    IsUnsuccessPage = false,
                    ncbConsentRef = "DID28120150711022001",
                    ncbConsentDate = DateTime.Now,
                };
                return result;
            }

            try
            {
                const string wsUrl = "NewESignatureGetNCBConsent";
                var arguments = new Dictionary<string, object>();
                arguments.Add("transactionID", transactionID);
                arguments.Add("guidTransactionID", guidTransactionID);
                // The same GUID is sent twice, under "guidTransactionID" and under "guid". Both
                // keys are needed because they are distinct dictionary entries.
                arguments.Add("guid", guidTransactionID);

                var responseString = await this.SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, wsUrl, arguments);
                var result = this.DeserializeObject<NCBConsentRefEntity>(responseString);
                return result;
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<NCBConsentRefEntity>(e, false);
            }
        }

        /// <summary>
        /// Uploads a selfie image for a transaction and draft. The image is passed in as a string
        /// and sent under "selfieImageBase64"; the openAcc flag is a bool here.
        /// </summary>
        public async Task<ResultEntity> NewESignatureSaveRequestSelfie(long? tranID, string guidTransactionID, string draftID, bool openAcc, string selfieFaceImage1, string channel = null)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                // The sim reply reports failure, with Result false and a fixed error code, so in
                // sim mode callers always take their selfie-failure path.
                var result = new ResultEntity
                {
                    IsUnsuccessPage = false,
                    ErrorCode = "M0596",
                    Result = false,
                };
                return result;
            }

            try
            {
                const string wsUrl = "NewESignatureSaveRequestSelfie";
                var arguments = new Dictionary<string, object>();
                // The transaction id goes out under both "transactionID" and "tranID", and the
                // GUID under both "guidTransactionID" and "guid", so either key name finds the
                // same value.
                arguments.Add("transactionID", tranID);
                arguments.Add("tranID", tranID);
                arguments.Add("draftID", draftID);
                arguments.Add("guidTransactionID", guidTransactionID);
                arguments.Add("guid", guidTransactionID);
                arguments.Add("openAcc", openAcc);
                arguments.Add("selfieImageBase64", selfieFaceImage1);
                // Channel defaults to null and is still added, so the key is always present, even
                // when its value is null.
                arguments.Add("channel", channel);

                var responseString = await this.SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, wsUrl, arguments);
                var result = this.DeserializeObject<ResultEntity>(responseString);
                return result;
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e, false);
            }
        }

        /// <summary>
        /// Sends the customer entity for an add operation; the whole object goes out as one
        /// argument together with the channel.
        /// </summary>
        public async Task<ResultEntity> NewESignatureRMCustomerAdd(BrasaRex.DTO.DigitalLending.ESignature.ESignatureCustomerEntity requestAddRM, string channel = null)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                var result = new ResultEntity();
                result.Result = true;
                return result;
            }

            try
            {
                const string wsUrl = "NewESignatureRMCustomerAdd";
                var arguments = new Dictionary<string, object>();
                // The entity is stored as an object value, so all of its fields go out nested
                // under "requestAddRM" when the request is serialized.
                arguments.Add("requestAddRM", requestAddRM);
                arguments.Add("channel", channel);

                var responseString = await this.SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, wsUrl, arguments);
                var result = this.DeserializeObject<ResultEntity>(responseString);
                return result;
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e, false);
            }
        }
        
        /// <summary>
        /// Polled status check for the customer-add step, with the same sim replies as
        /// NewESignatureSubmitRequestToIDPInterval and the same counter field.
        /// </summary>
        public async Task<ResultEntity> NewESignatureRMCustomerAddInterval()
        {
            if (PrinoMex.Current.Mode == "sim")
            {

                await Task.Delay(300);

                // If the submit-interval polling already left the counter at 5 or higher, the
                // first call here raises it to 6 and returns the "10" reply at once.
                this.newESigSubmitRequestToIDPPollingCounter++;
                if (this.newESigSubmitRequestToIDPPollingCounter < 5)
                {
                    return new ResultEntity
                    {
                        ErrorMessage = "",
                        ResultValue = "1",
                    };
                }

                // The reset comes before the final reply, so the next call from either interval
                // method starts again at 1 and returns "1".
                this.newESigSubmitRequestToIDPPollingCounter = 0;

                return new ResultEntity
                {
                    ErrorMessage = "",
                    ErrorCode = "0000",
                    ResultValue = "10",
                };
            }

            try
            {
                const string wsUrl = "NewESignatureRMCustomerAddInterval";
                var arguments = new Dictionary<string, object>();
                arguments.Add("draftId", IFinModel.Instance?.DraftId);

                var responseString = await this.SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, wsUrl, arguments);
                ResultEntity result = this.DeserializeObject<ResultEntity>(responseString);
                return result;
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e, false);
            }
        }

        /// <summary>
        /// Sends the customer entity for a modify operation under "requestModifyRM"; otherwise it
        /// works like NewESignatureRMCustomerAdd, and its sim reply is the same.
        /// </summary>
        public async Task<ResultEntity> NewESignatureRMCustomerModify(BrasaRex.DTO.DigitalLending.ESignature.ESignatureCustomerEntity requestModifyRM, string channel = null)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                var result = new ResultEntity();
                result.Result = true;
                return result;
            }

            try
            {
                const string wsUrl = "NewESignatureRMCustomerModify";
                var arguments = new Dictionary<string, object>();
                arguments.Add("requestModifyRM", requestModifyRM);
                arguments.Add("channel", channel);

                var responseString = await this.SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, wsUrl, arguments);
                var result = this.DeserializeObject<ResultEntity>(responseString);
                return result;
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e, false);
            }
        }

        /// <summary>
        /// Writes a log-summary entry for a transaction under the given code. The flag defaults to
        /// "Y" and is sent as given.
        /// </summary>
        public async Task<ResultEntity> NewESignatureInsertLogSummary(long? tranId, string logSummaryCode, string flag = "Y")
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                var result = new ResultEntity();
                result.Result = true;
                result.ErrorCode = "0000";
                result.ErrorMessage = "Success";
                return result;
            }

            try
            {
                const string wsUrl = "NewESignatureInsertLogSummary";
                var arguments = new Dictionary<string, object>();
                // The transaction id is sent as "tranID", a different key from the "transactionID"
                // used by most other methods.
                arguments.Add("tranID", tranId);
                arguments.Add("logSummaryCode", logSummaryCode);
                arguments.Add("flag", flag);

                var responseString = await this.SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, wsUrl, arguments);
                var result = this.DeserializeObject<ResultEntity>(responseString);
                return result;
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e, false);
            }
        }

        /// <summary>
        /// Saves contact details for a draft together with a drop-lead type.
        /// </summary>
        public async Task<ResultEntity> NewESignatureSaveDropLead(string draftId, string contactFirstName, string contactLastName, string mobileNoOTP, string moreTelephoneNumber, string email, string dropLeadType )
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);
                var result = new ResultEntity
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    IsUnsuccessPage = false
                };
                return result;
            }

            try
            {
                const string wsUrl = "NewESignatureSaveDropLead";
                // Unlike the other methods, this one builds a string-to-string dictionary. Every
                // argument is already a string, and a null parameter is stored as a null value.
                var arguments = new Dictionary<string, string>();
                arguments.Add("draftId", draftId);
                // The contact first and last names are sent under the keys "firstnameTH" and
                // "lastnameTH".
                arguments.Add("firstnameTH", contactFirstName);
                arguments.Add("lastnameTH", contactLastName);
                arguments.Add("mobileNoOTP", mobileNoOTP);
                arguments.Add("moreTelephoneNumber", moreTelephoneNumber);
                arguments.Add("email", email);
                arguments.Add("dropLeadType", dropLeadType);

                var responseString = await this.SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, wsUrl, arguments);
                var result = this.DeserializeObject<ResultEntity>(responseString);
                return result;
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e, false);
            }
        }

        /// <summary>
        /// Submits all collected page data for the account opening. The model is sent whole under
        /// "eSignAllData", with the channel next to it.
        /// </summary>
        public async Task<ResultEntity> NewESignatureOpenAccount(ESignAllPageDataModel eSignAllPageDataModel, string channel = null)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);
                var result = new ResultEntity
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    IsUnsuccessPage = false
                };
                return result;
            }

            try
            {
                const string wsUrl = "NewESignatureOpenAccount";
                var arguments = new Dictionary<string, object>();
                arguments.Add("eSignAllData", eSignAllPageDataModel);
                arguments.Add("channel", channel);

                var responseString = await this.SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, wsUrl, arguments);
                var result = this.DeserializeObject<ResultEntity>(responseString);
                return result;
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e, false);
            }
        }

        /// <summary>
        /// Polled status check for the open-account step. It has the same sim replies as the other
        /// interval methods but keeps its own counter.
        /// </summary>
        public async Task<ResultEntity> NewESignatureOpenAccountInterval()
        {
            if (PrinoMex.Current.Mode == "sim")
            {

                await Task.Delay(300);

                // This counter is separate from the one shared by the other two interval methods,
                // so polling here does not change their sim sequence.
                this.newESignatureOpenAccountPollingCounter++;
                if (this.newESignatureOpenAccountPollingCounter < 5)
                {
                    return new ResultEntity
                    {
                        ErrorMessage = "",
                        ResultValue = "1",
                    };
                }

                // This method does not reset its counter; after the fifth call every sim call here
                // returns the "10" reply.
                return new ResultEntity
                {
                    ErrorMessage = "",
                    ErrorCode = "0000",
                    ResultValue = "10",
                };
            }

            try
            {
                const string wsUrl = "NewESignatureOpenAccountInterval";
                var arguments = new Dictionary<string, object>();
                // As in the other interval methods, a null IFinModel.Instance leads to a null
                // draftId being sent.
                arguments.Add("draftId", IFinModel.Instance?.DraftId);

                var responseString = await this.SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, wsUrl, arguments);
                ResultEntity result = this.DeserializeObject<ResultEntity>(responseString);
                return result;
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e, false);
            }
        }

        /// <summary>
        /// Sends a customer's CIF number, name, citizen id and draft id in one request.
        /// </summary>
        public async Task<ResultEntity> NewESignatureSendFileToECM(string cifNo, string customerName, string citizenID, string draftID, int openAcc = 0 )
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);
                var result = new ResultEntity
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    IsUnsuccessPage = false
                };
                return result;
            }

            try
            {
                const string wsUrl = "NewESignatureSendFileToECM";
                var arguments = new Dictionary<string, object>();
                arguments.Add("cifNo", cifNo);
                arguments.Add("customerName", customerName);
                arguments.Add("citizenID", citizenID);
                arguments.Add("draftID", draftID);
                // Here openAcc is an int defaulting to 0, whereas NewESignatureSaveRequestSelfie
                // takes a bool; the value is sent in the type received.
                arguments.Add("openAcc", openAcc);

                var responseString = await this.SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, wsUrl, arguments);
                var result = this.DeserializeObject<ResultEntity>(responseString);
                return result;
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e, false);
            }
        }

        /// <summary>
        /// Sends the user-info model for validation, wrapped under the single key "ESignUserInfo".
        /// </summary>
        public async Task<ResultEntity> NewESignaturePreValidateCreateUser(ESignUserInfoDataModel preValidateCreateUserData)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);
                var result = new ResultEntity
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    IsUnsuccessPage = false
                };
                return result;
            }

            try
            {
                const string wsUrl = "NewESignaturePreValidateCreateUser";
                var arguments = new Dictionary<string, object>();
                // The key starts with a capital letter here and in NewESignatureCreateNewUser,
                // unlike the camel-case keys used elsewhere.
                arguments.Add("ESignUserInfo", preValidateCreateUserData);

                var responseString = await this.SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, wsUrl, arguments);
                var result = this.DeserializeObject<ResultEntity>(responseString);
                return result;
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e, false);
            }
        }

        /// <summary>
        /// Registers a new user from the user-info model and a draft id, and returns a
        /// RegisterResultEntity rather than a plain ResultEntity.
        /// </summary>
        public async Task<RegisterResultEntity> NewESignatureCreateNewUser(ESignUserInfoDataModel registerParam, string draftId)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);
                // The sim reply reports success with code "0000" and sets Token, Guid, CustID and
                // CustMD5 to empty strings.
                var result = new RegisterResultEntity
                {
                    Result = true,
                    Token = "",
                    Guid = "",
                    CustID = "",
                    CustMD5 = "",
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    IsUnsuccessPage = false
                };
                return result;
            }

            try
            {
                const string wsUrl = "NewESignatureCreateNewUser";
                var arguments = new Dictionary<string, object>();
                arguments.Add("ESignUserInfo", registerParam);
                // The draft id goes under "DraftId" with a capital D, unlike the "draftId" key
                // used in other methods.
                arguments.Add("DraftId", draftId);


                var responseString = await this.SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, wsUrl, arguments);
                var result = this.DeserializeObject<RegisterResultEntity>(responseString);
                return result;
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<RegisterResultEntity>(e, false);
            }
        }

        /// <summary>
        /// Sends a draft id, the last save point, a CIF number and a customer id together.
        /// </summary>
        public async Task<ResultEntity> NewESignatureTransferDataNewUserToExisting(string draftId, int lastSavePoint, string cifNo, string custId)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);
                var result = new ResultEntity
                {
                    Result = true,
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    IsUnsuccessPage = false
                };
                return result;
            }

            try
            {
                const string wsUrl = "NewESignatureTransferDataNewUserToExisting";
                var arguments = new Dictionary<string, object>();
                arguments.Add("draftId", draftId);
                // The last save point is an int and is added as it is; the method does not check
                // its range.
                arguments.Add("lastSavePoint", lastSavePoint);
                arguments.Add("cifNo", cifNo);
                arguments.Add("custId", custId);

                var responseString = await this.SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, wsUrl, arguments);
                var result = this.DeserializeObject<ResultEntity>(responseString);
                return result;
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e, false);
            }
        }

        #endregion
    }
}
