/*
 * A Grid row that shows one insurance record and can slide its detail area open or shut. Assigning
 * the bindable Insurance property turns the record into display strings and flags: premium text,
 * start and end dates, currency labels and availability switches. It also tags named child
 * elements with automation ids. Changing IsExpand starts a combined height and opacity animation,
 * but only once IsExpandable is set. GetExpandedHeightins must run after layout has given the row
 * its full height, because Expand animates back to the height it records.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.KSE
{
    public partial class DynamicInsuranceDetailRowSub : Grid
    {
        /// <summary>
        /// One-way bindable flag; its change callback chooses between the Collapse and Expand
        /// animations.
        /// </summary>
        public static readonly BindableProperty IsExpandProperty =
            BindableProperty.Create(propertyName: "IsExpand", returnType: typeof(bool), declaringType: typeof(DynamicInsuranceDetailRowSub), defaultValue: false, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnIsExpandChanged);

        /// <summary>
        /// One-way bindable record; a non-null value triggers SetInsuranceData to rebuild every
        /// derived display property.
        /// </summary>
        public static readonly BindableProperty InsuranceProperty =
            BindableProperty.Create(propertyName: "Insurance", returnType: typeof(DTO.InsuranceEntity), declaringType: typeof(DynamicInsuranceDetailRowSub), defaultValue: null, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnInsuranceChanged);
        public bool IsExpand
        {
            get { return (bool)GetValue(IsExpandProperty); }
            set { SetValue(IsExpandProperty, value); }
        }
        public DTO.InsuranceEntity Insurance
        {
            get { return (DTO.InsuranceEntity)GetValue(InsuranceProperty); }
            set { SetValue(InsuranceProperty, value); }
        }

        /// <summary>
        /// Backing value for ExpOpacity, which runs between 0 and 1 and is written on each
        /// animation frame.
        /// </summary>
        private double _expOpacity;
        public double ExpOpacity
        {
            get => _expOpacity;
            set { _expOpacity = value; OnPropertyChanged(nameof(ExpOpacity)); }
        }


        static void OnIsExpandChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // The cast assumes the callback only fires for this row type, which the property
            // registration guarantees.
            var row = bindable as DynamicInsuranceDetailRowSub;

            row.IsExpand = (bool)newvalue;
            // Nothing animates until SetInsuranceData has set IsExpandable, so an IsExpand change
            // that arrives before any Insurance only stores the value.
            if (row.IsExpandable)
            {
                if (row.IsExpand == true)
                {
                    row.Collapse();
                }
                else
                {
                    row.Expand();
                }
            }
        }

        static void OnInsuranceChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as DynamicInsuranceDetailRowSub).Insurance = (DTO.InsuranceEntity)newvalue;
            // A null record skips SetInsuranceData, so the strings and flags from the previous
            // record stay on screen.
            if (newvalue != null)
            {
                (bindable as DynamicInsuranceDetailRowSub).SetInsuranceData();
            }
        }

        bool _isHasAvailbalance;
        public bool IsHasAvailbalance
        {
            get => _isHasAvailbalance;
            set
            {
                _isHasAvailbalance = value;
                OnPropertyChanged(nameof(IsHasAvailbalance));
            }
        }

        string _underValue;
        public string UnderValue
        {
            get => _underValue;
            set
            {
                _underValue = value;
                OnPropertyChanged(nameof(UnderValue));
            }
        }

        bool _isUnderValueAvailable;
        public bool IsUnderValueAvailable
        {
            get => _isUnderValueAvailable;
            set
            {
                _isUnderValueAvailable = value;
                OnPropertyChanged(nameof(IsUnderValueAvailable));
            }
        }

        bool _isUnder2ValueAvailable;
        public bool IsUnder2ValueAvailable
        {
            get => _isUnder2ValueAvailable;
            set
            {
                _isUnder2ValueAvailable = value;
                OnPropertyChanged(nameof(IsUnder2ValueAvailable));
            }
        }

        string _startDate;
        public string StartDate
        {
            get => _startDate;
            set
            {
                _startDate = value;
                OnPropertyChanged(nameof(StartDate));
            }
        }

        string _endDate;
        public string EndDate
        {
            get => _endDate;
            set
            {
                _endDate = value;
                OnPropertyChanged(nameof(EndDate));
            }
        }

        string _underValueTHB;
        public string UnderValueTHB
        {
            get => _underValueTHB;
            set
            {
                _underValueTHB = value;
                OnPropertyChanged(nameof(UnderValueTHB));
            }
        }

        string _under2ValueTHB;
        public string Under2ValueTHB
        {
            get => _under2ValueTHB;
            set
            {
                _under2ValueTHB = value;
                OnPropertyChanged(nameof(Under2ValueTHB));
            }
        }

        public ImageSource insuranceImages { get; set; }

        string _policyNo;
        public string PolicyNo
        {
            get => _policyNo;
            set
            {
                _policyNo = value;
                OnPropertyChanged(nameof(PolicyNo));
            }
        }

        string _policyName;
        public string PolicyName
        {
            get => _policyName;
            set
            {
                _policyName = value;
                OnPropertyChanged(nameof(PolicyName));
            }
        }

        ImageSource _dropDownUpImage = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown_white_up.png");
        ImageSource _dropDownDownImage = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown_white_down.png");


        ImageSource _dropDownImage;
        public ImageSource DropDownImage
        {
            get => _dropDownImage;
            set
            {
                _dropDownImage = value;
                OnPropertyChanged(nameof(DropDownImage));
            }
        }

        bool _isExpandable;
        public bool IsExpandable
        {
            get => _isExpandable;
            set
            {
                _isExpandable = value;
                OnPropertyChanged(nameof(IsExpandable));
            }
        }

        public DynamicInsuranceDetailRowSub()
        {
            InitializeComponent();
        }

        void SetInsuranceData()
        {
            // Ids combine a fixed prefix, the record's category and "_insurer"; for a category of
            // "A" the start label becomes "lbl_StartDTKSEA_insurer".
            startDate.AutomationId = "lbl_StartDTKSE" + Insurance.category + "_insurer";
            endDate.AutomationId = "lbl_EndDTKSE" + Insurance.category + "_insurer";
            premieum.AutomationId = "lbl_amtPremieumKSE" + Insurance.category + "_insurer";
            UnderValueTHB = "THB";
            Under2ValueTHB = "THB";
            IsExpandable = true;
            IsHasAvailbalance = true;

            // An errored record shows the not-available text without reading premium at all.
            if (Insurance.IsError())
            {
                UnderValue = BrasaRex.Resources.OverviewResources.overview_not_available;
                IsUnderValueAvailable = false;
            }
            else
            {
                UnderValue = ConvertNullorEmptyToNotAvailable(Insurance.premium);
                // Availability is decided by comparing the text, so a null premium, which converts
                // to the not-available text, leaves the flag false.
                if (UnderValue != BrasaRex.Resources.OverviewResources.overview_not_available)
                {
                    IsUnderValueAvailable = true;
                }
                else
                {
                    IsUnderValueAvailable = false;
                }
            }


            // Missing dates show "-" rather than the not-available text used for the premium.
            StartDate = ConvertNullorEmptyToDash(Insurance.startDate);
            EndDate = ConvertNullorEmptyToDash(Insurance.endDate);
        }

        /// <summary>
        /// Returns the formatted amount from ToDisplayAmount, or the localized not-available
        /// resource text when the premium is null.
        /// </summary>
        private string ConvertNullorEmptyToNotAvailable(decimal? input)
        {
            if (input != null)
            {
                return input.ToDisplayAmount();
            }
            else
            {
                return BrasaRex.Resources.OverviewResources.overview_not_available;
            }
        }

        /// <summary>
        /// Returns "-" for a null date, otherwise the date formatted by ToDateStringFormat.
        /// </summary>
        private string ConvertNullorEmptyToDash(DateTime? input)
        {
            if (input == null)
            {
                return "-";
            }
            else
            {
                return ((DateTime)input).ToDateStringFormat();
            }
        }

        #region Function

        /// <summary>
        /// Set when an animation starts and cleared in its finished callback. While it is set, any
        /// call to Collapse or Expand returns at once, so a toggle during the 250 ms run is dropped
        /// rather than queued.
        /// </summary>
        bool animating = false;
        /// <summary>
        /// Target height for Collapse: the row shrinks to zero.
        /// </summary>
        double collapsedHeight = 0;
        /// <summary>
        /// Target height for Expand. It stays at its default of 0 until GetExpandedHeightins runs,
        /// so Expand before that call animates to zero height.
        /// </summary>
        double expandedHeight;

        void Collapse()
        {
            if (animating)
            {
                return;
            }

            animating = true;

            // Animates HeightRequest from the current rendered Height down to collapsedHeight, so
            // a row that is partly open starts from where it is.
            var heightAnimation = new Animation(
                d => HeightRequest = d,
                 this.Height,
                 collapsedHeight,
                 Easing.Linear
                );

            // The parent's progress d goes from 0 to 1, so ExpOpacity goes from 1 to 0 as the row
            // shrinks.
            var opacityAnimation = new Animation(
                d => ExpOpacity = 1 - d,
                0, 1,
                Easing.Linear);

            var groupAnimation = new Animation();
            // Both children span the whole parent range 0 to 1, so height and opacity change
            // together over the full duration.
            groupAnimation.Add(0, 1, heightAnimation);
            groupAnimation.Add(0, 1, opacityAnimation);

            // Runs on this element with a frame every 16 ms for 250 ms in total; the finished
            // callback releases the animating guard.
            groupAnimation.Commit(this, "collapse", 16, 250, Easing.Linear,
                finished: (d, b) =>
                {
                    animating = false;
                });
        }

        void Expand()
        {
            if (animating)
            {
                return;
            }

            animating = true;

            // Grows HeightRequest from the current Height to the recorded expandedHeight.
            var heightAnimation = new Animation(
            d => HeightRequest = d,
             this.Height,
             expandedHeight,
             Easing.Linear
            );

            // Unlike Collapse, ExpOpacity follows d directly, fading from 0 to 1.
            var opacityAnimation = new Animation(
                d => ExpOpacity = d,
                0, 1,
                Easing.Linear);

            var groupAnimation = new Animation();
            groupAnimation.Add(0, 1, heightAnimation);
            groupAnimation.Add(0, 1, opacityAnimation);

            // Uses the same animation handle name as Collapse; the animating guard keeps the two
            // from running at once.
            groupAnimation.Commit(this, "collapse", 16, 250, Easing.Linear,
                finished: (d, b) =>
                {
                    animating = false;
                });
        }

        /// <summary>
        /// Records the laid-out Height as the expanded target, then sets HeightRequest to 0 so the
        /// row starts closed. Calling it before layout records a Height that is not the full size
        /// yet.
        /// </summary>
        public void GetExpandedHeightins()
        {
            expandedHeight = this.Height;
            HeightRequest = 0;
        }
        #endregion
    }
}
