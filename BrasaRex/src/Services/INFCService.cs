/*
 * NFC contract with two bool checks, one for support and one for enabled state, plus a call that
 * opens the NFC settings.
 */
namespace BrasaRex.Services
{
    public interface INFCService
    {
        bool IsNFCSupported();
        bool IsNFCEnabled();
        void OpenNFCSettings();
    }
}
