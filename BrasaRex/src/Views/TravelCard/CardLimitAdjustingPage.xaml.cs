/*
 * Shows the travel card's withdrawal and spending limit settings, backed by a view model built
 * from the given settings. Each section's click handler switches that section between a dropdown
 * view and an edit bar with a save button. When the animation service reports animations are
 * enabled, the switch fades controls over 250 ms; otherwise visibility changes at once. Each
 * handler also hides the other section's bar and save button, so after any click at most one
 * section shows its editor.
 */
using BrasaRex.DTO.TravelCard;
using BrasaRex.Services;
using BrasaRex.ViewModels.TravelCard;
using BrasaRex.ViewModels.TravelCard.AdjustLimit;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard
{
    public partial class CardLimitAdjustingPage : ContentPage
    {
        public CardLimitAdjustingPage(CardLimitSettings settings)
        {
            NavigationPage.SetHasNavigationBar(this,false);
            // The binding context is set before InitializeComponent, so XAML bindings resolve
            // against the view model as the page loads.
            BindingContext = new CardLimitAdjustingPageViewModel(settings);
            InitializeComponent();
        }

        void OnWithdrawalClicked(object sender, System.EventArgs args)
        {
            // This is the state before the click: false means the editor is about to open, true
            // means it closes back to the dropdown.
            bool isVisible = WithdrawalBar.IsVisible;
            if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
            {
                if (!isVisible)
                {
                    WithdrawalDropdown.IsVisible = isVisible;
                    // Opacity is zeroed before the controls become visible so the fade starts from
                    // transparent rather than flashing fully drawn.
                    WithdrawalBar.Opacity = 0;
                    WithdrawalSave.Opacity = 0;
                    WithdrawalBar.IsVisible = !isVisible;
                    WithdrawalSave.IsVisible = !isVisible;
                    WithdrawalBar.FadeTo(1, 250);
                    WithdrawalSave.FadeTo(1, 250);
                }
                else
                {
                    // On closing, the save button disappears at once while the dropdown fades back
                    // in.
                    WithdrawalSave.IsVisible = !isVisible;
                    WithdrawalDropdown.Opacity = 0;
                    WithdrawalDropdown.IsVisible = isVisible;
                    WithdrawalDropdown.FadeTo(1, 250);
                    WithdrawalBar.FadeTo(0, 250);
                    WithdrawalBar.IsVisible = !isVisible;
                }
            }
            else
            {
                // Without animation the dropdown and editor swap visibility directly.
                WithdrawalDropdown.IsVisible = isVisible;
                WithdrawalBar.IsVisible = !isVisible;
                WithdrawalSave.IsVisible = !isVisible;
            }
            // Collapses the spending editor, whatever its previous state.
            SpendingBar.IsVisible = false;
            SpendingSave.IsVisible = false;

        }
        /// <summary>
        /// Same toggle as the withdrawal handler, applied to the spending controls.
        /// </summary>
        void OnSpendingClicked(object sender, System.EventArgs args)
        {
            bool isVisible = SpendingBar.IsVisible;
            if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
            {
                if (!isVisible)
                {
                    SpendingDropdown.IsVisible = isVisible;
                    SpendingBar.Opacity = 0;
                    SpendingSave.Opacity = 0;
                    SpendingBar.IsVisible = !isVisible;
                    SpendingSave.IsVisible = !isVisible;
                    SpendingBar.FadeTo(1, 250);
                    SpendingSave.FadeTo(1, 250);
                }
                else
                {
                    SpendingSave.IsVisible = !isVisible;
                    SpendingDropdown.Opacity = 0;
                    SpendingDropdown.IsVisible = isVisible;
                    SpendingDropdown.FadeTo(1, 250);
                    SpendingBar.FadeTo(0, 250);
                    SpendingBar.IsVisible = !isVisible;
                }
            }
            else
            {
                SpendingDropdown.IsVisible = isVisible;
                SpendingBar.IsVisible = !isVisible;
                SpendingSave.IsVisible = !isVisible;
            }
            // Collapses the withdrawal editor, whatever its previous state.
            WithdrawalBar.IsVisible = false;
            WithdrawalSave.IsVisible = false;

        }
    }
}
