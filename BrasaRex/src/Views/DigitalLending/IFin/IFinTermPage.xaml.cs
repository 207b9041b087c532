/*
 * Enables the next button only while both term checkboxes are checked, learning of each change
 * through messages from IFinTermCheckedBox. It shows a waiting sign when a term is opened and
 * removes it once the page reappears.
 */
using BrasaRex.Views.Custom;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinTermPage : ContentPage
    {
        public IFinTermPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Both boxes are re-read on every message, so unchecking either one disables the
            // button again.
            MessagingCenter.Subscribe<IFinTermCheckedBox>(this, "ifin-checkbox-action", sender =>
            {
                if (Term1.Checked && Term2.Checked)
                    NextButton.IsEnabled = true;
                else
                    NextButton.IsEnabled = false;
            });
            // OnAppearing removes this sign when the page comes back into view.
            MessagingCenter.Subscribe<IFinTermCheckedBox>(this, "ifin-openterm-action", sender =>
            {
                FullWaitingSign.ShowWaitingSign(this);
            });
        }

        protected override void OnAppearing()
        {
            FullWaitingSign.RemoveWaitingSign(this);
        }

        private void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            Navigation.PopAsync();
        }

        private void NextButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            Navigation.PushAsync(new IFinStepsPage());
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so it does not pop this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
