/*
 * Shows a summary of a cash withdrawal from a credit card to a bank account and lets the user
 * choose how it is drawn before it goes on to the terms-and-conditions step. The constructor
 * stores the transaction passed in and subscribes to a "getcash-completed" message that removes
 * the page. On the first appearance, OnAppearing copies the transaction into the header control
 * and the bindable properties, and its FixedDepType value decides which cash options are visible
 * and whether submit starts enabled. The two selection handlers keep the options exclusive and
 * record the choice in typeSelect. Submit writes that choice into the transaction, calls
 * SelectGetCash, and on success pushes the terms page with a callback holding the transaction and
 * both header images.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.DTO;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.Views.TermandConditions;

namespace BrasaRex.Views.CreditCard.GetCash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OverviewPage : ContentPage
    {
        /// <summary>
        /// Stays true until the mapping in OnAppearing has finished, so later appearances, such as
        /// coming back from the terms page, leave the user's selection alone.
        /// </summary>
        private bool _initialForm = true;
        private SyrorelConnection connection = PrinoMex.Current.Connection;
        private bool _isIndicatorRunning;
        /// <summary>
        /// Each setter raises OnPropertyChanged so that XAML bindings refresh; the page is its own
        /// BindingContext. The indicator is set on before the XAML loads and off once the first
        /// mapping ends.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get { return _isIndicatorRunning; }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }

        private bool _isEnableButton;
        /// <summary>
        /// Moves together with typeSelect: it is true when a cash type is chosen and false when
        /// typeSelect is 0 or no type can be chosen.
        /// </summary>
        public bool IsEnableButton
        {
            get { return _isEnableButton; }
            set
            {
                _isEnableButton = value;
                OnPropertyChanged(nameof(IsEnableButton));
            }
        }

        private string _beneficiaryName;
        public string BeneficiaryName
        {
            get { return _beneficiaryName; }
            set
            {
                _beneficiaryName = value;
                OnPropertyChanged(nameof(BeneficiaryName));
            }
        }

        private string _accountNumber;
        public string AccountNumber
        {
            get { return _accountNumber; }
            set
            {
                _accountNumber = value;
                OnPropertyChanged(nameof(AccountNumber));
            }
        }

        private string _creditLimitBalance;
        public string CreditLimitBalance
        {
            get { return _creditLimitBalance; }
            set
            {
                _creditLimitBalance = value;
                OnPropertyChanged(nameof(CreditLimitBalance));
            }
        }

        private string _creditLoanBalance;
        public string CreditLoanBalance
        {
            get { return _creditLoanBalance; }
            set
            {
                _creditLoanBalance = value;
                OnPropertyChanged(nameof(CreditLoanBalance));
            }
        }

        private string _requestAmount;
        public string RequestAmount
        {
            get { return _requestAmount; }
            set
            {
                _requestAmount = value;
                OnPropertyChanged(nameof(RequestAmount));
            }
        }

        /// <summary>
        /// Holds 20 when the revolving option is chosen and 21 when the installment option is
        /// chosen. It stays 0 while neither is chosen. Submit casts it to TransactionType.
        /// </summary>
        private int typeSelect;
        /// <summary>
        /// Shared by OnAppearing, Submit and the terms-page callback. Submit stores the chosen
        /// TransactionType on this same object before handing it on.
        /// </summary>
        public TransactionEntity TransData = null;
        private Task<Page> LogOutAndClose()
        {
            return Navigation.PopModalAsync();
        }

        public OverviewPage(TransactionEntity _trans)
        {
            // Runs before InitializeComponent so TransData is set before the XAML loads.
            // AfterInitialForm runs afterwards because it sets the binding context and the
            // navigation bar on the loaded page.
            BeforeInitialForm(_trans);
            InitializeComponent();
            AfterInitialForm();
        }

        private void AfterInitialForm()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;
                //Event Subscription
                MessagingCenter.Subscribe<object>(this, "getcash-completed", (obj) =>
                {
                    // Unsubscribes at once so a repeated message is handled only once. The page is
                    // then removed on the main thread, because the sender's thread is not fixed
                    // here.
                    MessagingCenter.Unsubscribe<object>(this, "getcash-completed");
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        //Close this
                        Navigation.RemovePage(this);
                    });
                });
            }
            catch (Exception ex)
            {
            }
        }

        private void BeforeInitialForm(TransactionEntity _trans)
        {
            try
            {
                TransData = _trans;
                IsIndicatorRunning = true;
            }
            catch (Exception ex)
            {
            }
        }

        private Xamarin.Forms.ImageSource _fromAccountImageSource;
        private Xamarin.Forms.ImageSource _toAccountImageSource;
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // The whole mapping block runs only until it succeeds once.
                if (_initialForm)
                {
                    //DATA MAPPING
                    if (TransData != null)
                    {
                        // The first image call passes true and is used only as the header default.
                        // The second passes false, and that image is kept in
                        // _fromAccountImageSource so Submit can pass it to the terms callback.
                        TxnHeader.FromAccountDefaultImageSource = AccountUtils.GetCircleAccountCreditCardImage(new AccountEntity() { AccNo = TransData.FrCardNo, AccType = AccountType.CreditCard }, true, false);
                        TxnHeader.FromAccountImageSource = _fromAccountImageSource = AccountUtils.GetCircleAccountCreditCardImage(new AccountEntity() { AccNo = TransData.FrCardNo, AccType = AccountType.CreditCard }, false, false);
                        TxnHeader.ToAccountImageSource = _toAccountImageSource = AccountUtils.GetCircleBankImageSource(TransData.ToBankCode);

                        // The credit-card type's display name is passed as the fallback value for
                        // the English account name.
                        TxnHeader.FromAccountText = (TransData.FrAccNameEN).GetValueOrDefault(AccountUtils.GetDisplayAccountType(new AccountEntity() { AccType = AccountType.CreditCard }));
                        TxnHeader.FromAccountDetailText = AccountUtils.GetTypeMaskAccount(TransData.FrCardNo);
                        TxnHeader.ToAccountText = TransData.ToAccNameEN;
                        TxnHeader.ToAccountDetailText = AccountUtils.GetTypeMaskAccount(TransData.ToAccNo);

                        BeneficiaryName = TransData.ToBankName;
                        string _accountNumber = TransData.ToAccNo;
                        // The destination account number is masked only for bank code "025". For
                        // any other bank it is shown as stored.
                        if (TransData.ToBankCode == "025")
                        {
                            _accountNumber = AccountUtils.GetTypeMaskAccount(TransData.ToAccNo);
                        }
                        AccountNumber = _accountNumber;
                        CreditLimitBalance = TransData.CardTotal.ToDisplayAmount();
                        CreditLoanBalance = TransData.CashTotal.ToDisplayAmount();
                        // A null amount is shown as 0.00.
                        RequestAmount = TransData.Amount.GetValueOrDefault(0.00m).ToDisplayAmount();
                        // A null FixedDepType counts as 0, which hides the choice and leaves
                        // submit disabled.
                        switch (TransData.FixedDepType.GetValueOrDefault(0))
                        {
                            //1=> revolving, 2=> installment, 3=> both, 0=> not show
                            case 1:
                                GetCashBy.IsVisible = true;
                                //Revolving
                                SelectionInstallment.IsVisible = false;
                                SelectionRevolving.IsVisible = true;
                                SelectionRevolving.ShowRadio = false;
                                SelectionRevolving.Selected = true;
                                // With a single option, that option is preselected and its radio
                                // is hidden, so submit is enabled at once.
                                typeSelect = 20;
                                IsEnableButton = true;
                                break;
                            case 2:
                                GetCashBy.IsVisible = true;
                                //Installment
                                SelectionRevolving.IsVisible = false;
                                SelectionInstallment.IsVisible = true;
                                SelectionInstallment.ShowRadio = false;
                                SelectionInstallment.Selected = true;
                                typeSelect = 21;
                                IsEnableButton = true;
                                break;
                            case 3:
                                //both
                                GetCashBy.IsVisible = true;

                                SelectionRevolving.IsVisible = true;
                                SelectionInstallment.IsVisible = true;

                                SelectionRevolving.ShowRadio = true;
                                SelectionInstallment.ShowRadio = true;
                                // With both options shown, nothing is preselected and typeSelect
                                // is still 0. Submit stays disabled until one of the selection
                                // handlers enables it.
                                IsEnableButton = false;
                                break;
                            default:
                                // Covers 0 and any other value outside 1 to 3.
                                GetCashBy.IsVisible = false;
                                IsEnableButton = false;
                                break;
                        }

                    }
                    // Cleared only on this success path.
                    IsIndicatorRunning = false;
                    _initialForm = false;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
                // The mapping did not finish, so the page is not offered for submit; the first-run
                // flag stays set and the mapping runs again on the next appearance.
                IsEnableButton = false;
                IsIndicatorRunning = false;
            }
        }

        protected void FromAccountImage_Clicked(object sender, EventArgs e)
        {

        }

        protected void ToAccountImage_Clicked(object sender, EventArgs e)
        {
            
        }

        protected async void Submit_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (TransData != null)
                {
                    // Submit does nothing unless FixedDepType is above 0. This blocks the
                    // hidden-choice case, where typeSelect was never set.
                    if (TransData.FixedDepType.GetValueOrDefault(0) > 0)
                    {
                        // For example, choosing installment sets typeSelect to 21, and
                        // TransactionType becomes (TransactionType)21.
                        TransData.TransactionType = (TransactionType)typeSelect;

                        //Show waiting page
                        FullWaitingSign.ShowWaitingSign(this);
                        // The fee check sends the card number, the chosen type and the amount,
                        // with a null amount sent as 0.00. Its result is tested with IsError
                        // before the flow moves on.
                        var fee = await PrinoMex.Current.Connection.SelectGetCash(TransData.FrCardNo, TransData.TransactionType, TransData.Amount.GetValueOrDefault(0.00m));
                        // The waiting sign is removed before either the error dialog or the
                        // navigation, so neither is covered by it.
                        FullWaitingSign.RemoveWaitingSign(this);
                        if (fee.IsError())
                        {
                            //Error
                            await ErrorUtils.ShowErrorDialog(this, fee);
                        }
                        else
                        {
                            //Go to terms and conditions page
                            var PageTermandCond = new TermandConditionsPage(SubTypeTermandConditions.GetCash, new GetCashTermsAndCondPageCallBack(TransData, _fromAccountImageSource, _toAccountImageSource), true, CreditCardResources.GetCash_label_title_terms_and_cond, StringResources.button_back, TermandConditionsPage.NavigationBarMode.Close, false, false);
                            // The callback gets the same TransData and the images kept in
                            // OnAppearing, so the terms step carries the chosen type and the
                            // header visuals.
                            await Navigation.PushAsync(PageTermandCond);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
            finally
            {
                // Runs on every exit path, including an early return when TransData is null or
                // FixedDepType is 0.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }


        protected void SelectionRevolving_SelectChanged(object sender, System.EventArgs e)
        {
            try
            {
                // This handler acts only when the installment option is also visible, which is the
                // "both" case. With one option, the option stays fixed as set in OnAppearing.
                if (SelectionInstallment.IsVisible)
                {
                    IsEnableButton = true;
                    // Clears the other option, then checks whether this one has itself just been
                    // deselected. For example, toggling revolving off leaves both false, so
                    // typeSelect falls back to 0 and submit is disabled again.
                    SelectionInstallment.Selected = false;
                    typeSelect = 20;
                    if (!SelectionRevolving.Selected && !SelectionInstallment.Selected)
                    {
                        typeSelect = 0;
                        IsEnableButton = false;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        protected void SelectionInstallment_SelectChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Mirrors the revolving handler: choosing installment clears revolving and sets
                // 21, and deselecting it resets typeSelect to 0 and disables submit.
                if (SelectionRevolving.IsVisible)
                {
                    IsEnableButton = true;
                    SelectionRevolving.Selected = false;
                    typeSelect = 21;
                    if (!SelectionRevolving.Selected && !SelectionInstallment.Selected)
                    {
                        typeSelect = 0;
                        IsEnableButton = false;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
