/*
 * Draws one account choice as a fixed-height row: a 32-point image at the left, then a line with
 * name, balance and currency, then a masked account number below it, and finally a thin divider.
 * Assigning Account, directly or through a binding, stores the value and then calls
 * SetAccountEntity, which picks the text and image by account type and group. PrepareImage
 * replaces the image child on each call, so the row can be refilled for another account without
 * stacking images. The labels are built once in the constructor, and after that only their text
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;

namespace BrasaRex.Views.TravelCard.FxAlert
{
    public class FxAccountSelectionRow : AbsoluteLayout
    {
        // Properties
        public AccountEntity Account
        {
            get { return (AccountEntity)GetValue(AccountProperty); }
            // Storing first raises OnAccountChanged when the value differs, and that callback
            // assigns back through this setter, so SetAccountEntity can run from the nested call
            // as well as from here for one assignment.
            set
            {
                SetValue(AccountProperty, value);
                SetAccountEntity(value);
            }
        }

        public static readonly BindableProperty AccountProperty = BindableProperty.Create(
            propertyName: "Account",
            returnType: typeof(AccountEntity),
            declaringType: typeof(FxAccountSelectionRow),
            defaultValue: default(AccountEntity),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnAccountChanged);

        /// <summary>
        /// Binding updates call SetValue directly and skip the CLR setter, so this routes them back
        /// through Account to refresh the labels; a null new value is ignored, and the row keeps
        /// showing the earlier account.
        /// </summary>
        static void OnAccountChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is FxAccountSelectionRow row)
            {
                if (newvalue is AccountEntity account)
                {
                    row.Account = account;
                }
            }
        }
        //End Set Property


        Image accountImage;
        Label accountTypeLabel;
        Label accountBalanceLabel;
        Label currencyLabel;
        Label accountNoLabel;
        public FxAccountSelectionRow()
        {

            // One row and three columns: the name takes the remaining width, while the balance and
            // currency columns size to their text. The left margin of 62 clears the image, which
            // spans 21 to 53.
            var textStack = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                },
                Margin = new Thickness(62, 0, 34, 0)
            };

            accountTypeLabel = new CustomLabel
            {
                VerticalTextAlignment = TextAlignment.Start,
                IsEllipsize = true
            };
            accountTypeLabel.SetDynamicResource(StyleProperty, "Style-Medium-13-Label-58-52-51");

            accountBalanceLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Start
            };
            accountBalanceLabel.SetDynamicResource(StyleProperty, "Style-Label-MainBodyBold");

            currencyLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Start
            };
            currencyLabel.SetDynamicResource(StyleProperty, "Style-Label-SubBody");

            textStack.Children.Add(accountTypeLabel, 0, 0);
            textStack.Children.Add(accountBalanceLabel, 1, 0);
            textStack.Children.Add(currencyLabel, 2, 0);

            // WidthProportional makes a width of 1.0 mean the full row width, while x, y and
            // height stay absolute, so this line sits at y 10 with a height of 20.
            Children.Add(
                textStack,
                new Rectangle(0, 10, 1.0, 20),
                AbsoluteLayoutFlags.WidthProportional);

            // my number
            accountNoLabel = new Label
            {
                TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"],
                VerticalOptions = LayoutOptions.Start
            };
            accountNoLabel.SetDynamicResource(StyleProperty, "Style-13-Label-111-95-94");
            accountNoLabel.Margin = new Thickness(62, 0, 20, 0);

            // Same scheme, placed at y 30, directly under the name line.
            Children.Add(
                accountNoLabel,
                new Rectangle(0, 30, 1.0, 20),
                AbsoluteLayoutFlags.WidthProportional);

            BoxView divider = new BoxView
            {
                Color = Color.FromHex("#D8D8D8"),
                WidthRequest = 1,
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // A one-point line at y 57, starting 18 points in, marks the bottom edge of the row.
            Children.Add(
                    divider,
                    new Rectangle(18, 57, 1, 1),
                    AbsoluteLayoutFlags.WidthProportional);
        }

        #region Set account entity
        public void SetAccountEntity(AccountEntity account)
        {
            // On null nothing changes, so the labels keep the earlier account's text.
            if (account == null)
            {
                return;
            }

            var circleImageSource = AccountUtils.GetCircleAccountImage(account);
            var accName = AccountUtils.GetDisplayAccountNickName(account);
            var typeMaskAccount = AccountUtils.GetTypeMaskAccount(account.AccNo);
            var displayBalance = AccountUtils.GetDisplayBalance(account);
            // Cleared first, so a recycled row keeps no balance or currency of an earlier account.
            accountBalanceLabel.Text = "";
            currencyLabel.Text = "";

            // Only credit cards, key-in entries and owner accounts get special handling; any other
            // account shows its nickname and masked number, with balance and currency left blank.
            if (account.AccType == AccountType.CreditCard)
            {
                circleImageSource = AccountUtils.GetCircleAccountCreditCardImage(account, true, false);
            }
            else if (account.AccType == AccountType.KeyinCC)
            {
                // A key-in entry shows a fixed add-card caption and no account number.
                typeMaskAccount = "";
                accName = StringResources.add_credit_card;
                AbsoluteLayout.SetLayoutFlags(accountTypeLabel, AbsoluteLayoutFlags.All);
                AbsoluteLayout.SetLayoutBounds(accountTypeLabel, new Rectangle(new Point(0, 0.5), new Size(1.0, 1.0)));
                accountTypeLabel.VerticalTextAlignment = TextAlignment.Center;
            }
            else if (account.AccGroup == AccountGroup.Owner)
            {
                // In this branch the balance and currency results are shown in
                // accountBalanceLabel and currencyLabel.
                if (!displayBalance.HasValue || account.IsError())
                {
                    // Shown when no balance is available or the account reports an error.
                    accountBalanceLabel.Text = TransferResources.transfer_not_available;
                }
                else
                {
                    // N2 with the invariant culture gives two decimals and comma grouping whatever
                    // the device language, so 1234.5 becomes "1,234.50".
                    accountBalanceLabel.Text = displayBalance.Value.ToString("N2", CultureInfo.InvariantCulture); // Use invariant
                    // The currency column stays blank when no code is given.
                    if (!String.IsNullOrEmpty(account.CurrencyCode))
                    {
                        currencyLabel.Text = account.CurrencyCode;
                    }

                }
            }

            // The image is rebuilt on each call because a key-in entry needs a plain image, not a
            // circle image.
            PrepareImage(account.AccType, circleImageSource);
            accountTypeLabel.Text = accName;
            accountNoLabel.Text = typeMaskAccount;
        }
        #endregion Set account entity

        public void PrepareImage(AccountType accType, ImageSource imageSource)
        {
            // Removing the old image first keeps exactly one image child when the row is refilled.
            if (accountImage != null && this.Children.Contains(accountImage))
            {
                this.Children.Remove(accountImage);
            }

            if (accType == AccountType.KeyinCC)
            {
                // The key-in image comes from an embedded resource and ignores imageSource;
                // AspectFit keeps the whole icon visible.
                accountImage = new Image()
                {
                    WidthRequest = 32,
                    HeightRequest = 32,
                    Aspect = Aspect.AspectFit,
                    Source = ImageSource.FromResource("BrasaRex.Images.Common.add_credit_card.png")
                };
            }
            else
            {
                accountImage = new CircleImage
                {
                    WidthRequest = 32,
                    HeightRequest = 32,
                    Aspect = Aspect.AspectFill,
                    Source = imageSource
                };
            }

            // No layout flags are given, so these bounds are absolute points: a 32 by 32 square at
            // x 21, y 13, near the vertical middle of the row.
            this.Children.Add(
                accountImage,
                new Rectangle(21, 13, 32, 32));
        }
    }
}
