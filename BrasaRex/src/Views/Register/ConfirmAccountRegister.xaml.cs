/*
 * Shows a registration confirmation page. The customer's primary account appears in a header, and
 * the remaining accounts are grouped into cards. On first appearance, OnAppearing works on the
 * result of ExtentionStaticClass.Clone of the customer's account list. It takes the primary
 * account out of that list for the header and hands the rest to BindData, which builds cards
 * through CreateCards. The Next button submits the accounts through SelectProduct, reading
 * custinfo.AccountList rather than the display list. On success it moves on to the PIN instruction
 * page.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Register
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmAccountRegister : ContentPage
    {
        CustInfoBusEntity custinfo { get; set; }
        private AccountList _accountList;
        RegisterProduct regProduct { get; set; }
        /// <summary>
        /// Only BindData sets this to true, so the header and cards are built on the first
        /// OnAppearing and are not rebuilt when the page reappears.
        /// </summary>
        private bool _initialized;
        private string _accountnamemain;
        private string  _accountnomain;

        public string navigationTxt { get; set; }

        /// <summary>
        /// The setter raises OnPropertyChanged so that XAML bindings refresh. They resolve against
        /// this page because BindingContext is set to this.
        /// </summary>
        public string AccountNameMain
        {
            get { return _accountnamemain; }
            set { _accountnamemain = value; OnPropertyChanged("AccountNameMain"); }
        }

        public string AccountNoMain
        {
            get { return _accountnomain; }
            set { _accountnomain = value; OnPropertyChanged("AccountNoMain"); }
        }

        public ConfirmAccountRegister(CustInfoBusEntity cust, RegisterProduct reg, string navigation)
        {
            custinfo = cust;
            regProduct = reg;
            navigationTxt = navigation;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
            _initialized = false;
        }
        
        protected override void OnAppearing()
        {
            // Analytics are posted on every appearance, before the one-time initialization check.
            RegisterAnalyticHelper.PostPageAccounListConfirm(regProduct);
            FullWaitingSign.ShowWaitingSign(this);
            base.OnAppearing();
            if (!_initialized)
            {
                _accountList = ExtentionStaticClass.Clone(custinfo.AccountList);
                if (_accountList != null && _accountList.Account != null && _accountList.Account.Count > 0)
                {
                    // A null PrimaryAcc counts as false, and only the first matching account is
                    // taken as the primary.
                    AccountEntity main = _accountList.Account.Find(x => (x.PrimaryAcc ?? false));
                    if (main != null)
                    {
                        // Removing the primary account from the display list keeps it out of the
                        // grouped cards, because it is already shown in the header.
                        _accountList.Account.Remove(main);
                        // The nickname is preferred, and the display account type is the fallback
                        // when the nickname is null or empty.
                        if (!string.IsNullOrEmpty(main.AccNickName))
                            AccountNameMain = main.AccNickName;
                        else
                            AccountNameMain = AccountUtils.GetDisplayAccountType(main);

                        AccountNoMain = AccountUtils.GetTypeMaskAccount(main.AccNo);
                        imgAccMainDefault.Source = AccountUtils.GetBigAccountImage(main, true);
                        imgAccMain.Source = AccountUtils.GetBigAccountImage(main, false);
                    }
                }

                // This runs even when the list is null, empty or has no primary account, in which
                // case no cards are shown.
                BindData();
            }
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Accounts with a null group code are skipped. Card order follows
        /// GetAvailableAccountGroupCodes, and codes missing from it produce no card. Example: A(X),
        /// B(Y), C(X) with available codes [Y, X] gives cards Y:[B] and X:[A, C].
        /// </summary>
        List<SelectAccountGroup> CreateCards(List<AccountEntity> accounts)
        {
            var cards = new List<SelectAccountGroup>();
            var accCodes = new Dictionary<string, List<AccountEntity>>();

            foreach (var account in accounts)
            {
                var code = AccountUtils.GetAccountGroupCode(account);
                if (code != null)
                {
                    List<AccountEntity> lstAcc = accCodes.ContainsKey(code) ? accCodes[code] : new List<AccountEntity>();
                    lstAcc.Add(account);
                    accCodes[code] = lstAcc;
                }
            }

            foreach (var code in AccountUtils.GetAvailableAccountGroupCodes())  //Generate card
            {
                if (accCodes.ContainsKey(code))
                {
                    var lstAcc = accCodes[code];
                    var card = new SelectAccountGroup(code, lstAcc, false);
                    cards.Add(card);
                }
            }
            return cards;
        }

        private void CloseNavigationBar_Clicked(object sender, EventArgs e)
        {
            Navigation.RemovePage(this);
        }

        void BindData()
        {
            // Clearing first prevents cards from being duplicated if this is called again.
            StackMain.Children.Clear();

            var cards = CreateCards(_accountList?.Account ?? new List<AccountEntity>());
            foreach (var card in cards)
            {
                this.StackMain.Children.Add(card);
            }

            _initialized = true;
        }

        async void btnNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                List<AccountEntity> accs = new List<AccountEntity>();
                // For BELNERIO an empty list is sent, so no accounts are submitted even though
                // they are shown.
                if (regProduct != RegisterProduct.BELNERIO)
                {
                    if (custinfo.AccountList != null && custinfo.AccountList.Account != null && custinfo.AccountList.Account.Count > 0)
                        accs = custinfo.AccountList.Account;
                }

                ResultEntity result = await PrinoMex.Current.Connection.SelectProduct(accs);
                // A null result is treated as an error. The early return still passes through
                // finally, so the waiting sign is removed.
                if(result == null || result.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, result);
                    return;
                }

                await NavigationUtils.GoToPinInstructionPage(this, new RegisterSetPinCallback(regProduct));
            }
            catch (Exception)
            {
            }
            finally
            {
                // This runs on every path, including when an exception is caught above, so the
                // waiting sign never stays on screen.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

    }
}
