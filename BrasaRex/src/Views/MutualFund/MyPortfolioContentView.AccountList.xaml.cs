/*
 * Builds the fund section of the portfolio view and loads the unit-holder accounts for its
 * selector. DrawLayout rebuilds MainStackLayout from _graph.MyPortfolioList. It adds a title
 * label, a three-column header grid, and then one MyFundRow per portfolio entry, all sharing one
 * tap recognizer. GetDataAccountList fetches and caches accounts in _accountFund. When there is
 * more than one, it prepends an all-accounts entry and assigns the list to _graph.AccNo. With one
 * or none, on an error result, or on an exception, it disables unitHolderEntryLayout instead.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using System;
using System.Collections.Generic;
using BrasaRex.Services;
using System.Threading.Tasks;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.MutualFund
{
    public partial class MyPortfolioContentView : ContentView , MutualFundNewMyPortfolio.OnTabBarItemAppearing
    {  
        /// <summary>
        /// Rebuilds the whole list from the current _graph state; any exception is caught and
        /// ignored, so the layout keeps whatever children were added before the failure.
        /// </summary>
        public async void DrawLayout()
        {
            try
            {
                // When there is no graph, no list or no entries, control falls to the else branch,
                // which just empties the layout.
                if (_graph != null && _graph.MyPortfolioList != null && _graph.MyPortfolioList.MyPortfolio.Count > 0)
                {
                    var myPortfolio = _graph.MyPortfolioList;

                    if (myPortfolio.MyPortfolio.Count < 1)
                    {
                        MainStackLayout.Children.Clear();
                        return;
                    }
                    // The tap handler refers to the page through this captured reference to reach
                    // MainStackLayout and MainScrollView.
                    var thisPage = this;
                    var tgr = new TapGestureRecognizer();
                    // One recognizer instance is attached to every row below, so this single
                    // subscription serves all rows once the main-thread callback runs.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        tgr.Tapped += (sender, e) =>
                        {
                            // The sender is the view the recognizer is attached to; a sender that
                            // is not a MyFundRow is ignored.
                            var row = sender as MyFundRow;

                            if (row != null)
                            {
                                if (row.IsExpanded)
                                {
                                    row.Collapse();
                                }
                                else
                                {
                                    // Collapses the first expanded sibling and stops, so expanding
                                    // a row first closes the one that was open before.
                                    foreach (var child in thisPage.MainStackLayout.Children)
                                    {
                                        var childRow = child as MyFundRow;
                                        if (childRow != null && childRow.IsExpanded)
                                        {
                                            childRow.Collapse();
                                            break;
                                        }
                                    }
                                    // Passes the scroll view to Expand when the row's top plus
                                    // twice its height reaches the visible bottom. For example, Y
                                    // 600 and Height 80 give 760, and ScrollY 100 with Height 650
                                    // gives 750, so the scroll view is passed. Otherwise null is
                                    // passed.
                                    if (row.Bounds.Y + row.Bounds.Height * 2 >= thisPage.MainScrollView.ScrollY + thisPage.MainScrollView.Height)
                                        row.Expand(thisPage.MainScrollView);
                                    else
                                        row.Expand(null);
                                }
                            }
 
                        };
                    });

                    // Clearing before adding keeps repeated calls from stacking duplicate headers
                    // and rows.
                    MainStackLayout.Children.Clear();

                    var labelMyFund = new CustomLabel()
                    {
                        Text = MutualFundResources.HeadListMyFunds,
                        IsEllipsize = true,
                        HeightRequest = 50,
                        BackgroundColor = Color.FromHex("#fafafa"),
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Center,
                        Padding = 1,
                        AutomationId = "lbl_myfundtitle_mutualfund"
                    };
                    labelMyFund.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Navigation-16");
                    MainStackLayout.Children.Add(labelMyFund);

                    // Three equal star columns hold the fund, amount and gain/loss headers, and
                    // the fixed 16-wide fourth column stays empty.
                    var headerTitleRow = new Grid
                    {
                        RowDefinitions =
                        {
                            new RowDefinition { Height = new GridLength(27) }
                        },
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1,GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(16) },
                        },
                        ColumnSpacing = 8,
                        RowSpacing = 0,
                        BackgroundColor = Color.FromHex("#fafafa"),
                        Margin = new Thickness(22, 0, 20, 0)
                    };

                    var labelFundHeader = new CustomLabel()
                    {
                        Text = MutualFundResources.HeadListMyFunds,
                        IsEllipsize = true,
                        HorizontalTextAlignment = TextAlignment.Start,
                        VerticalTextAlignment = TextAlignment.Center,
                        AutomationId = "lbl_fundheader_mutualfund"
                    };

                    labelFundHeader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-PendingWithdrawConSent");

                    headerTitleRow.Children.Add(labelFundHeader, 0, 0);

                    var labelAmountHeader = new CustomLabel()
                    {
                        Text = MutualFundResources.HeadAmountMyFunds,
                        IsEllipsize = true,
                        HorizontalTextAlignment = TextAlignment.End,
                        VerticalTextAlignment = TextAlignment.Center,
                        AutomationId = "lbl_amountheader_mutualfund"
                    };

                    labelAmountHeader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-PendingWithdrawConSent");

                    headerTitleRow.Children.Add(labelAmountHeader, 1, 0);

                    var labelGainLossHeader = new CustomLabel()
                    {
                        Text = MutualFundResources.GainLoss,
                        IsEllipsize = true,
                        HorizontalTextAlignment = TextAlignment.End,
                        VerticalTextAlignment = TextAlignment.Center,
                        AutomationId = "lbl_gainlossheader_mutualfund"
                    };

                    labelGainLossHeader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-PendingWithdrawConSent");

                    headerTitleRow.Children.Add(labelGainLossHeader, 2, 0);

                    MainStackLayout.Children.Add(headerTitleRow);

                    // Incremented before each row is built, so rows are numbered from 1 in list
                    // order.
                    int index = 0;

                    foreach (var myPortfolioEntity in myPortfolio.MyPortfolio)
                    {
                        index++;
                        // Each row receives its portfolio entity, the current selectAccount value
                        // and its 1-based position.
                        var row = new MyFundRow(myPortfolioEntity, selectAccount, index);
                        row.GestureRecognizers.Add(tgr);
                        MainStackLayout.Children.Add(row);
                    }
                }
                else
                {
                    MainStackLayout.Children.Clear();
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// Loads the unit-holder accounts and prepares the selector list, disabling the selector
        /// whenever there is nothing to choose between.
        /// </summary>
        public async Task GetDataAccountList()
        {
            try
            {
                // The waiting sign is shown on the page hosting this view. It is removed right
                // after the fetch, and again in the catch if anything throws.
                FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));

                // The fetch runs only while _accountFund is null; later calls reuse the cached
                // result.
                if (_accountFund == null)
                    _accountFund = await PrinoMex.Current.Connection.ListAccountInquiryByAccType(7, true);

                FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));

                // On an error result, the method disables the selector and returns before
                // allUnitHolderList or _graph.AccNo are touched.
                if (_accountFund.IsError())
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.unitHolderEntryLayout.IsEnabled = false;
                    });

                    return;
                }
 

                // Save Full data
                allUnitHolderList = _accountFund;

                // Check show dropdownlist limit
                if (_accountFund.Account.Count <= 1)
                {
                    // With zero or one account, there is nothing to choose, so the selector is
                    // disabled and _graph.AccNo is left unchanged.
                    if (unitHolderEntryLayout.IsEnabled)
                        unitHolderEntryLayout.IsEnabled = false;
                }
                else
                {
                    // Starting from a new list means repeated calls rebuild the selector items
                    // without duplicates.
                    _accountFundAllUnit.Account = new List<AccountEntity>();

                    var All = new AccountEntity
                    {
                        AccNo = MutualFundResources.placeholder_all_account,
                        AccType = AccountType.MutualFund,
                        AutomationIdSetLabelUnitHolder = "lbl_unitholder1_mutualfund",
                        AutomationIdSetDropDownUnitHolder = "ddl_unitholder1_mutualfund"
                    };


                    _accountFundAllUnit.Account.Add(All);

                    // The all-accounts entry uses id 1. The counter starts at 1 and is incremented
                    // before use, so three accounts get ids 2, 3 and 4.
                    int index = 1;

                    foreach (var item in _accountFund.Account)
                    {
                        index++;
                        string idLabel = "lbl_unitholder" + index.ToString() + "_mutualfund";
                        string idDropdown = "ddl_unitholder" + index.ToString() + "_mutualfund";
                        // These ids are written onto the cached AccountEntity objects themselves,
                        // which are then added to the combined list.
                        item.AutomationIdSetLabelUnitHolder = idLabel;
                        item.AutomationIdSetDropDownUnitHolder = idDropdown;
                        _accountFundAllUnit.Account.Add(item);
                    }

                    // The combined list, with the all-accounts entry first, is assigned to
                    // _graph.AccNo inside a main-thread callback.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        _graph.AccNo = _accountFundAllUnit;
                    });
                }
            }
            catch (Exception)
            {
                // Any exception, including one from the fetch, removes the waiting sign and
                // disables the selector.
                FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.unitHolderEntryLayout.IsEnabled = false;
                });
            }
        }
    }
}
