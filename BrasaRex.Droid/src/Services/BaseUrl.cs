/*
 * Supplies the Android asset folder URI as the base URL for bundled local content.
 */
using BrasaRex.Services;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.BaseUrl))]
namespace BrasaRex.Droid.Services
{
    public class BaseUrl : IBaseUrl
    {
        public string Get()
        {
            return "file:///android_asset/";
        }
    }
}
