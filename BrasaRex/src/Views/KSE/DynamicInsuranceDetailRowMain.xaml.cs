/*
 * A Xamarin.Forms grid row that shows one insurance policy summary, with an expand arrow and a tap
 * that opens a detail page. Assigning a non-null Insurance runs SetInsuranceData, which fills the
 * bound display texts, automation ids, company logo and coverage figure. Changes to IsExpand swap
 * the arrow image and ExpOpacity, and the arrow button flips IsExpand only while IsExpandable is
 * true before raising ItemTapped. A tap on the row pushes an InsuranceDetailKSEPage built from
 * InsuranceList and Insurance, so both should be set before the user can tap.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Ultils.InitApp;
using BrasaRex.Views.KSE.test;
using BrasaRex.Views.Maintainance;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DynamicInsuranceDetailRowMain : Grid
    {
        /// <summary>
        /// Two-way bindable flag that defaults to false. The change callback does not run for that
        /// default, so the down arrow set in the constructor stays until IsExpand actually changes.
        /// </summary>
        public static readonly BindableProperty IsExpandProperty = BindableProperty.Create("IsExpand", typeof(bool), typeof(DynamicInsuranceDetailRowMain), false, BindingMode.TwoWay, null, OnIsExpandChanged);
        /// <summary>
        /// Only a non-null new value refreshes the display; setting null leaves the previous texts
        /// in place.
        /// </summary>
        public static readonly BindableProperty InsuranceProperty = BindableProperty.Create("Insurance", typeof(InsuranceEntity), typeof(DynamicInsuranceDetailRowMain), null, BindingMode.TwoWay, propertyChanged: OnInsuranceChanged);
        /// <summary>
        /// Passed on to the detail page on tap; the change callback only stores the value.
        /// </summary>
        public static readonly BindableProperty InsuranceListProperty = BindableProperty.Create("InsuranceList", typeof(InsuranceListEntity), typeof(DynamicInsuranceDetailRowMain), new InsuranceListEntity(), BindingMode.TwoWay, propertyChanged: OnInsuranceListChanged);

        #region Properties

        public bool IsExpand
        {
            get { return (bool)GetValue(IsExpandProperty); }
            set { SetValue(IsExpandProperty, value); }
        }

        public InsuranceEntity Insurance
        {
            get { return (InsuranceEntity)GetValue(InsuranceProperty); }
            set { SetValue(InsuranceProperty, value); }
        }

        public InsuranceListEntity InsuranceList
        {
            get { return (InsuranceListEntity)GetValue(InsuranceListProperty); }
            set { SetValue(InsuranceListProperty, value); }
        }

        /// <summary>
        /// Bound opacity for expanded-only visuals: 1 while collapsed and 0 while expanded, as set
        /// in OnIsExpandChanged.
        /// </summary>
        double _expOpacity;
        public double ExpOpacity
        {
            get { return _expOpacity; }
            set
            {
                _expOpacity = value;
                OnPropertyChanged("ExpOpacity");
            }
        }

        /// <summary>
        /// This and the following *Id properties hold automation ids built from Insurance.category.
        /// For example, category "2" gives "img_CompanyIconKSE2_insurer".
        /// </summary>
        private string _insuranceImagesId;

        public string InsuranceImagesId
        {
            get { return _insuranceImagesId; }
            set
            {
                _insuranceImagesId = value;
                OnPropertyChanged("InsuranceImagesId");
            }
        }

        private string _policyNoId;

        public string PolicyNoId
        {
            get { return _policyNoId; }
            set
            {
                _policyNoId = value;
                OnPropertyChanged("PolicyNoId");
            }
        }

        private string _upLabelId;

        public string UpLabelId
        {
            get { return _upLabelId; }
            set
            {
                _upLabelId = value;
                OnPropertyChanged("UpLabelId");
            }
        }

        private string _productNameId;

        public string ProductNameId
        {
            get { return _productNameId; }
            set
            {
                _productNameId = value;
                OnPropertyChanged("ProductNameId");
            }
        }

        private string _btnExpandId;

        public string BtnExpandId
        {
            get { return _btnExpandId; }
            set
            {
                _btnExpandId = value;
                OnPropertyChanged("BtnExpandId");
            }
        }

        /// <summary>
        /// Both arrow images are loaded once per row from embedded resources and are reused on
        /// every toggle.
        /// </summary>
        ImageSource _dropDownUpImage = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown_white_up.png");
        ImageSource _dropDownDownImage = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown_white_down.png");

        /// <summary>
        /// Collapsed shows the up arrow with ExpOpacity 1; expanded shows the down arrow with
        /// ExpOpacity 0. Assigning IsExpand the same value again does not re-enter this callback,
        /// because SetValue raises no change for an equal value.
        /// </summary>
        static void OnIsExpandChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            DynamicInsuranceDetailRowMain controll = bindable as DynamicInsuranceDetailRowMain;
            controll.IsExpand = (bool)newvalue;
            if (!controll.IsExpand)
            {
                controll.DropDownImage = controll._dropDownUpImage;
                controll.ExpOpacity = 1;
            }
            else
            {
                controll.DropDownImage = controll._dropDownDownImage;
                controll.ExpOpacity = 0;
            }
        }

        /// <summary>
        /// The cast assumes the bindable is this control type; only a non-null value rebuilds the
        /// display fields.
        /// </summary>
        static void OnInsuranceChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as DynamicInsuranceDetailRowMain).Insurance = (InsuranceEntity)newvalue;
            if (newvalue != null)
            {
                (bindable as DynamicInsuranceDetailRowMain).SetInsuranceData();
            }

        }

        static void OnInsuranceListChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as DynamicInsuranceDetailRowMain).InsuranceList = (InsuranceListEntity)newvalue;
        }

        /// <summary>
        /// Holds either the formatted coverage amount or the localized not-available text, never a
        /// raw number.
        /// </summary>
        private string _upValue;
        public string UpValue
        {
            get
            {
                return _upValue;
            }
            set
            {
                _upValue = value;
                OnPropertyChanged("UpValue");
            }
        }

        /// <summary>
        /// False when coverage is missing or empty; SetInsuranceData then also zeroes UpLabel's
        /// margin.
        /// </summary>
        private bool _isUpperValueAvailable;

        public bool IsUpperValueAvailable
        {
            get { return _isUpperValueAvailable; }
            set
            {
                _isUpperValueAvailable = value;
                OnPropertyChanged("IsUpperValueAvailable");
            }
        }

        private string _underValueTHB;
        public string UnderValueTHB
        {
            get { return _underValueTHB; }
            set
            {
                _underValueTHB = value;
                OnPropertyChanged("UnderValueTHB");
            }
        }

        private string _under2ValueTHB;
        public string Under2ValueTHB
        {
            get { return _under2ValueTHB; }
            set
            {
                _under2ValueTHB = value;
                OnPropertyChanged("Under2ValueTHB");
            }
        }

        /// <summary>
        /// A plain auto-property without notification, so SetInsuranceData raises its change by
        /// hand at the end.
        /// </summary>
        public ImageSource insuranceImages { get; set; }
        private string _policyNo;
        public string PolicyNo
        {
            get { return _policyNo; }
            set
            {
                _policyNo = value;
                OnPropertyChanged("PolicyNo");
            }
        }

        private string _policyName;
        public string PolicyName
        {
            get { return _policyName; }
            set
            {
                _policyName = value;
                OnPropertyChanged("PolicyName");
            }
        }

        private ImageSource _dropDownImage;

        public ImageSource DropDownImage
        {
            get { return _dropDownImage; }
            set
            {
                _dropDownImage = value;
                OnPropertyChanged("DropDownImage");
            }
        }

        private bool _isExpandable;

        public bool IsExpandable
        {
            get { return _isExpandable; }
            set
            {
                _isExpandable = value;
                OnPropertyChanged("IsExpandable");
            }
        }

        public event EventHandler<EventArgs> ItemTapped;

        #endregion

        /// <summary>
        /// InitializeComponent must run first so that named XAML elements such as UpLabel and
        /// subRow exist before they are used.
        /// </summary>
        public DynamicInsuranceDetailRowMain()
        {
            InitializeComponent();

            DropDownImage = _dropDownDownImage;
        }

        /// <summary>
        /// Recomputes every display field from Insurance, which must be non-null; a null Insurance
        /// skips this call.
        /// </summary>
        private void SetInsuranceData()
        {
            // The ids share one category suffix, so rows of different categories get distinct
            // automation ids.
            InsuranceImagesId = "img_CompanyIconKSE" + this.Insurance.category + "_insurer";
            PolicyNoId = "lbl_PolicyNoKSE" + this.Insurance.category + "_insurer";
            UpLabelId = "lbl_SumInsurerKSE" + this.Insurance.category + "_insurer";
            ProductNameId = "lbl_ProductNameKSE" + this.Insurance.category + "_insurer";
            BtnExpandId = "btn_ExpandInsurelistKSE" + this.Insurance.category + "_insurer";
            // The logo comes from an embedded resource named after companyCode. For example, "X1"
            // gives "BrasaRex.Images.Insurance.X1.png".
            insuranceImages = ImageSource.FromResource("BrasaRex.Images.Insurance." + this.Insurance.companyCode + ".png");
            PolicyNo = this.Insurance.policyNo;

            // Only "en" and "th" set the policy name; any other language keeps whatever PolicyName
            // held before.
            if (PrinoMex.Current.Language == "en")
            {
                PolicyName = this.Insurance.policyNameEN;
            }
            else if (PrinoMex.Current.Language == "th")
            {
                PolicyName = this.Insurance.policyNameTH;
            }

            // A null coverage becomes the not-available text and a non-null one goes through
            // ToDisplayAmount; this string decides IsUpperValueAvailable below.
            UpValue = ConvertNullorEmptyToNotAvailable(this.Insurance.coverage);
            // Every row with insurance data can be toggled; ImageButton_Clicked checks this flag.
            IsExpandable = true;
            // An empty string is treated like the not-available text.
            if (UpValue == BrasaRex.Resources.OverviewResources.overview_not_available || UpValue == "")
            {
                IsUpperValueAvailable = false;
                UpLabel.Margin = new Thickness(0);
            }
            else
            {
                IsUpperValueAvailable = true;
            }
            UnderValueTHB = "THB";
            Under2ValueTHB = "THB";
            // Raised last so the logo binding refreshes once, after every other field is set.
            OnPropertyChanged("insuranceImages");
        }

        /// <summary>
        /// Despite its name, this returns the formatted amount for any non-null value and
        /// substitutes the not-available text only for null.
        /// </summary>
        private string ConvertNullorEmptyToNotAvailable(decimal? input)
        {
            if (input != null)
            {
                return input.ToDisplayAmount();
            }
            return BrasaRex.Resources.OverviewResources.overview_not_available;
        }

        /// <summary>
        /// The static isksePage flag on InsuranceDetailPage is set before the KSE page is built and
        /// pushed. Navigation requires this row to sit inside a navigation page.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            InsuranceDetailPage.isksePage = true;
            InsuranceDetailKSEPage InsuranceKSEDetailPage = new InsuranceDetailKSEPage(this.InsuranceList.InsuranceList, this.Insurance);
            this.Navigation.PushAsync(InsuranceKSEDetailPage);
        }

        /// <summary>
        /// Delegates to the named subRow element from the XAML.
        /// </summary>
        public void GetExpandedHeightins()
        {
            subRow.GetExpandedHeightins();
        }

        /// <summary>
        /// ItemTapped is raised whether or not the expand state flipped, so listeners hear every
        /// click.
        /// </summary>
        private void ImageButton_Clicked(object sender, EventArgs e)
        {
            if (IsExpandable)
            {
                IsExpand = !IsExpand;
            }

            ItemTapped?.Invoke(this, e);
        }
    }
}
