/*
 * Single call that returns an IP address as a string.
 */
namespace BrasaRex.Services
{
    public interface IIPAddressService
    {
        string GetIpAddress();
    }
}
