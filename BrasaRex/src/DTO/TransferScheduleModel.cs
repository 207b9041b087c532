using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BrasaRex.DTO
{
    /// <summary>
    /// When a transfer runs: now, once on StartDate, or recurring from StartDate to EndDate on the
    /// given weekday (WeeklyDate) or day of month (MonthlyDate). Every change is raised through
    /// PropertyChanged, which the schedule pickers listen to.
    /// </summary>
    public class TransferScheduleModel : INotifyPropertyChanged
    {
        private RecurringType _recurringType;
        private DateTime _startDate;
        private DateTime _endDate;
        private int _weeklyDate;
        private int _monthlyDate;

        public event PropertyChangedEventHandler PropertyChanged;

        public RecurringType RecurringType
        {
            get { return _recurringType; }
            set { _recurringType = value; OnPropertyChanged(nameof(RecurringType)); }
        }

        public DateTime StartDate
        {
            get { return _startDate; }
            set { _startDate = value; OnPropertyChanged(nameof(StartDate)); }
        }

        public DateTime EndDate
        {
            get { return _endDate; }
            set { _endDate = value; OnPropertyChanged(nameof(EndDate)); }
        }

        public int WeeklyDate
        {
            get { return _weeklyDate; }
            set { _weeklyDate = value; OnPropertyChanged(nameof(WeeklyDate)); }
        }

        public int MonthlyDate
        {
            get { return _monthlyDate; }
            set { _monthlyDate = value; OnPropertyChanged(nameof(MonthlyDate)); }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
