/*
 * Shows a caller-supplied list of mutual fund entries as tappable rows, grouped through
 * MutualFundUtils.GetFundInfoGroupByAssetCompany, with a spinner over the list while it loads. The
 * owner calls OnAccountSelectionLoading, which runs Refresh on a worker thread, and each view
 * change is posted back to the main thread with Device.BeginInvokeOnMainThread. A tapped row is
 * passed to the callback, and the selection is then cleared so the same row can be chosen again.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.Resources;

namespace BrasaRex.Views.Transfer
{
    public class OtherMutualFundSelectionView : AbsoluteLayout, IAccountSelectionView
    {
        //-------------------------------------------------------------------
        public IAccountSelectionViewCallback _callback;
        ListView AccountListView;
        ActivityIndicator WaitingSign;
        /// <summary>
        /// Full fund list supplied at construction; it may be null, in which case Refresh shows an
        /// alert instead of rows.
        /// </summary>
        public List<MutualFundInfoEntity> _mutualFundInfoEntityAll { get; set; }
        
        //========================================================================================
        public OtherMutualFundSelectionView(IAccountSelectionViewCallback callback, List<MutualFundInfoEntity> mfList = null)
        {
            _callback = callback;
            _mutualFundInfoEntityAll = mfList;
            AccountListView = new ListView()
            {
                RowHeight = 80,
                BackgroundColor = Color.White,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(() =>
                {
                    var accountRow = new OtherMutualFundSelectionRow();
                    // Binds the row's AccountMFProperty to the whole list item, so each row
                    // receives one entry of the grouped list that Refresh sets as ItemsSource.
                    accountRow.SetBinding(OtherMutualFundSelectionRow.AccountMFProperty, ".");
                    return new ViewCell
                    {
                        View = accountRow
                    };
                })
            };
            Children.Add(AccountListView,
                new Rectangle(0, 0, 1.0, 1.0),
                AbsoluteLayoutFlags.All);
            WaitingSign = new ActivityIndicator
            {
                Color = (Color)Application.Current.Resources["YellowColor"]
            };
            // Centred at proportional 0.5,0.5 but kept at a fixed 32 by 32 size, because only the
            // position flags are proportional.
            Children.Add(WaitingSign, new Rectangle(0.5, 0.5, 32, 32), AbsoluteLayoutFlags.PositionProportional);


            AccountListView.ItemSelected += (sender, e) =>
            {
                if (AccountListView.SelectedItem != null)
                {
                    _callback.OnAccountSelected(AccountListView.SelectedItem);
                    // Clearing the selection raises ItemSelected again with a null item, which the
                    // check above ignores; without it a second tap on the same row would not fire.
                    AccountListView.SelectedItem = null;
                }
            };
        }

        /// <summary>
        /// Groups the funds synchronously and returns an already completed task. The main-thread
        /// updates are queued in order, so the spinner is hidden only after ItemsSource has been
        /// set.
        /// </summary>
        public Task Refresh()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    WaitingSign.IsVisible = true;
                    WaitingSign.IsRunning = true;
                });

                // A null list and an empty list both lead to the alert and leave ItemsSource
                // unchanged.
                if (_mutualFundInfoEntityAll == null || _mutualFundInfoEntityAll.Count <= 0)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Application.Current.MainPage.DisplayAlert(null, "MutualFund is NULL.", StringResources.button_ok);
                    });
                }
                else {
                    List<MutualFundInfoEntity> accountMF = MutualFundUtils.GetFundInfoGroupByAssetCompany(_mutualFundInfoEntityAll);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        AccountListView.ItemsSource = accountMF;
                    });
                }

                // hide waiting sign
                Device.BeginInvokeOnMainThread(() =>
                {
                    WaitingSign.IsVisible = false;
                });
            }
            catch (Exception)
            {
            }
            return Task.FromResult(true);
        }

        public void OnAccountSelectionLoading()
        {
            // Moves the grouping work off the UI thread; the task is not awaited, so the caller
            // returns before the list fills.
            Task.Run(Refresh);
        }

        public void OnPageDisappearing()
        {
            
        }

        List<MutualFundInfoEntity> GetFundInfo(MutualFundGroupEntity item) {
            List<MutualFundInfoEntity> fFundInfoList = _mutualFundInfoEntityAll.Where(x => x.AssetCompany == item.AssetCompany).ToList();
            List<MutualFundInfoEntity> rmfFunds = fFundInfoList.Where(x => x.FundGroupCode.Trim().Equals(FundGroupCode.RMF.ToString(), StringComparison.OrdinalIgnoreCase))
                                                               .OrderByDescending(x => x.RiskLevel)
                                                               .ThenBy(x => x.FundCode)
                                                               .ToList();
            List<MutualFundInfoEntity> funds = fFundInfoList.Where(x => x.FundGroupCode.Trim() != FundGroupCode.RMF.ToString()).OrderBy(x => x.SortOrder).ThenBy(x => x.FundCode).ToList();
            List<MutualFundInfoEntity> resultv2 = funds.Concat(rmfFunds).OrderBy(x => x.SortOrder).ToList();
            return resultv2;
        }

    }
}
