/*
 * Carries the inputs for one login as a plain property bag with no logic; every property is
 * settable, and only IsNextPage and UseWaitingSign start as true.
 */
using BrasaRex.DTO;
using Xamarin.Forms;

namespace BrasaRex.Services
{
    public class LoginParam
    {
        public ContentPage CurrentPage { get; set; }
        public string CustIdMd5 { get; set; }
        public string Password { get; set; }
        public LoginBy LoginBy { get; set; }
        public LoginType LoginType { get; set; }
        /// <summary>
        /// Defaults to true, so a caller must set false to opt out.
        /// </summary>
        public bool IsNextPage { get; set; } = true;

        public string LoginForm { get; set; }

        public Page ForceNextPage { get; set; }
        public bool IsRemovePageAfterLogin { get; set; }

        public string Signature { get; set; }

        public string SignatureData { get; set; }

        /// <summary>
        /// Also true unless a caller clears it.
        /// </summary>
        public bool UseWaitingSign { get; set; } = true;
        public bool IsUpdatePersonalAuth { get; set; }
        public string PersonalAuth { get; set; }
    }
}
