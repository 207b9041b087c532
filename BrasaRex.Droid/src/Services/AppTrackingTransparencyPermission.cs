using System.Threading.Tasks;
using Xamarin.Essentials;
using BrasaRex.Services;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.AppTrackingTransparencyPermission))]
namespace BrasaRex.Droid.Services
{
    /// <summary>
    /// App Tracking Transparency is an iOS permission; Android asks no such question, so tracking
    /// counts as granted and no prompt is shown.
    /// </summary>
    public class AppTrackingTransparencyPermission : IAppTrackingTransparencyPermission
    {
        public Task<PermissionStatus> CheckStatusAsync()
        {
            return Task.FromResult(PermissionStatus.Granted);
        }

        public void RequestAsync(System.Action<PermissionStatus> completion)
        {
            completion?.Invoke(PermissionStatus.Granted);
        }
    }
}
