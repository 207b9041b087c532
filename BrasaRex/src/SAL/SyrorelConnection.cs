/*
 * Wraps a set of remote lending service calls and maps each JSON reply onto a DTO. Each method
 * first checks PrinoMex.Current.Mode for "sim" and returns canned data without any request.
 * Otherwise it fills a parameter dictionary and sends it, either through SendJsonRequestAsync to
 * URL_DGL_AUTO_SERVICE or through SendRequestAsync to URL_DIGITALLENDING_SERVICE. Some replies are
 * first unpacked with DGL_GZipDecompress, and every reply is parsed with DeserializeObject. The
 * address tree, master data and bank list are kept in instance fields after a good reply and
 * handed back on later calls. Exceptions from sending or parsing are caught and turned into a
 * return value.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;

using BrasaRex.ExtensionMethod;
using BrasaRex.DTO;
using BrasaRex.DTO.Car4Cash;
using BrasaRex.Views.MainPageMenu;
using System.IO.Compression;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Views.DigitalLending.Car4Cash;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        #region Digital Lending

        #region Car4Cash

        /// <summary>
        /// Sends applicant names, ID card, requested amount, term, installment and interest rate to
        /// the GenDraftID service and returns the parsed ResultEntity. Each value goes under a key
        /// equal to its parameter name, so renaming a key changes what the server receives.
        /// </summary>
        public async Task<ResultEntity> C4CGetDraftID(
            string IDCard, 
            string firstName, 
            string lastName,
            double carRequestAmount,
            string carTerm,
            double carInstallment,
            double carInterestRate)
        {
            DateTime startTime = DateTime.Now;

            // The simulation branch sits before the try block, so nothing in it is covered by the
            // catch below.
            if (PrinoMex.Current.Mode == "sim")
            {
                // The one-second delay keeps the simulated call awaited and about as slow as a
                // real request.
                await Task.Delay(1000);

                // The string is returned as ResultValue with ErrorCode "0000" and Result true, so
                // callers see a successful reply carrying a fixed identifier string.
                const string jsonSimData = "DF20190800016";

                return new ResultEntity
                {
                    ErrorCode = "0000",
                    ErrorMessage = "",
                    Result = true,
                    ResultValue = jsonSimData,
                };
            }

            // Everything from here runs inside try, so a failure in the request or in parsing ends
            // in the catch's return value instead of propagating.
            try
            {

                // On the JSON endpoint the service name is passed as its own argument to
                // SendJsonRequestAsync rather than as an entry in the parameter dictionary.
                string serviceName = "GenDraftID";
                // Values are typed object, so the three amounts are handed over as doubles and
                // carTerm as a string, each keeping its own type.
                IDictionary<string, object> paramList = new Dictionary<string, object>();
                paramList.Add("IDCard", IDCard);
                paramList.Add("firstName", firstName);
                paramList.Add("lastName", lastName);
                paramList.Add("carRequestAmount", carRequestAmount);
                paramList.Add("carTerm", carTerm);
                paramList.Add("carInstallment", carInstallment);
                paramList.Add("carInterestRate", carInterestRate);

                // Every real request in this file passes checkNetworkOnline and useTokenResult as
                // true, so a call added here matches the others by doing the same.
                string strResult = await SendJsonRequestAsync(
                    URL_DGL_AUTO_SERVICE,
                    serviceName,
                    paramList,
                    checkNetworkOnline: true,
                    useTokenResult: true);

                // This reply is parsed directly as a ResultEntity with no GZip decompression,
                // unlike the address and master-data replies.
                var value = DeserializeObject<ResultEntity>(strResult);

                return value;
            }
            catch (System.Exception ex)
            {
                // This method returns null on any exception instead of building a result through
                // CreateResultFromException as the others do, so callers must null-check before
                // reading ErrorCode or ResultValue.
                return null;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Returns the whole province, district, sub-district and zip-code tree in one call. After
        /// the first non-error reply with at least one province, later calls are served from
        /// cachedC4CAddressValueList. The request goes through SendRequestAsync with string
        /// parameters, and the reply is GZip-decompressed before parsing.
        /// </summary>
        public async Task<DGLProvinceList> C4CListDGLAddressValue()
        {
            // The simulated tree is returned before the cache check, so simulation mode neither
            // reads nor fills cachedC4CAddressValueList.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // Each level holds a single entry with TotalRecord 1. Each child repeats its
                // parent's IDs: ProvinceId 10 appears in the district and zip code, DistrictId
                // 00009 in the sub-district and zip code, and SubDistrictId 0000007500 in the zip
                // code. Lookups that join the levels by ID therefore still find a match.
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
                                                               SubDistrictDescEn = "พระขโนง",
                                                           }
                                                       },
                                                   },
                                               },
                                           },
                                       },
                                   },
                               },
                           },
                       },
                   },
                };
            }

            // A cached tree is used only when it has at least one province; a null or empty cache
            // falls through to a fresh request. Two calls that start before the first reply
            // arrives each send their own request, and the later successful reply is the one left
            // in the cache.
            if (cachedC4CAddressValueList != null &&
                cachedC4CAddressValueList.Provinces != null &&
                cachedC4CAddressValueList.Provinces.Count > 0)
            {
                return cachedC4CAddressValueList;
            }

            DateTime startTime = DateTime.Now;

            try
            {
                // This endpoint takes the service name inside the dictionary under the key
                // servicename, and every value is a string.
                IDictionary<string, string> paramList = new Dictionary<string, string>();
                paramList.Add("servicename", "listdgladdressvalue");
                paramList.Add("applytype", "0");
                // Dictionary accepts a null value, so provinceid is added with null rather than
                // left out; how SendRequestAsync encodes it decides what reaches the server.
                // Because Add is used, adding the same key twice would throw.
                paramList.Add("provinceid", null);

                string strResult = await SendRequestAsync(
                    URL_DIGITALLENDING_SERVICE,
                    paramList,
                    checkNetworkOnline: true,
                    useTokenResult: true);

                // The reply string goes through DGL_GZipDecompress before parsing. If
                // decompression or parsing throws, the catch builds the result instead.
                DGLProvinceList DGLProvinceList = DeserializeObject<DGLProvinceList>(DGL_GZipDecompress(strResult));

                // Only a reply that is not an error and has at least one province is cached. An
                // error or empty reply is still returned to the caller, and the next call asks the
                // server again.
                if (DGLProvinceList.IsError() == false &&
                    DGLProvinceList.Provinces != null && DGLProvinceList.Provinces.Count > 0)
                {
                    cachedC4CAddressValueList = DGLProvinceList;
                }

                return DGLProvinceList;

            }
            catch (System.Exception ex)
            {
                // CreateResultFromException builds a DGLProvinceList from the exception, so
                // callers get the same type back on failure; nothing is cached on this path.
                return await CreateResultFromException<DGLProvinceList>(ex, false);
            }
            finally
            {

            }
        }

        /// <summary>
        /// Fetches the province list with service name listdglprovince. It uses the same
        /// string-parameter request and GZip decompression as C4CListDGLAddressValue but keeps no
        /// cache, so every call outside simulation mode goes to the server.
        /// </summary>
        public async Task<DGLProvinceList> C4CListDGLProvince()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);

                // In simulation mode the result is a new DGLProvinceList with no properties set by
                // this code, so callers see no provinces.
                return new DGLProvinceList();
            }

            DateTime startTime = DateTime.Now;

            try
            {
                // The parameters match the address-tree request apart from the service name:
                // applytype 0 and a null provinceid.
                IDictionary<string, string> paramList = new Dictionary<string, string>();
                paramList.Add("servicename", "listdglprovince");
                paramList.Add("applytype", "0");
                paramList.Add("provinceid", null);

                string strResult = await SendRequestAsync(
                    URL_DIGITALLENDING_SERVICE,
                    paramList,
                    checkNetworkOnline: true,
                    useTokenResult: true);


                // The decompressed reply is returned as parsed, without the error and emptiness
                // checks the cached calls make.
                var value = DeserializeObject<DGLProvinceList>(DGL_GZipDecompress(strResult));


                return value;
            }
            catch (System.Exception ex)
            {
                // Failures come back as a DGLProvinceList built by CreateResultFromException, as
                // in the address-tree call.
                return await CreateResultFromException<DGLProvinceList>(ex, false);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Loads named groups of list-of-value entries. The first reply that is not an error and
        /// has at least one group is kept in cashedC4CMasterData and reused on later calls.
        /// </summary>
        public async Task<C4CMasterDataList> C4CMasterData()
        {
            DateTime startTime = DateTime.Now;

            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);

                // The canned JSON holds four groups, each pairing a C4CMasterDataName with
                // C4CMasterDataValue entries that carry type, id, order and two name fields, and
                // it sets IsError to false. Several entries share the same C4CLovOrder, so sorting
                // by order alone does not give a unique sequence.
                const string jsonSimData = "{\"C4CMasterData\":[{\"C4CMasterDataID\":\"1\",\"C4CMasterDataName\":\"ADDRESS_TYPE\",\"C4CMasterDataValue\":[{\"C4CLovType\":\"ADDRESS_TYPE\",\"C4CLovId\":1,\"C4CLovOrder\":1,\"C4CLovNameEN\":\"บ้านตนเอง\",\"C4CLovNameTH\":\"บ้านตนเอง\",\"C4CLovDescription\":null},{\"C4CLovType\":\"ADDRESS_TYPE\",\"C4CLovId\":2,\"C4CLovOrder\":2,\"C4CLovNameEN\":\"บ้านพ่อแม่\",\"C4CLovNameTH\":\"บ้านพ่อแม่\",\"C4CLovDescription\":null},{\"C4CLovType\":\"ADDRESS_TYPE\",\"C4CLovId\":3,\"C4CLovOrder\":3,\"C4CLovNameEN\":\"บ้านพักสวัสดิการ\",\"C4CLovNameTH\":\"บ้านพักสวัสดิการ\",\"C4CLovDescription\":null},{\"C4CLovType\":\"ADDRESS_TYPE\",\"C4CLovId\":4,\"C4CLovOrder\":4,\"C4CLovNameEN\":\"บ้านเช่า\",\"C4CLovNameTH\":\"บ้านเช่า\",\"C4CLovDescription\":null},{\"C4CLovType\":\"ADDRESS_TYPE\",\"C4CLovId\":5,\"C4CLovOrder\":5,\"C4CLovNameEN\":\"บ้านติดภาระสินเชื่อ\",\"C4CLovNameTH\":\"บ้านติดภาระสินเชื่อ\",\"C4CLovDescription\":null}]},{\"C4CMasterDataID\":\"2\",\"C4CMasterDataName\":\"OCCUPATION\",\"C4CMasterDataValue\":[{\"C4CLovType\":\"OCCUPATION\",\"C4CLovId\":1,\"C4CLovOrder\":1,\"C4CLovNameEN\":\"ข้าราชการ,พนักงานรัฐวิสาหกิจ\",\"C4CLovNameTH\":\"ข้าราชการ,พนักงานรัฐวิสาหกิจ\",\"C4CLovDescription\":null},{\"C4CLovType\":\"OCCUPATION\",\"C4CLovId\":6,\"C4CLovOrder\":2,\"C4CLovNameEN\":\"พนักงานเอกชน(ประจำ)\",\"C4CLovNameTH\":\"พนักงานเอกชน(ประจำ)\",\"C4CLovDescription\":null},{\"C4CLovType\":\"OCCUPATION\",\"C4CLovId\":7,\"C4CLovOrder\":4,\"C4CLovNameEN\":\"อาชีพอิสระ\",\"C4CLovNameTH\":\"อาชีพอิสระ\",\"C4CLovDescription\":null},{\"C4CLovType\":\"OCCUPATION\",\"C4CLovId\":11,\"C4CLovOrder\":7,\"C4CLovNameEN\":\"อื่นๆ\",\"C4CLovNameTH\":\"อื่นๆ\",\"C4CLovDescription\":null},{\"C4CLovType\":\"OCCUPATION\",\"C4CLovId\":8,\"C4CLovOrder\":9,\"C4CLovNameEN\":\"แพทย์\",\"C4CLovNameTH\":\"แพทย์\",\"C4CLovDescription\":null},{\"C4CLovType\":\"OCCUPATION\",\"C4CLovId\":9,\"C4CLovOrder\":9,\"C4CLovNameEN\":\"วิศวกร,สถาปนิก\",\"C4CLovNameTH\":\"วิศวกร,สถาปนิก\",\"C4CLovDescription\":null},{\"C4CLovType\":\"OCCUPATION\",\"C4CLovId\":10,\"C4CLovOrder\":9,\"C4CLovNameEN\":\"ผู้พิพากษา,อัยการ\",\"C4CLovNameTH\":\"ผู้พิพากษา,อัยการ\",\"C4CLovDescription\":null},{\"C4CLovType\":\"OCCUPATION\",\"C4CLovId\":2,\"C4CLovOrder\":10,\"C4CLovNameEN\":\"ทหาร,ตำรวจ\",\"C4CLovNameTH\":\"ทหาร,ตำรวจ\",\"C4CLovDescription\":null},{\"C4CLovType\":\"OCCUPATION\",\"C4CLovId\":3,\"C4CLovOrder\":10,\"C4CLovNameEN\":\"ทนาย\",\"C4CLovNameTH\":\"ทนาย\",\"C4CLovDescription\":null},{\"C4CLovType\":\"OCCUPATION\",\"C4CLovId\":4,\"C4CLovOrder\":10,\"C4CLovNameEN\":\"นักการเมือง\",\"C4CLovNameTH\":\"นักการเมือง\",\"C4CLovDescription\":null},{\"C4CLovType\":\"OCCUPATION\",\"C4CLovId\":5,\"C4CLovOrder\":11,\"C4CLovNameEN\":\"ลูกจ้างชั่วคราว\",\"C4CLovNameTH\":\"ลูกจ้างชั่วคราว\",\"C4CLovDescription\":null}]},{\"C4CMasterDataID\":\"3\",\"C4CMasterDataName\":\"BUSINESS_YEAR\",\"C4CMasterDataValue\":[{\"C4CLovType\":\"BUSINESS_YEARS\",\"C4CLovId\":98,\"C4CLovOrder\":0,\"C4CLovNameEN\":\"น้อยกว่า1ปี\",\"C4CLovNameTH\":\"น้อยกว่า1ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"BUSINESS_YEARS\",\"C4CLovId\":1,\"C4CLovOrder\":1,\"C4CLovNameEN\":\"1ปี\",\"C4CLovNameTH\":\"1ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"BUSINESS_YEARS\",\"C4CLovId\":2,\"C4CLovOrder\":2,\"C4CLovNameEN\":\"2ปี\",\"C4CLovNameTH\":\"2ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"BUSINESS_YEARS\",\"C4CLovId\":3,\"C4CLovOrder\":3,\"C4CLovNameEN\":\"3ปี\",\"C4CLovNameTH\":\"3ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"BUSINESS_YEARS\",\"C4CLovId\":4,\"C4CLovOrder\":4,\"C4CLovNameEN\":\"4ปี\",\"C4CLovNameTH\":\"4ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"BUSINESS_YEARS\",\"C4CLovId\":5,\"C4CLovOrder\":5,\"C4CLovNameEN\":\"5ปี\",\"C4CLovNameTH\":\"5ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"BUSINESS_YEARS\",\"C4CLovId\":6,\"C4CLovOrder\":6,\"C4CLovNameEN\":\"6ปี\",\"C4CLovNameTH\":\"6ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"BUSINESS_YEARS\",\"C4CLovId\":7,\"C4CLovOrder\":7,\"C4CLovNameEN\":\"7ปี\",\"C4CLovNameTH\":\"7ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"BUSINESS_YEARS\",\"C4CLovId\":8,\"C4CLovOrder\":8,\"C4CLovNameEN\":\"8ปี\",\"C4CLovNameTH\":\"8ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"BUSINESS_YEARS\",\"C4CLovId\":9,\"C4CLovOrder\":9,\"C4CLovNameEN\":\"9ปี\",\"C4CLovNameTH\":\"9ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"BUSINESS_YEARS\",\"C4CLovId\":10,\"C4CLovOrder\":10,\"C4CLovNameEN\":\"10ปี\",\"C4CLovNameTH\":\"10ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"BUSINESS_YEARS\",\"C4CLovId\":11,\"C4CLovOrder\":11,\"C4CLovNameEN\":\"11ปี\",\"C4CLovNameTH\":\"11ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"BUSINESS_YEARS\",\"C4CLovId\":12,\"C4CLovOrder\":12,\"C4CLovNameEN\":\"12ปี\",\"C4CLovNameTH\":\"12ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"BUSINESS_YEARS\",\"C4CLovId\":13,\"C4CLovOrder\":13,\"C4CLovNameEN\":\"13ปี\",\"C4CLovNameTH\":\"13ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"BUSINESS_YEARS\",\"C4CLovId\":14,\"C4CLovOrder\":14,\"C4CLovNameEN\":\"14ปี\",\"C4CLovNameTH\":\"14ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"BUSINESS_YEARS\",\"C4CLovId\":99,\"C4CLovOrder\":99,\"C4CLovNameEN\":\"15ปีขึ้นไป\",\"C4CLovNameTH\":\"15ปีขึ้นไป\",\"C4CLovDescription\":null}]},{\"C4CMasterDataID\":\"4\",\"C4CMasterDataName\":\"WORK_YEARS\",\"C4CMasterDataValue\":[{\"C4CLovType\":\"WORK_YEARS\",\"C4CLovId\":98,\"C4CLovOrder\":0,\"C4CLovNameEN\":\"น้อยกว่า1ปี\",\"C4CLovNameTH\":\"น้อยกว่า1ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"WORK_YEARS\",\"C4CLovId\":1,\"C4CLovOrder\":1,\"C4CLovNameEN\":\"1ปี\",\"C4CLovNameTH\":\"1ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"WORK_YEARS\",\"C4CLovId\":2,\"C4CLovOrder\":2,\"C4CLovNameEN\":\"2ปี\",\"C4CLovNameTH\":\"2ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"WORK_YEARS\",\"C4CLovId\":3,\"C4CLovOrder\":3,\"C4CLovNameEN\":\"3ปี\",\"C4CLovNameTH\":\"3ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"WORK_YEARS\",\"C4CLovId\":4,\"C4CLovOrder\":4,\"C4CLovNameEN\":\"4ปี\",\"C4CLovNameTH\":\"4ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"WORK_YEARS\",\"C4CLovId\":5,\"C4CLovOrder\":5,\"C4CLovNameEN\":\"5ปี\",\"C4CLovNameTH\":\"5ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"WORK_YEARS\",\"C4CLovId\":6,\"C4CLovOrder\":6,\"C4CLovNameEN\":\"6ปี\",\"C4CLovNameTH\":\"6ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"WORK_YEARS\",\"C4CLovId\":7,\"C4CLovOrder\":7,\"C4CLovNameEN\":\"7ปี\",\"C4CLovNameTH\":\"7ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"WORK_YEARS\",\"C4CLovId\":8,\"C4CLovOrder\":8,\"C4CLovNameEN\":\"8ปี\",\"C4CLovNameTH\":\"8ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"WORK_YEARS\",\"C4CLovId\":9,\"C4CLovOrder\":9,\"C4CLovNameEN\":\"9ปี\",\"C4CLovNameTH\":\"9ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"WORK_YEARS\",\"C4CLovId\":10,\"C4CLovOrder\":10,\"C4CLovNameEN\":\"10ปี\",\"C4CLovNameTH\":\"10ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"WORK_YEARS\",\"C4CLovId\":11,\"C4CLovOrder\":11,\"C4CLovNameEN\":\"11ปี\",\"C4CLovNameTH\":\"11ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"WORK_YEARS\",\"C4CLovId\":12,\"C4CLovOrder\":12,\"C4CLovNameEN\":\"12ปี\",\"C4CLovNameTH\":\"12ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"WORK_YEARS\",\"C4CLovId\":13,\"C4CLovOrder\":13,\"C4CLovNameEN\":\"13ปี\",\"C4CLovNameTH\":\"13ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"WORK_YEARS\",\"C4CLovId\":14,\"C4CLovOrder\":14,\"C4CLovNameEN\":\"14ปี\",\"C4CLovNameTH\":\"14ปี\",\"C4CLovDescription\":null},{\"C4CLovType\":\"WORK_YEARS\",\"C4CLovId\":99,\"C4CLovOrder\":99,\"C4CLovNameEN\":\"15ปีขึ้นไป\",\"C4CLovNameTH\":\"15ปีขึ้นไป\",\"C4CLovDescription\":null}]}],\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}";

                // The canned text is parsed with the same DeserializeObject call as a real reply,
                // so a mismatch between it and C4CMasterDataList shows up in simulation mode as
                // well.
                var testReturn = DeserializeObject<C4CMasterDataList>(jsonSimData);
                return testReturn;

            }

            // Unlike the address tree, this cache is reused whenever it is non-null. In this file
            // it is only assigned after a reply that is not an error and has at least one group.
            if (cashedC4CMasterData != null)
            {
                return cashedC4CMasterData;
            }

            try
            {
                // The dictionary stays empty, so the service name alone selects the data.
                string serviceName = "C4CMasterDataList";
                IDictionary<string, object> paramList = new Dictionary<string, object>();

                string strResult = await SendJsonRequestAsync(
                    URL_DGL_AUTO_SERVICE,
                    serviceName,
                    paramList,
                    checkNetworkOnline: true,
                    useTokenResult: true);

                // This is the only reply from the JSON endpoint that is GZip-decompressed before
                // parsing; the other calls to URL_DGL_AUTO_SERVICE here parse the reply string
                // directly.
                C4CMasterDataList c4cMasterData = DeserializeObject<C4CMasterDataList>(DGL_GZipDecompress(strResult));

                // A failed or empty first load is not stored, so it is retried on the next call
                // instead of being served from the cache.
                if (c4cMasterData.IsError() == false &&
                    c4cMasterData.C4CMasterData != null && c4cMasterData.C4CMasterData.Count > 0)
                {
                    cashedC4CMasterData = c4cMasterData;
                }

                return c4cMasterData;

            }
            catch (Exception ex)
            {
                // Failures come back as a C4CMasterDataList built from the exception, and the
                // cache is left as it was.
                return await CreateResultFromException<C4CMasterDataList>(ex, false);
            }
            finally
            {

            }
        }

        /// <summary>
        /// Calls the CheckAccount service with no parameters and returns the reply as a
        /// CustInfoBusEntity. Nothing is cached, so each call outside simulation mode sends a
        /// request.
        /// </summary>
        public async Task<CustInfoBusEntity> C4CCheckAccount()
        {
            DateTime startTime = DateTime.Now;

            // This is the only simulation branch here without a delay. FirstName, LastName,
            // CitizenID, MobileNoOTP, Address and the other fields it sets are all empty strings,
            // so the result is ready at once.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new CustInfoBusEntity
                {
                    FirstName = "",
                    LastName = "",
                    FirstNameEN = "",
                    LastNameEN = "",
                    FirstNameTH = "",
                    LastNameTH = "",
                    CitizenID = "",
                    MobileNoOTP = "",
                    Address = "",
                };
            }

            try
            {
                string serviceName = "CheckAccount";
                IDictionary<string, object> paramList = new Dictionary<string, object>();

                string strResult = await SendJsonRequestAsync(
                    URL_DGL_AUTO_SERVICE,
                    serviceName,
                    paramList,
                    checkNetworkOnline: true,
                    useTokenResult: true);

                // No identifier is sent in paramList, so this method's arguments do not choose
                // which account is checked. The reply is parsed without decompression.
                var value = DeserializeObject<CustInfoBusEntity>(strResult);

                return value;
            }
            catch (Exception ex)
            {
                // Failures come back as a CustInfoBusEntity built from the exception.
                return await CreateResultFromException<CustInfoBusEntity>(ex, false);
            }
            finally
            {

            }
        }


        /// <summary>
        /// Sends a whole Car4CashDetailModel to the AddDropLeadData service as one parameter and
        /// returns the reply as a ResultEntity.
        /// </summary>
        public async Task<ResultEntity> C4CAddDropLead(Car4CashDetailModel car4CashDetailModel)
        {
            DateTime startTime = DateTime.Now;

            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);

                // The canned reply sets IsError to false and Result to the string True. It goes
                // through DeserializeObject like a real reply, so the same conversion into
                // ResultEntity applies.
                const string jsonSimData = "{\"Result\":\"True\",\"CreatedBy\":\"\",\"CreatedDate\":\"2018-10-10T11:26:29.0172944+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2018-10-10T11:26:29.0172944+07:00\",\"EAIErrorCode\":\"NF\",\"ErrorCode\":\"\",\"IsError\":false,\"IsUnsuccessPage\":false}";

                var testReturn = DeserializeObject<ResultEntity>(jsonSimData);
                return testReturn;
            }

            try
            {
                string serviceName = "AddDropLeadData";
                IDictionary<string, object> paramList = new Dictionary<string, object>();
                // The model object itself is the dictionary value, so SendJsonRequestAsync and the
                // model's own shape decide how it is sent. The dictionary also accepts a null
                // model, and this method makes no check of its own.
                paramList.Add("car4CashDetailModel", car4CashDetailModel);

                string strResult = await SendJsonRequestAsync(
                    URL_DGL_AUTO_SERVICE,
                    serviceName,
                    paramList,
                    checkNetworkOnline: true,
                    useTokenResult: true);

                // Parsed directly as a ResultEntity, with no decompression step.
                var value = DeserializeObject<ResultEntity>(strResult);

                return value;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
            finally
            {

            }
        }
        /// <summary>
        /// Sends a draft identifier and an integer save point to the SaveDraft service and returns
        /// the ResultEntity reply. Both values go out as given, with no check here for null, empty
        /// or negative input.
        /// </summary>
        public async Task<ResultEntity> C4CSaveDraftData(string draftID, int lastSavePoint)
        {
            DateTime startTime = DateTime.Now;

            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);

                // This is the same canned reply as in C4CAddDropLead, so the simulated save
                // reports success whatever arguments are passed.
                const string jsonSimData = "{\"Result\":\"True\",\"CreatedBy\":\"\",\"CreatedDate\":\"2018-10-10T11:26:29.0172944+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2018-10-10T11:26:29.0172944+07:00\",\"EAIErrorCode\":\"NF\",\"ErrorCode\":\"\",\"IsError\":false,\"IsUnsuccessPage\":false}";

                var testReturn = DeserializeObject<ResultEntity>(jsonSimData);
                return testReturn;
            }

            try
            {
                string serviceName = "SaveDraft";
                IDictionary<string, object> paramList = new Dictionary<string, object>();
                // lastSavePoint stays an int in the object dictionary, so it is handed to
                // SendJsonRequestAsync as a number rather than as text.
                paramList.Add("draftID", draftID);
                paramList.Add("lastSavePoint", lastSavePoint);

                string strResult = await SendJsonRequestAsync(
                    URL_DGL_AUTO_SERVICE,
                    serviceName,
                    paramList,
                    checkNetworkOnline: true,
                    useTokenResult: true);

                // Like the other ResultEntity calls, the reply is parsed without decompression,
                // and failures go to the catch below.
                var value = DeserializeObject<ResultEntity>(strResult);

                return value;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
            finally
            {

            }
        }



        /// <summary>
        /// Returns the bank list from the C4CBankList service. Once a non-error reply with at least
        /// one bank has been stored in cachedC4CBankList, that list is returned instead.
        /// </summary>
        public async Task<BankList> C4CBankList()
        {
            DateTime startTime = DateTime.Now;

            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);

                // The canned list has the same shape as a real reply: a Bank array of code and
                // name fields, with IsError false. BankCode repeats between entries in this data,
                // so BankCode alone does not pick out a single bank here.
                const string jsonSimData = "{\"Bank\":[{\"BankCode\":\"025\",\"BankIName\":\"FENLAREX\",\"BankNameTh\":\"ธนาคารกรุงศรีอยุธยาจำกัด\",\"BankNameEn\":\"ธนาคารกรุงศรีอยุธยาจำกัด\"},{\"BankCode\":\"002\",\"BankIName\":\"BBL\",\"BankNameTh\":\"ธนาคารกรุงเทพจำกัด\",\"BankNameEn\":\"ธนาคารกรุงเทพจำกัด\"},{\"BankCode\":\"000\",\"BankIName\":\"BTB\",\"BankNameTh\":\"ธนาคารไทยธนาคารจำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารไทยธนาคารจำกัด(มหาชน)\"},{\"BankCode\":\"004\",\"BankIName\":\"KBANK\",\"BankNameTh\":\"ธนาคารกสิกรไทยจำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารกสิกรไทยจำกัด(มหาชน)\"},{\"BankCode\":\"006\",\"BankIName\":\"KTB\",\"BankNameTh\":\"ธนาคารกรุงไทยจำกัด\",\"BankNameEn\":\"ธนาคารกรุงไทยจำกัด\"},{\"BankCode\":\"014\",\"BankIName\":\"SCB\",\"BankNameTh\":\"ธนาคารไทยพาณิชย์จำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารไทยพาณิชย์จำกัด(มหาชน)\"},{\"BankCode\":\"011\",\"BankIName\":\"TMB\",\"BankNameTh\":\"ธนาคารทหารไทยจำกัด\",\"BankNameEn\":\"ธนาคารทหารไทยจำกัด\"},{\"BankCode\":\"000\",\"BankIName\":\"UOB\",\"BankNameTh\":\"ธนาคารยูไนเต็ดโอเวอร์ซีส์(ไทย)จำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารยูไนเต็ดโอเวอร์ซีส์(ไทย)จำกัด(มหาชน)\"},{\"BankCode\":\"065\",\"BankIName\":\"TBANK\",\"BankNameTh\":\"ธนาคารธนชาตจำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารธนชาตจำกัด(มหาชน)\"},{\"BankCode\":\"033\",\"BankIName\":\"GHB\",\"BankNameTh\":\"ธนาคารอาคารสงเคราะห์\",\"BankNameEn\":\"ธนาคารอาคารสงเคราะห์\"},{\"BankCode\":\"030\",\"BankIName\":\"GSB\",\"BankNameTh\":\"ธนาคารออมสิน\",\"BankNameEn\":\"ธนาคารออมสิน\"},{\"BankCode\":\"022\",\"BankIName\":\"CIMB\",\"BankNameTh\":\"ธนาคารซีไอเอ็มบีไทยจำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารซีไอเอ็มบีไทยจำกัด(มหาชน)\"},{\"BankCode\":\"069\",\"BankIName\":\"KK\",\"BankNameTh\":\"ธนาคารเกียรตินาคินจำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารเกียรตินาคินจำกัด(มหาชน)\"},{\"BankCode\":\"017\",\"BankIName\":\"CITI\",\"BankNameTh\":\"ซิตี้แบงค์\",\"BankNameEn\":\"ซิตี้แบงค์\"},{\"BankCode\":\"067\",\"BankIName\":\"TISCO\",\"BankNameTh\":\"ธนาคารทิสโก้จำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารทิสโก้จำกัด(มหาชน)\"},{\"BankCode\":\"031\",\"BankIName\":\"HSBC\",\"BankNameTh\":\"ธนาคารฮ่องกงและเซี่ยงไฮ้แบงกิ้งคอร์ปอเรชั่นจำกัด\",\"BankNameEn\":\"ธนาคารฮ่องกงและเซี่ยงไฮ้แบงกิ้งคอร์ปอเรชั่นจำกัด\"},{\"BankCode\":\"070\",\"BankIName\":\"ICBC\",\"BankNameTh\":\"ธนาคารไอซีบีซี(ไทย)จำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารไอซีบีซี(ไทย)จำกัด(มหาชน)\"},{\"BankCode\":\"073\",\"BankIName\":\"LHBAN\",\"BankNameTh\":\"ธนาคารแลนด์แอนด์เฮ้าส์จำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารแลนด์แอนด์เฮ้าส์จำกัด(มหาชน)\"}],\"TotalRecord\":25,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}";

                // Returned before the cache check, so simulation mode leaves cachedC4CBankList
                // untouched.
                var testReturn = DeserializeObject<BankList>(jsonSimData);
                return testReturn;
            }

            // Any non-null cached list is returned. In this file the field is only set by the
            // assignment below.
            if (cachedC4CBankList != null)
            {
                return cachedC4CBankList;
            }

            try
            {
                string serviceName = "C4CBankList";
                IDictionary<string, object> paramList = new Dictionary<string, object>();

                string strResult = await SendJsonRequestAsync(
                    URL_DGL_AUTO_SERVICE,
                    serviceName,
                    paramList,
                    checkNetworkOnline: true,
                    useTokenResult: true);

                // Parsed directly without GZip decompression, unlike the master-data reply from
                // the same endpoint.
                var value = DeserializeObject<BankList>(strResult);

                // A reply with an error or with no banks is still returned but not cached, so the
                // next call asks the server again.
                if (value.IsError() == false && value.Bank != null && value.Bank.Count > 0)
                {
                    cachedC4CBankList = value;
                }

                return value;
            }
            catch (Exception ex)
            {
                // Failures come back as a BankList built from the exception, and any cached list
                // stays in place.
                return await CreateResultFromException<BankList>(ex, false);
            }
            finally
            {

            }
        }
        #endregion

        #endregion

    }
}
