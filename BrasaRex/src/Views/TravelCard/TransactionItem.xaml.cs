/*
 * Displays one travel-card transaction history row that can expand to show an exchange rate and
 * THB amount beneath it. Setting Transaction, directly or through the bindable property, runs
 * SetData, which picks the row title from the transaction type, formats signed amounts and
 * re-applies the expanded layout if the row is already open. A tap calls Expand or Collapse, which
 * change the ExpandGrid height and the BottomLine offset, animated together when the animation
 * service allows it. The owning list coordinates rows through the Tapped, Scroll,
 * CheckOtherExpandingFlag and ResetExpandingFlag delegates.
 */
using BrasaRex.Services;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{

    public partial class TransactionItem : ContentView
    {
        public static readonly BindableProperty TransactionProperty = BindableProperty.Create(nameof(Transaction), typeof(TransactionHistoryEntity), typeof(TransactionItem), default(TransactionHistoryEntity), BindingMode.OneWay, propertyChanged: TransactionPropertyChanged);
        TransactionHistoryEntity _trasaction = null;
        /// <summary>
        /// When the bound value becomes null, the old value is assigned again, so the row redraws
        /// its previous transaction instead of being cleared.
        /// </summary>
        static void TransactionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            TransactionItem control = bindable as TransactionItem;
            if (control is object)
            {
                var oldData = oldValue as TransactionHistoryEntity;
                var newData = newValue as TransactionHistoryEntity;
                if (newData is object) control.Transaction = newData;
                else control.Transaction = oldData;
            }
        }

        public TransactionHistoryEntity Transaction
        {
            get { return _trasaction; }
            // SetData runs before the change notification and reads the transaction's fields
            // without null checks, so the assigned value must not be null.
            set
            {
                _trasaction = value;
                SetData();
                OnPropertyChanged(nameof(Transaction));
            }
        }
        /// <summary>
        /// When this returns true, Expand waits one animation duration before opening the row.
        /// </summary>
        public Func<TransactionItem, bool> Tapped;
        public Action<TransactionItem> Scroll;
        /// <summary>
        /// When this returns true, Expand returns at once and the row stays collapsed.
        /// </summary>
        public Func<bool> CheckOtherExpandingFlag;
        public Action ResetExpandingFlag;
        bool _isFirstRow;
        bool _isTHB;
        bool _isExpandable;
        /// <summary>
        /// An ItemIndex of 1 marks the first row, which SetData lays out with its own margins.
        /// </summary>
        public int ItemIndex;
        public int GroupIndex;
        public bool IsExpanded { get; private set; }

        public TransactionItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Picks the title by TranType: Buy_Sell rows use buy or sell wording for foreign currency
        /// and top-up or transfer-out wording for THB, chosen by the sign of TranCCYAmount.
        /// Spending and e-commerce rows show merchant name and city, or whichever one is present.
        /// </summary>
        void SetData()
        {
            _isTHB = (Transaction.TranCCY == "THB");
            _isFirstRow = (ItemIndex == 1);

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
                if (Transaction.MerchantName.IsNullOrEmptyOrWhiteSpace())
                {
                    TranName.Text = Transaction.MerchantCity;
                }
                else if (Transaction.MerchantCity.IsNullOrEmptyOrWhiteSpace())
                {
                    TranName.Text = _trasaction.MerchantName;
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
                // Any other type looks up a resource key built from its enum name in lower case,
                // so a member named Abc reads "transaction_abc".
                TranName.Text = TravelCardResources.ResourceManager.GetString("transaction_" + Transaction.TranType.ToString().ToLower());
            }

            // The THB amount's sign is "+" if either amount is zero or positive, and "-" only when
            // both are negative. The currency amount's sign follows the amount it shows.
            string sign = (Transaction.TranCCYAmount >= 0 || Transaction.TranTHBAmount >= 0 ? "+" : "-");
            // THB rows show the THB amount, others the currency amount; for example TranCCYAmount
            // -12.5 gives ccySign "-", amount 12.5 and the text "- 12.50" with two decimals in the
            // current culture.
            decimal amount = _isTHB ? Transaction.TranTHBAmount : Transaction.TranCCYAmount;
            string ccySign = (amount >= 0 ? "+" : "-");
            decimal thbAmount = Transaction.TranTHBAmount;
            if (amount < 0) amount *= -1;
            if (thbAmount < 0) thbAmount *= -1;
            TranCcyAmount.Text = string.Format(ccySign + " {0:N2}", amount);
            TranCcy.Text = Transaction.TranCCY;
            TranDate.Text = Transaction.TranDate.ToDateStringFormat(0, false);
            TranChannel.Text = Enum.GetName(typeof(TVCChannelEnum), Transaction.TranChannel);
            // RateExponent sets the decimal places; an exponent of 4 formats a rate of 33.1234567
            // as "33.1235".
            string rate = string.Format("{0:N" + Transaction.RateExponent.ToString() + "}", Transaction.TranRate);
            TranRate.Text = string.Format(TravelCardResources.transaction_history_rate, Transaction.TranCCY, rate);
            TranAmount.Text = string.Format(TravelCardResources.transaction_history_thb_amount, sign, thbAmount);

            if (_isFirstRow)
            {
                TranName.Margin = new Thickness(20, 0, 0, 0);
                TranCcyAmount.Margin = new Thickness(0, 0, 0, 0);
                TranCcy.Margin = new Thickness(5, 2, 20, 0);
            }
            BottomLine.TranslationX = 20;
            MainGrid.BackgroundColor = _white;
            ExpandGrid.BackgroundColor = _gray;
            TopLine.IsVisible = IsExpanded;
            // A row that is already open is re-laid out without animation, which skips Tapped and
            // Scroll but still honours CheckOtherExpandingFlag.
            if (IsExpanded)
            {
                Expand(false);
            }
        }
        Color _white = Color.FromRgb(255, 255, 255);
        Color _gray = Color.FromRgb(248, 248, 248);
        /// <summary>
        /// Used both as the animation length and as the delay, in milliseconds, that callers wait
        /// for it.
        /// </summary>
        uint _animationSpeed = 250;
        public void OnClicked(object sender, EventArgs args)
        {
            if (_isTHB || _isExpandable)
                return;

            if (!IsExpanded) Expand();
            else Collapse();
        }
        /// <summary>
        /// Opens the row; animate is false only when SetData restores an expanded row.
        /// </summary>
        public async Task Expand(bool animate = true)
        {
            if (CheckOtherExpandingFlag is object)
            {
                if (CheckOtherExpandingFlag.Invoke()) return;
            }
            if (animate && Tapped is object)
            {
                if (Tapped.Invoke(this))
                {
                    await Task.Delay((int)_animationSpeed);
                }
            }
            // IsExpanded is set before the layout changes, so the visibility updates below read
            // the new state.
            IsExpanded = true;
            // The animated path grows ExpandGrid from 0 to 100 and slides BottomLine from 20 to 0;
            // the other path jumps straight to those end values.
            if (animate && DependencyService.Get<IAnimationService>().IsAnimationEnabled())
            {
                ExpandGridAnimate(0, 100, 20, 0);
            }
            else
            {
                ExpandGrid.HeightRequest = 100;
                BottomLine.TranslationX = 0;
            }
            if (!_isTHB && !_isExpandable)
            {
                TranRate.IsVisible = IsExpanded;
                TranAmount.IsVisible = IsExpanded;
            }
            _ = Y;
            // Scroll is raised only for user-driven expansion, so redrawing an open row does not
            // move the list.
            if (animate)
            {
                Scroll?.Invoke(this);
            }
            // The flag is reset only after the animation time has passed, giving the expansion
            // that long to finish.
            if (ResetExpandingFlag is object)
            {
                await Task.Delay((int)_animationSpeed);
                ResetExpandingFlag.Invoke();
            }
        }
        /// <summary>
        /// Reverses Expand: ExpandGrid shrinks from 100 to 0 and BottomLine returns to 20, then the
        /// method waits the animation length so an awaiting caller resumes once it has had time to
        /// finish.
        /// </summary>
        public async Task Collapse()
        {
            IsExpanded = false;
            MainGrid.BackgroundColor = _white;
            MainGrid.Margin = new Thickness(0, 0, 0, 0);
            if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
            {
                ExpandGridAnimate(100, 0, 0, 20);
            }
            else
            {
                ExpandGrid.HeightRequest = 0;
                BottomLine.TranslationX = 20;
            }
            await Task.Delay((int)_animationSpeed);
        }

        /// <summary>
        /// Combines the BottomLine and ExpandGrid animations over the same full span, so both run
        /// in step with linear easing.
        /// </summary>
        public void ExpandGridAnimate(double startingHeight, double endingHeight, double startingWidth, double endingWidth)
        {
            Animation aniwidth = new Animation(input => { BottomLine.TranslationX = input; }, startingWidth, endingWidth, Easing.Linear);
            Animation anilenght = new Animation(input => { ExpandGrid.HeightRequest = input; }, startingHeight, endingHeight, Easing.Linear);
            Animation mainAnimtion = new Animation();
            mainAnimtion.Add(0, 1, aniwidth);
            mainAnimtion.Add(0, 1, anilenght);
            // Runs on this view with a 16 ms frame rate over _animationSpeed milliseconds.
            mainAnimtion.Commit(this, "ExpandGridAnimate", 16, _animationSpeed, Easing.Linear);
        }
    }
}
