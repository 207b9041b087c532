/*
 * Xamarin.Forms page code-behind whose constructor only builds the layout declared in its XAML.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundAccountDetail : ContentPage
    {
        public MutualFundAccountDetail()
        {
            InitializeComponent();
        }
    }
}
