/*
 * Shows a popup of coach-mark pages with one bullet per page marking the current one. When closed,
 * it records that the "TravelCard" coach marks were shown. The hardware back button is blocked.
 */
using System;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.TravelCard;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.ViewModels.TravelCard.CoachMarksPopupPageViewModel;

namespace BrasaRex.Views.TravelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoachMarksPopupPage : PopupPage
    {
        private CoachMarksPopupPageViewModel vm;
        bool _closed;
        public CoachMarksPopupPage()
        {
            InitializeComponent();
            // The view model comes from the XAML binding context, so InitializeComponent must run
            // first; if the types differ, vm is null and SetBullet throws.
            vm = BindingContext as CoachMarksPopupPageViewModel;
            SetBullet();
        }
        private void SetBullet()
        {
            for (int i = 0; i < vm.NumberOfPages; i++)
            {
                BulletLayout.Children.Add(new Custom.CarouselBullet
                {
                    HeightRequest = 10,
                    IsSelected = i == 0,
                });
            }
        }
        private void UpdateBullet(object sender, EventArgs e)
        {
            var count = BulletLayout.Children.Count;
            for (int i = 0; i < count; i++)
            {
                var bullet = BulletLayout.Children[i] as Custom.CarouselBullet;
                if (bullet != null)
                {
                    // CurrentPage is 1-based, so CurrentPage 3 selects bullet index 2 and
                    // deselects the rest.
                    bullet.IsSelected = vm.CurrentPage - 1 == i;
                }
            }
        }
        void CloseButton_Clicked(object sender, EventArgs e)
        {
            // Repeated taps would otherwise write the setting and pop the popup again.
            if (_closed) return;
            _closed = true;
            var settings = PrinoMex.Current;
            settings.SetShownCoachmarks("TravelCard", true);
            PopupNavigation.Instance.PopAsync(DependencyService.Get<IAnimationService>().IsAnimationEnabled());
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so only the close button dismisses the
            // popup.
            return true;
        }
    }
}
