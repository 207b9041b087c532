/*
 * Two async calls to a remote flip service each put their arguments into a dictionary, send it
 * with SendJsonRequestAsync to URL_AO2_Flip, and deserialize the reply into a ResultEntity. When
 * the current mode is "sim", both skip the network, wait one second and report success. Exceptions
 * from sending or deserializing are turned into a ResultEntity by CreateResultFromException
 * instead of being thrown.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Net.Http;
using ModernHttpClient;
using BrasaRex.DTO;
using Newtonsoft.Json;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        #region Flip

        public async Task<ResultEntity> FlipKeepInfoToTemp(int TransactionStateID, MFAOInfoEntity MFAOInfo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The delay and fixed result replace the request entirely; only Result is set on
                // the returned entity.
                await Task.Delay(1000);
                return new ResultEntity() { Result = true };
            }

            try
            {
                string method_uri = "FlipFundTranSessState";
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                // The request keys ("TranStateID", "MFAOInfo") are what the service receives, so
                // renaming them changes the payload.
                parameters.Add("TranStateID", TransactionStateID);
                parameters.Add("MFAOInfo", MFAOInfo);

                var response = await SendJsonRequestAsync(URL_AO2_Flip, method_uri, parameters, true, true);

                var result = DeserializeObject<ResultEntity>(response);
                return result;
            }
            catch (Exception err)
            {
                // Callers see failures only through the returned entity, never as an exception.
                return await CreateResultFromException<ResultEntity>(err, false);
            }
        }

        public async Task<ResultEntity> FlipCheckDopha(string dopha)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity() { Result = true };
            }

            try
            {
                string method_uri = "CheckDOPA";
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                // The dopha argument is sent under the key "laserCode".
                parameters.Add("laserCode", dopha);

                var response = await SendJsonRequestAsync(URL_AO2_Flip, method_uri, parameters, true, true);

                var result = DeserializeObject<ResultEntity>(response);
                return result;
            }
            catch (Exception err)
            {
                return await CreateResultFromException<ResultEntity>(err, false);
            }
        }

        #endregion
    }
}
