/*
 * Shows one shared credit account as a grid row with four values under localized headings: account
 * number, cycle cut, current balance and shared credit limit. Both constructors run one setup
 * routine that builds nested stack layouts and labels from application style resources and then
 * assigns the Account bindable property. A change to Account, from the constructor, from code or
 * from a binding, reaches OnAccountChanged, which calls RefreshView to copy the entity's fields
 * into the detail labels. PeriodList is a separate name and index pair declared alongside.
 */
using BrasaRex.ViewModels.CreditCard;
using BrasaRex.DTO;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using BrasaRex.Resources;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.CreditCard
{
    public class PeriodList
    {
        public string PeriodName { get; set; }
        public int PeriodIndex { get; set; }
    }

    public class SharingStatementRow : Grid
    {
        /// <summary>
        /// Defaults to null and binds two-way. The change callback runs only when the new value
        /// differs from the old one, so assigning null on a fresh row does not call RefreshView,
        /// and the labels keep their placeholder text.
        /// </summary>
        public static readonly BindableProperty AccountProperty =
            BindableProperty.Create("Account",
                 typeof(StatementAccountSummaryEntity),
                 typeof(SharingStatementRow),
                 null,
                 BindingMode.TwoWay,
                 null,
                 OnAccountChanged);

        public StatementAccountSummaryEntity Account
        {
            get { return (StatementAccountSummaryEntity)GetValue(AccountProperty); }
            set { SetValue(AccountProperty, value); }
        }
        /// <summary>
        /// These labels are kept in fields so RefreshView can update them directly without
        /// searching the grid's children.
        /// </summary>
        BoxView separatorLine;

        Label headerBillAmountLabel;
        Label headerCycleCutLabel;
        Label headerCurrentBalanceLabel;
        Label headerCreditLimitLabel;

        Label detailBillAmountLabel;
        Label detailCycleCutLabel;
        Label detailCurrentBalanceLabel;
        Label detailCreditLimitLabel;
        Label currencyCurrentBalanceLabel;
        Label currencyCreditLimitLabel;
        /// <summary>
        /// Nothing in this class assigns this field, so the RowSpacing set from it is the double
        /// default of 0.
        /// </summary>
        double rowSpacing;

        /// <summary>
        /// Sharing Statement Row Parameterless Constructor
        /// </summary>
        public SharingStatementRow(){
            InitialSharingStatementRow(null);
        }

        /// <summary>
        /// Sharing Statement Row Constructor
        /// </summary>
        /// <param name="_account"></param>
        public SharingStatementRow(StatementAccountSummaryEntity _account)
        {
            InitialSharingStatementRow(_account);    
        }

        /// <summary>
        /// Initial Sharing Statement Row
        /// </summary>
        /// <param name="_account"></param>
        void InitialSharingStatementRow(StatementAccountSummaryEntity _account)
        {
            this.Margin = new Thickness(0, 0, 0, 0);
            this.Padding = new Thickness(0, 0, 0, 0);
            this.RowSpacing = rowSpacing;
            // The two columns split the width 54:46. For example, a 300-unit row gives 162 units
            // on the left and 138 on the right.
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(54, GridUnitType.Star) });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(46, GridUnitType.Star) });

            // Rows 0 and 1 share the remaining height equally. Row 2 is a fixed 20-unit gap, and
            // row 3 sizes itself to the separator line.
            this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            this.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Separator Line
            separatorLine = new BoxView();
            separatorLine.Style = (Style)Application.Current.Resources["LineListView"];
            // The separator goes in row 3, column 0, and spans both columns so it runs the full
            // width below the gap.
            this.Children.Add(separatorLine, 0, 3);
            Grid.SetColumnSpan(separatorLine, 2);

            // Content Layout
            StackLayout leftTopContainerLayout = ContentLayout();
            StackLayout rightTopContainerLayout = ContentLayout();
            StackLayout leftBottomContainerLayout = ContentLayout();
            StackLayout rightBottomContainerLayout = ContentLayout();

            // Amount Layout
            StackLayout currentBalanceAmountLayout = AmountLayout();
            StackLayout creditLimitAmountLayout = AmountLayout();

            // Header Label
            headerBillAmountLabel = SubHeaderLabel();
            headerCycleCutLabel = SubHeaderLabel();
            headerCurrentBalanceLabel = SubHeaderLabel();
            headerCreditLimitLabel = SubHeaderLabel();

            // Detail Label
            detailBillAmountLabel = DetailDataLabel();
            detailCycleCutLabel = DetailDataLabel();
            detailCurrentBalanceLabel = DetailDataLabel();
            detailCreditLimitLabel = DetailDataLabel();


            // Currency labels start hidden and are shown only when RefreshView finds the matching
            // amount.
            currencyCurrentBalanceLabel = DetailCurrencyLabel();
            currencyCreditLimitLabel = DetailCurrencyLabel();

            // The top quadrants stack a heading over a value. In the bottom quadrants, the value
            // is a horizontal layout that puts the amount and its currency label side by side.
            leftTopContainerLayout.Children.Add(headerBillAmountLabel);
            leftTopContainerLayout.Children.Add(detailBillAmountLabel);

            rightTopContainerLayout.Children.Add(headerCycleCutLabel);
            rightTopContainerLayout.Children.Add(detailCycleCutLabel);

            currentBalanceAmountLayout.Children.Add(detailCurrentBalanceLabel);
            currentBalanceAmountLayout.Children.Add(currencyCurrentBalanceLabel);

            leftBottomContainerLayout.Children.Add(headerCurrentBalanceLabel);
            leftBottomContainerLayout.Children.Add(currentBalanceAmountLayout);

            creditLimitAmountLayout.Children.Add(detailCreditLimitLabel);
            creditLimitAmountLayout.Children.Add(currencyCreditLimitLabel);

            rightBottomContainerLayout.Children.Add(headerCreditLimitLabel);
            rightBottomContainerLayout.Children.Add(creditLimitAmountLayout);

            headerBillAmountLabel.Text = CreditCardResources.SummaryStatement_label_billed_account;
            headerCycleCutLabel.Text = CreditCardResources.SummaryStatement_label_cycle_cut;
            headerCurrentBalanceLabel.Text = CreditCardResources.SummaryStatement_label_current_balance;
            headerCreditLimitLabel.Text = CreditCardResources.SummaryStatement_label_credit_limit;

            // The four containers fill the two-by-two grid of rows 0 and 1.
            this.Children.Add(leftTopContainerLayout, 0, 0);
            this.Children.Add(rightTopContainerLayout, 1, 0);
            this.Children.Add(leftBottomContainerLayout, 0, 1);
            this.Children.Add(rightBottomContainerLayout, 1, 1);

            // This assignment comes last because it can trigger RefreshView, which writes to the
            // label fields. Run earlier, those fields would still be null.
            Account = _account;

        }

        public void RefreshView()
        {
            // A null Account leaves every label as it is, so old values or placeholders stay on
            // screen.
            if(Account != null){
                
                // Blank or whitespace text is skipped rather than written. The label then keeps
                // whatever it showed before, either the placeholder or the previous account's
                // value.
                if (Account.AccountNo.IsNullOrEmptyOrWhiteSpace() == false){
                    detailBillAmountLabel.Text = Account.AccountNo;
                }

                if (Account.CycleCut.IsNullOrEmptyOrWhiteSpace() == false){
                    detailCycleCutLabel.Text = Account.CycleCut;
                }

                // With a balance, the amount is formatted and its currency label shown. Without
                // one, only the currency label is hidden, and the amount label keeps its earlier
                // text.
                if (Account.CurrentBalance != null){
                    detailCurrentBalanceLabel.Text = Account.CurrentBalance.ToDisplayAmount();
                    currencyCurrentBalanceLabel.IsVisible = true;
                }
                else {
                    currencyCurrentBalanceLabel.IsVisible = false;
                }

                // Same pattern as the current balance, applied to the shared credit limit and its
                // currency label.
                if (Account.SharedCreditLimit != null){
                    detailCreditLimitLabel.Text = Account.SharedCreditLimit.ToDisplayAmount();
                    currencyCreditLimitLabel.IsVisible = true;
                }
                else {
                    currencyCreditLimitLabel.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Content container layout
        /// </summary>
        /// <returns></returns>
        StackLayout ContentLayout()
        {
            // The 14-unit top padding sets each quadrant's content down from the edge of its cell.
            // Zero spacing keeps the heading tight against its value.
            var containerLayout = new StackLayout();
            containerLayout.Padding = new Thickness(0, 14, 0, 0);
            containerLayout.Margin = new Thickness(0);
            containerLayout.Spacing = 0;
            return containerLayout;
        }

        /// <summary>
        /// Horizontal amount layout
        /// </summary>
        /// <returns></returns>
        StackLayout AmountLayout()
        {
            // The horizontal orientation and 2-unit spacing place the currency label just to the
            // right of the amount.
            var horizontalLayout = new StackLayout();
            horizontalLayout.Padding = new Thickness(0);
            horizontalLayout.Margin = new Thickness(0);
            horizontalLayout.Spacing = 2;
            horizontalLayout.Orientation = StackOrientation.Horizontal;
            return horizontalLayout;
        }

        // Using: header label in a row view.
        Label SubHeaderLabel()
        {
            return new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                Margin = new Thickness(0, 0, 0, 0)
            };
        }

        // Using: detail amount label in a row view.
        Label DetailDataLabel()
        {

            // Detail labels start with the "not available" text, so a row with no data still shows
            // a placeholder.
            return new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"],
                TextColor = (Color)Application.Current.Resources["BlackColor"],
                Margin = new Thickness(0, 0, 0, 0),
                Text = StringResources.Not_available
            };
        }

        Label DetailCurrencyLabel()
        {
            // The 3-unit left margin and 5.5-unit top margin offset the smaller currency text from
            // the bold amount beside it.
            return new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                TextColor = (Color)Application.Current.Resources["BlackColor"],
                Margin = new Thickness(3, 5.5, 0, 0),
                Text = StringResources.default_currency_THB,
                IsVisible = false

            };
        }

        /// <summary>
        /// Static callback for AccountProperty. The cast holds because the property is registered
        /// on this type, and it forwards every change to the row's RefreshView.
        /// </summary>
        static void OnAccountChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var row = (SharingStatementRow)bindable;
            row.RefreshView();
        }
    }
}
