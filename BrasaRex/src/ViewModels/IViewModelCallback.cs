/*
 * Callback with optional object data, which is null when omitted.
 */
namespace BrasaRex.ViewModels
{
    public interface IViewModelCallback
    {

        void DestViewModelCallback(object data = null);

    }
}
