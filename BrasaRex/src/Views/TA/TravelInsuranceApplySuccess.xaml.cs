/*
 * Code-behind for a compiled XAML page, with no logic beyond building its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TA
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TravelInsuranceApplySuccess : ContentPage
	{
		public TravelInsuranceApplySuccess ()
		{
			// Creates the controls declared in the XAML; named elements are null before this runs.
			InitializeComponent ();
		}
	}
}
