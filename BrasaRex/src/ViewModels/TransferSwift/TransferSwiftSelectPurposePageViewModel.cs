/*
 * Copies the given list of transfer purposes into an ObservableCollection bound as Purpose.
 * Because it is a copy, later changes to the caller's list do not reach the view, and unlike the
 * country and bank pickers there is no search.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BrasaRex.DTO.TransferSwift;
using BrasaRex.ViewModels.Base;

namespace BrasaRex.ViewModels.TransferSwift
{
    public class TransferSwiftSelectPurposePageViewModel : ViewModelBase
    {
        private ObservableCollection<TransferObjectiveSwiftEntity> _purpose;
        #region bind & load data
        public ObservableCollection<TransferObjectiveSwiftEntity> Purpose
        {
            get => _purpose;
            set
            {
                _purpose = value;
                OnPropertyChanged(nameof(Purpose));
            }
        }
        #endregion

        public TransferSwiftSelectPurposePageViewModel(List<TransferObjectiveSwiftEntity> purposes) : base(null)
        {
            Purpose = new ObservableCollection<TransferObjectiveSwiftEntity>(purposes);
        }
    }
}
