/*
 * Shows the page that follows an activity booking. It displays a QR code made from the view
 * model's bytes, either the offline or the online seminar layout, and the booking's condition text
 * rendered as HTML in a web view. Links reach openUrlLink from the web view's Navigating event or
 * from an App-wide "shouldLoadUrl" message, and only links found in the condition text lead to a
 * confirm alert and a WebDetailPage. The Done button reloads the activity list and history, then
 * replaces this page with the list, or with an error screen that leads to it. One flag, _isCilck,
 * is shared by the Done handler and link opening, so neither starts while the other is running.
 */
using System;
using System.IO;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.DTO.Prime;
using BrasaRex.ViewModels.Prime.ActivityBooking;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Prime.Custom;
using BrasaRex.Views.Prime.Component;

namespace BrasaRex.Views.Prime.ActivityBooking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivityBookingSuccessPage : ContentPage
    {
        /// <summary>
        /// Built from the booking response in the constructor; it supplies QRCodeByte and the
        /// Condition HTML, which is used both for rendering and for matching links.
        /// </summary>
        private readonly ActivityBookingPageViewModel _vm;

        private readonly ActivityResponseDetail _activityResponse;

        /// <summary>
        /// Its MenuId is passed to GetActivityList when Done is pressed, and the item itself is
        /// handed on to ActivityListPage.
        /// </summary>
        private readonly PrimeMenuItem _menuItem;  

        /// <summary>
        /// OnAppearing runs on every return to the page, so this flag stops the Navigating handler
        /// from being attached more than once.
        /// </summary>
        private bool IsSet_Navigating;

        /// <summary>
        /// Re-entry guard shared by OnDoneClicked and openUrlLink; it is set on entry and cleared
        /// on finish or on any caught exception.
        /// </summary>
        private bool _isCilck;

        public ActivityBookingSuccessPage(PrimeMenuItem menuItem, ActivityResponse activityResponse)
        {
            _vm = new ActivityBookingPageViewModel(activityResponse);
            _menuItem = menuItem;
            _activityResponse = activityResponse.ActivityResponseDetail;
            {
                NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();
                BindingContext = _vm;
            }
        }

        /// <summary>
        /// Call after this view is display.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            {
                SetDetail();
                SetLayoutInitial();
                if (!IsSet_Navigating)
                {
                    SeminarDetailWebView.Navigating += webviewNavigating;
                    IsSet_Navigating = true;
                }

                // Subscribed on each appearance and removed in OnDisappearing, so message-driven
                // links are handled only while this page is shown.
                MessagingCenter.Subscribe<App, string>(this, "shouldLoadUrl", (sender, arg) =>
                {
                    openUrlLink(arg);
                });
            }
        }

        /// <summary>
        /// Call after this view is not display.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            {
                MessagingCenter.Unsubscribe<App, string>(this, "shouldLoadUrl");
            }
        }

        /// <summary>
        /// Set up layout on this view.
        /// </summary>
        private void SetLayoutInitial()
        {
            {
                // The factory lambda makes a new MemoryStream over the same bytes each time the
                // image source is read.
                QRCodeImg.Source = ImageSource.FromStream(() => new MemoryStream(_vm.QRCodeByte));

                if (string.IsNullOrEmpty(_activityResponse.SeminarLocationDetail))
                {
                    lblLocationDetail.IsVisible = false;
                }

                // Content types other than these two leave both grids at their XAML visibility.
                if (_activityResponse.ContentType == ContentType.OFFLINE_SEMINAR)
                {
                    OfflineGrid.IsVisible = true;
                    OnlineGrid.IsVisible = false;
                }
                else if (_activityResponse.ContentType == ContentType.ONLINE_SEMINAR)
                {
                    OfflineGrid.IsVisible = false;
                    OnlineGrid.IsVisible = true;
                    SetDetail();
                }
            }
        }

        /// <summary>
        /// Set value to detail of web view.
        /// </summary>
        private void SetDetail()
        {
            // Any failure while building or assigning the source is swallowed, and the web view
            // keeps whatever it showed before.
            try
            {
                // Condition is concatenated without escaping, so its markup renders as HTML and
                // its anchors become navigable links.
                string htmlStringCondition0 = "<html><head>"
                + "<meta name=\"viewport\" content=\"width=device-width,initial-scale=1,maximum-scale=1\" >"
                + "<style type=\"text/css\">"
                + "@font-face {font-family: DalviroCondensedMedium;"
                + "src: url('Fonts/DalviroCondensedMedium.ttf')"
                + "}"
                + "div {"
                + "font-family: DalviroCondensedMedium;"
                + "font-size: 14;"
                + "color:rgb(58, 52, 51);"
                + "flex-wrap: wrap;"
                + "}"
                + "</style></head><body>"
                + "<div style= \"margin: -10px 0px 0px -8px;\">" + _vm.Condition + "</div></body></html>";

                // BaseUrl comes from the platform IBaseUrl service, so the relative font url in
                // the @font-face rule resolves against it.
                var htmlWebViewSource = new HtmlWebViewSource
                {
                    BaseUrl = DependencyService.Get<IBaseUrl>().Get(),
                    Html = htmlStringCondition0
                };

                SeminarDetailWebView.Source = htmlWebViewSource;

            }
            catch (Exception) { }
        }

        /// <summary>
        /// The function that will call when "done" is clicked.
        /// </summary>
        private async void OnDoneClicked(object sender, EventArgs e)
        {
            try
            {
                if (!_isCilck)
                {
                    {
                        _isCilck = true;
                    }

                    // The waiting sign is removed in the finally block on every path.
                    FullWaitingSign.ShowWaitingSign(this);

                    var activities = await PrinoMex.Current.Connection.GetActivityList(_menuItem.MenuId);

                    var activityHistory = await PrinoMex.Current.Connection.GetActivityHistory();

                    // If either call reports an error, a red error screen is shown, and its done
                    // action opens the list page built from the same results.
                    if (!string.IsNullOrEmpty(activities.ErrorMessage) || !string.IsNullOrEmpty(activityHistory.ErrorMessage))
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new PrimeFinalScreen(Mode.RED, PrimeResources.handle_error_title_prime
                                                                , PrimeResources.handle_error_message_prime
                                                                , null
                                                                , PrimeResources.done
                                                                , new ActivityListPage(_menuItem, activities, activityHistory)), 2);
                    }
                    else
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new ActivityListPage(_menuItem, activities, activityHistory), 1);

                    }

                    // Reset after navigation so that Done works again if this page is shown again.
                    _isCilck = false;
                }

            }
            catch (Exception)
            {
                _isCilck = false;
            }
            finally
            {
                // Runs on every path, including when a click is ignored because _isCilck was
                // already set.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Call when webview navigates to a url.
        /// </summary>
        private void webviewNavigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                var url = e.Url;

                // openUrlLink is async void, so this try only sees exceptions thrown before its
                // first await; later ones are caught inside openUrlLink itself.
                openUrlLink(url);
            }
            catch (Exception)
            {
                _isCilck = false;
            }
        }

        /// <summary>
        /// Check url from webview navigate whether need to open web browser or not.
        /// </summary>
        /// <param name="urlRequest">URL linking in webview.</param>
        private async void openUrlLink(string urlRequest)
        {
            try
            {
                string forLink = urlRequest;

                int index = forLink.LastIndexOf('/');
                forLink = index == forLink.Length - 1 ? forLink.Substring(0, index) : forLink;

                // Find returns null when no link in the condition text equals the trimmed url.
                string htmlUrl = PrimeUtils.GetUrlLinkList(_vm.Condition).Find(item => item == forLink);

                if (string.IsNullOrEmpty(forLink) && string.IsNullOrEmpty(htmlUrl))
                {
                    return;
                }

                // Urls that are not among the condition's links end here with the guard cleared
                // and no alert shown.
                if (forLink != htmlUrl)
                {
                    _isCilck = false;
                    return;
                }

                if (!_isCilck)
                {
                    {
                        _isCilck = true;
                    }

                    // Reassigning the HTML source puts the web view back on the condition text
                    // before the alert and the link page are shown.
                    SetDetail();
                    bool confirm = await DisplayAlert(PrimeResources.webview_navigating_alert, forLink.ToString(), PrimeResources.confirm_popup, PrimeResources.cancel_popup);

                    if (confirm)
                    {
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new WebDetailPage(forLink.ToString()));
                        }
                    }

                    // Cleared after the alert is answered, or after the pushed page returns, so
                    // the next link can be handled.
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
