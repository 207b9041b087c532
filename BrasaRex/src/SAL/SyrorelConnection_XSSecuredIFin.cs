/*
 * Wraps the IFin loan-application and e-signature identity-provider operations as async calls that
 * either return canned data or make one JSON request. Every method first compares
 * PrinoMex.Current.Mode with "sim". In that mode it waits a fixed time and returns built objects
 * without touching the network; three calls skip the wait. Otherwise it puts its arguments in a
 * dictionary keyed by wire names and passes it, with an operation name, to SendJsonRequestAsync
 * against the loan or e-signature service URL, then turns the reply into the typed result with
 * DeserializeObject. Failures become results through CreateResultFromException, except in the
 * user-validation call, which returns null. Shared state includes the connection's customer ID,
 * the current IFin model's draft ID and a polling counter that only the simulated upload poll
 * advances.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DataModels;
using BrasaRex.Resources;
using BrasaRex.Helpers;
using BrasaRex.DTO.DGLOTP;
using BrasaRex.DTO.Fingernet;
using BrasaRex.DTO.Geolocation;
using BrasaRex.DTO.eKYC;
using BrasaRex.DTO.DigitalLending;
using System.Collections.Generic;
using System.Net.Http.Headers;
using BrasaRex.DTO.ENMS;
using BrasaRex.DTO.NDID;
using BrasaRex.DTO.SMS;
using BrasaRex.DTO.Partner;
using BrasaRex.DTO.NDID.NDIDPullMsg;
using BrasaRex.DTO.Maintenance;
using BrasaRex.DTO.Version;
using BrasaRex.DTO.DigitalLending.IFin;
using BrasaRex.DTO.HqComplete;
using Xamarin.Essentials;
using BrasaRex.SDU;
using IFinModel = BrasaRex.Views.DigitalLending.IFin.IFinModel;
using ESign = BrasaRex.Views.DigitalLending.ESignature;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        #region SecuredConnectionCallService_IFin
        /// <summary>
        /// Passes draftId through unchanged under the "draftID" key, so a null draftId is still
        /// sent as a key with a null value. In simulation the argument is ignored, and the same two
        /// rows come back for any input, with no delay.
        /// </summary>
        public async Task<ListIFinApplication> IFinListApplication(string draftId)
        {
            // The mode string is compared exactly and case-sensitively; only "sim" turns on canned
            // data.
            if (PrinoMex.Current.Mode == "sim")
            {
                // In simulation, flag is 2 and there are two rows: a draft without a bank
                // reference and a submitted application marked expired. Together they exercise
                // both list states on screen.
                var list = new ListIFinApplication()
                {
                    flag = 2,
                    ListApplication = new List<IFinApplicationEntity>()
                };

                // Both canned rows read DateTime.Now when they are built, so their update times
                // are equal or differ only by the moment between the two reads. Nothing here
                // orders the list by date.
                list.ListApplication.Add
                (
                    new IFinApplicationEntity()
                    {
                        fenlarexRefNo = null,
                        draftID = "1",
                        updatedDate = DateTime.Now,
                        appState = "Draft",
                        appStatus = "Draft",
                        flagCase = "Draft"
                    }
                );

                // In this row appState and appStatus hold different values, unlike the draft row,
                // where all three state fields read "Draft". A screen that branches on one field
                // sees a different case from one that branches on the other.
                list.ListApplication.Add
                (
                    new IFinApplicationEntity()
                    {
                        fenlarexRefNo = "Fenlarex1234567890",
                        draftID = "2",
                        updatedDate = DateTime.Now,
                        appState = "wait_approval",
                        appStatus = "expired_app",
                        flagCase = "SubmitApp"
                    }
                );

                // flag is set by hand to 2 and is not computed from the list. Adding or removing a
                // canned row means changing flag to match, if callers compare it with the row
                // count.
                return list;
            }
            else
            {
                try
                {
                    // The operation name goes to SendJsonRequestAsync as its second argument and,
                    // together with the loan service URL, picks the remote operation. It is passed
                    // as written, so its spelling and case are part of the request.
                    string method = "IFinListApplication";
                    var builder = new Dictionary<string, object>() {
                        { "draftID", draftId }
                    };

                    // Errors from sending or deserialising are caught below and returned as a
                    // result object, so callers get a result instead of an exception.
                    var result = await SendJsonRequestAsync(URL_DGLLOAN_SERVICE, method, builder);
                    return DeserializeObject<ListIFinApplication>(result);
                }
                catch (Exception ex)
                {
                    // CreateResultFromException builds a result of the requested type from the
                    // error, so every method here returns a value on failure.
                    return await CreateResultFromException<ListIFinApplication>(ex);
                }
            }
        }

        /// <summary>
        /// Sends the barcode and application ID together with the customer ID read from this
        /// connection's CustomerID property, so the caller does not pass the customer. The reply is
        /// read as a notification-alert entity with separate notify and verify flags.
        /// </summary>
        public async Task<DGLNotificationAlertEntity> IFinApplicationSign_VerifyBarcode(string barcode, string dglAppId)
        {
            // The mode check sits outside the try, so if reading PrinoMex.Current.Mode throws,
            // that exception reaches the caller instead of being turned into a result. The same
            // holds for every method here.
            if (PrinoMex.Current.Mode == "sim")
            {
                // The one-second delay mimics network latency so that loading indicators show in
                // simulation.
                await Task.Delay(1000);

                // Simulation always reports both the notification and the barcode check as
                // successful, whatever barcode is passed.
                return new DGLNotificationAlertEntity
                {
                    NotifyStatus = true,
                    VerifyStatus = true
                };
            }
            else
            {
                try
                {
                    var method = "IFinVerifybarcode";
                    // custid comes from this instance's CustomerID, whereas the signature check
                    // reads PrinoMex.Current.Connection.CustomerID. The two agree only when this
                    // instance is that shared connection.
                    var builder = new Dictionary<string, object>
                    {
                        { "custid", CustomerID },
                        { "barcode", barcode },
                        { "dglAppId", dglAppId }
                    };

                    var result = await SendJsonRequestAsync(URL_DGLLOAN_SERVICE, method, builder);
                    // A reply that parses is handed back as it is. Nothing here checks
                    // NotifyStatus or VerifyStatus, so callers must read both flags themselves.
                    return DeserializeObject<DGLNotificationAlertEntity>(result);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<DGLNotificationAlertEntity>(ex);
                }
            }
        }

        /// <summary>
        /// Takes raw image bytes and does the Base64 encoding itself before sending, unlike the
        /// selfie call, which expects the image already as a string. The reply combines detection
        /// flags for the signature box, the signature and two corner triangles with the outcome of
        /// the file upload.
        /// </summary>
        public async Task<DGLSignatureCheckEntity> IFinApplicationSign_SignatureCheck(int applyType, byte[] imageBytes)
        {
            // Simulation returns a fixed file name and path. Code that shows or stores the
            // uploaded file's path gets the same value on every simulated call.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);

                // The simulated check reports every mark as found and a successful upload, so the
                // success path can be followed without a camera image.
                return new DGLSignatureCheckEntity()
                {
                    SignatureBoxDetected = true,
                    HasSignature = true,
                    TopLeftTriangleDetected = true,
                    BottomRightTriangleDetected = true,

                    UploadFile = new DTO.DigitalLending.DGLUploadFilesEntity()
                    {
                        ErrorCode = "0000",
                        ErrorMessage = "Success",
                        Filename = "Simulation.jpg",
                        Extension = "jpg",
                        Fullpath = $@"Mode-Simulation\Simulation.jpg"
                    }
                };
            }
            else
            {
                try
                {
                    string method = "IFinSignatureCheck";
                    // Convert.ToBase64String throws on a null array, and that exception is caught
                    // below and turned into a result. Base64 grows the payload by a third: a
                    // 3,000-byte image becomes 4,000 characters.
                    string imageBase64 = Convert.ToBase64String(imageBytes);
                    // applytype is sent as text. The "#0" format writes at least one digit and no
                    // group separators, so 0 becomes "0", 7 becomes "7" and 1234 becomes "1234",
                    // while a negative value keeps its minus sign.
                    var builder = new Dictionary<string, object>
                        {
                            { "applytype", applyType.ToString("#0") },
                            { "custid", PrinoMex.Current.Connection.CustomerID },
                            { "image64", imageBase64 }
                        };

                    var result = await SendJsonRequestAsync(URL_DGLLOAN_SERVICE, method, builder);
                    return DeserializeObject<DGLSignatureCheckEntity>(result);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<DGLSignatureCheckEntity>(ex);
                }
            }
        }

        /// <summary>
        /// Sends only the application record ID under "apprecordid". The confirm call below uses
        /// the same key and adds the barcode and two optional references, so a caller pairing the
        /// two passes the same record ID to each.
        /// </summary>
        public async Task<ResultEntity> IFinApplicationSign_PreRequestDisburse(string appRecordId)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);

                // A default ResultEntity stands in for success in simulation; no fields are set.
                return new ResultEntity();
            }
            else
            {
                try
                {
                    string method = "IFinPreRequestDisburse";
                    var builder = new Dictionary<string, object>() {
                        { "apprecordid", appRecordId }
                    };

                    var result = await SendJsonRequestAsync(URL_DGLLOAN_SERVICE, method, builder);
                    return DeserializeObject<ResultEntity>(result);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex);
                }
            }
        }

        public async Task<ResultEntity> IFinApplicationSign_ConfirmRequestDisburse(string appRecordId, string barcode, string ref4 = null, string ref5 = null)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);

                // Simulation returns a default result after one second, regardless of the barcode
                // passed.
                return new ResultEntity();
            }
            else
            {
                try
                {
                    string method = "IFinConfirmRequestDisburse";
                    // ref4 and ref5 are always included as keys, even when null, so the service
                    // receives them as null values rather than missing keys.
                    var builder = new Dictionary<string, object>() {
                        { "apprecordid", appRecordId },
                        { "barcode", barcode },
                        { "ref4", ref4 },
                        { "ref5", ref5 }
                    };

                    // As with the other loan calls, the reply is read as a plain ResultEntity.
                    // Whether the disbursement went through has to be read from its fields by the
                    // caller; nothing is checked here.
                    var result = await SendJsonRequestAsync(URL_DGLLOAN_SERVICE, method, builder);
                    return DeserializeObject<ResultEntity>(result);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex);
                }
            }
        }

        /// <summary>
        /// Each call makes a single poll. The caller repeats calls until ResultValue reaches the
        /// value it expects; simulation ends on "10".
        /// </summary>
        public async Task<ResultEntity> IFinUploadDocumentToDestinationInterval()
        {
            // Nothing in these methods resets ifinUploadDocPollingCounter. A later polling run on
            // the same instance therefore gets "10" from its first simulated call instead of
            // repeating the four in-progress replies. Live calls leave the counter untouched.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);

                // The counter is a field, so its value carries over between calls. In simulation,
                // the first four polls return "1" and every poll from the fifth onward returns
                // "10". Each call waits 300 ms, so a polling loop completes after about 1.5 s.
                ifinUploadDocPollingCounter++;

                // The in-progress reply carries no ErrorCode; only the final reply sets "0000".
                // Callers that treat a missing code as still running depend on this difference.
                if (ifinUploadDocPollingCounter < 5)
                {
                    // ErrorMessage is an empty string, not null, in both simulated replies, so a
                    // check for null and a check for empty text treat these replies differently.
                    return new ResultEntity()
                    {
                        ErrorMessage = "",
                        ResultValue = "1"
                    };
                }

                return new ResultEntity()
                {
                    ErrorMessage = "",
                    ErrorCode = "0000",
                    ResultValue = "10"
                };
            }
            else
            {
                try
                {
                    string method = "IFinUploadDocumentToDestinationInterval";
                    // DraftId is read from IFinModel.Instance through a null-conditional access.
                    // When no instance exists, the request still goes out with a null draftId
                    // instead of throwing. The key is spelled "draftId", unlike the "draftID" key
                    // of the list call, and each is passed as written.
                    var builder = new Dictionary<string, object>() {
                        { "draftId", IFinModel.Instance?.DraftId }
                    };

                    var result = await SendJsonRequestAsync(URL_DGLLOAN_SERVICE, method, builder);
                    return DeserializeObject<ResultEntity>(result);
                }
                catch (Exception ex)
                {
                    // A failed poll comes back as a result built from the exception, so a polling
                    // loop sees a failure as an ordinary ResultEntity rather than as a thrown
                    // error.
                    return await CreateResultFromException<ResultEntity>(ex);
                }
            }
        }
        #endregion SecuredConnectionCallService_IFin



        #region SecuredConnectionCallService_eSignature
        /// <summary>
        /// This overload takes an int? transaction ID. A call with only two arguments binds here,
        /// because the long? overload requires at least six.
        /// </summary>
        public async Task<IdentityProvideList> IFinESignatureListIdp(int? transactionID, string guidTransactionID)
        {
            // The simulated provider list comes back after a 300 ms wait, whatever transaction IDs
            // are passed.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);

                // Every ReferenceIdpID in the simulated service list matches an IdpID in Idps or
                // IdpsByIden, and all point to node "1". Keep these IDs in step when editing the
                // canned data.
                return new IdentityProvideList
                {
                    Idps = new List<IdentityProvideEntity>()
                    {
                        new IdentityProvideEntity()
                        {
                            // The three entries in Idps carry the IDs "1" to "3" and set no proxy
                            // or subsidiary names.
                            IdpID = "1",
                            IdpName = "SCB Easy",
                            CompanyCode = "014",
                            MarketingNameEN = "Siam Commercial Bank",
                            MarketingNameTH = "ธนาคารไทยพาณิชย์"
                        },
                        new IdentityProvideEntity()
                        {
                            IdpID = "2",
                            IdpName = "Bualuang mBanking",
                            CompanyCode = "002",
                            MarketingNameEN = "Bangkok Bank",
                            MarketingNameTH = "ธนาคารกรุงเทพ"
                        },
                        new IdentityProvideEntity()
                        {
                            IdpID = "3",
                            IdpName = "K PLUS",
                            CompanyCode = "004",
                            MarketingNameEN = "Kasikorn Bank",
                            MarketingNameTH = "ธนาคารกสิกรไทย"
                        }
                    },

                    IdpsByIden = new List<IdentityProvideEntity>()
                    {
                        new IdentityProvideEntity()
                        {
                            // IdpsByIden uses the IDs "11" to "13". Only this first entry fills in
                            // the proxy and subsidiary names, so display code must cope with those
                            // fields being unset on the other two.
                            IdpID = "11",
                            IdpName = "KTB Netbank",
                            CompanyCode = "006",
                            MarketingNameEN = "Krung Thai Bank",
                            MarketingNameTH = "ธนาคารกรุงไทย",
                            ProxyOrSubsidiaryNameEN = "KTB Netbank",
                            ProxyOrSubsidiaryNameTH = "เคทีบี เน็ตแบงค์"
                        },
                        new IdentityProvideEntity()
                        {
                            IdpID = "12",
                            IdpName = "TMB Touch",
                            CompanyCode = "011",
                            MarketingNameEN = "Thai Millitary Bank",
                            MarketingNameTH = "ธนาคารทหารไทย"
                        },
                        new IdentityProvideEntity()
                        {
                            IdpID = "13",
                            IdpName = "UOB Mighty",
                            CompanyCode = "024",
                            MarketingNameEN = "United Overseas Bank",
                            MarketingNameTH = "ธนาคารยูโอบี"
                        }
                    },

                    Service = new List<ServiceOperationEntity>()
                    {
                        new ServiceOperationEntity()
                        {
                            // A single service "21" holds one authoritative-source list covering
                            // all six providers above.
                            ServiceID = "21",
                            ASList = new AuthoritativeSourceList()
                            {
                                AsSource = new List<AuthoritativeSourceEntity>()
                                {
                                    new AuthoritativeSourceEntity()
                                    {
                                        // The order of source entries mirrors Idps and then
                                        // IdpsByIden, which keeps the provider lists and the
                                        // source list easy to compare when editing the canned
                                        // data.
                                        ReferenceIdpID = "1",
                                        NodeID = "1"
                                    },
                                    new AuthoritativeSourceEntity()
                                    {
                                        ReferenceIdpID = "2",
                                        NodeID = "1"
                                    },
                                    new AuthoritativeSourceEntity()
                                    {
                                        ReferenceIdpID = "3",
                                        NodeID = "1"
                                    },
                                    new AuthoritativeSourceEntity()
                                    {
                                        ReferenceIdpID = "11",
                                        NodeID = "1"
                                    },
                                    new AuthoritativeSourceEntity()
                                    {
                                        ReferenceIdpID = "12",
                                        NodeID = "1"
                                    },
                                    new AuthoritativeSourceEntity()
                                    {
                                        ReferenceIdpID = "13",
                                        NodeID = "1"
                                    }
                                }
                            }
                        }
                    }
                };
            }

            // Live mode falls through here because the simulation branch above returns.
            try
            {
                // Both overloads call the same "ListIDP" operation. This one sends only the two
                // transaction identifiers, while the long? overload adds the citizen, the draft,
                // the assurance levels and the channel.
                string method = "ListIDP";
                // A null transactionID is sent as a null value under its key rather than being
                // left out of the request.
                var builder = new Dictionary<string, object>()
                {
                    { "transactionID", transactionID },
                    { "guidTransactionID", guidTransactionID }
                };

                var result = await SendJsonRequestAsync(URL_ESIGNATURE_SERVICE, method, builder);
                // The reply is read as IdentityProvideList, a different type from the
                // NDIDv5IdentityProvideList that the other overload reads for the same operation
                // name.
                return DeserializeObject<IdentityProvideList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<IdentityProvideList>(ex);
            }
        }

        /// <summary>
        /// Simulation returns success at once, with no delay, unlike the other calls in this
        /// region.
        /// </summary>
        public async Task<ResultEntity> IFinESignatureSelectedIDP(long? transactionID, string guidTransactionID, IdentityProvideEntity provider, string nodeID, string serviceID, string citizenID)
        {
            // The provider argument is not read in simulation. A null provider therefore succeeds
            // there, but in live mode it becomes a result built from the caught exception.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity()
                {
                    Result = true
                };
            }

            try
            {
                // The parameters come from three places: the transaction identifiers, fields of
                // the given provider entity, and the separate node, service and citizen arguments.
                // nodeID goes out under the key "asList" and the provider's CompanyCode under
                // "bankCode", so the wire names differ from the argument and field names.
                string method = "SelectedIDP";
                // Reading from a null provider throws, and that is caught below and turned into a
                // result.
                var builder = new Dictionary<string, object>()
                {
                    { "transactionID", transactionID },
                    { "guidTransactionID", guidTransactionID },
                    { "idpID", provider.IdpID },
                    { "idpName", provider.IdpName },
                    { "maxIAL", provider.MaxIAL },
                    { "maxAAL", provider.MaxAAL },
                    { "asList", nodeID },
                    { "serviceID", serviceID },
                    { "bankCode", provider.CompanyCode },
                    { "citizenID", citizenID }
                };

                // Result is set only in the simulated reply. In live mode every field of the
                // returned entity comes from the service's response.
                var result = await SendJsonRequestAsync(URL_ESIGNATURE_SERVICE, method, builder);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// This overload takes a long? transaction ID plus citizen, draft and assurance levels, and
        /// sends channel "ndid" unless told otherwise.
        /// </summary>
        public async Task<NDIDv5IdentityProvideList> IFinESignatureListIdp(long? transactionID, string guidTransactionID, string citizenID, string draftID, decimal? IAL, decimal? AAL, string channel = "ndid")
        {
            // The simulated list mirrors the int? overload's list, adds one agent provider and
            // comes after the same 300 ms wait. None of the arguments, including channel, change
            // the canned data.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);

                // The canned data here is a separate copy of the int? overload's provider entries,
                // so an edit to one list does not reach the other.
                return new NDIDv5IdentityProvideList
                {
                    Idps = new List<IdentityProvideEntity>()
                    {
                        new IdentityProvideEntity()
                        {
                            IdpID = "1",
                            IdpName = "SCB Easy",
                            CompanyCode = "014",
                            MarketingNameEN = "Siam Commercial Bank",
                            MarketingNameTH = "ธนาคารไทยพาณิชย์"
                        },
                        new IdentityProvideEntity()
                        {
                            IdpID = "2",
                            IdpName = "Bualuang mBanking",
                            CompanyCode = "002",
                            MarketingNameEN = "Bangkok Bank",
                            MarketingNameTH = "ธนาคารกรุงเทพ"
                        },
                        new IdentityProvideEntity()
                        {
                            IdpID = "3",
                            IdpName = "K PLUS",
                            CompanyCode = "004",
                            MarketingNameEN = "Kasikorn Bank",
                            MarketingNameTH = "ธนาคารกสิกรไทย"
                        }
                    },

                    IdpsByIden = new List<IdentityProvideEntity>()
                    {
                        new IdentityProvideEntity()
                        {
                            IdpID = "11",
                            IdpName = "KTB Netbank",
                            CompanyCode = "006",
                            MarketingNameEN = "Krung Thai Bank",
                            MarketingNameTH = "ธนาคารกรุงไทย",
                            ProxyOrSubsidiaryNameEN = "KTB Netbank",
                            ProxyOrSubsidiaryNameTH = "เคทีบี เน็ตแบงค์"
                        },
                        new IdentityProvideEntity()
                        {
                            IdpID = "12",
                            IdpName = "TMB Touch",
                            CompanyCode = "011",
                            MarketingNameEN = "Thai Millitary Bank",
                            MarketingNameTH = "ธนาคารทหารไทย"
                        },
                        new IdentityProvideEntity()
                        {
                            IdpID = "13",
                            IdpName = "UOB Mighty",
                            CompanyCode = "024",
                            MarketingNameEN = "United Overseas Bank",
                            MarketingNameTH = "ธนาคารยูโอบี"
                        }
                    },

                    IdpsByAgent = new List<IdentityProvideEntity>()
                    {
                        new IdentityProvideEntity()
                        {
                            // The single agent entry uses the ID "88", outside both the 1–3 and
                            // 11–13 ranges. It fills in proxy names, as the first IdpsByIden entry
                            // does.
                            IdpID = "88",
                            IdpName = "AIS",
                            CompanyCode = "888",
                            MarketingNameEN = "Advance Info Service",
                            MarketingNameTH = "บริษัท แอดวานซ์ อินโฟร์ เซอร์วิส จํากัด (มหาชน)",
                            ProxyOrSubsidiaryNameEN = "AIS Kiosk",
                            ProxyOrSubsidiaryNameTH = "เอไอเอส คีออส"
                        }
                    },

                    Service = new List<ServiceOperationEntity>()
                    {
                        new ServiceOperationEntity()
                        {
                            // The source list repeats the one in the int? overload and does not
                            // include the agent provider.
                            ServiceID = "21",
                            ASList = new AuthoritativeSourceList()
                            {
                                AsSource = new List<AuthoritativeSourceEntity>()
                                {
                                    new AuthoritativeSourceEntity()
                                    {
                                        ReferenceIdpID = "1",
                                        NodeID = "1"
                                    },
                                    new AuthoritativeSourceEntity()
                                    {
                                        ReferenceIdpID = "2",
                                        NodeID = "1"
                                    },
                                    new AuthoritativeSourceEntity()
                                    {
                                        ReferenceIdpID = "3",
                                        NodeID = "1"
                                    },
                                    new AuthoritativeSourceEntity()
                                    {
                                        ReferenceIdpID = "11",
                                        NodeID = "1"
                                    },
                                    new AuthoritativeSourceEntity()
                                    {
                                        ReferenceIdpID = "12",
                                        NodeID = "1"
                                    },
                                    new AuthoritativeSourceEntity()
                                    {
                                        ReferenceIdpID = "13",
                                        NodeID = "1"
                                    }
                                }
                            }
                        }
                    }
                };
            }

            // Live mode reaches this try only because the simulation branch returns. Every
            // e-signature call uses this layout without an else, while the loan calls above use an
            // explicit else.
            try
            {
                string method = "ListIDP";
                // IAL and AAL are nullable decimals sent as given, so an omitted level goes out as
                // null. channel goes out as "ndid" unless the caller passes another value, and an
                // explicit null is sent as null.
                var builder = new Dictionary<string, object>()
                {
                    { "transactionID", transactionID },
                    { "guidTransactionID", guidTransactionID },
                    { "citizenID", citizenID },
                    { "draftID", draftID },
                    { "IAL", IAL },
                    { "AAL", AAL },
                    { "channel", channel }
                };

                var result = await SendJsonRequestAsync(URL_ESIGNATURE_SERVICE, method, builder);
                // The reply is read as NDIDv5IdentityProvideList, whose canned form above includes
                // IdpsByAgent.
                return DeserializeObject<NDIDv5IdentityProvideList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<NDIDv5IdentityProvideList>(ex);
            }
        }

        /// <summary>
        /// Sends the transaction identifiers, draft, citizen ID, channel and email, and returns the
        /// request ID and reference number that the status check takes next. channel defaults to
        /// "ndid", as in the long? list overload.
        /// </summary>
        public async Task<RPRequestEntity> IFinESignatureSubmitRequestToIDP(long? transactionID, string guidTransactionID, string draftID, string citizenID, string email, string channel = "ndid")
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // Simulation returns a fixed request ID and reference number at once. Later status
                // checks in simulation ignore the reference they are given.
                return new RPRequestEntity
                {
                    RequestID = "123",
                    RPReferenceNo = "REF1234567890"
                };
            }

            try
            {
                string method = "SubmitRequestToIDP";
                var builder = new Dictionary<string, object>()
                {
                    { "transactionID", transactionID },
                    { "guidTransactionID", guidTransactionID },
                    { "draftID", draftID },
                    { "citizenID", citizenID },
                    { "channel", channel },
                    { "email", email },
                };

                // This is the only call here that passes a fourth argument of false to
                // SendJsonRequestAsync. Keep it when editing this call; the other calls rely on
                // the default.
                var result = await SendJsonRequestAsync(URL_ESIGNATURE_SERVICE, method, builder, false);
                return DeserializeObject<RPRequestEntity>(result);
            }
            catch (Exception ex)
            {
                // If sending or parsing fails, the caller gets an RPRequestEntity built from the
                // exception. That entity should be checked before its reference is passed to the
                // status call.
                return await CreateResultFromException<RPRequestEntity>(ex);
            }
        }

        /// <summary>
        /// Takes the reference number from the submit call and returns one status reading per call.
        /// A caller that waits for a final state repeats the call itself.
        /// </summary>
        public async Task<ResultEntity> IFinESignatureCheckRequestStatus(long? transactionID, string guidTransactionID, string rpReferenceNumber)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The three-second delay mimics a status poll, so the screen's wait state is
                // visible in simulation.
                await Task.Delay(3000);

                // In simulation the status is always "wait", so a caller polling until a final
                // state never finishes in this mode.
                var idx = 2;
                // Simulation produces only "wait", so changing this value is the way to have
                // simulation report another status.
                var resultValue = "wait";

                // The simulated update time is today at 00:02, with idx used as the minute.
                // Changing idx to 5 gives 00:05.
                var updateDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, idx, 0);

                // Result is true and ErrorCode is "0000" even though the status is still "wait". A
                // successful call therefore does not mean the request has finished; the state is
                // in ResultValue.
                return new ResultEntity
                {
                    ErrorCode = "0000",
                    IsUnsuccessPage = false,
                    Result = true,
                    ResultValue = resultValue,
                    UpdatedDate = updateDate
                };
            }

            try
            {
                string method = "CheckRequestStatus";
                // The reference returned by SubmitRequestToIDP is sent back here under the
                // "rpReferenceNo" key.
                var builder = new Dictionary<string, object>()
                {
                    { "transactionID", transactionID },
                    { "guidTransactionID", guidTransactionID },
                    { "rpReferenceNo", rpReferenceNumber }
                };

                var result = await SendJsonRequestAsync(URL_ESIGNATURE_SERVICE, method, builder);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Unlike the signature check, this call takes the selfie already as a string and sends it
        /// unchanged under "selfieImageBase64". No encoding or size check happens here.
        /// </summary>
        public async Task<ResultEntity> IFinESignatureSaveRequestSelfie(long? tranID, string guidTransactionID, string draftID, bool openAcc, string selfieFaceImage1, string channel = null)
        {
            // The placeholder IDs are filled in only in simulation. They are used only when both
            // IDs are null; if just one is null, it stays null and is sent as null.
            if (PrinoMex.Current.Mode == "sim" && tranID == null && guidTransactionID == null)
            {
                tranID = 123456;
                guidTransactionID = "esig123456";
            }

            // The simulated selfie save always succeeds after two seconds, whatever image is
            // passed.
            if (PrinoMex.Current.Mode == "sim")
            {
                // The two-second wait matches the ID card and DOPA checks in this region.
                await Task.Delay(2000);

                return new ResultEntity
                {
                    Result = true
                };
            }

            try
            {
                string method = "SaveRequestSelfie";
                // The transaction ID goes out under "tranID", not "transactionID" as in the other
                // e-signature calls. openAcc is sent as a boolean. channel defaults to null here
                // rather than "ndid", and when omitted it is sent as a null value.
                var builder = new Dictionary<string, object>()
                {
                    { "tranID", tranID },
                    { "draftID", draftID },
                    { "guidTransactionID", guidTransactionID },
                    { "openAcc", openAcc },
                    { "selfieImageBase64", selfieFaceImage1 },
                    { "channel", channel }
                };

                var result = await SendJsonRequestAsync(URL_ESIGNATURE_SERVICE, method, builder);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Sends the citizen ID, Thai names, date of birth, laser code and draft ID in one check.
        /// The date is a nullable DateTime, so a missing birth date goes out as null, and its text
        /// form is left to the JSON serialisation in SendJsonRequestAsync.
        /// </summary>
        public async Task<ResultEntity> IFinESignatureValidateIDCard(string citizenID, string firstnameTH, string lastnameTH, DateTime? dateOfBirth, string laserCode, string draftID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The simulated ID card check succeeds after two seconds with code "0000",
                // whatever details are passed.
                await Task.Delay(2000);

                return new ResultEntity
                {
                    Result = true,
                    ErrorCode = "0000"
                };
            }

            try
            {
                string method = "ValidateIDCard";
                var builder = new Dictionary<string, object>()
                {
                    { "citizenID", citizenID },
                    { "firstnameTH", firstnameTH },
                    { "lastnameTH", lastnameTH },
                    { "dateOfBirth", dateOfBirth },
                    { "laserCode", laserCode },
                    { "draftID", draftID }
                };

                var result = await SendJsonRequestAsync(URL_ESIGNATURE_SERVICE, method, builder);
                // The outcome of the check is carried in the returned entity's fields; nothing is
                // checked here before returning it.
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Takes the same citizen ID and Thai names as the ID card check, but without the date of
        /// birth or laser code.
        /// </summary>
        public async Task<ResultEntity> IFinESignatureCheckDOPALimit(string citizenID, string firstnameTH, string lastnameTH)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The simulated limit check always passes with code "0000".
                await Task.Delay(2000);

                return new ResultEntity
                {
                    Result = true,
                    ErrorCode = "0000"
                };
            }

            try
            {
                // Only the citizen ID and Thai names are sent; no draft or transaction ID is
                // included.
                string method = "CheckDOPALimit";
                var builder = new Dictionary<string, object>()
                {
                    { "citizenID", citizenID },
                    { "firstnameTH", firstnameTH },
                    { "lastnameTH", lastnameTH }
                };

                var result = await SendJsonRequestAsync(URL_ESIGNATURE_SERVICE, method, builder);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Takes no arguments and returns the full data model for every e-signature page in one
        /// object.
        /// </summary>
        public async Task<ESign.ESignAllPageDataModel> IFinESignatureValidationUser()
        {
            // The loan figures in the canned profile are consistent with each other. Request_Amt
            // of 200,000 equals Request_Max and sits above Request_Min of 20,000, and 60
            // installments of 5,299 come to 317,940. The ID card and office zip code fields repeat
            // the sub-district codes "00594" and "00312", while the matching _Des fields hold the
            // postal numbers.
            if (PrinoMex.Current.Mode == "sim")
            {
                // The three-second delay mimics the longer user lookup.
                await Task.Delay(3000);

                // The canned profile has an active status and a 200,000 request over 60 terms with
                // a 5,299 installment, so the review pages fill in during simulation.
                return new ESign.ESignAllPageDataModel
                {
                    GUID = "123456",
                    Transaction_ID = 123456,
                    Customer_Status = "AC",
                    IsUnsuccessPage = false,
                    ErrorCode = "0000",
                    ErrorMessage = null,

                    Customer_Type = "Individual",
                    Customer_Type_Des = "พนักงานประจำ",
                    Request_Income = 40000,
                    Request_Amt = 200000,
                    Request_Min = 20000,
                    Request_Max = 200000,
                    Request_Term = 60,
                    Request_Interest = 20,
                    Request_Installment = 5299,
                    Droplead_First_Name = null,
                    Droplead_Last_Name = null,
                    Droplead_Phone = null,
                    Droplead_Phone_Other = null,
                    Droplead_Email = null,
                    RM_TH_Title_Name = @"นางสาว",
                    RM_TH_First_Name = @"สมหญิง",
                    RM_TH_Last_Name = @"ใจดี",
                    RM_EN_Title_Name = "นางสาว",
                    RM_EN_First_Name = @"SOMYING",
                    RM_EN_Last_Name = @"JAIDEE",
                    ID_Card_Expire_Date = new DateTime(2023, 6, 3, 22, 15, 0),

                    Th_Title_Code = @"นางสาว",
                    Th_Title_Name = "นางสาว",
                    Th_First_Name = @"สมหญิง",
                    Th_Last_Name = @"ใจดี",

                    En_Title_Code = "นางสาว",
                    En_Title_Name = "นางสาว",
                    En_First_Name = @"SOMYING",
                    En_Last_Name = @"JAIDEE",

                    Gender = "F",
                    Nationality = "TH",
                    Birth_Date = new DateTime(1996, 6, 3, 22, 15, 0),
                    Id_Type = null,
                    Id_No = "1100000000001",
                    Married_Code = @"3",
                    Married = "หย่า",
                    Qualification_Code = "HIGH",
                    Qualification = @"มัธยมศึกษา",
                    Relation_Type = "1",
                    Relation = "คู่สมรส",
                    Ref_Title_Code = "นาย",
                    Ref_Title_Name = "นาย",
                    Ref_First_Name = @"เอิง",
                    Ref_Last_Name = @"เอย",
                    Ref_Phone = "0851234567",
                    Home_Personal_Status = "BETWEEN_INSTALLMENT",
                    Home_Personal_Des = @"อยู่ระหว่างผ่อนชำระ",
                    Address_Status = "1",
                    Address_Status_Des = @"บ้านตนเอง",
                    IDCard_Address = @"99/9 ม.1 ถ.ตัวอย่าง  ",
                    IDCard_Province = "40",
                    IDCard_Province_Des = @"ขอนแก่น",
                    IDCard_District = "00109",
                    IDCard_District_Des = @"บ้านไผ่",
                    IDCard_Sub_District = "00594",
                    IDCard_Sub_District_Des = @"บ้านไผ่",
                    IDCard_Zipcode = "00594",
                    IDCard_Zipcode_Des = "40110",
                    Phone = "0800000001",
                    Phone_Other = "",
                    Email = "somying.j@mail.example",
                    Office_Title = "บจก.",
                    Office_Title_Des = "บจก.",
                    Office_Name = "บริษัท ตัวอย่าง จำกัด (มหาชน)",
                    Office_Address = "1222",
                    Office_Road = "ถนนพระรามที่ 3",
                    Office_Province = "46",
                    Office_Province_Des = @"กาฬสินธุ์",
                    Office_District = "00072",
                    Office_District_Des = @"กมลาไสย",
                    Office_Sub_District = "00312",
                    Office_Sub_District_Des = @"โคกสมบูรณ์",
                    Office_Zipcode = "00312",
                    Office_Zipcode_Des = "46130",
                    Phone1 = "",
                    Phone1_To = "",
                    Mailing_Address = "01",
                    Mailing_Address_Des = @"ที่อยู่อาศัยปัจจุบัน",
                    Income = "10",
                    Other_Income = "",
                    Source_Other_Income = "",
                    Job_Type = "2",
                    Job_Type_Des = @"ผู้บริหาร",
                    RM_Job_Code = "",
                    RM_Job_Des = "",
                    Position = "",
                    Department = "",
                    Work_Year = "0",
                    Work_Month = "6",
                    Pre_Company = "",
                    Pre_Position = "",
                    Pre_Income = "",
                    Pre_Work_Year = "0",
                    Pre_Work_Month = "0",
                    Get_Bank = 1,
                    Bank_Code = "025",
                    Bank_Des = @"ธนาคารตัวอย่าง จำกัด (มหาชน)",
                    Account_Number = "1234567890",
                    Payment_Type = "2",
                    Payment_Type_Des = "AUTO",
                    Debit_Acc_No = "123-4-56789-0",
                    Pay_Due_Date_Type = "2",
                    Pay_Due_Date_Month = "5",
                    Lead_Dsa = "SYROREL00001",
                    Lead_Dsa_Des = @"พนักงานรับ-ส่งเอกสาร",

                    Content_Consent = false,
                    Content_Credit_Risk = true,
                    Content_Interest = true,
                    Content_Terms_Condition = true,
                    Ncb_Consent_Status = true,
                    Ncb_Consent_Date = DateTime.Now,
                    Ncb_Consent_Model = @"PL202001MB00069",

                    DropleadCode = null,
                    Age = 29,
                    IsApprovedLoan = false,
                    TotalApprovedLoan = 0,
                    CIF_NO = null,
                    CreditLoan1 = 0,
                    CreditLoan2 = 0,
                    CreditLoan3 = 0,
                    CreditLoan4 = 0
                };
            }

            try
            {
                string method = "ValidationUser";
                // The request is sent with an empty string-to-string dictionary, so no parameters
                // go to the service. Any user context must come from the connection itself.
                var builder = new Dictionary<string, string>();
                // The dictionary is typed Dictionary<string, string>, unlike the object-valued
                // dictionaries the other calls pass. If parameters are ever added here, only text
                // values fit.
                var result = await SendJsonRequestAsync(URL_ESIGNATURE_SERVICE, method, builder);

                // A failure to deserialise is caught below and also returns null.
                return DeserializeObject<ESign.ESignAllPageDataModel>(result);
            }
            catch (Exception)
            {
                // Unlike the other calls here, this one returns null on any failure instead of a
                // result built from the exception. Callers must check for null before reading any
                // field.
                return null;
            }
        }
        #endregion SecuredConnectionCallService_eSignature
    }
}
