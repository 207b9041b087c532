/*
 * Collects the travel details for a travel insurance quote: trip type, traveler count, departure
 * and return dates, and up to five destination countries. The constructor takes a pending result
 * task and an info entity. The first OnAppearing awaits that task on the main thread to fill both
 * pickers from master data and keep the country list, and later appearances only re-run
 * SetCountry. Destinations arrive from TravelInsuranceSelectCountry over MessagingCenter under the
 * SendCountry key, are stored in CountryModels and are shown in five fixed label and image slots.
 * Next runs CheckDate and KeepInfoToEntity, saves TAInfo through KeepInfoToTemp, then requests
 * packages by continent and trip length in days and opens the plan page.
 */
using System;
using System.Collections.ObjectModel;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.DTO;
using Newtonsoft.Json;
using BrasaRex.Views.Custom;
using System.Threading.Tasks;
using System.Linq;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelInsuranceProductTravelDetail : ContentPage
    {
        /// <summary>
        /// Taken once when the page is built and used for both server calls in btnNext_Clicked.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;
        /// <summary>
        /// Replaced wholesale in AfterInitialForm, so a change is raised by name after each
        /// assignment; the collection's own change events never fire for the new instance.
        /// </summary>
        public ObservableCollection<string> StatusOptionList { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> TravelerOptionList { get; set; } = new ObservableCollection<string>();
        /// <summary>
        /// Stays true until Loading finishes on the main thread, and decides whether OnAppearing
        /// loads data or only re-runs SetCountry.
        /// </summary>
        public bool IsFirstLoad { get; set; } = true;

        private DateTime? _startDates;
        /// <summary>
        /// The setter raises a change by name so bindings update once Loading has set
        /// BindingContext to this page.
        /// </summary>
        public DateTime? StartDate
        {
            get { return _startDates; }
            set { _startDates = value; OnPropertyChanged("StartDate"); }
        }

        private DateTime? _endDates;
        public DateTime? EndDate
        {
            get { return _endDates; }
            set { _endDates = value; OnPropertyChanged("EndDate"); }
        }

        private int _trip_type;
        /// <summary>
        /// Holds the raw SelectedIndex of the trip type picker. The code treats -1 (nothing
        /// selected) and 0 as two distinct modes, and any other index only refreshes the date
        /// labels.
        /// </summary>
        public int Trip_type
        {
            get { return _trip_type; }
            set { _trip_type = value; OnPropertyChanged("Trip_type"); }
        }

        /// <summary>
        /// Set to the first traveler option after loading, then follows the traveler picker's
        /// selection.
        /// </summary>
        private string _peopleNo = "";
        public string PeopleNo
        {
            get { return _peopleNo; }
            set { _peopleNo = value; OnPropertyChanged("PeopleNo"); }
        }

        /// <summary>
        /// Flag path of the last entry in countryTA, set in SetCountry and reused as the slot-one
        /// image when Trip_type is 0.
        /// </summary>
        private string _defultImage = "";
        public string DefultImage
        {
            get { return _defultImage; }
            set { _defultImage = value; OnPropertyChanged("DefultImage"); }
        }

        private MasterDataList MasterDataList = new MasterDataList();
        private DTO.CountryTAList countryTA;

        string Continent = "";
        public TAInfoEntity TAInfo = new TAInfoEntity();
        /// <summary>
        /// Current destinations. Replaced by each SendCountry message, reset to one country by the
        /// trip type handler and shrunk by DeleteCountry; null until one of these runs.
        /// </summary>
        TACountryModel[] CountryModels;
        /// <summary>
        /// Supplied by the caller and awaited once in AfterInitialForm, where entry 0 is read as
        /// master data and entry 1 as the country list.
        /// </summary>
        private Task<ResultList> resultList = null;
        private const string SendCountry = "____SendCountry____";
        private const string PageRemove = "____PageRemove____";

        BrasaRex.Views.Custom.CustomStatusBar Bar;

        public ResultEntity statusTransactionState = null;
        int transactionID = 2;
        /// <summary>
        /// The navigation bar is hidden before InitializeComponent. The waiting sign shown here is
        /// removed at the end of SetCountry, which runs after loading whether it succeeded or not.
        /// </summary>
        public TravelInsuranceProductTravelDetail(Task<ResultList> list, TAInfoEntity infoEntity)
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            ChangeColorButton();

            Bar = new CustomStatusBar(4, TADetailModel.Current.status, 1, false);
            StatusBar.Children.Add(Bar);

            resultList = list;

            TAInfo = infoEntity;

            FullWaitingSign.ShowWaitingSign(this);
        }

        /// <summary>
        /// Task.Run is not awaited, so OnAppearing returns at once and Loading does its work later
        /// on the main thread.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                if (IsFirstLoad)
                    Task.Run(Loading);
                else
                    SetCountry();
                
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The body is posted to the main thread because it sets BindingContext and touches
        /// controls. AfterInitialForm must finish before SetCountry, which does nothing without
        /// countryTA.
        /// </summary>
        async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    BindingContext = this;

                    await AfterInitialForm();

                    SetCountry();

                    IsFirstLoad = false;
                });
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        async Task AfterInitialForm()
        {
            try
            {
                var result = await resultList;
                var countryList = new DTO.CountryTAList();

                // The result list is positional. Index 0 holds the master data JSON and index 1
                // holds the country list JSON. Fewer than two entries throws, and the catch
                // below shows the session error page.
                MasterDataList = JsonConvert.DeserializeObject<MasterDataList>(result.Result[0].ResultValue);
                countryList = JsonConvert.DeserializeObject<DTO.CountryTAList>(result.Result[1].ResultValue);

                countryTA = countryList;

                // Master data entry "2" supplies the trip type names and "3" the traveler counts.
                // Find returns null when an ID is absent, which sends the user to the session
                // error page.
                var masterData1 = MasterDataList.MasterData.Find(x => x.MasterDataID == "2");
                var masterData2 = MasterDataList.MasterData.Find(x => x.MasterDataID == "3");

                if (masterData1 != null && masterData2 != null && countryTA != null)
                {
                    //แปลง TripType
                    StatusOptionList = new ObservableCollection<string>(masterData1.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                    OnPropertyChanged("StatusOptionList");

                    //แปลง จำนวนคน 
                    TravelerOptionList = new ObservableCollection<string>(masterData2.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                    OnPropertyChanged("TravelerOptionList");
                    // Null if the traveler list is empty.
                    PeopleNo = TravelerOptionList.FirstOrDefault();
                }
                else
                {
                    await NavigationUtils.PushPageWithoutTabBar(this, new TAAddUnitHolderPage(TAResources.Error_TranSessionState));
                }
            }
            catch (Exception ex)
            {
                await NavigationUtils.PushPageWithoutTabBar(this, new TAAddUnitHolderPage(TAResources.Error_TranSessionState));
            }
        }

        /// <summary>
        /// Calls base.OnAppearing again and subscribes to SendCountry on every call. Every slot is
        /// filled from whatever array the selection page sends.
        /// </summary>
        private void SetCountry()

            {
            base.OnAppearing();
            
            try
            {
                if (countryTA != null)
                {
                    DefultImage = countryTA.Countrys.LastOrDefault().FlagImgPath;

                    MessagingCenter.Subscribe<TravelInsuranceSelectCountry, TACountryModel[]>(this, SendCountry, (obj, sendValue) =>
                    {
                        CountryModels = sendValue;

                        if (sendValue != null)
                        {
                            // Array entries past the fifth have no slot and are not shown, though
                            // they stay in CountryModels. A null message stores null in
                            // CountryModels and leaves the slots as they were.
                            Country.HeightRequest = WrapLayout.HeightRequest;

                            // Each slot n is shown only when the array has more than n-1 entries.
                            // For example, with two countries, slots one and two are filled and
                            // slots three to five are hidden.
                            if (sendValue.Length > 0)
                            {
                                T1.Text = sendValue[0].Name;
                                text1.IsVisible = true;
                                image1.Source = sendValue[0].Image;
                            }
                            else
                            {
                                text1.IsVisible = false;
                            }
                            if (sendValue.Length > 1)
                            {
                                T2.Text = sendValue[1].Name;
                                text2.IsVisible = true;
                                image2.Source = sendValue[1].Image;
                            }
                            else
                            {
                                text2.IsVisible = false;
                            }
                            if (sendValue.Length > 2)
                            {
                                T3.Text = sendValue[2].Name;
                                text3.IsVisible = true;
                                image3.Source = sendValue[2].Image;
                            }
                            else
                            {
                                text3.IsVisible = false;
                            }
                            if (sendValue.Length > 3)
                            {
                                T4.Text = sendValue[3].Name;
                                text4.IsVisible = true;
                                image4.Source = sendValue[3].Image;
                            }
                            else
                            {
                                text4.IsVisible = false;
                            }
                            if (sendValue.Length > 4)
                            {
                                T5.Text = sendValue[4].Name;
                                text5.IsVisible = true;
                                image5.Source = sendValue[4].Image;
                            }
                            else
                            {
                                text5.IsVisible = false;
                            }


                        }
                    }, null);
                }
                ChangeColorButton();
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Rebuilds the destination and end date state for the chosen trip type, then refreshes
        /// both date labels in every case.
        /// </summary>
        private void TripType_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {

            try
            {

                SyrorelBindablePicker _tripType = sender as SyrorelBindablePicker;
                Trip_type = _tripType.SelectedIndex;

                // With no selection, the end date becomes editable and is cleared. The
                // destinations reset to the first country in countryTA, named in Thai or English
                // according to Helper.IsEngLanguage, and its remove button is enabled. Only slot
                // one is made visible here; slots two to five keep their previous visibility.
                if (Trip_type == -1)
                {
                    DateEnd.IsEnabled = true;
                    DateEnd.IsShowDefaultDate = false;
                    EndDate = null;

                    CountryModels = new TACountryModel[1];
                    
                    CountryModels[0] = new TACountryModel();
                    text1.IsVisible = true;
                    
                    T1.Text = !Helper.IsEngLanguage ? countryTA.Countrys.FirstOrDefault().CountryNameTH : countryTA.Countrys.FirstOrDefault().CountryNameEN;
                    CountryModels[0].Name = T1.Text;
                    CountryModels[0].NameEng = countryTA.Countrys.FirstOrDefault().CountryNameEN;
                    CountryModels[0].Continent = countryTA.Countrys.FirstOrDefault().Continent;
                    CountryModels[0].Code = countryTA.Countrys.FirstOrDefault().CountryCode;
                    image1.Source = countryTA.Countrys.FirstOrDefault().FlagImgPath;

                    Country.IsEnabled = true;
                    Country.IsVisible = true;
                    Country2.IsEnabled = true;
                    T1close.IsVisible = true;
                    T1close.IsEnabled = true;
                }
                else if (Trip_type == 0)
                {
                    // The end date is derived only when a start date already exists; otherwise it
                    // stays as it was until a start date is picked.
                    if (StartDate != null)
                    {
                        DateEnd.IsShowDefaultDate = true;
                        // One year minus one day. For example, a start on the 10th of a month
                        // gives an end on the 9th of the same month a year later.
                        EndDate = this.StartDate.Value.AddYears(1).AddDays(-1);

                        DateEnd.Date = StartDate.Value.AddYears(1).AddDays(-1);
                    }

                    text1.IsVisible = true;
                    text2.IsVisible = false;
                    text3.IsVisible = false;
                    text4.IsVisible = false;
                    text5.IsVisible = false;

                    // Mode 0 fixes a single destination, the last country in countryTA, and
                    // disables both country controls and the remove button so it cannot be
                    // changed.
                    CountryModels = new TACountryModel[1];
                    CountryModels[0] = new TACountryModel();
                    T1.Text = !Helper.IsEngLanguage ? countryTA.Countrys.LastOrDefault().CountryNameTH : countryTA.Countrys.LastOrDefault().CountryNameEN;
                    CountryModels[0].Name = T1.Text;
                    CountryModels[0].NameEng = countryTA.Countrys.LastOrDefault().CountryNameEN;
                    CountryModels[0].Continent = countryTA.Countrys.LastOrDefault().Continent;
                    CountryModels[0].Code = countryTA.Countrys.LastOrDefault().CountryCode;
                    image1.Source = DefultImage;


                    T1close.IsEnabled = false;
                    T1close.IsVisible = false;

                    Country2.IsEnabled = false;

                    Country.IsEnabled = false;
                    Country.IsVisible = false;

                    DateEnd.ModeLineColor = ColorLineEntry.Gray;
                    DateEnd.IsEnabled = false;
                    DateEnd.ModeLineColor = ColorLineEntry.Gray;
                }

                // Labels are formatted from the properties, not from the pickers, so they reflect
                // whatever the branches above assigned.
                DateStart.lblDateDisplay.Text = ExtentionStaticClass.ToDateStringFormat(StartDate, 0);
                DateEnd.lblDateDisplay.Text = ExtentionStaticClass.ToDateStringFormat(EndDate, 0);

                ChangeColorButton();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// PushModalAsync completes once the modal is shown, not when it closes, so the codes are
        /// sent straight after it opens.
        /// </summary>
        private async void SelectCountry_OnTapped(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.FireElement("SelectCountrys", "SendCountry");
                await Navigation.PushModalAsync(new TravelInsuranceSelectCountry(countryTA));

                if (this.CountryModels.Length > 0)
                {
                    // Positions are kept aligned with CountryModels, so entries with an empty Code
                    // stay null in the sent array.
                    var Countries = new object[CountryModels.Length];

                    for (int i = 0; i < CountryModels.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(CountryModels[i].Code))
                            Countries[i] = CountryModels[i].Code;
                    }
                    SendMessagingCenter(Countries);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The message is sent with this page as sender, so only subscribers registered for this
        /// page type receive it.
        /// </summary>
        void SendMessagingCenter(object[] sendValue)
        {
            try
            {
                MessagingCenter.Send(this, SendCountry, sendValue);
            }
            catch (Exception)
            {
            }
        }

        #region TapGestureRecognizer_Tapped

        /// <summary>
        /// Each handler removes the country whose name matches its slot label and hides that slot.
        /// The remaining slots are not moved up to fill the gap.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            DeleteCountry(T1.Text);
            text1.IsVisible = false;
        }
        private void TapGestureRecognizer_Tapped2(object sender, EventArgs e)
        {
            DeleteCountry(T2.Text);
            text2.IsVisible = false;
        }
        private void TapGestureRecognizer_Tapped3(object sender, EventArgs e)
        {
            DeleteCountry(T3.Text);
            text3.IsVisible = false;
        }
        private void TapGestureRecognizer_Tapped4(object sender, EventArgs e)
        {
            DeleteCountry(T4.Text);
            text4.IsVisible = false;
        }
        private void TapGestureRecognizer_Tapped5(object sender, EventArgs e)
        {
            DeleteCountry(T5.Text);
            text5.IsVisible = false;
        }

        /// <summary>
        /// Matches on Name against the label text. Except returns a distinct sequence, so it drops
        /// the matched model and also collapses any repeated references into one.
        /// </summary>
        private void DeleteCountry(string Country)
        {
            for (int i = 0; i < CountryModels.Length; i++)
            {
                if (Country == CountryModels[i].Name)
                {
                    TACountryModel[] RemoveValue = { CountryModels[i] };

                    CountryModels = CountryModels.Except(RemoveValue).ToArray();
                }
            }
            ChangeColorButton();
        }

        #endregion

        /// <summary>
        /// Leaves the page only when the user confirms the alert.
        /// </summary>
        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            try
            {
                var action = await this.DisplayAlert(TAResources.Head_Alert, TAResources.Alert, TAResources.OK,
                                                 TAResources.btnCancel);
                if (action == true)
                {
                    await Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        /// <summary>
        /// Returning true at once stops the system from popping the page. The alert runs later on
        /// the main thread and pops only on OK, so the local action never affects the return value.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            bool action = false;
            Device.BeginInvokeOnMainThread(async () =>
            {
                action = await this.DisplayAlert(TAResources.Head_Alert, TAResources.Alert, TAResources.OK, TAResources.btnCancel);
                if (action == true)
                {
                    await Navigation.PopAsync();
                }
            });
            return true;
        }

        /// <summary>
        /// KeepInfoToEntity returning false stops the flow before any server call. The save and the
        /// package request then run off the click handler, and only the navigation is posted back
        /// to the main thread.
        /// </summary>
        private void btnNext_Clicked(object sender, EventArgs e)
        {
            if (CheckDate())
            {
                if (!KeepInfoToEntity())
                    return;

                Task.Run(async () =>  {
                    FullWaitingSign.ShowWaitingSign(this);

                    try
                    {
                        statusTransactionState = await connection.KeepInfoToTemp(transactionID, TAInfo, "");

                        FullWaitingSign.RemoveWaitingSign(this);

                        if (statusTransactionState.Result == true)
                        {
                            // Both dates are non-null here because CheckDate rejected nulls before
                            // this point.
                            TimeSpan ts = (EndDate.Value - StartDate.Value);

                            // The day count includes both ends and is the same in both branches. A
                            // same-day trip gives 1. A start on the 10th with an end on the 9th a
                            // year later gives 365, or 366 when a leap day falls in between.
                            int days = 0;
                            if (Trip_type == -1)
                                days = ts.Days + 1;
                            else
                                days = ts.Days + 1;

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.ShowWaitingSign(this);

                                // The continent is upper-cased and the day count is sent as a
                                // string.
                                var listPackage = await connection.TAListPackage(Continent.ToUpper(), days.ToString());

                                FullWaitingSign.RemoveWaitingSign(this);
                                if (listPackage.IsError())
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(this, new TAAddUnitHolderPage(listPackage.ErrorMessage));
                                    return;
                                }
                                await NavigationUtils.PushPageWithoutTabBar(this, new TravelInsuranceSelectPlan(TAInfo, listPackage, MasterDataList));
                            });
                            return;
                        }
                        else if (statusTransactionState.IsUnsuccessPage == true)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new TAAddUnitHolderPage(statusTransactionState.ErrorMessage));
                            });
                            return;
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new TAAddUnitHolderPage(TAResources.Error_TranSessionState));
                            });
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                });
            }
        }

        /// <summary>
        /// The checks run in order, and the first failure shows its alert without awaiting it and
        /// returns false. The 179-day, arrival and 90-day checks apply only when Trip_type is -1,
        /// because mode 0 derives the end date itself.
        /// </summary>
        private bool CheckDate()
        {
            if (StartDate == null)
            {

                DisplayAlert(null, TAResources.error_departure_date, RegisterResources.OK);
                return false;
            }
            if (EndDate == null)
            {

                DisplayAlert(null, TAResources.error_arrival_date, RegisterResources.OK);
                return false;
            }
            // DateTime.Today is midnight, so Today minus 24 hours is midnight yesterday. A start
            // on that midnight or earlier is rejected. A null StartDate is rejected above.
            if (StartDate <= DateTime.Today.AddHours(-24))
            {

                DisplayAlert(null, TAResources.error_departure_date, RegisterResources.OK);
                return false;
            }
            // For example, a departure on day 180 from today or later is rejected, while day 179
            // passes.
            if (StartDate > DateTime.Today.AddDays(179) && Trip_type == -1)
            {

                DisplayAlert(null, TAResources.error_departure_maximum, RegisterResources.OK);
                return false;
            }
            // EndDate is nullable, but a null EndDate is rejected above, so both dates are set here.
            if ((EndDate < DateTime.Today.Date || EndDate < StartDate) && Trip_type == -1)
            {

                DisplayAlert(null, TAResources.error_arrival_date, RegisterResources.OK);
                return false;
            }
            //error เมื่อกดเลือก TripType เป็น เลือกเอง ให้แสดงข้อความ " สามารถระบุ วันที่เดินทาง ถึง  วันที่กลับ ได้ไม่เกิน 90 วัน"
            if ((EndDate > StartDate.Value.AddDays(89)) && Trip_type == -1)
            {

                DisplayAlert(null, TAResources.error_arrival_maximum, RegisterResources.OK);
                return false;
            }
            return true;
        }

        /// <summary>
        /// In mode 0 the end date is derived from the picker's own Date and then locked. In mode -1
        /// the end date is left as chosen.
        /// </summary>
        private void SyrorelDatePickerStart_DateSelected(object sender, DateChangedEventArgs e)
        {
            try
            {
                var _date = (DatePicker)sender;
                if (Trip_type == -1) { }
                else if (Trip_type == 0)
                {
                    DateEnd.IsShowDefaultDate = true;
                    var a = _date.Date.AddYears(1).AddDays(-1);
                    EndDate = a;
                    DateEnd.IsEnabled = false;
                    DateEnd.Date = a;
                    DateEnd.ModeLineColor = Custom.ColorLineEntry.Gray;
                }
                DateStart.lblDateDisplay.Text = ExtentionStaticClass.ToDateStringFormat(StartDate, 0);
                DateEnd.lblDateDisplay.Text = ExtentionStaticClass.ToDateStringFormat(EndDate, 0);
                ChangeColorButton();

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Refreshes the labels and calls ChangeColorButton, with no derived values.
        /// </summary>
        private void SyrorelDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            DateStart.lblDateDisplay.Text = ExtentionStaticClass.ToDateStringFormat(StartDate, 0);
            DateEnd.lblDateDisplay.Text = ExtentionStaticClass.ToDateStringFormat(EndDate, 0);
            ChangeColorButton();
        }

        private void Traveler_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                SyrorelBindablePicker _Traveler = sender as SyrorelBindablePicker;

                // Null when the picker has no selection.
                PeopleNo = (string)_Traveler.SelectedItem;
            }
            catch (Exception)
            {
            }
        }
    }
}
