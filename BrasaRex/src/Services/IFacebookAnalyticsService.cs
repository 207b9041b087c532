/*
 * Only GetAdvertiserID is awaited. The other getters return strings or bools directly, and
 * SaveLogNewInstallSuccess returns nothing.
 */
using System.Threading.Tasks;

namespace BrasaRex.Services
{
    public interface IFacebookAnalyticsService
    {
        Task<string> GetAdvertiserID();
        string GetAnonymousID();
        bool GetAdvertisingTrackingStatus();
        string GetMobilePackageFingerPrint();
        string GetMobileAppCertHash();
        bool IsNewInstall();
        void SaveLogNewInstallSuccess();
    }
}
