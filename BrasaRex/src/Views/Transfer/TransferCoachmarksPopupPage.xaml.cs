/*
 * Shows a transfer coachmark popup with the given source and destination account images; closing
 * it records that the "transfer" coachmarks were shown and pops the page.
 */
using BrasaRex.Services;
using BrasaRex.SAL;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Transfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferCoachmarksPopupPage : PopupPage
    {
        /// <summary>
        /// Set on the first close so repeated clicks don't record or pop twice.
        /// </summary>
        bool _closed;

        public TransferCoachmarksPopupPage(ImageSource fromAccountImageSource, ImageSource toAccountImageSource)
        {
            InitializeComponent();

            FromAccountImage.Source = fromAccountImageSource;
            ToAccountImage.Source = toAccountImageSource;
        }

        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            if (this._closed)
            {
                return;
            }
            this._closed = true;
            PrinoMex.Current.SetShownCoachmarks("transfer", true);

            // The pop is not awaited.
            PopupNavigation.Instance.PopAsync(DependencyService.Get<IAnimationService>().IsAnimationEnabled());
        }
        protected override bool OnBackButtonPressed()
        {
            // Consuming the back press leaves the close button as the only way out.
            return true;    // disable back button
        }
    }
}
