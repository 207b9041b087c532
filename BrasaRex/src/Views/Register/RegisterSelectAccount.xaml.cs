/*
 * Lets the user pick which of the customer's other accounts to include when registering a product.
 * The constructor takes the account matching custinfo.AccountNo out of a clone of the customer's
 * account list and keeps it as the main account. On first appearance the remaining accounts become
 * grouped cards whose selection events toggle entries in _selectaccList. The Next button adds the
 * main account flagged as primary, stores the combined list back on custinfo and pushes the
 * confirmation page.
 */
using BrasaRex.Common;
using BrasaRex.Models;
using BrasaRex.Views.Overview;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Register
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterSelectAccount : ContentPage
    {
        CustInfoBusEntity custinfo { get; set; }
        RegisterProduct regProduct { get; set; }

        private AccountList _accountList;
        /// <summary>
        /// Account whose AccNo equals custinfo.AccountNo; it is kept out of the cards and added
        /// back only on Next.
        /// </summary>
        private AccountEntity _accountMainEntity;

        /// <summary>
        /// Running selection from the cards, built up by AccountSelected.
        /// </summary>
        private AccountList _selectaccList;
        bool _initialized;

        public RegisterSelectAccount(CustInfoBusEntity cust, RegisterProduct reg)
        {
            this.custinfo = cust;
            this.regProduct = reg;

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            _accountMainEntity = new AccountEntity();
            _selectaccList = new AccountList() { Account = new List<AccountEntity>() };

            // The main account is removed from this clone, not from custinfo.AccountList directly.
            _accountList = this.custinfo.AccountList.Clone();
            if(_accountList != null && _accountList.Account != null && _accountList.Account.Count > 0 && custinfo != null)
            {
                // Find returns null when no account matches, so Remove takes nothing out and Next
                // adds no primary account.
                _accountMainEntity = _accountList.Account.Find(x => x.AccNo == custinfo.AccountNo);
                _accountList.Account.Remove(_accountMainEntity);
            }
            this.BindingContext = this;
        }
        protected override void OnAppearing()
        {
            RegisterAnalyticHelper.PostPageSelectAccount(regProduct);
            FullWaitingSign.ShowWaitingSign(this);
            base.OnAppearing();

            // Cards are built only on first appearance, so returning from the confirmation page
            // does not replace cards whose selections are already recorded in _selectaccList.
            if (!_initialized)
            {
                BindData();
                _initialized = true;
            }
            FullWaitingSign.RemoveWaitingSign(this);
        }
        /// <summary>
        /// Buckets accounts by group code, dropping those with a null code, then emits one card per
        /// code in the order of GetAvailableAccountGroupCodes. For example, A and C in group X, B
        /// in group Y and available codes [Y, X] give cards Y:[B] then X:[A, C]. A code outside the
        /// available list gets no card.
        /// </summary>
        private List<SelectAccountGroup> CreateCards(List<AccountEntity> accounts)
        {
            List<SelectAccountGroup> cards = new List<SelectAccountGroup>();
            var accountsByCode = new Dictionary<string, List<AccountEntity>>();
            foreach (AccountEntity account in accounts)
            {
                string groupCode = AccountUtils.GetAccountGroupCode(account);
                if (groupCode == null) continue;

                List<AccountEntity> list;
                if (accountsByCode.ContainsKey(groupCode))
                {
                    list = accountsByCode[groupCode];
                }
                else
                {
                    list = new List<AccountEntity>();
                    accountsByCode[groupCode] = list;
                }
                list.Add(account);
            }

            foreach (string code in AccountUtils.GetAvailableAccountGroupCodes())
            {
                if(!accountsByCode.ContainsKey(code)) continue;
                List<AccountEntity> currentaccounts = accountsByCode[code];
                SelectAccountGroup card = new SelectAccountGroup(code, currentaccounts, true);
                card.AccountSelected += this.AccountSelected;
                cards.Add(card);
            }

            return cards;
        }

        private void CloseNavigationBar_Clicked(object sender, EventArgs e)
        {
            Navigation.RemovePage(this);
        }
        private void BindData()
        {
            StackMain.Children.Clear();
            List<SelectAccountGroup> lstGroup = CreateCards(_accountList.Account);
            foreach (var card in lstGroup)
            {
                StackMain.Children.Add(card);
            }
        }
        /// <summary>
        /// Toggles an account: one already selected is removed, otherwise it is added.
        /// </summary>
        public void AccountSelected(object sender, EventArgs e)
        {
            AccountEventArgs item = e as AccountEventArgs;
            AccountEntity newAccount = item.Account;
            if (_selectaccList != null && _selectaccList.Account != null && newAccount != null)
            {

                if (_selectaccList.Account.Contains(newAccount))
                {
                    if (_selectaccList.Account.Count > 0)
                    {
                        _selectaccList.Account.Remove(newAccount);
                    }
                }
                else
                {
                    //Credit card su dung toi da 15 tai khoan
                    if (regProduct == RegisterProduct.CreditCard && _selectaccList.Account.Count == 15)
                    {
                        DisplayAlert("", RegisterResources.register_credit_card_limit_alert, StringResources.button_ok);
                        // At 15 selected accounts a new one is refused, with Cancel set on the
                        // event args. The main account is not counted here, so the final list can
                        // hold 16 accounts.
                        item.Cancel = true;
                        return;
                    }
                    _selectaccList.Account.Add(newAccount);
                }
            }
        }

        private async void btnNext_Clicked(object sender, EventArgs e)
        {
           
            bool display;

            // If nothing is selected, the user must confirm the popup to go on with only the main
            // account.
            if (_selectaccList != null && _selectaccList.Account != null && _selectaccList.Account.Count > 0)
                display = true;
            else
                display = await CustomActionAlert.DisplayAlert(string.Empty, RegisterResources.SelectAcc_Popup, RegisterResources.Confirm_Popup, RegisterResources.CANCEL, false, DestructionPosition.Right, true, true);

            if (display)
            {
                AccountList accList = _selectaccList.Clone();
                if (_accountMainEntity != null)
                {
                    // PrimaryAcc is how the main account is marked within the combined list.
                    _accountMainEntity.PrimaryAcc = true;
                    accList.Account.Add(_accountMainEntity);
                }
                // Replaces the customer's account list with the chosen accounts before the
                // confirmation page receives custinfo.
                custinfo.AccountList = accList;
                ConfirmAccountRegister confirmReg = new ConfirmAccountRegister(custinfo,regProduct, RegisterResources.H_SelectProduce);
               
                await Navigation.PushAsync(confirmReg);
            }

        }
    }
}
