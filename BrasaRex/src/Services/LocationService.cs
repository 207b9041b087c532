/*
 * Static pass-throughs to the ILocationService that DependencyService resolves on each call, for
 * checking whether location is enabled and for enabling it.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Services
{
    public class LocationService
    {
        public static Task<bool> IsLocationServiceEnabled()
        {
            return DependencyService.Get<ILocationService>().IsLocationServiceEnabled();
        }

        public static Task<bool> EnableLocationService()
        {
            return DependencyService.Get<ILocationService>().EnableLocationService();
        }
    }
}
