/*
 * Shows a prompt asking the user to turn off Wi-Fi, and moves on once Wi-Fi is off. Both the
 * "app-resume" message and connectivity changes lead to PushToNextPageIfWifiDisabled. When this
 * page is on top and Wi-Fi is disabled, it replaces itself with the page built by getNextPageFunc,
 * removes any TurnOffWifiAlertPage left in the stack, and drops both subscriptions. Pressing back
 * also drops them. It can optionally add a HybridWebView once, off-screen.
 */
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TurnOffWifiAlertPage : ContentPage
    {
        private bool isWebViewPreloaded;
        private readonly Func<Page> getNextPageFunc;
        private readonly bool isPreloadWebView;
        private bool isInBackground = false;

        public string Description { get; set; }

        public TurnOffWifiAlertPage(string description, Func<Page> getNextPageFunc, bool isPreloadWebView = false)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            Description = description;
            BindingContext = this;
            this.getNextPageFunc = getNextPageFunc;
            this.isPreloadWebView = isPreloadWebView;
            // Unsubscribing first keeps this instance registered only once for the message.
            UnsubscribeAppResumeEvent();
            MessagingCenter.Subscribe<object>(this, "app-resume", OnAppResume);
            // Removing the handler before adding it avoids a duplicate static event registration.
            UnsubscribeConnectivityChangedEvent();
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }

        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // OnDisappearing sets isInBackground, so changes that arrive while the page is not
            // showing are ignored.
            if (!isInBackground)
            {
                // True means a connectivity change advances only when cellular is also enabled.
                PushToNextPageIfWifiDisabled(true);
            }
        }

        protected override void OnAppearing()
        {
            isInBackground = false;
            // isWebViewPreloaded limits the preload to the first appearance.
            if (isPreloadWebView && !isWebViewPreloaded)
            {
                isWebViewPreloaded = true;
                Task.Run(async () => {
                    await Task.Delay(500);
                    // The view is created on the main thread 500 ms after the page appears.
                    Device.BeginInvokeOnMainThread(() => {
                        HybridWebView webViewPreload = new HybridWebView();
                        AbsoluteLayout.SetLayoutFlags(webViewPreload, AbsoluteLayoutFlags.None);
                        // Flags None makes the bounds absolute units, so the 1x1 view sits just
                        // outside the top-left corner.
                        AbsoluteLayout.SetLayoutBounds(webViewPreload, new Rectangle(-1, -1, 1, 1));
                        mainLayout.Children.Add(webViewPreload);
                    });
                });
            }
        }

        protected override void OnDisappearing()
        {
            isInBackground = true;
        }

        protected override bool OnBackButtonPressed()
        {
            UnsubscribeAppResumeEvent();
            UnsubscribeConnectivityChangedEvent();
            return base.OnBackButtonPressed();
        }

        private void UnsubscribeConnectivityChangedEvent()
        {
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        private void GoToWifi_Clicked(object sender, EventArgs e)
        {
            DependencyService.Get<IDeviceSettingService>().OpenWiFiSetting();
        }

        private void UnsubscribeAppResumeEvent()
        {
            MessagingCenter.Unsubscribe<object>(this, "app-resume");
        }

        private void OnAppResume(object sender)
        {
            // On resume only the Wi-Fi state matters; cellular is not checked.
            PushToNextPageIfWifiDisabled(false);
        }

        private void PushToNextPageIfWifiDisabled(bool isCellularMustEnabled = false)
        {
            if (isCellularMustEnabled && !ConnectivityUtils.IsCellularEnabled())
            {
                return;
            }
            // Checking the current page stops a push when another page covers this one.
            if (NavigationUtils.GetCurrentPage() == this && !ConnectivityUtils.IsWifiEnabled())
            {
                TaskUtils.SafeInvoke(async () => {
                    await ExtentionStaticClass.SafePushAndRemoveCurrentPage(this, getNextPageFunc());
                    ClearAllWifiAlertPage();
                });
                // Unsubscribing right away, before the push finishes, keeps later events from
                // starting a second push.
                UnsubscribeAppResumeEvent();
                UnsubscribeConnectivityChangedEvent();
            }
        }

        private void ClearAllWifiAlertPage()
        {
            foreach (var page in Navigation.NavigationStack.Where(page => page is TurnOffWifiAlertPage))
            {
                Navigation.RemovePage(page);
            }
        }
    }
}
