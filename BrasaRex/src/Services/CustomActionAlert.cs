/*
 * Static helpers that show an alert through the IAlert implementation that DependencyService
 * resolves for the platform, and pass back its Task<bool>. Each overload first throws
 * ArgumentNullException if its required button label is null or empty. It then forwards one fixed
 * argument list, filling the options it leaves out with non-destructive, right-positioned and
 * both-cancel-flags-true defaults.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Services
{
    public class CustomActionAlert
    {
        /// <summary>
        /// Only cancel is checked here, and accept may be null or empty and is passed through
        /// unchanged.
        /// </summary>
        public static Task<bool> DisplayAlert(string title, string message, string accept, string cancel, bool isDestruction = false, DestructionPosition destructionPosition = DestructionPosition.Right, bool canceledOnTouchOutside = true, bool canceledOnPressBackButton = true)
        {
            if (string.IsNullOrEmpty(cancel))
            {
                throw new ArgumentNullException(nameof(cancel));
            }
            return DependencyService.Get<IAlert>().CustomDisplayAlert(title, message, accept, cancel, isDestruction, destructionPosition, canceledOnTouchOutside, canceledOnPressBackButton);
        }

        public static Task<bool> DisplayAlert(string title, string message, string cancel)
        {
            if (string.IsNullOrEmpty(cancel))
            {
                throw new ArgumentNullException(nameof(cancel));
            }
            // Accept is sent as null, so only the cancel label is supplied.
            return DependencyService.Get<IAlert>().CustomDisplayAlert(title, message, null, cancel, false, DestructionPosition.Right, true, true);
        }

        public static Task<bool> DisplayAlerts(string title, string message, string accept)
        {
            if (string.IsNullOrEmpty(accept))
            {
                throw new ArgumentNullException(nameof(accept));
            }
            // This is the reverse of the cancel-only form: accept is the required label and cancel
            // is sent as null.
            return DependencyService.Get<IAlert>().CustomDisplayAlert(title, message, accept, null, false, DestructionPosition.Right, true, true);
        }

        /// <summary>
        /// This matches the three-argument form, but the caller sets the two cancel flags instead
        /// of both being true.
        /// </summary>
        public static Task<bool> DisplayAlert(string title, string message, string cancel, bool canceledOnTouchOutside, bool canceledOnPressBackButton = true)
        {
            if (string.IsNullOrEmpty(cancel))
                throw new ArgumentNullException(nameof(cancel));
            return DependencyService.Get<IAlert>().CustomDisplayAlert(title, message, null, cancel, false, DestructionPosition.Right, canceledOnTouchOutside, canceledOnPressBackButton);
        }
    }
}
