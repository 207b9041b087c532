/*
 * Drives the redeem page's response to user input. SelectionRedeem writes the remaining-points,
 * points-required and cash-required labels and the two redeem-option rows from FromAccount and
 * SelectProduct. OnGiftProductSelected stores the chosen gift and asks the callback whether to
 * proceed. If the callback accepts, it moves the page to the unit-entry state and animates the
 * amount panels into view. The address handlers keep the underline color, the placeholder and the
 * next button in step with the address field.
 */
using System;
using System.Net.Http;
using BrasaRex.DTO;
using BrasaRex.Global;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Utils;
using BrasaRex.ViewModel;
using BrasaRex.Views.CreditCard.GetCash;
using BrasaRex.Views.CreditCard.Redeem;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.CreditCard.Redeem
{
    public partial class RedeemPage : ContentPage
    {
        #region Functions
        /// <summary>
        /// A value of 1 shows the point-only option and 2 shows points plus cash. Any other value
        /// lets the product decide: if it has both points and cash, both radio rows appear with
        /// points-plus-cash preselected; otherwise only the point row appears, without radios.
        /// </summary>
        void SelectionRedeem(int __select)
        {
            // Every exception is swallowed, so a failure partway leaves the labels partly updated.
            try
            {
                AccountEntity account = null;
                // When FromAccount is not an AccountEntity, the remaining-points label is left
                // unchanged.
                if (this.FromAccount != null && this.FromAccount is AccountEntity)
                    account = this.FromAccount as AccountEntity;
                if (account != null)
                {
                    // A null CardPoint shows as 0. With comma grouping, 12500 shows as "12,500".
                    RO_RemainingPoints.TitleValue = $"{account.CardPoint ?? 0:N0}";
                }

                RedeemProductEntity product = null;
                if (this.SelectProduct != null && this.SelectProduct is RedeemProductEntity)
                    product = this.SelectProduct as RedeemProductEntity;
                if (product != null)
                {
                    this.RO_PointsRequired.TitleValue = $"{product.PointOnly ?? 0:N0}";
                    this.RO_CashRequired.TitleValue = $"";
                    this.RO_CashRequired.IsVisible = false;
                    // This default sentence is replaced in each branch below. With "#,###.##", a
                    // cash value of 1234.5 gives "1,234.5", and 0 gives an empty string.
                    string content = CreditCardResources.redeem_format_product_point_amount
                        .Replace("{point}", $"{product.PointRequired ?? 0:N0}")
                        .Replace("{amount}", $"{product.CashRequired ?? 0.0M:#,###.##}");
                    if (__select == 1)
                    {
                        this.RO_PointsRequired.TitleValue = $"{product.PointOnly ?? 0:N0}";
                        this.RO_CashRequired.IsVisible = false;
                        content = CreditCardResources.redeem_format_product_point_only
                            .Replace("{point}", $"{product.PointOnly ?? 0:N0}");
                    }
                    else if (__select == 2)
                    {
                        this.RO_PointsRequired.TitleValue = $"{product.PointRequired ?? 0:N0}";
                        // The cash label uses N0, so cents are rounded away on screen, while the
                        // sentence keeps up to two decimals.
                        this.RO_CashRequired.TitleValue = $"{product.CashRequired ?? 0.0M:N0}";
                        this.RO_PointsRequired.IsVisible = true;
                        this.RO_CashRequired.IsVisible = true;

                        content = CreditCardResources.redeem_format_product_point_amount
                            .Replace("{point}", $"{product.PointRequired ?? 0:N0}")
                            .Replace("{amount}", $"{product.CashRequired ?? 0.0M:#,###.##}");
                    }
                    else
                    {
                        // Both values must be present and greater than zero; a product with cash
                        // but zero points falls to the point-only layout.
                        if (product.PointRequired.HasValue && product.PointRequired.Value > 0 && product.CashRequired.HasValue && product.CashRequired.Value > 0)
                        {
                            this.SelectionRedeemPoint.IsVisible = true;
                            this.SelectionRedeemPointCash.IsVisible = true;
                            this.SelectionRedeemPoint.ShowRadio = true;
                            this.SelectionRedeemPointCash.ShowRadio = true;
                            this.RO_PointsRequired.IsVisible = true;
                            this.RO_CashRequired.IsVisible = true;
                            this.RO_PointsRequired.TitleValue = $"{product.PointRequired ?? 0:N0}";
                            // Reading Value is safe here because HasValue was checked in the
                            // condition above.
                            this.RO_CashRequired.TitleValue = $"{product.CashRequired.Value:N0}";
                            this.SelectionRedeemPoint.Selected = false;
                            this.SelectionRedeemPointCash.Selected = true;
                            content = CreditCardResources.redeem_format_product_point_amount
                                .Replace("{point}", $"{product.PointRequired ?? 0:N0}")
                                .Replace("{amount}", $"{product.CashRequired ?? 0.0M:#,###.##}");
                        }
                        else
                        {
                            this.SelectionRedeemPoint.IsVisible = true;
                            this.RO_PointsRequired.IsVisible = true;
                            this.SelectionRedeemPoint.ShowRadio = false;
                            this.SelectionRedeemPointCash.ShowRadio = false;
                            this.SelectionRedeemPointCash.IsVisible = false;
                            this.RO_CashRequired.IsVisible = false;
                            this.RO_PointsRequired.TitleValue = $"{product.PointOnly ?? 0:N0}";
                            this.RO_CashRequired.TitleValue = $"";
                            this.SelectionRedeemPoint.Selected = true;
                            this.SelectionRedeemPointCash.Selected = false;
                            // Only this fallback writes typeSelect; the branches chosen by
                            // __select leave it as it was.
                            this.typeSelect = 2;
                            content = CreditCardResources.redeem_format_product_point_only
                            .Replace("{point}", $"{product.PointOnly ?? 0:N0}");
                        }
                    }
                    // The sentence built by whichever branch ran becomes the small label under the
                    // account.
                    this.FromAccountSmallLabel.Text = content;
                }
            }
            catch (Exception) { }
        }

        public async void OnGiftProductSelected(object gift)
        {
            try
            {
                // SelectProduct is set before the callback answers, so it stays set even when the
                // gift is rejected.
                this.SelectProduct = gift;
                bool accepted = await this._callback?.OnGiftProductSelected(this, gift);
                if (!accepted) return;
                // The page moves to unit entry only after acceptance; on rejection the gift list
                // stays as it is.
                this._currentState = RedeemPageState.EnterUnit;
                UpdateGiftProductDisplay();
                UpdateBackNavigationBar();
                UpdateNextButton();

                // Without the dot button, the keypad only allows whole-number units.
                NumPad.HasDotButton = false;
                this.Pointer.IsVisible = false;
                // The panels start 50 units higher and slide down over 250 ms. The TranslateTo
                // calls are not awaited, so all the animations run at once.
                this.AmountPanel.TranslationY = -50;
                this.AmountPanel.TranslateTo(0, 0, 250);

                this.AmountEntryPanel.TranslationY = -50;
                this.AmountEntryPanel.TranslateTo(0, 0, 250);

                // Horizontal offsets are reset so the keypad and amount selection start in their
                // home positions.
                this.NumPad.TranslationX = 0;
                this.AmountSelectionView.TranslationX = 0;
                this.AmountSelectionLabel.TranslationX = 0;
                this.PreviewPanel.IsVisible = false;

                // The background and the account panel rise by 55 while the title fades out.
                this.BackgroundView.TranslateTo(0, -55, 250);
                this.AccountSelectionPanel.TranslateTo(0, -55, 250);
                this.PageTitleLabel.FadeTo(0, 250);
                // Opacity goes from 1 to 0 in 16 ms steps over 250 ms. The finish callback then
                // hides the view so it takes no further part in layout.
                if (this.GiftProductSelectionView != null)
                    this.GiftProductSelectionView.Animate($"fade", (d) => { this.GiftProductSelectionView.Opacity = d; }, 1, 0, 16, 250, null, (arg1, arg2) => { this.GiftProductSelectionView.IsVisible = false; });
            }
            catch (Exception) { }
        }
        private void Address_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any change to the address text may change whether the next button is allowed.
            UpdateNextButton();
        }
        private void Editor_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                // The underline turns yellow while the address editor has focus; the unfocus
                // handler sets it back to gray.
                this.Line_Address.Color = this._lineYellow;
            }
            catch (Exception)
            {

            }
        }

        private void Editor_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                this.Line_Address.Color = this._lineGray;
            }
            catch (Exception)
            {

            }
        }
        public void Address_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // This flag is always true, so the next button is refreshed on every change.
            bool isTextUpdated = true;
            try
            {
                // The placeholder shows only when the new text is null or empty, because the field
                // itself shows no hint.
                if (string.IsNullOrEmpty(e.NewTextValue))
                {
                    this.lblPlaceHolderAddress.IsVisible = true;
                }
                else
                {
                    this.lblPlaceHolderAddress.IsVisible = false;
                }
                if (isTextUpdated)
                {
                    this.UpdateNextButton();
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion
    }
}
