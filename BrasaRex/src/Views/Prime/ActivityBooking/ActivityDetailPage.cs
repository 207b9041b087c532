/*
 * Shows the details of a seminar or information activity, renders its HTML description in a web
 * view, and leads the user to booking, to the booked record, or to cancellation. Each time the
 * page appears it rebuilds the web view content, hides empty speaker and location fields, and sets
 * the booking buttons from the seminar status. Links tapped in the web view, and URLs received
 * through the "shouldLoadUrl" message, go through one handler that opens only URLs found in the
 * description, after a confirmation. All handlers share the _isCilck flag, so only one booking,
 * history, cancel or link action runs at a time.
 */
using System;
using BrasaRex.DTO.Prime;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Prime.ActivityBooking;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Prime.Component;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Prime.ActivityBooking
{
    public partial class ActivityDetailPage : ContentPage
    {
        /// <summary>
        /// Built from the activity detail and used as the binding context; it supplies the
        /// SeminarDetail HTML and the CancelBooking call.
        /// </summary>
        private readonly ActivityDetailPageViewModel _vm;
        private readonly PrimeMenuItem _menuItem;
        private readonly ActivityDetailEntity _activityDetail;
        /// <summary>
        /// OnAppearing runs every time the page is shown again, so this flag keeps the Navigating
        /// handler from being attached twice, which would make one link tap call openUrlLink more
        /// than once.
        /// </summary>
        private bool IsSet_Navigating;
        /// <summary>
        /// Busy flag shared by all click and link handlers: set before awaited work and cleared
        /// afterwards, and also in each catch block so a failure cannot leave the page locked.
        /// </summary>
        private bool _isCilck;

        public ActivityDetailPage(PrimeMenuItem menuItem, ActivityDetail activityDetail)
        {
            _vm = new ActivityDetailPageViewModel(activityDetail);
            _activityDetail = activityDetail.ActivityDetailData;
            _menuItem = menuItem;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = _vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The web view source is rebuilt on every appearance, not only the first.
            SetDetail();
            SetLayoutInitial();
            if (!IsSet_Navigating)
            {
                SeminarDetailWebView.Navigating += webviewNavigating;
                IsSet_Navigating = true;
            }
            // Subscribed on each appearance and removed in OnDisappearing, so the message is
            // handled only while this page is visible.
            MessagingCenter.Subscribe<App, string>(this, "shouldLoadUrl", (sender, arg) =>
            {
                openUrlLink(arg);
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App, string>(this, "shouldLoadUrl");
        }

        /// <summary>
        /// Only hides fields, never shows them again. Seminars show the participant counter and
        /// information items hide it, while other content types keep whatever the XAML set. A null
        /// status returns before the buttons are touched.
        /// </summary>
        private void SetLayoutInitial()
        {
            if (string.IsNullOrEmpty(_activityDetail.SpeakerName2))
            {
                Speaker2.IsVisible = false;
            }
            if (string.IsNullOrEmpty(_activityDetail.SpeakerName3))
            {
                Speaker3.IsVisible = false;
            }
            if (string.IsNullOrEmpty(_activityDetail.SpeakerDescription1))
            {
                lblSpeakerDescription1.IsVisible = false;
            }
            if (string.IsNullOrEmpty(_activityDetail.SpeakerDescription2))
            {
                lblSpeakerDescription2.IsVisible = false;
            }
            if (string.IsNullOrEmpty(_activityDetail.SpeakerDescription3))
            {
                lblSpeakerDescription3.IsVisible = false;
            }
            if (string.IsNullOrEmpty(_activityDetail.SeminarLocationDetail))
            {
                lblLocationDetail.IsVisible = false;
            }

            if (_activityDetail.ContentType == ContentType.OFFLINE_SEMINAR || _activityDetail.ContentType == ContentType.ONLINE_SEMINAR)
            {
                ParticipantsCouter.IsVisible = true;
            }
            else if (_activityDetail.ContentType == ContentType.INFORMATION)
            {
                ParticipantsCouter.IsVisible = false;
            }

            if (!_activityDetail.SeminarStatus.HasValue)
            {
                return;
            }

            // Example: FULL and SESSION_HAS_END show a disabled book button and hide the counter.
            // AVAILABLE enables the button and leaves the counter as set above. BOOKED replaces
            // the book button with BookedButtonGrid.
            switch (_activityDetail.SeminarStatus.Value)
            {
                case SeminarStatus.FULL:
                    BookButton.IsEnabled = false;
                    BookButton.IsVisible = true;
                    BookedButtonGrid.IsVisible = false;
                    ParticipantsCouter.IsVisible = false;
                    break;
                case SeminarStatus.BOOKED:
                    BookButton.IsVisible = false;
                    BookedButtonGrid.IsVisible = true;
                    ParticipantsCouter.IsVisible = false;
                    break;
                case SeminarStatus.AVAILABLE:
                    BookButton.IsEnabled = true;
                    BookButton.IsVisible = true;
                    BookedButtonGrid.IsVisible = false;
                    break;
                case SeminarStatus.SESSION_HAS_END:
                    BookButton.IsEnabled = false;
                    BookButton.IsVisible = true;
                    BookedButtonGrid.IsVisible = false;
                    ParticipantsCouter.IsVisible = false;
                    break;
            }
        }

        private void SetDetail()
        {
            try
            {
                // Wraps the description in a page with a fixed viewport, a font loaded by relative
                // path, and a negative margin on the div. The description is inserted as it is.
                string html = "<html><head><meta name=\"viewport\" content=\"width=device-width,initial-scale=1,maximum-scale=1\" ><style type=\"text/css\">@font-face {font-family: DalviroCondensed;src: url('Fonts/DalviroCondensed.ttf')}div {font-family: DalviroCondensed;font-size: 17;color:rgb(83, 86, 90);}</style></head><body><div style= \"margin: -5px 0px 0px -9px;\">" + _vm.SeminarDetail + "</div></body></html>";
                // The platform IBaseUrl service supplies the base that the relative font path
                // resolves against. Any exception is swallowed, and the previous source stays.
                SeminarDetailWebView.Source = new HtmlWebViewSource
                {
                    BaseUrl = DependencyService.Get<IBaseUrl>().Get(),
                    Html = html
                };
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A seminar goes to the confirm page with the count from ParticipantsCouter. An
        /// information item closes this page instead. The waiting sign is shown before the flag
        /// check and removed in finally on every path.
        /// </summary>
        private async void OnBookingClicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                if (!_isCilck)
                {
                    _isCilck = true;
                    if (_activityDetail.ContentType == ContentType.OFFLINE_SEMINAR || _activityDetail.ContentType == ContentType.ONLINE_SEMINAR)
                    {
                        await NavigationUtils.PushPageWithoutTabBar(this, new ActivityComfirmPage(_menuItem, _activityDetail, ParticipantsCouter.Number));
                    }
                    else if (_activityDetail.ContentType == ContentType.INFORMATION)
                    {
                        // The pop is started but not awaited.
                        _ = Navigation.PopAsync();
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

        /// <summary>
        /// Loads the booked record by HistId. If either response carries an error message, or
        /// PrivilegeNameTH is empty, it reloads the activity list and history and shows a red final
        /// screen that leads to a fresh ActivityListPage. Otherwise it opens the history page with
        /// the response.
        /// </summary>
        private async void OnBookedClicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                if (!_isCilck)
                {
                    _isCilck = true;
                    // HistId must have a value here. If it is null, .Value throws, and the catch
                    // clears the flag.
                    ActivityResponse response = await PrinoMex.Current.Connection.GetActivityHistoryById(_activityDetail.HistId.Value);
                    if (!string.IsNullOrEmpty(response.ActivityResponseDetail.ErrorMessage) || !string.IsNullOrEmpty(response.ErrorMessage) || string.IsNullOrEmpty(response.ActivityResponseDetail.PrivilegeNameTH))
                    {
                        ListActivity activities = await PrinoMex.Current.Connection.GetActivityList(_menuItem.MenuId);
                        ListActivityHistory histories = await PrinoMex.Current.Connection.GetActivityHistory();
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new PrimeFinalScreen(Mode.RED, PrimeResources.handle_error_title_prime, PrimeResources.handle_error_message_prime, null, PrimeResources.done, new ActivityListPage(_menuItem, activities, histories)), 2);
                    }
                    else
                    {
                        await NavigationUtils.PushPageWithoutTabBar(this, new ActivityHistoryPage(_menuItem, response));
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

        /// <summary>
        /// Unlike the other handlers, this one sets the flag before showing the waiting sign.
        /// Declining the dialog, or a null CancelBooking response, ends without navigation.
        /// </summary>
        private async void OnCancelClicked(object sender, EventArgs e)
        {
            try
            {
                if (!_isCilck)
                {
                    _isCilck = true;
                    FullWaitingSign.ShowWaitingSign(this);
                    if (await DisplayAlert(PrimeResources.activity_cancel_booking, PrimeResources.activity_cancel_booking_popup, PrimeResources.confirm_popup, PrimeResources.cancel_popup))
                    {
                        PrimeResponseEntity response = await _vm.CancelBooking(_activityDetail.HistId.Value);
                        if (response != null)
                        {
                            // The list and history are refetched before the outcome is checked, so
                            // both the red and the green screens lead to an up-to-date
                            // ActivityListPage.
                            ListActivity activities = await PrinoMex.Current.Connection.GetActivityList(_menuItem.MenuId);
                            ListActivityHistory histories = await PrinoMex.Current.Connection.GetActivityHistory();
                            // Cancellation counts as failed when an error message is present or
                            // Data is false.
                            if (!string.IsNullOrEmpty(response.ErrorMessage) || !response.Data)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new PrimeFinalScreen(Mode.RED, PrimeResources.cancellation_unsuccessful, PrimeResources.unsuccessful_result, null, PrimeResources.done, new ActivityListPage(_menuItem, activities, histories)), 2);
                            }
                            else
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new PrimeFinalScreen(Mode.GREEN, PrimeResources.activity_cancel_success, null, null, PrimeResources.done, new ActivityListPage(_menuItem, activities, histories)), 2);
                            }
                        }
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
                // Trailing whitespace is trimmed before the URL is checked against the description
                // links.
                string url = e.Url.TrimEnd();
                openUrlLink(url);
            }
            catch (Exception)
            {
                _isCilck = false;
            }
        }

        /// <summary>
        /// Normalizes the requested URL and looks for an equal entry among the links extracted from
        /// the description. Example: if the description links X and the request normalizes to X,
        /// the link proceeds to the dialog. A URL Y that is not in the list leaves matchedUrl null,
        /// so it differs from Y and the method returns.
        /// </summary>
        private async void openUrlLink(string urlRequest)
        {
            try
            {
                string url = PrimeUtils.GetUrlLink(urlRequest);
                string matchedUrl = PrimeUtils.GetUrlLinkList(_vm.SeminarDetail).Find(item => item == url);

                // When both values are empty, nothing is done and the flag is left as it is.
                if (string.IsNullOrEmpty(url) && string.IsNullOrEmpty(matchedUrl))
                {
                    return;
                }
                // Any URL that is not in the description is ignored, and the flag is cleared.
                if (url != matchedUrl)
                {
                    _isCilck = false;
                    return;
                }

                if (!_isCilck)
                {
                    _isCilck = true;
                    // Reloads the description into the web view before the dialog is shown.
                    SetDetail();
                    if (await DisplayAlert(PrimeResources.webview_navigating_alert, url, PrimeResources.confirm_popup, PrimeResources.cancel_popup))
                    {
                        // The confirmed URL opens in a separate WebDetailPage.
                        await NavigationUtils.PushPageWithoutTabBar(this, new WebDetailPage(url.ToString()));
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
