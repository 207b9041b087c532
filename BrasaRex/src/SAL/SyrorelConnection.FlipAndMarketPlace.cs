/*
 * Wraps remote calls for an account-opening flow (FATCA status and questions, active-account
 * check, OTP request and check, CID expiry) and for marketplace payments, each as an async method
 * on the partial connection class. Most methods first test PrinoMex.Current.Mode for "sim" and
 * return a canned result after a short delay. Otherwise they build a dictionary of posted fields
 * and send it, either with a method name through SendJsonRequestAsync to URL_AO2_Flip, or through
 * SendRequestAsync to URL_MKP_CBS or URL_MKP_PAYMENT, then deserialize the text reply into a DTO.
 * Errors are handled per method: some turn the exception into a result with
 * CreateResultFromException, others rethrow it. The simulated PreMarketPlacePayment also stores
 * its result in the shared _savedTransactionEntity field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Reads the FATCA status by posting no fields under the method name "FATCAStatus". Any
        /// exception is turned into a ResultEntity by CreateResultFromException instead of being
        /// thrown, so callers must check the returned entity and not rely on a try/catch.
        /// </summary>
        public async Task<DTO.ResultEntity> FlipCheckFATCAStatus()
        {
            // The == comparison is ordinal and case-sensitive, so only the exact text "sim"
            // selects the canned reply; any other mode, null included, goes to the real request.
            if (PrinoMex.Current.Mode == "sim")
            {


                // Awaiting the delay makes the simulated path finish asynchronously about one
                // second later, as a network call would.
                await Task.Delay(1000);
                // The canned reply deserializes to Result true, ResultValue "0", ErrorCode "0000"
                // and IsError false.
                return DeserializeObject<DTO.ResultEntity>(@"{""Result"":true,""ResultValue"":""0"",""CreatedBy"":"""",""CreatedDate"":""2018-10-10T11:26:29.0172944+07:00"",""UpdatedBy"":"""",""UpdatedDate"":""2018-10-10T11:26:29.0172944+07:00"",""EAIErrorCode"":""NF"",""ErrorCode"":""0000"",""IsError"":false,""IsUnsuccessPage"":false}
");
            }

            try
            {
                var methodName = "FATCAStatus";
                // The dictionary is empty, so the request carries only the method name.
                IDictionary<string, dynamic> postData = new Dictionary<string, dynamic>
                {
                };
                // SendJsonRequestAsync gets the base URL, the method name and the fields, and its
                // raw text reply is what gets deserialized on the next line.
                var responseContent = await SendJsonRequestAsync(URL_AO2_Flip, methodName, postData);
                return DeserializeObject<DTO.ResultEntity>(responseContent);
            }
            catch (Exception ex)
            {
               return await CreateResultFromException<DTO.ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Loads the FATCA question list. In sim mode the canned JSON yields nine bilingual
        /// questions keyed 1 to 9, with TotalRecord 9. Unlike FlipCheckFATCAStatus, failures are
        /// not turned into a result, so the caller receives the exception itself.
        /// </summary>
        public async Task<DTO.QuestionFATCAList> FlipGetFatcaQuestion()
        {
            if (PrinoMex.Current.Mode == "sim")
            {

                await Task.Delay(1000);
                return DeserializeObject<DTO.QuestionFATCAList>(@"{""QuestionsFATCA"":[{""QustionKey"":1,""QuestionTH"":""ท่านเป็นพลเมืองอเมริกันใช่ หรือไม่"",""QuestionEN"":""Are you a U.S. Citizen?"",""DescrTH"":""โปรดตอบ \""ใช่\"" หากท่านเป็นพลเมืองอเมริกัน แม้ว่าจะอาศัยอยู่นอกสหรัฐอเมริกา<BR> โปรดตอบ \""ใช่\"" หากท่านมีสถานะเป็นพลเมืองของหลายประเทศ และหนึ่งในนั้นคือเป็นพลเมืองอเมริกัน<BR>โปรดตอบ \""ใช่\"" หากท่านเกิดในสหรัฐอเมริกา (หรือดินแดนที่เป็นของสหรัฐอเมริกัน) และยังไม่ได้สละความเป็น พลเมืองอเมริกันอย่างสมบรูณ์ตามกฎหมาย "",""DescrEN"":""You must answer “Yes” if you are a U.S. citizen even though you reside outside of the U.S.<BR>You must answer “Yes” if you hold multiple citizenships, one of which is U.S. citizenship.<BR>You must answer \""Yes\"" if you were born in the U.S. (or U.S. Territory) and have not legally surrendered U.S. citizenship."",""CreatedBy"":""Sa"",""CreatedDate"":""2016-05-13T16:14:15.223"",""UpdatedBy"":"""",""UpdatedDate"":""2018-10-03T15:08:16.1088352+07:00"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QustionKey"":2,""QuestionTH"":""ท่านเป็นผู้ถือบัตรประจำตัวผู้มีถิ่นที่อยู่ถาวรอย่างถูกต้องตามกฏหมายในสหรัฐอเมริกา (เช่น กรีนการ์ด) ใช่ หรือไม่"",""QuestionEN"":""Are you a holder of any U.S. Permanent Resident Card (e.g. Green Card)? "",""DescrTH"":""โปรดตอบ \""ใช่\"" หากสำนักงานตรวจคนเข้าเมืองและสัญชาติของสหรัฐอเมริกาได้ออกบัตรประจำตัวผู้มีถิ่นที่อยู่ถาวรอย่างถูกต้องตามกฏหมายในสหรัฐอเมริกาให้แก่ท่าน ไม่ว่าบัตรดังกล่าวของท่านจะหมดอายุแล้วหรือไม่ ณ วันที่ท่านกรอกและลงลายมือชื่อในแบบฟอร์มนี้<BR>ควรตอบ \""ไม่ใช่\"" หากบัตรดังกล่าวของท่านได้ถูกสละ ยกเลิก หรือถอดถอนอย่างเป็นทางการแล้ว ณ วันที่ท่านกรอกและลงลายมือชื่อในแบบฟอร์มนี้"",""DescrEN"":""You must answer “Yes” if the U.S. Citizenship and Immigration Service (USCIS) has issued a U.S. Permanent Resident Card to you, regardless of whether or not such card has expired on the date you complete and sign this form.<BR>You should answer \""No\"" if such card has been officially abandoned, revoked, or relinquished as of the date you sign and complete this form."",""CreatedBy"":""Sa"",""CreatedDate"":""2016-05-13T16:14:15.223"",""UpdatedBy"":"""",""UpdatedDate"":""2018-10-03T15:08:16.1098353+07:00"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QustionKey"":3,""QuestionTH"":""ท่านมีสถานะเป็นผู้มีถิ่นที่อยู่ในสหรัฐอเมริกาเพื่อวัตถุประสงค์ในการเก็บภาษีอากรของสหรัฐอเมริกา ใช่ หรือไม่"",""QuestionEN"":""Are you a U.S. resident for U.S. tax purposes?"",""DescrTH"":""ท่านอาจถูกพิจารณาว่าเป็นผู้มีถิ่นที่อยู่ในสหรัฐอเมริกาหากเป็นไปตามเกณฑ์ \""Substantial Physical Presence Test\"" เช่น ในปีปัจจุบันท่านอยู่ในสหรัฐอเมริกาอย่างน้อย 183 วัน เป็นต้น และท่านต้องการรายละเอียด เพิ่มเติม โปรดศึกษา ข้อมูลในเว็บไซต์ของ หน่วนงานจัดเก็บภาษีอากรของสหรัฐอเมริกา (Internal Revenue Service : IRS) ดังนี้ http://www.irs.gov/Individuals/International-Taxpayers/Substantial-Presence-Test"",""DescrEN"":""You may be considered a U.S. resident if you meet the “Substantial Physical Presence Test”, for instance, during the current year, you were present in the U.S. for at least 183 days. For more details, please refer to the information on the IRS’ website:  http://www.irs.gov/Individuals/International-Taxpayers/Substantial-Presence-Test."",""CreatedBy"":""Sa"",""CreatedDate"":""2016-05-13T16:14:15.223"",""UpdatedBy"":"""",""UpdatedDate"":""2018-10-03T15:08:16.1118354+07:00"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QustionKey"":4,""QuestionTH"":""ท่านเกิดในสหรัฐอเมริกา (หรือดินแดนที่เป็นของสหรัฐอเมริกา) แต่ได้สละความเป็นพลเมืองอเมริกันอย่างสมบูรณ์ตามกฎหมายแล้ว"",""QuestionEN"":""Were you born in th U.S. (or U.S. Territory) but have legally surrendered U.S. citizenship ?"",""DescrTH"":null,""DescrEN"":null,""CreatedBy"":""Sa"",""CreatedDate"":""2016-05-13T16:14:15.223"",""UpdatedBy"":"""",""UpdatedDate"":""2018-10-03T15:08:16.1128354+07:00"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QustionKey"":5,""QuestionTH"":""ท่านมีคำสั่งทำรายการโอนเงินเป็นประจำโดยอัตโนมัติจากบัญชีที่เปิดไว้หรือมีอยู่กับกลุ่มธุรกิจการเงินของ DALVIRO<sup>1</sup> ไปยังบัญชีในสหรัฐอเมริกา ใช่ หรือไม่"",""QuestionEN"":""Do you have standing instructions to transfer funds from the account opened or held with DALVIRO Financial Group<sup>1</sup> to an account maintained in the U.S. ?"",""DescrTH"":null,""DescrEN"":null,""CreatedBy"":""Sa"",""CreatedDate"":""2016-05-13T16:14:15.223"",""UpdatedBy"":"""",""UpdatedDate"":""2018-10-03T15:08:16.1138355+07:00"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QustionKey"":6,""QuestionTH"":""ท่านมีการมอบอำนาจหรือให้อำนาจการลงลายมือชื่อแก่บุคคลที่มีที่อยู่ในสหรัฐอเมริกา เพื่อการใดๆ ที่เกี่ยวข้องกับบัญชีที่เปิดไว้หรือมีอยู่กับกลุ่มธุรกิจการเงินของ DALVIRO ใช่ หรือไม่"",""QuestionEN"":""Do you have a power of attorney or signatory authority for the account opened or held with DALVIRO Financial Group granted to person with the U.S. address ?"",""DescrTH"":null,""DescrEN"":null,""CreatedBy"":""Sa"",""CreatedDate"":""2016-05-13T16:14:15.223"",""UpdatedBy"":"""",""UpdatedDate"":""2018-10-03T15:08:16.1148355+07:00"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QustionKey"":7,""QuestionTH"":""ท่านมีที่อยู่เพื่อการติดต่อหรือดำเนินการเกี่ยวกับบัญชีที่เปิดไว้หรือมีอยู่กับกลุ่มธุรกิจการเงินของ DALVIRO แต่เพียงที่อยู่เดียวซึ่งเป็นที่อยู่สำหรับรับไปรษณีย์แทนหรือที่อยู่สำหรับการส่งต่อ ใช่ หรือไม่"",""QuestionEN"":""Do you have a hold mail or in case of address as the sold address for the account opened or held with DALVIRO Financial Group ?"",""DescrTH"":null,""DescrEN"":null,""CreatedBy"":""Sa"",""CreatedDate"":""2016-01-02T15:24:00"",""UpdatedBy"":"""",""UpdatedDate"":""2018-10-03T15:08:16.1158356+07:00"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QustionKey"":8,""QuestionTH"":""ท่านมีที่อยู่อาศัยในปัจจุบัน หรือที่อยู่เพื่อการติดต่อในสหรัฐอเมริกา สำหรับบัญชีที่เปิดไว้หรือมีอยู่กับกลุ่มธุรกิจการเงินของ DALVIRO ใช่ หรือไม่"",""QuestionEN"":""Do you have a current U.S. residence address or U.S. mailing address for the account opened or held with DALVIRO Financial Group ?"",""DescrTH"":null,""DescrEN"":null,""CreatedBy"":""Sa"",""CreatedDate"":""2016-01-02T15:25:00"",""UpdatedBy"":"""",""UpdatedDate"":""2018-10-03T15:08:16.1168357+07:00"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QustionKey"":9,""QuestionTH"":""ท่านมีหมายเลขโทรศัพท์ในสหรัฐอเมริกา เพื่อการติดต่อท่านหรือบุคคลอื่นที่เกี่ยวข้องกับบัญชีที่เปิดไว้หรือมีอยู่กับกลุ่มธุรกิจการเงินของ DALVIRO หรือไม่"",""QuestionEN"":""Do you have U.S. telephone number for contacting you or another person in relation to the account opened or held with DALVIRO Financial Group ?"",""DescrTH"":null,""DescrEN"":null,""CreatedBy"":""Sa"",""CreatedDate"":""2016-01-02T15:25:00"",""UpdatedBy"":"""",""UpdatedDate"":""2018-10-03T15:08:16.1188358+07:00"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}],
""TotalRecord"":9,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}");
            }
            try
            {
                var methodName = "QuestionFATCA";
                IDictionary<string, dynamic> postData = new Dictionary<string, dynamic>
                {
                };
                // The reply is expected in the same shape as the canned JSON above: a
                // QuestionsFATCA array plus TotalRecord and the error fields.
                var responseContent = await SendJsonRequestAsync(URL_AO2_Flip, methodName, postData);

                return DeserializeObject<DTO.QuestionFATCAList>(responseContent);
            }
            catch (Exception)
            {
                // A bare throw rethrows the caught exception unchanged, so this catch block adds
                // no handling of its own.
                throw;
            }
        }


        /// <summary>
        /// Checks an account number by posting it under the key "AccountNo". In sim mode the reply
        /// is Result true with a fixed ResultValue whatever number is passed, so any input passes
        /// the check. Exceptions come back as a ResultEntity through CreateResultFromException.
        /// </summary>
        public async Task<DTO.ResultEntity> FlipCheckActiveAccount(string AccountNo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {

                await Task.Delay(1000);
                return DeserializeObject<DTO.ResultEntity>(@"{""Result"":true,""ResultValue"":""NAME LINE 1 00011111022000"",""CreatedBy"":"""",""CreatedDate"":""2018-10-29T11:33:54.3161923+07:00"",""UpdatedBy"":"""",""UpdatedDate"":""2018-10-29T11:33:54.3161923+07:00"",""ErrorCode"":""0000"",""ErrorMessage"":"""",""IsError"":false,""IsUnsuccessPage"":false}");
            }

            try
            {
                var methodName = "CheckActiveAccount";
                IDictionary<string, dynamic> postData = new Dictionary<string, dynamic>
                {
                    {"AccountNo",AccountNo}
                };
                // The account number is sent as given, with no check for null or empty text at
                // this layer.
                var responseContent = await SendJsonRequestAsync(URL_AO2_Flip, methodName, postData);

                return DeserializeObject<DTO.ResultEntity>(responseContent);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex);
            }
        }


        /// <summary>
        /// Asks for an OTP reference for the MFAO data passed in. In sim mode it returns only a
        /// ResultEntity with Result true and no reference value, so simulated callers get nothing
        /// to show as a reference.
        /// </summary>
        public async Task<DTO.ResultEntity> FlipGetOTPRefByUsername(DTO.MFAOInfoEntity MFAOInfo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new DTO.ResultEntity { Result = true };
            }
            try
            {
                var methodName = "GetOTPRefByUsername";
                // The incoming MFAOCode is kept in a local variable before the property is
                // overwritten below; this copy is the only place the original code survives and it
                // is posted under "code".
                var MFAOCode = MFAOInfo.MFAOCode;

                // This assignment comes before serialization, so both the "sMFAOInfo" JSON string
                // and the "MFAOInfo" object carry "MFAO". Moving it after the dictionary would
                // change what the string field holds.
                MFAOInfo.MFAOCode = "MFAO";
                // The same MFAO data is posted twice: once as a JSON string built here with
                // Newtonsoft, and once as an object left for the request sender to serialize.
                IDictionary<string, dynamic> postData = new Dictionary<string, dynamic>
                {
                    {"sMFAOInfo", Newtonsoft.Json.JsonConvert.SerializeObject(MFAOInfo) },
                    {"MFAOInfo", MFAOInfo},
                    {"code",  MFAOCode },
                };
                var responseContent = await SendJsonRequestAsync(URL_AO2_Flip, methodName, postData);

                return DeserializeObject<DTO.ResultEntity>(responseContent);
            }
            catch (Exception ex)
            {
                // The exception is rethrown to the caller; no ResultEntity is built from it.
                throw ex;
            }
        }
        /// <summary>
        /// Verifies an OTP against its reference and returns a ResultList. In sim mode a reference
        /// of "1234" passes with any password; otherwise a password of "123456" passes; anything
        /// else fails. For example, reference "9999" with password "123456" gives Result true,
        /// while reference "9999" with "000000" gives Result false and an error message. Each
        /// simulated list has one entry with ResultID "1". In sim mode OTPRefNo must not be null,
        /// since Equals is called on it.
        /// </summary>
        public async Task<DTO.ResultList> FlipCheckOTPByUsername(string OTPpassword, string OTPRefNo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
              await Task.Delay(1000);
                // The reference is tested before the password, so "1234" succeeds even if the
                // password is wrong.
                if (OTPRefNo.Equals("1234"))
                {
                    return new DTO.ResultList { Result =new List<DTO.ResultEntity>
                    {
                        new DTO.ResultEntity
                        {
                             Result = true,
                             ResultID = "1"
                         }

                     } };
                }
                else if (OTPpassword.Equals("123456"))
                {
                    return new DTO.ResultList
                    {
                        Result = new List<DTO.ResultEntity>
                    {
                        new DTO.ResultEntity
                        {
                            Result = true,
                            ResultID = "1"
                        }

                    }
                    };
                }
                else
                {
                   return new DTO.ResultList { Result = new List<DTO.ResultEntity>
                    {
                        new DTO.ResultEntity
                        {
                            Result = false,
                            ResultID = "1",
                            ErrorMessage = "invalid OTPRef You come with incorrect process"
                        }
                    } };
                }
            }
            try
            {
                var methodName = "CheckOTPByUsername";                
                // The server reads these keys as "otpRefNo" and "otpPassword", in camel case,
                // unlike the capitalized parameter names.
                IDictionary<string, dynamic> postData = new Dictionary<string, dynamic>
                {                    
                    {"otpRefNo",OTPRefNo},
                    {"otpPassword",OTPpassword},                    
                };
                var responseContent = await SendJsonRequestAsync(URL_AO2_Flip, methodName, postData);

                // The reply is deserialized as a ResultList, so success is read from the entries
                // in Result, not from a single flag.
                return DeserializeObject<DTO.ResultList>(responseContent);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Checks whether the customer's CID has expired by posting no fields under
        /// "CheckFlipCIDExpire", and returns an AccountEntity. In sim mode only ErrorCode "0000" is
        /// set and every other property keeps its default. Exceptions become an AccountEntity
        /// through CreateResultFromException.
        /// </summary>
        public async Task<DTO.AccountEntity> CheckFlipCIDExpire()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
               await Task.Delay(1000);
                return new DTO.AccountEntity
                {
                    ErrorCode = "0000"
                };
            }

            try
            {
                var methodName = "CheckFlipCIDExpire";
                
                IDictionary<string, dynamic> postData = new Dictionary<string, dynamic>
                {
                };
                var responseContent = await SendJsonRequestAsync(URL_AO2_Flip, methodName, postData);
                return DeserializeObject<DTO.AccountEntity>(responseContent);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.AccountEntity>(ex);
            }
        }

        /// <summary>
        /// Sends a card payment request to URL_MKP_CBS through SendRequestAsync, with string fields
        /// and no method name. There is no sim branch, so this call always goes to the endpoint.
        /// The reply may be JSON or plain text, and both forms are turned into a ResultEntity
        /// below.
        /// </summary>
        public async Task<DTO.ResultEntity> MKPCBSRequestPayment(DTO.ParamCBSRequest request)
        {
            try
            {
                // Every field is a string. Amount is formatted with Convert.ToString in the
                // invariant culture. Null request fields are posted as null values.
                IDictionary<string, string> postData = new Dictionary<string, string>
                {
                    {"email", request.Email},
                    {"fromaccno", request.FromAccNo},
                    {"cardno", request.CardNo},
                    {"expirydate", request.ExpireDate},
                    {"refno", request.Reference},
                    {"cvv",request.CVV},
                    {"custname",request.CustName},
                    {"amount", Convert.ToString(request.Amount, System.Globalization.CultureInfo.InvariantCulture)},
                };

                // SendRequestAsync returns the raw reply text, whose format is not fixed, so it is
                // inspected before it is parsed.
                var resultData = await SendRequestAsync(URL_MKP_CBS, postData);

                // parse trasaction data
                DTO.ResultEntity resultEntity = null;
                // Only text whose very first character is "{" is treated as JSON. For example,
                // "{"Result":false}" is deserialized, while "OK" or a reply with leading
                // whitespace goes to the plain-text branch.
                if (resultData.StartsWith("{", StringComparison.OrdinalIgnoreCase))
                {
                    resultEntity = DeserializeObject<DTO.ResultEntity>(resultData);

                    // A null from DeserializeObject falls back to wrapping the raw text, so this
                    // branch never returns null.
                    if (resultEntity == null)
                    {
                        resultEntity = new DTO.ResultEntity
                        {
                            ResultValue = resultData,
                            Result = true
                        };
                    }
                }
                else
                {
                    // Plain text is counted as success: Result is true and the text is placed in
                    // ResultValue, so callers must read ResultValue to learn what the endpoint
                    // actually said.
                    resultEntity = new DTO.ResultEntity
                    {
                        ResultValue = resultData,
                        Result = true
                    };
                }
                // Any exception above, including one from a null request, ends in the catch and
                // comes back as a ResultEntity.
                return resultEntity;

            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex);
            }
        }
        /// <summary>
        /// Prepares a marketplace credit-card payment from a token and a source account. With
        /// isMockMode the fixed entity is returned at once, with no delay. This method has no
        /// PrinoMex sim branch, so in sim mode without isMockMode it still sends the real request.
        /// </summary>
        public async Task<DTO.TransactionEntity> PreMarketPlacePaymentCRCard(string tokenId, string fromAccNo, bool isMockMode = false)
        {
            if (isMockMode)
            {
                // Both locals are int and are widened to decimal when assigned, giving Amount 3000
                // and FrAvailBal 427285.
                var decAmount = 3000;
                var decAvail = 427285;
                return new DTO.TransactionEntity
                {
                    FrAccNo = "3041183471",
                    TransactionType = DTO.TransactionType.MKP,
                    FrAccNameEN = "Test Customer",
                    FrAccNameTH = "ลูกค้า ทดสอบ",
                    FrAvailBal = decAvail,
                    ToAccNo = "1234567890",
                    ToAccNameEN = "Example General Insurance",
                    ToAccNameTH = "ประกันภัย ตัวอย่าง",
                    SYROREL_LOGO_PATH = "https://www.freeiconspng.com/thumbs/shield-png/shield-png-26.png",
                    Amount = decAmount,
                    TransferFee = default(decimal),
                    MKPMerchantId ="M009",
                    RefNo = "FENLAREX1234567890",
                    Ref1 = ("927519284583"),
                    TranDateTime = new DateTime(2021,7,09,19,23,12)
                };
            }
            try
            {
                // On the shared URL_MKP_PAYMENT endpoint, "servicename" selects the operation;
                // here the token goes under "tokenID".
                IDictionary<string, string> postData = new Dictionary<string, string>
                {
                    {"servicename","premarketplacepaymentcrcard"},
                    {"tokenID", tokenId},
                    {"fraccno", fromAccNo},
                };

                var responseContent = await SendRequestAsync(URL_MKP_PAYMENT, postData);

                // parse trasaction data
                var result = DeserializeObject<DTO.TransactionEntity>(responseContent);
                // The deserialized entity is returned as is, so server-side errors appear only in
                // its own fields.
                return result;

            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.TransactionEntity>(ex);
            }
        }
        /// <summary>
        /// Prepares a marketplace payment along one of three paths, checked in this order:
        /// isMockMode, then sim mode, then the real request. Because isMockMode is tested first, it
        /// wins even when the mode is "sim". It returns the same fixed entity as the credit-card
        /// variant plus Ref2, after a two-second delay.
        /// </summary>
        public async Task<DTO.TransactionEntity> PreMarketPlacePayment(string tokenId, string fromAccNo = null, bool ignoreSessionTimeOut = false, bool isMockMode = false)
        {
            if (isMockMode)
            {
                await Task.Delay(2000);
                var decAmount = 3000;
                var decAvail = 427285;
                return new DTO.TransactionEntity
                {
                    FrAccNo = "3041183471",
                    TransactionType = DTO.TransactionType.MKP,
                    FrAccNameEN = "Test Customer",
                    FrAccNameTH = "ลูกค้า ทดสอบ",
                    FrAvailBal = decAvail,                
                    ToAccNo = "1234567890",
                    ToAccNameEN = "Example General Insurance",
                    ToAccNameTH = "ประกันภัย ตัวอย่าง",
                    SYROREL_LOGO_PATH = "https://www.freeiconspng.com/thumbs/shield-png/shield-png-26.png",
                    Amount = decAmount,
                    TransferFee = default(decimal),
                    MKPMerchantId ="M009",
                    RefNo = "FENLAREX1234567890",
                    Ref1 = "927519284583",
                    Ref2 = "MKP20211111T1354",
                    TranDateTime = new DateTime(2021,7,09,19,23,12)
                };
            }

            // Sim mode is reached only when isMockMode is false.
            if (PrinoMex.Current.Mode == "sim")
            {
                // With ignoreSessionTimeOut in sim mode, an X03 error entity is returned at once,
                // with no delay, and _savedTransactionEntity is left untouched.
                if (ignoreSessionTimeOut)
                {
                    return new DTO.TransactionEntity
                    {
                        ErrorCode = "X03",
                        ErrorMessage = "test session time out"
                    };
                }

                await Task.Delay(500);
                // The simulated entity uses amount 247.25, fee 5 and the current local time. It is
                // also stored in _savedTransactionEntity, so other members of the class can read
                // this same instance.
                var resultEntity = new DTO.TransactionEntity
                {
                    TransactionType = DTO.TransactionType.MKP,
                    RefNo = "1234567890",
                    Amount = 247.25M,
                    TransferFee = 5,
                    FrAccNo = "1234567890",
                    FrAccNameEN = "Test Account Name 1",
                    FrAccNameTH = "ชื่อบัญชี 1",
                    ToAccNo = "1234567891",
                    ToAccNameEN = "Test Account Name 2",
                    ToAccNameTH = "ชื่อบัญชี 2",
                    TranDateTime = DateTime.Now,
                    RecurringType = DTO.RecurringType.None,
                    Memo = "",
                    Ref1 = "12345",
                    OTPRef = "123456"
                };

                // simulate saved.
                _savedTransactionEntity = resultEntity;

                return resultEntity;
            }


            try
            {
                // This call posts the token under "TokenID", capitalized, while the credit-card
                // variant uses "tokenID"; each key must match its endpoint. fromAccNo defaults to
                // null and is then posted as a null value.
                IDictionary<string, string> postData = new Dictionary<string, string>
                {
                    {"servicename","premarketplacepayment"},
                    {"TokenID", tokenId},
                    {"fraccno", fromAccNo},
                };

                var responseContent = await SendRequestAsync(URL_MKP_PAYMENT, postData);

                // parse trasaction data
                var result = DeserializeObject<DTO.TransactionEntity>(responseContent);
                return result;

            }
            catch (Exception ex)
            {
                // Unlike the other methods, ignoreSessionTimeOut is passed to
                // CreateResultFromException along with the exception, so the conversion there also
                // receives this flag.
                return await CreateResultFromException<DTO.TransactionEntity>(ex, ignoreSessionTimeOut);
            }
        }        
    }
}
