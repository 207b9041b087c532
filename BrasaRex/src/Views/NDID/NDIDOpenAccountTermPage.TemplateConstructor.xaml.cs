/*
 * Builds a Xamarin.Forms content page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDOpenAccountTermPage : ContentPage
    {
        public NDIDOpenAccountTermPage()
        {
		    // Without this call, the XAML-defined elements are never created and named element
		    // fields stay null.
		    InitializeComponent ();
	    }
    }
}
