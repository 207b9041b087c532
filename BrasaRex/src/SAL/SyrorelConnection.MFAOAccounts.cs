/*
 * Adds the account-opening calls to the partial SyrorelConnection class: fetching an account list,
 * checking an account number, requesting and checking an OTP, running CheckCIDExpire, and fetching
 * a set of risk questions. Each method first compares PrinoMex.Current.Mode with "sim". On a match
 * it waits one second and returns built-in sample data without making a request. Otherwise it
 * fills a string-keyed parameter dictionary, passes it with a remote method name to
 * SendJsonRequestAsync against URL_AO_AccountOpening, and turns the reply string into the result
 * type with DeserializeObject. Failures take two paths: four methods rethrow, while
 * CheckActiveAccount and CheckCIDExpire return a result built by CreateResultFromException.
 */
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Diagnostics;
using SOAPFramework.Client.ModernHTTPClient;
using Xamarin.Essentials;
using System.Xml.Serialization;
using System.Net.Http;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using BrasaRex.DTO;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Returns the list of accounts. In sim mode the list holds seven sample AccountEntity
        /// items numbered 1234567891 through 1234567897, alternating Current and Saving, all with
        /// the same branch names.
        /// </summary>
        public async Task<AccountList> GetAccList()
        {
            // This is ordinal, case-sensitive string equality, so only the exact value "sim"
            // selects sample data. "Sim", an empty string or null all fall through to the live
            // request without throwing.
            if (PrinoMex.Current.Mode == "sim")
            {
                // Every sim branch in this file waits the same 1000 ms before returning, so
                // callers still see a real asynchronous completion.
                await Task.Delay(1000);
                return new AccountList()
                {
                    Account = new System.Collections.Generic.List<AccountEntity>()
                    {
                        new AccountEntity()
                        {
                            AccNickName = "Holder1dghdghgdhdghdghhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhhh",
                            AccNo="1234567891",
                            BranchName="พระราม 3",
                            BranchNameEN="Rama 3",
                            AccType=AccountType.Current
                        },
                        new AccountEntity()
                        {
                            AccNickName = "Holder2",
                            AccNo="1234567892",
                            BranchName="พระราม 3",
                            BranchNameEN="Rama 3",
                            AccType=AccountType.Saving
                        },
                        new AccountEntity()
                        {
                            AccNickName = "Holder3",
                            AccNo="1234567893",
                            BranchName="พระราม 3",
                            BranchNameEN="Rama 3" ,
                            AccType=AccountType.Current
                        },
                        new AccountEntity()
                        {
                            AccNickName = "Holder4",
                            AccNo="1234567894",
                            BranchName="พระราม 3",
                            BranchNameEN="Rama 3",
                            AccType=AccountType.Saving
                        },
                        new AccountEntity()
                        {
                            AccNickName = "Holder5",
                            AccNo="1234567895",
                            BranchName="พระราม 3",
                            BranchNameEN="Rama 3",
                            AccType=AccountType.Current

                        },
                        new AccountEntity()
                        {
                            AccNickName = "Holder6",
                            AccNo="1234567896",
                            BranchName="พระราม 3",
                            BranchNameEN="Rama 3",
                            AccType=AccountType.Saving
                        },
                        new AccountEntity()
                        {
                            AccNickName = "Holder7",
                            AccNo="1234567897",
                            BranchName="พระราม 3",
                            BranchNameEN="Rama 3",
                            AccType=AccountType.Current
                        }
                    }
                };
            }

            // Only the live request is inside this try. An exception raised in the sim branch
            // above would not reach the handler below.
            try
            {
                String methodName = "MFAOAccoutList";

                // The remote call takes no arguments, so an empty dictionary is passed.
                IDictionary<string, object> parameters = new Dictionary<string, object>();

                // The two trailing true flags are the same on every SendJsonRequestAsync call in
                // this file. Keep them in step if the call is changed.
                String MFAOAccoutListResult = await SendJsonRequestAsync(URL_AO_AccountOpening, methodName, parameters, true, true);
                // The reply string is mapped straight to AccountList. Nothing here checks it for
                // an error flag before returning.
                return DeserializeObject<AccountList>(MFAOAccoutListResult);

            }
            catch (Exception e)
            {
                // The message goes only to debug output. The exception is then rethrown, so
                // callers must catch it and never receive a partial AccountList.
                Debug.WriteLine(e.Message);
                throw e;
            }
        }
        /// <summary>
        /// Checks one account number and reports the outcome as a ResultEntity rather than as an
        /// exception.
        /// </summary>
        public async Task<ResultEntity> CheckActiveAccount(string AccountNo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // The sample reply goes through the same DeserializeObject path as live data, so
                // sim mode also exercises the JSON-to-ResultEntity mapping. It yields Result true,
                // ErrorCode "0000" and IsError false.
                return DeserializeObject<ResultEntity>(@"{
""Result"":true,
""ResultValue"":""NAME LINE 1 00011111022000"",
""CreatedBy"":"""",
""CreatedDate"":""2018-10-29T11:33:54.3161923+07:00"",
""UpdatedBy"":"""",
""UpdatedDate"":""2018-10-29T11:33:54.3161923+07:00"",
""ErrorCode"":""0000"",
""ErrorMessage"":"""",
""IsError"":false,
""IsUnsuccessPage"":false}");
            }

            try
            {
                string methodName = "CheckActiveAccount";

                IDictionary<string, object> parameters = new Dictionary<string, object>();

                // The account number is added under the key "AccountNo" exactly as given, with no
                // check for null or empty values.
                parameters.Add("AccountNo", AccountNo);

                String CheckActiveAccountResult = await SendJsonRequestAsync(URL_AO_AccountOpening, methodName, parameters, true, true);
                return DeserializeObject<ResultEntity>(CheckActiveAccountResult);
            }
            catch (Exception e)
            {
                // Failures do not propagate here. The exception is handed to
                // CreateResultFromException, and the ResultEntity it produces is returned in place
                // of a thrown error, so callers must inspect the result.
                return await CreateResultFromException<ResultEntity>(e, false);
            }
        }
        /// <summary>
        /// Sends the caller's info to the remote GetOTPRefByUsername method. In sim mode it returns
        /// a ResultEntity with only Result set to true and every other field left at its default.
        /// </summary>
        public async Task<ResultEntity> GetOTPRefByUsername(MFAOInfoEntity MFAOInfo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity()
                {
                    Result = true
                };
            }

            // A null MFAOInfo raises a NullReferenceException inside this try, which is logged and
            // rethrown like any other failure.
            try
            {

                String methodName = "GetOTPRefByUsername";

                // The caller's code is saved before being overwritten on the very object the
                // caller passed in. The overwrite is never undone, so after this method returns,
                // MFAOInfo.MFAOCode reads "MFAO" for the caller too.
                string _value = MFAOInfo.MFAOCode;
                MFAOInfo.MFAOCode = "MFAO";


                IDictionary<string, object> parameters = new Dictionary<string, object>();
                // The info is sent twice: as a JSON string under "sMFAOInfo" and as the object
                // itself under "MFAOInfo". Both are taken after the overwrite, so both carry
                // MFAOCode "MFAO". The string is fixed at this line, so later edits to the object
                // would not change it.
                parameters.Add("sMFAOInfo", JsonConvert.SerializeObject(MFAOInfo));
                parameters.Add("MFAOInfo", MFAOInfo);
                // The saved original travels only here. For example, a caller code of "X1" is sent
                // as "code" = "X1", while both copies of the info show "MFAO".
                parameters.Add("code", _value);

                String GetOTPRefByUsernameResult = await SendJsonRequestAsync(URL_AO_AccountOpening, methodName, parameters, true, true);
                return DeserializeObject<ResultEntity>(GetOTPRefByUsernameResult);

            }
            catch (Exception e)
            {
                Debug.WriteLine(e.Message);

                throw e;
            }
        }

        /// <summary>
        /// Checks an OTP password against its reference number and returns the outcome as a
        /// ResultList, which wraps a List of ResultEntity, rather than as a single entity.
        /// </summary>
        public async Task<ResultList> CheckOTPByUsername(string OTPpassword, string OTPRefNo)
        {
           
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // Sim mode accepts when either the reference is "1234" or the password is
                // "123456". Ref "9999" with password "123456" passes through the second branch,
                // while ref "9999" with "000000" fails. A null OTPRefNo throws
                // NullReferenceException here, outside the try. A null password throws only when
                // the reference check fails.
                if (OTPRefNo.Equals("1234"))
                {
                    return new ResultList()
                    {
                        Result = new List<ResultEntity>()
                        {
                            new ResultEntity()
                            {
                                // A success is a one-item list whose entry has Result true and
                                // ResultID "1".
                                Result=true,
                                ResultID="1"
                                
                            }
                        }
                    };
                }
                else if (OTPpassword.Equals("123456"))
                {
                    return new ResultList()
                    {
                        Result = new List<ResultEntity>()
                        {
                            new ResultEntity()
                            {
                                Result=true,
                                ResultID="1"

                            }
                        }
                    };
                }
                else
                {
                    return new ResultList()
                    {
                        Result = new List<ResultEntity>()
                        {
                            new ResultEntity()
                            {
                                // The failure entry keeps the same ResultID "1" and differs only
                                // in Result false and the ErrorMessage. Callers must tell outcomes
                                // apart by Result, not by ResultID.
                                Result=false,
                                ResultID="1",
                                ErrorMessage="invalid OTPRef You come with incorrect process"

                            }
                        }
                    };
                }
            }
            try
            {

                string methodName = "CheckOTPByUsername";
                IDictionary<string, object> parameters = new Dictionary<string, object>();

                // Keys here are lower camel case ("otpRefNo", "otpPassword"), unlike "AccountNo"
                // in CheckActiveAccount. When editing, keep each method's keys exactly as written.
                parameters.Add("otpRefNo", OTPRefNo);
                parameters.Add("otpPassword", OTPpassword);

                string CheckOTPResult = await SendJsonRequestAsync(URL_AO_AccountOpening, methodName, parameters, true, true);
                // A failed request is rethrown below, but a reply that reports a failed check
                // comes back as a normal ResultList. Callers must read Result on its entries.
                return DeserializeObject<ResultList>(CheckOTPResult);
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.Message);

                throw e;
            }
        }

        /// <summary>
        /// Runs the remote CheckCIDExpire method and returns an AccountEntity rather than a
        /// ResultEntity.
        /// </summary>
        public async Task<AccountEntity> CheckCIDExpire()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // The sample entity sets only ErrorCode to "0000"; every other AccountEntity field
                // keeps its default value.
                return new AccountEntity()
                {  ErrorCode ="0000"
                };
            }

            try
            {

                String methodName = "CheckCIDExpire";

                // No arguments are sent. The concrete Dictionary is accepted by
                // SendJsonRequestAsync just as the IDictionary locals are elsewhere.
                var parameters = new Dictionary<String, Object>();

                var CheckCIDExpireResult = await SendJsonRequestAsync(URL_AO_AccountOpening, methodName, parameters, true, true);
                return DeserializeObject<AccountEntity>(CheckCIDExpireResult);

            }
            catch (Exception e)
            {
                // As in CheckActiveAccount, a failure becomes a returned AccountEntity built from
                // the exception, not a thrown error.
                return await CreateResultFromException<AccountEntity>(e, false);
            }
        }

        /// <summary>
        /// Fetches the risk questions as a QuestionRiskList. In sim mode it returns eleven
        /// questions parsed from the JSON below, each with English and Thai text.
        /// </summary>
        public async Task<QuestionRiskList> GetNewSuitRiskAssestment()
        {

            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // Questions 1 to 10 each have four choices per language. Question 11 has only
                // Choice1 and Choice2, with Choice3 and Choice4 null, so any display code must
                // allow missing choices. TotalRecord is 11, matching the number of entries.
                // Several Thai strings contain literal "<br />" sequences that reach the caller
                // unchanged.
                return DeserializeObject<QuestionRiskList>(@"{""Questions"":
[
{
""QuestionNo"":1,
""QuestionEN"":""Please indicate your age"",
""Choice1EN"":""> 60 years"",
""Choice2EN"":""50 - 60 years"",
""Choice3EN"":""35 - 49 years"",
""Choice4EN"":""< 35 years"",
""QuestionTH"":""ปัจจุบันท่านอายุเท่าไหร่"",
""Choice1TH"":""มากกว่า 60 ปี"",
""Choice2TH"":""50 - 60 ปี"",
""Choice3TH"":""35 - 49 ปี"",
""Choice4TH"":""น้อยกว่า 35 ปี"",
""CreatedBy"":""nan"",
""CreatedDate"":""2015-01-20T20:14:27.6"",
""UpdatedBy"":""nan"",
""UpdatedDate"":""2015-01-20T20:14:27.6"",
""ConfirmFlow"":null,
""EAIErrorCode"":null,
""EAIErrorMessage"":null,
""ErrorCode"":null,
""ErrorMessage"":null,
""IsError"":false,
""IsUnsuccessPage"":false},
{
""QuestionNo"":2,
""QuestionEN"":""How would you rate your investment knowledge? (Investment knowledge in mutual funds, equities, bonds, commodities and derivatives)"",
""Choice1EN"":""None"",
""Choice2EN"":""Novice"",
""Choice3EN"":""Fair knowledge"",
""Choice4EN"":""Extensive knowledge "",
""QuestionTH"":""ความรู้ของท่านเกี่ยวกับการลงทุน"",
""Choice1TH"":""ไม่มีความรู้เลย"",
""Choice2TH"":""มีความรู้น้อย"",
""Choice3TH"":""มีความรู้ปานกลาง"",
""Choice4TH"":""มีความรู้มาก"",
""CreatedBy"":""nan"",
""CreatedDate"":""2015-01-20T20:14:27.603"",
""UpdatedBy"":""nan"",
""UpdatedDate"":""2015-01-20T20:14:27.603"",
""ConfirmFlow"":null,
""EAIErrorCode"":null,
""EAIErrorMessage"":null,
""ErrorCode"":null,
""ErrorMessage"":null,
""IsError"":false,
""IsUnsuccessPage"":false},
{
""QuestionNo"":3,
""QuestionEN"":""How many years have you been investing?"",
""Choice1EN"":""None"",
""Choice2EN"":""< 1 year"",
""Choice3EN"":""1 - 5 years"",
""Choice4EN"":""> 5 years"",
""QuestionTH"":""ประสบการณ์การลงทุนในหลักทรัพย์ของท่าน (หลักทรัพย์ หมายถึง หน่วยลงทุน หรือหุ้นกู้ หรือหุ้น หรือพันธบัตรรัฐบาล หรือตราสารอนุพันธ์)"",
""Choice1TH"":""ไม่มี"",
""Choice2TH"":""น้อยกว่า 1 ปี"",
""Choice3TH"":""1-5 ปี"",
""Choice4TH"":""มากกว่า 5 ปี"",
""CreatedBy"":""nan"",
""CreatedDate"":""2015-01-20T20:14:27.613"",
""UpdatedBy"":""nan"",
""UpdatedDate"":""2015-01-20T20:14:27.613"",
""ConfirmFlow"":null,
""EAIErrorCode"":null,
""EAIErrorMessage"":null,
""ErrorCode"":null,
""ErrorMessage"":null,
""IsError"":false,
""IsUnsuccessPage"":false},
{
""QuestionNo"":4,
""QuestionEN"":""How soon will you expect to make withdrawal from “this investment portion”?"",
""Choice1EN"":""< 1 year"",
""Choice2EN"":""1 - 3 years"",
""Choice3EN"":""4 - 7 years"",
""Choice4EN"":""> 7 years"",
""QuestionTH"":""ระยะเวลาที่ท่านคาดว่าจะไม่จำเป็นต้องใช้เงินลงทุนส่วนนี้"",
""Choice1TH"":""น้อยกว่า 1 ปี"",
""Choice2TH"":""ระหว่าง 1-3 ปี"",
""Choice3TH"":""มากกว่า 3 ปีขึ้นไปแต่ไม่เกิน 7 ปี "",
""Choice4TH"":""มากกว่า 7 ปีขึ้นไป"",
""CreatedBy"":""nan"",
""CreatedDate"":""2015-01-20T20:14:27.623"",
""UpdatedBy"":""nan"",
""UpdatedDate"":""2015-01-20T20:14:27.623"",
""ConfirmFlow"":null,
""EAIErrorCode"":null,
""EAIErrorMessage"":null,
""ErrorCode"":null,
""ErrorMessage"":null,
""IsError"":false,
""IsUnsuccessPage"":false},
{
""QuestionNo"":5,
""QuestionEN"":""Do you intend to use any part (return, dividend or principal) of “this investment portion” for your regular expenses?"",
""Choice1EN"":""Most needed"",
""Choice2EN"":""Somewhat needed"",
""Choice3EN"":""Slightly needed"",
""Choice4EN"":""Not needed at all"",
""QuestionTH"":""ท่านต้องการรายได้จากเงินลงทุนส่วนนี้เพื่อเป็นค่าใช้จ่ายประจำหรือไม่"",
""Choice1TH"":""ต้องการมากที่สุด"",
""Choice2TH"":""ต้องการบ้าง"",
""Choice3TH"":""ต้องการเพียงเล็กน้อย"",
""Choice4TH"":""ไม่มีความต้องการ"",
""CreatedBy"":""nan"",
""CreatedDate"":""2015-01-20T20:14:27.633"",
""UpdatedBy"":""nan"",
""UpdatedDate"":""2015-01-20T20:14:27.633"",
""ConfirmFlow"":null,
""EAIErrorCode"":null,
""EAIErrorMessage"":null,
""ErrorCode"":null,
""ErrorMessage"":null,
""IsError"":false,
""IsUnsuccessPage"":false},
{
""QuestionNo"":6,
""QuestionEN"":""To what extent is “this investment portion” to your overall wealth?"",
""Choice1EN"":""> 60%"",
""Choice2EN"":""31 - 60%"",
""Choice3EN"":""10 - 30%"",
""Choice4EN"":""< 10%"",
""QuestionTH"":""สัดส่วนเงินลงทุนส่วนนี้เทียบกับทรัพย์สินรวมของท่าน"",
""Choice1TH"":""ร้อยละ 60 ขึ้นไป"",
""Choice2TH"":""มากกว่าร้อยละ 30 แต่ไม่เกินร้อยละ 60"",
""Choice3TH"":""ร้อยละ 10-30"",
""Choice4TH"":""น้อยกว่าร้อยละ 10"",
""CreatedBy"":""nan"",
""CreatedDate"":""2015-01-20T20:14:27.643"",
""UpdatedBy"":""nan"",
""UpdatedDate"":""2015-01-20T20:14:27.643"",
""ConfirmFlow"":null,
""EAIErrorCode"":null,
""EAIErrorMessage"":null,
""ErrorCode"":null,
""ErrorMessage"":null,
""IsError"":false,
""IsUnsuccessPage"":false},
{
""QuestionNo"":7,
""QuestionEN"":""My most important investment goal is to :"",
""Choice1EN"":""Preserve my original investment."",
""Choice2EN"":""Receive some growth and provide income."",
""Choice3EN"":""Grow faster than inflation but still provide some income."",
""Choice4EN"":""Grow as fast as possible. Income is not important today."",
""QuestionTH"":""ทัศนคติเกี่ยวกับการลงทุนของท่าน"",
""Choice1TH"":""ไม่สามารถทนต่อการขาดทุนเงินต้นได้เลย แม้ว่าจะมีโอกาสได้รับผลตอบแทนที่สูงขึ้นบ้าง"",
""Choice2TH"":""สามารถทนต่อการขาดทุนเงินต้นได้เล็กน้อย เพื่อมีโอกาสได้รับผลตอบแทนที่สูงขึ้นบ้าง"",
""Choice3TH"":""สามารถทนต่อการขาดทุนเงินต้นได้ เพื่อมีโอกาสได้รับผลตอบแทนที่สูงขึ้น"",
""Choice4TH"":""ต้องการผลตอบแทนที่สูง โดยไม่มีข้อจำกัดในการลงทุน"",
""CreatedBy"":""nan"",
""CreatedDate"":""2015-01-20T20:14:27.653"",
""UpdatedBy"":""nan"",
""UpdatedDate"":""2015-01-20T20:14:27.653"",
""ConfirmFlow"":null,
""EAIErrorCode"":null,
""EAIErrorMessage"":null,
""ErrorCode"":null,
""ErrorMessage"":null,
""IsError"":false,
""IsUnsuccessPage"":false},
{
""QuestionNo"":8,
""QuestionEN"":""In order to get high return over a long-term investment horizon, do you agree and accept that annual return of this “investment portion” could vary greatly?"",
""Choice1EN"":""Disagree and cannot accept"",
""Choice2EN"":""Somewhat agree but not acceptable"",
""Choice3EN"":""Agree and acceptable"",
""Choice4EN"":""Strongly agree and acceptable"",
""QuestionTH"":""การลงทุนในหลักทรัพย์ที่มีความผันผวนสูงมักให้ผลตอบแทนที่สูงในระยะยาว แต่มีความเสี่ยงที่จะทำให้ขาดทุน<br />ได้มากขึ้นเช่นกัน ท่านสามารถรับความเสี่ยงจากการลงทุนได้ในระดับใด"",
""Choice1TH"":""น้อยที่สุดโดยต้องการเน้นการลงทุนที่สร้างกระแสรายได้ประจำและให้ความปลอดภัยในการลงทุนสูงสุด แม้ว่าจะได้รับผลตอบแทนในระดับที่ต่ำสุด"",
""Choice2TH"":""รับได้ในระดับต่ำ โดยสามารถรับความเสี่ยงในการขาดทุนจากการลงทุนได้บ้างเพื่อเพิ่มโอกาสที่จะได้รับผลตอบแทนที่สูงขึ้นในระยะยาว"",
""Choice3TH"":""ปานกลาง โดยสามารถรับความเสี่ยงได้พอสมควร เพื่อสร้างโอกาสในการได้รับผลตอบแทนที่สูงกว่า<br />ในระยะยาว<br />"",
""Choice4TH"":""มาก โดยสามารถรับความเสี่ยงได้สูงสุดเพื่อสร้างโอกาสในการได้รับผลตอบแทนที่สูงสุดในระยะยาว"",
""CreatedBy"":""nan"",
""CreatedDate"":""2015-01-20T20:14:27.663"",
""UpdatedBy"":""nan"",
""UpdatedDate"":""2015-01-20T20:14:27.663"",
""ConfirmFlow"":null,
""EAIErrorCode"":null,
""EAIErrorMessage"":null,
""ErrorCode"":null,
""ErrorMessage"":null,
""IsError"":false,
""IsUnsuccessPage"":false},
{
""QuestionNo"":9,
""QuestionEN"":""In certain period of time, return from safest investment (i.e. bonds) could be less than inflation. Will you be likely to adopt such investment style?"",
""Choice1EN"":""Yes, principal must be fully protected even though return will be less than inflation"",
""Choice2EN"":""Somewhat, will have to take certain risks (i.e. < 5% in equities) to be on par with inflation"",
""Choice3EN"":""No, rather take some risks (i.e. 5 - 15% in equities) for higher potential return"",
""Choice4EN"":""No, prefer to take more risks (i.e. >15% in equities) for much higher potential return"",
""QuestionTH"":""ในบางช่วงเวลา การลงทุนโดยเน้นความปลอดภัยของเงินลงทุนจะให้ผลตอบแทนในระดับที่ต่ำกว่าเงินเฟ้อ <br />ซึ่งอาจจะทำให้อำนาจในการซื้อลดลงได้ เมื่อพิจารณาถึงเป้าหมายในการลงทุน ของท่าน ข้อใดต่อไปนี้ตรงกับท่านมากที่สุด"",
""Choice1TH"":""เงินต้นสำหรับการลงทุนต้องปลอดภัย แม้ว่าจะได้รับผลตอบแทนต่ำกว่าอัตราเงินเฟ้อ"",
""Choice2TH"":""รับความเสี่ยงในการสูญเสียเงินต้นได้บ้าง เพื่อคงระดับอัตราผลตอบแทนจากการลงทุนให้สูงกว่าอัตรา<br />เงินเฟ้อ"",
""Choice3TH"":""เน้นสร้างผลตอบแทนให้สูงกว่าระดับเงินเฟ้อในระดับหนึ่ง โดยสามารถรับความเสี่ยงได้"",
""Choice4TH"":""ต้องการให้ผลตอบแทนสูงกว่าระดับเงินเฟ้อมากที่สุด โดยสามารถรับความเสี่ยงได้เต็มที่"",
""CreatedBy"":""nan"",
""CreatedDate"":""2015-01-20T20:14:27.673"",
""UpdatedBy"":""nan"",
""UpdatedDate"":""2015-01-20T20:14:27.673"",
""ConfirmFlow"":null,
""EAIErrorCode"":null,
""EAIErrorMessage"":null,
""ErrorCode"":null,
""ErrorMessage"":null,
""IsError"":false,
""IsUnsuccessPage"":false},
{
""QuestionNo"":10,
""QuestionEN"":""What is your risk tolerance degree?"",
""Choice1EN"":""< 10% loss"",
""Choice2EN"":""10 - 20% loss"",
""Choice3EN"":""21 - 50% loss"",
""Choice4EN"":""> 50% loss"",
""QuestionTH"":""ท่านคิดว่าท่านจะยอมรับผลขาดทุนจากการลงทุนในกองทุนรวมได้มากเพียงใด"",
""Choice1TH"":""ต่ำกว่าร้อยละ 10"",
""Choice2TH"":""ร้อยละ 10 ถึง 20"",
""Choice3TH"":""มากกว่าร้อยละ 20 แต่ไม่เกินร้อยละ 50"",
""Choice4TH"":""มากกว่าร้อยละ 50 "",
""CreatedBy"":""nan"",
""CreatedDate"":""2015-01-20T20:14:27.683"",
""UpdatedBy"":""nan"",
""UpdatedDate"":""2015-01-20T20:14:27.683"",
""ConfirmFlow"":null,
""EAIErrorCode"":null,
""EAIErrorMessage"":null,
""ErrorCode"":null,
""ErrorMessage"":null,
""IsError"":false,
""IsUnsuccessPage"":false},
{
""QuestionNo"":11,
""QuestionEN"":""Will you be able to tolerate foreign exchange risk from investing in offshore products ( given this portion accounts for > 20% of Net Asset Value)?"",
""Choice1EN"":""No"",
""Choice2EN"":""Yes"",
""Choice3EN"":null,
""Choice4EN"":null,
""QuestionTH"":""ท่านสามารถรับความเสี่ยงด้านอัตราแลกเปลี่ยนในกรณีลงทุนในกองทุนรวมที่มีนโยบายลงทุนในต่างประเทศ<br />ตั้งแต่ร้อยละ 20 ของมูลค่าทรัพย์สินสุทธิ (NAV) ได้"",
""Choice1TH"":""ไม่ได้"",
""Choice2TH"":""ได้"",
""Choice3TH"":null,
""Choice4TH"":null,
""CreatedBy"":""nan"",
""CreatedDate"":""2015-01-20T20:14:27.693"",
""UpdatedBy"":""nan"",
""UpdatedDate"":""2015-01-20T20:14:27.693"",
""ConfirmFlow"":null,
""EAIErrorCode"":null,
""EAIErrorMessage"":null,
""ErrorCode"":null,
""ErrorMessage"":null,
""IsError"":false,
""IsUnsuccessPage"":false}],
""TotalRecord"":11,
""EAIErrorCode"":null,
""EAIErrorMessage"":null,
""ErrorCode"":null,
""ErrorMessage"":null,
""IsError"":false,
""IsUnsuccessPage"":false
}");
            }
            try
            {
                

            // The remote method name "NewSuitQuestionRisk" differs from this C# method's name, so
            // search for this string when tracing the server call.
            String methodName = "NewSuitQuestionRisk";
                // The request carries no arguments; the full question set comes back in one reply.
                IDictionary<string, object> parameters = new Dictionary<string, object>();

                String GetNewSuitRiskAssestmentResult = await SendJsonRequestAsync(URL_AO_AccountOpening, methodName, parameters, true, true);
                // The reply is mapped to QuestionRiskList by the same DeserializeObject path the
                // sim JSON above uses, so both sources must share the same field names.
                return DeserializeObject<QuestionRiskList>(GetNewSuitRiskAssestmentResult);

            }
            catch (Exception e)
            {
                // The exception is rethrown without any debug logging, unlike GetAccList,
                // GetOTPRefByUsername and CheckOTPByUsername, which write the message first.
                throw e;
            }

        }
        
    }
}
