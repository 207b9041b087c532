/*
 * An Image control that shows one of five embedded status icons for an e-signature application.
 * Setting the bindable Status property runs OnStatusChanged, which calls SetStatusImage to choose
 * the icon for the enum value and store it in the ImageSource property, raising a change
 * notification. The constructor starts with the idle icon. The nested ActionModel and
 * CurrentStatus types carry per-step data, and CurrentStatus reports INPROGRESS whenever either of
 * its button flags is set.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.DTO.DigitalLending;

namespace BrasaRex.Views.DigitalLending.ESignature.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureStatusImage : Image
    {
        public class ActionModel
        {
            public APPLY_STATUS ActionImageStatus { get; set; }
            public CurrentStatus Status { get; set; }
            public string Action { get; set; }
            public DateTime? ActionTime { get; set; }
            public string ActionCurrentStatus { get; set; }
            public ImageSource IconSource { get; set; }
            public bool IsCurrentStep { get; set; }
            public ContentPage PageX { get; set; }

            public DGLApplicationEntity DglApplication { get; set; }
            public DGLRequestDisburseEntity DglRequestDisburse { get; set; }
        }

        public class CurrentStatus
        {
            private APPLY_STATUS _applyStatus;

            public APPLY_STEP CurrentStep { get; set; }
            public APPLY_STATUS CurrentApplyStatus
            {
                // The getter writes INPROGRESS back into the stored field when a flag is true, so
                // the override lasts. For example, set SUCCESS and then
                // IsButtonVisibleOfRequireDoc true, and reads return INPROGRESS. Setting that flag
                // back to false still returns INPROGRESS until the setter runs again.
                get
                {
                    if (IsButtonVisibleOfRequireDoc || IsButtonVisibleOfConfirmAmount)
                    {
                        _applyStatus = APPLY_STATUS.INPROGRESS;
                    }
                    return _applyStatus;
                }
                set
                {
                    _applyStatus = value;
                }
            }
            public bool IsButtonVisibleOfRequireDoc { get; set; }
            public bool IsButtonVisibleOfConfirmAmount { get; set; }
        }

        public enum APPLY_STEP { IDLE, FIRST, SECOND, THIRD };
        public enum APPLY_STATUS { IDLE, WAITING, SUCCESS, FAIL, INPROGRESS };

        public static readonly BindableProperty StatusProperty = BindableProperty.Create(
          propertyName: "Status",
          returnType: typeof(APPLY_STATUS),
          declaringType: typeof(ESignatureStatusImage),
          defaultValue: APPLY_STATUS.IDLE,
          defaultBindingMode: BindingMode.OneWay,
          validateValue: null,
          propertyChanged: OnStatusChanged,
          propertyChanging: null,
          coerceValue: null);

        /// <summary>
        /// The callback runs only when Status actually changes. The "as" cast gives null for any
        /// bindable that is not an ESignatureStatusImage.
        /// </summary>
        private static void OnStatusChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as ESignatureStatusImage).Status = (APPLY_STATUS)newvalue;
            (bindable as ESignatureStatusImage).SetStatusImage();
        }

        public APPLY_STATUS Status
        {
            get { return (APPLY_STATUS)GetValue(StatusProperty); }
            set { SetValue(StatusProperty, value); }
        }

        /// <summary>
        /// Each instance loads its own five sources from embedded resources, one for each
        /// APPLY_STATUS value used by SetStatusImage.
        /// </summary>
        public ImageSource _idleImage = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.StatusTracking.icon_started.png");
        public ImageSource _waitingImage = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.StatusTracking.icon_pending.png");
        public ImageSource _successImage = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.StatusTracking.icon_complete.png");
        public ImageSource _failImage = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.StatusTracking.icon_cancel.png");
        public ImageSource _inprogress = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.StatusTracking.icon_inprogress.png");

        private ImageSource _imageSource;
        public ImageSource ImageSource
        {
            get
            {
                return _imageSource;
            }
            set
            {
                _imageSource = value;
                // The notification uses the literal name "ImageSource", so bindings to this
                // property refresh.
                OnPropertyChanged("ImageSource");
            }
        }

        public ESignatureStatusImage()
        {
            InitializeComponent();
            // The default IDLE value never triggers OnStatusChanged, because that callback fires
            // only on a change, so the idle icon is assigned here directly.
            ImageSource = _idleImage;
        }

        private void SetStatusImage()
        {
            // A Status value outside the five cases leaves the current ImageSource as it is.
            switch (Status)
            {
                case APPLY_STATUS.IDLE:
                    ImageSource = _idleImage;
                    break;
                case APPLY_STATUS.WAITING:
                    ImageSource = _waitingImage;
                    break;
                case APPLY_STATUS.SUCCESS:
                    ImageSource = _successImage;
                    break;
                case APPLY_STATUS.FAIL:
                    ImageSource = _failImage;
                    break;
                case APPLY_STATUS.INPROGRESS:
                    ImageSource = _inprogress;
                    break;
            }
        }

    }
}
