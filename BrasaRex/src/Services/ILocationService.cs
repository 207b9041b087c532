using System.Threading.Tasks;

namespace BrasaRex.Services
{
    /// <summary>
    /// Location Service interface
    /// </summary>
    public interface ILocationService
    {
        /// <summary>
        /// EnableLocationService returns whether location is on afterwards.
        /// </summary>
        Task<bool> IsLocationServiceEnabled();

        Task<bool> EnableLocationService();
    }
}
