/*
 * Backs a searchable country picker. The constructor prepares each country's flag image and
 * display name, then keeps a master copy in AllCountry while FilterCountries holds what the page
 * shows. FilterData rebuilds FilterCountries from AllCountry by case-insensitive substring match
 * and sets IsNoData when nothing matches. Only properties whose setters call OnPropertyChanged
 * refresh the view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using BrasaRex.DTO.TransferSwift;
using BrasaRex.ViewModels.Base;

namespace BrasaRex.ViewModels.TransferSwift
{
    public class TransferSwiftSelectCountryPageViewModel : ViewModelBase
    {
        private ObservableCollection<CountrySwiftEntity> _allCountry;
        private ObservableCollection<CountrySwiftEntity> _filterCountries;
        private ImageSource _searchIcon;
        private string _pageHeader;
        private bool _isNoData;
        #region bind & load data
        /// <summary>
        /// Raises no change notification; it is set once during initialization and afterwards only
        /// read by FilterData.
        /// </summary>
        public ObservableCollection<CountrySwiftEntity> AllCountry { get => _allCountry; set => _allCountry = value; }
        public ObservableCollection<CountrySwiftEntity> FilterCountries
        {
            get => _filterCountries;
            set
            {
                _filterCountries = value;
                OnPropertyChanged(nameof(FilterCountries));
            }
        }
        public ImageSource SearchIcon
        {
            get => _searchIcon;
            set
            {
                _searchIcon = value;
                OnPropertyChanged(nameof(SearchIcon));
            }
        }
        public string PageHeader
        {
            get => _pageHeader;
            set
            {
                _pageHeader = value;
                OnPropertyChanged(nameof(PageHeader));
            }
        }

        public bool IsNoData
        {
            get => _isNoData;
            set
            {
                _isNoData = value;
                OnPropertyChanged(nameof(IsNoData));
            }
        }
        #endregion

        public TransferSwiftSelectCountryPageViewModel(List<CountrySwiftEntity> countries, string pageHeader) : base(null)
        {
            InitializeData(countries);
            PageHeader = pageHeader;
        }

        private void InitializeData(List<CountrySwiftEntity> countries)
        {
            FilterCountries = new ObservableCollection<CountrySwiftEntity>();
            foreach (var country in countries)
            {
                // Countries without a flag path get a bundled default image. Others load from the
                // path as a URI, cached for six hours; a path that is not an absolute URI makes
                // the Uri constructor throw.
                if (country.FlagImagePath.IsNullOrEmptyOrWhiteSpace())
                {
                    country.FlagImage = ImageSource.FromResource("BrasaRex.Images.TA.defualt_Country.png");
                }
                else
                {
                    country.FlagImage = new UriImageSource
                    {
                        Uri = new Uri(country.FlagImagePath),
                        CachingEnabled = true,
                        CacheValidity = new TimeSpan(6, 0, 0),
                    };
                }

                // The whole name is replaced, not just the matched part, so a search for "united"
                // finds it. The entities are changed in place, so the caller's objects carry the
                // new image and name too.
                if (country.CountryName.Contains("U.S.A."))
                {
                    country.CountryName = "UNITED STATES";
                }

                FilterCountries.Add(country);
            }

            // Built after the loop, so both collections hold the same processed objects; because
            // they are separate collections, replacing FilterCountries never changes this master
            // list.
            AllCountry = new ObservableCollection<CountrySwiftEntity>(FilterCountries);

            SearchIcon = ImageSource.FromResource("BrasaRex.Images.TransferSwift.swift_search.png");
        }

        /// <summary>
        /// Example: keyword "bra" matches "BRAZIL" because both sides are lowercased. An empty
        /// keyword matches every country and restores the full list, while a null keyword throws.
        /// </summary>
        public void FilterData(string keyword)
        {
            var items = AllCountry.Where(c => c.CountryName.ToLower()
                .Contains(keyword.ToLower()));
            FilterCountries = new ObservableCollection<CountrySwiftEntity>(items);
            IsNoData = FilterCountries.Count <= 0;
        }
    }
}
