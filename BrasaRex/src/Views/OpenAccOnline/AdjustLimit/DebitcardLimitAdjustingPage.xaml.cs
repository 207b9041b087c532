/*
 * Lets the user open and close editors for a debit card's withdrawal and spending limits, on a
 * page bound to a view model built from the given settings. Each section shows a dropdown row
 * while collapsed, and a bar with a save control while open. Tapping a section swaps these, with a
 * fade when the animation service reports animation enabled. Toggling either section always hides
 * the other section's bar and save control.
 */
using System;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Services;
using BrasaRex.ViewModels.OpenAccOnline.AdjustLimit;
using Xamarin.Forms;

namespace BrasaRex.Views.OpenAccOnline.AdjustLimit
{
    public partial class DebitcardLimitAdjustingPage : ContentPage
    {
        public DebitcardLimitAdjustingPage(DebitCardLimitSettings settings)
        {
            NavigationPage.SetHasNavigationBar(this, false);

            // The view model is assigned before InitializeComponent, so the XAML bindings find
            // their source as the markup loads.
            BindingContext = new DebitcardLimitAdjustingPageViewModel(settings);

            InitializeComponent();
        }

        private void OnWithdrawalClicked(object sender, EventArgs args)
        {
            // The bar's visibility holds the section's state: true means the section is open and
            // this tap closes it.
            bool isUnfolded = WithdrawalBar.IsVisible;

            if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
            {
                if (!isUnfolded)
                {
                    WithdrawalDropdown.IsVisible = isUnfolded;

                    // Opacity is zeroed before the controls become visible, so FadeTo(1) starts
                    // from transparent instead of showing them fully drawn at once.
                    WithdrawalBar.Opacity = 0;
                    WithdrawalSave.Opacity = 0;

                    WithdrawalBar.IsVisible = !isUnfolded;
                    WithdrawalSave.IsVisible = !isUnfolded;

                    WithdrawalBar.FadeTo(1);
                    WithdrawalSave.FadeTo(1);
                }
                else
                {
                    WithdrawalSave.IsVisible = !isUnfolded;

                    // On closing, the dropdown fades back in from transparent. FadeTo is not
                    // awaited, so the bar is hidden right after its fade starts.
                    WithdrawalDropdown.Opacity = 0;
                    WithdrawalDropdown.IsVisible = isUnfolded;

                    WithdrawalDropdown.FadeTo(1);

                    WithdrawalBar.FadeTo(0);
                    WithdrawalBar.IsVisible = !isUnfolded;
                }

            }
            else
            {
                // Without animation, the three controls swap visibility in one step.
                WithdrawalDropdown.IsVisible = isUnfolded;
                WithdrawalBar.IsVisible = !isUnfolded;
                WithdrawalSave.IsVisible = !isUnfolded;
            }

            // Runs after every branch, so the spending editor is closed whether this tap opened or
            // closed the withdrawal section.
            SpendingBar.IsVisible = false;
            SpendingSave.IsVisible = false;
        }

        private void OnSpendingClicked(object sender, EventArgs args)
        {
            // Mirrors the withdrawal handler on the spending controls: a visible SpendingBar means
            // the section is open.
            bool isUnfolded = SpendingBar.IsVisible;

            if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
            {
                if (!isUnfolded)
                {
                    SpendingDropdown.IsVisible = isUnfolded;

                    SpendingBar.Opacity = 0;
                    SpendingSave.Opacity = 0;

                    SpendingBar.IsVisible = !isUnfolded;
                    SpendingSave.IsVisible = !isUnfolded;

                    SpendingBar.FadeTo(1);
                    SpendingSave.FadeTo(1);
                }
                else
                {
                    SpendingSave.IsVisible = !isUnfolded;

                    SpendingDropdown.Opacity = 0;
                    SpendingDropdown.IsVisible = isUnfolded;

                    SpendingDropdown.FadeTo(1);

                    SpendingBar.FadeTo(0);
                    SpendingBar.IsVisible = !isUnfolded;
                }

            }
            else
            {
                SpendingDropdown.IsVisible = isUnfolded;
                SpendingBar.IsVisible = !isUnfolded;
                SpendingSave.IsVisible = !isUnfolded;
            }

            // Closes the withdrawal editor in the same way.
            WithdrawalBar.IsVisible = false;
            WithdrawalSave.IsVisible = false;
        }
    }
}
