/*
 * Carries one app event: its type, name, parameter dictionary, tracking flags, session and launch
 * details, and an FBExtendedDeviceInfo. Unlike the other entities it does not derive from
 * BaseEntity, and nothing initializes EventParameters, so it is null until assigned.
 */
using System.Collections.Generic;
using BrasaRex.SAL;
using Xamarin.Forms;

namespace BrasaRex.DTO
{
    public class FBAppEventEntity
    {

        public int EventType { get; set; }

        public string EventName { get; set; }

        public System.Collections.Generic.IDictionary<string, string> EventParameters { get; set; }

        public bool AdvertiserTrackingEnabled { get; set; }

        public bool ApplicationTrackingEnabled { get; set; }

        public string MobileTimeBetweenSessions { get; set; }

        public int? MobileAppInterruptions { get; set; }

        public float ValueToSum { get; set; }

        /// <summary>
        /// A string rather than a bool, so it holds whatever text is set.
        /// </summary>
        public string IsInBackground { get; set; }

        public long LogTime { get; set; }

        public string SessionID { get; set; }

        public string AdvertiserID { get; set; }

        public string AnonymousID { get; set; }

        public string MobileLaunchSource { get; set; }

        public string MobilePackageFingerPrint { get; set; }

        public string MobileAppCertHash { get; set; }

        public string InstallerReferrer { get; set; }

        public FBExtendedDeviceInfo FBExtendedDeviceInfo { get; set; }
    }
}
