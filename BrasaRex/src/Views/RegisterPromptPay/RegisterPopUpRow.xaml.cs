/*
 * Builds one row of a registration popup as a Grid: an optional head image, a main text that can
 * be edited and capped in length, a sub text, an optional separator line, and an optional radio or
 * dropdown control at the side. Callers set the bindable properties. Their change callbacks turn
 * them into derived plain properties such as IsShowRadio, IsShowDropDown, CheckedImage and
 * LineMargin, which raise PropertyChanged, and they also set the named elements headerImage and
 * radioButton directly. User input flows the other way. Radio check changes, taps and text edits
 * are copied into IsChecked or MainText and raised again as the RadioButtonClicked, Clicked and
 * MainTextChanged events.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.RegisterPromptPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterPopUpRow : Grid
    {
        /// <summary>
        /// Can use the ImageSource.FromResource to get the image from the resource file.
        /// </summary>
        public static readonly BindableProperty HeadImageSourceProperty = BindableProperty.Create(
            propertyName: nameof(HeadImageSource),
            returnType: typeof(ImageSource),
            declaringType: typeof(RegisterPopUpRow),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            validateValue: null,
            propertyChanged: OnHeadImageSourceChanged);

        public static readonly BindableProperty MainTextProperty = BindableProperty.Create(
            propertyName: nameof(MainText),
            returnType: typeof(string),
            declaringType: typeof(RegisterPopUpRow),
            defaultValue: "",
            defaultBindingMode: BindingMode.OneWay,
            validateValue: null,
            propertyChanged: OnMainTextChanged);

        public static readonly BindableProperty SubTextProperty = BindableProperty.Create(
            propertyName: nameof(SubText),
            returnType: typeof(string),
            declaringType: typeof(RegisterPopUpRow),
            defaultValue: "",
            defaultBindingMode: BindingMode.OneWay,
            validateValue: null,
            propertyChanged: OnSubTextChanged);

        /// <summary>
        /// Chooses which side control the row shows. Its callback derives all radio and dropdown
        /// display state, so changing it rewrites IsHasAdditionalControl, IsShowRadio,
        /// IsShowDropDown, both icons and the head image height.
        /// </summary>
        public static readonly BindableProperty AdditionalControlProperty = BindableProperty.Create(
            propertyName: nameof(AdditionalControl),
            returnType: typeof(ADDITIONALCONTROL),
            declaringType: typeof(RegisterPopUpRow),
            defaultValue: ADDITIONALCONTROL.None,
            defaultBindingMode: BindingMode.OneWay,
            validateValue: null,
            propertyChanged: OnAdditionalControlChanged);

        public static readonly BindableProperty IsMainTextEditableProperty = BindableProperty.Create(
            propertyName: nameof(IsMainTextEditable),
            returnType: typeof(bool),
            declaringType: typeof(RegisterPopUpRow),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay,
            validateValue: null,
            propertyChanged: OnIsMainTextEditableChanged);

        public static readonly BindableProperty IsHasLineProperty = BindableProperty.Create(
            propertyName: nameof(IsHasLine),
            returnType: typeof(bool),
            declaringType: typeof(RegisterPopUpRow),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay,
            validateValue: null,
            propertyChanged: OnIsHasLineChanged);

        /// <summary>
        /// Left inset of the separator line, which the callback turns into LineMargin. Setting the
        /// default 0 raises no change, so LineMargin stays an all-zero Thickness until some other
        /// value is set.
        /// </summary>
        public static readonly BindableProperty LineFrontMarginProperty = BindableProperty.Create(
             propertyName: nameof(LineFrontMargin),
             returnType: typeof(double),
             declaringType: typeof(RegisterPopUpRow),
             defaultValue: 0d,
             defaultBindingMode: BindingMode.OneWay,
             validateValue: null,
             propertyChanged: OnFrontMarginChanged);

        /// <summary>
        /// Upper bound on MainText length, enforced in OnTextChanged. A value of 0 means no limit,
        /// and a negative value makes the Substring call there throw.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(
             propertyName: nameof(MaxLength),
             returnType: typeof(int),
             declaringType: typeof(RegisterPopUpRow),
             defaultValue: 0,
             defaultBindingMode: BindingMode.OneWay,
             validateValue: null,
             propertyChanged: OnMaxLengthChanged);

        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(
            propertyName: nameof(IsChecked),
            returnType: typeof(bool),
            declaringType: typeof(RegisterPopUpRow),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay,
            validateValue: null,
            propertyChanged: OnIsCheckedChanged);

        /// <summary>
        /// Backing fields for plain properties that only the change callbacks below compute. Their
        /// setters call OnPropertyChanged so bindings on them refresh.
        /// </summary>
        private bool _isHasAdditionalControl;

        private ImageSource _uncheckedImage;

        private ImageSource _checkedImage;

        private Thickness _lineMargin;

        private bool _isShowDropDown;

        private bool _isShowRadio;

        public event EventHandler RadioButtonClicked;

        public event EventHandler Clicked;

        public event EventHandler MainTextChanged;

        /// <summary>
        /// Holds the length of MainText, but it is updated only when OnTextChanged truncates. Edits
        /// within the limit leave it at its previous value.
        /// </summary>
        public int MainTextLength = 0;

        public ImageSource HeadImageSource
        {
            get { return (ImageSource)GetValue(HeadImageSourceProperty); }
            set { SetValue(HeadImageSourceProperty, value); }
        }

        public string MainText
        {
            get { return (string)GetValue(MainTextProperty); }
            set { SetValue(MainTextProperty, value); }
        }

        public string SubText
        {
            get { return (string)GetValue(SubTextProperty); }
            set { SetValue(SubTextProperty, value); }
        }

        public ADDITIONALCONTROL AdditionalControl
        {
            get { return (ADDITIONALCONTROL)GetValue(AdditionalControlProperty); }
            set { SetValue(AdditionalControlProperty, value); }
        }

        public bool IsMainTextEditable
        {
            get { return (bool)GetValue(IsMainTextEditableProperty); }
            set { SetValue(IsMainTextEditableProperty, value); }
        }

        public bool IsHasLine
        {
            get { return (bool)GetValue(IsHasLineProperty); }
            set { SetValue(IsHasLineProperty, value); }
        }

        public double LineFrontMargin
        {
            get { return (double)GetValue(LineFrontMarginProperty); }
            set { SetValue(LineFrontMarginProperty, value); }
        }

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public bool IsHasAdditionalControl
        {
            get
            {
                return _isHasAdditionalControl;
            }
            set
            {
                _isHasAdditionalControl = value;
                OnPropertyChanged(nameof(IsHasAdditionalControl));
            }
        }

        public ImageSource UncheckedImage
        {
            get
            {
                return _uncheckedImage;
            }
            set
            {
                _uncheckedImage = value;
                OnPropertyChanged(nameof(UncheckedImage));
            }
        }

        public ImageSource CheckedImage
        {
            get
            {
                return _checkedImage;
            }
            set
            {
                _checkedImage = value;
                OnPropertyChanged(nameof(CheckedImage));
            }
        }

        public Thickness LineMargin
        {
            get
            {
                return _lineMargin;
            }
            set
            {
                _lineMargin = value;
                OnPropertyChanged(nameof(LineMargin));
            }
        }

        public bool IsShowDropDown
        {
            get
            {
                return _isShowDropDown;
            }
            set
            {
                _isShowDropDown = value;
                OnPropertyChanged(nameof(IsShowDropDown));
            }
        }

        public bool IsShowRadio
        {
            get
            {
                return _isShowRadio;
            }
            set
            {
                _isShowRadio = value;
                OnPropertyChanged(nameof(IsShowRadio));
            }
        }

        /// <summary>
        /// Writes a non-null value back onto the same property and skips null. Because the stored
        /// value already equals it, the assignment raises no second change.
        /// </summary>
        private static void OnHeadImageSourceChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (newvalue != null)
                (bindable as RegisterPopUpRow).HeadImageSource = (ImageSource)newvalue;
        }

        private static void OnMainTextChanged(BindableObject bindable, object oldvalue, object newvalue) =>
            (bindable as RegisterPopUpRow).MainText = (string)newvalue;

        private static void OnSubTextChanged(BindableObject bindable, object oldvalue, object newvalue) =>
            (bindable as RegisterPopUpRow).SubText = (string)newvalue;

        /// <summary>
        /// Every case reads the row back from bindable, so it must be a RegisterPopUpRow. The radio
        /// and dropdown cases also need headerImage, which exists only after InitializeComponent.
        /// </summary>
        private static void OnAdditionalControlChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as RegisterPopUpRow).AdditionalControl = (ADDITIONALCONTROL)newvalue;
            ADDITIONALCONTROL additionalControl = (bindable as RegisterPopUpRow).AdditionalControl;

            switch (additionalControl)
            {
                case ADDITIONALCONTROL.None:
                    (bindable as RegisterPopUpRow).IsHasAdditionalControl = false;
                    (bindable as RegisterPopUpRow).IsShowRadio = false;
                    (bindable as RegisterPopUpRow).IsShowDropDown = false;
                    break;

                // Radio mode uses the open circle and ticked circle icons, so the shown icon
                // follows the checked state. It also enlarges the head image to a height of 40.
                case ADDITIONALCONTROL.Radio:
                    (bindable as RegisterPopUpRow).IsHasAdditionalControl = true;
                    (bindable as RegisterPopUpRow).CheckedImage = (bindable as RegisterPopUpRow)._initCheckedImage;
                    (bindable as RegisterPopUpRow).UncheckedImage = (bindable as RegisterPopUpRow)._initUncheckedImage;
                    (bindable as RegisterPopUpRow).IsShowRadio = true;
                    (bindable as RegisterPopUpRow).IsShowDropDown = false;
                    (bindable as RegisterPopUpRow).headerImage.HeightRequest = 40;
                    break;

                // Dropdown mode gives the checked and unchecked images the same dropdown icon, so
                // the icon does not change with IsChecked. The head image is 28 high here.
                case ADDITIONALCONTROL.DropDown:
                    (bindable as RegisterPopUpRow).IsHasAdditionalControl = true;
                    (bindable as RegisterPopUpRow).IsShowRadio = false;
                    (bindable as RegisterPopUpRow).IsShowDropDown = true;
                    (bindable as RegisterPopUpRow).headerImage.HeightRequest = 28;
                    (bindable as RegisterPopUpRow).CheckedImage = (bindable as RegisterPopUpRow)._initDropDownImage;
                    (bindable as RegisterPopUpRow).UncheckedImage = (bindable as RegisterPopUpRow)._initDropDownImage;
                    break;

                // Any other enum value leaves the earlier display flags and icons as they were.
                default:
                    break;
            }
        }

        private static void OnIsMainTextEditableChanged(BindableObject bindable, object oldvalue, object newvalue) =>
            (bindable as RegisterPopUpRow).IsMainTextEditable = (bool)newvalue;

        private static void OnIsHasLineChanged(BindableObject bindable, object oldvalue, object newvalue) =>
            (bindable as RegisterPopUpRow).IsHasLine = (bool)newvalue;

        /// <summary>
        /// For example, a LineFrontMargin of 20 gives a LineMargin of left 20, top 15, right 0 and
        /// bottom 0. Only the left edge varies; the top gap of 15 is fixed.
        /// </summary>
        private static void OnFrontMarginChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as RegisterPopUpRow).LineFrontMargin = (double)newvalue;
            (bindable as RegisterPopUpRow).LineMargin = new Thickness((bindable as RegisterPopUpRow).LineFrontMargin, 15, 0, 0);
        }

        private static void OnMaxLengthChanged(BindableObject bindable, object oldvalue, object newvalue) =>
            (bindable as RegisterPopUpRow).MaxLength = (int)newvalue;

        /// <summary>
        /// Pushes the value onto radioButton so that an IsChecked set in code shows on screen. When
        /// the change came from SyrorelRadioButton_CheckChanged, radioButton already holds this
        /// value.
        /// </summary>
        private static void OnIsCheckedChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as RegisterPopUpRow).IsChecked = (bool)newvalue;
            (bindable as RegisterPopUpRow).radioButton.Checked = (bindable as RegisterPopUpRow).IsChecked;
        }

        /// <summary>
        /// Field initializers run before the constructor body, so these icons exist before
        /// InitializeComponent and before any AdditionalControl callback copies them into
        /// CheckedImage or UncheckedImage.
        /// </summary>
        private ImageSource _initUncheckedImage = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png");

        private ImageSource _initCheckedImage = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircleTick.png");

        private ImageSource _initDropDownImage = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown.png");

        public RegisterPopUpRow()
        {
            // Creates headerImage and radioButton, which the AdditionalControl and IsChecked
            // callbacks set directly. Those properties therefore need the row to be constructed
            // first.
            InitializeComponent();
        }

        /// <summary>
        /// Handles a check change on radioButton. Only in Radio mode is the state copied into
        /// IsChecked and RadioButtonClicked raised, with the button's sender passed through. In
        /// None or DropDown mode the change is dropped here.
        /// </summary>
        private void SyrorelRadioButton_CheckChanged(object sender, EventArgs e)
        {
            if (AdditionalControl == ADDITIONALCONTROL.Radio)
            {
                IsChecked = radioButton.Checked;
                RadioButtonClicked?.Invoke(sender, e);
            }
        }

        /// <summary>
        /// Forwards a tap as Clicked with the sender the gesture supplied, which is not necessarily
        /// this row.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Clicked?.Invoke(sender, e);
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // For example, with MaxLength 10, typing an 11th character gives NewTextValue
            // "abcdefghijk". That is cut to "abcdefghij" and stored in MainText. With MaxLength 0
            // the check is skipped and nothing is cut.
            if (MaxLength != 0 && e.NewTextValue.Length > MaxLength)
            {
                MainText = e.NewTextValue.Substring(0, MaxLength);
                MainTextLength = MainText.Length;
            }

            // The new args pair the old text with MainText rather than e.NewTextValue, so after a
            // cut, listeners see the truncated string. The sender is this row, not the editor that
            // raised the original event.
            MainTextChanged?.Invoke(this, new TextChangedEventArgs(e.OldTextValue, MainText));
        }
    }
}
