using BrasaRex.Resources;
using BrasaRex.Services;
using System;
using System.Linq;
using Xamarin.Forms;

namespace BrasaRex.Views.TransactionLimit
{
    /// <summary>
    /// A message pop-up over the page on top with up to three buttons. A null or empty button text
    /// leaves that button out. The first and second buttons run their actions when given; the
    /// third only closes the pop-up.
    /// </summary>
    public static class GenernalPopup
    {
        public static async void PopUpMessage(string title, string message, string firstButton, string secondButton,
            Action firstAction, Action secondAction, string thirdButton = null)
        {
            var page = NavigationUtils.GetCurrentPage() ?? Application.Current?.MainPage;
            if (page == null)
            {
                return;
            }

            var buttons = new[] { firstButton, secondButton, thirdButton }.Where(b => !string.IsNullOrEmpty(b)).ToArray();
            string chosen;
            if (buttons.Length <= 1)
            {
                chosen = buttons.FirstOrDefault() ?? StringResources.button_ok;
                await page.DisplayAlert(title, message, chosen);
            }
            else if (buttons.Length == 2)
            {
                chosen = await page.DisplayAlert(title, message, buttons[0], buttons[1]) ? buttons[0] : buttons[1];
            }
            else
            {
                chosen = await page.DisplayActionSheet(string.IsNullOrEmpty(message) ? title : message, null, null, buttons);
            }

            if (!string.IsNullOrEmpty(chosen) && chosen == firstButton)
            {
                firstAction?.Invoke();
            }
            else if (!string.IsNullOrEmpty(chosen) && chosen == secondButton)
            {
                secondAction?.Invoke();
            }
        }
    }
}
