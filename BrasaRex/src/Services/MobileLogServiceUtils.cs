/*
 * Decides whether an error result should be forwarded to the mobile log service, and records per
 * error type when it was last sent so that repeats within 30 minutes are suppressed. Send times
 * live in a local SQLite table keyed by error type, stored as fixed-format en-US strings. A static
 * lock guards the shared, lazily opened connection. A separate one-slot semaphore lets callers
 * serialize sending through paired WaitService and ReleaseService calls.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using SQLite;
using Xamarin.Forms;

namespace BrasaRex.Services
{
    public class MobileLogServiceUtils
    {
        /// <summary>
        /// One row per error type, because ErrorType is the primary key. LastSent holds a string in
        /// dateTimeFormat, which fits MaxLength(14).
        /// </summary>
        private class MILServiceLogEntity
        {
            [PrimaryKey, MaxLength(10)]
            public string ErrorType { get; set; }

            [NotNull, Indexed, MaxLength(14)]
            public string LastSent { get; set; }
        }

        private MobileLogServiceUtils() { }

        private const string dateTimeFormat = "yyyyMMddHHmmss";

        /// <summary>
        /// A fixed culture keeps formatting and parsing consistent whatever the device culture is.
        /// </summary>
        private static readonly CultureInfo enCulture = new CultureInfo("en-US");
        private static readonly object sqliteLocker = new object();
        /// <summary>
        /// Initial and maximum count of 1, so only one caller holds the service at a time.
        /// </summary>
        private static readonly SemaphoreSlim mobileLogServiceLocker = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Shared by every method and created on first use under sqliteLocker.
        /// </summary>
        private static SQLiteConnection sqliteConnection;

        public static bool ShouldCallMobileLogByErrorType(BaseEntity resultFromException)
        {
            BaseEntity result = resultFromException;
            bool isError503 = result.ErrorCode == "X03";
            bool isErrorJson = result.ErrorCode == "X13";
            bool isErrorServerRespond = result.ErrorCode == "X06" && result.LogMessage.GetValueOrDefault("").Contains("503");
            bool isErrorHttp = result.ErrorCode == "X04";
            bool isErrorNetworkTimeout = result.ErrorCode == "X05";
            bool isErrorRetryOutOfBound = result.ErrorCode == "X09";
            bool isErrorOutOfMemory = result.ErrorCode == "X10";

            // True only when the code matches none of the listed codes. For example, X06 with a
            // LogMessage lacking "503" still counts as loggable.
            bool levelALog = !isError503 && !isErrorJson && !isErrorServerRespond && !isErrorHttp && !isErrorNetworkTimeout && !isErrorRetryOutOfBound && !isErrorOutOfMemory;
            bool canCallErrorTypeByLimit = !IsErrorTypeExceedLogLimit(result.ErrorCode);

            return levelALog && canCallErrorTypeByLimit;
        }

        public static bool IsMobileLogCircuitOn()
        {
            try
            {
                // Any exception from this check is treated as the circuit being off.
                return PrinoMex.Current.isCircuitBreaker(
                    "87",
                    Xamarin.Forms.Application.Current.MainPage,
                    false,
                    "MENU");
            }
            catch
            {
                return false;
            }
        }

        public static void SaveLastSentLog(string errorType)
        {
            if (errorType.IsNullOrWhiteSpace())
                return;

            // The timestamp is taken before waiting on the lock.
            var dateTimeStr = ConvertDateTimeToString(DateTime.Now);

            // Holding the lock across lookup and insert-or-update stops two callers in this
            // process from inserting the same ErrorType twice.
            lock (sqliteLocker)
            {
                InitSQLiteIfNotReady();

                var milServiceLog = sqliteConnection.Table<MILServiceLogEntity>().Where(item => item.ErrorType == errorType).FirstOrDefault();

                if (milServiceLog == null)
                {
                    milServiceLog = new MILServiceLogEntity { ErrorType = errorType, LastSent = dateTimeStr };
                    sqliteConnection.Insert(milServiceLog);
                    return;
                }

                milServiceLog.LastSent = dateTimeStr;
                sqliteConnection.Update(milServiceLog);
            }
        }

        public static Task WaitService()
        {
            // Await this before sending, then call ReleaseService exactly once. A second release
            // would exceed the maximum count of 1 and throw.
            return mobileLogServiceLocker.WaitAsync();
        }

        public static int ReleaseService()
        {
            return mobileLogServiceLocker.Release();
        }

        private static bool IsErrorTypeExceedLogLimit(string errorType)
        {
            try
            {
                MILServiceLogEntity localRecord;

                lock (sqliteLocker)
                {
                    InitSQLiteIfNotReady();
                    // Only the query runs under the lock; the time comparison happens after it is
                    // released.
                    localRecord = sqliteConnection.Table<MILServiceLogEntity>().Where(item => item.ErrorType == errorType).FirstOrDefault();
                }

                if (localRecord != null)
                {
                    var stringDateTime = localRecord.LastSent;
                    var dateTimeLastSent = ConvertStringToDateTime(stringDateTime);

                    if (dateTimeLastSent.HasValue)
                    {
                        var timeSpanDiff = DateTime.Now.Subtract(dateTimeLastSent.Value);
                        // Example: last sent at 10:00 and now 10:20 gives 20 ≤ 30, so it returns
                        // true and logging is suppressed; at 10:31 it returns false.
                        return timeSpanDiff.TotalMinutes <= 30;
                    }

                    // An unparsable stored time does not block logging.
                    return false;
                }

                return false;
            }
            catch (Exception)
            {
                // Any failure, including database errors, lets the error be logged rather than
                // blocked.
                return false;
            }
        }

        private static void InitSQLiteIfNotReady()
        {
            if (sqliteConnection == null)
            {
                // Not locked itself; both callers already hold sqliteLocker. CreateTable ensures
                // the table exists before the first query.
                sqliteConnection = DependencyService.Get<ISQLite>().GetConnection();
                sqliteConnection.CreateTable<MILServiceLogEntity>();
            }
        }

        private static string ConvertDateTimeToString(DateTime dateTime)
        {
            return dateTime.ToString(dateTimeFormat, enCulture);
        }

        private static DateTime? ConvertStringToDateTime(string dateTime)
        {
            DateTime result;
            // Requires exactly the stored format; null or any other shape yields null.
            if (dateTime != null && DateTime.TryParseExact(dateTime, dateTimeFormat, enCulture, DateTimeStyles.None, out result))
            {
                return result;
            }
            return null;
        }
    }
}
