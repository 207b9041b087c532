/*
 * Shows a compiled XAML page whose bindings read the user info view model held on App.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.New
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ZENDEREXOpenAccountTermPage : ContentPage
	{
		public ZENDEREXOpenAccountTermPage()
		{
			InitializeComponent();
			// Set after InitializeComponent, so the loaded XAML bindings resolve against this
			// model.
			BindingContext = App.UserInfoViewModel_OpenSYROREL;
		}
	}
}
