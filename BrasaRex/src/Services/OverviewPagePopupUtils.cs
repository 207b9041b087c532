/*
 * Decides which overview-page popup to show and limits each popup to one display per customer per
 * day. A server config ("ONECONSENT", "POPUP_ORDER") is parsed into a minimum app version and a
 * display order for each popup id. Display stamps are kept in a SQLite table of (popup id, date,
 * customer hash) rows, with an in-memory copy in popupDailyCache. A caller first runs
 * CheckShouldShowPopup for each candidate, then passes those tasks to GetFirstPopupToShow to pick
 * the first eligible popup in config order. It then calls ShowPopupAndStampDisplay, which stamps
 * the display on the server, records it locally and shows the popup. Initialize warms the config
 * and the cache in the background.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Overview;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.Services
{
    public class OverviewPagePopupUtils
    {
        /// <summary>
        /// A fixed culture keeps the "ddMMyyyy" day key the same whatever the device culture is, so
        /// stored keys and lookups always compare equal for the same local day.
        /// </summary>
        private static readonly CultureInfo enCulture = new CultureInfo("en-US");
        /// <summary>
        /// Async-friendly gate so that concurrent callers run only one config fetch and parse at a
        /// time.
        /// </summary>
        private static readonly SemaphoreSlim getConfigLocker = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Guards every use of sqliteConnection except ClearPopupDailyData, and every replacement
        /// of popupDailyCache.
        /// </summary>
        private static readonly object sqliteLocker = new object();

        private const string dateTimeFormat = "ddMMyyyy";

        /// <summary>
        /// popupIdVersions and popupIdOrders are filled together. The config counts as usable only
        /// when both are non-null and non-empty.
        /// </summary>
        private static IDictionary<string, string> popupIdVersions;
        private static List<string> popupIdOrders;
        private static SQLiteConnection sqliteConnection;
        /// <summary>
        /// Snapshot of every stamp row. When it is null or empty, daily checks query SQLite
        /// directly instead.
        /// </summary>
        private static List<OverviewPagePopupIdEntity> popupDailyCache;

        public static void Initialize()
        {
            // The lambda starts both async methods without awaiting them. They run concurrently,
            // and Initialize returns at once; forceReload true refetches the config even if one is
            // already loaded.
            Task.Run(() =>
            {
                InitPopupOrderConfigIfNotReady(true);
                ReloadPopupDailyCache();
            });
        }

        /// <summary>
        /// Returns true only if three checks all pass: the app version meets the popup's minimum,
        /// the popup has no stamp today for this customer, and the callback agrees within
        /// timeoutSeconds. Any exception gives false.
        /// </summary>
        public static async Task<bool> CheckShouldShowPopup(IOverviewPagePopupCallback callback, double timeoutSeconds = 5)
        {
            try
            {
                string popupId = callback.PopupId;
                // The version task is started before the daily check is awaited, so the two run
                // concurrently.
                Task<bool> shouldShowByAppVersionTask = CheckShouldShowPopupByAppVersion(popupId);
                bool shouldShowByCheckPopupDaily = await CheckShouldShowPopupDailyInSqlite(SyrorelIdentity.Current.CustIdMd5, popupId).ConfigureAwait(false);

                if (!await shouldShowByAppVersionTask.ConfigureAwait(false) || !shouldShowByCheckPopupDaily)
                {
                    return false;
                }

                using var tokenSource = new CancellationTokenSource();
                var shouldShowPopup = false;
                var callServiceTask = Task.Run(async () =>
                {
                    try
                    {
                        bool shouldShowPopup_ = await callback.CheckShouldShowPopup().ConfigureAwait(false);
                        // After a timeout, the token is cancelled, and a late answer is dropped
                        // here instead of being written to the shared local.
                        if (!tokenSource.Token.IsCancellationRequested)
                        {
                            shouldShowPopup = shouldShowPopup_;
                        }
                    }
                    catch (Exception)
                    {
                        shouldShowPopup = false;
                    }
                }, tokenSource.Token);
                var timeoutTask = Task.Delay(TimeSpan.FromSeconds(timeoutSeconds));
                // Example: with the default 5 s, a callback that answers after 7 s loses the race
                // and false is returned. Passing the token to Task.Run only stops the work if it
                // has not started yet.
                if (await Task.WhenAny(callServiceTask, timeoutTask) == callServiceTask)
                {
                    return shouldShowPopup;
                }
                else
                {
                    tokenSource.Cancel();
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The server stamp must succeed before anything is shown. A null or error result opens the
        /// error dialog, and a false Result opens a generic alert; both return false.
        /// </summary>
        public static async Task<bool> ShowPopupAndStampDisplay(Page page, IOverviewPagePopupCallback callback)
        {
            try
            {
                ResultEntity checkResult = await callback.StampDisplay().ConfigureAwait(false);
                if (checkResult == null || checkResult.IsError())
                {
                    page.SafeShowErrorDialog(checkResult);
                    return false;
                }
                else if (!checkResult.Result)
                {
                    page.SafeDisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
                    return false;
                }

                // The local save runs on a worker thread, while ShowPopup is marshalled to the
                // main thread. The boolean the save returns is not checked.
                Task<bool> saveDataToTableTask = Task.Run(() => SaveShowPopupDailyInSqlite(SyrorelIdentity.Current.CustIdMd5, callback.PopupId));
                Task showPopup = TaskUtils.SafeInvoke(() => callback.ShowPopup(page));
                // When IsWaitingShowPopup is false, the method returns once the save finishes and
                // leaves the popup's task running.
                if (callback.IsWaitingShowPopup)
                {
                    await Task.WhenAll(saveDataToTableTask, showPopup).ConfigureAwait(false);
                }
                else
                {
                    await saveDataToTableTask.ConfigureAwait(false);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns null if the config is not usable, if no check passed, or on any error. In all
        /// those cases no popup is shown.
        /// </summary>
        public static async Task<IOverviewPagePopupCallback> GetFirstPopupToShow(IDictionary<string, Task<bool>> checkShouldShowTasks, Dictionary<string, IOverviewPagePopupCallback> popupCallbackDict)
        {
            try
            {
                await InitPopupOrderConfigIfNotReady();
                if (IsPopupOrderConfigReady())
                {
                    var shouldShowPopups = new Dictionary<string, IOverviewPagePopupCallback>();
                    // Each check task is awaited in turn, so the loop finishes only when the
                    // slowest check has finished. Ids without a callback are skipped.
                    foreach (var checkShouldShowTask in checkShouldShowTasks)
                    {
                        if (await checkShouldShowTask.Value.ConfigureAwait(false))
                        {
                            string popupId = checkShouldShowTask.Key;
                            if (popupCallbackDict.TryGetValue(popupId, out var popupCallback))
                            {
                                shouldShowPopups.Add(popupId, popupCallback);
                            }
                        }
                    }
                    // Config order decides, not completion order. Example: with config
                    // "A,1.0|B,2.0" and both checks true, A is returned even if B's check finished
                    // first.
                    foreach (var popupId in popupIdOrders)
                    {
                        if (shouldShowPopups.ContainsKey(popupId))
                        {
                            return shouldShowPopups[popupId];
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Drops and recreates the stamp table for every customer, then reloads the cache, which
        /// leaves the cache empty. Errors are swallowed.
        /// </summary>
        public static async Task ClearPopupDailyData()
        {
            try
            {
                InitSQLiteIfNotReady();
                sqliteConnection.DropTable<OverviewPagePopupIdEntity>();
                sqliteConnection.CreateTable<OverviewPagePopupIdEntity>();
                await ReloadPopupDailyCache();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns true when no row matches this popup, today's key and this customer. The cache
        /// answers when it holds rows, and SQLite answers otherwise; an exception returns false,
        /// which hides the popup.
        /// </summary>
        private static Task<bool> CheckShouldShowPopupDailyInSqlite(string custMd5, string popupId)
        {
            return Task.Run(() =>
            {
                try
                {
                    // DateTime.Now is local time, so the day changes at the device's local
                    // midnight.
                    string today = DateTime.Now.ToString(dateTimeFormat, enCulture);
                    var searchPopups = new OverviewPagePopupIdEntity();
                    if (popupDailyCache == null || !popupDailyCache.Any())
                    {
                        lock (sqliteLocker)
                        {
                            InitSQLiteIfNotReady();
                            searchPopups = sqliteConnection.Table<OverviewPagePopupIdEntity>().Where(item => item.PopupId == popupId && item.LastDisplayDate == today && item.CustMd5 == custMd5).FirstOrDefault();
                        }
                    }
                    else
                    {
                        searchPopups = popupDailyCache.FirstOrDefault(item => item.PopupId == popupId && item.LastDisplayDate == today && item.CustMd5 == custMd5);
                    }
                    return searchPopups == null;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }

        private static async Task<bool> SaveShowPopupDailyInSqlite(string custMd5, string popupId)
        {
            // A null, empty or whitespace popup id is not recorded and gives false.
            if (popupId.IsNullOrWhiteSpace())
            {
                return false;
            }

            string today = DateTime.Now.ToString(dateTimeFormat, enCulture);
            bool saveSuccess;
            lock (sqliteLocker)
            {
                InitSQLiteIfNotReady();
                // Deleting today's matching row before inserting keeps at most one row per popup,
                // day and customer. Rows for earlier days stay in the table.
                sqliteConnection.Table<OverviewPagePopupIdEntity>().Delete(item => item.PopupId == popupId && item.LastDisplayDate == today && item.CustMd5 == custMd5);

                var popupIdModel = new OverviewPagePopupIdEntity
                {
                    PopupId = popupId,
                    LastDisplayDate = today,
                    CustMd5 = custMd5
                };
                // sqlite-net's Insert returns the number of rows added, so a value above 0 means
                // the row was written.
                int insertId = sqliteConnection.Insert(popupIdModel);
                saveSuccess = insertId > 0;
            }
            // The cache reload runs after this lock is released, because the reload takes the same
            // lock itself.
            await ReloadPopupDailyCache();
            return saveSuccess;
        }

        private static Task ReloadPopupDailyCache()
        {
            return Task.Run(() =>
            {
                try
                {
                    lock (sqliteLocker)
                    {
                        InitSQLiteIfNotReady();
                        // A new list replaces the old reference. If the read throws, the previous
                        // cache stays in place.
                        popupDailyCache = sqliteConnection.Table<OverviewPagePopupIdEntity>().Select(item => item).ToList();
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// A popup id missing from the config, or an unparsable version string, gives false.
        /// System.Version compares part by part as numbers. Example: with a minimum of "2.5" and a
        /// current version of "2.10.1", 2.10 &gt; 2.5, so the result is true.
        /// </summary>
        private static async Task<bool> CheckShouldShowPopupByAppVersion(string popupId)
        {
            try
            {
                await InitPopupOrderConfigIfNotReady();
                if (IsPopupOrderConfigReady() && popupIdVersions.TryGetValue(popupId, out var minAppVersionString))
                {
                    var minPopupAppVersion = new Version(minAppVersionString);
                    var currentAppVersion = new Version(PrinoMex.Version);
                    return currentAppVersion >= minPopupAppVersion;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Lazily opens the connection from the ISQLite dependency service and creates the stamp
        /// table if needed. It does no locking of its own.
        /// </summary>
        private static void InitSQLiteIfNotReady()
        {
            if (sqliteConnection == null)
            {
                sqliteConnection = DependencyService.Get<ISQLite>().GetConnection();
                sqliteConnection.CreateTable<OverviewPagePopupIdEntity>();
            }
        }

        private static async Task InitPopupOrderConfigIfNotReady(bool forceReload = false)
        {
            // The wait comes before the try block, so Release runs only after the semaphore was
            // actually acquired.
            await getConfigLocker.WaitAsync();
            try
            {
                // The config is fetched only when it is not yet usable, or when a reload is
                // forced. A failed fetch or an empty value keeps the previous config.
                if (!IsPopupOrderConfigReady() || forceReload)
                {
                    var popupOrderConfig = await PrinoMex.Current.Connection.GetConfigByConfigName("ONECONSENT", "POPUP_ORDER").ConfigureAwait(false);
                    if (popupOrderConfig != null && !popupOrderConfig.IsError())
                    {
                        if (!popupOrderConfig.ConfigValue.IsNullOrEmpty())
                        {
                            try
                            {
                                popupIdVersions = new Dictionary<string, string>();
                                popupIdOrders = new List<string>();
                                // Entries are separated by '|' and each one reads
                                // "popupId,minVersion". Example: "A,1.0|B,2.1" gives versions
                                // {A:1.0, B:2.1} and the order [A, B].
                                var configValues = popupOrderConfig.ConfigValue.Trim().Split('|');
                                foreach (var configValue in configValues)
                                {
                                    var popupIdVersionPair = configValue.Trim().Split(',');
                                    // Entries with fewer than two comma parts are skipped, and
                                    // extra parts are ignored. A repeated id takes the later
                                    // version but is listed twice, so its first position decides
                                    // the order.
                                    if (popupIdVersionPair.Length >= 2)
                                    {
                                        string popupId = popupIdVersionPair[0].Trim();
                                        string minVersion = popupIdVersionPair[1].Trim();
                                        popupIdVersions[popupId] = minVersion;
                                        popupIdOrders.Add(popupId);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                // Nulling both makes the config count as not ready, so the next
                                // call fetches it again.
                                popupIdVersions = null;
                                popupIdOrders = null;
                            }
                        }
                    }
                }
            }
            finally
            {
                getConfigLocker.Release();
            }
        }

        private static bool IsPopupOrderConfigReady()
        {
            return popupIdVersions != null && popupIdVersions.Any() && popupIdOrders != null && popupIdOrders.Any();
        }

        #region for test
        internal static string DescribePopupDailyCache()
        {
            if(popupDailyCache == null)
            {
                return "null";
            }
            else
            {
                var sb = new StringBuilder();
                foreach (var item in popupDailyCache)
                {
                    // Each row is written as "(Id,PopupId,LastDisplayDate,CustMd5), ". Trim then
                    // removes only the final space, so a trailing comma remains.
                    sb.Append($"({item.Id},").Append(item.PopupId + ",").Append(item.LastDisplayDate + ",").Append(item.CustMd5 + ")") .Append(", ");
                }
                return sb.ToString().Trim();
            }
        }
        #endregion

        /// <summary>
        /// One row per display stamp. The three indexed columns back the popup, day and customer
        /// lookup, and PopupId is limited to 10 characters.
        /// </summary>
        private class OverviewPagePopupIdEntity
        {
            [PrimaryKey, AutoIncrement]
            public int Id { get; set; }

            [Indexed, NotNull, MaxLength(10)]
            public string PopupId { get; set; }

            [Indexed, NotNull]
            public string LastDisplayDate { get; set; }

            [Indexed, NotNull]
            public string CustMd5 { get; set; }
        }
    }
}
