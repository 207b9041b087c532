/*
 * Builds Facebook app event records and tracks app sessions so that install, activation,
 * deactivation and custom events can be posted. The static helpers assemble an FBAppEventEntity
 * from the analytics service that DependencyService provides, the tracker's current session id,
 * and device info. AppLifeCycleTracker is a lazily created singleton that the host app feeds
 * OnStart, OnResume and OnSleep. It keeps the current SessionInfo, saves it to Xamarin.Essentials
 * Preferences, and asks SessionLogger to log activation when a session begins and deactivation
 * when one times out. Every task that touches the session runs in the background, one at a time,
 * behind a single SemaphoreSlim.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services.FacebookAnalytic;
using Xamarin.Forms;

namespace BrasaRex.Services
{
    /// <summary>
    /// Holds static entry points only. The private constructor prevents instances, and the nested
    /// types share its private helpers.
    /// </summary>
    public class FacebookApiUtils
    {
        private const string Tag = "BrasaRex.Services.FacebookApiUtils";

        /// <summary>
        /// Event names that SessionLogger uses for its activation and deactivation events.
        /// </summary>
        private const string EventNameActivatedApp = "fb_mobile_activate_app";
        private const string EventNameDeactivatedApp = "fb_mobile_deactivate_app";

        private FacebookApiUtils()
        {
        }

        /// <summary>
        /// Checks the platform service's new-install flag and, when it is set, fires the install
        /// event in the background; it returns without waiting for the post.
        /// </summary>
        public static void ActivateApp()
        {
            IFacebookAnalyticsService service = GetAnalyticsService();

            if (service.IsNewInstall())
            {
                SendFbAnalyticsEventMobileAppInstall(service);
            }
        }

        /// <summary>
        /// The category becomes the event name, and action and label go into the parameters under
        /// fixed keys; null values are stored as they are.
        /// </summary>
        public static void SendFbAnalyticsEvent(string category, string action, string label)
        {
            Dictionary<string, string> eventParams = new Dictionary<string, string>()
            {
                {"syrorel_action", action},
                {"syrorel_label", label}
            };
            GetAppEventEntity(category, eventParams, EventType.CustomAppEvent).PostEventFB();
        }

        /// <summary>
        /// Sends the mobile app install event.
        /// </summary>
        private static void SendFbAnalyticsEventMobileAppInstall(IFacebookAnalyticsService service)
        {
            // Runs detached so the caller is not blocked. SaveLogNewInstallSuccess is called only
            // for a non-null result that is not an error, so a failed post never records the
            // install as logged.
            Task.Run(async () =>
            {
                ResultEntity result = await GetAppEventEntity(null,null, EventType.MobileAppInstallEvent).PostEventFBAsync();
                if (result != null && !result.IsError())
                {
                    service.SaveLogNewInstallSuccess();
                }
            });
        }

        /// <summary>
        /// Milliseconds since the Unix epoch in UTC, used for all session timing; the entity's
        /// LogTime uses seconds instead.
        /// </summary>
        private static long GetCurrentUnixTimeMilliseconds()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        private static IFacebookAnalyticsService GetAnalyticsService()
        {
            return DependencyService.Get<IFacebookAnalyticsService>();
        }

        /// <summary>
        /// Fills the event from the analytics service, the tracker singleton, device info and the
        /// install referrer; only the advertiser ID lookup is awaited. When no session is active,
        /// the null Guid? turns into an empty SessionID string through Nullable ToString.
        /// </summary>
        private static async Task<FBAppEventEntity> GetAppEventEntity(string eventName,
            IDictionary<string, string> eventParams, EventType eventType)
        {
            var service = GetAnalyticsService();

            FBAppEventEntity entity = new FBAppEventEntity
            {
                EventType = (int) eventType,
                EventName = eventName,
                EventParameters = eventParams,
                AdvertiserTrackingEnabled = service.GetAdvertisingTrackingStatus(),
                ApplicationTrackingEnabled = true,
                LogTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                SessionID = AppLifeCycleTracker.Instance.GetSessionId().ToString(),
                AdvertiserID = await service.GetAdvertiserID(),
                AnonymousID = service.GetAnonymousID(),
                FBExtendedDeviceInfo = DeviceInfo.Current.FBExtendedDeviceInfo,
                InstallerReferrer =
                    DependencyService.Get<IInstallReferrerService>().GetInstallReferrer()
            };

            return entity;
        }

        /// <summary>
        /// Turns lifecycle callbacks into sessions. activityReferences goes up on each resume and
        /// down on each sleep, and a value of zero or below counts as background.
        /// </summary>
        public class AppLifeCycleTracker
        {
            private const string Tag = "BrasaRex.Services.FacebookApiUtils.AppLifeCycleTracker";

            /// <summary>
            /// Equal to 60 s. A resume that comes more than this long after the last recorded event
            /// starts a new session, and a sleep that lasts this long ends the session.
            /// </summary>
            private const int DefaultSessionTimeoutMilliseconds = 60000;

            /// <summary>
            /// A gap longer than 1 s but at most 60 s counts as an interruption of the same
            /// session, not a new one.
            /// </summary>
            private const int InterruptionThresholdMilliseconds = 1000;

            /// <summary>
            /// Lazy builds the single instance once, in a thread-safe way, on first access to
            /// Instance.
            /// </summary>
            private static readonly Lazy<AppLifeCycleTracker> lazy =
                new Lazy<AppLifeCycleTracker>(() => new AppLifeCycleTracker());

            public static AppLifeCycleTracker Instance => lazy.Value;

            /// <summary>
            /// Guards tokenSourceLogDeactivateApp, which background tasks replace and lifecycle
            /// callbacks cancel.
            /// </summary>
            private readonly object tokenSourceLogDeactivateAppLock = new object();

            /// <summary>
            /// The count of 1 lets only one background task read or replace currentSession at a
            /// time; each task releases it in a ContinueWith continuation.
            /// </summary>
            private readonly SemaphoreSlim semaphore = new SemaphoreSlim(1);

            /// <summary>
            /// Cancels the pending delayed deactivation; it is null when none is scheduled.
            /// </summary>
            private CancellationTokenSource tokenSourceLogDeactivateApp;
            private long currentAppAppearTime;

            private int activityReferences;

            /// <summary>
            /// Null until a session is restored or created, and set back to null after a
            /// deactivation is logged.
            /// </summary>
            private SessionInfo currentSession;
            private Application _app;

            private Application App => _app ??
                                       throw ErrorUtils.LogExceptionToDebugConsole(
                                           new InvalidOperationException(
                                               $"{nameof(AppLifeCycleTracker)} must be initialized before it can be used"));

            private AppLifeCycleTracker()
            {
            }

            public void Init(Application app)
            {
                _app = app;
            }

            public void OnStart()
            {
                // Restores the saved session only when none is held in memory. The continuation
                // releases the semaphore even if the task faulted.
                Task.Run(async () =>
                {
                    await semaphore.WaitAsync();
                    if (currentSession == null)
                    {
                        currentSession = SessionInfo.GetStoreSessionInfo();
                    }
                }).ContinueWith(task => semaphore.Release());
                OnResume();
            }

            /// <summary>
            /// Example with the last event at 100000: a resume at 170000 gives a gap of 70000 &gt;
            /// 60000, so the old session's deactivation and a new activation are logged. A resume
            /// at 102500 gives a gap of 2500, which adds one interruption. A gap of 800 changes
            /// only the last event time.
            /// </summary>
            public void OnResume()
            {
                UpdateActivityReferences(1, nameof(OnResume));
                // A resume inside the 60 s window after OnSleep cancels the delayed deactivation,
                // so the session continues.
                CanceltaskLogDeactivateApp();

                // The time is captured on the calling thread before queueing, so it records the
                // callback moment and not the moment the semaphore was acquired.
                long currentTime = GetCurrentUnixTimeMilliseconds();
                currentAppAppearTime = currentTime;
                Task.Run(async () =>
                {
                    await semaphore.WaitAsync().ConfigureAwait(false);
                    long? lastEventTime = currentSession?.SessionLastEventTime;

                    // No session in memory, either on a first start with nothing saved or after a
                    // deactivation cleared it: start a new session and log activation.
                    if (currentSession == null)
                    {
                        currentSession = new SessionInfo(currentTime, null);

                        SessionLogger.LogActivateApp();
                    }
                    else
                    {
                        // A held session with no last event time is kept without logging; below,
                        // it only receives the current time.
                        if (lastEventTime != null)
                        {
                            long timeGastBetweenAppTilLastAppClose = currentTime - lastEventTime.Value;

                            if (timeGastBetweenAppTilLastAppClose > DefaultSessionTimeoutMilliseconds)
                            {
                                // IsInBackground reads the count after this resume has already
                                // incremented it.
                                SessionLogger.LogDeactivateApp(currentSession, IsInBackground());
                                
                                SessionLogger.LogActivateApp();
                                currentSession = new SessionInfo(currentTime, null);
                            }
                            else if (timeGastBetweenAppTilLastAppClose > InterruptionThresholdMilliseconds)
                            {
                                currentSession.IncrementInterruptionCount();
                            }
                        }
                    }

                    // Saving on each resume lets GetStoreSessionInfo restore the session after the
                    // process restarts.
                    if (currentSession != null)
                    {
                        currentSession.SessionLastEventTime = currentTime;
                        currentSession.WriteSessionToDisk();
                    }
                }).ContinueWith(task => semaphore.Release());
            }

            /// <summary>
            /// Records the sleep time and, when no activity remains, schedules a deactivation 60 s
            /// later; OnResume cancels it if the app returns first.
            /// </summary>
            public void OnSleep()
            {
                UpdateActivityReferences(-1, nameof(OnSleep));
                CanceltaskLogDeactivateApp();

                long currentTime = GetCurrentUnixTimeMilliseconds();
                Task.Run(async () =>
                {
                    await semaphore.WaitAsync().ConfigureAwait(false);

                    if (currentSession == null)
                    {
                        currentSession = new SessionInfo(currentTime, null);
                    }

                    currentSession.SessionLastEventTime = currentTime;
                    if (activityReferences <= 0)
                    {
                        lock (tokenSourceLogDeactivateAppLock)
                        {
                            tokenSourceLogDeactivateApp = new CancellationTokenSource();
                        }

                        CancellationToken cancellationToken = tokenSourceLogDeactivateApp.Token;
                        // Cancellation during the delay or WaitAsync throws before this flag is
                        // set, so the continuation releases the semaphore only if this task
                        // actually took it.
                        bool semaphoreAcquired = false;
                        Task.Run(async () =>
                        {
                            await Task.Delay(DefaultSessionTimeoutMilliseconds, cancellationToken)
                                .ConfigureAwait(false);
                            await semaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
                            semaphoreAcquired = true;
                            // Checks again after acquiring the semaphore, because a resume may
                            // have cancelled the token while this task was waiting.
                            cancellationToken.ThrowIfCancellationRequested();
                            if (currentSession == null)
                            {
                                currentSession = new SessionInfo(currentTime, null);
                            }

                            // Logs deactivation, deletes the saved session and drops the in-memory
                            // one, so the next resume creates a new session and logs activation.
                            if (activityReferences <= 0)
                            {
                                SessionLogger.LogDeactivateApp(currentSession, IsInBackground());
                                SessionInfo.ClearSavedSessionFromDisk();

                                currentSession = null;
                            }

                            lock (tokenSourceLogDeactivateAppLock)
                            {
                                tokenSourceLogDeactivateApp = null;
                            }
                        }, cancellationToken).ContinueWith(task =>
                        {
                            if (semaphoreAcquired)
                            {
                                semaphore.Release();
                            }
                        });
                    }

                    // Saves the updated last event time so that a restart can restore it.
                    currentSession?.WriteSessionToDisk();
                }).ContinueWith(task => semaphore.Release());
            }

            /// <summary>
            /// Returns null while no session exists.
            /// </summary>
            public Guid? GetSessionId()
            {
                return currentSession == null ? null : currentSession?.SessionId;
            }

            private void UpdateActivityReferences(int addValue, string methodName)
            {
                activityReferences += addValue;
            }

            /// <summary>
            /// Cancels and forgets the pending deactivation under the lock; it does nothing when
            /// none is pending.
            /// </summary>
            private void CanceltaskLogDeactivateApp()
            {
                lock (tokenSourceLogDeactivateAppLock)
                {
                    tokenSourceLogDeactivateApp?.Cancel();
                    tokenSourceLogDeactivateApp = null;
                }
            }
            
            private bool IsInBackground()
            {
                return activityReferences <= 0;
            }
        }

        /// <summary>
        /// Holds one session's start time, last event time, interruption count and id; it is saved
        /// to Preferences under four keys.
        /// </summary>
        public class SessionInfo
        {
            private readonly long? sessionStartTime;

            private const string LastSessionInfoStartKey =
                "com.facebook.appevents.SessionInfo.sessionStartTime";

            private const string LastSessionInfoEndKey =
                "com.facebook.appevents.SessionInfo.sessionEndTime";

            private const string InterruptionCountKey =
                "com.facebook.appevents.SessionInfo.interruptionCount";

            private const string SessionIdKey =
                "com.facebook.appevents.SessionInfo.sessionId";

            public long? SessionLastEventTime { get; set; }

            public Guid SessionId { get; set; }

            /// <summary>
            /// Milliseconds from the start to the last event, and 0 if either is missing; for
            /// example, a start of 1000 and a last event of 61000 give 60000.
            /// </summary>
            public long SessionLength
            {
                get
                {
                    if (sessionStartTime == null || SessionLastEventTime == null)
                    {
                        return 0;
                    }

                    return SessionLastEventTime.Value - sessionStartTime.Value;
                }
            }

            public int InterruptionCount { get; private set; }

            /// <summary>
            /// Set only when the session is restored from Preferences; it stays null for sessions
            /// created in memory.
            /// </summary>
            public long? DiskRestoreTime { get; set; }

            public SessionInfo(long? sessionStartTime, long? sessionLastEventTime)
            {
                this.sessionStartTime = sessionStartTime;
                SessionLastEventTime = sessionLastEventTime;
                // Each new instance gets a fresh Guid; a restore overwrites it with the saved one.
                SessionId = Guid.NewGuid();
            }

            public void IncrementInterruptionCount()
            {
                InterruptionCount++;
            }

            /// <summary>
            /// GetValueOrDefault stores missing times as 0, which GetStoreSessionInfo reads as
            /// nothing saved.
            /// </summary>
            public void WriteSessionToDisk()
            {
                Xamarin.Essentials.Preferences.Set(LastSessionInfoStartKey, sessionStartTime.GetValueOrDefault());
                Xamarin.Essentials.Preferences.Set(LastSessionInfoEndKey, SessionLastEventTime.GetValueOrDefault());
                Xamarin.Essentials.Preferences.Set(InterruptionCountKey, InterruptionCount);
                Xamarin.Essentials.Preferences.Set(SessionIdKey, SessionId.ToString());
            }

            /// <summary>
            /// Returns null when the start, end or id is missing or zero. An id that cannot be
            /// parsed is replaced with a new Guid. DiskRestoreTime is set to now so
            /// LogDeactivateApp can measure how long the app was away.
            /// </summary>
            public static SessionInfo GetStoreSessionInfo()
            {
                long startTime = Xamarin.Essentials.Preferences.Get(LastSessionInfoStartKey, 0L);
                long endTime = Xamarin.Essentials.Preferences.Get(LastSessionInfoEndKey, 0L);
                string sessionId = Xamarin.Essentials.Preferences.Get(SessionIdKey, null);

                if (startTime == 0 || endTime == 0 || sessionId == null)
                {
                    return null;
                }

                return new SessionInfo(startTime, endTime)
                {
                    InterruptionCount = Xamarin.Essentials.Preferences.Get(InterruptionCountKey, 0),
                    DiskRestoreTime = FacebookApiUtils.GetCurrentUnixTimeMilliseconds(),
                    SessionId = Guid.TryParse(sessionId, out Guid result) ? result : Guid.NewGuid()
                };
            }

            /// <summary>
            /// Removes all four keys so the next OnStart finds nothing to restore.
            /// </summary>
            public static void ClearSavedSessionFromDisk()
            {
                Xamarin.Essentials.Preferences.Remove(LastSessionInfoStartKey);
                Xamarin.Essentials.Preferences.Remove(LastSessionInfoEndKey);
                Xamarin.Essentials.Preferences.Remove(InterruptionCountKey);
                Xamarin.Essentials.Preferences.Remove(SessionIdKey);
            }
        }

        public class SessionLogger
        {
            /// <summary>
            /// Nineteen ascending thresholds in milliseconds: 5, 15 and 30 minutes; 1, 6 and 12
            /// hours; then 1, 2, 3, 7, 14, 21, 28, 60, 90, 120, 150, 180 and 365 days.
            /// </summary>
            private static readonly long[] InactiveSecondsQuanta = {
                5 * 60000L, 15 * 60000L, 30 * 60000L,
                60 * 60000L, 6 * 60000L * 60, 12 * 60000L * 60,
                24 * 60000L * 60, 2 * 24 * 60000L * 60, 3 * 24 * 60000L * 60,
                7 * 24 * 60000L * 60, 14 * 24 * 60000L * 60, 21 * 24 * 60000L * 60,
                28 * 24 * 60000L * 60, 60 * 24 * 60000L * 60, 90 * 24 * 60000L * 60,
                120 * 24 * 60000L * 60, 150 * 24 * 60000L * 60, 180 * 24 * 60000L * 60,
                365 * 24 * 60000L * 60
            };

            private const long MinuteInMillis = 60 * 1000;
            private const long HoursInMillis = 60 * MinuteInMillis;
            private const long DayInMillis = 24 * HoursInMillis;

            /// <summary>
            /// Reads the fingerprint and certificate hash synchronously, then passes the pending
            /// entity task through MappingActivateAppEventInfo to PostEventFB without awaiting.
            /// </summary>
            public static void LogActivateApp()
            {
                var analyticsService = GetAnalyticsService();
                string mobilePackageFingerPrint = analyticsService.GetMobilePackageFingerPrint();
                string mobileAppCertHash = analyticsService.GetMobileAppCertHash();
                Task<FBAppEventEntity> fbAppEventEntity = GetAppEventEntity(EventNameActivatedApp, null,
                    EventType.CustomAppEvent);
                fbAppEventEntity.MappingActivateAppEventInfo(mobilePackageFingerPrint, mobileAppCertHash).PostEventFB();
            }

            /// <summary>
            /// The gap is DiskRestoreTime minus the last event time. For a session never restored,
            /// DiskRestoreTime defaults to 0, so the gap is clamped to 0 and falls in quanta 0. For
            /// example, a restore at 1000000 after a last event at 400000 gives 600000 ms, which is
            /// quanta 1.
            /// </summary>
            public static void LogDeactivateApp(SessionInfo sessionInfo, bool isInBackground)
            {
                long timeBetweenSessions = sessionInfo.DiskRestoreTime.GetValueOrDefault(0) -
                                           sessionInfo.SessionLastEventTime.GetValueOrDefault(0);
                if (timeBetweenSessions < 0)
                {
                    timeBetweenSessions = 0;
                }

                string sessionQuantaIndex = $"session_quanta_{GetQuantaIndex(timeBetweenSessions)}";
                long sessionLength = sessionInfo.SessionLength;
                if (sessionLength < 0)
                {
                    sessionLength = 0;
                }

                // Converts milliseconds to seconds as a float, so 60000 becomes 60.0.
                float lengthInSeconds = sessionLength / 1000f;
                Task<FBAppEventEntity> fbAppEventEntity = GetAppEventEntity(EventNameDeactivatedApp, null,
                    EventType.CustomAppEvent);
                fbAppEventEntity.MappingDeactivateAppEventInfo(sessionInfo.InterruptionCount, sessionQuantaIndex,
                        lengthInSeconds, isInBackground).PostEventFB();
            }

            /// <summary>
            /// Returns the first index whose threshold is at or above the gap. Gaps up to 5 minutes
            /// give 0, 600000 stops at index 1, and anything beyond 365 days gives 19.
            /// </summary>
            private static int GetQuantaIndex(long timeBetweenSessions)
            {
                int quantaIndex = 0;
                while (quantaIndex < InactiveSecondsQuanta.Length && InactiveSecondsQuanta[quantaIndex] < timeBetweenSessions)
                {
                    ++quantaIndex;
                }

                return quantaIndex;
            }
        }

        /// <summary>
        /// The integer value is placed in the entity's EventType: 0 for install and 1 for custom
        /// events.
        /// </summary>
        private enum EventType
        {
            MobileAppInstallEvent,
            CustomAppEvent
        }
    }
}
