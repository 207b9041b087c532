/*
 * Shows a two-tab mutual fund page. The constructor stores the graph, fund-list and account data
 * it is given, pairs a portfolio tab and a recommendation tab with their content views, and passes
 * both lists to Initialize. Initialize places the tab items in equal-width grid columns and stacks
 * all the views, hidden, in one shared area. Selecting a tab, by tap or by index, makes only that
 * item active and shows only its view. Once the page has appeared, a newly chosen view that
 * implements the nested interface is notified, and the page's own OnAppearing forwards to the
 * active tab's view.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MutualFundNewMyPortfolio : ContentPage
    {
        private List<MutualFundNewTabBarItem> _tabBarItems;
        private List<ContentView> _contents;

        /// <summary>
        /// The constructor overwrites each of these new instances with its arguments.
        /// </summary>
        MutualFundCutomerList _mfList = new MutualFundCutomerList();
        AccountList _accountFund = new AccountList();
        RoboFundList _mfListRecommend = new RoboFundList();
        GraphEntity _graph = new GraphEntity();
        RoboCustomerEntity _graphRecommend = new RoboCustomerEntity();
        GraphEntity _graphAllUnit = new GraphEntity();
        AccountEntity _selectedAccount = new AccountEntity();
        public MutualFundNewMyPortfolio(GraphEntity graphAllUnit, GraphEntity graph, RoboCustomerEntity graphRecommend, MutualFundCutomerList mfList, RoboFundList mfListRecommend, AccountList accountFund, AccountEntity selectedAccount)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            var items = new List<MutualFundNewTabBarItem>();
            var contents = new List<ContentView>();
            _graphAllUnit = graphAllUnit;
            _graph = graph;
            _graphRecommend = graphRecommend;
            _mfList = mfList;
            _mfListRecommend = mfListRecommend;
            _accountFund = accountFund;
            _selectedAccount = selectedAccount;
            // Items and contents must be added in matching order, because Initialize and
            // SetSelectedTab pair them by position: index 0 is the portfolio tab.
            items.Add(new MutualFundNewTabBarItem() { Tag = "myportfolio", Text = MutualFundResources.tabbar_my_portfolio, AutomationId= "btn_portfolio_mutualfund", LabelAutomationId="lbl_portfolio_mutualfund" });
            contents.Add(new MyPortfolioContentView(_graphAllUnit, _accountFund,_selectedAccount));
            items.Add(new MutualFundNewTabBarItem() { Tag = "recommend", Text = MutualFundResources.tabbar_recommend, AutomationId = "btn_recommend_mutualfund", LabelAutomationId ="lbl_recommend_mutualfund"});
            // Gets the selectedAccount parameter directly, which is the same value stored in
            // _selectedAccount.
            contents.Add(new MyPortfolioRecommendContentView(_graph,_graphRecommend,_mfList,_mfListRecommend,_accountFund, selectedAccount));
            Initialize(items, contents);

            // Runs before appeared is true, so the portfolio view is shown but not notified here;
            // the page's OnAppearing does that later.
            SetSelectedTab(0);

        }

        /// <summary>
        /// Set on the first OnAppearing and never reset; until then, SetSelectedTab changes
        /// visibility without notifying views.
        /// </summary>
        bool appeared = false;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            bool findCurrent = false;
            int oldIndex = -1;

            // Keeps the index of the last active item; if none is active, oldIndex stays -1 and no
            // view is notified.
            for(int i = 0; i < _tabBarItems.Count; i++)
            {
                var it = _tabBarItems[i];
                if(it.IsActive)
                {
                    oldIndex = i;
                }
            }

            for (int i = 0; i < _contents.Count; i++)
            {
                var c = _contents[i];
                var selected = i == oldIndex;
                // findCurrent stops the scan after the first notification, so at most one view's
                // OnAppearing runs.
                if(!findCurrent)
                {
                    if(selected)
                    {
                        if(c is OnTabBarItemAppearing)
                        {
                            ((OnTabBarItemAppearing)c).OnAppearing();
                            findCurrent = true;
                        }
                    }
                }
            }

            appeared = true;

        }


        private void Initialize(List<MutualFundNewTabBarItem> items, List<ContentView> contents)
        {
            _tabBarItems = new List<MutualFundNewTabBarItem>();
            _contents = new List<ContentView>();

            // The fields are already reset to empty lists, so on a mismatch the page is left with
            // no tabs.
            if (items.Count != contents.Count)
            {
                throw new ArgumentException("items and contents size must be equal");
            }
            TabBarGrid.Children.Clear();
            var colDefs = new ColumnDefinitionCollection();
            foreach (var it in items)
            {
                // One star column per item, so two tabs each take half the width.
                colDefs.Add(new ColumnDefinition { Width = GridLength.Star });
                _tabBarItems.Add(it);
            }
            TabBarGrid.ColumnDefinitions = colDefs;

            // A single recognizer is shared by every item; the tapped item arrives as the sender.
            TapGestureRecognizer tapGestureRec = new TapGestureRecognizer();
            tapGestureRec.Tapped += TabBarItem_Tapped;
            foreach (var it in items)
            {
                // The grid was cleared above, so the child count gives the next column: the first
                // item goes in column 0, the second in column 1.
                TabBarGrid.Children.Add(it, TabBarGrid.Children.Count, 0);
                it.GestureRecognizers.Add(tapGestureRec);
            }

            foreach (var c in contents)
            {
                _contents.Add(c);
                c.IsVisible = false;
                // Every view fills the whole layout from its origin, so the views overlap and
                // IsVisible alone decides which one is seen.
                ContentLayout.Children.Add(c, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            }
        }

        private void TabBarItem_Tapped(object sender, EventArgs e)
        {
            // Taps from anything other than a tab item are ignored.
            var item = sender as MutualFundNewTabBarItem;
            if (item != null)
            {
                SetSelectedTab(item);
            }

        }

        public void SetSelectedTab(int tabIndex)
        {
            // Out-of-range indexes are ignored silently.
            if (tabIndex < 0)
            {
                return;
            }
            if (tabIndex >= _tabBarItems.Count)
            {
                return;
            }

            var item = _tabBarItems[tabIndex];
            SetSelectedTab(item);
        }

        private async void SetSelectedTab(MutualFundNewTabBarItem selectedItem)
        {

            // An item that is not in the list gives -1, and nothing changes.
            var pos = _tabBarItems.IndexOf(selectedItem);
            if (pos >= 0)
            {
                bool findCurrent = false;

                int oldIndex = -1;
                // oldIndex is read before IsActive is overwritten in the same pass, so it holds
                // the previously active tab.
                for (int i = 0; i < _tabBarItems.Count; i++)
                {
                    var it = _tabBarItems[i];
                    if (it.IsActive)
                    {
                        oldIndex = i;
                    }

                    var isActive = it == selectedItem;
                    it.IsActive = isActive;
                }

                for (int i = 0; i < _contents.Count; i++)
                {
                    var c = _contents[i];
                    var selected = pos == i;
                    c.IsVisible = selected;
                    if (!findCurrent)
                    {
                        // Reselecting the active tab does not notify its view again. For example,
                        // with tab 1 active, tapping tab 1 gives oldIndex 1 and pos 1, so the view
                        // is only kept visible.
                        if (selected && oldIndex != i)
                        {
                            if (c is OnTabBarItemAppearing)
                            {
                                if (appeared)
                                {
                                    ((OnTabBarItemAppearing)c).OnAppearing();
                                }
                                findCurrent = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Content views implement this to be told when their tab becomes the visible one.
        /// </summary>
        public interface OnTabBarItemAppearing
        {
            void OnAppearing();
        }


    }
}
