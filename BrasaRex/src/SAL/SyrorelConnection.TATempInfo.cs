/*
 * Fetches a lending-page link and saves travel-insurance info to a temporary server state by
 * calling the TA service. In "sim" mode each method waits one second and returns a fixed result
 * without any network call. Otherwise it builds a parameter dictionary, sends it through
 * SendJsonRequestAsync to URL_TA_SERVICE and deserializes the reply.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using System.Collections.Generic;
using Newtonsoft.Json;
using BrasaRex.DTO;
using System.Security.Cryptography;
using Xamarin.Essentials;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        public async Task<string> GetlendingPage()
        {
            // Simulation mode returns a fixed link, so the service is never contacted.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return "https://www.bank.example/th/lending/travel-insurance.html";
            }

            try
            {
                var method = "GetlendingPage";
                // The method takes no arguments, so the dictionary stays empty.
                IDictionary<string, dynamic> parameter = new Dictionary<string, dynamic>
                {
                };
                string retString = await SendJsonRequestAsync(this.URL_TA_SERVICE, method, parameter, true, true);
                var result = this.DeserializeObject<string>(retString);
                return result;
            }
            catch (Exception)
            {
                // Any failure, whether in the request or in deserialization, gives an empty
                // string, so callers must treat "" as "no page".
                return "";
            }
        }


        /// <summary>
        /// NumTraveler defaults to an empty string, which is still sent under its key.
        /// </summary>
        public async Task<ResultEntity> KeepInfoToTemp(int TransactionStateID, TAInfoEntity TAInfoEntity,string NumTraveler = "")
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity()
                {
                    Result = true
                };
            }
            try
            {
                var method = "TATranSessState";
                IDictionary<string, dynamic> parameter = new Dictionary<string, dynamic>
                        {
                                { "TranStateID" ,TransactionStateID },
                                {"TAInfoEntity",TAInfoEntity },
                                { "NumTraveler",NumTraveler }
                        };
                string retString = await SendJsonRequestAsync(this.URL_TA_SERVICE, method, parameter, true, true);
                var result = this.DeserializeObject<ResultEntity>(retString);
                return result;
            }
            catch (Exception ex)
            {
                // Exceptions are turned into a ResultEntity instead of being rethrown.
                return await this.CreateResultFromException<ResultEntity>(ex, false);
            }
        }
    }
}
