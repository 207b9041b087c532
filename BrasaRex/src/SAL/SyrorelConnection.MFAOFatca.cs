/*
 * Fetches three pieces of account-opening data: a FATCA status result, the FATCA question list and
 * the risk-assessment question list. Each method first compares PrinoMex.Current.Mode with "sim".
 * In that mode it waits one second and parses a JSON reply embedded in the method. Otherwise it
 * sends an empty parameter dictionary under a fixed method name to URL_AO_AccountOpening through
 * SendJsonRequestAsync and parses the response string with DeserializeObject. The status call
 * turns any exception into a ResultEntity through CreateResultFromException, while both question
 * calls let the exception reach their caller. None of the three reads anything another one
 * produces, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.Security;
using BrasaRex.Utils;
using Newtonsoft.Json;
using ModernHttpClient;
using System.Security.Cryptography;
using Xamarin.Forms;
using BrasaRex.DTO;
using System.Net.NetworkInformation;

using System.Net.Http.Headers;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Gives a ResultEntity in both modes, and on the live path also when the request or
        /// parsing fails, so callers can read its IsError and ErrorCode fields instead of wrapping
        /// the call in a try block.
        /// </summary>
        public async Task<ResultEntity> CheckFATCAStatus()
        {
            // The check is ordinary case-sensitive string equality, so a mode of "Sim" or "SIM"
            // takes the live path and sends a real request.
            if (PrinoMex.Current.Mode == "sim")
            {
                // The one-second wait means the sim path also returns only after a delay, as the
                // live request does, so any busy indicator a caller shows stays up briefly in both
                // modes.
                await Task.Delay(1000);
                // The embedded reply has Result true, ResultValue "0", IsError false and ErrorCode
                // "0000", so a caller that branches on IsError always takes its success branch in
                // sim mode. The string ends in a line break inside the verbatim literal, which
                // JSON parsing treats as trailing whitespace.
                var jsonRtnValue = @"{""Result"":true,""ResultValue"":""0"",""CreatedBy"":"""",""CreatedDate"":""2018-10-10T11:26:29.0172944+07:00"",""UpdatedBy"":"""",""UpdatedDate"":""2018-10-10T11:26:29.0172944+07:00"",""EAIErrorCode"":""NF"",""ErrorCode"":""0000"",""IsError"":false,""IsUnsuccessPage"":false}
";

                // The embedded reply goes through the same DeserializeObject call as the live
                // response, so a renamed property on ResultEntity affects both paths alike and
                // shows up in sim mode as well.
                return DeserializeObject<ResultEntity>(jsonRtnValue);
            }
            else
            {
                try
                {
                    // "FATCAStatus" is passed to SendJsonRequestAsync together with
                    // URL_AO_AccountOpening; the other two methods use the same URL and differ
                    // only in this name and in the type they parse.
                    string methodName = "FATCAStatus";
                    // The dictionary stays empty, so the request carries no parameters of its own.
                    // It is still built and passed because SendJsonRequestAsync takes one.
                    IDictionary<string, object> dict = new Dictionary<string, object>();

                    // The call is awaited inside the try block, so a failure while sending, or
                    // while reading the response, is raised here and handled by the catch below.
                    // All three live calls pass the same two true flags.
                    string responseString = await SendJsonRequestAsync(URL_AO_AccountOpening, methodName, dict, true, true);

                    // Parsing also sits inside the try block, so an exception thrown by
                    // DeserializeObject on a malformed body ends in the same ResultEntity path as
                    // a failed request.
                    return DeserializeObject<ResultEntity>(responseString);
                }
                catch (Exception ex)
                {
                    // CreateResultFromException builds the ResultEntity that is returned in place
                    // of a parsed response, so callers of this method get a result object instead
                    // of an exception.
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }
        }

        /// <summary>
        /// Returns a QuestionFATCAList parsed either from the embedded reply or from the server.
        /// Unlike CheckFATCAStatus, a failure on the live path is not converted into a result, so
        /// callers must catch exceptions themselves.
        /// </summary>
        public async Task<QuestionFATCAList> GetFatcaQuestion()
        {
            // Same ordinal, case-sensitive mode test as in CheckFATCAStatus; only the exact value
            // "sim" selects the embedded reply.
            if (PrinoMex.Current.Mode == "sim")
            {
                // Same one-second wait as the status call, so the question screen also sees a
                // delay in sim mode.
                await Task.Delay(1000);
                // The embedded reply holds nine questions with QustionKey values 1 through 9 and
                // TotalRecord 9, each with Thai and English text. DescrTH and DescrEN carry
                // explanatory text for keys 1 to 3 and are null for keys 4 to 9, and several
                // strings contain <BR> or <sup> markup, so display code must handle null
                // descriptions and embedded tags. The key is spelled QustionKey, and that spelling
                // must match what the list's item type maps when parsing.
                var jsonRtnValue = @"{""QuestionsFATCA"":[{""QustionKey"":1,""QuestionTH"":""ท่านเป็นพลเมืองอเมริกันใช่ หรือไม่"",""QuestionEN"":""Are you a U.S. Citizen?"",""DescrTH"":""โปรดตอบ \""ใช่\"" หากท่านเป็นพลเมืองอเมริกัน แม้ว่าจะอาศัยอยู่นอกสหรัฐอเมริกา<BR> โปรดตอบ \""ใช่\"" หากท่านมีสถานะเป็นพลเมืองของหลายประเทศ และหนึ่งในนั้นคือเป็นพลเมืองอเมริกัน<BR>โปรดตอบ \""ใช่\"" หากท่านเกิดในสหรัฐอเมริกา (หรือดินแดนที่เป็นของสหรัฐอเมริกัน) และยังไม่ได้สละความเป็น พลเมืองอเมริกันอย่างสมบรูณ์ตามกฎหมาย "",""DescrEN"":""You must answer “Yes” if you are a U.S. citizen even though you reside outside of the U.S.<BR>You must answer “Yes” if you hold multiple citizenships, one of which is U.S. citizenship.<BR>You must answer \""Yes\"" if you were born in the U.S. (or U.S. Territory) and have not legally surrendered U.S. citizenship."",""CreatedBy"":""Sa"",""CreatedDate"":""2016-05-13T16:14:15.223"",""UpdatedBy"":"""",""UpdatedDate"":""2018-10-03T15:08:16.1088352+07:00"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QustionKey"":2,""QuestionTH"":""ท่านเป็นผู้ถือบัตรประจำตัวผู้มีถิ่นที่อยู่ถาวรอย่างถูกต้องตามกฏหมายในสหรัฐอเมริกา (เช่น กรีนการ์ด) ใช่ หรือไม่"",""QuestionEN"":""Are you a holder of any U.S. Permanent Resident Card (e.g. Green Card)? "",""DescrTH"":""โปรดตอบ \""ใช่\"" หากสำนักงานตรวจคนเข้าเมืองและสัญชาติของสหรัฐอเมริกาได้ออกบัตรประจำตัวผู้มีถิ่นที่อยู่ถาวรอย่างถูกต้องตามกฏหมายในสหรัฐอเมริกาให้แก่ท่าน ไม่ว่าบัตรดังกล่าวของท่านจะหมดอายุแล้วหรือไม่ ณ วันที่ท่านกรอกและลงลายมือชื่อในแบบฟอร์มนี้<BR>ควรตอบ \""ไม่ใช่\"" หากบัตรดังกล่าวของท่านได้ถูกสละ ยกเลิก หรือถอดถอนอย่างเป็นทางการแล้ว ณ วันที่ท่านกรอกและลงลายมือชื่อในแบบฟอร์มนี้"",""DescrEN"":""You must answer “Yes” if the U.S. Citizenship and Immigration Service (USCIS) has issued a U.S. Permanent Resident Card to you, regardless of whether or not such card has expired on the date you complete and sign this form.<BR>You should answer \""No\"" if such card has been officially abandoned, revoked, or relinquished as of the date you sign and complete this form."",""CreatedBy"":""Sa"",""CreatedDate"":""2016-05-13T16:14:15.223"",""UpdatedBy"":"""",""UpdatedDate"":""2018-10-03T15:08:16.1098353+07:00"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QustionKey"":3,""QuestionTH"":""ท่านมีสถานะเป็นผู้มีถิ่นที่อยู่ในสหรัฐอเมริกาเพื่อวัตถุประสงค์ในการเก็บภาษีอากรของสหรัฐอเมริกา ใช่ หรือไม่"",""QuestionEN"":""Are you a U.S. resident for U.S. tax purposes?"",""DescrTH"":""ท่านอาจถูกพิจารณาว่าเป็นผู้มีถิ่นที่อยู่ในสหรัฐอเมริกาหากเป็นไปตามเกณฑ์ \""Substantial Physical Presence Test\"" เช่น ในปีปัจจุบันท่านอยู่ในสหรัฐอเมริกาอย่างน้อย 183 วัน เป็นต้น และท่านต้องการรายละเอียด เพิ่มเติม โปรดศึกษา ข้อมูลในเว็บไซต์ของ หน่วนงานจัดเก็บภาษีอากรของสหรัฐอเมริกา (Internal Revenue Service : IRS) ดังนี้ http://www.irs.gov/Individuals/International-Taxpayers/Substantial-Presence-Test"",""DescrEN"":""You may be considered a U.S. resident if you meet the “Substantial Physical Presence Test”, for instance, during the current year, you were present in the U.S. for at least 183 days. For more details, please refer to the information on the IRS’ website:  http://www.irs.gov/Individuals/International-Taxpayers/Substantial-Presence-Test."",""CreatedBy"":""Sa"",""CreatedDate"":""2016-05-13T16:14:15.223"",""UpdatedBy"":"""",""UpdatedDate"":""2018-10-03T15:08:16.1118354+07:00"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QustionKey"":4,""QuestionTH"":""ท่านเกิดในสหรัฐอเมริกา (หรือดินแดนที่เป็นของสหรัฐอเมริกา) แต่ได้สละความเป็นพลเมืองอเมริกันอย่างสมบูรณ์ตามกฎหมายแล้ว"",""QuestionEN"":""Were you born in th U.S. (or U.S. Territory) but have legally surrendered U.S. citizenship ?"",""DescrTH"":null,""DescrEN"":null,""CreatedBy"":""Sa"",""CreatedDate"":""2016-05-13T16:14:15.223"",""UpdatedBy"":"""",""UpdatedDate"":""2018-10-03T15:08:16.1128354+07:00"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QustionKey"":5,""QuestionTH"":""ท่านมีคำสั่งทำรายการโอนเงินเป็นประจำโดยอัตโนมัติจากบัญชีที่เปิดไว้หรือมีอยู่กับกลุ่มธุรกิจการเงินของ DALVIRO<sup>1</sup> ไปยังบัญชีในสหรัฐอเมริกา ใช่ หรือไม่"",""QuestionEN"":""Do you have standing instructions to transfer funds from the account opened or held with DALVIRO Financial Group<sup>1</sup> to an account maintained in the U.S. ?"",""DescrTH"":null,""DescrEN"":null,""CreatedBy"":""Sa"",""CreatedDate"":""2016-05-13T16:14:15.223"",""UpdatedBy"":"""",""UpdatedDate"":""2018-10-03T15:08:16.1138355+07:00"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QustionKey"":6,""QuestionTH"":""ท่านมีการมอบอำนาจหรือให้อำนาจการลงลายมือชื่อแก่บุคคลที่มีที่อยู่ในสหรัฐอเมริกา เพื่อการใดๆ ที่เกี่ยวข้องกับบัญชีที่เปิดไว้หรือมีอยู่กับกลุ่มธุรกิจการเงินของ DALVIRO ใช่ หรือไม่"",""QuestionEN"":""Do you have a power of attorney or signatory authority for the account opened or held with DALVIRO Financial Group granted to person with the U.S. address ?"",""DescrTH"":null,""DescrEN"":null,""CreatedBy"":""Sa"",""CreatedDate"":""2016-05-13T16:14:15.223"",""UpdatedBy"":"""",""UpdatedDate"":""2018-10-03T15:08:16.1148355+07:00"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QustionKey"":7,""QuestionTH"":""ท่านมีที่อยู่เพื่อการติดต่อหรือดำเนินการเกี่ยวกับบัญชีที่เปิดไว้หรือมีอยู่กับกลุ่มธุรกิจการเงินของ DALVIRO แต่เพียงที่อยู่เดียวซึ่งเป็นที่อยู่สำหรับรับไปรษณีย์แทนหรือที่อยู่สำหรับการส่งต่อ ใช่ หรือไม่"",""QuestionEN"":""Do you have a hold mail or in case of address as the sold address for the account opened or held with DALVIRO Financial Group ?"",""DescrTH"":null,""DescrEN"":null,""CreatedBy"":""Sa"",""CreatedDate"":""2016-01-02T15:24:00"",""UpdatedBy"":"""",""UpdatedDate"":""2018-10-03T15:08:16.1158356+07:00"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QustionKey"":8,""QuestionTH"":""ท่านมีที่อยู่อาศัยในปัจจุบัน หรือที่อยู่เพื่อการติดต่อในสหรัฐอเมริกา สำหรับบัญชีที่เปิดไว้หรือมีอยู่กับกลุ่มธุรกิจการเงินของ DALVIRO ใช่ หรือไม่"",""QuestionEN"":""Do you have a current U.S. residence address or U.S. mailing address for the account opened or held with DALVIRO Financial Group ?"",""DescrTH"":null,""DescrEN"":null,""CreatedBy"":""Sa"",""CreatedDate"":""2016-01-02T15:25:00"",""UpdatedBy"":"""",""UpdatedDate"":""2018-10-03T15:08:16.1168357+07:00"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QustionKey"":9,""QuestionTH"":""ท่านมีหมายเลขโทรศัพท์ในสหรัฐอเมริกา เพื่อการติดต่อท่านหรือบุคคลอื่นที่เกี่ยวข้องกับบัญชีที่เปิดไว้หรือมีอยู่กับกลุ่มธุรกิจการเงินของ DALVIRO หรือไม่"",""QuestionEN"":""Do you have U.S. telephone number for contacting you or another person in relation to the account opened or held with DALVIRO Financial Group ?"",""DescrTH"":null,""DescrEN"":null,""CreatedBy"":""Sa"",""CreatedDate"":""2016-01-02T15:25:00"",""UpdatedBy"":"""",""UpdatedDate"":""2018-10-03T15:08:16.1188358+07:00"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}],
""TotalRecord"":9,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}";
                // TotalRecord is a separate field in the JSON and is not computed from the array.
                // In this reply it equals the nine questions, but DeserializeObject does not check
                // that the two agree.
                return DeserializeObject<QuestionFATCAList>(jsonRtnValue);
            }
            else
            {
                // The try block adds no handling of its own; it only passes exceptions on through
                // the catch below.
                try
                {
                    // "QuestionFATCA" selects the question list on the same URL that the status
                    // and risk calls use.
                    string methodName = "QuestionFATCA";
                    // Empty for the same reason as in CheckFATCAStatus: the request carries no
                    // parameters.
                    IDictionary<string, object> dict = new Dictionary<string, object>();

                    // The flags match those of the other two live calls, so the three requests
                    // differ only in their method name.
                    string responseString = await SendJsonRequestAsync(URL_AO_AccountOpening, methodName, dict, true, true);

                    // The response string is parsed straight into QuestionFATCAList. This method
                    // does not look at IsError or ErrorCode in the parsed object; that is left to
                    // the caller.
                    return DeserializeObject<QuestionFATCAList>(responseString);
                }
                catch (Exception)
                {
                    // The exception is rethrown unchanged with its original stack trace, so a
                    // network or parsing failure reaches the caller as the same exception.
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns a QuestionRiskList of multiple-choice questions, each with Thai and English
        /// wording for the question and its choices. As in GetFatcaQuestion, a live failure
        /// propagates instead of becoming a result object.
        /// </summary>
        public async Task<QuestionRiskList> GetRiskAssestment()
        {
            // Same exact "sim" comparison as the other two methods.
            if (PrinoMex.Current.Mode == "sim")
            {
                // Same one-second wait before the embedded reply is parsed.
                await Task.Delay(1000);
                // The embedded reply holds eleven questions, numbered 1 to 11 by QuestionNo, with
                // TotalRecord 11. Questions 1 to 10 have four choices each. Question 11 has only
                // two, with Choice3 and Choice4 null in both languages, so code that lists choices
                // must skip null entries. In every question Choice1 is the most cautious answer
                // and Choice4 the least, for example "> 60 years" through "< 35 years" for age,
                // and "< 10% loss" through "> 50% loss" for tolerated loss.
                var jsonRtnValue = @"{""Questions"":[{""QuestionNo"":1,""QuestionEN"":""Please indicate your age"",""Choice1EN"":""> 60 years"",""Choice2EN"":""50 - 60 years"",""Choice3EN"":""35 - 49 years"",""Choice4EN"":""< 35 years"",""QuestionTH"":""ปัจจุบันท่านอายุเท่าไหร่"",""Choice1TH"":""มากกว่า 60 ปี"",""Choice2TH"":""50 - 60 ปี"",""Choice3TH"":""35 - 49 ปี"",""Choice4TH"":""น้อยกว่า 35 ปี"",""CreatedBy"":""staff"",""CreatedDate"":""2015-01-20T20:14:27.6"",""UpdatedBy"":""staff"",""UpdatedDate"":""2015-01-20T20:14:27.6"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QuestionNo"":2,""QuestionEN"":""How would you rate your investment knowledge? (Investment knowledge in mutual funds, equities, bonds, commodities and derivatives)"",""Choice1EN"":""None"",""Choice2EN"":""Novice"",""Choice3EN"":""Fair knowledge"",""Choice4EN"":""Extensive knowledge "",""QuestionTH"":""ความรู้ของท่านเกี่ยวกับการลงทุน"",""Choice1TH"":""ไม่มีความรู้เลย"",""Choice2TH"":""มีความรู้น้อย"",""Choice3TH"":""มีความรู้ปานกลาง"",""Choice4TH"":""มีความรู้มาก"",""CreatedBy"":""staff"",""CreatedDate"":""2015-01-20T20:14:27.603"",""UpdatedBy"":""staff"",""UpdatedDate"":""2015-01-20T20:14:27.603"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QuestionNo"":3,""QuestionEN"":""How many years have you been investing?"",""Choice1EN"":""None"",""Choice2EN"":""< 1 year"",""Choice3EN"":""1 - 5 years"",""Choice4EN"":""> 5 years"",""QuestionTH"":""ประสบการณ์การลงทุนในหลักทรัพย์ของท่าน (หลักทรัพย์ หมายถึง หน่วยลงทุน หรือหุ้นกู้ หรือหุ้น หรือพันธบัตรรัฐบาล หรือตราสารอนุพันธ์)"",""Choice1TH"":""ไม่มี"",""Choice2TH"":""น้อยกว่า 1 ปี"",""Choice3TH"":""1-5 ปี"",""Choice4TH"":""มากกว่า 5 ปี"",""CreatedBy"":""staff"",""CreatedDate"":""2015-01-20T20:14:27.613"",""UpdatedBy"":""staff"",""UpdatedDate"":""2015-01-20T20:14:27.613"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QuestionNo"":4,""QuestionEN"":""How soon will you expect to make withdrawal from “this investment portion”?"",""Choice1EN"":""< 1 year"",""Choice2EN"":""1 - 3 years"",""Choice3EN"":""4 - 7 years"",""Choice4EN"":""> 7 years"",""QuestionTH"":""ระยะเวลาที่ท่านคาดว่าจะไม่จำเป็นต้องใช้เงินลงทุนส่วนนี้"",""Choice1TH"":""น้อยกว่า 1 ปี"",""Choice2TH"":""ระหว่าง 1-3 ปี"",""Choice3TH"":""มากกว่า 3 ปีขึ้นไปแต่ไม่เกิน 7 ปี "",""Choice4TH"":""มากกว่า 7 ปีขึ้นไป"",""CreatedBy"":""staff"",""CreatedDate"":""2015-01-20T20:14:27.623"",""UpdatedBy"":""staff"",""UpdatedDate"":""2015-01-20T20:14:27.623"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QuestionNo"":5,""QuestionEN"":""Do you intend to use any part (return, dividend or principal) of “this investment portion” for your regular expenses?"",""Choice1EN"":""Most needed"",""Choice2EN"":""Somewhat needed"",""Choice3EN"":""Slightly needed"",""Choice4EN"":""Not needed at all"",""QuestionTH"":""ท่านต้องการรายได้จากเงินลงทุนส่วนนี้เพื่อเป็นค่าใช้จ่ายประจำหรือไม่"",""Choice1TH"":""ต้องการมากที่สุด"",""Choice2TH"":""ต้องการบ้าง"",""Choice3TH"":""ต้องการเพียงเล็กน้อย"",""Choice4TH"":""ไม่มีความต้องการ"",""CreatedBy"":""staff"",""CreatedDate"":""2015-01-20T20:14:27.633"",""UpdatedBy"":""staff"",""UpdatedDate"":""2015-01-20T20:14:27.633"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QuestionNo"":6,""QuestionEN"":""To what extent is “this investment portion” to your overall wealth?"",""Choice1EN"":""> 60%"",""Choice2EN"":""31 - 60%"",""Choice3EN"":""10 - 30%"",""Choice4EN"":""< 10%"",""QuestionTH"":""สัดส่วนเงินลงทุนส่วนนี้เทียบกับทรัพย์สินรวมของท่าน"",""Choice1TH"":""ร้อยละ 60 ขึ้นไป"",""Choice2TH"":""มากกว่าร้อยละ 30 แต่ไม่เกินร้อยละ 60"",""Choice3TH"":""ร้อยละ 10-30"",""Choice4TH"":""น้อยกว่าร้อยละ 10"",""CreatedBy"":""staff"",""CreatedDate"":""2015-01-20T20:14:27.643"",""UpdatedBy"":""staff"",""UpdatedDate"":""2015-01-20T20:14:27.643"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QuestionNo"":7,""QuestionEN"":""My most important investment goal is to :"",""Choice1EN"":""Preserve my original investment."",""Choice2EN"":""Receive some growth and provide income."",""Choice3EN"":""Grow faster than inflation but still provide some income."",""Choice4EN"":""Grow as fast as possible. Income is not important today."",""QuestionTH"":""ทัศนคติเกี่ยวกับการลงทุนของท่าน"",""Choice1TH"":""ไม่สามารถทนต่อการขาดทุนเงินต้นได้เลย แม้ว่าจะมีโอกาสได้รับผลตอบแทนที่สูงขึ้นบ้าง"",""Choice2TH"":""สามารถทนต่อการขาดทุนเงินต้นได้เล็กน้อย เพื่อมีโอกาสได้รับผลตอบแทนที่สูงขึ้นบ้าง"",""Choice3TH"":""สามารถทนต่อการขาดทุนเงินต้นได้ เพื่อมีโอกาสได้รับผลตอบแทนที่สูงขึ้น"",""Choice4TH"":""ต้องการผลตอบแทนที่สูง โดยไม่มีข้อจำกัดในการลงทุน"",""CreatedBy"":""staff"",""CreatedDate"":""2015-01-20T20:14:27.653"",""UpdatedBy"":""staff"",""UpdatedDate"":""2015-01-20T20:14:27.653"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QuestionNo"":8,""QuestionEN"":""In order to get high return over a long-term investment horizon, do you agree and accept that annual return of this “investment portion” could vary greatly?"",""Choice1EN"":""Disagree and cannot accept"",""Choice2EN"":""Somewhat agree but not acceptable"",""Choice3EN"":""Agree and acceptable"",""Choice4EN"":""Strongly agree and acceptable"",""QuestionTH"":""การลงทุนในหลักทรัพย์ที่มีความผันผวนสูงมักให้ผลตอบแทนที่สูงในระยะยาว แต่มีความเสี่ยงที่จะทำให้ขาดทุน<br />ได้มากขึ้นเช่นกัน ท่านสามารถรับความเสี่ยงจากการลงทุนได้ในระดับใด"",""Choice1TH"":""น้อยที่สุดโดยต้องการเน้นการลงทุนที่สร้างกระแสรายได้ประจำและให้ความปลอดภัยในการลงทุนสูงสุด แม้ว่าจะได้รับผลตอบแทนในระดับที่ต่ำสุด"",""Choice2TH"":""รับได้ในระดับต่ำ โดยสามารถรับความเสี่ยงในการขาดทุนจากการลงทุนได้บ้างเพื่อเพิ่มโอกาสที่จะได้รับผลตอบแทนที่สูงขึ้นในระยะยาว"",""Choice3TH"":""ปานกลาง โดยสามารถรับความเสี่ยงได้พอสมควร เพื่อสร้างโอกาสในการได้รับผลตอบแทนที่สูงกว่า<br />ในระยะยาว<br />"",""Choice4TH"":""มาก โดยสามารถรับความเสี่ยงได้สูงสุดเพื่อสร้างโอกาสในการได้รับผลตอบแทนที่สูงสุดในระยะยาว"",""CreatedBy"":""staff"",""CreatedDate"":""2015-01-20T20:14:27.663"",""UpdatedBy"":""staff"",""UpdatedDate"":""2015-01-20T20:14:27.663"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QuestionNo"":9,""QuestionEN"":""In certain period of time, return from safest investment (i.e. bonds) could be less than inflation. Will you be likely to adopt such investment style?"",""Choice1EN"":""Yes, principal must be fully protected even though return will be less than inflation"",""Choice2EN"":""Somewhat, will have to take certain risks (i.e. < 5% in equities) to be on par with inflation"",""Choice3EN"":""No, rather take some risks (i.e. 5 - 15% in equities) for higher potential return"",""Choice4EN"":""No, prefer to take more risks (i.e. >15% in equities) for much higher potential return"",""QuestionTH"":""ในบางช่วงเวลา การลงทุนโดยเน้นความปลอดภัยของเงินลงทุนจะให้ผลตอบแทนในระดับที่ต่ำกว่าเงินเฟ้อ <br />ซึ่งอาจจะทำให้อำนาจในการซื้อลดลงได้ เมื่อพิจารณาถึงเป้าหมายในการลงทุน ของท่าน ข้อใดต่อไปนี้ตรงกับท่านมากที่สุด"",""Choice1TH"":""เงินต้นสำหรับการลงทุนต้องปลอดภัย แม้ว่าจะได้รับผลตอบแทนต่ำกว่าอัตราเงินเฟ้อ"",""Choice2TH"":""รับความเสี่ยงในการสูญเสียเงินต้นได้บ้าง เพื่อคงระดับอัตราผลตอบแทนจากการลงทุนให้สูงกว่าอัตรา<br />เงินเฟ้อ"",""Choice3TH"":""เน้นสร้างผลตอบแทนให้สูงกว่าระดับเงินเฟ้อในระดับหนึ่ง โดยสามารถรับความเสี่ยงได้"",""Choice4TH"":""ต้องการให้ผลตอบแทนสูงกว่าระดับเงินเฟ้อมากที่สุด โดยสามารถรับความเสี่ยงได้เต็มที่"",""CreatedBy"":""staff"",""CreatedDate"":""2015-01-20T20:14:27.673"",""UpdatedBy"":""staff"",""UpdatedDate"":""2015-01-20T20:14:27.673"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QuestionNo"":10,""QuestionEN"":""What is your risk tolerance degree?"",""Choice1EN"":""< 10% loss"",""Choice2EN"":""10 - 20% loss"",""Choice3EN"":""21 - 50% loss"",""Choice4EN"":""> 50% loss"",""QuestionTH"":""ท่านคิดว่าท่านจะยอมรับผลขาดทุนจากการลงทุนในกองทุนรวมได้มากเพียงใด"",""Choice1TH"":""ต่ำกว่าร้อยละ 10"",""Choice2TH"":""ร้อยละ 10 ถึง 20"",""Choice3TH"":""มากกว่าร้อยละ 20 แต่ไม่เกินร้อยละ 50"",""Choice4TH"":""มากกว่าร้อยละ 50 "",""CreatedBy"":""staff"",""CreatedDate"":""2015-01-20T20:14:27.683"",""UpdatedBy"":""staff"",""UpdatedDate"":""2015-01-20T20:14:27.683"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""QuestionNo"":11,""QuestionEN"":""Will you be able to tolerate foreign exchange risk from investing in offshore products ( given this portion accounts for > 20% of Net Asset Value)?"",""Choice1EN"":""No"",""Choice2EN"":""Yes"",""Choice3EN"":null,""Choice4EN"":null,""QuestionTH"":""ท่านสามารถรับความเสี่ยงด้านอัตราแลกเปลี่ยนในกรณีลงทุนในกองทุนรวมที่มีนโยบายลงทุนในต่างประเทศ<br />ตั้งแต่ร้อยละ 20 ของมูลค่าทรัพย์สินสุทธิ (NAV) ได้"",""Choice1TH"":""ไม่ได้"",""Choice2TH"":""ได้"",""Choice3TH"":null,""Choice4TH"":null,""CreatedBy"":""staff"",""CreatedDate"":""2015-01-20T20:14:27.693"",""UpdatedBy"":""staff"",""UpdatedDate"":""2015-01-20T20:14:27.693"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}],
""TotalRecord"":11,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}";
                // The fields here are QuestionNo and Choice1EN through Choice4TH, which differ
                // from the QustionKey and Descr fields of the FATCA list, so each list needs its
                // own item type.
                return DeserializeObject<QuestionRiskList>(jsonRtnValue);
            }
            else
            {
                // As in GetFatcaQuestion, the try block exists only to pass exceptions on to the
                // caller.
                try
                {
                    // "QuestionRisk" names the risk-question operation sent to
                    // URL_AO_AccountOpening.
                    string methodName = "QuestionRisk";
                    // No parameters are sent; the dictionary stays empty.
                    IDictionary<string, object> dict = new Dictionary<string, object>();

                    // Sent with the same two true flags as the FATCA calls and awaited, so
                    // failures are raised at this line.
                    string responseString = await SendJsonRequestAsync(URL_AO_AccountOpening, methodName, dict, true, true);

                    // The response is parsed into QuestionRiskList without checking IsError, so a
                    // reply with IsError set still comes back as a list object.
                    return DeserializeObject<QuestionRiskList>(responseString);
                }
                catch (Exception ex)
                {
                    // The caught exception is thrown again, so the caller receives it just as it
                    // would from GetFatcaQuestion.
                    throw ex;
                }
            }
        }
    }
}
