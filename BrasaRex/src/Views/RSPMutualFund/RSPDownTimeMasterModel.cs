/*
 * Keeps the downtime configuration in a process-wide singleton. Init fetches it from the
 * connection only while nothing is cached, and stores it only when its ConfigValue is non-empty. A
 * null or empty result leaves the property null, so the next Init call fetches again.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using System.Threading.Tasks;

namespace BrasaRex.Views.RSPMutualFund
{
    public class RSPDownTimeMasterModel
    {
        public static RSPDownTimeMasterModel Current { get; } = new RSPDownTimeMasterModel();

        public SystemConfigEntity RSPDownTime { get; set; }

        RSPDownTimeMasterModel() { }

        public async Task Init()
        {
            if (Current.RSPDownTime == null)
            {
                var RSPDownTime = await PrinoMex.Current.Connection.GetRSPDownTime();
                if (RSPDownTime != null && !string.IsNullOrEmpty(RSPDownTime.ConfigValue))
                {
                    Current.RSPDownTime = RSPDownTime;
                }
            }
        }
    }
}
