/*
 * Shows a XAML-defined test page with the navigation bar hidden before its components are
 * initialized.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE.test
{
    public partial class KSETestPage : ContentPage
    {
		public KSETestPage()
		{
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
		}

		private void KSENumberPicker_OnButtonClicked(object sender, EventArgs e)
		{
		}
    }
}
