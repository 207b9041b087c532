/*
 * Single parameterless call that opens the device WiFi settings and returns nothing.
 */
namespace BrasaRex.Services
{
    public interface IDeviceSettingService
    {
        void OpenWiFiSetting();
    }
}
