/*
 * Holds the bindable state of a transaction-history filter: two transaction-kind flags, three
 * preset period flags, a from/to date pair with minimum and maximum bounds for each date, and two
 * ColorLineEntry references. Each setter stores the value and raises OnPropertyChanged with the
 * property's own name so bound views refresh. No setter validates its value or touches another
 * property. Nothing here links the flags to the dates, so whatever applies the filter must read
 * and combine them itself.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.ViewModels.Base;
using System;
using Xamarin.Forms;

using BrasaRex.Views.Custom;

namespace BrasaRex.ViewModels.TravelCard.History
{
    public class HistoryFilterViewModel : ViewModelBase
    {
        private bool _IsCheckFxBuySale;
        public bool IsCheckFxBuySale
        {
            get { return _IsCheckFxBuySale; }
            set
            {
                _IsCheckFxBuySale = value;
                OnPropertyChanged("IsCheckFxBuySale");
            }
        }

        private bool _IsCheckCardSpending;
        public bool IsCheckCardSpending
        {
            get { return _IsCheckCardSpending; }
            set
            {
                _IsCheckCardSpending = value;
                OnPropertyChanged("IsCheckCardSpending");
            }
        }

        /// <summary>
        /// The three period flags are independent: setting one does not clear the others, so
        /// several can be true at once unless the caller resets them.
        /// </summary>
        private bool _IsLast1Month;
        public bool IsLast1Month
        {
            get { return _IsLast1Month; }
            set
            {
                _IsLast1Month = value;
                OnPropertyChanged("IsLast1Month");
            }
        }

        private bool _IsLast3Month;
        public bool IsLast3Month
        {
            get { return _IsLast3Month; }
            set
            {
                _IsLast3Month = value;
                OnPropertyChanged("IsLast3Month");
            }
        }

        private bool _IsLast6Month;
        public bool IsLast6Month
        {
            get { return _IsLast6Month; }
            set
            {
                _IsLast6Month = value;
                OnPropertyChanged("IsLast6Month");
            }
        }

        /// <summary>
        /// Nullable, so an unset date stays null instead of DateTime.MinValue; FromDate and ToDate
        /// are not checked against each other or against their bounds here.
        /// </summary>
        private DateTime? _FromDate;
        public DateTime? FromDate
        {
            get { return _FromDate; }
            set
            {
                _FromDate = value;
                OnPropertyChanged("FromDate");
            }
        }

        private DateTime? _ToDate;
        public DateTime? ToDate
        {
            get { return _ToDate; }
            set
            {
                _ToDate = value;
                OnPropertyChanged("ToDate");
            }
        }

        /// <summary>
        /// Bounds for the date entries; assigning one only notifies the view and does not clamp
        /// FromDate or ToDate.
        /// </summary>
        private DateTime? _maxFromDate;
        public DateTime? MaxFromDate
        {
            get { return _maxFromDate; }
            set
            {
                _maxFromDate = value;
                OnPropertyChanged("MaxFromDate");
            }
        }

        private DateTime? _minFromDate;
        public DateTime? MinFromDate
        {
            get { return _minFromDate; }
            set
            {
                _minFromDate = value;
                OnPropertyChanged("MinFromDate");
            }
        }

        private DateTime? _maxToDate;
        public DateTime? MaxToDate
        {
            get { return _maxToDate; }
            set
            {
                _maxToDate = value;
                OnPropertyChanged("MaxToDate");
            }
        }

        private DateTime? _minToDate;
        public DateTime? MinToDate
        {
            get { return _minToDate; }
            set
            {
                _minToDate = value;
                OnPropertyChanged("MinToDate");
            }
        }

        /// <summary>
        /// These hold ColorLineEntry view objects, not colour values; setting one replaces the
        /// reference and notifies bindings.
        /// </summary>
        private ColorLineEntry _fromDateColor;
        public ColorLineEntry FromDateColor
        {
            get { return _fromDateColor; }
            set
            {
                _fromDateColor = value;
                OnPropertyChanged("FromDateColor");
            }
        }

        private ColorLineEntry _toDateColor;
        public ColorLineEntry ToDateColor
        {
            get { return _toDateColor; }
            set
            {
                _toDateColor = value;
                OnPropertyChanged("ToDateColor");
            }
        }
        /// <summary>
        /// Passes null to the base constructor and sets nothing, so every bool starts false and
        /// every date and entry reference starts null.
        /// </summary>
        public HistoryFilterViewModel() : base(null)
        {
        }

    }
}
