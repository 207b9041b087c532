/*
 * Shows the product detail page on the app's white background, and returns to the previous page
 * when the custom navigation bar is clicked.
 */
using BrasaRex.Custom;
using BrasaRex.Properties;
using BrasaRex.Validation;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Xml.Serialization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Statement.FSS
{
    public partial class FSSProductDetailPage : ContentPage
    {
        public FSSProductDetailPage ()
        {
            InitializeComponent ();
            // Set after InitializeComponent, so it overrides any XAML background; a missing or
            // non-Color resource throws.
            BackgroundColor = (Color)Application.Current.Resources["WhiteBackgroundColor"];
        }

        /**
         *  Handling Custom Navigation Bar
         */
        private void CustomNavigationBar_Clicked (object sender, EventArgs e)
        {
            // Not awaited, so the handler returns before the pop completes.
            Navigation.PopAsync ();
        }
    }
}
