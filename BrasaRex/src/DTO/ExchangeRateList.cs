/*
 * Wraps ExchangeRateEntity rows on TotalRecords; the constructor creates an empty list, so
 * ExchangeRate is non-null unless a caller sets null.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class ExchangeRateList : TotalRecords
    {
        private List<ExchangeRateEntity> _exchangeRate;

        public ExchangeRateList()
        {
            _exchangeRate = new List<ExchangeRateEntity>();
        }
        public List<ExchangeRateEntity> ExchangeRate
        {
            get { return _exchangeRate; }
            set { _exchangeRate = value; }
        }
    }
}
