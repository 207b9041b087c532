/*
 * Lets the user pick a top-up biller, using one of two layouts chosen by the constructor: a flat
 * list under a category header, or a grouped view keyed by group name. The host calls
 * OnAccountSelectionLoading, which runs the matching loader on a background thread. Each loader
 * shows the spinner, fetches the top-up biller list and shows an error dialog if the fetch fails.
 * The flat loader then hands its results to the list on the main thread, while the grouped loader
 * passes a name-to-billers map to the grouped view. The shared callback filters billers in flat
 * mode and receives the chosen item.
 */
using Xamarin.Forms;
using System;
using BrasaRex.Services;
using System.Collections.Generic;
using BrasaRex.DTO;
using BrasaRex.Views.Favorite;
using System.Threading.Tasks;
using BrasaRex.Views.Common;
using BrasaRex.SAL;
using System.Linq;
using BrasaRex.Views.UniversalQR;
using BrasaRex.Views.MarketPlace;
using BrasaRex.Resources;

namespace BrasaRex.Views.Transfer
{
    public class TopUpBillerSelectionView : AbsoluteLayout, IAccountSelectionView
    {
        /// <summary>
        /// Supplied by the host; it decides which billers are selectable and is told which one was
        /// picked.
        /// </summary>
        private IAccountSelectionViewCallback _callback;
        private ListView AccountListView;
        private ActivityIndicator WaitingSign;
        private TopUpGroupView groupView;
        /// <summary>
        /// Set only by the two-argument constructor; it decides which loader
        /// OnAccountSelectionLoading starts.
        /// </summary>
        private bool _fromTopUp = false;

        /// <summary>
        /// Builds the flat layout: a full-size list with a spinner centred over it at a fixed 32 by
        /// 32 size.
        /// </summary>
        public TopUpBillerSelectionView(IAccountSelectionViewCallback callback)
        {
            _callback = callback;
            AccountListView = new ListView()
            {
                RowHeight = 80,
                BackgroundColor = Color.White,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(() =>
                {
                    var row = new BillerSelectionRow();
                    // Binding to "." gives each row the whole biller object rather than one of its
                    // properties.
                    row.SetBinding(BillerSelectionRow.BillerProperty, ".");
                    return new ViewCell()
                    {
                        View = row
                    };
                })
            };
            Children.Add(AccountListView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

            WaitingSign = new ActivityIndicator() { Color = (Color)Application.Current.Resources["YellowColor"] };
            Children.Add(WaitingSign, new Rectangle(0.5, 0.5, 32, 32), AbsoluteLayoutFlags.PositionProportional);

            // Passes the tapped biller to the callback.
            AccountListView.ItemSelected += (sender, e) =>
            {
                if (AccountListView.SelectedItem != null)
                {
                    this._callback.OnAccountSelected(this.AccountListView.SelectedItem);
                    // Clearing the selection raises ItemSelected again with null, which the check
                    // above ignores; it also lets the same biller be tapped again later.
                    AccountListView.SelectedItem = null;
                }
            };
        }

        /// <summary>
        /// Builds the grouped layout instead of a list, so AccountListView stays unset on this
        /// path. Any exception during setup is swallowed.
        /// </summary>
        public TopUpBillerSelectionView(IAccountSelectionViewCallback callback, bool fromTopUp)
        {
            try
            {
                _callback = callback;
                _fromTopUp = fromTopUp;

                groupView = new TopUpGroupView(_callback);
                Children.Add(groupView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

                WaitingSign = new ActivityIndicator() { Color = (Color)Application.Current.Resources["YellowColor"] };
                Children.Add(WaitingSign, new Rectangle(0.5, 0.5, 32, 32), AbsoluteLayoutFlags.PositionProportional);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Flat loader, started by OnAccountSelectionLoading when the view is not in top-up mode.
        /// </summary>
        public async Task Refresh()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.WaitingSign.IsVisible = true;
                    this.WaitingSign.IsRunning = true;
                });

                // The first argument is null and the second selects the top-up category.
                BillerList billerList = await PrinoMex.Current.Connection.ListBiller(null, "BILLCATETOPUP");
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.WaitingSign.IsVisible = false;
                });

