/*
 * Fetches the customer's accounts, filters them by type and by the callback's own test, and shows
 * them in a list with a centred spinner while loading; tapping a row reports that account to the
 * callback. A load starts with OnAccountSelectionLoading, which cancels the previous load and runs
 * Refresh on a background task, and OnPageDisappearing cancels it. Refresh makes the server call
 * off the UI thread and applies every view change through BeginInvokeOnMainThread. Once a list has
 * been shown, _dataLoaded makes later loads return at once. If no account passes the filter and a
 * TransferPage is on top, an alert is shown once and that page is popped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrasaRex;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.MutualFund;
using BrasaRex.Views.Transfer;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard.FxAlert
{
    public class FxFromAccountSelectionView : AbsoluteLayout, IAccountSelectionView
    {
        IAccountSelectionViewCallback _callback;
        /// <summary>
        /// Source of the current load's token; replaced on each new load and cancelled when the
        /// page disappears.
        /// </summary>
        CancellationTokenSource cancelSource;

        ListView AccountListView;
        ActivityIndicator WaitingSign;

        /// <summary>
        /// Set on the main thread once the list is filled; both Refresh and
        /// OnAccountSelectionLoading skip their work after that.
        /// </summary>
        bool _dataLoaded;

        bool _includingEWallet;
        bool _includingCreditCard;

        bool _includingMenuAddAccKCC;
        bool _groupTypeCardless;

        bool _isTravelCard;

        /// <summary>
        /// isMutualFund is not stored; only the item template below captures it.
        /// </summary>
        public FxFromAccountSelectionView(IAccountSelectionViewCallback callback, bool includingEWallet = false, bool includingCreditCard = false, bool includingMenuAddAccKCC = false, bool groupTypeCardless = false, bool isMutualFund = false, bool isTravelCard = false)
        {
            _callback = callback;
            _includingEWallet = includingEWallet;
            _includingCreditCard = includingCreditCard;
            _includingMenuAddAccKCC = includingMenuAddAccKCC;
            _groupTypeCardless = groupTypeCardless;
            _isTravelCard = isTravelCard;


            // The 58 row height matches the 58 per row that Refresh uses to size this view.
            AccountListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                RowHeight = 58,
                BackgroundColor = Color.FromHex("#F1F1F1"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            AccountListView.SeparatorVisibility = SeparatorVisibility.None;
            AccountListView.ItemTemplate = new DataTemplate(() =>
            {
                if (isMutualFund)
                {
                    return new MutualFundBuySelectionRowViewCell();
                }

                return new FxAccountSelectionRowViewCell();
            });

            Children.Add(AccountListView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);


            WaitingSign = new ActivityIndicator()
            {
                Color = (Color)Application.Current.Resources["YellowColor"]
            };

            Children.Add(WaitingSign, new Rectangle(0.5, 0.5, 32, 32), AbsoluteLayoutFlags.PositionProportional);

            // Clearing SelectedItem lets the same row be tapped again; the null check ignores the
            // second ItemSelected raised by that clearing.
            AccountListView.ItemSelected += (sender, e) =>
            {
                if (AccountListView.SelectedItem != null)
                {
                    _callback.OnAccountSelected(AccountListView.SelectedItem);
                    AccountListView.SelectedItem = null;
                }

            };

            // Placeholder height until accounts load; Refresh replaces it.
            HeightRequest = 150;

        }

        public async Task Refresh(CancellationToken token)
        {

            if (_dataLoaded)
                return;

            Device.BeginInvokeOnMainThread(() =>
            {
                WaitingSign.IsVisible = true;
                WaitingSign.IsRunning = true;
            });

            if (token.IsCancellationRequested == true)
            {
                return;
            }

            // The e-wallet flag wins over cardless: both true sends 5, only cardless sends 9,
            // neither sends 6.
            AccountList list = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false, 1, _includingEWallet == true ? 5 : _groupTypeCardless == true ? 9 : 6, false);
            // (Source = 1 and listing types All = 5, Cardless = 9, NoEWallet = 6, the numbers
            // Transfer/FromAccountSelectionView sends; the enums named here exist nowhere.)
            Device.BeginInvokeOnMainThread(() =>
            {
                WaitingSign.IsVisible = false;
            });

            // Checked again after the await so a load cancelled while waiting on the server does
            // not fill the list.
            if (token.IsCancellationRequested == true)
            {
                return;
            }

            if (list.IsError() == true)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The dialog runs later on the main thread, so cancellation is rechecked
                    // there.
                    if (token.IsCancellationRequested == true)
                    {
                        return;
                    }
                    await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, list);
                });

            }
            else
            {
                List<AccountEntity> accounts = new List<AccountEntity>();

                // filter accounts by allowed account types
                List<AccountType> allowAccType = new List<AccountType>();
                allowAccType.AddRange(new AccountType[] { AccountType.Saving, AccountType.Current, AccountType.eSaving });

                if (_includingEWallet == true)
                    allowAccType.Add(AccountType.EWallet);
                if (_includingCreditCard == true)
                    allowAccType.Add(AccountType.CreditCard);

                // For a travel card with credit cards included, the allowed types become Saving,
                // eSaving and CreditCard.
                if (_isTravelCard == true)
                    allowAccType.Remove(AccountType.Current);

                accounts = list.Account.Where(acc => allowAccType.Contains(acc.AccType) && _callback.IsAccountSelectable(acc)).ToList();

                // A row carrying only a type and group, added after filtering so it never goes
                // through IsAccountSelectable.
                if (_includingMenuAddAccKCC)
                    accounts.Add(new AccountEntity
                    {
                        AccType = AccountType.KeyinCC,
                        AccGroup = AccountGroup.Owner
                    });

                Device.BeginInvokeOnMainThread(() =>
                {
                    // Three accounts give a height of 174; an empty list gives 0.
                    HeightRequest = 58 * accounts.Count;
                    AccountListView.ItemsSource = accounts;
                    _dataLoaded = true;
                });

                // account list is empty
                if (accounts.Count == 0)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (token.IsCancellationRequested == true)
                        {
                            return;
                        }
                        var page = _callback.GetPage();

                        // The alert only appears when a TransferPage is on top of the stack;
                        // otherwise an empty list shows nothing.
                        if (page.Navigation.NavigationStack.Count > 0 && page.Navigation.NavigationStack[page.Navigation.NavigationStack.Count - 1] is TransferPage)
                        {
                            TransferPage transferPage = page as TransferPage;

                            // if already displayed DO NOT again.
                            if (transferPage.ErrorMessageShown)
                                return;

                            transferPage.ErrorMessageShown = true;
                            string message = TransferResources.transfer_error_no_account;

                            // display error then pop out
                            await page.DisplayAlert(null, message, StringResources.button_ok);

                            // The page is fetched again after the alert, and it is popped only if
                            // a TransferPage is still on top.
                            page = _callback.GetPage();
                            if (page.Navigation.NavigationStack.Count > 0 && page.Navigation.NavigationStack[page.Navigation.NavigationStack.Count - 1] is TransferPage)
                                await page.Navigation.PopAsync();
                        }

                    });
                }
            }
        }

        public void OnAccountSelectionLoading()
        {
            if (_dataLoaded == true)
                return;

            // Cancelling the earlier load keeps it from writing its results over this one.
            if (cancelSource != null)
                cancelSource.Cancel();

            cancelSource = new CancellationTokenSource();

            // Refresh runs on the thread pool and is not awaited, so this method returns at once.
            Task.Run(async () =>
            {
                await Refresh(cancelSource.Token);
            });
        }

        public void OnPageDisappearing()
        {
            // _dataLoaded is not reset, so an already loaded list stays as it is.
            if (cancelSource != null)
                cancelSource.Cancel();
        }
    }
}
