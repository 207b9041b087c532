/*
 * Single call that returns the system language as a string.
 */
namespace BrasaRex.Services
{
    public interface ILocalize
    {
        string GetSystemLanguage();
    }
}
