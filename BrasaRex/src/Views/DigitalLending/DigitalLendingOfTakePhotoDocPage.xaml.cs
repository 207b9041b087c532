/*
 * Shows a page for one lending document type, with the page acting as its own binding context so
 * that its string properties feed the XAML. Pressing take hides Grid01 and shows Grid10 and
 * Grid11, and pressing back reverses this, so the two handlers toggle between these two view
 * states.
 */
using BrasaRex.Models;
using BrasaRex.Services;
using BrasaRex.Views.Custom.Popup;
using Rg.Plugins.Popup.Services;
using SQLite;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DigitalLendingOfTakePhotoDocPage : ContentPage
	{
        /// <summary>
        /// These are plain properties that raise no change notification, so values assigned after
        /// binding won't refresh the view.
        /// </summary>
        public string title { get; set; }
        public string detail { get; set; }
        public string taked_detail { get; set; }
        public string save_button { get; set; }
        public string back_button { get; set; }

        private DigitalLendingDocumentType DocumentType { get; set; }

        public DigitalLendingOfTakePhotoDocPage(DigitalLendingDocumentType DocumentType)
        {
            try
            {
                // INIT //
                this.DocumentType = DocumentType;
                // The click handlers depend on the named grids that this call creates.
                InitializeComponent();

                // NAVIGATION BAR //
                NavigationPage.SetHasNavigationBar(this, false);

                // BINDING DATA WITH XAML DESIGN //
                BindingContext = this;
            }
            catch (Exception ex)
            {
                // Setup failures are logged and shown to the user instead of escaping the
                // constructor.
                Helper.DebugError(this, ex);
                Services.ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private void TakeButton_Clicked(object sender, EventArgs e)
        {
            // BackButton_Clicked sets these same three flags back the other way.
            Grid01.IsVisible = false;
            Grid10.IsVisible = true;
            Grid11.IsVisible = true;
        }
        private void SaveButton_Clicked(object sender, EventArgs e)
        {

        }
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            Grid01.IsVisible = true;
            Grid10.IsVisible = false;
            Grid11.IsVisible = false;
        }
    }
}
