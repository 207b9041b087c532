using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;

namespace BrasaRex.Security
{
    /// <summary>
    /// Security settings the app reads in the background when the log-in page opens.
    /// </summary>
    public static class SecurityBackgroundService
    {
        /// <summary>
        /// The parameters returned by the last successful GetSecurityBGParams.
        /// </summary>
        public static ResultEntity Params { get; private set; }

        public static async Task GetSecurityBGParams()
        {
            var result = await PrinoMex.Current.Connection.GetSecurityBGParams();
            if (result != null && !result.IsError())
            {
                Params = result;
            }
        }
    }
}
