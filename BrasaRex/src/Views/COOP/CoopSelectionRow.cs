/*
 * Builds the list row that shows a cooperative account's name and two amount/currency pairs, wraps
 * that row in a ViewCell, and handles the cooperative terms-and-conditions buttons. A cell's
 * BindingContext goes through the row's Account property into SetAccountEntity, which fills the
 * labels. The transaction type given to the constructor decides which account fields and captions
 * appear. The terms callback sends "Accept", "Disagree" or "Close" through
 * AddCoopTermAndCondision, then either opens CoopMainPage or pops the terms page.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using BrasaRex.SAL;
using BrasaRex.Resources;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TermandConditions;

namespace BrasaRex.Views.COOP
{
    /// <summary>
    /// A fixed-size row placed with absolute coordinates: the name at the top, a two-column amount
    /// grid under it, and a divider line near the bottom.
    /// </summary>
    public class CoopSelectionRow : AbsoluteLayout
    {
        // Static BindableProperty declaration for the AccountEntity property
        public static readonly BindableProperty AccountProperty = BindableProperty.Create(nameof(Account), typeof(AccountEntity), typeof(CoopSelectionRow), default(AccountEntity), BindingMode.TwoWay, propertyChanged: OnAccountChanged);

        /// <summary>
        /// The row can be updated in two ways. Assigning this property in code runs the setter. A
        /// binding calls SetValue directly and reaches the labels only through OnAccountChanged.
        /// </summary>
        public AccountEntity Account
        {
            get => (AccountEntity)GetValue(AccountProperty);
            set
            {
                SetValue(AccountProperty, value);
                // When the value changes, SetValue raises OnAccountChanged, which assigns Account
                // again. The inner SetValue sees an unchanged value and raises nothing more, so
                // the recursion stops after one extra pass through SetAccountEntity.
                SetAccountEntity(value);
            }
        }

        private Label cooperativeName;
        private Label titleLeft;
        private Label loanAmountLabel;
        private Label loanCurrencyLabel;
        private Label titleRight;
        private Label amountLimitLabel;
        private Label limitCurrencyLabel;
        /// <summary>
        /// Set once in the constructor. Every later SetAccountEntity call uses it to choose the
        /// amount fields and the captions.
        /// </summary>
        private TransactionType transTypeCoop;

        // Constructor
        public CoopSelectionRow(TransactionType transactionType)
        {
            transTypeCoop = transactionType;

            cooperativeName = new Label
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            cooperativeName.SetDynamicResource(StyleProperty, "Style-Label-Small");
            // WidthProportional makes the width 1 mean the full layout width. X=20 and Y=15 and
            // the height of 30 stay in absolute units.
            Children.Add(cooperativeName, new Rectangle(20, 15, 1, 30), AbsoluteLayoutFlags.WidthProportional);

            // Row 0 holds the two captions and row 1 holds the amount/currency pairs. The left
            // column shows the limit or balance, and the right column shows the available amount.
            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(15) },
                    new RowDefinition { Height = new GridLength(40) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                },
                RowSpacing = 0
            };

            titleLeft = new Label { VerticalOptions = LayoutOptions.EndAndExpand };
            titleLeft.SetDynamicResource(StyleProperty, "Style-Label-CoopMedium");

            titleRight = new Label { VerticalOptions = LayoutOptions.EndAndExpand };
            titleRight.SetDynamicResource(StyleProperty, "Style-Label-CoopMedium");

            grid.Children.Add(titleLeft, 0, 0);
            grid.Children.Add(titleRight, 1, 0);

            var loanGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(30) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            loanAmountLabel = new Label { VerticalTextAlignment = TextAlignment.Start };
            loanAmountLabel.SetDynamicResource(StyleProperty, "Style-Label-MainBodyBold");

            loanCurrencyLabel = new Label { VerticalTextAlignment = TextAlignment.Start };
            loanCurrencyLabel.SetDynamicResource(StyleProperty, "Style-Label-SubBody");

            loanGrid.Children.Add(loanAmountLabel, 0, 0);
            loanGrid.Children.Add(loanCurrencyLabel, 1, 0);

            grid.Children.Add(loanGrid, 0, 1);

            var limitGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(30) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            amountLimitLabel = new Label { VerticalTextAlignment = TextAlignment.Start };
            amountLimitLabel.SetDynamicResource(StyleProperty, "Style-Label-MainBodyBold");

            limitCurrencyLabel = new Label { VerticalTextAlignment = TextAlignment.Start };
            limitCurrencyLabel.SetDynamicResource(StyleProperty, "Style-Label-SubBody");

            limitGrid.Children.Add(amountLimitLabel, 0, 0);
            limitGrid.Children.Add(limitCurrencyLabel, 1, 0);

            grid.Children.Add(limitGrid, 1, 1);

            grid.Margin = new Thickness(0, 3, 20, 3);

            // Starts at Y=40, directly below the 30-high name label that begins at Y=15.
            Children.Add(grid, new Rectangle(20, 40, 1, 100), AbsoluteLayoutFlags.WidthProportional);

            var footerDivider = new BoxView
            {
                Color = (Color)Application.Current.Resources["GrayColor"],
                Opacity = 0.5
            };
            // A 1-unit-high line across the full width at Y=95.
            Children.Add(footerDivider, new Rectangle(0, 95, 1, 1), AbsoluteLayoutFlags.WidthProportional);
        }

        /// <summary>
        /// Converts the account into label text for the current transaction type. A null account
        /// returns early, so the labels keep their previous text. This matters when a recycled cell
        /// gets a null context.
        /// </summary>
        public void SetAccountEntity(AccountEntity account)
        {
            try
            {
                if (account == null)
                    return;

                // Any language other than "th" falls back to the English biller name.
                string name = PrinoMex.Current.Language == "th" ? account.Biller_Name_TH : account.Biller_Name_Eng;
                decimal? creditLine;
                // Emergency loans use EmergencyLimitAmount and ordinary loans use
                // CommonLimitAmount. Every other type, including COOPWithdraw, uses
                // DepositBalance.
                if (transTypeCoop == TransactionType.COOPEmergencyLoan)
                    creditLine = account.EmergencyLimitAmount;
                else if (transTypeCoop == TransactionType.COOPOrdinaryLoan)
                    creditLine = account.CommonLimitAmount;
                else
                    creditLine = account.DepositBalance;

                decimal? availableCreditLine;
                // Both loan types show AvailBal. Every other type shows DepositAvail.
                if (transTypeCoop == TransactionType.COOPEmergencyLoan || transTypeCoop == TransactionType.COOPOrdinaryLoan)
                    availableCreditLine = account.AvailBal;
                else
                    availableCreditLine = account.DepositAvail;

                string creditLineStr = "";
                string availableCreditLineStr = "";
                string currency = "";

                // A null amount becomes 0, so it shows as "0.00". With the invariant N2 format,
                // 1234567.5 shows as "1,234,567.50" whatever the device culture is.
                creditLineStr = creditLine.GetValueOrDefault().ToString("N2", System.Globalization.CultureInfo.InvariantCulture);
                availableCreditLineStr = availableCreditLine.GetValueOrDefault().ToString("N2", System.Globalization.CultureInfo.InvariantCulture);
                // A null or empty currency code is shown as THB.
                currency = string.IsNullOrEmpty(account.CurrencyCode) ? "THB" : account.CurrencyCode;

                cooperativeName.Text = name;

                // A transaction type other than these three updates only the name. The captions
                // and amounts keep whatever text they already had.
                if (transTypeCoop == TransactionType.COOPEmergencyLoan)
                {
                    // The resource text contains {amount} and {currency} placeholders. Both are
                    // removed so that only the caption remains, because the numbers go in their
                    // own labels.
                    titleLeft.Text = COOPResources.Credit_Line.Replace("{amount}", string.Empty).Replace("{currency}", string.Empty);
                    loanAmountLabel.Text = creditLineStr;
                    loanCurrencyLabel.Text = currency;
                    titleRight.Text = COOPResources.Available_Credit_Line.Replace("{amount}", string.Empty).Replace("{currency}", string.Empty);
                    amountLimitLabel.Text = availableCreditLineStr;
                    limitCurrencyLabel.Text = currency;
                }
                else if (transTypeCoop == TransactionType.COOPWithdraw)
                {
                    titleLeft.Text = COOPResources.Deposit_Amount.Replace("{amount}", string.Empty).Replace("{currency}", string.Empty);
                    loanAmountLabel.Text = creditLineStr;
                    loanCurrencyLabel.Text = currency;
                    titleRight.Text = COOPResources.Available_Amount.Replace("{amount}", string.Empty).Replace("{currency}", string.Empty);
                    amountLimitLabel.Text = availableCreditLineStr;
                    limitCurrencyLabel.Text = currency;
                }
                else if (transTypeCoop == TransactionType.COOPOrdinaryLoan)
                {
                    titleLeft.Text = COOPResources.Credit_Line.Replace("{amount}", string.Empty).Replace("{currency}", string.Empty);
                    loanAmountLabel.Text = creditLineStr;
                    loanCurrencyLabel.Text = currency;
                    titleRight.Text = COOPResources.Available_Credit_Line.Replace("{amount}", string.Empty).Replace("{currency}", string.Empty);
                    amountLimitLabel.Text = availableCreditLineStr;
                    limitCurrencyLabel.Text = currency;
                }
            }
            catch (Exception)
            {
            }
        }

        // OnAccountChanged method for handling property changes
        private static void OnAccountChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // A null or non-AccountEntity value does not reach Account, so clearing the binding
            // leaves the labels unchanged.
            if (bindable is CoopSelectionRow coopSelectionRow && newvalue is AccountEntity account)
            {
                coopSelectionRow.Account = account;
            }
        }
    }

    /// <summary>
    /// Each cell owns one row, created with a fixed transaction type. Changing the context updates
    /// that same row and never builds a new one.
    /// </summary>
    public class CoopSelectionRowViewCell : ViewCell
    {
        private CoopSelectionRow row;

        public CoopSelectionRowViewCell(TransactionType transactionType)
        {
            row = new CoopSelectionRow(transactionType);
            View = row;
        }

        protected override void OnBindingContextChanged()
        {
            AccountEntity account = this.BindingContext as AccountEntity;
            // The "as" cast turns any context that is not an AccountEntity into null, which the
            // row then ignores.
            row.Account = account;
            base.OnBindingContextChanged();
        }
    }

    /// <summary>
    /// The three flags are stored only so that they can be passed to CoopMainPage after an accepted
    /// agreement.
    /// </summary>
    public class CoopTermAndCondition : TermandConditionsPageCallBack
    {
        private bool isCoopLoan;
        private bool isCoopDeposit;
        private bool isCoopCommonLoan;

        public CoopTermAndCondition(bool isCoopLoan, bool isCoopDeposit, bool isCoopCommonLoan)
        {
            this.isCoopLoan = isCoopLoan;
            this.isCoopDeposit = isCoopDeposit;
            this.isCoopCommonLoan = isCoopCommonLoan;
        }
        /// <summary>
        /// The waiting sign is removed after every outcome inside the try, including exceptions,
        /// because the catch does not rethrow.
        /// </summary>
        public override async void AgreeButtonClick(TermandConditionsPage page)
        {
            FullWaitingSign.ShowWaitingSign(page);
            ResultEntity result = new ResultEntity();
            string actionType = "Accept";

            try
            {
                // Result must be both error-free and true to open the main page. A false result
                // only closes the terms page.
                result = await PrinoMex.Current.Connection.AddCoopTermAndCondision(actionType);

                if (result.IsError() == false)
                {
                    if (result.Result == true)
                    {
                        // Pushes CoopMainPage with the stored flags through
                        // PushAndRemoveNavigationStack, passing 1 as its final argument.
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new CoopMainPage(isCoopLoan, isCoopDeposit, isCoopCommonLoan), 1);
                    }
                    else
                    {
                        await NavigationUtils.PopPage(page);
                    }
                }
                else
                {
                    await ErrorUtils.ShowErrorDialog(page, result);
                }
            }
            catch (Exception ee)
            {
                // Shows the exception message in a titled-less alert with a single OK button.
                await CustomActionAlert.DisplayAlert("", ee.Message, "OK");
            }
            FullWaitingSign.RemoveWaitingSign(page);
        }

        public override void DisagreeButtonClick(TermandConditionsPage page)
        {
            // Sends the request off the UI thread and does not show a waiting sign. The result is
            // not inspected, so the page is popped whatever the server answers.
            Task.Run(async () =>
            {
                string actionType = "Disagree";
                ResultEntity result = new ResultEntity();
                result = await PrinoMex.Current.Connection.AddCoopTermAndCondision(actionType);
                // Navigation must run on the main thread, so the pop is marshalled back to it
                // after the request completes.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PopPage(page);
                });
            });
        }

        /// <summary>
        /// Works like DisagreeButtonClick but records the "Close" action. The page is popped only
        /// after the call returns.
        /// </summary>
        public override void CloseButtonClick(TermandConditionsPage page)
        {
            Task.Run(async () =>
            {
                string actionType = "Close";
                ResultEntity result = await PrinoMex.Current.Connection.AddCoopTermAndCondision(actionType);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PopPage(page);
                });
            });
        }
    }
}
