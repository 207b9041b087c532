/*
 * Shows one of three entry controls picked by the page's Flow value and drops the others from the
 * layout. Setting Flow raises OnPropertyChanged, which makes the matching control visible and then
 * removes every still-hidden child of layout. Appearing may also hide the iOS status bar.
 */
using BrasaRex.Common.Enums;
using BrasaRex.Resx;
using BrasaRex.Views.Custom;
using static BrasaRex.Views.Custom.SyrorelOTPBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;

namespace BrasaRex.Views.Common
{
	public partial class PINPage : ContentPage
	{
        /// <summary>
        /// Defaults to None, which matches no case below; SetValue only raises a change when the
        /// value differs, so an unset Flow never triggers the switch.
        /// </summary>
        public static readonly BindableProperty FlowProperty = BindableProperty.Create(
            nameof(Flow),
            typeof(OTPFlow),
            typeof(PINPage),
            OTPFlow.None);

        public OTPFlow Flow
        {
            get { return (OTPFlow)GetValue(FlowProperty); }
            set { SetValue(FlowProperty, value); }
        }

        public PINPage()
        {
            InitializeComponent();

            //set NavigationBar is hide
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The status bar is hidden only when IsFacebookPayMode is set and the device runs iOS.
            if (SAL.PrinoMex.Current.IsFacebookPayMode)
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    DependencyService.Get<Services.IStatusBarService>().SetStatusBarHidden(true);
                }
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // The name matches because FlowProperty was created with nameof(Flow).
            if (propertyName == nameof(Flow))
            {
                switch (Flow)
                {
                    case OTPFlow.LoginPIN:

                        loginPin.IsVisible = true;

                        break;

                    case OTPFlow.Normal:

                        loginNormal.IsVisible = true;

                        break;

                    case OTPFlow.PIN:

                        pin.IsVisible = true;

                        break;
                }

                //Remove unused control
                foreach (var child in layout.Children.Where(x => !x.IsVisible).ToList())
                {
                    // ToList snapshots the hidden children first, since removing from Children
                    // while enumerating it directly would break the enumeration.
                    layout.Children.Remove(child);
                }
            }
        }
    }
}
