/*
 * One tab of a currency bar: its flag image, currency code and selected state. Each setter stores
 * the value and then raises OnPropertyChanged, so bindings refresh.
 */
using BrasaRex.ViewModels.Base;
using Xamarin.Forms;

namespace BrasaRex.DTO.TravelCard
{
    public class CurrencyTabbedBarEntity : ViewModelBase
    {
        private ImageSource _ccyFlagPath;
        private string _ccy;
        private bool _isSelected;

        public CurrencyTabbedBarEntity() : base(null)
        {
        }

        public ImageSource CcyFlagPath
        {
            get { return _ccyFlagPath; }
            set
            {
                _ccyFlagPath = value;
                OnPropertyChanged(nameof(CcyFlagPath));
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

        /// <summary>
        /// Each tab holds its own flag; nothing here clears IsSelected on other tabs when this one
        /// is set.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }
    }
}
