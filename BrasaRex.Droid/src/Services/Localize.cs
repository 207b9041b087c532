/*
 * Returns the language code of the default Java locale, such as en, as given by Locale.Language.
 */
using Android.OS;
using Java.Util;
using BrasaRex.Services;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.Localize))]
namespace BrasaRex.Droid.Services
{
    public class Localize : ILocalize
    {
        public Localize()
        {
        }

        public string GetSystemLanguage()
        {
            var android = Locale.Default;
            return android.Language;
        }
    }
}
