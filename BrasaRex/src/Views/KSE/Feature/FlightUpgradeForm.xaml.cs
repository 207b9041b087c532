/*
 * Loads the flight-upgrade countries from the server once per page instance, groups them by
 * airline into departure and destination lists, and fills the airline, From and To pickers.
 * Focus-loss handlers wired during setup check the contact and phone entries, enable Confirm only
 * when both are valid, and keep the return date from going before departure. Confirm sends the
 * form and replaces this page with a green success screen or a red error screen. The shared
 * `_exceptionFlag` stops one failure from pushing the red screen more than once, and it is reset
 * on each appearance, each submit and each country setup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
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
    public partial class FlightUpgradeForm : ContentPage
    {
        /// <summary>
        /// Server result, kept after `Loading` so the setup steps read the same list.
        /// </summary>
        private List<FlightCountry> _countries;
        private List<int> CountryIdList = new List<int>();
        /// <summary>
        /// Makes `Loading` start only on the first `OnAppearing`, so returning to this page neither
        /// refetches nor attaches the focus handlers a second time.
        /// </summary>
        private bool _isFirstLoad = true;

        /// <summary>
        /// Maps an airline to "Name-Code" strings for countries whose `Type` is exactly "FROM", in
        /// server order.
        /// </summary>
        private Dictionary<string, List<string>> dictionaryFrom = new Dictionary<string, List<string>>();
        /// <summary>
        /// Same mapping for every country whose `Type` is anything other than "FROM".
        /// </summary>
        private Dictionary<string, List<string>> dictionaryTo = new Dictionary<string, List<string>>();

        private List<List<string>> airwayCondition = new List<List<string>>();

        /// <summary>
        /// Set once an error screen has been queued; later failures see it and return without
        /// pushing another.
        /// </summary>
        private bool _exceptionFlag;

        public FlightUpgradeForm()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Cleared so that a failure during this appearance can still show the error screen.
            _exceptionFlag = false;

            if (_isFirstLoad)
            {
                _isFirstLoad = false;
                // Runs the fetch off the UI thread, and `Loading` sends its control work back
                // through `BeginInvokeOnMainThread`.
                Task.Run(Loading);
            }
        }

        private async Task Loading()
        {
            FullWaitingSign.ShowWaitingSign(this);
            try
            {
                _countries = await PrinoMex.Current.Connection.GetFlightUpgradeCountryByTier();

                // A null list is turned into an exception so it takes the same red-screen path as
                // a failed call.
                if (_countries == null)
                {
                    throw new Exception("FlightUpgradeForm :: Error --> Countries == null");
                }

                // The setup steps touch controls, so they are queued on the main thread, with the
                // country lists filled before the handlers that read them.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    SetupCountryList(_countries);
                    SetupAirwayField();
                    SetupContactField();
                    SetupPhoneField();
                    SetUpReturnDate();
                });
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (_exceptionFlag)
                    {
                        return;
                    }

                    _exceptionFlag = true;
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new KSEFinalScreen(
                        Mode.RED,
                        KSEResources.kse_privilegePage_flight_upgrade,
                        KSEResources.kse_finalpage_information_not_ready_header,
                        KSEResources.kse_error_message,
                        KSEResources.kse_done, null), 1);
                });
            }
            finally
            {
                // Runs as soon as the try or catch finishes, and the queued main-thread work may
                // still be pending at that point.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// This is an `async void` handler, so every failure must be caught here. If a picker has
        /// no selection, `ToString` on null throws and the catch shows the red screen.
        /// </summary>
        private async void ConfirmButtonTapped(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                _exceptionFlag = false;

                var selectFrom = From.picker.SelectedItem.ToString();
                var selectTo = To.picker.SelectedItem.ToString();
                var selectDeparture = Departure.datePicker.Date;
                var selectReturn = Return.datePicker.Date;
                var contact = Contact.entry.Text;
                var number = Number.entry.Text;
                var airline = Airline.picker.SelectedItem.ToString();

                // Any non-empty returned code counts as success, and null or empty leads to the
                // red screen in the else branch.
                var afromServerCode =
                    await PrinoMex.Current.Connection.SendFlightUpgradeFormAsync(selectFrom, selectTo
                        , selectDeparture, selectReturn, contact, number, airline);

                if (!afromServerCode.IsNullOrEmpty())
                {
                    PrinoMex.Current.SendAnalyticsEvent("KSEFlightUpgradeDropLead", "ClickKSEFlightUpgradeDropLeadSendSuccess","KSE");
                    PrinoMex.Current.SendFbAnalyticsEvent("KSEFlightUpgradeDropLead", "ClickKSEFlightUpgradeDropLeadSendSuccess","KSE");
                    // The airline name is matched without case against "cathay" to pick that
                    // success text, and every other airline gets the majestic text.
                    if (airline.ToLower().Equals("cathay"))
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new KSEFinalScreen(
                            Mode.GREEN,
                            KSEResources.kse_privilegePage_flight_upgrade,
                            KSEResources.kse_flightupgradesuccesspage_success_header,
                            KSEResources.kse_flightupgradesuccesspage_success_detail_cathay,
                            "", new PrivilegePage()), 1);
                    }
                    else
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new KSEFinalScreen(
                            Mode.GREEN,
                            KSEResources.kse_privilegePage_flight_upgrade,
                            KSEResources.kse_flightupgradesuccesspage_success_header,
                            KSEResources.kse_flightupgradesuccesspage_success_detail_majestic,
                            "", new PrivilegePage()), 1);
                    }
                }
                else
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new KSEFinalScreen(
                        Mode.RED,
                        KSEResources.kse_privilegePage_flight_upgrade,
                        KSEResources.kse_finalpage_information_not_ready_header,
                        KSEResources.kse_error_message,
                        KSEResources.kse_done, null), 1);
                }
            }
            catch (Exception)
            {
                // Queued on the main thread and guarded by the flag, as in `Loading`.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (_exceptionFlag)
                    {
                        return;
                    }

                    _exceptionFlag = true;
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new KSEFinalScreen(
                        Mode.RED,
                        KSEResources.kse_privilegePage_flight_upgrade,
                        KSEResources.kse_finalpage_information_not_ready_header,
                        KSEResources.kse_error_message,
                        KSEResources.kse_done, null), 1);
                });
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Only the contact and phone flags decide this, so the airline, routes and dates never
        /// disable Confirm.
        /// </summary>
        private void ValidateForm()
        {
            ConfirmButton.IsEnabled = Number.Valid && Contact.Valid;
        }

        /// <summary>
        /// For example, `Type` "FROM", `Airline` "A1", `NameEn` "Japan" and `Code` "JP" in English
        /// adds "Japan-JP" under "A1" in `dictionaryFrom`. When the language is not "en", `NameTh`
        /// is used instead.
        /// </summary>
        private void SetupCountryList(List<FlightCountry> countries)
        {
            try
            {
                _exceptionFlag = false;

                foreach (var country in countries)
                {
                    if (country.Type == "FROM")
                    {
                        var nameWithCode = PrinoMex.Current.Language == "en"
                            ? country.NameEn + "-" + country.Code
                            : country.NameTh + "-" + country.Code;
                        if (!dictionaryFrom.ContainsKey(country.Airline))
                        {
                            dictionaryFrom.Add(country.Airline, new List<string>() { nameWithCode });
                        }
                        else
                        {
                            dictionaryFrom[country.Airline].Add(nameWithCode);
                        }
                    }
                    else
                    {
                        var nameWithCode = PrinoMex.Current.Language == "en"
                            ? country.NameEn + "-" + country.Code
                            : country.NameTh + "-" + country.Code;
                        if (!dictionaryTo.ContainsKey(country.Airline))
                        {
                            dictionaryTo.Add(country.Airline, new List<string>() { nameWithCode });
                        }
                        else
                        {
                            dictionaryTo[country.Airline].Add(nameWithCode);
                        }
                    }
                }

                // Only airlines with destination entries are offered. The first From and To lists
                // shown come from the first entry of each dictionary, which need not be the same
                // airline. An empty dictionary makes `First` throw, and the catch below handles
                // that.
                Airline.Data = dictionaryTo.Keys.ToList();
                From.Data = dictionaryFrom.First().Value;
                To.Data = dictionaryTo.First().Value;
                
                // Reassigned so the bindings pick up the new `Data` lists.
                BindingContext = this;
                
            }
            catch (Exception)
            {
                // Any error while grouping or binding leads to the same guarded red screen.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (_exceptionFlag)
                    {
                        return;
                    }

                    _exceptionFlag = true;
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new KSEFinalScreen(
                        Mode.RED,
                        KSEResources.kse_privilegePage_flight_upgrade,
                        KSEResources.kse_finalpage_information_not_ready_header,
                        KSEResources.kse_error_message,
                        KSEResources.kse_done, null), 1);
                });
            }
        }

        private void SetupAirwayField()
        {
            // The route lists refresh when the airline picker loses focus, not when its selection
            // changes.
            Airline.picker.ctrPicker.Unfocused += OnEntryAirwayUnfocused;
        }

        private void OnEntryAirwayUnfocused(Object sender, FocusEventArgs args)
        {
            // Only a picker with a selection refreshes the route lists; an airline with no "from"
            // entries gets an empty From list, since Airline lists only the keys of dictionaryTo.
            if (!(sender is Picker entryAirways) || entryAirways.SelectedItem == null) return;

            From.Data = dictionaryFrom.TryGetValue(entryAirways.SelectedItem.ToString(), out var fromList)
                ? fromList
                : new List<string>();
            // The selection comes from the `dictionaryTo` keys, so the indexer finds it.
            To.Data = dictionaryTo[entryAirways.SelectedItem.ToString()];
            BindingContext = this;
            // Recomputes the Confirm state after the refresh, although the route change does not
            // affect it.
            ValidateForm();
        }

        private void SetupContactField()
        {
            // Contact text is capped at 40 characters. Any non-empty text, even spaces only,
            // counts as valid below.
            Contact.entry.MaxLength = 40;
            Contact.entry.Unfocused += OnEntryOnUnfocused;
        }

        private void OnEntryOnUnfocused(Object sender, FocusEventArgs args)
        {
            if (!(sender is Entry entry)) return;
            // Empty or null text marks the field red and invalid, and anything else restores gray
            // and valid.
            if (entry.Text.IsNullOrEmpty())
            {
                Contact.ModeLineColor = ColorLineEntry.Red;
                Contact.Valid = false;
            }
            else
            {
                Contact.ModeLineColor = ColorLineEntry.Gray;
                Contact.Valid = true;
            }
            ValidateForm();
        }

        private void SetupPhoneField()
        {
            Number.entry.Unfocused += EntryPhoneUnfocused;
            // The mask's pattern has 12 characters including dashes, which is the length checked
            // on focus loss.
            Number.entry.Behaviors.Add(new Component.PhoneMask() { Mask = "XX-XXXX-XXXX" });
        }

        private void EntryPhoneUnfocused(Object sender, FocusEventArgs e)
        {
            // Valid needs exactly 12 characters starting with '0', for example "08-1234-5678". A
            // sender that is not an `Entry` falls to the else branch and is marked valid.
            if (sender is Entry entry &&
                (entry.Text.IsNullOrEmpty() || entry.Text.Length != 12 || entry.Text[0] != '0'))
            {
                Number.ModeLineColor = ColorLineEntry.Red;
                Number.Valid = false;
            }
            else
            {
                Number.ModeLineColor = ColorLineEntry.Gray;
                Number.Valid = true;
            }

            ValidateForm();
        }

        private void SetUpReturnDate()
        {
            // Only focus loss on the departure dialog updates the return limit, so setting the
            // return date first leaves it unconstrained.
            Departure.datePicker.DateDialog.Unfocused += DepartureDateUnfocused;
        }

        private void DepartureDateUnfocused(Object sender, FocusEventArgs e)
        {
            if (sender is DatePicker departureDate)
            {
                // After departure is picked, a return earlier than that day can no longer be
                // chosen in the return picker.
                Return.datePicker.DateDialog.MinimumDate = departureDate.Date;
            }
            ValidateForm();
        }
    }
}
