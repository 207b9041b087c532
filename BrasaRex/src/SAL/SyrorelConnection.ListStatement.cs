/*
 * Retrieves account statement lists through two ListStatement overloads and reads one deep-link
 * setting. Each overload first checks PrinoMex.Current.Mode. When it equals "sim", the overload
 * waits one second and returns a StatementList built in code. Otherwise it builds request
 * parameters, sends them with SendRequestAsync or SendJsonRequestAsync and deserializes the reply
 * into a StatementList. The overloads differ in endpoint, parameter names, date format and paging
 * defaults, and only the second passes the reply through DGL_GZipDecompress. In both, an exception
 * becomes a StatementList via CreateResultFromException, and CheckDeeplinkIFin turns a
 * configuration value into a boolean that is false on any failure.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Compression;

using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL.Base;
using BrasaRex.Views.DigitalLending.IFin;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection : MobileServiceBase
    {

        // เรียกศูนย์เงินฝาก
        public async Task<BrasaRex.DTO.StatementList> ListStatement(string accountNo
            , int statementDay, DateTime? startDate, DateTime? endDate
            , int? pageIndex = null, int pageSize = 0)
        {

            // Wraps both branches, so a failed request, a deserialization error or any other
            // exception reaches the catch below. The caller then receives whatever StatementList
            // CreateResultFromException produces instead of an exception.
            try
            {
                // The mode comparison is an exact, case-sensitive string match, so a value such as
                // "Sim" takes the request branch.
                if (PrinoMex.Current.Mode == "sim")
                {
                    // The pause runs before any data is built. On this branch statementDay, the
                    // dates and the paging arguments are ignored and only accountNo affects the
                    // result.
                    await Task.Delay(1000);

                    // The list is created empty before the account checks. An account number
                    // matching neither block therefore still returns a StatementList whose
                    // Statement list is empty, not null.
                    BrasaRex.DTO.StatementList jsonResult = new BrasaRex.DTO.StatementList();
                    jsonResult.Statement = new List<StatementEntity>();

                    // The three account numbers listed here get the same ten entries: one CR entry
                    // followed by nine DR entries. Entries keep this insertion order and are not
                    // sorted here, so the CR entry dated 2 Sep 2016 comes before the DR entry
                    // dated 5 Sep 2016.
                    if (accountNo == "1234567891" || accountNo == "1234567897" || accountNo == "1234567898")
                    {
                        // Unlike the DR entries below, this CR entry sets ShowRepeat, ToBankCode
                        // and TranRef and leaves PostDateTime unset.
                        jsonResult.Statement.Add(new StatementEntity() { TranDateTime = new DateTime(2016, 9, 2, 12, 30, 0), AmountType = "CR", TranDetailEN = "TRANSFER DEPOSIT NOBOOK", TranDetailTH = "ฝากโดยการโอน", TranAmount = 200000000, ShowRepeat = true, LongDescriptionEN = "TRANSFER DEPOSIT NOBOOK From 3400000001", LongDescriptionTH = "ฝากโดยการโอน จาก 3400000001", AvialBal = 10000, Mnemonic = "AAAA", ToBankCode = "025", TranRef = "3400000001" });
                        // Each DR entry sets PostDateTime equal to TranDateTime and carries
                        // AvialBal 10000, whatever its TranAmount.
                        jsonResult.Statement.Add(new StatementEntity() { TranDateTime = new DateTime(2016, 9, 5, 12, 30, 0), PostDateTime = new DateTime(2016, 9, 5, 12, 30, 0), AmountType = "DR", TranDetailEN = "TRANSFER WITHDRAW", TranDetailTH = "ถอนโดยการโอน", LongDescriptionEN = "TRANSFER WITHDRAW To 7771111111", LongDescriptionTH = "ถอนโดยการโอน ถึง 7771111111", TranAmount = 1000, AvialBal = 10000, Mnemonic = "AAAA" });
                        jsonResult.Statement.Add(new StatementEntity() { TranDateTime = new DateTime(2016, 9, 4, 12, 30, 0), PostDateTime = new DateTime(2016, 9, 4, 12, 30, 0), AmountType = "DR", TranDetailEN = "TRANSFER WITHDRAW", TranDetailTH = "ถอนโดยการโอน", LongDescriptionEN = "TRANSFER WITHDRAW To 7771111111", LongDescriptionTH = "ถอนโดยการโอน ถึง 7771111111", TranAmount = 500, AvialBal = 10000, Mnemonic = "AAAA" });
                        jsonResult.Statement.Add(new StatementEntity() { TranDateTime = new DateTime(2016, 9, 3, 12, 30, 0), PostDateTime = new DateTime(2016, 9, 3, 12, 30, 0), AmountType = "DR", TranDetailEN = "TRANSFER WITHDRAW", TranDetailTH = "ถอนโดยการโอน", LongDescriptionEN = "TRANSFER WITHDRAW To 7771111111", LongDescriptionTH = "ถอนโดยการโอน ถึง 7771111111", TranAmount = 2900, AvialBal = 10000, Mnemonic = "AAAA" });
                        jsonResult.Statement.Add(new StatementEntity() { TranDateTime = new DateTime(2016, 9, 2, 12, 30, 0), PostDateTime = new DateTime(2016, 9, 2, 12, 30, 0), AmountType = "DR", TranDetailEN = "TRANSFER WITHDRAW", TranDetailTH = "ถอนโดยการโอน", LongDescriptionEN = "TRANSFER WITHDRAW To 7771111111", LongDescriptionTH = "ถอนโดยการโอน ถึง 7771111111", TranAmount = 800, AvialBal = 10000, Mnemonic = "AAAA" });
                        jsonResult.Statement.Add(new StatementEntity() { TranDateTime = new DateTime(2016, 8, 24, 12, 30, 0), PostDateTime = new DateTime(2016, 8, 24, 12, 30, 0), AmountType = "DR", TranDetailEN = "TRANSFER WITHDRAW", TranDetailTH = "ถอนโดยการโอน", LongDescriptionEN = "TRANSFER WITHDRAW To 7771111111", LongDescriptionTH = "ถอนโดยการโอน ถึง 7771111111", TranAmount = 1200, AvialBal = 10000, Mnemonic = "AAAA" });
                        jsonResult.Statement.Add(new StatementEntity() { TranDateTime = new DateTime(2016, 8, 22, 12, 30, 0), PostDateTime = new DateTime(2016, 8, 22, 12, 30, 0), AmountType = "DR", TranDetailEN = "TRANSFER WITHDRAW", TranDetailTH = "ถอนโดยการโอน", LongDescriptionEN = "TRANSFER WITHDRAW To 7771111111", LongDescriptionTH = "ถอนโดยการโอน ถึง 7771111111", TranAmount = 1500, AvialBal = 10000, Mnemonic = "AAAA" });
                        jsonResult.Statement.Add(new StatementEntity() { TranDateTime = new DateTime(2016, 8, 13, 12, 30, 0), PostDateTime = new DateTime(2016, 8, 13, 12, 30, 0), AmountType = "DR", TranDetailEN = "TRANSFER WITHDRAW", TranDetailTH = "ถอนโดยการโอน", LongDescriptionEN = "TRANSFER WITHDRAW To 7771111111", LongDescriptionTH = "ถอนโดยการโอน ถึง 7771111111", TranAmount = 3000, AvialBal = 10000, Mnemonic = "AAAA" });
                        jsonResult.Statement.Add(new StatementEntity() { TranDateTime = new DateTime(2016, 8, 11, 12, 30, 0), PostDateTime = new DateTime(2016, 8, 11, 12, 30, 0), AmountType = "DR", TranDetailEN = "TRANSFER WITHDRAW", TranDetailTH = "ถอนโดยการโอน", LongDescriptionEN = "TRANSFER WITHDRAW To 7771111111", LongDescriptionTH = "ถอนโดยการโอน ถึง 7771111111", TranAmount = 200, AvialBal = 10000, Mnemonic = "AAAA" });
                        jsonResult.Statement.Add(new StatementEntity() { TranDateTime = new DateTime(2016, 8, 3, 12, 30, 0), PostDateTime = new DateTime(2016, 8, 3, 12, 30, 0), AmountType = "DR", TranDetailEN = "TRANSFER WITHDRAW", TranDetailTH = "ถอนโดยการโอน", LongDescriptionEN = "TRANSFER WITHDRAW To 7771111111", LongDescriptionTH = "ถอนโดยการโอน ถึง 7771111111", TranAmount = 600, AvialBal = 10000, Mnemonic = "AAAA" });
                    }

                    // This is a separate if rather than an else-if, but the account numbers do not
                    // overlap, so at most one of the two blocks adds entries.
                    if (accountNo == "1230000001")
                    {
                        // These four CR entries form two pairs by StatementGroup (1 and 2), each
                        // pair dated 2 Sep and 1 Sep 2016. Within each entry, TranDetailTH and
                        // LongDescriptionTH hold the same Thai text.
                        jsonResult.Statement.Add(new StatementEntity() { TranDateTime = new DateTime(2016, 9, 2, 12, 30, 0), AmountType = "CR", TranDetailEN = "TRANSFER DEPOSIT NOBOOK", TranDetailTH = "ชำระเงินสดผ่านเคาน์เตอร์ธนาคาร", TranAmount = 20000, ShowRepeat = true, LongDescriptionEN = "TRANSFER DEPOSIT NOBOOK From 3400000001", LongDescriptionTH = "ชำระเงินสดผ่านเคาน์เตอร์ธนาคาร", AvialBal = 10000, Mnemonic = "AAAA", ToBankCode = "025", TranRef = "3400000001" ,StatementGroup=1});
                        jsonResult.Statement.Add(new StatementEntity() { TranDateTime = new DateTime(2016, 9, 1, 12, 30, 0), AmountType = "CR", TranDetailEN = "TRANSFER DEPOSIT NOBOOK", TranDetailTH = "ชำระเงินสดผ่านเคาน์เตอร์ธนาคาร", TranAmount = 20000, ShowRepeat = true, LongDescriptionEN = "TRANSFER DEPOSIT NOBOOK From 3400000001", LongDescriptionTH = "ชำระเงินสดผ่านเคาน์เตอร์ธนาคาร", AvialBal = 10000, Mnemonic = "AAAA", ToBankCode = "025", TranRef = "3400000001" ,StatementGroup=1});

                        jsonResult.Statement.Add(new StatementEntity() { TranDateTime = new DateTime(2016, 9, 2, 12, 30, 0), AmountType = "CR", TranDetailEN = "TRANSFER DEPOSIT NOBOOK", TranDetailTH = "โอนเงินกู้เข้าบัญชีภายในธนาคาร", TranAmount = 20000, ShowRepeat = true, LongDescriptionEN = "TRANSFER DEPOSIT NOBOOK From 3400000001", LongDescriptionTH = "โอนเงินกู้เข้าบัญชีภายในธนาคาร", AvialBal = 10000, Mnemonic = "AAAA", ToBankCode = "025", TranRef = "3400000001" ,StatementGroup=2});
                        jsonResult.Statement.Add(new StatementEntity() { TranDateTime = new DateTime(2016, 9, 1, 12, 30, 0), AmountType = "CR", TranDetailEN = "TRANSFER DEPOSIT NOBOOK", TranDetailTH = "โอนเงินกู้เข้าบัญชีภายในธนาคาร", TranAmount = 20000, ShowRepeat = true, LongDescriptionEN = "TRANSFER DEPOSIT NOBOOK From 3400000001", LongDescriptionTH = "โอนเงินกู้เข้าบัญชีภายในธนาคาร", AvialBal = 10000, Mnemonic = "AAAA", ToBankCode = "025", TranRef = "3400000001",StatementGroup=2 });

                        // OutstandingPrincipal is set only for this account; every other path
                        // leaves it at whatever StatementList initializes it to.
                        jsonResult.OutstandingPrincipal=100000;
                    }

                    return jsonResult;

                }
                else
                {
                    // Every value in this dictionary is a string, so numbers and dates are
                    // converted with ToString before being added.
                    IDictionary<string, string> param = new Dictionary<string, string>();

                    // servicename selects the operation. accno and statementday are always added,
                    // and a statementDay of 0 is still sent as "0".
                    param.Add("servicename", "ListStatement");
                    param.Add("accno", accountNo);
                    param.Add("statementday", statementDay.ToString());
                    // A null date omits its key entirely instead of sending an empty value. The
                    // invariant culture fixes the output, so 2 Sep 2016 becomes "02/09/2016"
                    // regardless of the device's locale or calendar.
                    if (startDate != null) param.Add("startdate", startDate?.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
                    if (endDate != null) param.Add("enddate", endDate?.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));

                    // pageIndex is sent only when supplied and pageSize only when positive, so the
                    // default call (null, 0) sends neither. For example, pageIndex 3 with pageSize
                    // 20 adds "3" and "20".
                    if (pageIndex != null) param.Add("pageindex", pageIndex.ToString());
                    if (pageSize > 0) param.Add("pagesize", pageSize.ToString());

                    // The reply text goes straight to DeserializeObject; unlike the other
                    // overload, no decompression step is applied.
                    var result = await SendRequestAsync(URL_MOBILE_SERVICE, param, allowSelfSignedCert: false);
                    BrasaRex.DTO.StatementList jsonResult = DeserializeObject<BrasaRex.DTO.StatementList>(result);

                    return jsonResult;
                }

            }
            catch (Exception e)
            {
                // The result is awaited, so the exception path returns the same
                // Task<StatementList> shape as a normal return.
                return await CreateResultFromException<BrasaRex.DTO.StatementList>(e);
            }
        }


        // เรียกศูนย์เงินกู้
        public async Task<BrasaRex.DTO.StatementList> ListStatement(string stmtRefID, string accountNo
            , DateTime? startDate, DateTime? endDate
            , int pageIndex = 1, int pageSize = 15)
        {

            try
            {
                // This is the same exact "sim" check as in the first overload, but here the
                // returned entries do not depend on any argument.
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    BrasaRex.DTO.StatementList jsonResult = new BrasaRex.DTO.StatementList();
                    jsonResult.Statement = new List<StatementEntity>();

                    // Every call in this mode gets these ten entries in this insertion order,
                    // whatever stmtRefID, accountNo, dates or paging values were passed.
                    jsonResult.Statement.Add(new StatementEntity() { TranDateTime = new DateTime(2016, 9, 2, 12, 30, 0), AmountType = "CR", TranDetailEN = "TRANSFER DEPOSIT NOBOOK", TranDetailTH = "ฝากโดยการโอน", TranAmount = 200000000, ShowRepeat = true, LongDescriptionEN = "TRANSFER DEPOSIT NOBOOK From 3400000001 (CTG)", LongDescriptionTH = "ฝากโดยการโอน จาก 3400000001 (CTG)", AvialBal = 10000, Mnemonic = "AAAA", ToBankCode = "025", TranRef = "3400000001" });
                    jsonResult.Statement.Add(new StatementEntity() { TranDateTime = new DateTime(2016, 9, 5, 12, 30, 0), PostDateTime = new DateTime(2016, 9, 5, 12, 30, 0), AmountType = "DR", TranDetailEN = "TRANSFER WITHDRAW", TranDetailTH = "ถอนโดยการโอน", LongDescriptionEN = "TRANSFER WITHDRAW To 7771111111 (CTG)", LongDescriptionTH = "ถอนโดยการโอน ถึง 7771111111 (CTG)", TranAmount = 1000, AvialBal = 10000, Mnemonic = "AAAA" });
                    jsonResult.Statement.Add(new StatementEntity() { TranDateTime = new DateTime(2016, 9, 4, 12, 30, 0), PostDateTime = new DateTime(2016, 9, 4, 12, 30, 0), AmountType = "DR", TranDetailEN = "TRANSFER WITHDRAW", TranDetailTH = "ถอนโดยการโอน", LongDescriptionEN = "TRANSFER WITHDRAW To 7771111111 (CTG)", LongDescriptionTH = "ถอนโดยการโอน ถึง 7771111111 (CTG)", TranAmount = 500, AvialBal = 10000, Mnemonic = "AAAA" });
                    jsonResult.Statement.Add(new StatementEntity() { TranDateTime = new DateTime(2016, 9, 3, 12, 30, 0), PostDateTime = new DateTime(2016, 9, 3, 12, 30, 0), AmountType = "DR", TranDetailEN = "TRANSFER WITHDRAW", TranDetailTH = "ถอนโดยการโอน", LongDescriptionEN = "TRANSFER WITHDRAW To 7771111111 (CTG)", LongDescriptionTH = "ถอนโดยการโอน ถึง 7771111111 (CTG)", TranAmount = 2900, AvialBal = 10000, Mnemonic = "AAAA" });
                    jsonResult.Statement.Add(new StatementEntity() { TranDateTime = new DateTime(2016, 9, 2, 12, 30, 0), PostDateTime = new DateTime(2016, 9, 2, 12, 30, 0), AmountType = "DR", TranDetailEN = "TRANSFER WITHDRAW", TranDetailTH = "ถอนโดยการโอน", LongDescriptionEN = "TRANSFER WITHDRAW To 7771111111 (CTG)", LongDescriptionTH = "ถอนโดยการโอน ถึง 7771111111 (CTG)", TranAmount = 800, AvialBal = 10000, Mnemonic = "AAAA" });
                    jsonResult.Statement.Add(new StatementEntity() { TranDateTime = new DateTime(2016, 8, 24, 12, 30, 0), PostDateTime = new DateTime(2016, 8, 24, 12, 30, 0), AmountType = "DR", TranDetailEN = "TRANSFER WITHDRAW", TranDetailTH = "ถอนโดยการโอน", LongDescriptionEN = "TRANSFER WITHDRAW To 7771111111 (CTG)", LongDescriptionTH = "ถอนโดยการโอน ถึง 7771111111 (CTG)", TranAmount = 1200, AvialBal = 10000, Mnemonic = "AAAA" });
                    jsonResult.Statement.Add(new StatementEntity() { TranDateTime = new DateTime(2016, 8, 22, 12, 30, 0), PostDateTime = new DateTime(2016, 8, 22, 12, 30, 0), AmountType = "DR", TranDetailEN = "TRANSFER WITHDRAW", TranDetailTH = "ถอนโดยการโอน", LongDescriptionEN = "TRANSFER WITHDRAW To 7771111111 (CTG)", LongDescriptionTH = "ถอนโดยการโอน ถึง 7771111111 (CTG)", TranAmount = 1500, AvialBal = 10000, Mnemonic = "AAAA" });
                    jsonResult.Statement.Add(new StatementEntity() { TranDateTime = new DateTime(2016, 8, 13, 12, 30, 0), PostDateTime = new DateTime(2016, 8, 13, 12, 30, 0), AmountType = "DR", TranDetailEN = "TRANSFER WITHDRAW", TranDetailTH = "ถอนโดยการโอน", LongDescriptionEN = "TRANSFER WITHDRAW To 7771111111 (CTG)", LongDescriptionTH = "ถอนโดยการโอน ถึง 7771111111 (CTG)", TranAmount = 3000, AvialBal = 10000, Mnemonic = "AAAA" });
                    jsonResult.Statement.Add(new StatementEntity() { TranDateTime = new DateTime(2016, 8, 11, 12, 30, 0), PostDateTime = new DateTime(2016, 8, 11, 12, 30, 0), AmountType = "DR", TranDetailEN = "TRANSFER WITHDRAW", TranDetailTH = "ถอนโดยการโอน", LongDescriptionEN = "TRANSFER WITHDRAW To 7771111111 (CTG)", LongDescriptionTH = "ถอนโดยการโอน ถึง 7771111111 (CTG)", TranAmount = 200, AvialBal = 10000, Mnemonic = "AAAA" });
                    jsonResult.Statement.Add(new StatementEntity() { TranDateTime = new DateTime(2016, 8, 3, 12, 30, 0), PostDateTime = new DateTime(2016, 8, 3, 12, 30, 0), AmountType = "DR", TranDetailEN = "TRANSFER WITHDRAW", TranDetailTH = "ถอนโดยการโอน", LongDescriptionEN = "TRANSFER WITHDRAW To 7771111111 (CTG)", LongDescriptionTH = "ถอนโดยการโอน ถึง 7771111111 (CTG)", TranAmount = 600, AvialBal = 10000, Mnemonic = "AAAA" });

                    return jsonResult;

                }
                else
                {
                    // The JSON request passes the operation name as a separate argument instead of
                    // as a servicename entry in the parameters.
                    string methodName = "ListApiFactoryStatement";
                    // Values are objects, so PageIndex and PageSize stay integers and are always
                    // included, defaulting to 1 and 15. A null start or end date keeps its key
                    // with a null value instead of being dropped. Dates use yyyyMMdd with
                    // datetimeDefaultCulture, so 2 Sep 2016 becomes "20160902" when that culture's
                    // calendar is Gregorian.
                    IDictionary<string, object> param = new Dictionary<string, object>()
                    {
                        { "StmtRefID", stmtRefID },
                        { "AccNo", accountNo },
                        { "StartDate", startDate?.ToString("yyyyMMdd", datetimeDefaultCulture) },
                        { "EndDate", endDate?.ToString("yyyyMMdd", datetimeDefaultCulture) },
                        { "PageIndex", pageIndex },
                        { "PageSize", pageSize }
                    };
                    // This overload uses URL_STATEMENT_SEVICE rather than URL_MOBILE_SERVICE, and
                    // it disallows self-signed certificates as the first overload does.
                    var result = await SendJsonRequestAsync(URL_STATEMENT_SEVICE, methodName, param, allowSelfSignedCert: false);
                    // DeserializeObject parses the output of DGL_GZipDecompress rather than the
                    // raw response, so the decompression must succeed before any statement data is
                    // read.
                    BrasaRex.DTO.StatementList jsonResult = DeserializeObject<BrasaRex.DTO.StatementList>(DGL_GZipDecompress(result));

                    return jsonResult;
                }

            }
            catch (Exception e)
            {
                return await CreateResultFromException<BrasaRex.DTO.StatementList>(e);
            }
        }

        /// <summary>
        /// Returns true only when the DEEP_LINK_IFIN value equals "Y" under an ordinal,
        /// case-insensitive comparison. So "y" also yields true, while "N" or a null value yields
        /// false.
        /// </summary>
        public async Task<bool> CheckDeeplinkIFin()
        {
            try
            {
                // The configuration lookup is awaited inside the try, so any exception it raises
                // is caught below.
                var deepLinkStatus = await IFinHelper.GetSysConfigValue("DEEP_LINK_IFIN");
                if ("Y".Equals(deepLinkStatus, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                // Any failure while reading the setting is treated as disabled, so callers get
                // false rather than an exception from this method.
                return false;
            }
        }

    }
}
