/*
 * Two parameterless void token calls: ForceDeleteToken and DoForceDeleteToken.
 */
namespace BrasaRex.Services
{
    public interface IFireBaseService
    {
        void ForceDeleteToken();
        void DoForceDeleteToken();
    }
}
