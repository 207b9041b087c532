/*
 * Lists coop billers under a search header row. It loads them from the connection and keeps only
 * those the callback accepts. Tapping a biller pushes AddRefCoopPage, and tapping the header opens
 * SearchCoopPage modally. After either, the view subscribes to MessagingCenter so a biller chosen
 * later on those pages reaches the callback. A single flag keeps that subscription to one set of
 * handlers, and the flag is cleared when either message arrives. Refresh runs on a worker thread
 * via OnAccountSelectionLoading, so every UI change inside it is posted to the main thread.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Transfer;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.COOP
{
    public class BillerCoopSelectionView : AbsoluteLayout, IAccountSelectionView
    {
        ListView AccountListView;

        ActivityIndicator WaitingSign;

        IAccountSelectionViewCallback _callback;
        /// <summary>
        /// True from SubscribeBillerSelection until the first "selected-biller" or
        /// "AddBillerPage-close" message, so repeated taps do not register the handlers again.
        /// </summary>
        bool subscribed;

        public BillerCoopSelectionView(IAccountSelectionViewCallback callback)
        {
            _callback = callback;
           
            // With RecycleElement, cells are reused and redraw through their binding-context
            // change. The 100 row height matches the row's border line drawn at y 99.
            AccountListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                RowHeight = 100,

                BackgroundColor = Color.White,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate =  new DataTemplate(()=> new  CoopBillerSelectionRowViewCell())
            };


            Children.Add(AccountListView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            WaitingSign = new ActivityIndicator()
            {
                Color = (Color)Application.Current.Resources["YellowColor"]
            };
            // Centred by proportional position while keeping an absolute 32 by 32 size.
            Children.Add(WaitingSign, new Rectangle(0.5, 0.5, 32, 32), AbsoluteLayoutFlags.PositionProportional);

            AccountListView.ItemSelected += (sender, e) =>
            {
                if (AccountListView.SelectedItem != null)
                {
                    // Only BillerEntity items navigate; any other selected item just has its
                    // selection cleared below.
                    if ((AccountListView.SelectedItem) is BillerEntity)
                    {
                        var selectedBiller = AccountListView.SelectedItem as BillerEntity;
                        Navigation.PushAsync(new AddRefCoopPage(selectedBiller, BillerFlow.FromTransaction, LoanPaymentTransferCoopPageCallback.PaymentModes.Normal));
                        // Subscribes after the push so a biller published later from the pushed
                        // page reaches the callback.
                        SubscribeBillerSelection();
                    }

                    // Clearing the selection lets the same row be tapped again. The ItemSelected
                    // this raises is stopped by the null check above.
                    Device.BeginInvokeOnMainThread(() => { AccountListView.SelectedItem = null; });
                }
            };
            StackLayout HeaderStackLayout = new StackLayout
            {
                Spacing = 0
            };

            AccountSelectionActionRow addRow = new AccountSelectionActionRow(COOPResources.FindCoop_Title, ImageSource.FromResource("BrasaRex.Images.Common.utility_search.png"), 19, 19);
            HeaderStackLayout.Children.Add(addRow);

            TapGestureRecognizer add_tapGesture = new TapGestureRecognizer();
            add_tapGesture.Tapped += AddRow_Tapped;
            addRow.GestureRecognizers.Add(add_tapGesture);

            AccountListView.Header = HeaderStackLayout;
        }

        /// <summary>
        /// Shows the spinner, awaits the biller list, then hides it. On error a dialog is shown and
        /// ItemsSource is left as it was. Otherwise only billers that pass IsAccountSelectable are
        /// bound, in the order received.
        /// </summary>
        public async Task Refresh()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                WaitingSign.IsVisible = true;
                WaitingSign.IsRunning = true;
            });

            // List all biller
            BillerList billerList = await PrinoMex.Current.Connection.ListCoopBiller();

            Device.BeginInvokeOnMainThread(() =>
            {
                WaitingSign.IsVisible = false;
            });

            if (billerList.IsError())
            {
                // Show error message
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, billerList);
                });
            }

            else
            {
                List<BillerEntity> billers = new List<BillerEntity>();

                foreach (BillerEntity b in billerList.Biller)
                {
                    if (_callback.IsAccountSelectable(b))
                    {
                        b.Ref1 = b.Ref1;
                        billers.Add(b);
                    }
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    AccountListView.ItemsSource = billers;
                });
            }
        }

        public void OnAccountSelectionLoading()
        {
            // Runs Refresh off the UI thread; the returned task is not awaited.
            Task.Run(Refresh);
        }

        public async void AddRow_Tapped(Object sender, EventArgs e)
        {
            // Subscribes only after the modal push completes, so a selection made in
            // SearchCoopPage comes back through "selected-biller".
            await Navigation.PushModalAsync(new NavigationPage(new SearchCoopPage(BillerFlow.FromTransaction)));
            SubscribeBillerSelection();

        }

        /// <summary>
        /// Opens the scan page without the tab bar, then listens for a biller chosen there in the
        /// same way.
        /// </summary>
        public async void ScanRow_Tapped(Object sender, EventArgs e)
        {
            await NavigationUtils.PushPageWithoutTabBar(this, new Transfer.BillPaymentScanPage());
            SubscribeBillerSelection();
        }

        private void SubscribeBillerSelection()
        {
            if (subscribed)
            {
                return;
            }
            subscribed = true;

            MessagingCenter.Subscribe<object, BillerEntity>(this, "selected-biller", (sender, b) =>
            {
                // Unsubscribes before forwarding, so one selection produces one OnAccountSelected
                // call.
                UnsubscribeBillerSelection();
                _callback.OnAccountSelected(b);
            });
            // Closing the add-biller page without a choice drops both handlers.
            MessagingCenter.Subscribe<object>(this, "AddBillerPage-close", (sender) =>
            {
                UnsubscribeBillerSelection();
            });
        }

        private void UnsubscribeBillerSelection()
        {
            MessagingCenter.Unsubscribe<object, BillerEntity>(this, "selected-biller");
            MessagingCenter.Unsubscribe<object>(this, "AddBillerPage-close");
            // Resetting the flag lets a later tap subscribe again.
            subscribed = false;
        }

        /// <summary>
        /// Does nothing, so any active subscription stays in place while the page is hidden.
        /// </summary>
        public void OnPageDisappearing()
        {
        }
    }
}
