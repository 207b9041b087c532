/*
 * Wraps the digital-lending service calls of SyrorelConnection. Each public method builds a
 * dictionary of string form fields, posts it with SendRequestAsync to URL_DIGITALLENDING_SERVICE,
 * and deserializes the reply into a DTO; the "servicename" entry picks the server operation.
 * Lookup-list replies are gzip-compressed and pass through DGL_GZipDecompress, while upload,
 * draft, OTP and apply replies are parsed directly, and apply calls send their model as JSON that
 * is compressed and Base64-encoded. When PrinoMex.Current.Mode is "sim", every method except the
 * branch list waits one second and returns a canned object without sending anything. Address,
 * branch and supplementary-card-percent lists are kept in instance fields after a successful,
 * non-empty reply, and every caught exception is turned into a result of the method's own type by
 * CreateResultFromException.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;

// DTO namespaces
using BrasaRex.DTO;
using BrasaRex.DTO.Register;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.BorrowMoney;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Address lists are cached only for apply types 1 and 2 and only when no provinceId is
        /// passed; any other call always goes to the server.
        /// </summary>
        public async Task<DGLProvinceList> DigitalLending_ListDGLAddressValue(int applyType, string provinceId)
        {
            // --------------------

            // config [ SIM ]
            if (PrinoMex.Current.Mode == "sim")
            {
                // In simulation the method returns before the cache checks and the request, so
                // applyType and provinceId are ignored and the caches are never read or filled.
                await Task.Delay(1000);
                // The canned reply is a one-entry chain of province, district, subdistrict and zip
                // code, with TotalRecord set to 1 at each level.
                return new DGLProvinceList()
                {
                    TotalRecord = 1,
                    Provinces = new List<DGLProvinceEntity>() {
                        new DGLProvinceEntity()
                        {
                            ProvinceId = "10",
                            NameEn = "Bangkok",
                            NameTh = "กรุงเทพ",
                            District = new DGLDistrictList() {
                                TotalRecord = 1,
                                Districts = new List<DGLDistrictEntity>() {
                                    new DGLDistrictEntity()
                                    {
                                        // Each child entry repeats the ids of its parents ("10",
                                        // then "00009", then "0000007500"), which is how the
                                        // levels link to one another.
                                        ProvinceId = "10",
                                        DistrictId = "00009",
                                        NameEn = "KrongTaey",
                                        NameTh = "คลองเตย",
                                        SubDistrict = new DGLSubDistrictList() {
                                            TotalRecord = 1,
                                            SubDistricts = new List<DGLSubDistrictEntity>() {
                                                new DGLSubDistrictEntity()
                                                {
                                                    DistrictId = "00009",
                                                    SubDistrictId = "0000007500",
                                                    NameEn = "Prakanong",
                                                    NameTh = "พระขโนง",
                                                    ZipCode = new DGLZipCodeList() {
                                                        TotalRecord = 1,
                                                        ZipCode = new List<DGLZipCodeEntity>() {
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

            //--------------------

            if (applyType == 1 && provinceId == null)
            {
                // A cached list counts only if it holds at least one province. A null or empty
                // slot falls through to a real request, so an earlier empty reply never blocks a
                // retry.
                if (cachedDGLAddressValueList_1 != null && cachedDGLAddressValueList_1.Provinces != null && cachedDGLAddressValueList_1.Provinces.Count > 0)
                {
                    return cachedDGLAddressValueList_1;
                }
            } else if (applyType == 2 && provinceId == null)
            {
                if (cachedDGLAddressValueList_2 != null && cachedDGLAddressValueList_2.Provinces != null && cachedDGLAddressValueList_2.Provinces.Count > 0)
                {
                    return cachedDGLAddressValueList_2;
                }
            }

            // --------------------

            try
            {
                // Form keys are lowercase, and each value is either a string argument passed as is
                // or an integer formatted with "#0".
                var postValues = new Dictionary<string, string>();
                postValues.Add("servicename", "listdgladdressvalue");
                // The "#0" format always writes at least one digit and no group separators, so
                // applyType 2 is sent as "2" and 1500 as "1500".
                postValues.Add("applytype", applyType.ToString(@"#0"));
                // provinceId is added even when it is null. On the client side, only the null case
                // can be served from or stored in the cache.
                postValues.Add("provinceid", provinceId);

                // Every call in this file passes the same URL and the same two true flags, so
                // requests differ only in their form fields.
                string json = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, postValues, true, true);

                // List replies arrive compressed, so the string is decompressed before JSON
                // deserialization. The non-list methods further down skip this step.
                var result = DeserializeObject<DGLProvinceList>(DGL_GZipDecompress(json));

                // --------------------

                if(provinceId == null && !result.IsError() && result.Provinces != null && result.Provinces.Count > 0)
                {
                    // This point is reached only for a whole-list request with a non-error,
                    // non-empty reply. For example, (1, null) returning five provinces fills slot
                    // 1, and a later (1, null) returns that object with no request. A call with
                    // (1, "10") always goes to the server and leaves slot 1 alone, and apply types
                    // other than 1 and 2 are never stored.
                    if (applyType == 1)
                    {
                        cachedDGLAddressValueList_1 = result;
                    }
                    else if (applyType == 2)
                    {
                        cachedDGLAddressValueList_2 = result;
                    }                    
                }

                // --------------------

                return result;
            }
            catch (Exception ex)
            {
                // Failures while building, sending, decompressing or deserializing all land here.
                // The exception does not propagate out of this body; it is converted into a
                // DGLProvinceList by CreateResultFromException.
                return await CreateResultFromException<DGLProvinceList>(ex);
            }
            finally
            {
            }
        }

        /// <summary>
        /// These two fields form the key of the single branch-cache slot. They are written only
        /// together with cachedDGLBranchList, and until that list is set, the null check keeps
        /// their default values from ever matching.
        /// </summary>
        private int cachedDGLBranchLocationType;
        private string cachedDGLBranchProvinceId;

        /// <summary>
        /// The branch cache has a single slot keyed by locationType and provinceId. The last
        /// successful non-empty list is returned only for the same combination.
        /// </summary>
        public async Task<DGLBranchList> DigitalLending_ListDGLBranch(int locationType, string provinceId)
        {
            // --------------------

            // config [ SIM ]
            if (PrinoMex.Current.Mode == "sim")
            {
                // Unlike the other methods, simulation here only adds the delay and then goes on
                // to the cache check and the real request.
                await Task.Delay(1000);
            }

            //--------------------

            if (cachedDGLBranchList != null && cachedDGLBranchList.Branch != null && cachedDGLBranchList.Branch.Count > 0
                && cachedDGLBranchLocationType == locationType && cachedDGLBranchProvinceId == provinceId)
            {
                // The string == compares values, so a null provinceId matches a stored null. For
                // example, if (1, "10") is cached, a call for (2, "10") sends a request, and if
                // that reply is non-empty it replaces the slot, so the next (1, "10") call sends a
                // request too.
                return cachedDGLBranchList;
            }
            // --------------------
            try
            {
                // The request form mirrors the address call, with locationtype in place of
                // applytype.
                var postValues = new Dictionary<string, string>();
                postValues.Add("servicename", "listdglbranch");
                postValues.Add("locationtype", locationType.ToString(@"#0"));
                postValues.Add("provinceid", provinceId);

                string json = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, postValues, true, true);

                var result = DeserializeObject<DGLBranchList>(DGL_GZipDecompress(json));

                // --------------------
                if (!result.IsError() && result.Branch != null && result.Branch.Count > 0)
                {
                    // All three fields are set in one step, so the cached list is always paired
                    // with the key that produced it. An error or an empty reply leaves the
                    // previous slot in place.
                    cachedDGLBranchList = result;
                    cachedDGLBranchLocationType = locationType;
                    cachedDGLBranchProvinceId = provinceId;
                }
                // --------------------
                return result;
            }
            catch (Exception ex)
            {
                // Errors become a DGLBranchList through CreateResultFromException and are never
                // cached.
                return await CreateResultFromException<DGLBranchList>(ex);
            }
        }

        /// <summary>
        /// Fetches the required-document list for applyType on every call, with no cache. In
        /// simulation it returns an empty DGLRequireDocumentList with default property values.
        /// </summary>
        public async Task<DGLRequireDocumentList> DigitalLending_ListDGLRequireDoc(int applyType)
        {
            // config [ SIM ]
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new DGLRequireDocumentList() { };
            }

            //--------------------
            try
            {
                var postValues = new Dictionary<string, string>();
                postValues.Add("servicename", "listdglrequiredoc");
                // Only applytype is sent; no customer id is attached to this lookup.
                postValues.Add("applytype", applyType.ToString(@"#0"));

                string json = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, postValues, true, true);

                var result = DeserializeObject<DGLRequireDocumentList>(DGL_GZipDecompress(json));
                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DGLRequireDocumentList>(ex);
            }
        }

        /// <summary>
        /// Fetches nationalities for countryCode, which is sent as given, including null. In
        /// simulation it returns an empty list object.
        /// </summary>
        public async Task<DGLNationalityList> DigitalLending_ListDGLNationality(string countryCode)
        {
            // config [ SIM ]
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new DGLNationalityList() { };
            }

            //--------------------
            try
            {
                var postValues = new Dictionary<string, string>();
                postValues.Add("servicename", "listdglnationality");
                postValues.Add("countrycode", countryCode);

                string json = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, postValues, true, true);

                // Like the other lookup lists, this reply is gzip-decompressed before it is
                // parsed.
                var result = DeserializeObject<DGLNationalityList>(DGL_GZipDecompress(json));
                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DGLNationalityList>(ex);
            }
        }

        /// <summary>
        /// Fetches the cycle-cut list for busClassId on every call, with no cache. In simulation it
        /// returns an empty DGLCycleCutList.
        /// </summary>
        public async Task<DGLCycleCutList> DigitalLending_ListDGLCycleCut(string busClassId)
        {
            // config [ SIM ]
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new DGLCycleCutList() { };
            }

            //--------------------
            try
            {
                var postValues = new Dictionary<string, string>();
                postValues.Add("servicename", "listdglcyclecut");
                postValues.Add("busclassid", busClassId);

                string json = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, postValues, true, true);

                var result = DeserializeObject<DGLCycleCutList>(DGL_GZipDecompress(json));
                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DGLCycleCutList>(ex);
            }
        }

        /// <summary>
        /// The promotion list takes no parameters; servicename is the only field sent.
        /// </summary>
        public async Task<DGLPromotionZENVAROList> DigitalLending_ListPromotion()
        {
            // config [ SIM ]
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new DGLPromotionZENVAROList() { };
            }

            //--------------------
            try
            {
                var postValues = new Dictionary<string, string>();
                postValues.Add("servicename", "listpromotiondgl");

                string json = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, postValues, true, true);

                // The reply goes through the same decompression as the other lists and is returned
                // uncached.
                var result = DeserializeObject<DGLPromotionZENVAROList>(DGL_GZipDecompress(json));
                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DGLPromotionZENVAROList>(ex);
            }
        }

        /// <summary>
        /// Simulation returns before the cache check, so sim mode neither reads nor fills
        /// cachedDGLSupCardPercentList.
        /// </summary>
        public async Task<DGLSupCardPercentList> DigitalLending_ListDGLSupCardPercent()
        {
            // config [ SIM ]
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new DGLSupCardPercentList() { };
            }

            //--------------------
            if (cachedDGLSupCardPercentList != null && cachedDGLSupCardPercentList.SupCardPercent != null && cachedDGLSupCardPercentList.SupCardPercent.Count > 0)
            {
                // This cache has no key. Once a non-empty list is stored, every later call returns
                // it without a request, and nothing in this file clears it.
                return cachedDGLSupCardPercentList;
            }

            //--------------------
            try
            {
                var postValues = new Dictionary<string, string>();
                postValues.Add("servicename", "listdglsupcardpercent");
                // The busclassid field is always present in this form with a null value.
                postValues.Add("busclassid", null);

                string json = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, postValues, true, true);

                var result = DeserializeObject<DGLSupCardPercentList>(DGL_GZipDecompress(json));

                // --------------------
                if (!result.IsError() && result.SupCardPercent != null && result.SupCardPercent.Count > 0)
                {
                    // Only a non-error, non-empty reply is stored, so failed or empty replies are
                    // requested again on the next call.
                    cachedDGLSupCardPercentList = result;
                }
                // --------------------
                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DGLSupCardPercentList>(ex);
            }
        }

        /// <summary>
        /// Sends an image to the signature check for applyType and the current customer. In
        /// simulation every detection flag is true and the embedded upload record reports ErrorCode
        /// "0000".
        /// </summary>
        public async Task<DGLSignatureCheckEntity> DigitalLending_SignatureCheck(int applyType, byte[] imageBytes)
        {
            // config [ SIM ]
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new DGLSignatureCheckEntity()
                {
                    SignatureBoxDetected = true,
                    HasSignature = true,
                    TopLeftTriangleDetected = true,
                    BottomRightTriangleDetected = true,
                    UploadFile = new DGLUploadFilesEntity()
                    {
                        ErrorCode = "0000",
                        ErrorMessage = "Success",
                        Filename = "Simulation.jpg",
                        Extension = "jpg",
                        Fullpath = @"Mode-Simulation\Simulation.jpg"
                    }
                };
            }

            try
            {
                // Convert.ToBase64String throws ArgumentNullException for null input, and that
                // exception is caught below. Base64 writes 4 characters for every 3 bytes, so a
                // 300,000-byte image is sent as 400,000 characters.
                string image64 = System.Convert.ToBase64String(imageBytes);

                var postValues = new Dictionary<string, string>();
                postValues.Add("servicename", "signaturecheck");
                postValues.Add("applytype", applyType.ToString(@"#0"));
                // The customer id is read from the shared PrinoMex.Current.Connection at call
                // time, not passed in by the caller.
                postValues.Add("custid", PrinoMex.Current.Connection.CustomerID);
                postValues.Add("image64", image64);
                string json = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, postValues, true, true);

                // There is no decompression step here: the reply is parsed as plain JSON, as with
                // every upload, draft, NCB, OTP and apply reply in this file.
                var result = DeserializeObject<DGLSignatureCheckEntity>(json);
                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DGLSignatureCheckEntity>(ex);
            }
        }

        public async Task<DGLUploadFilesEntity> DigitalLending_UploadFiles(int applyType, byte[] fileBytes, string extension = "jpg")
        {
            // config [ SIM ]
            if (PrinoMex.Current.Mode == "sim")
            {
                // Simulation echoes extension exactly as passed, while the real request lowercases
                // it. With "JPG", sim returns "Simulation.JPG" but the form carries "jpg".
                await Task.Delay(1000);
                return new DGLUploadFilesEntity()
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    Filename = "Simulation." + extension,
                    Extension = extension,
                    Fullpath = @"Mode-Simulation\Simulation." + extension
                };
            }

            try
            {
                // A null fileBytes throws inside the try and comes back as an error result rather
                // than sending an empty file.
                string file64 = System.Convert.ToBase64String(fileBytes);

                var postValues = new Dictionary<string, string>();
                postValues.Add("servicename", "uploadfiles");
                postValues.Add("applytype", applyType.ToString(@"#0"));
                postValues.Add("custid", PrinoMex.Current.Connection.CustomerID);
                postValues.Add("file64", file64);
                // ToLower uses the current culture. A null extension throws
                // NullReferenceException, which the catch below converts.
                postValues.Add("extension", extension.ToLower());
                string json = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, postValues, true, true);

                var result = DeserializeObject<DGLUploadFilesEntity>(json);
                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DGLUploadFilesEntity>(ex);
            }
        }

        /// <summary>
        /// Saves one file of a draft, identified by draftId, sequence and docCode, together with
        /// the product and latest save point.
        /// </summary>
        public async Task<ResultEntity> DigitalLending_SaveDraftImage(int applyType, int productId, int latestSavePoint, string draftId, byte[] fileBytes, int sequence, string docCode, string ncbRefno)
        {
            // config [ SIM ]
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // postFix is a 14-digit local timestamp used in both parts of ResultValue. The
                // value has the form "SIM<stamp>|Simulation<stamp>.jpg", split by a pipe.
                string postFix = DateTime.Now.ToString(@"yyyyMMddHHmmss");
                return new ResultEntity()
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    ResultValue = "SIM" + postFix + "|Simulation" + postFix + ".jpg",
                };
            }

            try
            {
                // Unlike the upload and signature methods, a null fileBytes is accepted here and
                // sends a null file64 instead of throwing.
                string file64 = fileBytes == null ? null : System.Convert.ToBase64String(fileBytes);

                var postValues = new Dictionary<string, string>();
                postValues.Add("servicename", "dglsavedraftimage");
                postValues.Add("applytype", applyType.ToString(@"#0"));
                postValues.Add("custid", PrinoMex.Current.Connection.CustomerID);
                // productId, latestSavePoint and sequence all use "#0", so a sequence of 3 is sent
                // as "3".
                postValues.Add("productid", productId.ToString(@"#0"));
                postValues.Add("latestsavepoint", latestSavePoint.ToString(@"#0"));
                postValues.Add("draftid", draftId);
                postValues.Add("file64", file64);
                postValues.Add("sequence", sequence.ToString(@"#0"));
                postValues.Add("doccode", docCode);
                postValues.Add("ncbrefno", ncbRefno);

                string json = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, postValues, true, true);

                var result = DeserializeObject<ResultEntity>(json);
                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }
        /// <summary>
        /// This overload fills ncbRefno with an empty string rather than null, so the ncbrefno
        /// field always carries a non-null value.
        /// </summary>
        public async Task<ResultEntity> DigitalLending_SaveDraftImage(int applyType, int productId, int latestSavePoint, string draftId, byte[] fileBytes, int sequence, string docCode)
        {
            // The delegated call does all the work, including the simulation short-circuit and the
            // exception conversion.
            return await DigitalLending_SaveDraftImage(applyType, productId, latestSavePoint, draftId, fileBytes, sequence, docCode, "");
        }

        /// <summary>
        /// Deletes a draft by sending draftId together with the customer id read from the shared
        /// connection.
        /// </summary>
        public async Task<ResultEntity> DigitalLending_DeleteDraft(string draftId)
        {
            // config [ SIM ]
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity()
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };
            }

            try
            {
                var postValues = new Dictionary<string, string>();
                postValues.Add("servicename", "dgldeletedraft");
                postValues.Add("custid", PrinoMex.Current.Connection.CustomerID);
                postValues.Add("draftid", draftId);
                string json = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, postValues, true, true);

                var result = DeserializeObject<ResultEntity>(json);
                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Requests NCB data with servicename as the only field. Simulation returns a success
        /// entity with the running id "SIM-REF000001" and fixed terms strings.
        /// </summary>
        public async Task<NCBEntity> DigitalLending_GetNCBData()
        {
            // config [ SIM ]
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new NCBEntity()
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    NCBRunningID = "SIM-REF000001",
                    NCBTermsTH = "https://www.google.co.th",
                    NCBTermsEN = "https://www.google.com"
                };
            }

            try
            {
                var postValues = new Dictionary<string, string>();
                postValues.Add("servicename", "dglgetncbdata");

                string json = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, postValues, true, true);

                var result = DeserializeObject<NCBEntity>(json);
                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<NCBEntity>(ex);
            }
        }

        /// <summary>
        /// This is the same as DigitalLending_GetNCBData except for the servicename, and it returns
        /// the same simulation object.
        /// </summary>
        public async Task<NCBEntity> DigitalLending_GetNCBAYCAPData()
        {
            // config [ SIM ]
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new NCBEntity()
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    NCBRunningID = "SIM-REF000001",
                    NCBTermsTH = "https://www.google.co.th",
                    NCBTermsEN = "https://www.google.com"
                };
            }

            try
            {
                var postValues = new Dictionary<string, string>();
                postValues.Add("servicename", "dglgetncbaycapdata");

                string json = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, postValues, true, true);

                var result = DeserializeObject<NCBEntity>(json);
                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<NCBEntity>(ex);
            }
        }

        /// <summary>
        /// Requests an OTP for applyType. The form carries only servicename and applytype, with no
        /// customer id or phone field.
        /// </summary>
        public async Task<ResultEntity> DigitalLending_GetOTP(int applyType)
        {
            // config [ SIM ]
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity()
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };
            }

            try
            {
                var postValues = new Dictionary<string, string>();
                postValues.Add("servicename", "dglgetotp");
                postValues.Add("applytype", applyType.ToString(@"#0"));
                
                string json = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, postValues, true, true);

                var result = DeserializeObject<ResultEntity>(json);
                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Submits a loan application confirmed by OTP, with the NCB consent flag and the full
        /// request model.
        /// </summary>
        public async Task<ResultEntity> DigitalLending_ApplyLoanConfirmOTP(int applyType, string otpPassword, string otpRefno, DGLRequestLoanTempEntity dataModel, bool ncbAccepted)
        {
            // config [ SIM ]
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity()
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };
            }

            try
            {
                // The model is serialized with Newtonsoft.Json and compressed by DGL_GZipCompress.
                // The resulting bytes are Base64-encoded into data64 so that they fit in a string
                // form field.
                string jsonModel = Newtonsoft.Json.JsonConvert.SerializeObject(dataModel);
                string data64 = System.Convert.ToBase64String(DGL_GZipCompress(jsonModel));

                var postValues = new Dictionary<string, string>();
                postValues.Add("servicename", "dglapplyloanconfirmotp");
                postValues.Add("applytype", applyType.ToString(@"#0"));
                postValues.Add("otppassword", otpPassword);
                postValues.Add("otprefno", otpRefno);
                // The literals "true" and "false" are written out because bool.ToString() would
                // give "True" or "False".
                postValues.Add("ncbaccepted", ncbAccepted ? "true" : "false");
                postValues.Add("data64", data64);

                string json = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, postValues, true, true);

                var result = DeserializeObject<ResultEntity>(json);
                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Submits a loan application with the same data64 packing but without OTP or consent
        /// fields.
        /// </summary>
        public async Task<ResultEntity> DigitalLending_ApplyLoan(int applyType, DGLRequestLoanTempEntity dataModel)
        {
            // config [ SIM ]
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity()
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };
            }

            try
            {
                // A null dataModel still serializes, producing the JSON text null, which is then
                // compressed and encoded like any model.
                string jsonModel = Newtonsoft.Json.JsonConvert.SerializeObject(dataModel);
                string data64 = System.Convert.ToBase64String(DGL_GZipCompress(jsonModel));

                var postValues = new Dictionary<string, string>();
                postValues.Add("servicename", "dglapplyloan");
                postValues.Add("applytype", applyType.ToString(@"#0"));
                postValues.Add("data64", data64);

                string json = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, postValues, true, true);

                var result = DeserializeObject<ResultEntity>(json);
                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Same flow as the loan OTP confirmation, but it carries a DGLRequestCreditCardTempEntity
        /// and uses the "dglapplyaycapconfirmotp" operation.
        /// </summary>
        public async Task<ResultEntity> DigitalLending_ApplyZENVAROConfirmOTP(int applyType, string otpPassword, string otpRefno, DGLRequestCreditCardTempEntity dataModel, bool ncbAccepted)
        {
            // config [ SIM ]
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity()
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };
            }

            try
            {
                // Packing matches the loan methods: JSON, then DGL_GZipCompress, then Base64 in
                // data64.
                string jsonModel = Newtonsoft.Json.JsonConvert.SerializeObject(dataModel);
                string data64 = System.Convert.ToBase64String(DGL_GZipCompress(jsonModel));

                var postValues = new Dictionary<string, string>();
                postValues.Add("servicename", "dglapplyaycapconfirmotp");
                postValues.Add("applytype", applyType.ToString(@"#0"));
                postValues.Add("otppassword", otpPassword);
                postValues.Add("otprefno", otpRefno);
                postValues.Add("ncbaccepted", ncbAccepted ? "true" : "false");
                postValues.Add("data64", data64);

                string json = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, postValues, true, true);

                var result = DeserializeObject<ResultEntity>(json);
                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// This takes OTP fields but no consent flag, unlike
        /// DigitalLending_ApplyZENVAROConfirmOTP.
        /// </summary>
        public async Task<ResultEntity> DigitalLending_ApplyZENVARO(int applyType, string otpPassword, string otpRefno, DGLRequestCreditCardTempEntity dataModel)
        {
            // config [ SIM ]
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity()
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };
            }

            try
            {
                // The model is packed into data64 exactly as in the other apply methods.
                string jsonModel = Newtonsoft.Json.JsonConvert.SerializeObject(dataModel);
                string data64 = System.Convert.ToBase64String(DGL_GZipCompress(jsonModel));

                var postValues = new Dictionary<string, string>();
                postValues.Add("servicename", "dglapplyaycap");
                postValues.Add("applytype", applyType.ToString(@"#0"));
                postValues.Add("otppassword", otpPassword);
                postValues.Add("otprefno", otpRefno);
                postValues.Add("data64", data64);

                string json = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, postValues, true, true);

                var result = DeserializeObject<ResultEntity>(json);
                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Checks application status by bayrefid for applyType. In simulation it returns a success
        /// result without using either argument.
        /// </summary>
        public async Task<ResultEntity> DigitalLending_CheckStatusApplyZENVARO(int applyType, string bayrefid)
        {
            // config [ SIM ]
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity()
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };
            }

            try
            {
                var postValues = new Dictionary<string, string>();
                postValues.Add("servicename", "checkappstatus");
                // Form keys are sent exactly as written, and this method spells the key
                // "applyType" with a capital T, unlike the other methods here.
                postValues.Add("applyType", applyType.ToString(@"#0"));
                postValues.Add("bayrefid", bayrefid);

                string json = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, postValues, true, true);

                // The reply is parsed directly into a ResultEntity with no decompression.
                var result = DeserializeObject<ResultEntity>(json);
                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }
    }
}
