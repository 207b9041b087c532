using System.Threading.Tasks;
using BrasaRex.Services;
using BrasaRex.ViewModels.Parameters;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Login.Callback
{
    /// <summary>
    /// Default new-device login result: shows the main page and clears the navigation stack beneath
    /// it.
    /// </summary>
    public class NewDeviceLoginCallback : INewDeviceLoginCallback
    {
        private Page nextPage;

        public string LoginFrom { get; }

        public NewDeviceLoginCallback(string loginFrom)
        {
            this.LoginFrom = loginFrom;
        }

        /// <summary>
        /// Builds the main page ahead of navigation so both GetTouchIdNavigationParam and
        /// GoToNextPage can reuse the same instance. It is built on the main thread (the PIN is
        /// checked on a worker), where its contents' loads update them.
        /// </summary>
        public async Task OnLoginSuccess()
        {
            nextPage = await TaskUtils.SafeInvoke(() => NavigationUtils.CreateMainPage());
        }

        public NavigationParam GetTouchIdNavigationParam()
        {
            // Call only after OnLoginSuccess; until then NextPage is null.
            return new NavigationParam
            {
                IsPushAndRemoveNavigationStack = true,
                NextPage = nextPage,
                RemoveNavigationStackFromIndex = 0
            };
        }

        public Task GoToNextPage(Page currentPage)
        {
            // Index 0 removes every earlier page, so back navigation cannot return to the login
            // screens.
            return ExtentionStaticClass.SafePushAndRemoveNavigationStack(currentPage, nextPage, 0);
        }

        public Task OnLoginError()
        {
            return TaskUtils.SafeInvoke(() => LoginLogoutUtils.BackToLoginPage());
        }
    }
}
