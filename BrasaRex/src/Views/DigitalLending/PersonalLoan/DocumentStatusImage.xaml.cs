/*
 * Shows one of two embedded-resource pictures, chosen by the bindable boolean
 * IsHasDocumentPicture. A change to that property runs the static callback, which puts the tick
 * picture into ImageSource for true and the arrow picture for false. The ImageSource setter then
 * raises a property-change notification. The constructor sets the idle picture itself, because the
 * callback does not run for the default false.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.PersonalLoan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentStatusImage : Image
    {
        /// <summary>
        /// Two-way binding, so a change made on this control flows back to the bound source.
        /// </summary>
        public static readonly BindableProperty IsHasDocumentPictureProperty =
       BindableProperty.Create("IsHasDocumentPicture", typeof(bool), typeof(DocumentStatusImage), false, BindingMode.TwoWay, propertyChanged: OnDocumentStatusImageChanged);

        public bool IsHasDocumentPicture
        {
            get => (bool)GetValue(IsHasDocumentPictureProperty);
            set => SetValue(IsHasDocumentPictureProperty, value);
        }

        static void OnDocumentStatusImageChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
          DocumentStatusImage _documentStatusImage = bindable as DocumentStatusImage;
          // Setting the same value again does not re-run this callback, because an unchanged value
          // raises no change.
          _documentStatusImage.IsHasDocumentPicture = (bool)newvalue;
            if (_documentStatusImage.IsHasDocumentPicture)
            {
                _documentStatusImage.ImageSource = _documentStatusImage._readyImage;
            }
            else
            {
                _documentStatusImage.ImageSource = _documentStatusImage._idleImage;
            }
        }

        private ImageSource _imageSource;

        public ImageSource ImageSource
        {
            get => _imageSource;
            set
            {
                _imageSource = value;
                OnPropertyChanged("ImageSource");
            }
        }



        private ImageSource _idleImage = ImageSource.FromResource("BrasaRex.Images.DigitalLending.utility_dropdown_right.png");

        private ImageSource _readyImage = ImageSource.FromResource("BrasaRex.Images.DigitalLending.utilityTick.png");

        public DocumentStatusImage()
        {
            InitializeComponent();

            this.ImageSource = _idleImage;

        }
    }
}
