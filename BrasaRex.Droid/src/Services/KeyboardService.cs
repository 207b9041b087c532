/*
 * Hides the soft keyboard for the current activity, then clears focus from its window. The window
 * token comes from the currently focused view, and a null token is passed when nothing has focus.
 */
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Plugin.CurrentActivity;
using BrasaRex.Services;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.KeyboardService))]
namespace BrasaRex.Droid.Services
{
    public class KeyboardService : IKeyboardService
    {
        public void HideKeyboard()
        {
            var activity = CrossCurrentActivity.Current.Activity;
            var imm = ((Android.App.Activity)activity).GetSystemService(Context.InputMethodService) as InputMethodManager;
            if (imm != null && activity != null)
            {
                var curentActivity = CrossCurrentActivity.Current.Activity;
                var view = curentActivity.CurrentFocus;
                var token = view == null ? null : view.WindowToken;
                imm.HideSoftInputFromWindow(token, HideSoftInputFlags.None);
                // Clearing focus from the decor view leaves no input field focused once the
                // keyboard is hidden.
                curentActivity.Window.DecorView.ClearFocus();
            }
        }
    }
}
