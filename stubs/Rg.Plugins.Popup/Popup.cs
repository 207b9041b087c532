// Stand-in for Rg.Plugins.Popup's Android entry point (Rg.Plugins.Popup.Popup): the activity hands the
// back button to the top popup page first.
using System;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        /// <summary>On a device this hooks the popup renderer into the activity; here PopupNavigation keeps the
        /// popup stack itself and needs nothing from the activity.</summary>
        public static void Init(Android.Content.Context context, Android.OS.Bundle bundle)
        {
        }

        /// <summary>
        /// Gives the back press to the top popup page; if the page does not keep it, the page is popped.
        /// Returns false (and runs <paramref name="backPressedHandler"/>) when no popup is shown.
        /// </summary>
        public static bool SendBackPressed(Action backPressedHandler = null)
        {
            var top = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (top == null)
            {
                backPressedHandler?.Invoke();
                return false;
            }
            if (!top.SendBackButtonPressed())
                PopupNavigation.Instance.RemovePageAsync(top);
            return true;
        }
    }
}
