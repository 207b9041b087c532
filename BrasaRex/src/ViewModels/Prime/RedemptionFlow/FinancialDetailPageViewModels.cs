/*
 * Prepares the text, banner and banner height for a financial privilege detail page, taking an
 * InformativeDetailEntity directly rather than a wrapper. The constructor stores the entity and
 * copies either its English or its Thai fields into bindable properties by the app language. It
 * then sizes the banner from the screen width. Each setter stores the value and then raises a
 * change notification under its own property name, so bound views update as the constructor runs.
 */
using BrasaRex.ViewModels.Base;
using BrasaRex.DTO.Prime;
using BrasaRex.SAL;

namespace BrasaRex.ViewModels.Prime.RedemptionFlow
{
    public class FinancialDetailPageViewModels : ViewModelBase
    {
        /// <summary>
        /// Record passed in by the caller; only the constructor reads it.
        /// </summary>
        private InformativeDetailEntity _informativeData;
        private string _bannerImgPath;
        public string BannerImgPath
        {
            get => this._bannerImgPath;
            set
            {
                this._bannerImgPath = value;
                this.OnPropertyChanged("BannerImgPath");
            }
        }

        private string _privilegeName;
        public string PrivilegeName
        {
            get => this._privilegeName;
            set
            {
                this._privilegeName = value;
                this.OnPropertyChanged("PrivilegeName");
            }
        }

        private string _detail;
        public string Detail
        {
            get => this._detail;
            set
            {
                this._detail = value;
                this.OnPropertyChanged("Detail");
            }
        }

        private string _condition;
        public string Condition
        {
            get => this._condition;
            set
            {
                this._condition = value;
                this.OnPropertyChanged("Condition");
            }
        }

        private string _conditionName;
        public string ConditionName
        {
            get => this._conditionName;
            set
            {
                this._conditionName = value;
                this.OnPropertyChanged("ConditionName");
            }
        }

        /// <summary>
        /// The constructor leaves OutQuota at its default of false.
        /// </summary>
        private bool _outQuota;
        public bool OutQuota
        {
            get => this._outQuota;
            set
            {
                this._outQuota = value;
                this.OnPropertyChanged("OutQuota");
            }
        }

        private double _setHeight;
        public double SetHeight
        {
            get => this._setHeight;
            set
            {
                this._setHeight = value;
                this.OnPropertyChanged("SetHeight");
            }
        }

        public FinancialDetailPageViewModels(InformativeDetailEntity info) : base()
        {
            // info must be non-null, or the first field read throws and construction fails.
            this._informativeData = info;
            // Only exactly "en" picks the English fields; every other language value, null
            // included, uses Thai.
            if (PrinoMex.Current.Language == "en")
            {
                this.BannerImgPath = this._informativeData.BannerImgPathEN;
                this.PrivilegeName = this._informativeData.PrivilegeNameEN;
                this.Detail = this._informativeData.DetailEN;
                // ConditionName takes the privilege name, not a separate condition title.
                this.ConditionName = this._informativeData.PrivilegeNameEN;
                this.Condition = this._informativeData.ConditionEN;
            }
            else
            {
                this.BannerImgPath = this._informativeData.BannerImgPathTH;
                this.PrivilegeName = this._informativeData.PrivilegeNameTH;
                this.Detail = this._informativeData.DetailTH;
                this.ConditionName = this._informativeData.PrivilegeNameTH;
                this.Condition = this._informativeData.ConditionTH;
            }
            // Banner height follows screen width: 375 wide gives 375 × 0.5333… = 200.
            this.SetHeight = DeviceInfo.Current.ScreenWidth * 0.5333333333333333;
        }
    }

}
