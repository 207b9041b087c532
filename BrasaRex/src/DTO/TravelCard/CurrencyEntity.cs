/*
 * Bindable row for one currency. The flag path, balance, code and bid and ask rates raise
 * OnPropertyChanged from their setters. The remaining members are plain auto-properties that do
 * not notify. The buy and sell commands are assigned by whoever builds the row.
 */
using BrasaRex.ViewModels.Base;
using System.Windows.Input;
using Xamarin.Forms;

namespace BrasaRex.DTO.TravelCard
{
    public class CurrencyEntity : ViewModelBase
    {
        private string _flagPath;
        private decimal _balance;
        private string _ccy;
        private decimal _bidRate;
        private decimal _askRate;

        /// <summary>
        /// Passes null to the ViewModelBase constructor.
        /// </summary>
        public CurrencyEntity() : base(null)
        {
        }

        public string FlagPath
        {
            get { return _flagPath; }
            set
            {
                _flagPath = value;
                OnPropertyChanged(nameof(FlagPath));
            }
        }

        public decimal Balance
        {
            get { return _balance; }
            set
            {
                _balance = value;
                OnPropertyChanged(nameof(Balance));
            }
        }

        public string Ccy
        {
            get { return _ccy; }
            set
            {
                _ccy = value;
                OnPropertyChanged(nameof(Ccy));
            }
        }

        public decimal BidRate
        {
            get { return _bidRate; }
            set
            {
                _bidRate = value;
                OnPropertyChanged(nameof(BidRate));
            }
        }

        public decimal AskRate
        {
            get { return _askRate; }
            set
            {
                _askRate = value;
                OnPropertyChanged(nameof(AskRate));
            }
        }

        /// <summary>
        /// From here down, properties are auto-properties without notification, so a bound view
        /// does not update when they change after binding.
        /// </summary>
        public string CcyPair { get; set; }
        public int RateDPS { get; set; }
        public int AmountDPS { get; set; }
        public string Sequence { get; set; }
        public string FlagTransferPath { get; set; }

        /// <summary>
        /// Nothing in this class assigns these commands, so they stay null until the code that
        /// builds the entity sets them.
        /// </summary>
        public ICommand BuyCommand { get; set; }
        public ICommand SellCommand { get; set; }
        public string RefNo { get; set; }
        public bool IsLoadFailed { get; set; }
        public bool IsLock { get; set; }
        public bool IsLostCard { get; set; }

    }
}
