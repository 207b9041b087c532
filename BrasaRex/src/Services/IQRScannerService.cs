/*
 * ScanQR takes a byte array and returns a string synchronously.
 */
namespace BrasaRex.Services
{
    public interface IQRScannerService
    {
        string ScanQR(byte[] dataBytes);
    }
}
