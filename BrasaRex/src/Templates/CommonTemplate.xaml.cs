/*
 * Code-behind for a compiled XAML resource dictionary whose constructor loads the resources
 * defined in its markup.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CommonTemplate : ResourceDictionary
	{
		public CommonTemplate()
		{
			// Fills this dictionary from the compiled XAML; without this call it stays empty.
			InitializeComponent();
		}

		void Handle_BindingContextChanged(object sender, System.EventArgs e)
		{
		}
	}
}
