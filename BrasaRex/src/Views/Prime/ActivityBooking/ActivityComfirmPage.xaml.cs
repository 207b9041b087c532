/*
 * Shows a confirmation view for booking an activity for a chosen number of participants, bound to
 * a view model built from the activity detail and that count. Each time the page appears, it hides
 * the speaker, description and location elements whose text is empty. The confirm handler sends
 * the booking through the view model. Depending on the outcome, it then navigates to an
 * unsuccessful screen, a seminar-full screen or a success page.
 */
using BrasaRex.DTO.Prime;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.ViewModels.Prime.ActivityBooking;
using BrasaRex.SAL;
using BrasaRex.Resources;

namespace BrasaRex.Views.Prime.ActivityBooking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivityComfirmPage : ContentPage
    {
        /// <summary>
        /// Set as the page's BindingContext and also used to send the booking request.
        /// </summary>
        private readonly ActivityConfirmPageViewModel _vm;
        private readonly ActivityDetailEntity _activityDetail;
        private readonly PrimeMenuItem _menuItem;

        /// <summary>
        /// Set while a confirm request is running so that repeated taps don't start a second
        /// booking; cleared when the request finishes or throws.
        /// </summary>
        private bool _isCilck;

        private int _participants;

        public ActivityComfirmPage(PrimeMenuItem menuItem, ActivityDetailEntity activityDetail, int participants)
        {
            _vm = new ActivityConfirmPageViewModel(activityDetail, participants);
            _activityDetail = activityDetail;
            _menuItem = menuItem;
            // The same participant count given to the view model is kept here for the booking
            // call.
            _participants = participants;

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            this.BindingContext = _vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance rather than once, and it only ever hides elements, so an
            // element hidden earlier is never shown again.
            SetLayoutInitial();
        }

        private void SetLayoutInitial()
        {
            // Only the second and third speakers are checked by name; the first speaker block is
            // always left visible.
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
        }

        private async void OnConfirmClicked(object sender, EventArgs e)
        {
            try
            {
                if (!_isCilck)
                {
                    _isCilck = true;
                    FullWaitingSign.ShowWaitingSign(this);
                    var result = await _vm.ConfirmBooking(_activityDetail.PrivilegeId, (int)_activityDetail.ContentType, _participants);
                    // A null result causes no navigation: the flag is reset, the waiting sign is
                    // removed in the finally block, and the user stays on this page.
                    if (result != null)
                    {
                        // A non-empty ErrorMessage takes precedence, so the seminar status is read
                        // only when there is no error.
                        if (!string.IsNullOrEmpty(result.ErrorMessage))
                        {
                            // Both failure branches fetch the activity list and history again so
                            // that the list page given to the final screen is built from current
                            // data.
                            var activities = await PrinoMex.Current.Connection.GetActivityList(_menuItem.MenuId);
                            var history = await PrinoMex.Current.Connection.GetActivityHistory();
                            var finalPage = new PrimeFinalScreen(Mode.RED, PrimeResources.activity_booking_unsuccessful, PrimeResources.unsuccessful_result, null, PrimeResources.done, new ActivityListPage(_menuItem, activities, history));
                            await NavigationUtils.PushAndRemoveNavigationStack(this, finalPage, 2);
                        } else if (result.ActivityResponseDetail.SeminarStatus == SeminarStatus.FULL)
                        {
                            var activities = await PrinoMex.Current.Connection.GetActivityList(_menuItem.MenuId);
                            var history = await PrinoMex.Current.Connection.GetActivityHistory();
                            var finalPage = new PrimeFinalScreen(Mode.GRAY, PrimeResources.activity_booking_full_header, PrimeResources.activity_booking_full_message, null, PrimeResources.done, new ActivityListPage(_menuItem, activities, history));
                            await NavigationUtils.PushAndRemoveNavigationStack(this, finalPage, 2);
                        } else
                        {
                            // The success page receives the whole booking result.
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ActivityBookingSuccessPage(_menuItem, result), 2);
                        }
                    }

                    _isCilck = false;
                }
            }
            catch (Exception)
            {
                // Any exception, including one from the reloads in the failure branches, ends
                // quietly with the page still in place, and clearing the flag lets the user try
                // again.
                _isCilck = false;
                return;
            } finally
            {
                // Runs after the try block on every path, including the return in the catch block.
                FullWaitingSign.RemoveWaitingSign(this);
            }

        }
    }
}
