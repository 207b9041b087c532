// Stand-in for Xamarin.Essentials' VersionTracking (and the app version it reads): the version of the app
// that runs, recorded in preferences the first time each version runs. The app's version is the version of
// the Xamarin.Forms application's assembly (the app's package version on a device).
using System.Reflection;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        const string SharedName = "xamarinessentials.versiontracking";
        const string VersionsKey = "VersionTracking.Versions";
        static readonly object gate = new object();
        static bool tracked;

        public static string CurrentVersion
        {
            get
            {
                var version = AppVersion();
                lock (gate)
                {
                    if (!tracked)
                    {
                        tracked = true;
                        var history = Preferences.Get(VersionsKey, string.Empty, SharedName);
                        if (("|" + history + "|").IndexOf("|" + version + "|", System.StringComparison.Ordinal) < 0)
                            Preferences.Set(VersionsKey, history.Length == 0 ? version : history + "|" + version, SharedName);
                    }
                }
                return version;
            }
        }

        static string AppVersion()
        {
            var assembly = Xamarin.Forms.Application.Current?.GetType().Assembly ?? Assembly.GetEntryAssembly();
            var informational = assembly?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
            if (!string.IsNullOrEmpty(informational))
                return informational.Split('+')[0];
            return assembly?.GetName().Version?.ToString() ?? string.Empty;
        }
    }
}
