/*
 * Shows a date-range form whose two displayed strings and underline colours are bindable
 * properties, with BindingContext set to the page itself. Tapping a date label focuses the
 * matching DatePicker and marks the filter as changed. Focus handlers colour the active underline
 * from application resources and grey the other one. The selection handlers re-format the date
 * strings from DateFilter. OnNextClicked checks the range, closes the modal, and publishes
 * DateFilter through MessagingCenter under "Filter" only if a picker was tapped since the page
 * last appeared.
 */
using System;
using BrasaRex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Exchange
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateFilterPage : ContentPage
    {
        private string _startDateString;
        private string _endDateString;
        private bool _isDatePickerFocus;

        private Color _endDateUnderlineColor;
            
        private Color _starDateUnderlineColor;

        public DateFilterModel DateFilter { get; set; }

        /// <summary>
        /// Set by either tap handler and cleared in OnAppearing; it decides whether OnNextClicked
        /// sends the "Filter" message.
        /// </summary>
        private bool IsFilterDateChanged { get; set; }


        public string StartDateString
        {
            get => _startDateString;
            set
            {
                _startDateString = value;
                OnPropertyChanged(nameof(StartDateString));
            }
        }

        public string EndDateString
        {
            get => _endDateString;
            set
            {
                _endDateString = value;
                OnPropertyChanged(nameof(EndDateString));
            }
        }

        public bool IsDatePickerFocus
        {
            get => _isDatePickerFocus;
            set
            {
                _isDatePickerFocus = value;
                OnPropertyChanged(nameof(IsDatePickerFocus));
            }
        }

        public Color EndDateUnderlineColor
        {
            get => _endDateUnderlineColor;
            set
            {
                _endDateUnderlineColor = value;
                OnPropertyChanged(nameof(EndDateUnderlineColor));
            }
        }

        public Color StartDateUnderlineColor
        {
            get => _starDateUnderlineColor;
            set
            {
                _starDateUnderlineColor = value;
                OnPropertyChanged(nameof(StartDateUnderlineColor));
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clearing the flag here means that reopening the page and pressing Next without
            // tapping a picker closes it without sending a message.
            IsFilterDateChanged = false;
        }

        /// <summary>
        /// The properties are filled before InitializeComponent and before BindingContext is
        /// assigned, so the first binding pass already reads the formatted dates and the grey
        /// underlines. Both strings use "dd MMM yyyy", for example "05 Mar 2024".
        /// </summary>
        public DateFilterPage(DateTime startDate, DateTime endDate)
        {
            DateFilter = new DateFilterModel();
            DateFilter.startDate = startDate;
            DateFilter.endDate = endDate;
            StartDateString = startDate.ToString("dd MMM yyyy");
            EndDateString = endDate.ToString("dd MMM yyyy");
            
            StartDateUnderlineColor = (Color) Application.Current.Resources["GrayColor"];
            EndDateUnderlineColor = (Color) Application.Current.Resources["GrayColor"];

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
        }



        /// <summary>
        /// Both pickers are unfocused before Focus is called, so the call starts from an unfocused
        /// state even when this picker already had focus. The work is posted to the main thread
        /// because it touches UI elements.
        /// </summary>
        private void DatePickerFromTapped(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (DatePickerTo.IsFocused)
                {
                    DatePickerTo.Unfocus();
                }

                if (DatePickerFrom.IsFocused)
                {
                    DatePickerFrom.Unfocus();
                }

                DatePickerFrom.Focus();
                IsFilterDateChanged = true;
            });
        }

        private void DatePickerToTapped(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (DatePickerFrom.IsFocused)
                {
                    DatePickerFrom.Unfocus();
                }

                if (DatePickerTo.IsFocused)
                {
                    DatePickerTo.Unfocus();
                }

                
                DatePickerTo.Focus();
                IsFilterDateChanged = true;
            });
        }


        /// <summary>
        /// Re-formats from DateFilter.startDate rather than from the sender, so the text follows
        /// whatever value DateFilter holds when the event fires.
        /// </summary>
        private void OnStartDateSelected(object sender, EventArgs e)
        {
            StartDateString = DateFilter.startDate.ToString("dd MMM yyyy");
        }

        private void OnEndDateSelected(object sender, EventArgs e)
        {
            EndDateString = DateFilter.endDate.ToString("dd MMM yyyy");
        }

        private void OnStartDateUnfocused(object sender, FocusEventArgs e)
        {
            StartDateUnderlineColor = (Color) Application.Current.Resources["GrayColor"];
        }

        private void OnEndDateUnfocused(object sender, FocusEventArgs e)
        {
            EndDateUnderlineColor = (Color) Application.Current.Resources["GrayColor"];
        }

        /// <summary>
        /// Only one underline is highlighted at a time. The other is forced back to grey even if
        /// its own Unfocused event has not run yet.
        /// </summary>
        private void OnStartDatefocused(object sender, FocusEventArgs e)
        {
            StartDateUnderlineColor = (Color) Application.Current.Resources["YellowColor"];
            EndDateUnderlineColor = (Color) Application.Current.Resources["GrayColor"];
        }

        private void OnEndDatefocused(object sender, FocusEventArgs e)
        {
            EndDateUnderlineColor = (Color) Application.Current.Resources["YellowColor"];
            StartDateUnderlineColor = (Color) Application.Current.Resources["GrayColor"];
        }

        private async void OnNextClicked(object sender, EventArgs args)
        {
            // Reset first, so every error path, and the success path without a tap, leaves
            // IsFilter false.
            DateFilter.IsFilter = false;
            // Both dates must lie between now minus 31 days and 1 hour, and now, inclusive. For
            // example, at 15 Mar 10:00 the lower bound is 12 Feb 09:00, so an end date of 12 Feb
            // 00:00 fails this check and an end date of 14 Mar passes. The start date then gets
            // the same check, and the start must not be after the end.
            if (DateTime.Compare(DateTime.Now, DateFilter.endDate) >= 0 && DateTime.Compare(DateTime.Now.AddDays(-31).AddHours(-1), DateFilter.endDate) <= 0)
            {
                if (DateTime.Compare(DateTime.Now, DateFilter.startDate) >= 0 && DateTime.Compare(DateTime.Now.AddDays(-31).AddHours(-1), DateFilter.startDate) <= 0)
                {
                    if (DateTime.Compare(DateFilter.startDate, DateFilter.endDate) <= 0)
                    {
                        // The modal is closed before the message is sent, so subscribers receive
                        // DateFilter after this page has been popped.
                        await Navigation.PopModalAsync();
                        if (IsFilterDateChanged)
                        {
                            DateFilter.IsFilter = true;
                            MessagingCenter.Send<DateFilterPage,DateFilterModel>(this, "Filter",DateFilter);
                        }
                    }
                    else
                    {
                        await DisplayAlert("Error", LandingResources.fxrate_enddate_morethan_startdate,"OK");
                    }
                }
                else
                {
                    await DisplayAlert("Error", LandingResources.fxrate_startdate_within_30,"OK");
                }
            }
            else
            {
                await DisplayAlert("Error", LandingResources.fxrate_enddate_incorect,"OK");
            }
        }
    }
}
