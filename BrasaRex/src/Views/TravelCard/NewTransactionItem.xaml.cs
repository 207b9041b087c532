/*
 * A list row that shows one travel-card transaction and opens or closes a detail strip under it.
 * Assigning Transaction, directly or through its bindable property, runs SetData, which picks a
 * label from the type and currency, formats the signed amounts, the rate and the date, and sets
 * the _isTHB and _isExpandable flags. A tap in OnClicked or a bound value flips IsExpanded, and
 * its change handler calls Expand or Collapse, but only after SetData has set IsInitialized.
 * Expand first lets the host scroll and react through ScrollToCenter and SetExpandedRow, then
 * opens ExpandGrid; Collapse closes it, both through ExpandGridAnimate or direct layout values.
 */
using Newtonsoft.Json;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewTransactionItem : ContentView
    {
        /// <summary>
        /// Its change handler copies the new value into Transaction, whose setter runs SetData; a
        /// null value puts the previous transaction back instead.
        /// </summary>
        public static readonly BindableProperty TransactionProperty = BindableProperty.Create(nameof(Transaction), typeof(TransactionHistoryEntity), typeof(NewTransactionItem), null, BindingMode.TwoWay, propertyChanged: TransactionPropertyChanged);
        public static readonly BindableProperty TransactionMonthProperty = BindableProperty.Create(nameof(TransactionMonth), typeof(string), typeof(NewTransactionItem), null, BindingMode.TwoWay, propertyChanged: TransactionMonthPropertyChanged);
        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(NewTransactionItem), false, BindingMode.OneWay, propertyChanged: IsExpandedPropertyChanged);
        /// <summary>
        /// Host-supplied callback that Expand calls with the current transaction; a true result
        /// makes Expand wait one animation period before opening.
        /// </summary>
        public static readonly BindableProperty SetExpandedRowProperty = BindableProperty.Create(nameof(SetExpandedRow), typeof(Func<TransactionHistoryEntity, bool>), typeof(NewTransactionItem), null, BindingMode.OneWay, propertyChanged: SetExpandedRowPropertyChanged);

        public NewTransactionItem()
        {
            InitializeComponent();
        }

        private TransactionHistoryEntity _transaction;
        /// <summary>
        /// Every assignment runs SetData, which reads the value without a null check, so the value
        /// must be non-null.
        /// </summary>
        public TransactionHistoryEntity Transaction
        {
            get => _transaction;
            set
            {
                _transaction = value;
                SetData();
            }
        }

        private static void TransactionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is NewTransactionItem transactionItem)
            {
                TransactionHistoryEntity oldTransaction = oldValue as TransactionHistoryEntity;
                TransactionHistoryEntity newTransaction = newValue as TransactionHistoryEntity;

                // Assigning Transaction already runs SetData, so the call after it runs SetData a
                // second time.
                if (newTransaction != null)
                {
                    transactionItem.Transaction = newTransaction;
                    transactionItem.SetData();
                }
                else
                {
                    transactionItem.Transaction = oldTransaction;
                }
            }
        }

        private string _transactionMonth;
        public string TransactionMonth
        {
            get => _transactionMonth;
            set
            {
                _transactionMonth = value;
            }
        }

        private static void TransactionMonthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is NewTransactionItem transactionItem)
            {
                transactionItem.TransactionMonth = newValue as string;
            }
        }

        /// <summary>
        /// Raised by an animated Expand with MainGrid's coordinate, so the host can scroll the row
        /// toward the centre.
        /// </summary>
        public event Action<NewTransactionItem, Point> ScrollToCenter;

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        private static void IsExpandedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is NewTransactionItem transactionItem && newValue is bool isExpanded)
            {
                // On the first SetData, IsInitialized is still false when IsExpanded is set, so
                // that assignment does not animate; on later SetData calls it does.
                if (transactionItem.IsInitialized)
                {
                    // Writes the value the property already holds, and SetValue raises no change
                    // for an equal value, so this does not recurse.
                    transactionItem.IsExpanded = isExpanded;

                    // Expand runs only for an expanded row with _isExpandable false; every other
                    // case, including an expanded row with _isExpandable true, collapses. The
                    // returned task is not awaited.
                    if (transactionItem.IsExpanded && !transactionItem._isExpandable)
                    {
                        transactionItem.Expand(true);
                    }
                    else
                    {
                        transactionItem.Collapse();
                    }
                }
            }
        }

        public Func<TransactionHistoryEntity, bool> SetExpandedRow
        {
            get => (Func<TransactionHistoryEntity, bool>)GetValue(SetExpandedRowProperty);
            set => SetValue(SetExpandedRowProperty, value);
        }

        private static void SetExpandedRowPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is NewTransactionItem transactionItem)
            {
                if (newValue is Func<TransactionHistoryEntity, bool> function)
                {
                    transactionItem.SetExpandedRow = function;
                }
            }
        }

        /// <summary>
        /// Set at the end of SetData and read by IsExpandedPropertyChanged to ignore earlier
        /// changes.
        /// </summary>
        public bool IsInitialized { get; set; }

        private void SetData()
        {
            // Header rows leave the labels, flags and IsInitialized as they were.
            if (Transaction.IsHeader)
            {
                return;
            }

            IsExpanded = Transaction.IsExpanded;

            // Exact, case-sensitive match on the currency code.
            _isTHB = Transaction.TranCCY == "THB";
            _isExpandable = false;

            // Only Buy_Sell leaves _isExpandable false. For example, TranCCY "USD" with
            // TranCCYAmount -50 gets the sell label, while "THB" with 200 gets the top-up label.
            if (Transaction.TranType == TransactionDisplayType.Buy_Sell)
            {
                if (!_isTHB)
                {
                    if (Transaction.TranCCYAmount >= 0)
                    {
                        TranName.Text = TravelCardResources.transaction_history_buy;
                    }
                    else
                    {
                        TranName.Text = TravelCardResources.transaction_history_sell;
                    }
                }
                else
                {
                    if (Transaction.TranCCYAmount >= 0)
                    {
                        TranName.Text = TravelCardResources.transaction_history_topup;
                    }
                    else
                    {
                        TranName.Text = TravelCardResources.transaction_history_transfer_out;
                    }
                }
            }
            else if (Transaction.TranType == TransactionDisplayType.Spending_Withdrawal || Transaction.TranType == TransactionDisplayType.ECommerce)
            {
                _isExpandable = true;

                // A blank merchant name shows the city alone, even if the city is blank too. A
                // blank city shows the name alone. Otherwise both go into the resource format.
                if (Transaction.MerchantName.IsNullOrEmptyOrWhiteSpace())
                {
                    TranName.Text = Transaction.MerchantCity;
                }
                else if (Transaction.MerchantCity.IsNullOrEmptyOrWhiteSpace())
                {
                    TranName.Text = _transaction.MerchantName;
                }
                else
                {
                    TranName.Text = string.Format(TravelCardResources.transaction_history_spending_withdrawal, Transaction.MerchantName, Transaction.MerchantCity);
                }
            }
            else if (Transaction.TranType == TransactionDisplayType.Refund)
            {
                _isExpandable = true;
                TranName.Text = TravelCardResources.transaction_history_refund;
            }
            else if (Transaction.TranType == TransactionDisplayType.Fast_Fund)
            {
                _isExpandable = true;
                TranName.Text = TravelCardResources.transaction_history_fast_fund;
            }
            else
            {
                _isExpandable = true;
                // The resource key is "transaction_" plus the lowercased enum member name;
                // ResourceManager.GetString returns null when no such key exists.
                TranName.Text = TravelCardResources.ResourceManager.GetString("transaction_" + Transaction.TranType.ToString().ToLower());
            }

            // The THB amount's sign is "+" when either the currency or the THB amount is
            // non-negative; the main amount's sign follows that amount. Both values below are
            // shown as magnitudes.
            string amountCurrencySign = Transaction.TranCCYAmount >= 0 || Transaction.TranTHBAmount >= 0 ? "+" : "-";


            // THB rows show the THB amount as the main figure. For example, TranCCY "USD" with
            // TranCCYAmount -20.5 gives the sign "-" and the text "- 20.50".
            decimal tranCcyAmount = _isTHB ? Transaction.TranTHBAmount : Transaction.TranCCYAmount;
            string tranCcySign = tranCcyAmount >= 0 ? "+" : "-";
            decimal tranTHBAmount = Transaction.TranTHBAmount;
            if (tranCcyAmount < 0)
            {
                tranCcyAmount *= -1;
            }
            if (tranTHBAmount < 0)
            {
                tranTHBAmount *= -1;
            }

            TranCcyAmount.Text = string.Format(tranCcySign + " {0:N2}", tranCcyAmount);
            TranCcy.Text = Transaction.TranCCY;
            TranDate.Text = Transaction.TranDate.ToDateStringFormat();
            TranChannel.Text = Enum.GetName(typeof(TVCChannelEnum), Transaction.TranChannel);


            // Builds a format such as "{0:N4}" when RateExponent is 4, so the rate shows that many
            // decimals.
            var rateFormat = $"{{0:N{Transaction.RateExponent}}}";
            string formattedRate = string.Format(rateFormat, Transaction.TranRate);

            TranRate.Text = string.Format(TravelCardResources.transaction_history_rate, Transaction.TranCCY, formattedRate);
            // The THB figure is a magnitude here, and its sign comes from amountCurrencySign.
            TranAmount.Text = string.Format(TravelCardResources.transaction_history_thb_amount, amountCurrencySign, tranTHBAmount);


            if (_isFirstRow)
            {
                this.TranName.Margin = new Thickness(20, 0, 0, 0);
                this.TranCcyAmount.Margin = new Thickness(0, 0, 0, 0);
                this.TranCcy.Margin = new Thickness(5, 2, 20, 0);
            }

            MainGrid.BackgroundColor = _white;
            ExpandGrid.BackgroundColor = _gray;

            // Gives the same open layout as the non-animated branch of Expand, without raising any
            // events.
            if (IsExpanded && !_isExpandable)
            {
                this.ExpandGrid.HeightRequest = 100;
                this.BottomLine.Margin = expandedLineMargin;
            }

            IsInitialized = true;
        }

        private bool _isFirstRow;
        /// <summary>
        /// Taps do nothing on THB rows and on rows with _isExpandable set. Otherwise flipping
        /// IsExpanded lets its change handler expand or collapse the row.
        /// </summary>
        public async void OnClicked(object sender, EventArgs args)
        {
            if (_isTHB || _isExpandable)
            {
                return;
            }

            IsExpanded = !IsExpanded;
        }

        private bool _isTHB;
        private bool _isExpandable;

        /// <summary>
        /// With animate true, the host is told first (scroll, then SetExpandedRow), then the grid
        /// opens to height 100. With animate false, both host calls and the delay are skipped.
        /// </summary>
        public async Task Expand(bool animate = true) 
        {
            if (animate)
            {
                var pos = this.MainGrid.GetCoordinate();
                // Scroll To
                ScrollToCenter?.Invoke(this, pos);
                // The result is a nullable bool, null when no callback is set, so only an explicit
                // true causes the 250 ms wait.
                var ret = SetExpandedRow?.Invoke(this.Transaction);
                if (ret != null && ret.Value)
                {
                    await Task.Delay((int)this._animationSpeed);
                }
            }

            // Animation needs both the animate flag and the platform animation service; otherwise
            // the final layout values are set at once.
            if (animate && DependencyService.Get<IAnimationService>().IsAnimationEnabled())
            {
                ExpandGridAnimate(0, 100, 20, 0);
            }
            else
            {
                this.ExpandGrid.HeightRequest = 100;
                this.BottomLine.Margin = expandedLineMargin;
            }

            // The rate and THB-amount labels follow IsExpanded only on non-THB rows with
            // _isExpandable false.
            if (!_isTHB && !_isExpandable)
            {
                this.TranRate.IsVisible = IsExpanded;
                this.TranAmount.IsVisible = IsExpanded;
            }
        }

        private Color _white = Color.FromRgb(255, 255, 255);
        private Color _gray = Color.FromRgb(248, 248, 248);
        /// <summary>
        /// Length in milliseconds of the grid animation and of the waits in Expand and Collapse.
        /// </summary>
        private readonly uint _animationSpeed = 250;
        /// <summary>
        /// Collapsed rows indent the bottom line by 20; expanded rows run it flush left.
        /// </summary>
        private readonly Thickness collaspedLineMargin = new Thickness(20, 15, 0, 0);
        private readonly Thickness expandedLineMargin = new Thickness(0, 15, 0, 0);

        /// <summary>
        /// Resets MainGrid's colour and margin, then closes the grid. It always waits 250 ms, even
        /// when the layout was set instantly, so an awaiting caller resumes after the close would
        /// have finished.
        /// </summary>
        public async Task Collapse()
        {
            this.MainGrid.BackgroundColor = _white;
            this.MainGrid.Margin = new Thickness(0, 0, 0, 0);

            if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
            {
                ExpandGridAnimate(100, 0, 0, 20);
            }
            else
            {
                this.ExpandGrid.HeightRequest = 0;
                this.BottomLine.Margin = collaspedLineMargin;
            }

            await Task.Delay((int)this._animationSpeed);
        }

        /// <summary>
        /// Runs the grid height and the bottom line's left margin together over _animationSpeed ms,
        /// with a 16 ms frame rate. Expanding goes from height 0 to 100 and margin 20 to 0;
        /// collapsing reverses both.
        /// </summary>
        public void ExpandGridAnimate(double startingHeight, double endingHeight, double startingWidth, double endingWidth)
        {
            var lineAnimation = new Animation((input) =>
            {
                // The margin is built with startingWidth and its Left is then replaced by the
                // interpolated value; the top margin stays at 15.
                BottomLine.Margin = new Thickness(startingWidth, 15, 0, 0) { Left = input };
            }, startingWidth, endingWidth);

            var heightAnimation = new Animation((input) =>
            {
                ExpandGrid.HeightRequest = input;
            }, startingHeight, endingHeight);


            // Both child animations span 0 to 1, so they run side by side for the whole duration.
            var parentAnimation = new Animation
            {
                {0,1, lineAnimation },
                {0,1, heightAnimation },
            };

            parentAnimation.Commit(this, "ExpandGridAnimate", 16, _animationSpeed);
        }
    }
}
