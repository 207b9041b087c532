/*
 * Two account-opening calls share one shape: in simulation mode each waits a second and returns a
 * successful ResultEntity without contacting the server. Otherwise each sends a method name and
 * parameter dictionary through SendJsonRequestAsync to the account-opening URL and deserializes
 * the reply into ResultEntity. Exceptions become a ResultEntity through CreateResultFromException
 * instead of propagating from these methods.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using BrasaRex.SAL;
using BrasaRex.DTO;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        // Find Identiy by Dopha #
        public async Task<ResultEntity> CheckDopha(string dopha)
        {
            // For simulation mode #
            if (PrinoMex.Current.Mode == "sim")
            {
                // The delay mimics network latency while Result is forced to true.
                await Task.Delay(1000);
                return new ResultEntity { Result = true };
            }

            try
            {
                var method = "CheckDOPA";
                var parameters = new Dictionary<string, object>();

                // The Dopha value travels under the key laserCode, not dopha.
                parameters.Add("laserCode", dopha);

                // Call json request. #
                var contents = await this.SendJsonRequestAsync(this.URL_AO_AccountOpening, method, parameters, true, true);
                // A failure in sending or parsing falls through to the catch below.
                var result = this.DeserializeObject<ResultEntity>(contents);

                return result;
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Method Name : KeepInfoToTemp
        /// Input       : Int * MFAOInfoEntity
        /// Output      : ResultEntity
        /// Description : นำข้อมูลไปเก็บไว้ที่ temp
        /// </summary>
        /// <param name="TransactionStateID"></param>
        /// <param name="MFAOInfo"></param>
        public async Task<ResultEntity> KeepInfoToTemp(Int32 TransactionStateID, MFAOInfoEntity MFAOInfo)
        {
            // For simulation mode #
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity { Result = true };
            }

            try
            {
                var method = "MFAOTranSessState";
                var parameters = new Dictionary<string, object>();

                parameters.Add("TranStateID", TransactionStateID);
                // The whole entity is serialized alongside the state ID in one request.
                parameters.Add("MFAOInfo", MFAOInfo);

                // Call json request. #
                var contents = await this.SendJsonRequestAsync(this.URL_AO_AccountOpening, method, parameters, true, true);
                var result = this.DeserializeObject<ResultEntity>(contents);

                return result;
            }
            catch (Exception ex)
            {
                // Same error path as CheckDopha, so both report failures alike.
                return await this.CreateResultFromException<ResultEntity>(ex, false);
            }
        }
    }
}