                // On error the dialog is shown on the main thread and the list keeps its previous
                // contents.
                if (billerList.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, billerList);
                    });
                    return;
                }

                // The header shows the category of the first selectable biller, in Thai or
                // English. For example, if biller A is rejected by the callback and billers B
                // ("Mobile") and C ("Internet") are accepted, the header reads "Mobile".
                String mostCommonBillerCategory = null;
                var availableBillers = new List<BillerEntity>();
                foreach (var biller in billerList.Biller)
                {
                    if (this._callback.IsAccountSelectable(biller))
                    {
                        availableBillers.Add(biller);
                        if (mostCommonBillerCategory == null)
                        {
                            if (PrinoMex.Current.Language == "th")
                            {
                                mostCommonBillerCategory = biller.BillerCateT;
                            }
                            else
                            {
                                mostCommonBillerCategory = biller.BillerCateE;
                            }
                        }
                    }
                }

                StackLayout headerContent = new StackLayout() { Spacing = 0 };
                AccountSelectionGroupHeaderRow header = new AccountSelectionGroupHeaderRow(mostCommonBillerCategory);
                headerContent.Children.Add(header);

                // Runs on the main thread because this loader is started by Task.Run.
                Device.BeginInvokeOnMainThread(() =>
                {
                    AccountListView.Header = headerContent;
                    AccountListView.ItemsSource = availableBillers;
                });
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.WaitingSign.IsVisible = false;
                    this.WaitingSign.IsRunning = false;
                });
            }
        }

        /// <summary>
        /// Grouped loader: builds a "recommended" group followed by one group per language-specific
        /// group name.
        /// </summary>
        public async Task RefreshTopUp()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.WaitingSign.IsVisible = true;
                    this.WaitingSign.IsRunning = true;
                });

                BillerList billerList = await PrinoMex.Current.Connection.ListBiller(null, "BILLCATETOPUP");

                Device.BeginInvokeOnMainThread(() =>
                {
                    this.WaitingSign.IsVisible = false;
                });

                if (billerList.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, billerList);
                    });
                    return;
                }

                bool isThLangugage = PrinoMex.Current.Language == "th";
                var recommendeGroupName = TransferResources.transfer_recommended_services;
                var mappedValue = new Dictionary<string, List<BillerEntity>>();
                // Only billers whose IsPopular is true join the recommended group, and a null
                // value counts as not popular. These billers also stay in their own groups. If a
                // group name matches the recommended name, Add throws and the catch below hides
                // the spinner.
                mappedValue.Add(recommendeGroupName, billerList.Biller.FindAll(b => b.IsPopular.HasValue && b.IsPopular.Value));
                // Within each group, billers are ordered by SortOrder, with ties broken by English
                // name. For example, (2,"Abc") and (1,"Zed") come out as Zed then Abc.
                var mappedBillerList = billerList.Biller.GroupBy(b => isThLangugage ? b.GroupNameTH : b.GroupNameEN).Select(g => g.OrderBy(b => b.SortOrder).ThenBy(b => b.NameEN).ToList()).ToList();
                foreach (var billerG in mappedBillerList)
                {
                    // Uses the same language rule as the grouping, so the key equals the group's
                    // key. Each group has at least one item, so FirstOrDefault returns a biller
                    // here.
                    var key = isThLangugage ? billerG.FirstOrDefault().GroupNameTH : billerG.FirstOrDefault().GroupNameEN;
                    mappedValue.Add(key, billerG);
                }

                groupView.CreateView(mappedValue);
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.WaitingSign.IsVisible = false;
                    this.WaitingSign.IsRunning = false;
                });
            }
        }

        /// <summary>
        /// Neither loader is awaited, so this returns at once. Each loader handles its own errors.
        /// </summary>
        public void OnAccountSelectionLoading()
        {
            if (_fromTopUp)
            {
                Task.Run(this.RefreshTopUp);
            }
            else
            {
                Task.Run(this.Refresh);
            }
        }

        /// <summary>
        /// Opens the favourite-bill search page modally, in the from-transaction flow.
        /// </summary>
        public void AddRow_Tapped(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new NavigationPage(new SearchAddFavBillPage(BillerFlow.FromTransaction)));
        }

        /// <summary>
        /// Opens the QR scan page with the tab bar hidden.
        /// </summary>
        public async void ScanRow_Tapped(object sender, EventArgs e)
        {
            await NavigationUtils.PushPageWithoutTabBar(this, new UniversalQRScanPage());
        }

        public void OnPageDisappearing()
        {

        }

    }
}
