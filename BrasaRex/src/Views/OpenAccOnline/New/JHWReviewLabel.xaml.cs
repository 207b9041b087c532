/*
 * A Grid-based review row whose Label and Text properties read and write the text of its Header
 * and TextValue elements.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.New
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWReviewLabel : Grid
    {
        public JHWReviewLabel()
        {
            InitializeComponent();
        }

        public string Label
        {
            get { return Header.Text; }
            set { Header.Text = value;}
        }

        public string Text
        {
            get { return TextValue.Text; }
            set
            {
                // A null or empty value is ignored, so the previously shown text stays in place.
                if (!string.IsNullOrEmpty(value))
                {
                    TextValue.Text = value;
                }
            }
        }
    }
}
