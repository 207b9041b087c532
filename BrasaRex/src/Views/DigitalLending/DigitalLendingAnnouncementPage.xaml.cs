/*
 * Shows an announcement popup that only its close button dismisses, popping it at most once.
 */
using System;
using BrasaRex.Services;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingAnnouncementPage : PopupPage
    {
        bool _closed;
        
        public DigitalLendingAnnouncementPage()
        {
            InitializeComponent();
        }

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            // Repeated taps return here, so the popup stack is popped only once.
            if (_closed)
                return;

            _closed = true;
            // Animation follows the app's animation setting.
            PopupNavigation.Instance.PopAsync(DependencyService.Get<IAnimationService>().IsAnimationEnabled());
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true swallows the back press.
            return true;
        }
    }
}
