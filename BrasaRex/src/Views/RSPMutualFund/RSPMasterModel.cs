/*
 * Loads the month list, week list, credit-card flag and downtime configuration into a process-wide
 * singleton. Init makes one GetMasterData call whenever any of the four is missing or empty. It
 * picks each entry by its ResultID and deserializes that entry's JSON ResultValue into the
 * matching property. An entry absent from the response leaves its property as it was.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace BrasaRex.Views.RSPMutualFund
{
    public class RSPMasterModel
    {
        public static RSPMasterModel Current { get; } = new RSPMasterModel();

        public ListOfValueBusinessList ListOfMonth { get; set; }

        public ListOfValueBusinessList ListOfWeek { get; set; }

        public SystemConfigEntity RSPDownTime { get; set; }

        public SystemConfigEntity AllowCrecard { get; set; }

        RSPMasterModel() { }

        public async Task Init()
        {
            try
            {
                // One missing or empty piece refetches everything: if only AllowCrecard is null,
                // the month and week lists are also replaced whenever the response carries them.
                if (Current.ListOfMonth == null || Current.ListOfMonth.ListOfValues == null ||
                Current.ListOfMonth.ListOfValues.Count < 1 ||
                Current.ListOfWeek == null || Current.ListOfWeek.ListOfValues == null ||
                Current.ListOfWeek.ListOfValues.Count < 1 || Current.RSPDownTime == null ||
                Current.RSPDownTime.ConfigValue == null ||
                Current.AllowCrecard == null || Current.AllowCrecard.ConfigValue == null)
                {
                    var result = await PrinoMex.Current.Connection.GetMasterData();
                    if (result != null && result.Result != null)
                    {
                        // Each FirstOrDefault takes the first entry with that ID, so a duplicate
                        // ID is ignored and a missing one yields null.
                        var resultDataM = result.Result.FirstOrDefault(r => r.ResultID == "m");
                        var resultDataW = result.Result.FirstOrDefault(r => r.ResultID == "w");
                        var resultDataC = result.Result.FirstOrDefault(r => r.ResultID == "c");
                        var resultDataD = result.Result.FirstOrDefault(r => r.ResultID == "d");

                        if (resultDataM != null && resultDataM.ResultValue != null)
                        {
                            Current.ListOfMonth = JsonConvert.DeserializeObject<ListOfValueBusinessList>(resultDataM.ResultValue);
                        }
                        if (resultDataW != null && resultDataW.ResultValue != null)
                        {
                            Current.ListOfWeek = JsonConvert.DeserializeObject<ListOfValueBusinessList>(resultDataW.ResultValue);
                        }
                        if (resultDataC != null && resultDataC.ResultValue != null)
                        {
                            Current.AllowCrecard = JsonConvert.DeserializeObject<SystemConfigEntity>(resultDataC.ResultValue);
                        }
                        if (resultDataD != null && resultDataD.ResultValue != null)
                        {
                            Current.RSPDownTime = JsonConvert.DeserializeObject<SystemConfigEntity>(resultDataD.ResultValue);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
