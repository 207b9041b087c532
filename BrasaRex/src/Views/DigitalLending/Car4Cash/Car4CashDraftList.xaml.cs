/*
 * Defines a full-screen page whose UI is built from compiled XAML, and which swallows the device
 * back button so the user cannot leave by it.
 */
using BrasaRex.Helpers;
using BrasaRex.Services;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;
using EventArguments;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Car4CashDraftList : ContentPage
	{
        public Car4CashDraftList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returning true marks the back press as handled, so Xamarin.Forms does not pop this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
