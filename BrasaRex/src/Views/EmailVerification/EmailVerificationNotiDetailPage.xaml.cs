/*
 * Shows web content for an email-verification notification on a page with no navigation bar, and
 * lets the user start email OTP verification from it. Each time the page appears, it loads the
 * customer profile in the background behind a waiting sign; in "sim" mode it uses a placeholder
 * profile instead. The Next handler asks for a reference number and pushes the OTP page, using the
 * email from that loaded profile. Back navigation goes to the overview page or pops this page,
 * depending on a shared flag. When the page disappears, it clears the shared push-banner flags.
 */
using System;

using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Interface;
using BrasaRex.Properties;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.MainTabs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace BrasaRex.Views.EmailVerification
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailVerificationNotiDetailPage : ContentPage
    {
        private CustInfoBusEntity custInfo;

        private int? NotificationID { get; set; }

        bool BackWhiteButton { get; set; }

        /// <summary>
        /// Defaults to the white back-button style.
        /// </summary>
        public EmailVerificationNotiDetailPage(string url) : this(url, true)
        {
        }

        public EmailVerificationNotiDetailPage(string url, bool _backWhite)
        {
            InitializeComponent();
            BindingContext = this;

            NavigationPage.SetHasNavigationBar(this, false);
            BackWhiteButton = _backWhite;

            WebContent.Uri = url;

            // Only the button matching _backWhite is made visible here.
            if (_backWhite)
                BackWhite.IsVisible = true;
            else
                BackBlack.IsVisible = true;

            WebContent.Margin = new Thickness(0);
        }

        protected override bool OnBackButtonPressed()
        {
            if (PrinoMex.Current.IsNewOverviewGridPage)
                NavigationUtils.GoToOverviewPage();
            else
                Navigation.PopAsync();

            // Returning true tells Xamarin.Forms the back press is handled, so its default pop
            // does not run as well.
            return true;
        }

        public void BackButtonTapped(object sender, EventArgs e)
        {
            if (PrinoMex.Current.IsNewOverviewGridPage)
            {
                // Both actions are queued to the main thread in order, so the waiting sign is
                // shown before GoToOverviewPage is called and removed once that call returns.
                Task.Run(() =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Views.Custom.FullWaitingSign.ShowWaitingSign(this);
                    });

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        NavigationUtils.GoToOverviewPage();
                        Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                    });
                });
            }
            else
                Navigation.PopAsync();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            Task.Run(async () =>
            {
                try
                {
                    // The loading work runs on a worker thread, so every change to the UI is sent
                    // to the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Views.Custom.FullWaitingSign.ShowWaitingSign(this);
                    });

                    // In "sim" mode no server call is made; the placeholder profile has an
                    // unverified email.
                    if (PrinoMex.Current.Mode == "sim")
                    {
                        custInfo = new CustInfoBusEntity
                        {
                            Email = "sim.user@mail.example",
                            VerEmail = false
                        };
                    }
                    else
                    {
                        // Stays null if the fetch throws; the catch then removes the waiting
                        // sign and shows the error, and Next_OnClicked checks custInfo before
                        // reading custInfo.Email.
                        custInfo = await PrinoMex.Current.Connection.GetProfileAccount();
                        // An error result is still kept in custInfo. The error dialog is awaited
                        // before the waiting sign is removed.
                        if (custInfo.IsError())
                            await ErrorUtils.ShowErrorDialog(this, custInfo);
                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                    });
                }
                catch (Exception ex)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                        await ErrorUtils.ShowErrorDialog(this, ex);
                    });
                }
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            try
            {
                // Resets the shared push-banner state so it does not carry over to later pages.
                // The empty catch ignores any exception raised here.
                PrinoMex.Current.IsFlowPushBannerDetail = false;
                PrinoMex.Current.IsFlowPushBannerNotiID = 0;
                NotificationID = null;
            }
            catch { }
        }

        public async void Next_OnClicked(object sender, EventArgs e)
        {
            var result = await PrinoMex.Current.Connection.GetRefNo();

            // The OTP page is pushed only when a non-empty reference number came back and the
            // profile has loaded; otherwise the tap does nothing.
            if (result != null && !result.RefNo.IsNullOrEmpty() && custInfo != null)
            {
                var otpPage = new EmailVerificationOTPPage(result.RefNo, custInfo.Email, true);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushPageWithTabBar(this, otpPage);
                });
            }
        }
    }
}
