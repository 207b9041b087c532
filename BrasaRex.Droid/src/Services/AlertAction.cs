/*
 * Shows a native Android alert dialog on the current activity and turns the user's choice into an
 * awaitable bool. The positive button gives true; the negative button or a cancel gives false.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using BrasaRex.Services;
using Plugin.CurrentActivity;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.AlertAction))]
namespace BrasaRex.Droid.Services
{
    public class AlertAction : IAlert, IDisposable
    {
        private bool _disposed;

        public Task<bool> CustomDisplayAlert(string title, string message, string accept, string cancel, bool isDestruction = false, DestructionPosition destructionPosition = DestructionPosition.Right, bool canceledOnTouchOutside = true, bool canceledOnPressBackButton = true)
        {
            Activity oContext = CrossCurrentActivity.Current.Activity;
            // The returned task completes only from the button or cancel callbacks below, so it
            // stays pending until the user acts.
            var result = new TaskCompletionSource<bool>();
            var alert = new AlertDialog.Builder(oContext).Create();
            alert.SetTitle(title);
            alert.SetMessage(message);
            // With a null accept label no positive button is added, so the dialog can only resolve
            // to false.
            if (accept != null)
            {
                alert.SetButton((int)DialogButtonType.Positive, accept, (o, args) => { result.SetResult(true); });
            }
            alert.SetButton((int)DialogButtonType.Negative, cancel, (o, args) => { result.SetResult(false); });
            alert.CancelEvent += (o, args) => { result.SetResult(false); };
            // These flags decide whether tapping outside the dialog or pressing Back raises
            // CancelEvent, which resolves to false.
            alert.SetCanceledOnTouchOutside(canceledOnTouchOutside);
            alert.SetCancelable(canceledOnPressBackButton);
            alert.Show();

            return result.Task;
        }

        /// <summary>
        /// Explicit interface implementation that only sets a flag, since the class holds no dialog
        /// or other resource to release.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (_disposed) return;
            _disposed = true;
        }

    }
}
