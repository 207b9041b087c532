/*
 * Builds a fixed, grouped catalogue of product types, shows it as this page's list, and reports
 * the one the user taps to subscribers through MessagingCenter before closing the modal page. The
 * constructor fills Product before loading the XAML and then binds the page to itself. A tap
 * passes through a one-time guard to productSelect. Most types are sent at once under "Product".
 * The credit card type first asks the server for accounts and sends the returned list under
 * "ProductZENVARO", or shows an alert when the call fails or finds no accounts.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;

namespace BrasaRex.Views.Loan.LoanManageAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectProductListPage : ContentPage
    {
        /// <summary>
        /// Set on the first tap and not cleared anywhere here, so later taps on this page instance
        /// do nothing.
        /// </summary>
        private bool _isSelected = false;

        /// <summary>
        /// One GroupAccount per header, each holding template Account items that carry only a
        /// display string and a type, not real account data.
        /// </summary>
        public ObservableCollection<GroupAccount> Product { get; set; }
        public SelectProductListPage()
        {
            // Runs before InitializeComponent and before BindingContext is set to this page, so
            // the first binding pass already sees every group.
            CreateProductList();
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
        }
        /// <summary>
        /// The tapped item is cast straight to Account, which holds because CreateProductList fills
        /// the groups only with Account objects.
        /// </summary>
        public void Selected(object sender, ItemTappedEventArgs e)
        {
            if (!_isSelected)
            {
                _isSelected = true;
                productSelect((Account)e.Item);
                // Clearing the selection removes the row highlight, since the page reacts to taps
                // rather than to selection.
                listView.SelectedItem = null;
            }
        }
        private void productSelect(Account product)
        {
            // Only the credit card entry needs a server round trip. Every other type, and a null
            // product, goes to the else branch and is sent unchanged.
            if (product != null && product.AccountType == DTO.AccountType.CreditCard)
            {
                // The body runs on a thread-pool thread, so alerts and navigation inside it are
                // sent to the UI thread with Device.BeginInvokeOnMainThread.
                Task.Run(async () =>
                {
                    Views.Custom.FullWaitingSign.ShowWaitingSign(this);
                    var result = await PrinoMex.Current.Connection.VerifyAccountZENVARO();
                    Custom.FullWaitingSign.RemoveWaitingSign(this);
                    if (!result.IsError())
                    {
                        // A call that succeeds but returns zero accounts is treated as a failure:
                        // the user sees NoAccountErrorMsg and the page closes without sending a
                        // message.
                        if (result.Account.Count > 0)
                        {
                            // Card results go out under "ProductZENVARO" with the whole AccountList,
                            // while every other choice goes out under "Product" with a single
                            // Account; subscribers must listen for both.
                            MessagingCenter.Send<object, AccountList>(this, "ProductZENVARO", result);
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await Navigation.PopModalAsync();
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await DisplayAlert(RegisterResources.ErrorAlertMessage, CreditCardResources.NoAccountErrorMsg, RegisterResources.OK);
                                await Navigation.PopModalAsync();
                                Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                            });
                        }

                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The server's own ErrorMessage is shown, and the modal then closes,
                            // so the caller receives nothing for this tap.
                            await DisplayAlert(RegisterResources.ErrorAlertMessage, result.ErrorMessage, RegisterResources.OK);
                            await Navigation.PopModalAsync();
                            Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                        });
                    }
                });

                Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
            else
            {
                // The payload is the template Account from the list, so receivers get only its
                // AccountType, AccountTypeSting and, for insurance, policyType.
                MessagingCenter.Send<object, Account>(this, "Product", product);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Navigation.PopModalAsync();
                });
            }
        }
        private void CreateProductList()
        {
            // Five groups are built in a fixed order: deposits, investment, cards, loans and
            // insurance. Only the cards group's single item takes the server path.
            Product = new ObservableCollection<GroupAccount>();
            // group 1
            var group1 = new GroupAccount()
            {
                AccountGroupHeader = NewLoanResources.loan_deposits
            };
            group1.Add(new Account { AccountTypeSting = NewLoanResources.loan_savings, AccountType = AccountType.Saving });
            group1.Add(new Account { AccountTypeSting = NewLoanResources.loan_current, AccountType = AccountType.Current });
            group1.Add(new Account { AccountTypeSting = NewLoanResources.loan_fixed, AccountType = AccountType.Fixed });
            group1.Add(new Account { AccountTypeSting = NewLoanResources.loan_prepaid_card, AccountType = AccountType.PrepaidCard });
            Product.Add(group1);
            var group2 = new GroupAccount()
            {
                AccountGroupHeader = NewLoanResources.loan_investment
            };
            group2.Add(new Account { AccountTypeSting = NewLoanResources.loan_mutual_fund, AccountType = AccountType.MutualFund });
            group2.Add(new Account { AccountTypeSting = NewLoanResources.loan_securities, AccountType = AccountType.Securities });
            Product.Add(group2);
            var group3 = new GroupAccount()
            {
                AccountGroupHeader = NewLoanResources.loan_cards
            };
            group3.Add(new Account { AccountTypeSting = NewLoanResources.loan_new_groupcard, AccountType = AccountType.CreditCard });
            Product.Add(group3);
            var group4 = new GroupAccount()
            {
                AccountGroupHeader = NewLoanResources.loan_loans
            };
            group4.Add(new Account { AccountTypeSting = NewLoanResources.loan_account_loan, AccountType = AccountType.PersonalLoan });
            group4.Add(new Account { AccountTypeSting = NewLoanResources.loan_auto_finance, AccountType = AccountType.AutoLoan });
            Product.Add(group4);
            var group5 = new GroupAccount()
            {
                AccountGroupHeader = InsuranceResources.Insurance
            };
            // All three insurance entries share AccountType.InsuranceInfo and differ only by
            // policyType, so a receiver must read policyType to tell life, non-life and unit-link
            // apart.
            group5.Add(new Account { AccountTypeSting = InsuranceResources.PortfolioToplevel_life, policyType = InsuranceGroup.LifeInsurance, AccountType = AccountType.InsuranceInfo });
            group5.Add(new Account { AccountTypeSting = InsuranceResources.PortfolioToplevel_nonlife, policyType = InsuranceGroup.NonLifeInsurance, AccountType = AccountType.InsuranceInfo });
            group5.Add(new Account { AccountTypeSting = InsuranceResources.PortfolioToplevel_unitlink, policyType = InsuranceGroup.UnitLink, AccountType = AccountType.InsuranceInfo });
            Product.Add(group5);
        }
    }
}
