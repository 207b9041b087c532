/*
 * Loads and shows a history page whose two lists of grouped HistoryItem entries are bound from
 * XAML to this page. On the first OnAppearing it shows a full-screen waiting sign and awaits
 * GetHistoryRedemptionList from PrinoMex.Current.Connection. It then builds the groups in code,
 * assigns them to the bindable list properties and hands the two tab stacks to PageTab. Any
 * exception shows an alert and pops the page, and the waiting sign is removed in every case.
 */
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.RENVILIA.Feature.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE.Feature
{
    public partial class HistoryPage : ContentPage
    {
        /// <summary>
        /// Cleared on the first OnAppearing, so coming back to this page later does not run Loading
        /// again.
        /// </summary>
        private bool _isFirstLoad = true;

        /// <summary>
        /// Backing fields for the bound properties below, whose setters raise OnPropertyChanged so
        /// views bound to this page refresh when a new list is assigned.
        /// </summary>
        private List<HistoryItemList> _listOfHistoryExpiredItem;
        private List<HistoryItemList> _listOfHistoryItem;

        public ObservableCollection<String> Items { get; set; }

        public List<HistoryItemList> ListOfHistoryExpiredItem
        {
            get => _listOfHistoryExpiredItem;
            set
            {
                _listOfHistoryExpiredItem = value;
                OnPropertyChanged(nameof(ListOfHistoryExpiredItem));
            }
        }

        public List<HistoryItemList> ListOfHistoryItem
        {
            get => _listOfHistoryItem;
            set
            {
                _listOfHistoryItem = value;
                OnPropertyChanged(nameof(ListOfHistoryItem));
            }
        }

        public HistoryPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Using the page itself as BindingContext lets the XAML bind straight to
            // ListOfHistoryExpiredItem and ListOfHistoryItem.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // OnAppearing runs every time the page becomes visible, so this flag limits loading to
            // the first appearance.
            if (_isFirstLoad)
            {
                _isFirstLoad = false;
                Loading();
            }
        }

        private void Loading()
        {
            // The async lambda is queued on the main thread because it touches the waiting sign,
            // alerts and navigation, and OnAppearing returns without waiting for it.
            Device.BeginInvokeOnMainThread(async () =>
            {
                FullWaitingSign.ShowWaitingSign(this);
                try
                {
                    // If this call throws, control goes straight to the catch below and none of
                    // the lists are assigned.
                    var historyRedemptionList = await PrinoMex.Current.Connection.GetHistoryRedemptionList();
                    // Each HistoryItemList is filled through a collection initializer, and its
                    // Heading string is set separately.
                    HistoryItemList itemListFirst = new HistoryItemList()
                    {
                        new HistoryItem
                        {
                            PrivilegeName = "จัมโบ้พิซซ่าพัฟ...",
                            PartnerName = "เดอะ พิซซ่า คอมปะนี",
                            IssueDateTime = new DateTime(2019,05,20)
                        },
                        new HistoryItem
                        {
                            PrivilegeName = "จัมโบ้พิซซ่าพัฟ...",
                            PartnerName = "เดอะ พิซซ่า คอมปะนี",
                            IssueDateTime = new DateTime(2019,05,20)
                        },
                        new HistoryItem
                        {
                            PrivilegeName = "จัมโบ้พิซซ่าพัฟ...",
                            PartnerName = "เดอะ พิซซ่า คอมปะนี",
                            IssueDateTime = new DateTime(2019,05,20)
                        },
                        new HistoryItem
                        {
                            PrivilegeName = "จัมโบ้พิซซ่าพัฟ...",
                            PartnerName = "เดอะ พิซซ่า คอมปะนี",
                            IssueDateTime = new DateTime(2019,05,20)
                        }
                    };
                    itemListFirst.Heading = "มิถุนายม 2019";
                    HistoryItemList itemListSecond = new HistoryItemList()
                    {
                        new HistoryItem
                        {
                            PrivilegeName = "ซื้อ 1 ฟรี 1",
                            PartnerName = "Mister Donut",
                            IssueDateTime = new DateTime(2019,06,1)
                        },
                        new HistoryItem
                        {
                            PrivilegeName = "จัมโบ้พิซซ่าพัฟ...",
                            PartnerName = "เดอะ พิซซ่า คอมปะนี",
                            IssueDateTime = new DateTime(2019,06,3)
                        },
                        new HistoryItem
                        {
                            PrivilegeName = "ซื้อ 1 ฟรี 1",
                            PartnerName = "Mister Donut",
                            IssueDateTime = new DateTime(2019,06,5)
                        },
                        new HistoryItem
                        {
                            PrivilegeName = "จัมโบ้พิซซ่าพัฟ...",
                            PartnerName = "เดอะ พิซซ่า คอมปะนี",
                            IssueDateTime = new DateTime(2019,06,7)
                        }
                    };
                    HistoryItemList itemListExpire = new HistoryItemList()
                    {
                        new HistoryItem
                        {
                            PrivilegeName = "ซื้อ 1 ฟรี 1",
                            PartnerName = "Mister Donut",
                            IssueDateTime = new DateTime(2019,06,1)
                        }
                    };
                    itemListSecond.Heading = "พฤษภาคม 2019";
                    // ListOfHistoryExpiredItem gets two groups of four items each (eight entries),
                    // while ListOfHistoryItem gets one group holding a single item.
                    List<HistoryItemList> historyItemListExpire = new List<HistoryItemList>()
                    {
                        itemListFirst,
                        itemListSecond
                    };
                    List<HistoryItemList> historyItemList = new List<HistoryItemList>()
                    {
                        itemListExpire
                    }; 
                    // Setting the Heading after the group is added still shows up in the list,
                    // because the list holds a reference to the same object, and it happens before
                    // the property assignment below.
                    itemListExpire.Heading = "พฤษภาคม 2019";

                    // Assigning new list instances is what raises PropertyChanged, because
                    // changing a List<T> in place sends no notification.
                    ListOfHistoryExpiredItem = historyItemListExpire;
                    ListOfHistoryItem = historyItemList;

                    // Called after InitializeComponent has created the named stacks and after the
                    // data is assigned.
                    SetLayoutInitial();

                    // If HistoryRedemptions is null, this foreach throws and the catch block
                    // handles it.
                    foreach (var history in historyRedemptionList.HistoryRedemptions)
                    {
                    }
                }
                catch (Exception ex)
                {
                    // The alert is awaited before PopAsync, so the page only leaves after the user
                    // dismisses it.
                    await DisplayAlert("Alert", "Something Went Wrong", "OK");
                    await Navigation.PopAsync();
                    
                }
                finally
                {
                    // The finally block runs after the awaited alert and pop have finished, so the
                    // waiting sign stays up until then.
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            });
        }

        /// <summary>
        /// Gives PageTab the two XAML-named stack layouts as the layouts for its first and second
        /// tabs.
        /// </summary>
        private void SetLayoutInitial()
        {
            PageTab.Tab1Layout = Tab1Stack;
            PageTab.Tab2Layout = Tab2Stack;
        }
    }
}
