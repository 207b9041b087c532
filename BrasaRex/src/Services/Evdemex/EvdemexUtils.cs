/*
 * Fetches the "EVDEMEX" configuration list from the server and copies known entries into fields on
 * the shared PrinoMex.Current object. It matches each entry on its ConfigName. The two platform
 * enable flags are stored upper-cased, and names it does not recognise are ignored. It returns
 * whether any entries came back. Errors from the lookup or from reading an entry are rethrown to
 * the caller instead of producing false.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
namespace BrasaRex.Services.Evdemex
{
    public static class EvdemexUtils
    {
        public static async Task<bool> GetEvdemexConfig()
        {
            bool _isEvdemexConfig = false;
            try
            {
                SystemConfigList configs;
                configs = await PrinoMex.Current.Connection.ListConfigByConfigName("EVDEMEX");
                // True is returned whenever the list is non-empty, even if no entry matches a
                // known name; a repeated name overwrites the earlier value.
                if (configs != null && configs.Configs != null && configs.Configs.Count > 0)
                {
                    foreach (var item in configs.Configs)
                    {
                        if (item.ConfigName == "ANDROID_APP_ID")
                            PrinoMex.Current.EvdemexAndroidAppID = item.ConfigValue;
                        if (item.ConfigName == "ANDROID_API_KEY")
                            PrinoMex.Current.EvdemexAndroidApikey = item.ConfigValue;
                        if (item.ConfigName == "IOS_APP_ID")
                            PrinoMex.Current.EvdemexIosAppID = item.ConfigValue;
                        if (item.ConfigName == "IOS_API_KEY")
                            PrinoMex.Current.EvdemexIosApiKey = item.ConfigValue;
                        if (item.ConfigName == "ENABLE_ANDROID")
                            PrinoMex.Current.EvdemexEnableAndroid = item.ConfigValue.ToUpper();
                        if (item.ConfigName == "ENABLE_IOS")
                            PrinoMex.Current.EvdemexEnableIos = item.ConfigValue.ToUpper();
                    }
                    _isEvdemexConfig = true;
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }

            return _isEvdemexConfig;
        }
    }
}
