/*
 * Shows one credit card account's details on a modal page with no navigation bar. The constructor
 * stores the account, builds the XAML controls, then fills each detail row from the account's
 * fields. Accounts reporting an error get the not-available text in every row except name and
 * masked card number. Currency labels appear only on rows holding a real amount, and the sharing
 * note and points section show only under their flag and card-number checks. Any exception while
 * filling rows is swallowed, and the close button pops the modal.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.CreditCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreditCardDetailPage : ContentPage
    {
        /// <summary>
        /// Set by BeforeInitialForm before InitializeComponent runs, then read throughout
        /// AfterInitialForm.
        /// </summary>
        private AccountEntity _account;
        private string _cardDetailAsOf;

        public CreditCardDetailPage(AccountEntity account)
        {
            // Order matters: the account must be stored before AfterInitialForm reads it, and
            // InitializeComponent must create the named controls before their DetailText is
            // assigned.
            BeforeInitialForm(account);
            InitializeComponent();
            AfterInitialForm();
        }

        /// <summary>
        /// Raises a change notification so XAML bindings refresh, which works because the page is
        /// its own BindingContext.
        /// </summary>
        public string CardDetailAsOf
        {
            get => _cardDetailAsOf;
            set
            {
                _cardDetailAsOf = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Only pops the topmost modal page; no session or account state is touched here.
        /// </summary>
        private Task<Page> LogOutAndClose()
        {
            return Navigation.PopModalAsync();
        }

        private void AfterInitialForm()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);

                // Bindings in the XAML, such as CardDetailAsOf, resolve against this page
                // instance.
                BindingContext = this;
                string asOfText = OverviewResources.detail_creditcard_as_of;
                string naText = StringResources.Not_available;
                // The timestamp is taken once when the page is built and is not refreshed later.
                CardDetailAsOf = asOfText + DateTime.Now.ToDateTimeStringFormat();
                string productText = "";
                string accountNameText = "";
                string cardNumberText = "";
                string outstandingBalanceText = "";
                string totalCreditLimitText = "";
                string statementDateText = "";
                string minimumAmountText = "";

                string the1CardPointText = "";
                string the1TotalPointText = "";
                string the1ExpiringPointText = "";
                string the1PointExpiryDateText = "";
                // Chained fallbacks pick the nickname, else the account name, else the raw account
                // number; this and the masked number are filled even for error accounts.
                accountNameText = _account.AccNickName.GetValueOrDefault(_account.AccName.GetValueOrDefault(_account.AccNo));
                cardNumberText = AccountUtils.GetTypeMaskAccount(_account.AccNo);
                if (!_account.IsError())
                {
                    productText = _account.GetCardName().GetValueOrDefault(_account.GetCardNameDefault());
                    // A missing available balance is shown as a formatted zero rather than the
                    // not-available text.
                    outstandingBalanceText = _account.AvailBal.GetValueOrDefault(0.00m).ToDisplayAmount();
                    totalCreditLimitText = _account.CreditLimit.ToDisplayAmount();
                    statementDateText = _account.StmDate.ToDateStringFormat();
                    minimumAmountText = _account.MinimumPayment.ToDisplayAmount();

                    // The "#,#0" format adds group separators and keeps at least one digit, e.g.
                    // 12345 becomes "12,345" and 0 becomes "0".
                    the1CardPointText = _account.TheOneTotalPoint.GetValueOrDefault(0).ToString("#,#0");
                    the1TotalPointText = _account.TheOneBalancePoints.GetValueOrDefault(0).ToString("#,#0");
                    the1ExpiringPointText = _account.TheOneExpiringPoints.GetValueOrDefault(0).ToString("#,#0");
                    the1PointExpiryDateText = _account.TheOneExpiringDate.ToDateStringFormat();

                    // Only when expiring points are present and zero and the expiry date is the
                    // minimum DateTime date do both expiry rows switch to the non-expired text;
                    // any other combination keeps the formatted values.
                    if (_account.TheOneExpiringPoints != null)
                    {
                        if (_account.TheOneExpiringPoints.GetValueOrDefault(0) == 0)
                        {
                            if (_account.TheOneExpiringDate != null)
                            {
                                if (_account.TheOneExpiringDate.Value.Date == new DateTime(1,1,1).Date)
                                {
                                    the1ExpiringPointText = CreditCardResources.detail_creditcard_the1_non_expired;
                                    the1PointExpiryDateText = CreditCardResources.detail_creditcard_the1_non_expired;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Error accounts show the same not-available text in every amount, date and
                    // points row.
                    productText = naText;
                    outstandingBalanceText = naText;
                    totalCreditLimitText = naText;
                    statementDateText = naText;
                    minimumAmountText = naText;

                    the1CardPointText = naText;
                    the1TotalPointText = naText;
                    the1ExpiringPointText = naText;
                    the1PointExpiryDateText = naText;
                }
                ProductType.DetailText = productText;
                AccountName.DetailText = accountNameText;
                CardNumber.DetailText = cardNumberText;
                OutstandingBalance.DetailText = outstandingBalanceText;
                TotalCreditLimit.DetailText = totalCreditLimitText;
                StatementDate.DetailText = statementDateText;
                MinimumAmount.DetailText = minimumAmountText;

                // Compares against naText so the currency label is hidden for error accounts and
                // for empty text.
                if (!outstandingBalanceText.IsNullOrEmptyOrWhiteSpace() && outstandingBalanceText != naText)
                {
                    OutstandingBalance.IsShowCurrency = true;
                }
                if (!totalCreditLimitText.IsNullOrEmptyOrWhiteSpace() && totalCreditLimitText != naText)
                {
                    TotalCreditLimit.IsShowCurrency = true;
                }
                if (!minimumAmountText.IsNullOrEmptyOrWhiteSpace() && minimumAmountText != naText)
                {
                    MinimumAmount.IsShowCurrency = true;
                }

                SharingDisplay.IsVisible = false;
                // The flag is upper-cased before comparing, so "y" also counts; a missing flag
                // becomes empty and keeps the note hidden.
                if (_account.ShareFlagUnBill.GetValueOrDefault("").ToUpper() == "Y")
                {
                    SharingDisplay.IsVisible = true;
                    // A missing second flag counts as false and selects the general sharing note.
                    if (_account.ShareFlagKFC.GetValueOrDefault(false))
                    {
                        SharingNote.Text = CreditCardResources.detail_creditcard_about_sharing_detail_the1_kfc;
                    }
                    else
                    {
                        SharingNote.Text = CreditCardResources.detail_creditcard_about_sharing_detail;
                    }
                }
                else
                {
                    SharingDisplay.IsVisible = false;
                }

                // The points section is made visible only for account numbers matched by these
                // AccountUtils checks; otherwise it keeps its XAML visibility and its rows are
                // never filled.
                if (AccountUtils.BinnoCentralThe1(_account.AccNo) ||
                    AccountUtils.BinnoFirstChoiceThe1(_account.AccNo))
                {
                    MainCentralThe1.IsVisible = true;
                    The1CardPoint.DetailText = the1CardPointText;
                    The1TotalPoint.DetailText = the1TotalPointText;
                    The1ExpiringPoint.DetailText = the1ExpiringPointText;
                    The1PointExpiryDate.DetailText = the1PointExpiryDateText;

                    // These rows reuse the currency label slot to show the Point unit text after
                    // the number.
                    if (!The1TotalPoint.DetailText.IsNullOrEmptyOrWhiteSpace() && The1TotalPoint.DetailText != naText)
                    {
                        The1TotalPoint.IsShowCurrency = true;
                        The1TotalPoint.CurrencyText = CreditCardResources.Point;
                    }
                    if (!The1ExpiringPoint.DetailText.IsNullOrEmptyOrWhiteSpace() && The1ExpiringPoint.DetailText != naText)
                    {
                        The1ExpiringPoint.IsShowCurrency = true;
                        The1ExpiringPoint.CurrencyText = CreditCardResources.Point;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Only stores the account; it runs before InitializeComponent so the field is ready when
        /// AfterInitialForm starts.
        /// </summary>
        private void BeforeInitialForm(AccountEntity account)
        {
            try
            {
                _account = account;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Closes this page by awaiting the modal pop from LogOutAndClose.
        /// </summary>
        public async void CloseButton_Clicked(object sender, EventArgs e)
        {
            await LogOutAndClose();
        }
    }
}
