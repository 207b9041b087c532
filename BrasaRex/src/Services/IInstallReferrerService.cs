/*
 * Single call that returns the install referrer as a string.
 */
namespace BrasaRex.Services
{
    public interface IInstallReferrerService
    {
        string GetInstallReferrer();
    }
}
