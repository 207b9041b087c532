/*
 * Fetches travel packages for a continent and trip length, and the province list for addresses,
 * from the TA service. When the current mode is "sim", each method waits one second and returns
 * fixed sample entries without calling the service. Otherwise it builds a dictionary of named
 * parameters, sends it with a method name through SendJsonRequestAsync, and deserializes the
 * reply. Only the address reply is gunzipped first. Exceptions are turned into typed error
 * results.
 */
using BrasaRex.DTO;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        public async Task<PlanAlvavikList> TAListPackage(string continent, string travelDays)
        {
            // The check is an exact, case-sensitive string match, so any other mode value takes
            // the live path.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);

                return new PlanAlvavikList()
                {
                    Plans =
                    {
                        new PlanAlvavikEntity{ PlanCode = "001", PlanName = "ทดสอบ1", PlanNameEng = "Test1", Net = 1, Vat = 1, Gross = 1 },
                        new PlanAlvavikEntity{ PlanCode = "002", PlanName = "ทดสอบ2", PlanNameEng = "Test2", Net = 2, Vat = 2, Gross = 2 },
                        new PlanAlvavikEntity{ PlanCode = "003", PlanName = "ทดสอบ3", PlanNameEng = "Test3", Net = 3, Vat = 2, Gross = 3 }
                    }
                };
            }
            try
            {


                string methodName = "ListPackage";
                IDictionary<string, object> _request = new Dictionary<string, object>();
                // Both values are sent exactly as given, with no check, so a null or empty string
                // still reaches the service.
                _request.Add("continent", continent);
                _request.Add("travelDays", travelDays);

                string result = await SendJsonRequestAsync(URL_TA_SERVICE, methodName, _request, true, true);


                // The reply is parsed as it arrives, with no decompression step.
                return DeserializeObject<PlanAlvavikList>(result);


            }

            catch (Exception ex)
            {
                // Any failure, whether network, decompression or parsing, comes back as an error
                // result, so an error can be told apart from no packages.
                return await CreateResultFromException<PlanAlvavikList>(ex);
            }
        }

        public async Task<ProvinceAlvavikList> TAListAddressValue()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);

                return new ProvinceAlvavikList()
                {
                    Provinces =
                    {
                        new ProvinceAlvavikEntity{ ProvinceCode = "001", ProvinceName = "ทดสอบ1", ProvinceNameEng = "Test1", NameDisplay = "10001" , ProvinceCodeRM = "010"},
                        new ProvinceAlvavikEntity{ ProvinceCode = "001", ProvinceName = "ทดสอบ2", ProvinceNameEng = "Test2", NameDisplay = "10002" , ProvinceCodeRM = "020"},
                        new ProvinceAlvavikEntity{ ProvinceCode = "001", ProvinceName = "ทดสอบ3", ProvinceNameEng = "Test3", NameDisplay = "10003" , ProvinceCodeRM = "030"},
                    }
                };
            }
            try
            {
                string methodName = "ListAlvavikAddressValue";
                // The dictionary stays empty because this call takes no parameters.
                IDictionary<string, object> _request = new Dictionary<string, object>();
                string result = await SendJsonRequestAsync(URL_TA_SERVICE, methodName, _request, true, true);

                // A reply that is not valid gzip makes the decompress step throw, and the catch
                // below turns that into an error result.
                return DeserializeObject<ProvinceAlvavikList>(DGL_GZipDecompress(result));
            }

            catch (Exception ex)
            {
                // On failure an error result comes back, the same as in the package call.
                return await CreateResultFromException<ProvinceAlvavikList>(ex);
            }
        }

    }
}
