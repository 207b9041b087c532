/*
 * A grid row that shows a number, a text, a status text and a checkbox image. The Status setter
 * switches between the ticked and unticked images. The text setters ignore null or empty values.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.New
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWReviewFatca : Grid
    {
        public JHWReviewFatca()
        {
            InitializeComponent();

            // The ticked image shows until Status is assigned, while Status itself reads false.
            StatusIcon.Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png");
        }

        public string No
        {
            get => Number.Text;
            set
            {
                // Null or empty leaves the label's current text as it is, so this property cannot
                // clear the label.
                if (!string.IsNullOrEmpty(value))
                {
                    Number.Text = value;
                }
            }
        }

        public string Text
        {
            get => TextValue.Text;
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    TextValue.Text = value;
                }
            }
        }

        private bool _status;

        /// <summary>
        /// The getter returns the stored flag, not the image state.
        /// </summary>
        public bool Status
        {
            get => _status;
            set
            {
                // The image is replaced on every assignment, even when the value is unchanged.
                _status = value;
                if (value)
                {
                    StatusIcon.Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png");
                }
                else
                {
                    StatusIcon.Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
                }
            }
        }

        public string StatusText
        {
            get => TextStatus.Text;
            set
            {
                // Like No and Text, null or empty keeps the previous status text.
                if (!string.IsNullOrEmpty(value))
                {
                    TextStatus.Text = value;
                }
            }
        }
    }
}
