/*
 * Shows one booked seminar: a QR code, the location text, an online or offline layout, and the
 * seminar's condition HTML rendered in a WebView. Link taps in the WebView, and URLs sent through
 * the "shouldLoadUrl" message while the page is visible, both go through openUrlLink. That method
 * only offers to open URLs that appear in the condition text. The Done button and the link handler
 * share the _isCilck flag, so only one of these actions runs at a time. Done reloads the activity
 * list and history and replaces this page with the list page, or with an error screen that leads
 * to it.
 */
using System;
using System.IO;

using Xamarin.Forms;

using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Prime.Component;
using BrasaRex.ViewModels.Prime.ActivityBooking;
using BrasaRex.DTO.Prime;
using BrasaRex.SAL;
using BrasaRex.Resources;
using BrasaRex.Views.Prime.Custom;

namespace BrasaRex.Views.Prime.ActivityBooking
{
    public partial class ActivityHistoryPage : ContentPage
    {
        private readonly ActivityBookingPageViewModel _vm;
        private readonly PrimeMenuItem _menuItem;
        private readonly ActivityResponseDetail _activityHistoryDetail;
        /// <summary>
        /// OnAppearing runs every time the page reappears, so this flag keeps the Navigating
        /// handler from being attached more than once.
        /// </summary>
        private bool _isSet_Navigating = false;
        /// <summary>
        /// Set while a Done reload or a link confirmation is in progress, and reset on every exit
        /// path of those handlers, including exceptions.
        /// </summary>
        private bool _isCilck = false;

        /// <summary>
        /// The view model receives the whole response, while only its detail part is kept for the
        /// layout checks in SetLayoutInitial.
        /// </summary>
        public ActivityHistoryPage(PrimeMenuItem menuItem, ActivityResponse activityHistoryDetail)
        {
            _vm = new ActivityBookingPageViewModel(activityHistoryDetail);
            _activityHistoryDetail = activityHistoryDetail.ActivityResponseDetail;
            _menuItem = menuItem;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = _vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetDetail();
            SetLayoutInitial();
            if (!this._isSet_Navigating)
            {
                this.SeminarDetailWebView.Navigating += new EventHandler<WebNavigatingEventArgs>(this.webviewNavigating);
                this._isSet_Navigating = true;
            }

            // The subscription is added on each appearance and removed in OnDisappearing, so URLs
            // from the app are handled only while this page is showing.
            MessagingCenter.Subscribe<App, string>(this, "shouldLoadUrl", (sender, arg) =>
            {
                this.openUrlLink(arg);
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App, string>(this, "shouldLoadUrl");
        }

        private void SetLayoutInitial()
        {
            // The factory lambda wraps QRCodeByte in a new MemoryStream each time the image source
            // is read.
            QRCodeImg.Source = ImageSource.FromStream(() => { return new MemoryStream(_vm.QRCodeByte); });
            if (string.IsNullOrEmpty(_activityHistoryDetail.SeminarLocationDetail))
            {
                lblLocationDetail.IsVisible = false;
            }

            // Any other content type leaves both grids with the visibility set in the markup.
            if (_activityHistoryDetail.ContentType == ContentType.OFFLINE_SEMINAR)
            {
                OfflineGrid.IsVisible = true;
                OnlineGrid.IsVisible = false;
            }
            else if (_activityHistoryDetail.ContentType == ContentType.ONLINE_SEMINAR)
            {
                OfflineGrid.IsVisible = false;
                OnlineGrid.IsVisible = true;
                SetDetail();
            }
        }

        private void SetDetail()
        {
            try
            {
                // The base URL lets the relative font path 'Fonts/DalviroCondensedMedium.ttf' in
                // the HTML resolve against the platform location.
                var baseURL = DependencyService.Get<IBaseUrl>().Get();
                string source = @"<html><head><meta name=""viewport"" content=""width=device-width,initial-scale=1,maximum-scale=1"" >"
                                  + @"<style type=""text/css"">"
                                  + @"@font-face {font-family: DalviroCondensedMedium;src: url('Fonts/DalviroCondensedMedium.ttf')}"
                                  + @"div {font-family: DalviroCondensedMedium;font-size: 14;color:rgb(58, 52, 51);}</style></head><body>"
                                  + @"<div style= ""margin: -10px 0px 0px -8px;"">" + _vm.Condition + @"</div></body></html>";

                // Any exception while building the source is swallowed, and the WebView keeps its
                // previous content.
                SeminarDetailWebView.Source = new HtmlWebViewSource { Html = source, BaseUrl = baseURL };

            }
            catch (Exception)
            {
            }
        }

        private async void OnDoneClicked(object sender, EventArgs e)
        {
            try
            {
                // A second tap during a reload is ignored, but the finally block still runs and
                // removes the waiting sign.
                if (!_isCilck)
                {
                    _isCilck = true;
                    FullWaitingSign.ShowWaitingSign(this);
                    ListActivity activities = await PrinoMex.Current.Connection.GetActivityList(_menuItem.MenuId);
                    ListActivityHistory activityHistoryList = await PrinoMex.Current.Connection.GetActivityHistory();
                    // An error on either request shows the error screen with the list page as its
                    // follow-up, and passes 2 rather than 1 to the stack helper.
                    if (!string.IsNullOrEmpty(activities.ErrorMessage) || !string.IsNullOrEmpty(activityHistoryList.ErrorMessage))
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this,
                        new PrimeFinalScreen(Mode.RED, PrimeResources.handle_error_title_prime, PrimeResources.handle_error_message_prime, null, PrimeResources.done, new ActivityListPage(_menuItem, activities, activityHistoryList)), 2);
                    }
                    else
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new ActivityListPage(_menuItem, activities, activityHistoryList), 1);
                    }
                    _isCilck = false;
                }
            }
            catch (Exception)
            {
                _isCilck = false;
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private void webviewNavigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                string url = e.Url;
                openUrlLink(url);
            }
            catch (Exception)
            {
                _isCilck = false;
            }
        }

        private async void openUrlLink(string urlRequest)
        {
            try
            {
                string url = urlRequest;
                int lasti = url.LastIndexOf('/');
                url = (lasti == url.Length - 1) ? url.Substring(0, lasti) : url;
                var urlIngestedList = PrimeUtils.GetUrlLinkList(_vm.Condition);
                // Find returns null when no link in the condition text matches exactly.
                string findedUrl = urlIngestedList.Find(item => item == url);
                if (!string.IsNullOrEmpty(url) || !string.IsNullOrEmpty(findedUrl))
                {
                    // A non-empty URL that is not in the list resets the flag and stops here
                    // without showing any prompt.
                    if (url != findedUrl)
                    {
                        _isCilck = false;
                        return;
                    }
                }
                else
                {
                    return;
                }

                if (!_isCilck)
                {
                    _isCilck = true;
                    // The HTML source is reassigned before the prompt appears.
                    SetDetail();
                    var check = await DisplayAlert(PrimeResources.webview_navigating_alert, url, PrimeResources.confirm_popup, PrimeResources.cancel_popup);
                    if (check)
                    {
                        // The page is pushed only after the user confirms the alert.
                        await NavigationUtils.PushPageWithoutTabBar(this, new WebDetailPage((url).ToString()));
                    }
                    _isCilck = false;
                }
            }
            catch (Exception)
            {
                _isCilck = false;
            }
        }
    }
}
