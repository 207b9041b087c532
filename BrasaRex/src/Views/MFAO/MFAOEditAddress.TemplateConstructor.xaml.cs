/*
 * Defines a XAML-compiled content page whose constructor only builds the layout declared in its
 * markup.
 */
using BrasaRex.Resources;
using BrasaRex.Resources.MutualFund;
using BrasaRex.Resources.Picker;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MFAOEditAddress : ContentPage
    {
        public MFAOEditAddress()
        {
            // Named elements from the XAML are unset until this call runs, so it must come first.
            InitializeComponent();
        }
    }
}
