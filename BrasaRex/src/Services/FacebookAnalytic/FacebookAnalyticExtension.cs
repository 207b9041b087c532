/*
 * Extension methods that fill in a Facebook app event and post it through the shared connection.
 * The Mapping methods await a pending event task. They set the launch source and either session or
 * install fields, then return the same object. This lets them be chained before PostEventFBAsync,
 * which returns the server result, or before the void PostEventFB, which starts the post in the
 * background.
 */
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;

namespace BrasaRex.Services.FacebookAnalytic
{
    internal static class FacebookAnalyticExtension
    {
        public static Task<ResultEntity> PostEventFB(this FBAppEventEntity appEvent)
        {
            return PrinoMex.Current.Connection.PostEventFB(appEvent);
        }
        /// <summary>
        /// The result and any exception of this background post are never observed by the caller.
        /// </summary>
        public static void PostEventFB(this Task<FBAppEventEntity> appEventTask)
        {
            Task.Run(async() => { (await appEventTask.ConfigureAwait(false)).PostEventFB(); });
        }

        public static async Task<ResultEntity> PostEventFBAsync(this Task<FBAppEventEntity> appEventTask)
        {
            var appEvent = await appEventTask.ConfigureAwait(false);
            return await appEvent.PostEventFB().ConfigureAwait(false);
        }

        public static async Task<FBAppEventEntity> MappingDeactivateAppEventInfo(this Task<FBAppEventEntity> appEventTask, int appInterruptions, string timeBetweenSessions, float sessionLength, bool isInBackground)
        {
            var appEvent = await appEventTask.ConfigureAwait(false);
            appEvent.MobileLaunchSource = "Unclassified";
            appEvent.MobileAppInterruptions = appInterruptions;
            appEvent.MobileTimeBetweenSessions = timeBetweenSessions;
            appEvent.ValueToSum = sessionLength;
            // Set to "1" when true; otherwise it is left null.
            appEvent.IsInBackground = isInBackground ? "1" : null;
            return appEvent;
        }

        public static async Task<FBAppEventEntity> MappingActivateAppEventInfo(this Task<FBAppEventEntity> appEventTask,string packageFingerPrint,string appCertHash)
        {
            var appEvent = await appEventTask.ConfigureAwait(false);
            appEvent.MobileLaunchSource = "Unclassified";
            appEvent.MobilePackageFingerPrint = packageFingerPrint;
            appEvent.MobileAppCertHash = appCertHash;
            return appEvent;
        }
    }
}
