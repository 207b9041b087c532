/*
 * Defines a favourite SWIFT beneficiary and a list wrapper that pairs these entries with the
 * members inherited from TotalRecords. Each entity property (name, account number, currency, bank
 * and country) passes its name to OnPropertyChanged on every set, even when the value is
 * unchanged. The entity has no JSON attributes, so Json.NET matches its properties by their own
 * names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BrasaRex.ViewModels.Base;

namespace BrasaRex.DTO.TransferSwift
{
    public class FavoriteSwiftEntity : ViewModelBase
    {
        /// <summary>
        /// The backing fields start null, and in this class only the public setters write them.
        /// </summary>
        private string _beneficiaryName;
        private string _beneficiaryNo;
        private string _ccy;
        private string _beneficiaryBankName;
        private string _beneficiaryCountry;

        public string BeneficiaryName
        {
            get { return _beneficiaryName; }
            set
            {
                _beneficiaryName = value;
                OnPropertyChanged("BeneficiaryName");
            }
        }

        public string BeneficiaryNo
        {
            get { return _beneficiaryNo; }
            set
            {
                _beneficiaryNo = value;
                OnPropertyChanged("BeneficiaryNo");
            }
        }

        public string Ccy
        {
            get { return _ccy; }
            set
            {
                _ccy = value;
                OnPropertyChanged("Ccy");
            }
        }

        public string BeneficiaryBankName
        {
            get { return _beneficiaryBankName; }
            set
            {
                _beneficiaryBankName = value;
                OnPropertyChanged("BeneficiaryBankName");
            }
        }

        public string BeneficiaryCountry
        {
            get { return _beneficiaryCountry; }
            set
            {
                _beneficiaryCountry = value;
                OnPropertyChanged("BeneficiaryCountry");
            }
        }
    }

    public class FavoriteSwiftList : TotalRecords
    {
        /// <summary>
        /// Starting with an empty list lets a wrapper built without entries, or read from JSON
        /// lacking the key, be enumerated without a null check.
        /// </summary>
        public FavoriteSwiftList()
        {
            FavoriteTransferSwift = new List<FavoriteSwiftEntity>();
        }
        public List<FavoriteSwiftEntity> FavoriteTransferSwift { get; set; }
    }
}
