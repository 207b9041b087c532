/*
 * Shows the identity provider main menu with three rows (list, apply, cancel) and a footer that
 * words the user's level from the ResultEntity handed to the constructor. The constructor binds
 * the page to itself, starts a background fetch of a language-specific "more info" address into
 * url, and builds the menu rows. The level wording runs only on the first appearance. Selecting a
 * row either pushes the list page, checks consent terms before entering the apply flow, or asks
 * for confirmation and starts cancellation. Cancellation may pass through a PIN page whose nested
 * callback verifies the PIN and moves on to the waiting page. The apply and cancel steps show
 * FullWaitingSign on the page and remove it when each of their branches ends.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID.IDP
{
    public partial class IDPMainMenuPage : ContentPage
    {
        /// <summary>
        /// Row models for the menu list. UpdateDisplay replaces the whole list and raises the
        /// change itself, because this auto-property's setter sends no notification.
        /// </summary>
        public List<MenuItem> MenuItems { get; set; }

        string _leveltext;
        public string LevelText
        {
            get { return this._leveltext; }
            set
            {
                _leveltext = value;

                // The footer label binds to LevelText, so this notification is what shows the
                // level once IDPLevelWording sets it.
                this.OnPropertyChanged("LevelText");
            }
        }

        string _headerleveltext;
        public string LevelHeaderText
        {
            get { return this._headerleveltext; }
            set
            {
                _headerleveltext = value;

                this.OnPropertyChanged("LevelHeaderText");
            }
        }

        string _moreinfo;
        public string MoreinfoText
        {
            get { return this._moreinfo; }
            set
            {
                _moreinfo = value;

                this.OnPropertyChanged("MoreinfoText");
            }
        }

        /// <summary>
        /// Address opened by the more-info tap. The background task in getSystemConfig writes it,
        /// so it keeps its initial value until that fetch completes.
        /// </summary>
        string url = "";

        /// <summary>
        /// Level result handed in by the constructor; its ResultValue chooses the footer wording in
        /// IDPLevelWording.
        /// </summary>
        ResultEntity IDPLevel = new ResultEntity();

        /// <summary>
        /// Makes the level wording run only on the first OnAppearing, not again each time the page
        /// reappears after a pushed page is popped.
        /// </summary>
        bool isLoaded = false;

        public IDPMainMenuPage(ResultEntity result)
        {
            IDPLevel = result;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Binding to the page itself lets bindings resolve against LevelText, MenuItems and
            // the other properties declared here.
            BindingContext = this;
            // The config fetch is started but not awaited, so the constructor returns before url
            // is filled.
            getSystemConfig();
            UpdateDisplay();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!isLoaded)
            {
                // Queued on the main thread, where LevelText is set and the waiting sign shown
                // and removed.
                Device.BeginInvokeOnMainThread(IDPLevelWording);
                isLoaded = true;
            }
            // Runs on every appearance, not only the first, and pairs with the ResetLanguage call
            // in BackButton_Clicked.
            NDIDUtils.SetLanguage();
        }

        private void IDPLevelWording()
        {
            FullWaitingSign.ShowWaitingSign(this);
            // A null or empty ResultValue hides the header label. A value other than "1" to "4"
            // leaves LevelText unset but keeps the label visible. For example, ResultValue "3"
            // sets the third status wording.
            if (!string.IsNullOrEmpty(IDPLevel.ResultValue))
            {
                switch (IDPLevel.ResultValue)
                {
                    case "1":
                        LevelText = NDIDResources.idplevel_status_1;
                        break;
                    case "2":
                        LevelText = NDIDResources.idplevel_status_2;
                        break;
                    case "3":
                        LevelText = NDIDResources.idplevel_status_3;
                        break;
                    case "4":
                        LevelText = NDIDResources.idplevel_status_4;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                LevelHeaderLabel.IsVisible = false;
            }
            // The sign is shown and removed in the same synchronous run, with no await between
            // them.
            FullWaitingSign.RemoveWaitingSign(this);
        }
        void UpdateDisplay()
        {
            MenuItems = new List<MenuItem>
            {
                new MenuItem
                {
                    MainMenuType = IDPMainMenuType.List,
                    Text = NDIDResources.idp_main_menu_item_list
                },
                new MenuItem
                {
                    MainMenuType = IDPMainMenuType.Apply,
                    Text = NDIDResources.idp_main_menu_item_apply
                },
                new MenuItem
                {
                    MainMenuType = IDPMainMenuType.Cancel,
                    Text = NDIDResources.idp_main_menu_item_cancel
                }
            };

            OnPropertyChanged("MenuItems");
        }

        /// <summary>
        /// Clearing SelectedItem at the end lets the same row be picked again; any re-entry with a
        /// null SelectedItem is skipped by the null check.
        /// </summary>
        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs eventArgs)
        {
            ListView listView = sender as ListView;
            MenuItem menuItem = eventArgs.SelectedItem as MenuItem;
            if (menuItem != null)
            {
                switch (menuItem.MainMenuType)
                {
                    case IDPMainMenuType.List:
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new IDPMenuPage());
                        });
                        break;
                    case IDPMainMenuType.Apply:
                        // The sign is shown before the work is queued, and each result branch
                        // below removes it.
                        FullWaitingSign.ShowWaitingSign(this);
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Asks whether the consent ID card terms were accepted. The term
                            // subtype is sent as the string of the enum member's hash code.
                            var terms = await PrinoMex.Current.Connection.EnrollmentCheckAcceptTerm(SubTypeTermandConditions.ConsentIDCardTermAndCon.GetHashCode().ToString());
                            if (!terms.IsError())
                            {
                                // If the terms are accepted, the code refreshes the list data and
                                // sets the shared flow and status markers before pushing the
                                // suggestion page. If not, it alerts and replaces this page with
                                // the uplift suggestion page.
                                if (terms.Result)
                                {
                                    await IDPUtils.UpdateLOVData();
                                    NDIDPDPAHelper.NDIDFlow = NDIDPDPAHelper.NDIDFlowName.IDP;
                                    IDPUtils.StatusPage = IDPUtils.NDIDServiceStatusPage.SelfEnrollment;
                                    await NavigationUtils.PushPageWithoutTabBar(this, new IDPSuggestionPage());
                                    FullWaitingSign.RemoveWaitingSign(this);
                                }
                                else
                                {
                                    await DisplayAlert(NDIDResources.idp_uplift_popup_title, NDIDResources.idp_uplift_popup_message, NDIDResources.button_ok);
                                    await NavigationUtils.PushAndRemoveCurrentPage(this, new IDPUpliftSuggestionPage());
                                    FullWaitingSign.RemoveWaitingSign(this);
                                }
                            }
                            else
                            {
                                // IsUnsuccessPage is nullable; a null here is treated as false
                                // and shows the error alert.
                                if (terms.IsUnsuccessPage != true)
                                {
                                    await DisplayAlert("", terms.ErrorMessage, NDIDResources.button_ok);
                                }
                                else if (terms.IsUnsuccessPage == true)
                                {
                                    await NavigationUtils.PushAndRemoveCurrentPage(this, new IDPUnsuccessPage(terms));
                                }
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                        });
                        break;
                    case IDPMainMenuType.Cancel:
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // A two-button DisplayAlert returns true only for the accept button,
                            // so choosing Cancel ends the flow here.
                            bool confirm = await DisplayAlert(NDIDResources.idp_cancel_popup_title, NDIDResources.idp_cancel_popup_message, NDIDResources.button_ok, StringResources.button_Cancel);
                            if (!confirm)
                            {
                                return;
                            }
                            // This call queues its own main-thread work and returns at once.
                            CancelNDIDConfirmFlow();
                        });
                        break;

                }
            }
            listView.SelectedItem = null;
        }

        private void Moreinfo_Tapped(object sender, EventArgs eventArgs)
        {
            // Any exception from building the Uri or opening it is caught and dropped, so a tap
            // with no usable address does nothing visible.
            try
            {
                if (url != null)
                {
                    Device.OpenUri(new Uri(url));
                }
            }
            catch { }
        }
        private void getSystemConfig()
        {
            string configName = "";
            // Only the exact code "th" selects the Thai config; any other language value uses the
            // English one.
            if (PrinoMex.Current.Language == "th")
            {
                configName = "MORE_INFO_TH";
            }
            else
            {
                configName = "MORE_INFO_EN";
            }
            // Runs on the thread pool; url is assigned when the reply arrives, and nothing waits
            // on it.
            Task.Run(async () =>
            {
                SystemConfigEntity systemConfigEntity = await PrinoMex.Current.Connection.GetConfigByConfigName("IDP", configName);
                url = systemConfigEntity.ConfigValue;
            });
        }

        private void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            // The language is reset before leaving, undoing the SetLanguage call made in
            // OnAppearing.
            NDIDUtils.ResetLanguage(this);
            NavigationUtils.GoToOverviewPageOrLoginPage();
        }

        /// <summary>
        /// ConfirmFlow == 1 means the backend wants a PIN before cancelling. An error result shows
        /// an alert; any other value goes straight to the waiting page.
        /// </summary>
        void CancelNDIDConfirmFlow()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                FullWaitingSign.ShowWaitingSign(this);
                // The status page is set to Unenrollment before the backend call, whatever the
                // call returns.
                IDPUtils.StatusPage = IDPUtils.NDIDServiceStatusPage.Unenrollment;
                ResultEntity result = await PrinoMex.Current.Connection.CancelNDIDConfirmFlow();
                if (result.IsError())
                {
                    await DisplayAlert("", result.ErrorMessage, NDIDResources.button_ok);
                }
                else if (result.ConfirmFlow == 1)
                {
                    CancelNDIDVerifyPINCallback cancelPINCallback = new CancelNDIDVerifyPINCallback();
                    SyrorelOTPBox.OTPFlow OTPFlow = SyrorelOTPBox.OTPFlow.PIN;
                    string description = StringResources.OTPBox_Pin;
                    ConfirmOTPNewPage confirmOTPNewPage = new ConfirmOTPNewPage(StringResources.button_back, description, "", cancelPINCallback, OTPFlow, null, null,false,false,false);
                    await Navigation.PushAsync(confirmOTPNewPage);
                }
                else
                {
                    await NavigationUtils.PushPageWithoutTabBar(this, new IDPWaitingPage());
                }
                // Reached after every branch, including after the PIN page has been pushed over
                // this page.
                FullWaitingSign.RemoveWaitingSign(this);
            });
        }

        /// <summary>
        /// Pairs a menu action with its display text; ListView_ItemSelected switches on
        /// MainMenuType to pick the action.
        /// </summary>
        public class MenuItem
        {
            public IDPMainMenuType MainMenuType { get; set; }

            public string Text { get; set; }
        }

        /// <summary>
        /// Callback for the PIN page in the cancel flow: going back pops the PIN page, and
        /// confirming verifies the PIN with the backend.
        /// </summary>
        private class CancelNDIDVerifyPINCallback : ConfirmOTPCallbackNew
        {
            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                FullWaitingSign.ShowWaitingSign(page);
                bool status = true;
                // The call is awaited outside the try, so an exception from it leaves the method
                // without returning a status.
                ResultEntity response = await PrinoMex.Current.Connection.CancelNDIDVerifyPIN(otpPasword);
                try
                {
                    // Returns true after success or when the unsuccess page takes over. Returns
                    // false for a plain error, after which the OTP box is cleared for another try.
                    // Navigation and sign removal are queued to the main thread, so they run after
                    // this method has returned.
                    if (response.IsError())
                    {
                        if (response.IsUnsuccessPage == true)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new IDPUnsuccessPage(response), 1);
                                FullWaitingSign.RemoveWaitingSign(page);
                            });
                            status = true;
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(page, response);
                                page.ClearOTP();
                                FullWaitingSign.RemoveWaitingSign(page);
                            });
                            status = false;
                        }
                    }
                    else
                    {
                        // The sign is removed right after the push is queued, not after the push
                        // completes.
                        FullWaitingSign.ShowWaitingSign(page);
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithoutTabBar(page, new IDPWaitingPage());
                        });
                        FullWaitingSign.RemoveWaitingSign(page);
                        status = true;
                    }
                }
                catch (Exception)
                {
                }
                // If the try block throws, the exception is swallowed and status keeps the value
                // it had at that point, which is true by default.
                return status;
            }
        }
    }
}
