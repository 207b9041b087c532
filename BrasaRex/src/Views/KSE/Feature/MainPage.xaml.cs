/*
 * A Xamarin.Forms view that acts as a menu with three tappable entries: each tap sends the same
 * event to two analytics calls, then pushes a page without the tab bar. The privilege entry also
 * runs an app version check through the connection service while a full-screen waiting sign is
 * shown. An error message or an exception leads to a red final screen, a false result offers a
 * store update prompt, and only a true result opens the privilege page. The view also listens for
 * a language-change message and refreshes its privilege label text on the main thread.
 */
using System;
using System.Collections.ObjectModel;
using BrasaRex.Platforms.Utils;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.RENVILIA.Feature.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE.Feature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentView
    {
        private readonly ObservableCollection<Item> _itemList = new ObservableCollection<Item>();
        private bool _isRowClicked;
        private string _header;
        private bool refreshLanguage;
        private bool _isLoaded;

        public ObservableCollection<Item> ItemDisplay => _itemList;

        /// <summary>
        /// Raises a property change so that bindings against this view, which is its own binding
        /// context, pick up the new header.
        /// </summary>
        public string Header
        {
            get => _header;
            set
            {
                _header = value;
                OnPropertyChanged(nameof(Header));
            }
        }

        public MainPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // The view is its own binding context, so XAML bindings resolve against ItemDisplay
            // and Header.
            BindingContext = this;
            
            // When IsPB is set, the default background color and banner are replaced with a fixed
            // color and an embedded resource image.
            if (PrinoMex.Current.IsPB)
            {
                MainKSEBackgroundColor.BackgroundColor = Color.FromRgb(52, 55, 65);
                MainKSEBannerImage.Source =
                    ImageSource.FromResource("BrasaRex.Images.PB.pb_banner_home.jpg");
            }
            
            // The message may arrive off the UI thread, so the label update is marshalled to the
            // main thread.
            MessagingCenter.Subscribe<object>(this, "setting-change-language",
                page => { Device.BeginInvokeOnMainThread(UpdateUILanguage); });
        }
        /// <summary>
        /// Declared async void because it is an event handler, so failures of the version check are
        /// handled by the catch below rather than by a caller.
        /// </summary>
        private async void OnPrivilegeMenuTapped(object sender, EventArgs e)
        {
            PrinoMex.Current.SendAnalyticsEvent("KSEMenuPrivileges",
                "ClickKSEPrivileges", "KSE");
            PrinoMex.Current.SendFbAnalyticsEvent("KSEMenuPrivileges",
                "ClickKSEPrivileges", "KSE");
            
            FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));

            try
            {
                var kseResponse = await PrinoMex.Current.Connection.CheckAppVersionKSEService();
                // A non-empty error message takes precedence, and Data is not read in that case.
                if (!string.IsNullOrEmpty(kseResponse.ErrorMessage))
                {
                    await NavigationUtils.PushPageWithoutTabBar(this, new KSEFinalScreen(Mode.RED,
                        KSEResources.kse_privilegePage_privilege,
                        KSEResources.kse_finalpage_information_not_ready_header, KSEResources.kse_error_message, KSEResources.kse_done));
                    return;
                }

                // DisplayAlert returns true only for the accept (OK) button, so only OK opens the
                // store. Both choices return without opening the privilege page.
                if (!kseResponse.Data)
                {
                    if (await NavigationUtils.GetPage(this).DisplayAlert("",  StringResources.Notification_Update,
                        StringResources.button_ok, StringResources.button_Cancel))
                        NavigationUtils.GoToSyrorelAppStore();
                    return;
                }

                await NavigationUtils.PushPageWithoutTabBar(this, new PrivilegePage());
            }
            catch (Exception exception)
            {
                await NavigationUtils.PushPageWithoutTabBar(this, new KSEFinalScreen(Mode.RED,
                    KSEResources.kse_privilegePage_privilege,
                    KSEResources.kse_finalpage_information_not_ready_header,
                    KSEResources.kse_error_message, KSEResources.kse_done));
            }
            finally
            {
                // The finally block also runs after the early returns above, so the waiting sign
                // is cleared on every path.
                FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
            }
        }
        
        private async void OnOnlineBookingMenuTapped(object sender, EventArgs e)
        {
            PrinoMex.Current.SendAnalyticsEvent("KSEMenuPrivileges",
                "ClickKSEOnlineBooking", "KSE");
            PrinoMex.Current.SendFbAnalyticsEvent("KSEMenuPrivileges",
                "ClickKSEOnlineBooking", "KSE");

            await NavigationUtils.PushPageWithoutTabBar(this, new OnlineBookingPage());
        }
        
        private async void OnHistoryMenuTapped(object sender, EventArgs e)
        {
            PrinoMex.Current.SendAnalyticsEvent("KSEMenuPrivileges",
                "ClickKSEHistory", "KSE");
            PrinoMex.Current.SendFbAnalyticsEvent("KSEMenuPrivileges",
                "ClickKSEHistory", "KSE");

            await NavigationUtils.PushPageWithoutTabBar(this, new HistoryPage());
        }

        /// <summary>
        /// Only the privilege label is re-read from resources, and any exception while setting it
        /// is ignored.
        /// </summary>
        void UpdateUILanguage()
        {
            try
            {
                PrivilegeLabel.Text = KSEResources.kse_privilegePage_privilege;
            }
            catch (Exception)
            {
            }
        }
    }
}
