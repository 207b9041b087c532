/*
 * Swipeable carousel of account detail pages, one per account after replaced debit cards and
 * repeated securities accounts are filtered out. The item template creates an AccountDetailWrapper
 * for each item. When the carousel binds an account to a wrapper, the wrapper builds a
 * travel-card, DSaving or general detail view and registers itself in _wrappers. _selectedAccount
 * is shared state: position changes set it, and OnAppearing and language changes reuse it, pushing
 * it to every registered wrapper, which either marks its view selected or scrolls it back to the
 * top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModernHttpClient;
using Newtonsoft.Json;
using BrasaRex.Common;
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.ServiceClient;
using BrasaRex.SAL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using BrasaRex.SAL.Serverless.Common;
using BrasaRex.SAL.Serverless.DataRequests.Parameters;
using BrasaRex.Views.Controls;
using BrasaRex.ViewModels;
using BrasaRex.ViewModels.Transfer;
using BrasaRex.Views.Transfer.SelectAccount;
using Rg.Plugins.Popup.Services;
using BrasaRex.Views.MutualFund;
using SkiaSharp.Views.Forms;
using SkiaSharp;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace BrasaRex.Views.Overview
{
	public class AccountDetailCarouselView : CarouselView
	{
        /// <summary>
        /// Recyclable item view that holds at most one of the three detail views at a time, chosen
        /// by the bound account's type.
        /// </summary>
        private class AccountDetailWrapper : ContentView
        {
            private static int lastId;
            private AccountDetailCarouselView _carouselView;
            private AccountEntity _mainAccount;
            private AccountEntity _account;
            private AccountDetailContentView _accountDetailContentView;
            private DsavingAccountDetailContentView _dsavingAccountDetailContentView;
            private IDetailContentView _detailContentView;
            private int id;
            /// <summary>
            /// Set by the first selection notification, direct or deferred, and never cleared, so
            /// the deferred selection in OnBindingContextChanged fires at most once per wrapper.
            /// </summary>
            private bool onAccountSelectedCalled = false;
            public AccountDetailWrapper(AccountDetailCarouselView carouselView, AccountEntity mainAccount) : base()
            {
                id = ++lastId;
                _carouselView = carouselView;
                _mainAccount = mainAccount;
            }

            /// <summary>
            /// Compares account numbers, not references. The matching wrapper tells its view it was
            /// selected; every other bound wrapper scrolls its view to the top without animation.
            /// Wrappers with no bound account or no view do nothing, and every path returns true.
            /// </summary>
            public bool OnAccountSelected(AccountEntity selectedAccount)
            {
                onAccountSelectedCalled = true;
                if (_account != null && (_accountDetailContentView != null || _detailContentView != null || _dsavingAccountDetailContentView != null))
                {
                    if (_account.AccNo == selectedAccount.AccNo)
                    {
                        if (_detailContentView != null)
                        {
                            _detailContentView.OnSelected();
                        }
                        else if (_account.AccType == AccountType.DSaving)
                        {
                              _dsavingAccountDetailContentView.OnSelected();
                        }
                        else
                        {
                            _accountDetailContentView.OnSelected();
                        }
                    }
                    else
                    {
                        if (_detailContentView != null)
                        {
                            _detailContentView.ScrollToTop(false);
                        }
                        else if (_dsavingAccountDetailContentView != null)
                        {
                            _dsavingAccountDetailContentView.ScrollToTop(false);
                        }
                        else
                        {
                            _accountDetailContentView.ScrollToTop(false);
                        }
                    }
                }

                return true;
            }

            /// <summary>
            /// Acts only when a general or travel-card view exists. It clears the content and, if
            /// an account is still bound, re-runs the binding-context handler so fresh detail views
            /// are constructed.
            /// </summary>
            public void UpdateUILanguage()
            {
                if (_accountDetailContentView != null || _detailContentView != null)
                {
                    Content = null;
                    if (BindingContext is AccountEntity)
                    {
                        OnBindingContextChanged();
                    }
                }
            }

            protected override void OnBindingContextChanged()
            {     
                // A null or non-account context clears _account so OnAccountSelected ignores this
                // wrapper, while its previous views and its entry in _wrappers remain.
                var account = BindingContext as AccountEntity;
                if (account == null)
                {
                    _account = null;
                    base.OnBindingContextChanged();
                }
                else
                {
                    if (account.AccType == AccountType.PrepaidCard)
                    {
                        _accountDetailContentView = null;
                        _dsavingAccountDetailContentView = null;
                        _detailContentView = new BrasaRex.Views.TravelCard.AccountDetail.TravelCardDetailContentView(new ViewModels.TravelCard.AccountDetailPageViewModel(account.AccNo, account.AccID));
                        Content = _detailContentView as View;
                    }

                    else if (account.AccType == AccountType.DSaving)
                    {
                        _detailContentView = null;
                        _accountDetailContentView = null;
                        _dsavingAccountDetailContentView = new DsavingAccountDetailContentView(_carouselView, account, _mainAccount, null);
                        _dsavingAccountDetailContentView.PrepareBackgroundImage();
                        Content = _dsavingAccountDetailContentView as View;
                    }

                    else
                    {
                        _detailContentView = null;
                        _dsavingAccountDetailContentView = null;
                        _accountDetailContentView = new AccountDetailContentView(_carouselView, account, _mainAccount);
                        _accountDetailContentView.PrepareBackgroundImage();
                        Content = _accountDetailContentView as View;
                    }

                    _account = account;
                    // The first time a wrapper binds, it removes any other wrapper that last
                    // showed the same account number, so only one wrapper per account receives
                    // notifications.
                    if (!_carouselView._wrappers.Contains(this))
                    {
                        _carouselView._wrappers.RemoveAll(obj => obj._account != null && obj._account.AccNo == account.AccNo);
                        _carouselView._wrappers.Add(this);
                    }

                    // If this wrapper shows the selected account before any notification has
                    // reached it, selection is queued on the main thread rather than called
                    // inline, so it runs after this binding change finishes.
                    if (!onAccountSelectedCalled && _carouselView._selectedAccount != null && account.AccNo == _carouselView._selectedAccount.AccNo)
                    {
                        onAccountSelectedCalled = true;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            this.OnAccountSelected(_carouselView._selectedAccount);
                        });
                    }
                    base.OnBindingContextChanged();
                }
            }

            /// <summary>
            /// Only travel-card views get the disappearing callback, and only in the wrapper
            /// showing the currently selected account.
            /// </summary>
            public void OnDisappearing(AccountEntity selectedAccount)
            {
                if (_account != null && _detailContentView != null && selectedAccount != null && _account.AccNo == selectedAccount.AccNo)
                {
                    _detailContentView.OnDisappearing();
                }
            }
        }

        /// <summary>
        /// Filtered list used both as ItemsSource and to map carousel positions back to accounts.
        /// </summary>
        private List<AccountEntity> _accounts;
        /// <summary>
        /// First filtered account, passed to every detail view; null when the list is null or
        /// empty.
        /// </summary>
        private AccountEntity _mainAccount;
        private AccountEntity _selectedAccount;
        private bool _initialized;
        public List<AccountEntity> Accounts
        {
            get
            {
                return _accounts;
            }
        }

        /// <summary>
        /// Wrappers that have bound an account; filled from OnBindingContextChanged and iterated
        /// for selection, language and disappearing calls.
        /// </summary>
        private List<AccountDetailWrapper> _wrappers = new List<AccountDetailWrapper>();
		public AccountDetailCarouselView (List<AccountEntity> accounts, AccountEntity selectedAccount)
		{
            _selectedAccount = selectedAccount;
            if (accounts != null)
            {
                // A null list stays null, leaving _mainAccount null and ItemsSource unset.
                _accounts = FilterQuavariaAccount(accounts);
            }
            else
            {
                _accounts = accounts;
            }
            
            if (_accounts != null && _accounts.Count > 0)
            {
                _mainAccount = _accounts[0];
            }

            IsScrollAnimated = false;

            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            // Runs before the PositionChanged handler is attached, so any PositionChanged raised
            // while the starting Position is set here reaches no handler of this class.
            PreparePages(selectedAccount);

            MessagingCenter.Subscribe<object>(this, "setting-change-language", (page) =>
            {
                UpdateUILanguage();
            });

            // Each item the carousel builds gets a new wrapper that captures _mainAccount as it is
            // when the item is created.
            ItemTemplate = new DataTemplate(() =>
            {
                return new AccountDetailWrapper(this, _mainAccount);

            });
            this.PositionChanged += AccountDetailCarouselView_PositionSelected;
            this.BackgroundColor = Xamarin.Forms.Color.White;
        }

        /// <summary>
        /// Called by the hosting page. Coachmarks are checked only once per instance, but the
        /// selected account is re-sent to the wrappers on every appearance so the visible view runs
        /// OnSelected again.
        /// </summary>
        public void OnAppearing()
        {
            if (!_initialized)
            {
                if (!PrinoMex.Current.HasShownCoachmarks("accdetail"))
                {
                    MutualFundOverview.MainWay = true;
                    PopupNavigation.Instance.PushAsync(new AccountDetailCoachmarksPopupPage(), false);
                }
                _initialized = true;
            }
            if (_selectedAccount != null) {
                NotifyAccountSelected (_selectedAccount);
            }
        }

        /// <summary>
        /// Prepares the pages by populating the item source. The pages are lazy loaded so only the page the
        /// user first sees is created to improve the initial performance.
        /// </summary>
        private void PreparePages(AccountEntity selectedAccount)
        {
            // Clearing first makes the assignment below a real property change even if the same
            // list instance was set before.
            ItemsSource = null;

            int index = -1;
            if (_accounts != null)
            {
                // With duplicate account numbers the last match wins; FilterQuavariaAccount removes
                // duplicates only for securities accounts.
                for (int i = 0; i < _accounts.Count; i++)
                {
                    var account = _accounts[i];
                    if (selectedAccount != null && selectedAccount.AccNo == account.AccNo)
                    {
                        index = i;
                    }
                }
                
                ItemsSource = _accounts;
            }

            // Example: accounts A, B, C with B selected give index 1 and Position 1; if nothing
            // matches, Position keeps its current value.
            if (index != -1)
            {
                Position = index;
            }
        }

        /// <summary>
        /// Rebuilds each wrapper's views, then re-notifies the selection. This is needed because
        /// the deferred selection in the binding handler does not fire again once a wrapper has
        /// been notified.
        /// </summary>
        private void UpdateUILanguage()
        {
            foreach (var wrapper in _wrappers)
            {
                wrapper.UpdateUILanguage();
            }
            NotifyAccountSelected(_selectedAccount);
        }

        /// <summary>
        /// Keeps the input order and drops DSaving debit cards in replaced-card status. Securities
        /// accounts are kept only the first time their account number appears, and those with a
        /// null number are dropped; other types pass through untouched. Example: securities S1,
        /// savings A, securities S1, securities S2 give S1, A, S2.
        /// </summary>
        private List<AccountEntity> FilterQuavariaAccount(List<AccountEntity> accList)
        {
            List<AccountEntity> newAccList = new List<AccountEntity>();
            List<string> lstSecuritiesAcc = new List<string>();
            foreach (AccountEntity acc in accList)
            {
                if (acc.CardStatus == BrasaRex.DTO.TravelCard.CardStatus.REPLACED_CARD && acc.AccType == AccountType.DSavingDebitCard)
                {
                    continue;
                }
                
                if (acc.AccType == AccountType.Securities)
                {
                    if(acc.AccNo != null && !lstSecuritiesAcc.Exists(o => o == acc.AccNo))
                    {
                        lstSecuritiesAcc.Add(acc.AccNo);
                        newAccList.Add(acc);
                    }
                }
                else
                {
                    newAccList.Add(acc);
                }
            }
            return newAccList;
        }

        private void AccountDetailCarouselView_PositionSelected(object sender, PositionChangedEventArgs e)
        {
            // CurrentPosition indexes _accounts because that list is the ItemsSource; negative
            // positions are ignored.
            var index = e.CurrentPosition;
            if (index >= 0)
            {
                _selectedAccount = _accounts[index];
                NotifyAccountSelected(_selectedAccount);
            }
        }

        private void NotifyAccountSelected(AccountEntity account)
        {
            // Removals are collected and applied after the loop because a List cannot be modified
            // while it is being enumerated.
            var removingWrappers = new List<AccountDetailWrapper>();
            foreach (var wrapper in _wrappers)
            {
                if (!wrapper.OnAccountSelected(account))
                {
                    removingWrappers.Add(wrapper);
                }
            }

            if (removingWrappers.Count > 0)
            {
                _wrappers.RemoveAll(obj => removingWrappers.Contains(obj));
            }
        }

        public void OnDisappearing()
        {
            foreach (var wrapper in _wrappers)
            {
                wrapper.OnDisappearing(_selectedAccount);
            }
        }

        /// <summary>
        /// Returns the first DSaving debit card in the filtered list, or a new empty AccountEntity
        /// rather than null when there is none.
        /// </summary>
        public AccountEntity findDCardAccount()
        {
            AccountEntity result = new AccountEntity();
            foreach (AccountEntity entity in _accounts)
            {
                if(entity.AccType == AccountType.DSavingDebitCard)
                {
                    result = entity;
                    break;
                }
            }
            return result;
        }
    }
}
