using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Common
{
	/// <summary>
	/// Page for show TicketPage
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TicketPage : ContentPage
	{
		/// <summary>
		/// Initialize page.
		/// </summary>
		public TicketPage()
		{
			InitializeComponent();

			// Hides the navigation bar, which removes its back arrow too.
			NavigationPage.SetHasNavigationBar(this, false);
		}

		/// <summary>
		/// Returning true consumes the hardware back press, so this page can only be left through
		/// the Done button's command.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			// Android 10, BackButton pressed is not work.
			return true;
		}
	}
}
