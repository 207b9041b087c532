/*
 * Builds a top-up panel from a map of biller lists keyed by localized group names: a row of
 * recommended billers, then a grid of four fixed category buttons. The constructor stores the
 * callback, loads the XAML, binds the view to itself and derives one button size from the screen
 * width. CreateView stores the map and schedules both builders on the main thread, the recommended
 * row first. Every button created here gets the same size and the same callback.
 */
using System;
using System.Collections.Generic;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Transfer;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MarketPlace
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TopUpGroupView : ContentView
    {
        private double screenWidth;
        private bool isThLangugage;
        private double _size;
        /// <summary>
        /// Keyed by TransferResources strings. CreateView sets it, and only the main-thread
        /// builders read it, so they see the map from the latest call.
        /// </summary>
        private Dictionary<string, List<BillerEntity>> groupBillers;
        private IAccountSelectionViewCallback _callback;

        public TopUpGroupView(IAccountSelectionViewCallback callback)
        {
            this._callback = callback;
            InitializeComponent();
            BindingContext = this;
            screenWidth = DeviceInfo.Current.ScreenWidth;
            // For example, a 360-wide screen gives 360 / 4.5 = 80 per button.
            _size = screenWidth / 4.5;
        }

        public void CreateView(Dictionary<string, List<BillerEntity>> groupBillers)
        {
            try
            {
                this.groupBillers = groupBillers;
                // The builders run later on the UI thread. CreateView returns before the views
                // exist, and exceptions raised there are not caught by this try block.
                Device.BeginInvokeOnMainThread(() =>
                {
                    CreateRecommendedServicesView();

                    CreateSubgroupView();
                });
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private void CreateRecommendedServicesView()
        {
            try
            {
                // Clearing first makes a repeated CreateView replace the recommended row instead
                // of appending to it.
                if (recommendBillers.Children.Count > 0)
                {
                    recommendBillers.Children.Clear();
                }
                List<BillerEntity> recommendList;
                // An empty list stored under the recommended key passes this check, so the row
                // shows neither buttons nor the placeholder label.
                if (groupBillers != null && groupBillers.Count > 0 && groupBillers.ContainsKey(TransferResources.transfer_recommended_services) && groupBillers.TryGetValue(TransferResources.transfer_recommended_services, out recommendList))
                {
                    foreach (var item in (recommendList))
                    {
                        recommendBillers.Children.Add(new ReccommendVerticalButton(item, _size, _callback));
                    }
                }
                else
                {
                    // Reached for a null map, an empty map or a missing recommended key.
                    recommendBillers.Children.Add(new Label() { Text = "No Data." });
                }

            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Places the four category buttons in columns 0 to 3 of row 0; a missing key passes a null
        /// list. A null map is treated as empty, and, unlike the recommended
        /// row, the grid is not cleared before adding.
        /// </summary>
        private void CreateSubgroupView()
        {
            try
            {
                // This local shadows the field, so the four lookups below read the substituted
                // empty map when the field is null.
                Dictionary<string, List<BillerEntity>> groupBillers = this.groupBillers ?? new Dictionary<string, List<BillerEntity>>();
                List<BillerEntity> _billerEntitiesMobileTopup;
                // The arguments are the title, the embedded image resource path, the shared size
                // and callback, and the list for that key. The trailing pair is the column and the
                // row.
                subgroupView.Children.Add(new ReccommendVerticalButton(TransferResources.transfer_mobile_topup, "BrasaRex.Images.Transfer.mobile_topup.png",
                        _size, _callback, groupBillers.TryGetValue(TransferResources.transfer_mobile_topup, out _billerEntitiesMobileTopup) ? _billerEntitiesMobileTopup : default), 0, 0);
                List<BillerEntity> _billerEntitiesMobilePackage;
                subgroupView.Children.Add(new ReccommendVerticalButton(TransferResources.transfer_mobile_package, "BrasaRex.Images.Transfer.mobile_package.png",
                        _size, _callback, groupBillers.TryGetValue(TransferResources.transfer_mobile_package, out _billerEntitiesMobilePackage) ? _billerEntitiesMobilePackage : default), 1, 0);
                List<BillerEntity> _ewalletBillers;
                subgroupView.Children.Add(new ReccommendVerticalButton(TransferResources.transfer_e_wallet, "BrasaRex.Images.Transfer.mobile_e_wallet.png",
                        _size, _callback, groupBillers.TryGetValue(TransferResources.transfer_e_wallet, out _ewalletBillers) ? _ewalletBillers : default), 2, 0);
                List<BillerEntity> _otherBillers;
                subgroupView.Children.Add(new ReccommendVerticalButton(TransferResources.transfer_other, "BrasaRex.Images.Transfer.mobile_other.png",
                        _size, _callback, groupBillers.TryGetValue(TransferResources.transfer_other, out _otherBillers) ? _otherBillers : default), 3, 0);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
