/*
 * Shows a page where the user picks accounts, grouped into cards, to add to an e-wallet. The
 * incoming list is cloned once as a backup. Each time the page appears, the backup is cloned again
 * into the working list, the selection is emptied and the cards are rebuilt. Every group card
 * raises AccountSelected, which toggles an account in the selection, and the Next button passes
 * that selection to the confirm page. A message from ResultPage removes this page from the
 * navigation stack once the add flow ends.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Loan.LoanManageAccount;
using BrasaRex.Views.Overview;
using BrasaRex.Views.Register;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.EWallet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectAddAccountEWallet : ContentPage
    {
        private AccountEntity _accountMainEntity;
        private AccountList _accountList { set; get; }
        /// <summary>
        /// Untouched copy of the list passed to the constructor; OnAppearing clones from it so that
        /// each appearance starts from the same data.
        /// </summary>
        private AccountList _accountListBackup { set; get; }
        /// <summary>
        /// Accounts the user has ticked; replaced with a new empty list on every appearance, so
        /// earlier picks do not carry over.
        /// </summary>
        private AccountList _selectaccList;
        private bool _initialized;

        public SelectAddAccountEWallet(AccountList accountList)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            _accountMainEntity = new AccountEntity();
            _accountListBackup = accountList.Clone<AccountList>();
            this.BindingContext = this;
            _initialized = false;
            // When a ResultPage sends the ADD_ACCOUNT message, this page removes itself from the
            // stack and unsubscribes, so it reacts to that message only once.
            MessagingCenter.Subscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT.ToString(), (ResultPage sender) =>
            {
                Navigation.RemovePage(this);
                MessagingCenter.Unsubscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT.ToString());
            });
        }

        protected override async void OnAppearing()
        {
            FullWaitingSign.ShowWaitingSign(this);
            base.OnAppearing();
            _accountList = _accountListBackup.Clone<AccountList>();
            _selectaccList = new AccountList();
            _selectaccList.Account = new List<AccountEntity>();
            if (!_initialized)
            {
                await BindData();
                // The flag is set back to false after binding, so this branch runs on every
                // appearance and the cards are rebuilt each time.
                _initialized = false;
            }
            FullWaitingSign.RemoveWaitingSign(this);
        }

        private List<SelectAccountGroup> CreateCards(List<AccountEntity> accounts)
        {
            List<SelectAccountGroup> result = new List<SelectAccountGroup>();
            Dictionary<string, List<AccountEntity>> groups = new Dictionary<string, List<AccountEntity>>();
            foreach (AccountEntity acc in accounts)
            {
                // An account whose group code is null gets no card.
                string groupCode = AccountUtils.GetAccountGroupCode(acc);
                if (groupCode != null)
                {
                    List<AccountEntity> group;
                    if (groups.ContainsKey(groupCode))
                    {
                        group = groups[groupCode];
                    }
                    else
                    {
                        group = new List<AccountEntity>();
                        groups[groupCode] = group;
                    }
                    group.Add(acc);
                }
            }
            // Cards follow the order of the available group codes. A code found among the accounts
            // but missing from that list yields no card, and a code with no accounts is skipped,
            // so no empty card is made.
            foreach (String groupCode in AccountUtils.GetAvailableAccountGroupCodes())
            {
                if (groups.ContainsKey(groupCode))
                {
                    List<AccountEntity> group = groups[groupCode];
                    SelectAccountGroup groupView = new SelectAccountGroup(groupCode, group, true);
                    groupView.AccountSelected += AccountSelected;
                    result.Add(groupView);
                }
            }
            return result;
        }

        private void CloseNavigationBar_Clicked(object sender, EventArgs e)
        {
            Navigation.RemovePage(this);
        }

        private async Task BindData()
        {
            // On an error result, StackMain keeps its previous content and _initialized is left as
            // it was.
            if (_accountList.IsError())
            {
                await ErrorUtils.ShowErrorDialog(this, _accountList);
                return;
            }
            else
            {
                StackMain.Children.Clear();
                foreach (SelectAccountGroup group in CreateCards(_accountList.Account))
                    StackMain.Children.Add(group);
                _initialized = true;
            }
        }

        public void AccountSelected(object sender, EventArgs e)
        {
            // The first tap on an account adds it to the selection and a second tap removes it, so
            // each selected account appears in the list once.
            AccountEntity _a = (e as AccountEventArgs).Account;
            if (_selectaccList != null && _selectaccList.Account != null && _a != null)
            {
                if (_selectaccList.Account.Contains(_a))
                {
                    if (_selectaccList.Account.Count > 0)
                    {
                        _selectaccList.Account.Remove(_a);
                    }
                }
                else
                {
                    _selectaccList.Account.Add(_a);
                }
            }
        }

        private void ChangeColorButton()
        {
            // Next is enabled only while at least one account is selected.
            if (_selectaccList != null && _selectaccList.Account != null && _selectaccList.Account.Count > 0)
            {
                btnNext.IsEnabled = true;
            }
            else
            {
                btnNext.IsEnabled = false;
            }
        }

        async void btnNext_Clicked(object sender, EventArgs e)
        {
            bool Action = true;
            if (_selectaccList != null && _selectaccList.Account != null && _selectaccList.Account.Count > 0)
            {
                Action = true;
            }
            else
            {
                // With nothing selected the user must confirm; if they confirm, the confirm page
                // receives an empty selection, and cancelling keeps them on this page.
                Action = await CustomActionAlert.DisplayAlert("", RegisterResources.SelectAcc_Popup, RegisterResources.Confirm_Popup, RegisterResources.CANCEL);
            }
            if (Action == true)
            {
                ConfirmAddAccountEWallet confirmAddAccountEWallet = new ConfirmAddAccountEWallet(_selectaccList, RegisterResources.H_SelectProduce);
                await Navigation.PushAsync(confirmAddAccountEWallet);
            }

        }
    }
}
