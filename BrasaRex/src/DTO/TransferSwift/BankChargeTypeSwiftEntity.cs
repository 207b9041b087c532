/*
 * Combines a bank-charge type read from JSON (id, type, English and Thai names, order,
 * description) with selection, remark and layout state for a Xamarin.Forms view to bind. The JSON
 * members are plain auto-properties. Each UI member passes its own name to OnPropertyChanged from
 * ViewModelBase on every set, with no check that the value changed.
 */
using System;
using Newtonsoft.Json;
using BrasaRex.ViewModels.Base;
using Xamarin.Forms;
namespace BrasaRex.DTO.TransferSwift
{
    public class BankChargeTypeSwiftEntity : ViewModelBase
    {
        [JsonProperty("id")]
        public int ID { get; set; }
        [JsonProperty("type")]
        public String Type { get; set; }
        [JsonProperty("nameEN")]
        public String NameEN { get; set; }
        [JsonProperty("nameTH")]
        public String NameTH { get; set; }
        [JsonProperty("order")]
        public int Order { get; set; }
        [JsonProperty("description")]
        public String Description { get; set; }


        /// <summary>
        /// Not set in this class, so it stays null until something assigns it; its parameter type
        /// is this entity itself.
        /// </summary>
        public Command<BankChargeTypeSwiftEntity> Selected { get; set; }

        /// <summary>
        /// The backing fields start as false, null or an all-zero Thickness until their setters
        /// run.
        /// </summary>
        private bool _isSelected = false;
        private string _displayName;
        private bool _hasRemark = false;
        private string _remark;
        private Thickness _topRowMargin;
        public Thickness TopRowMargin
        {
            get { return _topRowMargin; }
            set
            {
                _topRowMargin = value;
                // The string must match the property name exactly, or the notification names a
                // property that bindings do not know.
                this.OnPropertyChanged("TopRowMargin");
            }
        }

        public bool HasRemark
        {
            get { return _hasRemark; }
            set
            {
                _hasRemark = value;
                this.OnPropertyChanged("HasRemark");
            }
        }

        public string Remark
        {
            get { return _remark; }
            set
            {
                _remark = value;
                this.OnPropertyChanged("Remark");
            }
        }


        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                this.OnPropertyChanged("IsSelected");
            }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                this.OnPropertyChanged("DisplayName");
            }
        }
    }
}
