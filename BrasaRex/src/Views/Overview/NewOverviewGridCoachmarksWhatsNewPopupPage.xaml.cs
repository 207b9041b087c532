/*
 * Shows a coachmark popup; closing it records the "newoverviewgrid" coachmarks as shown, pops the
 * page and sends an "overview-popup" message. Back presses are swallowed, so only the close button
 * dismisses it.
 */
using BrasaRex.SAL;
using BrasaRex.Services;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Internals;

namespace BrasaRex.Views.Overview
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewOverviewGridCoachmarksWhatsNewPopupPage : PopupPage
    {
        /// <summary>
        /// Set on the first close and never reset, so repeated taps skip the close steps.
        /// </summary>
        private bool _closed = false;

        public NewOverviewGridCoachmarksWhatsNewPopupPage()
        {
            InitializeComponent();
            // Thai gets no horizontal offset; every other language shifts the focus element by 6.
            if (PrinoMex.Current.Language == "th")
            {
                WhatsNewFocus.TranslationX = 0;
            }
            else
            {
                WhatsNewFocus.TranslationX = 6;
            }
        }

        public async void CloseButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // This page's opening is async, if user spamming button will get callstack issue.
            if (_closed)
            {
                return;
            }
            _closed = true;

            PrinoMex.Current.SetShownCoachmarks("newoverviewgrid", true);
            // Not awaited, so the message below goes out before the pop completes.
            PopupNavigation.Instance.PopAsync(DependencyService.Get<IAnimationService>().IsAnimationEnabled());
            MessagingCenter.Send<object>(this, "overview-popup");
        }

        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
