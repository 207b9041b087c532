/*
 * Renders transaction groups as a vertical stack of TransactionGroup views inside MainGrid, and
 * tracks which single transaction item is expanded across all groups. A new TransactionGroups
 * value from a binding either rebuilds every row or, while IsUpdating is true, is stored in
 * NewGroups and merged in by appending only the new groups and the new transactions within
 * existing groups. For the incremental path to run, IsUpdating must already be true when the list
 * changes. Each group gets callbacks back into this view for tap handling, scrolling the tapped
 * item into view, and a shared expanding flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrasaRex.DTO.TravelCard;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard.TransactionHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionContent : ContentView
    {
        /// <summary>
        /// Views built for TransactionGroups, in the same order; UpdateOldGroup indexes it in step
        /// with the entity list.
        /// </summary>
        List<TransactionGroup> groups;
        /// <summary>
        /// Group of the last expanded item; -1 means none is recorded.
        /// </summary>
        int oldExpandedGroupIndex = -1;
        int oldExpandedItemIndex = 0;
        List<TransactionGroupEntity> _transactionGroups;
        bool _isUpdating;
        bool _isReloaded;
        ScrollView _mainScrollView;
        /// <summary>
        /// Next GroupIndex to assign. It equals the group count, so a GroupIndex is also that
        /// group's position in MainGrid.Children.
        /// </summary>
        int _row;
        /// <summary>
        /// Incoming list held during an update until UpdateRow merges it and it replaces
        /// TransactionGroups.
        /// </summary>
        public List<TransactionGroupEntity> NewGroups { get; set; }
        public List<TransactionGroupEntity> TransactionGroups {
            get { return _transactionGroups; }
            set
            {
                _transactionGroups = value;
                OnPropertyChanged(nameof(TransactionGroups));
            }
        }

        public static readonly BindableProperty TransactionGroupsProperty = 
            BindableProperty.Create(nameof(TransactionGroups), typeof(List<TransactionGroupEntity>), typeof(TransactionContent), default(List<TransactionGroupEntity>), propertyChanged: TransactionGroupsPropertyChanged);

        /// <summary>
        /// A non-null list either rebuilds all rows after scrolling to the top, or is merged
        /// incrementally while updating. A null or non-list value clears the rows and the stored
        /// list.
        /// </summary>
        private static void TransactionGroupsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable as TransactionContent is TransactionContent content)
            {
                if (newValue as List<TransactionGroupEntity> is List<TransactionGroupEntity> list)
                {
                    if (!content.IsUpdating)
                    {
                        content.ResetScrollView();
                        content.TransactionGroups = list;
                        content.AddRows();
                    } else
                    {
                        content.NewGroups = list;
                        content.UpdateRow();
                    }
                } else
                {
                    content.ResetScrollView();
                    content.TransactionGroups = null;
                    content.MainGrid.Children.Clear();
                }
            }
        }

        public bool IsUpdating
        {
            get { return _isUpdating; }
            set
            {
                _isUpdating = value;
                OnPropertyChanged(nameof(IsUpdating));
            }
        }

        public static readonly BindableProperty IsUpdatingProperty =
            BindableProperty.Create(nameof(IsUpdating), typeof(bool), typeof(TransactionContent), false, propertyChanged: IsUpdatingPropertyChanged);

        private static void IsUpdatingPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable as TransactionContent is TransactionContent content)
            {
                if (newValue is bool value)
                {
                    content.IsUpdating = value;
                } else
                {
                    content.IsUpdating = false;
                }
            }
        }

        public bool IsReloaded
        {
            get { return _isReloaded; }
            set
            {
                _isReloaded = value;
                OnPropertyChanged(nameof(IsReloaded));
            }
        }

        /// <summary>
        /// TwoWay by default, so a change made here can flow back to the bound source.
        /// </summary>
        public static readonly BindableProperty IsReloadedProperty =
            BindableProperty.Create(nameof(IsReloadedProperty), typeof(bool), typeof(TransactionContent), false, propertyChanged: IsReloadedPropertyChanged, defaultBindingMode: BindingMode.TwoWay);

        private static void IsReloadedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable as TransactionContent is TransactionContent content)
            {
                if (newValue is bool value)
                {
                    content.IsReloaded = value;
                }
                else
                {
                    content.IsReloaded = false;
                }
            }
        }

        public ScrollView MainScrollView
        {
            get { return _mainScrollView; }
            set
            {
                _mainScrollView = value;
                OnPropertyChanged(nameof(MainScrollView));
            }
        }

        public static readonly BindableProperty MainScrollViewProperty =
            BindableProperty.Create(nameof(MainScrollView), typeof(ScrollView), typeof(TransactionContent), default(ScrollView), propertyChanged: MainScrollViewPropertyChange);

        private static void MainScrollViewPropertyChange(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is TransactionContent content)
            {
                // A null new value keeps the previous scroll view instead of clearing it.
                if (newValue as ScrollView is ScrollView scrollView)
                {
                    content.MainScrollView = scrollView;
                } else
                {
                    content.MainScrollView = oldValue as ScrollView;
                }
            }
        }

        public TransactionContent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Full rebuild. Unless IsReloaded is true, the remembered expanded item is cleared; on a
        /// reload it is kept and re-expanded on its new group with Expand(false).
        /// </summary>
        public void AddRows()
        {
            if (!IsReloaded)
            {
                oldExpandedGroupIndex = -1;
                oldExpandedItemIndex = 0;
            }
            groups = new List<TransactionGroup>();
            _row = 0;
            // Clearing before numbering from 0 keeps each GroupIndex equal to the group's child
            // position, which ItemTapped and ScrollToCenter rely on.
            MainGrid.Children.Clear();
            if (TransactionGroups == null) { return; }
            foreach (TransactionGroupEntity row in TransactionGroups)
            {
                TransactionGroup group = new TransactionGroup() { 
                    GroupIndex = _row,
                    Tapped = ItemTapped, 
                    Scroll = ScrollToCenter, 
                    CheckOtherExpandingFlag = IsExpanding,
                    ResetExpandingFlag = ResetFlag,
                    Transactions = row,
                    VerticalOptions = LayoutOptions.StartAndExpand, 
                    Margin = new Thickness(0, 15, 0, 0)
                };
                if (group.GroupIndex == oldExpandedGroupIndex && group.GetItem(oldExpandedItemIndex) is TransactionItem oldExpandedItem)
                {
                    oldExpandedItem.Expand(false);
                }
                groups.Add(group);
                MainGrid.Children.Add(group);
                _row++;
            }

            // A 50-unit white spacer at the end leaves blank room below the last group.
            BoxView endBoxView = new BoxView { BackgroundColor = Color.White, HeightRequest = 50 };
            MainGrid.Children.Add(endBoxView);
        }

        /// <summary>
        /// Appends groups after the existing ones and continues numbering from _row. The trailing
        /// spacer is removed first and added again at the end, so it stays the last child.
        /// </summary>
        public void AddRows(List<TransactionGroupEntity> newGroups)
        {
            if (MainGrid.Children[MainGrid.Children.Count - 1] as BoxView is BoxView endBoxView)
            {
                MainGrid.Children.Remove(endBoxView);
            }
            foreach (TransactionGroupEntity row in newGroups)
            {
                TransactionGroup group = new TransactionGroup()
                {
                    GroupIndex = _row,
                    Tapped = ItemTapped,
                    Scroll = ScrollToCenter,
                    CheckOtherExpandingFlag = IsExpanding,
                    ResetExpandingFlag = ResetFlag,
                    Transactions = row,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0, 15, 0, 0)
                };
                if (group.GroupIndex == oldExpandedGroupIndex && group.GetItem(oldExpandedItemIndex) is TransactionItem oldExpandedItem)
                {
                    oldExpandedItem.Expand(false);
                }
                groups.Add(group);
                MainGrid.Children.Add(group);
                _row++;
            }

            BoxView newEndBoxView = new BoxView { BackgroundColor = Color.White, HeightRequest = 50 };
            MainGrid.Children.Add(newEndBoxView);
        }

        public void UpdateRow()
        {
            // A shorter new list is ignored, so groups are only ever added here, never removed.
            if (TransactionGroups is null || NewGroups is null || NewGroups.Count < TransactionGroups.Count) {
                return;
            }
            UpdateOldGroup();
            if (TransactionGroups.Count < NewGroups.Count)
            {
                // Only the tail is appended; for example, with 3 old and 5 new groups, GetRange(3,
                // 2) adds the entries at positions 3 and 4 as GroupIndex 3 and 4.
                AddRows(NewGroups.GetRange(TransactionGroups.Count, NewGroups.Count - TransactionGroups.Count));
            }
            // Later updates are compared against this merged list.
            TransactionGroups = NewGroups;
        }

        /// <summary>
        /// Assumes existing transactions keep their order and new ones only follow them. For
        /// example, 10 old and 14 new transactions pass GetRange(10, 4) to the group. Groups where
        /// either count is 0, or where the count did not grow, are left alone.
        /// </summary>
        private void UpdateOldGroup()
        {
            for (int i = 0; i < TransactionGroups.Count; ++i)
            {
                int oldCount = TransactionGroups[i].Transactions.Count;
                int newCount = NewGroups[i].Transactions.Count;
                if (oldCount <= 0 || newCount <= 0 || newCount <= oldCount) { continue; }

                groups[i].UpdateItems(NewGroups[i].Transactions.GetRange(oldCount, newCount - oldCount));
            }
        }

        /// <summary>
        /// Records the tapped item as the expanded one and collapses the previously recorded item
        /// if it differs and is still expanded. Returns true only when such a collapse happened.
        /// </summary>
        public bool ItemTapped(TransactionItem newItem)
        {
            bool otherItemCollapsed = false;
            // Only a recorded item index above 0 counts, so the reset value 0 never causes a
            // collapse.
            if (oldExpandedGroupIndex > -1 && oldExpandedItemIndex > 0)
            {
                if (oldExpandedGroupIndex != newItem.GroupIndex || oldExpandedItemIndex != newItem.ItemIndex)
                {
                    if ((MainGrid.Children[oldExpandedGroupIndex] as TransactionGroup is TransactionGroup group) &&
                        group.GetItem(oldExpandedItemIndex) is TransactionItem oldExpandedItem && oldExpandedItem.IsExpanded)
                    {
                        oldExpandedItem.Collapse();
                        otherItemCollapsed = true;
                    }
                }
            }
            oldExpandedItemIndex = newItem.ItemIndex;
            oldExpandedGroupIndex = newItem.GroupIndex;
            return otherItemCollapsed;
        }

        /// <summary>
        /// Animates the scroll so that an item near or below the bottom edge ends up centred,
        /// treating the item as a band 175 units high. Items whose band is already fully visible
        /// are not scrolled.
        /// </summary>
        public void ScrollToCenter(TransactionItem item)
        {
            if (MainScrollView is ScrollView scrollView)
            {
                TransactionGroup group = MainGrid.Children[item.GroupIndex] as TransactionGroup;
                // Item top in scroll content coordinates, built from this view's, the group's and
                // the item's offsets.
                double position = this.Y + group.Y + item.Y;
                // Called on each animation tick with the interpolated Y position; each jump is
                // unanimated, and the Animate call supplies the smoothing.
                Action<double> updateProgress = input =>
                {
                    scrollView.ScrollToAsync(0, input, false);
                };
                uint animationLength = 1000;
                double scrollViewBottomPosition = scrollView.Height + scrollView.ScrollY;
                if (position + 175 > scrollViewBottomPosition)
                {
                    double startScrollYPosition = scrollView.ScrollY;
                    double maxScrollYPosition = scrollView.Content.Height - scrollView.Height;
                    // Centres the band; for example, with Height 600 and position 500, the end is
                    // 500 + 87.5 - 300 = 287.5.
                    double endScrollYPosition = position + 175.0 / 2 - scrollView.Height / 2;
                    // Past the furthest scroll, the end is clamped and the animation shortened to
                    // 500 ms. For example, with content height 1000 and height 600, the maximum is
                    // 400, so an end of 587.5 becomes 487.5.
                    if (endScrollYPosition > maxScrollYPosition)
                    {
                        endScrollYPosition = maxScrollYPosition + 175.0 / 2;
                        animationLength = 500;
                    }
                    scrollView.Animate("Scroll", updateProgress, startScrollYPosition, endScrollYPosition, length: animationLength, easing: Easing.SinIn);
                }
            }
        }

        /// <summary>
        /// Jumps to the top without animation; used before each full rebuild or clear.
        /// </summary>
        public void ResetScrollView()
        {
            if (MainScrollView is ScrollView scrollView)
            {
                scrollView.ScrollToAsync(0, 0, false);
            }
        }

        bool _isExpanding;
        /// <summary>
        /// Test-and-set handed to groups as CheckOtherExpandingFlag. The first call returns false
        /// and raises the flag; later calls return true until ResetFlag lowers it.
        /// </summary>
        public bool IsExpanding()
        {
            if (!_isExpanding)
            {
                _isExpanding = true;
                return false;
            }
            return _isExpanding;
        }

        public void ResetFlag()
        {
            _isExpanding = false;
        }
        
    }
}
