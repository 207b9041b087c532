/*
 * Gets the debenture subscription history for one asset type in one of two ways. When the app mode
 * is "sim", it waits half a second and returns three fixed entries. Otherwise it posts form fields
 * to the debenture service with gzip enabled and deserializes the JSON reply into a
 * DebentureHistoryList. A null result becomes an empty list, and any exception on the live path is
 * turned into a result by CreateResultFromException.
 */
using BrasaRex.DTO;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Callers always get a DebentureHistoryList back; live-path failures are handled inside
        /// and are not rethrown.
        /// </summary>
        public async Task<DebentureHistoryList> ListDebentureHistory(AssetType assetType)
        {
            // Mode is compared as an exact, case-sensitive string, so only "sim" takes this branch
            // and any other value uses the network.
            if (PrinoMex.Current.Mode == "sim")
            {
                // Waits 500 ms before returning, so this branch still completes asynchronously
                // like the live path.
                await Task.Delay(500);

                DebentureHistoryList simulated = new DebentureHistoryList();
                // The three entries differ in State (5, 4, 1) and GenPDFSuccess, and only the
                // first sets SasNo.
                List<DebentureHistoryEntity> entries = new List<DebentureHistoryEntity>();
                entries.Add(new DebentureHistoryEntity
                {
                    AssetName = "AAA",
                    Amount = 295.0m,
                    Unit = 295.0m,
                    FeeAmount = 0.0m,
                    State = 5,
                    SasNo = "TestPDF",
                    SetCode = "PTTC20NAR",
                    FromAccName = "ประกันเดินทาง",
                    CreatedDate = DateTime.Parse("2019-09-12T18:58:20.993"),
                    FromAccNo = "4093451000745476",
                    RefundAccNo = "4093451000745476",
                    RefNo = "BAYMTA190930632",
                    GenPDFSuccess = true
                });
                entries.Add(new DebentureHistoryEntity
                {
                    AssetName = "BBB",
                    Amount = 205.0m,
                    Unit = 205.0m,
                    FeeAmount = 0.0m,
                    State = 4,
                    SetCode = "McDonalds (Test)",
                    FromAccName = "McDonalds (Test)",
                    CreatedDate = DateTime.Parse("2020-03-17T10:10:52.17"),
                    FromAccNo = "0019458408",
                    RefundAccNo = "0019458408",
                    RefNo = "MKP200317A00001",
                    GenPDFSuccess = true
                });
                entries.Add(new DebentureHistoryEntity
                {
                    AssetName = "CCC",
                    Amount = 450.0m,
                    Unit = 450.0m,
                    FeeAmount = 0.0m,
                    State = 1,
                    SetCode = "ทิพยประกันภัย",
                    FromAccName = "ทิพยประกันภัย",
                    CreatedDate = DateTime.Parse("2020-03-17T10:10:52.17"),
                    FromAccNo = "0019458408",
                    RefundAccNo = "0019458408",
                    RefNo = "DHP-123456789",
                    GenPDFSuccess = false
                });
                simulated.Applications = entries;
                return simulated;
            }

            try
            {
                string serviceName = "listdebenturesubscriptionhistory";
                // bool.ToString yields "False" or "True" with a capital letter, so the server
                // receives "False" unless IsMask is set.
                string IsMask = false.ToString();
                // Sends the enum's integer value; for example, a member whose value is 2 is sent
                // as "2".
                string AssetType = ((int)assetType).ToString();

                if(PrinoMex.Current.IsMask)
                {
                    IsMask = true.ToString();
                }

                // The keys are sent exactly as written: "servicename" and "ismask" in lower case,
                // "AssetType" in mixed case.
                IDictionary<string, string> httpContent = new Dictionary<string, string>();
                httpContent.Add("servicename", serviceName);
                httpContent.Add("ismask", IsMask);
                httpContent.Add("AssetType", AssetType);
                string result = await SendRequestAsync(URL_DEBENTURE_SERVICE, httpContent, isUsePost: true, useGZip: true);
                DebentureHistoryList transactions = DeserializeObject<DebentureHistoryList>(result);

                // When deserialization yields null, an empty object is returned instead, although
                // its Applications may still be unset.
                if (transactions == null)
                {
                    transactions = new DebentureHistoryList();
                }

                return transactions;
            }
            catch (Exception ex)
            {
                // Exceptions from sending or deserializing end up here.
                return await CreateResultFromException<DebentureHistoryList>(ex, false);
            }
        }
    }
}
