/*
 * A Grid row for a review screen that shows a number, a text, a status text and a checkbox icon,
 * each property forwarding to a named element the XAML defines.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.NDID
{
    public partial class NDIDReviewFatca : Grid
    {
        /// <summary>
        /// Backing value for Status, so the getter does not have to read the icon back.
        /// </summary>
        bool _status;



        public NDIDReviewFatca()
        {
            // Must run first so the named elements exist before the icon is assigned.
            InitializeComponent();
            StatusIcon.Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png");
        }

        #region Property
        public string No
        {
            get { return Number.Text; }
            set
            {
                // Null or empty values are ignored, so the label keeps its earlier text; Text and
                // StatusText follow the same rule.
                if (!string.IsNullOrEmpty(value))
                {
                    Number.Text = value;
                }
            }

        }
        public string Text
        {
            get { return TextValue.Text; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    TextValue.Text = value;
                }
            }

        }
        public bool Status
        {
            get { return _status; }
            set
            {
                _status = value;
                // True shows the ticked checkbox resource and false the empty one; setting the
                // same value again reloads the image.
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
            get { return TextStatus.Text; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    TextStatus.Text = value;
                }
            }

        }


        #endregion
    }
}
