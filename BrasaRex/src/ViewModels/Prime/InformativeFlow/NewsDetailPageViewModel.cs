/*
 * Prepares the text, banner and banner height for an informative detail page from an
 * InformativeDetail. The constructor unwraps InformativeData and copies either its English or its
 * Thai fields into bindable properties, depending on the app language. It then sizes the banner
 * from the screen width. Every setter stores its value and then raises a change notification under
 * the property's own name, so a bound view refreshes as each value is assigned.
 */
using BrasaRex.ViewModels.Base;
using BrasaRex.DTO.Prime;
using BrasaRex.SAL;

namespace BrasaRex.ViewModels.Prime.InformativeFlow
{
    public class NewsDetailPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Unwrapped record kept for the object's lifetime; only the constructor reads it.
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
        /// The constructor never assigns OutQuota, so it stays false unless a caller sets it.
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

        public NewsDetailPageViewModel(InformativeDetail info) : base()
        {
            // info and its InformativeData must be non-null; otherwise the first field read throws
            // and no instance is created.
            this._informativeData = info.InformativeData;
            // Only the exact string "en" selects English; any other language value, including
            // null, falls through to the Thai fields.
            if (PrinoMex.Current.Language == "en")
            {
                this.BannerImgPath = this._informativeData.BannerImgPathEN;
                this.PrivilegeName = this._informativeData.PrivilegeNameEN;
                this.Detail = this._informativeData.DetailEN;
                // ConditionName reuses the privilege name rather than a separate condition title.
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
            // Banner height scales with screen width: a 375-wide screen gives 375 × 0.5333… = 200.
            this.SetHeight = DeviceInfo.Current.ScreenWidth * 0.5333333333333333;
        }
    }
}
