/*
 * Renders one month of travel card transactions. When Transactions is set, AddRows writes the
 * month heading and appends a TransactionItem to MainGrid for each entry, and UpdateItems later
 * appends further entries with continuing indices. The group copies its callbacks and GroupIndex
 * into each item only when the item is created, so they must be assigned before Transactions or
 * UpdateItems is used; later changes do not reach items already built. GetItem looks children up
 * by their position in MainGrid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard.TransactionHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionGroup : ContentView
    {
        /// <summary>
        /// Next ItemIndex to hand out; AddRows restarts it at 1, and both add methods leave it one
        /// past the last item they created.
        /// </summary>
        private int _row = 0;

        public int GroupIndex;

        public static readonly BindableProperty TransactionsProperty =
            BindableProperty.Create(nameof(Transactions), typeof(DTO.TravelCard.TransactionGroupEntity), typeof(TransactionGroup), null, defaultBindingMode: BindingMode.OneWay, propertyChanged: TransactionsPropertyChanged);

        private DTO.TravelCard.TransactionGroupEntity _transactions;
        public DTO.TravelCard.TransactionGroupEntity Transactions
        {
            get { return _transactions; }
            set
            {
                _transactions = value;
                AddRows();
                OnPropertyChanged(nameof(Transactions));
            }
        }

        static void TransactionsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as TransactionGroup;

            if (control == null)
            {
                return;
            }

            var o = oldValue as DTO.TravelCard.TransactionGroupEntity;
            var n = newValue as DTO.TravelCard.TransactionGroupEntity;

            if (n != null)
            {
                control.Transactions = n;
                return;
            }

            // A null new value reapplies the previous group, so its rows are built again from it.
            control.Transactions = o;
        }

        public Func<TransactionItem,bool> Tapped;
        public Action<TransactionItem> Scroll;
        public Func<bool> CheckOtherExpandingFlag;
        public Action ResetExpandingFlag;

        public void AddRows()
        {
            // Example: three transactions get ItemIndex 1, 2 and 3 and leave _row at 4, so a
            // following UpdateItems call with two more numbers them 4 and 5.
            _row = 1;
            Header.Text = Transactions.TransactionMonth.ToDateStringGroupStatementFormat();

            foreach (var item in Transactions.Transactions)
            {
                var itemView = new TransactionItem { ItemIndex = _row, GroupIndex = GroupIndex, Tapped = Tapped, Scroll = Scroll, CheckOtherExpandingFlag = CheckOtherExpandingFlag, ResetExpandingFlag = ResetExpandingFlag, Transaction = item, VerticalOptions = LayoutOptions.StartAndExpand };

                MainGrid.Children.Add(itemView);
                _row++;
            }
        }

        public void UpdateItems(List<DTO.TravelCard.TransactionHistoryEntity> transactions)
        {
            foreach (var item in transactions)
            {
                var itemView = new TransactionItem { ItemIndex = _row, GroupIndex = GroupIndex, Tapped = Tapped, Scroll = Scroll, CheckOtherExpandingFlag = CheckOtherExpandingFlag, ResetExpandingFlag = ResetExpandingFlag, Transaction = item, VerticalOptions = LayoutOptions.StartAndExpand };

                MainGrid.Children.Add(itemView);
                _row++;
            }
        }
        
        public TransactionItem GetItem(int index)
        {   
            // An index outside MainGrid.Children returns null instead of throwing, and so does a
            // child that is not a TransactionItem.
            if (index < 0 || MainGrid.Children.Count <= index) {
                return null;
            }

            return MainGrid.Children[index] as TransactionItem;
        }

        public TransactionGroup()
        {
            InitializeComponent();
        }
    }
}
