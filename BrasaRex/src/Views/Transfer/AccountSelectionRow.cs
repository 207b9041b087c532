/*
 * Shows one account in a selection list: a round image, the nickname with balance and currency on
 * one line, the formatted number below it, and a faint divider. The bindable Account property and
 * its change callback both lead to SetAccountEntity. That method picks the image, greys the text
 * when a bank is inactive, formats the number masked or plain, and chooses the balance text by
 * account type and group. PrepareImage then replaces the image child in place. Masking is fixed
 * when the row is constructed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Transfer
{
	public class AccountSelectionRow : AbsoluteLayout
	{
		/// <summary>
		/// OneWay with a change callback, so values pushed by a binding reach SetAccountEntity as
		/// well as values set directly.
		/// </summary>
		public static readonly BindableProperty AccountProperty =
			BindableProperty.Create(propertyName: "Account",
				returnType: typeof(AccountEntity),
				declaringType: typeof(AccountSelectionRow),
				defaultValue: default(AccountEntity),
				defaultBindingMode: BindingMode.OneWay,
				propertyChanged: OnAccountChanged);

		public AccountEntity Account
		{
			get { return (AccountEntity)GetValue(AccountProperty); }
			// SetValue must come first because SetAccountEntity reads the Account property back
			// when formatting the number. The change callback also assigns Account, so one
			// assignment can run SetAccountEntity more than once; each run rebuilds the same
			// labels and image.
			set {
                SetValue(AccountProperty, value); 
				SetAccountEntity(value);
			}
		}

		/// <summary>
		/// Null or non-AccountEntity values are ignored, so clearing the binding leaves the
		/// previous account on screen.
		/// </summary>
		private static void OnAccountChanged(BindableObject bindable, object oldvalue, object newvalue)
		{
			var control = bindable as AccountSelectionRow;

			if (control != null && newvalue is AccountEntity)
				control.Account = newvalue as AccountEntity;
		}

		Image accountImage;
        Label accountTypeLabel;
        Label accountBalanceLabel;
        Label currencyLabel;
		Label accountNoLabel;

        /// <summary>
        /// Set by the constructor and fixed afterwards; the parameterless constructor passes true.
        /// </summary>
        readonly bool isMaskAccount;

        public AccountSelectionRow () : this(true)
        {
        }

		public AccountSelectionRow (bool isMaskAccount)
		{
			// The star column gives the nickname the leftover width so it can ellipsize, while the
			// two Auto columns size to the balance and currency text.
			var grid = new Grid {
				RowDefinitions = {
					new RowDefinition {Height = new GridLength(30)}
				},
				ColumnDefinitions = { 
					new ColumnDefinition {Width = new GridLength (1, GridUnitType.Star)},
					new ColumnDefinition {Width = GridLength.Auto},
					new ColumnDefinition {Width = GridLength.Auto},
				},
				Margin = new Thickness(62,0,34,0),
			};
            accountTypeLabel = new CustomLabel {
				VerticalTextAlignment = TextAlignment.Start,
                IsEllipsize = true,
			};
            accountTypeLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBodyBold");
            accountBalanceLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Start,
            };
			accountBalanceLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBodyBold");
            currencyLabel = new Label
			{
				VerticalTextAlignment = TextAlignment.Start,
			};
			currencyLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
            grid.Children.Add (accountTypeLabel, 0, 0);
            grid.Children.Add (accountBalanceLabel, 1, 0);
			grid.Children.Add (currencyLabel, 2, 0);
            // Replaces the initializer's margin so the grid starts at x 75, in line with the
            // account-number label.
            grid.Margin = new Thickness(75,0,20,0);
			Children.Add (grid, new Rectangle(0, 20, 1, 30),
				AbsoluteLayoutFlags.WidthProportional);

			accountNoLabel  = new Label {
                TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
				VerticalOptions = LayoutOptions.Start,
			};
			accountNoLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
			accountNoLabel.Margin = new Thickness(75,0,20,0);
			Children.Add (accountNoLabel, new Rectangle(0, 45, 1, 20),
				AbsoluteLayoutFlags.WidthProportional);

			var line = new BoxView {
				Color = (Color)Application.Current.Resources["GrayColor"],
			};
			line.Opacity = 0.5;
			Children.Add (line, new Rectangle (0, 79, 1, 1), AbsoluteLayoutFlags.WidthProportional);
            this.isMaskAccount = isMaskAccount;
        }

		public void SetAccountEntity(AccountEntity account)
		{
			if (account == null) return;
            ImageSource imageSource;
            // The account is active when the circuit-breaker check returns true or the bank code
            // is 025. Otherwise the nickname and number turn light grey and an inactive icon is
            // named from the code, e.g. code 004 gives bank_004_inactive.png.
            if (PrinoMex.Current.isCircuitBreaker(account.BankCode, Application.Current.MainPage, false, "ORFT") || account.BankCode == "025")
            {
                imageSource = AccountUtils.GetCircleAccountImage(account);
            }
            else
            {
                accountTypeLabel.TextColor = Color.FromRgb(201, 193, 193);
                accountNoLabel.TextColor = Color.FromRgb(201, 193, 193);
                imageSource = ImageSource.FromResource("BrasaRex.Images.Bank.bank_" + account.BankCode + "_inactive.png");
                if (account.BankCode == "011" && PrinoMex.Current.isTTB)
                    imageSource = ImageSource.FromResource("BrasaRex.Images.Bank.bank_" + account.BankCode + "_inactiveNew.png");
            }
			var displayAccountNickName = AccountUtils.GetDisplayAccountNickName(account);
			string displayAccountNo;
            if (Account.AccNo != null)
            {
                // A number with no dash goes straight to the formatter. A dashed number without
                // 'X' has its dashes removed first, e.g. 123-4-56789-0 becomes 1234567890. A
                // dashed number containing 'X' is shown unchanged.
                if (isMaskAccount)
                {
                    if (!Account.AccNo.Contains("-") && Account.AccNo != null)
                    {
                        displayAccountNo = AccountUtils.GetTypeMaskAccount(account.AccNo);
                    }
                    else
                    {
                        if (!Account.AccNo.Contains('X') && Account.AccNo != null) displayAccountNo = AccountUtils.GetTypeMaskAccount(Account.AccNo.Replace("-", ""));
                        else displayAccountNo = account.AccNo;
                    }
                }
                else
                {
                    if (!Account.AccNo.Contains("-") && Account.AccNo != null)
                    {
                        displayAccountNo = AccountUtils.GetDisplayAccountNo(account.AccNo);
                    }
                    else
                    {
                        if (!Account.AccNo.Contains('X') && Account.AccNo != null) displayAccountNo = AccountUtils.GetDisplayAccountNo(Account.AccNo.Replace("-", ""));
                        else displayAccountNo = account.AccNo;
                    }
                }
            }
            else
            {
                // With no stored number, the masked path passes null to GetDisplayAccountNo and
                // the unmasked path keeps null, which leaves the label empty.
                if (isMaskAccount)
                    displayAccountNo = AccountUtils.GetDisplayAccountNo(account.AccNo);
                else
                    displayAccountNo = account.AccNo;
            }
			var displayBalance = AccountUtils.GetDisplayBalance(account);

			string strBalance;
			string strCurrency;

            // The first matching case wins. Credit card and non-owner accounts show no balance,
            // and KeyinCC becomes an add-card placeholder. Owner accounts without a balance, or in
            // error, show the not-available text; the rest show the amount.
            if (account.AccType == AccountType.CreditCard)
            {
                strBalance = "";
                strCurrency = "";
                AccountUtils.GetCircleAccountCreditCardImage(account, true);
                imageSource = AccountUtils.GetCircleAccountCreditCardImage(account);
            }
            else if (account.AccType == AccountType.KeyinCC)
            {
                // The placeholder row clears the number, uses a fixed caption and centres that
                // caption vertically.
                strBalance = "";
                strCurrency = "";
                displayAccountNo = "";
                displayAccountNickName = StringResources.add_credit_card;
                AbsoluteLayout.SetLayoutFlags(accountTypeLabel, AbsoluteLayoutFlags.All);
                AbsoluteLayout.SetLayoutBounds(accountTypeLabel, new Rectangle(0, 0.5, 1, 1));
                accountTypeLabel.VerticalTextAlignment = TextAlignment.Center;
            }
            else if (account.AccGroup != AccountGroup.Owner)
            {
                strBalance = "";
                strCurrency = "";
            }
            else if (!displayBalance.HasValue || account.IsError())
			{
                strBalance = TransferResources.transfer_not_available;
				strCurrency = "";
			}
			else
			{
                // Formatted with N2 in the invariant culture, e.g. 1234.5 becomes 1,234.50; an
                // empty currency code falls back to THB.
                strBalance = displayBalance.Value.ToString("N2", CultureInfo.InvariantCulture);
				strCurrency = string.IsNullOrEmpty(account.CurrencyCode) ? "THB" : account.CurrencyCode;

			}
            // Runs after the type checks because credit cards replace the image source and the
            // account type decides which image control is built.
            PrepareImage(account.AccType, imageSource);
			accountTypeLabel.Text = displayAccountNickName;
            accountBalanceLabel.Text = strBalance;
			currencyLabel.Text = strCurrency;
			accountNoLabel.Text = displayAccountNo;
		}

        /// <summary>
        /// Any previous image is removed first, so repeated calls leave one image child. KeyinCC
        /// ignores the given source and shows a bundled add-card icon; other types show the source
        /// cropped to a circle.
        /// </summary>
        public void PrepareImage(AccountType accType, ImageSource imageSource)
        {
            if (accountImage != null && Children.Contains(accountImage))
            {
                Children.Remove(accountImage);
            }
            if (accType == AccountType.KeyinCC)
            {
                accountImage = new Image()
                {
                    WidthRequest = 40,
                    HeightRequest = 40,
                    Aspect = Aspect.AspectFit,
                    Source = ImageSource.FromResource("BrasaRex.Images.Common.add_credit_card.png")
                };
            }
            else
            {
                accountImage = new CircleImage()
                {
                    WidthRequest = 40,
                    HeightRequest = 40,
                    Aspect = Aspect.AspectFill,
                    Source = imageSource
                };
            }
            Children.Add(accountImage, new Rectangle(17, 20, 40, 40));
        }
    }
}
