/*
 * Hooks for new-device login: a LoginFrom label and async success and error handlers. They also
 * supply a Touch ID navigation parameter and a GoToNextPage call that takes the current page.
 */
using System.Threading.Tasks;
using BrasaRex.ViewModels.Parameters;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Login.Callback
{
    public interface INewDeviceLoginCallback
    {
        string LoginFrom { get; }
        Task OnLoginSuccess();
        NavigationParam GetTouchIdNavigationParam();
        Task GoToNextPage(Page currentPage);
        Task OnLoginError();
    }
}
