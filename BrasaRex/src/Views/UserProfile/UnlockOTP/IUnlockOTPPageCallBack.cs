/*
 * Overridable hooks for loading, back navigation and submission of a page taking card, PIN,
 * account and identity details; each default does nothing, so subclasses override only what they
 * need.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.UserProfile.UnlockOTP
{
    public class IUnlockOTPPageCallBack
    {
        public virtual void OnLoadPage(ContentPage page, SyrorelBackNavigationBar NavBack, Label LblHeader) { }

        /// <summary>
        /// By default, hands back the same page as an already completed task.
        /// </summary>
        public virtual Task<Page> OnBackPage(ContentPage page)
        {
            return Task.FromResult<Page>(page);
        }

        /// <summary>
        /// By default, ignores every argument and completes at once.
        /// </summary>
        public virtual Task OnSubmitPage(ContentPage page, AccountFlow _flow, string ATMCardNo, string ATMPin,
            string AccountNo, DateTime? DateOfBirth, string CitizenID, string Passbook) { return Task.FromResult(true); }
    }
}
