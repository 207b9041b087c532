/*
 * Wraps five JSON service calls to the e-signature endpoint behind one pattern: when
 * PrinoMex.Current.Mode is "sim", each method waits a fixed delay and returns a canned result
 * without touching the network. Otherwise it builds a string-keyed parameter dictionary, posts it
 * through SendJsonRequestAsync to URL_ESIGNATURE_SERVICE under an api name, and deserializes the
 * JSON reply into the return type. Any exception thrown in that path, including during
 * deserialization, is turned into a returned result object rather than propagated, so callers must
 * inspect ErrorCode and ErrorMessage instead of catching. The only state touched here is the
 * polling counter field shared across calls to IFinESigSubmitRequestToIDPInterval.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        // IFINESigSubmitRequestToIDPInterval
        public async Task<ResultEntity> IFinESigSubmitRequestToIDPInterval()
        {
            // The simulated path is meant to be polled repeatedly: its answer depends on how many
            // times it has already been called, not on any request data.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);

                // The counter is a field, so it persists between calls and nothing in this method
                // resets it; once it reaches the threshold every later simulated call keeps
                // returning the final value.
                ifinESigSubmitRequestToIDPPollingCounter++;

                // Example, if the counter starts at 0: calls one to four increment it to 1 through
                // 4 and return ResultValue "1" with no ErrorCode, and the fifth call raises it to
                // 5 and returns "10" with ErrorCode "0000".
                if (ifinESigSubmitRequestToIDPPollingCounter < 5)
                    return new ResultEntity { ErrorMessage = "", ResultValue = "1" };
                else             
                    return new ResultEntity{ErrorMessage = "", ErrorCode = "0000", ResultValue = "10"};                    
            }

            try
            {
                string apiName = "SubmitRequestToIDPInterval";
                var parameter = new Dictionary<string, Object>();

                // If IFinModel.Instance is null the null-conditional yields null, so the request
                // is still sent with a null "draftId" value rather than failing here.
                parameter.Add("draftId", Views.DigitalLending.IFin.IFinModel.Instance?.DraftId);

                var jsonResult = await SendJsonRequestAsync(URL_ESIGNATURE_SERVICE, apiName, parameter, true, true);

                return DeserializeObject<ResultEntity>(jsonResult);
            }
            catch (Exception ex)
            {
                // Converts the exception into a ResultEntity so this method completes normally on
                // network or parse failures.
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        public async Task<ResultEntity> IFinESigCreateApplicationStatus(long? transactionID, string draftID)
        {
            // Unlike the polling call, the simulated result here is the same on every call.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity { ErrorCode = "0000", Result= true, ResultValue = "01", ErrorMessage = "Success"};
            }

            try
            {
                string apiName = "IFINCreateAppStatus";
                var parameter = new Dictionary<string, Object>();

                // Parameter keys are sent exactly as written and differ in casing between methods,
                // so "draftID" here and "draftId" in the polling call must each match what their
                // own api expects.
                parameter.Add("tranID", transactionID);
                parameter.Add("draftID", draftID);

                var jsonResult = await SendJsonRequestAsync(URL_ESIGNATURE_SERVICE, apiName, parameter, true, true);

                return DeserializeObject<ResultEntity>(jsonResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        public async Task<ResultEntity> IFinESigInsertLogSummary(long? tranId, string logSummaryCode, string flag = "Y")
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // The simulated success carries no ResultValue, so callers of this method should
                // rely on Result and ErrorCode.
                return new ResultEntity { Result = true, ErrorCode = "0000", ErrorMessage = "Success" };
            }

            try
            {
                string apiName = "InsertLogSummary";
                var parameter = new Dictionary<string, Object>();

                parameter.Add("tranID", tranId);
                parameter.Add("logSummaryCode", logSummaryCode);
                // Callers that omit the argument send "Y"; any other string is passed through
                // unchanged.
                parameter.Add("flag", flag);

                var jsonResult = await SendJsonRequestAsync(URL_ESIGNATURE_SERVICE, apiName, parameter, true, true);

                return DeserializeObject<ResultEntity>(jsonResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        public async Task<ListOfValueList> IFinESigListJobType(string jobCategory, string occupationType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // The simulated list has 25 entries, all of type "JOB_TYPE", with ListOfValueID
                // "-1" at Order 1 followed by IDs "1" through "24" at Orders 2 through 25, so
                // Order is always one more than the numeric ID; ListOfValueName and
                // ListOfValueNameTH hold the same text in each entry and Description is null
                // throughout.
                return new ListOfValueList { 
                    new ListOfValueEntity { ListOfValueID = "-1", ListOfValueType = "JOB_TYPE", Order = 1, Description = null, ListOfValueName = "กรุณาเลือก", ListOfValueNameTH = "กรุณาเลือก" },
                    new ListOfValueEntity { ListOfValueID = "1", ListOfValueType = "JOB_TYPE", Order = 2, Description = null, ListOfValueName = "พนักงานทั่วไป", ListOfValueNameTH = "พนักงานทั่วไป" },
                    new ListOfValueEntity { ListOfValueID = "2", ListOfValueType = "JOB_TYPE", Order = 3, Description = null, ListOfValueName = "ผู้บริหาร", ListOfValueNameTH = "ผู้บริหาร" },
                    new ListOfValueEntity { ListOfValueID = "3", ListOfValueType = "JOB_TYPE", Order = 4, Description = null, ListOfValueName = "แพทย์", ListOfValueNameTH = "แพทย์" },
                    new ListOfValueEntity { ListOfValueID = "4", ListOfValueType = "JOB_TYPE", Order = 5, Description = null, ListOfValueName = "เกษตรกร", ListOfValueNameTH = "เกษตรกร" },
                    new ListOfValueEntity { ListOfValueID = "5", ListOfValueType = "JOB_TYPE", Order = 6, Description = null, ListOfValueName = "ทันตแพทย์", ListOfValueNameTH = "ทันตแพทย์" },
                    new ListOfValueEntity { ListOfValueID = "6", ListOfValueType = "JOB_TYPE", Order = 7, Description = null, ListOfValueName = "สัตวแพทย์", ListOfValueNameTH = "สัตวแพทย์" },
                    new ListOfValueEntity { ListOfValueID = "7", ListOfValueType = "JOB_TYPE", Order = 8, Description = null, ListOfValueName = "พยาบาล", ListOfValueNameTH = "พยาบาล" },
                    new ListOfValueEntity { ListOfValueID = "8", ListOfValueType = "JOB_TYPE", Order = 9, Description = null, ListOfValueName = "คลังสินค้า", ListOfValueNameTH = "คลังสินค้า" },
                    new ListOfValueEntity { ListOfValueID = "9", ListOfValueType = "JOB_TYPE", Order = 10, Description = null, ListOfValueName = "เจ้าของกิจการ", ListOfValueNameTH = "เจ้าของกิจการ" },
                    new ListOfValueEntity { ListOfValueID = "10", ListOfValueType = "JOB_TYPE", Order = 11, Description = null, ListOfValueName = "เภสัชกร", ListOfValueNameTH = "เภสัชกร" },
                    new ListOfValueEntity { ListOfValueID = "11", ListOfValueType = "JOB_TYPE", Order = 12, Description = null, ListOfValueName = "สถาปนิก", ListOfValueNameTH = "สถาปนิก" },
                    new ListOfValueEntity { ListOfValueID = "12", ListOfValueType = "JOB_TYPE", Order = 13, Description = null, ListOfValueName = "วิศวกร", ListOfValueNameTH = "วิศวกร" },
                    new ListOfValueEntity { ListOfValueID = "13", ListOfValueType = "JOB_TYPE", Order = 14, Description = null, ListOfValueName = "ทนายความ / นักกฎหมาย", ListOfValueNameTH = "ทนายความ / นักกฎหมาย" },
                    new ListOfValueEntity { ListOfValueID = "14", ListOfValueType = "JOB_TYPE", Order = 15, Description = null, ListOfValueName = "ช่างเทคนิค / ช่างฝีมือ", ListOfValueNameTH = "ช่างเทคนิค / ช่างฝีมือ" },
                    new ListOfValueEntity { ListOfValueID = "15", ListOfValueType = "JOB_TYPE", Order = 16, Description = null, ListOfValueName = "เจ้าหน้าที่บัญชี / การเงิน", ListOfValueNameTH = "เจ้าหน้าที่บัญชี / การเงิน" },
                    new ListOfValueEntity { ListOfValueID = "16", ListOfValueType = "JOB_TYPE", Order = 17, Description = null, ListOfValueName = "ครู / อาจารย์", ListOfValueNameTH = "ครู / อาจารย์" },
                    new ListOfValueEntity { ListOfValueID = "17", ListOfValueType = "JOB_TYPE", Order = 18, Description = null, ListOfValueName = "อัยการ", ListOfValueNameTH = "อัยการ" },
                    new ListOfValueEntity { ListOfValueID = "18", ListOfValueType = "JOB_TYPE", Order = 19, Description = null, ListOfValueName = "ทหาร", ListOfValueNameTH = "ทหาร" },
                    new ListOfValueEntity { ListOfValueID = "19", ListOfValueType = "JOB_TYPE", Order = 20, Description = null, ListOfValueName = "ตำรวจ", ListOfValueNameTH = "ตำรวจ" },
                    new ListOfValueEntity { ListOfValueID = "20", ListOfValueType = "JOB_TYPE", Order = 21, Description = null, ListOfValueName = "ผู้พิพากษา", ListOfValueNameTH = "ผู้พิพากษา" },
                    new ListOfValueEntity { ListOfValueID = "21", ListOfValueType = "JOB_TYPE", Order = 22, Description = null, ListOfValueName = "ข้าราชการ", ListOfValueNameTH = "ข้าราชการ" },
                    new ListOfValueEntity { ListOfValueID = "22", ListOfValueType = "JOB_TYPE", Order = 23, Description = null, ListOfValueName = "นักการเมือง", ListOfValueNameTH = "นักการเมือง" },
                    new ListOfValueEntity { ListOfValueID = "23", ListOfValueType = "JOB_TYPE", Order = 24, Description = null, ListOfValueName = "ฝ่ายผลิต / โรงงาน", ListOfValueNameTH = "ฝ่ายผลิต / โรงงาน" },
                    new ListOfValueEntity { ListOfValueID = "24", ListOfValueType = "JOB_TYPE", Order = 25, Description = null, ListOfValueName = "นักบิน", ListOfValueNameTH = "นักบิน" }
                };
            }

            try
            {
                string apiName = "ListJobType";
                var parameter = new Dictionary<string, Object>();

                parameter.Add("jobCategory", jobCategory);
                parameter.Add("occupationType", occupationType);

                var jsonResult = await SendJsonRequestAsync(URL_ESIGNATURE_SERVICE, apiName, parameter, true, true);

                // The real path returns whatever list the service sends; the jobCategory and
                // occupationType arguments only affect that path and are ignored when simulating.
                return DeserializeObject<ListOfValueList>(jsonResult);
            }
            catch (Exception ex)
            {
                // ListOfValueList is not a ResultEntity, so the error is first built as a
                // BaseEntity and then its code and message are copied onto an empty list; callers
                // receive a list with no entries plus the error fields.
                ListOfValueList result = new ListOfValueList();
                BaseEntity returnEntity = await CreateResultFromException<BaseEntity>(ex, false);

                // Only ErrorCode and ErrorMessage are carried over; any other field the helper
                // sets on returnEntity is dropped.
                result.ErrorCode = returnEntity.ErrorCode;
                result.ErrorMessage = returnEntity.ErrorMessage;

                return result;
            }
        }

        public async Task<ResultEntity> IFinESigRMOccupation(string jobCategory, string RM_Job_Code)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // The simulated mapping always answers "E21" in ResultValue whatever jobCategory
                // and RM_Job_Code are passed.
                return new ResultEntity { Result = true, ResultValue = "E21", ErrorCode = "0000", ErrorMessage = "Success" };
            }

            try
            {
                string apiName = "RMOccupation";
                var parameter = new Dictionary<string, Object>();

                parameter.Add("jobCategory", jobCategory);
                // The key "RM_Job_Code" is sent with the parameter's own spelling, unlike the
                // camel-case keys used elsewhere in this class.
                parameter.Add("RM_Job_Code", RM_Job_Code);

                var jsonResult = await SendJsonRequestAsync(URL_ESIGNATURE_SERVICE, apiName, parameter, true, true);                

                return DeserializeObject<ResultEntity>(jsonResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
    }
}
