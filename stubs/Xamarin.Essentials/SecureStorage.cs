// Stand-in for Xamarin.Essentials' SecureStorage (its Android side). On a phone each value is encrypted
// with a key that the Android Keystore keeps in secure hardware, and stored in the preferences named
// "<package>.xamarinessentials". This host has no Keystore (see stubs/Mono.Android: Android.Security.Keystore):
// the values are kept in those preferences among the app's private files (Preferences), unencrypted.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        static string SharedName => Android.App.Application.Context.PackageName + ".xamarinessentials";

        public static Task<string> GetAsync(string key)
            => Task.FromResult(Preferences.Get(key ?? throw new ArgumentNullException(nameof(key)), null, SharedName));

        public static Task SetAsync(string key, string value)
        {
            Preferences.Set(key ?? throw new ArgumentNullException(nameof(key)), value ?? throw new ArgumentNullException(nameof(value)), SharedName);
            return Task.CompletedTask;
        }

        /// <summary>True when there was a value to remove.</summary>
        public static bool Remove(string key)
        {
            bool had = Preferences.ContainsKey(key, SharedName);
            Preferences.Remove(key, SharedName);
            return had;
        }
    }
}
