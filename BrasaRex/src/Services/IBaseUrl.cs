/*
 * Single-method contract whose Get returns a base URL string.
 */
namespace BrasaRex.Services
{
    public interface IBaseUrl
    {
        string Get();
    }
}
