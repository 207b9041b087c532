/*
 * Holds one postal address as nine string properties that a bound view can observe. Each setter
 * stores the new value in its backing field and then calls the inherited OnPropertyChanged with
 * the property's own name, so bindings re-read it. No setter compares the old and new values, so
 * assigning the same string again still raises a change notification. No value is validated or
 * trimmed.
 */
using BrasaRex.ViewModels.Base;
using System.Runtime.CompilerServices;

namespace BrasaRex.DTO.TravelCard
{
    public class AddressEntity : ViewModelBase
    {
        /// <summary>
        /// Backing fields start as null, so a new address reports null for every part until
        /// something assigns it.
        /// </summary>
        private string _number;
        private string _group;
        private string _village;
        private string _alley;
        private string _road;
        private string _province;
        private string _district;
        private string _subDistrict;
        private string _zipCode;

        /// <summary>
        /// Calls the ViewModelBase constructor with null; the entity takes no argument of its own.
        /// </summary>
        public AddressEntity() : base(null)
        {
        }

        public string Number
        {
            get { return _number; }
            // The field is written before the notification, so a listener that reads Number in its
            // handler already sees the new value; the other eight setters keep the same order.
            set
            {
                _number = value;
                OnPropertyChanged(nameof(Number));
            }
        }

        public string Group
        {
            get { return _group; }
            set
            {
                _group = value;
                OnPropertyChanged(nameof(Group));
            }
        }

        public string Village
        {
            get { return _village; }
            set
            {
                _village = value;
                OnPropertyChanged(nameof(Village));
            }
        }

        public string Alley
        {
            get { return _alley; }
            set
            {
                _alley = value;
                OnPropertyChanged(nameof(Alley));
            }
        }

        public string Road
        {
            get { return _road; }
            set
            {
                _road = value;
                OnPropertyChanged(nameof(Road));
            }
        }

        public string Province
        {
            get { return _province; }
            set
            {
                _province = value;
                OnPropertyChanged(nameof(Province));
            }
        }

        public string District
        {
            get { return _district; }
            set
            {
                _district = value;
                OnPropertyChanged(nameof(District));
            }
        }

        public string SubDistrict
        {
            get { return _subDistrict; }
            set
            {
                _subDistrict = value;
                OnPropertyChanged(nameof(SubDistrict));
            }
        }

        public string ZipCode
        {
            get { return _zipCode; }
            set
            {
                _zipCode = value;
                OnPropertyChanged(nameof(ZipCode));
            }
        }
    }
}
