/*
 * Builds 70-unit-high overview rows for a travel card account, in two forms. The first constructor
 * derives the description, masked number and status text from CardStatus, and grays out replaced
 * cards. For a TRACKING card it adds an activation button pinned to the row's right edge; the
 * button's handler passes two circuit-breaker checks before navigating. The second constructor
 * draws a simpler, further-indented row with no status text, no scaling and no button.
 */
using System;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.Overview
{
    public class AccountRowTvc : AbsoluteLayout
    {
        /// <summary>
        /// Holds the account given to the first constructor, after any sim-mode override; the
        /// second constructor leaves it null.
        /// </summary>
        DTO.AccountEntity account;

        public AccountRowTvc(DTO.AccountEntity account, bool showBottomLine)
        {
            // While Mode equals "sim", every account is drawn as a replaced card, including gray
            // text and the gray icon, before any other status check runs.
            if (SAL.PrinoMex.Current.Mode == "sim") {
                account.CardStatus = DTO.TravelCard.CardStatus.REPLACED_CARD;
            }
            this.account = account;

            HeightRequest = 70;
            MinimumHeightRequest = 70;
            // The scale only sets the button width, 80 × scale. A 414-wide screen gives 1.04 (83.2
            // units), and with EnlargeFont 1.144 (91.52). Screens 375 to 413 wide give 1.00 (80);
            // narrower ones give 0.9 (72).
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
            // An errored account, or a status outside the enum, blanks the masked number and
            // prepares the not-available text. Otherwise value and currency stay empty, so no
            // balance is shown.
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
            // The 10-unit right margin matches the right margin inside the button grid, so the
            // currency column and the button end the same distance from the edge.
            var row1 = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = 30 } },
                ColumnDefinitions = {
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition{ Width = GridLength.Auto },
                    new ColumnDefinition{ Width = GridLength.Auto }
                },
                ColumnSpacing = 0,
                Margin = new Thickness(62, 0, 10, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // Width 1 is proportional (full row width); x 0, y 11 and height 30 are absolute
            // units.
            Children.Add(row1, new Rectangle(0, 11, 1, 30), AbsoluteLayoutFlags.WidthProportional);

            var labelAccountDesc = new CustomLabel { Text = accountDesc, IsEllipsize = true };
            labelAccountDesc.SetDynamicResource(StyleProperty, "Style-Label-MainBodyBold");
            if (account.CardStatus == DTO.TravelCard.CardStatus.REPLACED_CARD)
            {
                labelAccountDesc.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["GrayColor"];
            }
            row1.Children.Add(labelAccountDesc, 0, 0);
            
            // Only a status outside the enum adds the value label in the middle column. A known
            // status shows just the empty currency label in the right column, even for an errored
            // account.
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

            // The masked number is the default second line. NEW_CARD, TRACKING and REPLACED_CARD
            // each replace the whole label with status text, which shows even when the number was
            // blanked.
            var labelAccountNo = new CustomLabel { Text = accountNo, TextColor = (Color)Xamarin.Forms.Application.Current.Resources["GrayColor"], Margin = new Thickness(62, 0, 0, 0), IsEllipsize = true };
            if (account.CardStatus == DTO.TravelCard.CardStatus.NEW_CARD)
            {
                labelAccountNo = new CustomLabel { Text = TravelCardResources.waiting_for_card_activation, TextColor = (Color)Xamarin.Forms.Application.Current.Resources["GrayColor"], Margin = new Thickness(62, 0, 0, 0), IsEllipsize = true };
            }
            if (account.CardStatus == DTO.TravelCard.CardStatus.TRACKING)
            {
                // The 102-unit right margin makes the ellipsized text stop short of the right
                // edge, where the 90-unit button box sits for TRACKING.
                labelAccountNo = new CustomLabel { Text = TravelCardResources.my_account_status_inactive, TextColor = (Color)Xamarin.Forms.Application.Current.Resources["GrayColor"], Margin = new Thickness(62, 0, 102, 0), IsEllipsize = true };
            }
            if (account.CardStatus == DTO.TravelCard.CardStatus.REPLACED_CARD)
            {
                labelAccountNo = new CustomLabel { Text = TravelCardResources.my_account_status_replaced, TextColor = (Color)Xamarin.Forms.Application.Current.Resources["GrayColor"], Margin = new Thickness(62, 0, 102, 0), IsEllipsize = true };
            }
            labelAccountNo.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
            var row2Height = 20;
            // The second line starts at y 34, 23 units below row1's top, and is 20 high.
            Children.Add(labelAccountNo, new Rectangle(0, 34, 1, row2Height), AbsoluteLayoutFlags.WidthProportional);

            var labelAccountNo2 = new CustomLabel { Text = TravelCardResources.my_account_status_inactive_2, TextColor = (Color)Xamarin.Forms.Application.Current.Resources["GrayColor"], Margin = new Thickness(62, 0, 102, 0), IsEllipsize = true };
            labelAccountNo2.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
            // Only TRACKING adds the extra status line, at y 49.
            if (account.CardStatus == DTO.TravelCard.CardStatus.TRACKING)
            {
                Children.Add(labelAccountNo2, new Rectangle(0, 49, 1, row2Height), AbsoluteLayoutFlags.WidthProportional);
            }

            // REPLACED_CARD swaps in the gray variant of this embedded image.
            var icon = new Image { Source = ImageSource.FromResource("BrasaRex.Images.TravelCard.travel_card_no_shadow.png") };
            if (account.CardStatus == DTO.TravelCard.CardStatus.REPLACED_CARD)
            {
                icon.Source = ImageSource.FromResource("BrasaRex.Images.TravelCard.travel_card_gray_no_shadow.png");
            }

            // The 57-wide icon at x 3 ends at 60, just inside the 62-unit text indent.
            Children.Add(icon, new Rectangle(3, 20, 57, 29), AbsoluteLayoutFlags.None);

            if (showBottomLine)
            {
                // Placed at proportional y 1, this 1-unit line sits on the row's bottom edge,
                // indented 20 units from the left.
                var bottomLine = new BoxView { HeightRequest = 1, Margin = new Thickness(20, 0, 0, 0), Color = (Color)Xamarin.Forms.Application.Current.Resources["GrayColor"], Opacity = 0.5 };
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
                        new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) },
                    },
                    ColumnSpacing = 0,
                    Margin = new Thickness(0, 0, 10, 0),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                // HorizontalOptions End right-aligns the button within the single star column.
                var btnAdd = new Button
                {
                    Text = TravelCardResources.card_active_button,
                    WidthRequest = (80 * scale),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                btnAdd.SetDynamicResource(StyleProperty, "Style-Button-MyAcc-Active-Card");
                row2.Children.Add(btnAdd, 0, 0);

                // Proportional x 1 and y 0.5 put the 90×30 box against the right edge and
                // vertically centred in the 70-high row, at y 20. Width and height stay absolute.
                Children.Add(row2, new Rectangle(1, 0.5, 90, 30), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);
                btnAdd.Clicked += Button_Clicked;
            }
            #endregion
        }

        /// <summary>
        /// The whole check-and-navigate path runs only when isCircuitBreaker returns true for "39"
        /// with "MENU". Otherwise the waiting sign is just shown and removed.
        /// </summary>
        private async void Button_Clicked(object sender, EventArgs e)
        {
            var current = NavigationUtils.GetCurrentPage();

            Custom.FullWaitingSign.ShowWaitingSign(current);
            if (PrinoMex.Current.isCircuitBreaker("39", current, true, "MENU"))
            {
                // Fetches again when nothing is cached or the cached result is an error, and keeps
                // it on PrinoMex.Current for later clicks.
                if (PrinoMex.Current.TVCCircuitBreakers == null || PrinoMex.Current.TVCCircuitBreakers.IsError())
                {
                    PrinoMex.Current.TVCCircuitBreakers = await PrinoMex.Current.Connection.GetTVCCircuitBreaker();
                }
                // Navigation to the activation page happens only when CheckCircuitBreaker returns
                // false.
                if (!PrinoMex.Current.Connection.CheckCircuitBreaker(PrinoMex.Current.TVCCircuitBreakers, DTO.TravelCard.TravelCardMenu.Activate_Card, current, true))
                {
                    await NavigationUtils.PushPageWithoutTabBar(current, new Views.TravelCard.CardActive.CardActivePage(false, null));
                }
            }
            // Reached on every path, after any awaited navigation has completed.
            Custom.FullWaitingSign.RemoveWaitingSign(current);
        }
        /// <summary>
        /// Builds a plain row with no sim override, screen scaling, CLOSE or status handling, gray
        /// styling or activation button. Text starts 80 units in and the icon sits at x 15. The
        /// value label is always added, so an errored account or unknown status shows the
        /// not-available text in the middle column; otherwise value and currency are empty.
        /// </summary>
        public AccountRowTvc(DTO.AccountEntity account, bool showBottomLine, double marginLeftImg)
        {
            HeightRequest = 70;
            MinimumHeightRequest = 70;

            var accountDesc = string.IsNullOrEmpty(account.AccNickName)
                ? AccountUtils.GetDisplayAccountType(account)
                : account.AccNickName;
            var accountNo = AccountUtils.GetTypeMaskAccount(account.AccNo);
            var accountBalance = AccountUtils.GetDisplayBalance(account);
            string accValue;
            string currentcy;
            if (account.IsError() || !Enum.IsDefined(typeof(DTO.TravelCard.CardStatus), account.CardStatus)) {
                accValue = OverviewResources.overview_not_available;
                currentcy = string.Empty;
                accountNo = string.Empty;
            } else {
                accValue = string.Empty;
                currentcy = string.Empty;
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
                Margin = new Thickness(80, 0, 10, 0)
            };
            Children.Add(row1, new Rectangle(0, 11, 1, 30), AbsoluteLayoutFlags.WidthProportional);

            var labelAccountDesc = new CustomLabel { Text = accountDesc, IsEllipsize = true };
            labelAccountDesc.SetDynamicResource(StyleProperty, "Style-Label-MainBodyBold");
            row1.Children.Add(labelAccountDesc, 0, 0);

            var labelAccValue = new Label { Text = accValue, HorizontalTextAlignment = TextAlignment.End };
            labelAccValue.SetDynamicResource(StyleProperty, "Style-Label-SubNumber1");
            row1.Children.Add(labelAccValue, 1, 0);

            var labelCurrentcy = new Label { Text = currentcy, HorizontalTextAlignment = TextAlignment.End, Margin = new Thickness(4, 0, 0, 0) };
            labelCurrentcy.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
            row1.Children.Add(labelCurrentcy, 2, 0);

            // The masked number uses the same 80-unit indent as row1, at y 34 with height 20, and
            // is a plain Label with no ellipsizing.
            var labelAccountNo = new Label { Text = accountNo, TextColor = (Color)Xamarin.Forms.Application.Current.Resources["GrayColor"], Margin = new Thickness(80, 0, 0, 0) };
            labelAccountNo.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
            Children.Add(labelAccountNo, new Rectangle(0, 34, 1, 20), AbsoluteLayoutFlags.WidthProportional);

            var icon = new Image { Source = ImageSource.FromResource("BrasaRex.Images.TravelCard.travel_card_no_shadow.png") };
            // The 57-wide icon at x 15 ends at 72, inside the 80-unit text indent.
            Children.Add(icon, new Rectangle(15, 20, 57, 29), AbsoluteLayoutFlags.None);

            if (showBottomLine)
            {
                var bottomLine = new BoxView { HeightRequest = 1, Margin = new Thickness(20, 0, 0, 0), Color = (Color)Xamarin.Forms.Application.Current.Resources["GrayColor"], Opacity = 0.5 };
                // Proportional y 1 pins the 1-unit divider to the bottom edge, indented 20 units
                // from the left.
                Children.Add(bottomLine, new Rectangle(0, 1, 1, 1), AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.PositionProportional);
            }
            #endregion
        }
    }
}
