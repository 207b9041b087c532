/*
 * An Image control that picks one of four embedded status icons from its bindable Status value. A
 * change to Status fires OnStatusChanged, which calls SetStatusImage to swap the ImageSource
 * property and raise a change notification. Until a status is set, the constructor shows the idle
 * icon.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.PersonalLoan
{
    public partial class StatusImage : Image
    {
        ImageSource _idleImage = ImageSource.FromResource("BrasaRex.Images.DigitalLending.digital_lending_status_gray.png");
        ImageSource _waitingImage = ImageSource.FromResource("BrasaRex.Images.DigitalLending.digital_lending_status_yellow.png");
        ImageSource _successImage = ImageSource.FromResource("BrasaRex.Images.DigitalLending.digital_lending_status_green.png");
        ImageSource _failImage = ImageSource.FromResource("BrasaRex.Images.DigitalLending.digital_lending_status_red.png");

        public APPLY_STATUS Status
        {
            get { return (APPLY_STATUS)GetValue(StatusProperty); }
            set { SetValue(StatusProperty, value); }
        }

        /// <summary>
        /// Defaults to IDLE and binds one way. Xamarin.Forms calls propertyChanged only when the
        /// stored value actually differs, so setting the same status again does not reload the
        /// icon.
        /// </summary>
        public static readonly BindableProperty StatusProperty = BindableProperty.Create(
                                      "Status",
                                      typeof(APPLY_STATUS),
                                      typeof(StatusImage), APPLY_STATUS.IDLE,
                                      BindingMode.OneWay,
                                      propertyChanged: OnStatusChanged);

        /// <summary>
        /// Status already holds newvalue when this callback runs, so SetStatusImage reads the new
        /// status.
        /// </summary>
        private static void OnStatusChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as StatusImage).Status = (APPLY_STATUS)newvalue;
            (bindable as StatusImage).SetStatusImage();
        }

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
                // Raises PropertyChanged so anything bound to ImageSource picks up the new icon.
                OnPropertyChanged(nameof(ImageSource));
            }
        }

        public StatusImage()
        {
            InitializeComponent();
            // Shows the idle icon at start to match the IDLE default, because propertyChanged does
            // not fire for a default value.
            ImageSource = _idleImage;
        }

        private void SetStatusImage()
        {
            // A status outside these four cases leaves the current icon unchanged.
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
            }
        }
    }
}
