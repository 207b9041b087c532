/*
 * Handles the confirm key of the on-page number pad, and what it does depends on the page's
 * current step. On the amount step, it asks the callback to accept the typed amount. If accepted,
 * it keeps the raw text, reformats the display and moves the page to choosing the destination
 * account. It then refreshes both account panels and brings in the destination selector, either
 * animated over 250 ms or placed at once. On the preview step, it passes the note to the callback
 * to confirm.
 */
using System;
using BrasaRex.Custom;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;




namespace BrasaRex.Views.TravelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class THBWithdrawTransferPage : ContentPage
    {
        public enum TransferPageState
        {
            Choice,
            SelectFromAccount,
            SelectToAccount,
            EnterAmount,
            Preview
        }

        private async void InsideNumClick(object sender, NumPadEventArgs e)
        {
            if (this._currentState == TransferPageState.EnterAmount)
            {
                // Nothing past this point runs unless the callback accepts the amount, so a
                // rejected amount leaves the page on the amount step with the text unchanged.
                bool isSubmit = await this._callback?.OnAmountSubmitted(this, this.Amount);
                if (isSubmit)
                {
                    // SavedAmount holds the unformatted text because the next step rewrites Amount
                    // with group separators.
                    this.SavedAmount = this.Amount;
                    try
                    {
                        // For example, with MaximumFractionDigits 2, "1234.5" shows as "1,234.50"
                        // (the separator depends on the culture). If the text does not convert,
                        // the exception is swallowed and Amount keeps its typed form.
                        this.Amount = string.Format("{0:N" + MaximumFractionDigits + "}", Convert.ToDecimal(this.Amount));
                        this.OnPropertyChanged(nameof(Amount));
                    }
                    catch (Exception)
                    { }
                    // The state must change before the Update calls, since they read _currentState
                    // to decide what to show.
                    this._currentState = TransferPageState.SelectToAccount;
                    this.UpdateFromAccountDisplay();
                    this.UpdateToAccountDisplay();
                    this.UpdateAccountSelectionPanelVisibility();
                    this.UpdateBackNavigationBar();

                    this.Pointer.IsVisible = true;
                    this.YellowPointer.IsVisible = false;

                    // Both branches leave the views at the same final positions and opacity: the
                    // pointer at a quarter of the screen width, and the panels at zero offset.
                    // Only the timing differs.
                    if (DependencyService.Get<BrasaRex.Services.IAnimationService>().IsAnimationEnabled())
                    {
                        this.Pointer.TranslateTo(SAL.DeviceInfo.Current.ScreenWidth / 4, 0, 250);
                        if (this.ToAccountSelectionView != null)
                        {
                            // Opacity is set to zero before the view is made visible, so the fade
                            // starts from transparent instead of flashing in fully drawn.
                            this.ToAccountSelectionView.Opacity = 0.0f;
                            this.ToAccountSelectionView.IsVisible = true;
                            this.ToAccountSelectionView.FadeTo(1.0f, 250);
                            this.ToAccountSelectionView.TranslateTo(0, 0, 250);
                        }
                        this.BackgroundView.TranslateTo(0, 0, 250);
                        this.AccountSelectionPanel.TranslateTo(0, 0, 250);
                        this.PageTitleLabel.FadeTo(1.0f, 250);
                    }
                    else
                    {
                        this.Pointer.TranslationX = SAL.DeviceInfo.Current.ScreenWidth / 4;

                        if (this.ToAccountSelectionView != null)
                        {
                            this.ToAccountSelectionView.IsVisible = true;
                            this.ToAccountSelectionView.Opacity = 1.0f;
                            this.ToAccountSelectionView.TranslationX = 0;
                        }

                        this.BackgroundView.TranslationX = 0;
                        this.BackgroundView.TranslationY = 0;
                        this.AccountSelectionPanel.TranslationX = 0;
                        this.AccountSelectionPanel.TranslationY = 0;
                        this.PageTitleLabel.Opacity = 1.0f;
                    }
                }
            }
            else if (this._currentState == TransferPageState.Preview)
            {
                this._callback?.OnPreviewConfirmed(this, this.Note);
            }
        }

    }
}
