/*
 * Backs a searchable bank picker. The constructor copies the given banks into FilterVostroBanks,
 * which is what the page shows, and into a second master collection, AllVostroBank. FilterData
 * filters that master collection by case-insensitive substring match on VostroBankName and
 * replaces FilterVostroBanks with the result. IsNoData is set when nothing matches.
 */
using System;
using System.Collections.Generic;
using BrasaRex.DTO.TransferSwift;
using System.Collections.ObjectModel;
using BrasaRex.ViewModels.Base;
using Xamarin.Forms;
using System.Linq;

namespace BrasaRex.ViewModels.TransferSwift
{
    public class TransferSwiftSelectVostroBankPageViewModel : ViewModelBase
    {
        private ObservableCollection<VostroBankEntity> _allVostroBank;
        private ObservableCollection<VostroBankEntity> _filterVostroBanks;
        private ImageSource _searchIcon;
        private bool _isNoData;
        /// <summary>
        /// Raises no change notification; it is only read by FilterData.
        /// </summary>
        public ObservableCollection<VostroBankEntity> AllVostroBank
        {
            get => _allVostroBank;
            set => _allVostroBank = value;
        }
        public ObservableCollection<VostroBankEntity> FilterVostroBanks
        {
            get => _filterVostroBanks;
            set
            {
                _filterVostroBanks = value;
                OnPropertyChanged(nameof(FilterVostroBanks));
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

        public bool IsNoData
        {
            get => _isNoData;
            set
            {
                _isNoData = value;
                OnPropertyChanged(nameof(IsNoData));
            }
        }
        public TransferSwiftSelectVostroBankPageViewModel(List<VostroBankEntity> vostroBanks) : base(null)
        {
            InitializeData(vostroBanks);
        }

        private void InitializeData(List<VostroBankEntity> vostroBanks)
        {
            FilterVostroBanks = new ObservableCollection<VostroBankEntity>(vostroBanks);
            // A separate collection holding the same objects, so replacing the filtered list
            // leaves every bank available for the next search.
            AllVostroBank = new ObservableCollection<VostroBankEntity>(FilterVostroBanks);
            SearchIcon = ImageSource.FromResource("BrasaRex.Images.TransferSwift.swift_search.png");
        }

        /// <summary>
        /// Example: keyword "ban" matches "First Bank" after lowercasing. An empty keyword returns
        /// all banks and clears IsNoData, while a null keyword throws.
        /// </summary>
        public void FilterData(string keyword)
        {
            var items = AllVostroBank.Where(c => c.VostroBankName.ToLower()
                .Contains(keyword.ToLower()));
            FilterVostroBanks = new ObservableCollection<VostroBankEntity>(items);
            IsNoData = FilterVostroBanks.Count <= 0;
        }
    }
}
