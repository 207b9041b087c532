/*
 * Builds one 70-unit-high overview row for a debit/saving card account. For a card still awaiting
 * activation, the row also lets the user start activation. The constructor derives every displayed
 * string from the account entity and its CardStatus. It then places a header grid, a status or
 * masked-number line, an icon and an optional divider on the absolute layout. The activation
 * button's click handler loads the DCardCircuitBreakers data held on PrinoMex.Current when needed,
 * then checks it before pushing the activation page. Nothing is recomputed after construction, so
 * a changed account needs a new row.
 */
using System;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.Overview
{
    public class AccountRowDebitDsaving : AbsoluteLayout
    {
        /// <summary>
        /// Set once from the constructor's DSavingAccNo argument.
        /// </summary>
        public string DSavingAccountNo { get; set; }
        public AccountRowDebitDsaving(DTO.AccountEntity account, bool showBottomLine, string DSavingAccNo)
        {
            DSavingAccountNo = DSavingAccNo;
            HeightRequest = 70;
            MinimumHeightRequest = 70;
            // The scale only sets the activation button width, 80 × scale. A 390-wide screen gives
            // 1.00 (80 units), 414 or wider gives 1.04 (83.2), and under 375 gives 0.9 (72).
            // EnlargeFont then multiplies by 1.1, so 0.9 becomes 0.99 and the button 79.2 units.
            var scale = 1.0;
            if (SAL.DeviceInfo.Current.ScreenWidth >= 414)
            {
                scale = 1.04;
            }
            else if (SAL.DeviceInfo.Current.ScreenWidth >= 375)
            {
                scale = 1.00;
            }
            else
            {
                scale = 0.9;
            }
            if (SAL.PrinoMex.Current.EnlargeFont)
            {
                scale = scale * 1.1;
            }

            // A non-empty nickname wins over the generic account-type text; an empty string counts
            // as no nickname.
            var accountDesc = string.IsNullOrEmpty(account.AccNickName)
                ? AccountUtils.GetDisplayAccountType(account)
                : account.AccNickName;
            var accountNo = AccountUtils.GetTypeMaskAccount(account.AccNo);
            var accountBalance = AccountUtils.GetDisplayBalance(account);
            string accValue;
            string currentcy;
            // An errored account, or a CardStatus value outside the enum, blanks the masked number
            // and prepares the not-available text. Otherwise value and currency stay empty, so the
            // row never shows a balance.
            if (account.IsError() || !Enum.IsDefined(typeof(DTO.TravelCard.CardStatus), account.CardStatus)) {
                accValue = OverviewResources.overview_not_available;
                currentcy = string.Empty;
                accountNo = string.Empty;
            } else {
                accValue = string.Empty;
                currentcy = string.Empty;
            }

            // A closed card keeps its description, but its second line is left without text.
            if (account.CardStatus == DTO.TravelCard.CardStatus.CLOSE)
            {
                accountNo = string.Empty;
            }

            #region row 1
            var row1 = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = 30 } },
                ColumnDefinitions = {
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition{ Width = GridLength.Auto },
                    new ColumnDefinition{ Width = GridLength.Auto }
                },
                ColumnSpacing = 0,
                Margin = new Thickness(62, 0, 5.5, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // WidthProportional makes width 1 mean the full row width, while x 0, y 11 and height
            // 30 stay absolute units.
            Children.Add(row1, new Rectangle(0, 11, 1, 30), AbsoluteLayoutFlags.WidthProportional);

            var labelAccountDesc = new CustomLabel { Text = accountDesc, IsEllipsize = true };
            labelAccountDesc.SetDynamicResource(StyleProperty, "Style-Label-MainBodyBold");
            row1.Children.Add(labelAccountDesc, 0, 0);

            if (account.CardStatus == DTO.TravelCard.CardStatus.REPLACED_CARD)
            {
                labelAccountDesc.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["GrayColor"];
            }
            row1.Children.Add(labelAccountDesc, 0, 0);

            // Only a status outside the enum adds the value label in the middle column, so the
            // not-available text appears just in that case. An errored account with a known status
            // shows only the empty currency label in the right column.
            if (Enum.IsDefined(typeof(DTO.TravelCard.CardStatus), account.CardStatus)) {
                var labelCurrentcy = new Label { Text = currentcy, HorizontalTextAlignment = TextAlignment.End, Margin = new Thickness(4, 0, 0, 0) };
                labelCurrentcy.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
                row1.Children.Add(labelCurrentcy, 2, 0);
            } else {
                var labelAccValue = new Label { Text = accValue, HorizontalTextAlignment = TextAlignment.End };
                labelAccValue.SetDynamicResource(StyleProperty, "Style-Label-SubNumber1");
                row1.Children.Add(labelAccValue, 1, 0);

                var labelCurrentcy = new Label { Text = currentcy, HorizontalTextAlignment = TextAlignment.End, Margin = new Thickness(4, 0, 0, 0) };
                labelCurrentcy.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
                row1.Children.Add(labelCurrentcy, 2, 0);
            }

            // The masked number is the default second line. The status checks that follow replace
            // the whole label, so NEW_CARD, TRACKING or REPLACED_CARD show their status text even
            // when the number was blanked above.
            var labelAccountNo = new CustomLabel { Text = accountNo, TextColor = (Color)Xamarin.Forms.Application.Current.Resources["GrayColor"], Margin = new Thickness(62, 0, 0, 0), IsEllipsize = true };
            if (account.CardStatus == DTO.TravelCard.CardStatus.NEW_CARD)
            {
                labelAccountNo = new CustomLabel { Text = JHWResources.waiting_for_card_activation, TextColor = (Color)Xamarin.Forms.Application.Current.Resources["GrayColor"], Margin = new Thickness(62, 0, 0, 0), IsEllipsize = true };
            }
            if (account.CardStatus == DTO.TravelCard.CardStatus.TRACKING)
            {
                labelAccountNo = new CustomLabel { Text = JHWResources.my_account_status_inactive, TextColor = (Color)Xamarin.Forms.Application.Current.Resources["GrayColor"], Margin = new Thickness(62, 0, 0, 0), IsEllipsize = true };
            }
            if (account.CardStatus == DTO.TravelCard.CardStatus.REPLACED_CARD)
            {
                labelAccountNo = new CustomLabel { Text = JHWResources.my_account_status_replaced, TextColor = (Color)Xamarin.Forms.Application.Current.Resources["GrayColor"], Margin = new Thickness(62, 0, 102, 0), IsEllipsize = true };
            }
            labelAccountNo.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
            var row2Height = 20;
            // The second line starts at y 34, 23 units below row1's top at 11, and is 20 high.
            Children.Add(labelAccountNo, new Rectangle(0, 34, 1, row2Height), AbsoluteLayoutFlags.WidthProportional);

            var labelAccountNo2 = new CustomLabel { Text = JHWResources.my_account_status_inactive_2, TextColor = (Color)Xamarin.Forms.Application.Current.Resources["GrayColor"], Margin = new Thickness(62, 0, 102, 0), IsEllipsize = true };
            labelAccountNo2.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
            // Only a TRACKING card gets a third text line, at y 49.
            if (account.CardStatus == DTO.TravelCard.CardStatus.TRACKING)
            {
                Children.Add(labelAccountNo2, new Rectangle(0, 49, 1, row2Height), AbsoluteLayoutFlags.WidthProportional);
            }

            // REPLACED_CARD swaps in the gray variant of this embedded image to match the grayed
            // description.
            var icon = new Image { Source = ImageSource.FromResource("BrasaRex.Images.OpenAccOnline.acc_small_dsavingcard.png") };
            if (account.CardStatus == DTO.TravelCard.CardStatus.REPLACED_CARD)
            {
                icon.Source = ImageSource.FromResource("BrasaRex.Images.OpenAccOnline.acc_small_dsavingcard_gray.png");
            }

            // The 57-wide icon at x 3 ends at 60, just inside the 62-unit left margin used by the
            // text.
            Children.Add(icon, new Rectangle(3, 20, 57, 29), AbsoluteLayoutFlags.None);

            if (showBottomLine)
            {
                var bottomLine = new BoxView { HeightRequest = 1, Margin = new Thickness(20, 0, 0, 0), Color = (Color)Xamarin.Forms.Application.Current.Resources["GrayColor"], Opacity = 0.5 };
                // With PositionProportional, y 1 pins the 1-unit line to the row's bottom edge;
                // the 20-unit left margin indents it.
                Children.Add(bottomLine, new Rectangle(0, 1, 1, 1), AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.PositionProportional);
            }
            #endregion
            #region row 2
            // Only a TRACKING card gets the activation button.
            if (account.CardStatus == DTO.TravelCard.CardStatus.TRACKING)
            {
                var row2 = new Grid
                {
                    RowDefinitions = { new RowDefinition { Height = 30 } },
                    ColumnDefinitions = {
                        new ColumnDefinition{ Width = 90 }
                    },
                    ColumnSpacing = 0,
                    Margin = new Thickness(0, 6, 0, 0),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                var btnAdd = new Button
                {
                    Text = JHWResources.card_active_button,
                    WidthRequest = (80 * scale),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                btnAdd.SetDynamicResource(StyleProperty, "Style-Button-MyAcc-Active-Card");
                row2.Children.Add(btnAdd, 0, 0);

                btnAdd.Clicked += Button_Clicked;
                // The button grid goes into row1's middle Auto column, which then takes the grid's
                // 90-unit width between the description and the currency column.
                row1.Children.Add(row2, 1, 0);
            }
            #endregion
        }

        /// <summary>
        /// Shows a full-screen waiting sign on the current page and makes sure debit-card
        /// circuit-breaker data is loaded. It pushes the activation page only when
        /// CheckCircuitBreakerDCard returns false.
        /// </summary>
        private async void Button_Clicked(object sender, EventArgs e)
        {
            var current = NavigationUtils.GetCurrentPage();
            Custom.FullWaitingSign.ShowWaitingSign(current);
            // Fetches again when nothing is cached or the cached result is an error, and stores
            // the result on PrinoMex.Current so a later click can reuse it.
            if (PrinoMex.Current.DCardCircuitBreakers == null || PrinoMex.Current.DCardCircuitBreakers.IsError())
            {
                PrinoMex.Current.DCardCircuitBreakers = await PrinoMex.Current.Connection.GetDCardCircuitBreaker();
            }
            if (!PrinoMex.Current.Connection.CheckCircuitBreakerDCard(PrinoMex.Current.DCardCircuitBreakers, DTO.OpenAccOnline.JHWDebitcardMenu.Activate_Card, current, true))
            {
                await NavigationUtils.PushPageWithoutTabBar(current, new Views.OpenAccOnline.ActivateDebitCard.ActivateDebitCardPage(false, null));
            }
            // Runs after the awaited navigation, or straight after the check when it returns true.
            Custom.FullWaitingSign.RemoveWaitingSign(current);
        }
    }
}
