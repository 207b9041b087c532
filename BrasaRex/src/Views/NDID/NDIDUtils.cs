using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Content;
using BrasaRex.Views.OpenAccOnline.New;
using Xamarin.Forms;

namespace BrasaRex.Views.NDID
{
    /// <summary>
    /// Shared state and steps of the NDID account opening flow, the counterpart of JHWUtils.
    /// </summary>
    public class NDIDUtils
    {
        public const string FUNC_CHECK_REQUEST_STATE = "CheckRequestState";
        public const string FUNC_CHECK_REQUEST_STATE_JHW = "CheckRequestStateJHW";

        public static string NDIDCustID;

        /// <summary>Set by the mock mode page: the identity steps run with mock data.</summary>
        public static bool IsMockTest;

        /// <summary>Mock services instead of the NDID platform; off in this build.</summary>
        public static bool IsMockMode;

        private static bool _hasCustomerID = false;

        public static void SetCustomerIDFlag(bool flag)
        {
            _hasCustomerID = flag;
        }

        public static bool GetCustomerIDFlag()
        {
            return _hasCustomerID;
        }

        /// <summary>
        /// The NDID flow runs in Thai: an English user is switched and the switch is recorded
        /// (IsChangeLanguage, kept across restarts) so ResetLanguage can undo it.
        /// </summary>
        public static void SetLanguage()
        {
            if (PrinoMex.Current.Language == "en")
            {
                PrinoMex.Current.IsChangeLanguage = true;
                PrinoMex.Current.Language = "th";
            }
        }

        /// <summary>
        /// Restores English only when SetLanguage made the switch. page is the page being left.
        /// </summary>
        public static void ResetLanguage(Page page)
        {
            if (PrinoMex.Current.IsChangeLanguage)
            {
                PrinoMex.Current.IsChangeLanguage = false;
                PrinoMex.Current.Language = "en";
            }
        }

        /// <summary>
        /// Next step after a successful request state check: "true" (an application exists)
        /// opens the existing application page, else the NDID product content (430).
        /// </summary>
        public static Task GetflowNDID_OpenAccount(string resultValue)
        {
            var page = NavigationUtils.GetCurrentPage();
            if (bool.TryParse(resultValue, out bool hasApplication) && hasApplication)
            {
                return page.Navigation.PushAsync(new NDIDExistingApplicationPage());
            }
            return page.Navigation.PushAsync(new ContentDetailPage(430));
        }

        /// <summary>The JHW counterpart of GetflowNDID_OpenAccount (content 436).</summary>
        public static Task GetflowNDID_OpenAccountJHW(string resultValue)
        {
            var page = NavigationUtils.GetCurrentPage();
            if (bool.TryParse(resultValue, out bool hasApplication) && hasApplication)
            {
                return page.Navigation.PushAsync(new JHWExistingApplicationPage());
            }
            return page.Navigation.PushAsync(new ContentDetailPage(436));
        }

        /// <summary>
        /// Shows a failed step of the flow (the unsuccess page when the server asks for it, else
        /// the error dialog), logs it under its step and call name, and returns false so the
        /// caller stops.
        /// </summary>
        public static async Task<bool> ErrorHandle(int step, ResultEntity result, string function)
        {
            var page = NavigationUtils.GetCurrentPage();
            await PrinoMex.Current.Connection.MobileLogException("NDID step " + step + " " + function + ": " + result?.ErrorCode + " " + result?.ErrorMessage);
            if (result != null && result.IsUnsuccessPage == true)
            {
                await NavigationUtils.PushPageWithoutTabBar(page, new NDIDUnsuccessPage(result));
            }
            else
            {
                await ErrorUtils.ShowErrorDialog(page, result);
            }
            return false;
        }

        public static string CreateMD5(string input)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hashBytes = md5.ComputeHash(Encoding.ASCII.GetBytes(input));
                var sb = new StringBuilder();
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    sb.Append(hashBytes[i].ToString("X2"));
                }
                return sb.ToString();
            }
        }
    }
}
