/*
 * Shows the list of redeemable products under a points summary and a filter header, and reports a
 * tapped product to the callback given at construction. OnAccountSelectionLoading starts Refresh
 * in the background. Refresh fetches products from the shared connection, stores them in
 * allAccounts and fills the list through GetFilteredAccounts. HideAccount records one product
 * whose ProductCode is then left out of the list, and that choice is reapplied on each later
 * reload. Control changes are posted to the main thread because Refresh runs off it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.Constants;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Cells;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Custom.UIPatching;
using Xamarin.Forms;

namespace BrasaRex.Views.Transfer
{
    public class RedeemSelectionView : Grid, IAccountSelectionView
    {
        /// <summary>
        /// Receives the product the user taps in AccountListView.
        /// </summary>
        IAccountSelectionViewCallback _callback;
        private ListView AccountListView;
        private ActivityIndicator WaitingSign;
        private Label CurrentPoint;
        private Label SelectedRankPoint;
        private Label Filter;
        /// <summary>
        /// Products from the last fetch; null until the first Refresh stores them, and
        /// GetFilteredAccounts then treats it as an empty list.
        /// </summary>
        private List<RedeemProductEntity> allAccounts;
        /// <summary>
        /// When set, every product sharing its ProductCode is filtered out of the list.
        /// </summary>
        private RedeemProductEntity hideAccount;
        
        public RedeemSelectionView(IAccountSelectionViewCallback callback)
        {
            Margin = new Thickness(0);
            _callback = callback;

            // Rows from top to bottom are the points summary, a separator, the choose-product
            // header, a separator, and the list, which takes the remaining height as the only star
            // row.
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var topSeparate = new BoxView { HeightRequest = 1, Margin = new Thickness(0,20,0,0) };
            topSeparate.SetDynamicResource(BoxView.ColorProperty, "LineSeparatorColor");


            var bottomSeparate = new BoxView { HeightRequest = 1, Margin = new Thickness(0, 20, 0, 0) };
            bottomSeparate.SetDynamicResource(BoxView.ColorProperty, "LineSeparatorColor");

            Children.Add(topSeparate, 0, 1);
            Grid.SetColumnSpan(topSeparate, 2);

            Children.Add(bottomSeparate, 0, 3);
            Grid.SetColumnSpan(bottomSeparate, 2);

            var pointSummary = new Grid {Margin = new Thickness(0,0,0,0)};
            pointSummary.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            pointSummary.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            pointSummary.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto});
            pointSummary.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto});

            var yourPointLabel = new Label
            {
                Text = CreditCardResources.Redeem_label_available_points,                
                TextColor = (Color)(Application.Current.Resources["BrownishGreyColor"])
            };
            yourPointLabel.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
            yourPointLabel.VerticalTextAlignment = TextAlignment.End;


            var pointLabel = new Label
            {
                Text = CreditCardResources.Point,
                TextColor = (Color)(Application.Current.Resources["BlackColor"])
            };
            pointLabel.SetDynamicResource(StyleProperty, "Style-Label-MainBodyBold");
            pointLabel.VerticalTextAlignment = TextAlignment.End;

            CurrentPoint = new Label
            {
                TextColor = (Color)(Application.Current.Resources["BlackColor"])
            };
            CurrentPoint.SetDynamicResource(StyleProperty, "Style-Label-MainBodyBold");
            CurrentPoint.VerticalTextAlignment = TextAlignment.End;
            CurrentPoint.Margin = new Thickness(2, 19, 0, 0);

            pointSummary.Children.Add(yourPointLabel, 0, 0);
            // CurrentPoint and pointLabel sit in the two Auto columns of row 0, after the caption.
            pointSummary.Children.Add(CurrentPoint, 1, 0);
            pointSummary.Children.Add(pointLabel, 2, 0);

            Children.Add(pointSummary, 0, 0);




            var selectionFilter = new Grid { Margin = new Thickness(0) };
            selectionFilter.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            selectionFilter.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            selectionFilter.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            selectionFilter.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var chooseAccountLabel = new Label
            {
                Text = CreditCardResources.Redeem_label_choose_product,
                TextColor = (Color)(Application.Current.Resources["BrownishGreyColor"])
            };
            chooseAccountLabel.SetDynamicResource(StyleProperty, "Style-Label-MainBody");


            Filter = new Label
            {
                Text = CreditCardResources.Redeem_label_Filter,
                TextColor = (Color)(Application.Current.Resources["ReddishGrayColor"])
            };
            Filter.SetDynamicResource(StyleProperty, "Style-Label-Action");

            SelectedRankPoint = new Label
            {               
                TextColor = (Color)(Application.Current.Resources["BrownishGreyColor"]),
                Margin = new Thickness(0,5,0,0)
            };
            SelectedRankPoint.SetDynamicResource(StyleProperty, "Style-Label-SubBody");

            selectionFilter.Children.Add(chooseAccountLabel, 0, 0);
            selectionFilter.Children.Add(Filter, 0, 1);
            selectionFilter.Children.Add(SelectedRankPoint, 1, 0);
            // Spanning both header rows places the selected-points label beside both the title and
            // the Filter label.
            Grid.SetRowSpan(SelectedRankPoint, 2);


            Children.Add(selectionFilter, 0,2);

            
            // RecycleElement reuses the same AccountSelectionRowViewCell instances for different
            // products as rows scroll.
            AccountListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {                
                RowHeight = 80,
                BackgroundColor = Color.White,
                SeparatorVisibility =SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(() =>
                {
                    return new AccountSelectionRowViewCell();
                })

            };

            Children.Add(AccountListView, 0, 4);

            WaitingSign = new ActivityIndicator { Color = (Color)(Application.Current.Resources["YellowColor"]) };
            // The indicator is placed in row 0 and spans all five rows, so it overlays the whole
            // view while loading.
            Children.Add(WaitingSign, 0, 0);
            Grid.SetRowSpan(WaitingSign, 5);
          
            AccountListView.ItemSelected += (sender, e) =>
            {
                if (AccountListView.SelectedItem != null)
                {
                    _callback.OnAccountSelected(AccountListView.SelectedItem);
                    // Clearing the selection raises ItemSelected again with null, which the check
                    // above ignores. It also lets the same product be tapped again.
                    AccountListView.SelectedItem = null;
                }
            };
        }

        /// <summary>
        /// Reloads the product list. Callers need not be on the main thread, because each control
        /// change here is posted through Device.BeginInvokeOnMainThread.
        /// </summary>
        public async Task Refresh()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                WaitingSign.IsVisible = true;
                WaitingSign.IsRunning = true;
            });
            {
                // Fetches products using fixed literal arguments. Awaiting here frees the calling
                // thread until the connection answers.
                var accountList = await PrinoMex.Current.Connection.ListProductRedemption("0000000000000000", "", 0, 999999, 0, 15, "");
                Device.BeginInvokeOnMainThread(() =>
                {
                    WaitingSign.IsVisible = false;
                });

                // On an error response, the dialog is posted to the main thread and shown over the
                // current main page.
                if (accountList.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, accountList);
                    });
                }

                // The copy is built in full before it replaces allAccounts, so allAccounts is
                // swapped in one assignment.
                var sourceAccounts = new List<RedeemProductEntity>();
                foreach (RedeemProductEntity account in accountList.RedeemProduct)
                {
                    sourceAccounts.Add(account);
                }

                allAccounts = sourceAccounts;
                                                
                // Filtering through GetFilteredAccounts keeps a product hidden earlier out of the
                // reloaded list.
                Device.BeginInvokeOnMainThread(() =>
                {
                    AccountListView.ItemsSource = GetFilteredAccounts();
                });
            }
        }

        public void OnAccountSelectionLoading()
        {
            // Starts Refresh on the thread pool without awaiting it, so this method returns at
            // once.
            Task.Run(Refresh);
        }

        /// <summary>
        /// Passing null clears the filter and shows every product again. The list is rebuilt from
        /// allAccounts without a new fetch.
        /// </summary>
        public void HideAccount(RedeemProductEntity account)
        {
            hideAccount = account;
            Device.BeginInvokeOnMainThread(() =>
            {
                AccountListView.ItemsSource = GetFilteredAccounts();
            });
        }

        /// <summary>
        /// Returns allAccounts itself when nothing is hidden. Otherwise it returns a new list
        /// without entries matching hideAccount.ProductCode; for example, codes A, B, A with A
        /// hidden yield [B].
        /// </summary>
        private List<RedeemProductEntity> GetFilteredAccounts()
        {
            if (allAccounts != null)
            {
                if (hideAccount == null)
                {
                    return allAccounts;
                }
                else
                {
                    List<RedeemProductEntity> result = new List<RedeemProductEntity>();
                    foreach (RedeemProductEntity account in allAccounts)
                    {
                        if (hideAccount.ProductCode != account.ProductCode)
                        {
                            result.Add(account);
                        }
                    }
                    return result;
                }
            }

            return new List<RedeemProductEntity>();
        }

        /// <summary>
        /// Nothing is released or reset when the page disappears.
        /// </summary>
        public void OnPageDisappearing()
        {
        }
    }
}
