/*
 * Tracking-permission contract: CheckStatusAsync awaits a Xamarin.Essentials PermissionStatus,
 * while RequestAsync returns nothing and reports only through its completion callback.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BrasaRex.Services
{
    public interface IAppTrackingTransparencyPermission
    {
        Task<PermissionStatus> CheckStatusAsync();
        void RequestAsync(System.Action<PermissionStatus> completion);
    }
}
