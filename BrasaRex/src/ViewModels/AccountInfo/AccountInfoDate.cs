/*
 * Bindable holder for one date field: a nullable picked date, its text form, a nullable date taken
 * from text, and an upper bound for picking. Each setter stores the value and always raises change
 * notification through SetProperty.
 */
using BrasaRex.ViewModels.Base;
using System;

namespace BrasaRex.ViewModels.AccountInfo
{
    public class AccountInfoDate : ExtendedBindableObject
    {
        private DateTime? date;
        private string text;
        private DateTime? textDate;
        private DateTime maxDate;

        public DateTime MaxDate
        {
            get => maxDate;
            set => SetProperty(ref maxDate, value);
        }

        public DateTime? Date
        {
            get => date;
            set => SetProperty(ref date, value);
        }

        public string Text
        {
            get => text;
            set => SetProperty(ref text, value);
        }

        public DateTime? TextDate
        {
            get => textDate;
            set => SetProperty(ref textDate, value);
        }
    }
}
