/*
 * Shows one location's details: its address, phone numbers, opening hours, and a map with a single
 * pin. The constructor resets the map, stores the entity and runs SetData, which splits the
 * comma-separated phone string and sets the row heights and flags the XAML binds to. Only after
 * that does the page become its own binding context. The first OnAppearing orders the coordinates,
 * adds the pin and recentres the map; later appearances skip this. Phone handlers confirm with an
 * alert and then dial through the IPhoneCall service. The direction handler opens the platform's
 * map app.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Locate
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocateUsDetailPage : ContentPage
    {
        private List<CustomPin> CustomPins;
        private List<Pin> Pins;
        private bool _isLocateUs;
        private bool _isAllFacilities;
        private string _backNavigationName;
        private double _telephoneRowHeight;
        private double _telephoneLineSeparateHeight;
        private bool _isShowOtherNumber;
        private string _pageHeader;
        /// <summary>
        /// Set after the first OnAppearing, so returning to this page does not add a second pin or
        /// move the map again.
        /// </summary>
        private bool IsInitPin { get; set; }
        private string _openHour;
        private bool _isHasOpenHour;

        public LocateEntity Locate { get; set; }

        /// <summary>
        /// These plain properties raise no change notification. Their values reach the bindings
        /// only because SetData fills them before BindingContext is assigned in the constructor.
        /// </summary>
        public string fullAddress { get; set; }

        public string phoneNumber { get; set; }
        public string phoneNumber2 { get; set; }

        public string openClose { get; set; }
        /// <summary>
        /// Trimmed entries from Locate.Phone, in their original order. The phone handlers index
        /// into it directly.
        /// </summary>
        private List<string> phoneNumberList { get; set; }
        public bool isOtherPhoneEnable { get; set; }

        public bool isPhone1Enable { get; set; }
        public bool isPhone2Enable { get; set; }

        public bool IsLocateUs
        {
            get => _isLocateUs;
            set
            {
                _isLocateUs = value;
                OnPropertyChanged(nameof(IsLocateUs));
            }
        }
        public bool IsAllFacilities
        {
            get => _isAllFacilities;
            set
            {
                _isAllFacilities = value;
                OnPropertyChanged(nameof(IsAllFacilities));
            }
        }
        public string BackNavigationName
        {
            get => _backNavigationName;
            set
            {
                _backNavigationName = value;
                OnPropertyChanged(nameof(BackNavigationName));
            }
        }
        public double TelephoneRowHeight
        {
            get => _telephoneRowHeight;
            set
            {
                _telephoneRowHeight = value;
                OnPropertyChanged(nameof(TelephoneRowHeight));
            }
        }
        public double TelephoneLineSeparateHeight
        {
            get => _telephoneLineSeparateHeight;
            set
            {
                _telephoneLineSeparateHeight = value;
                OnPropertyChanged(nameof(TelephoneLineSeparateHeight));
            }
        }
        public bool IsShowOtherNumber
        {
            get => _isShowOtherNumber;
            set
            {
                _isShowOtherNumber = value;
                OnPropertyChanged(nameof(IsShowOtherNumber));
            }
        }
        public string PageHeader
        {
            get => _pageHeader;
            set
            {
                _pageHeader = value;
                OnPropertyChanged(nameof(PageHeader));
            }
        }

        public string OpenHour
        {
            get => _openHour;
            set
            {
                _openHour = value;
                OnPropertyChanged(nameof(OpenHour));
            }
        }
        public bool IsHasOpenHour
        {
            get => _isHasOpenHour;
            set
            {
                _isHasOpenHour = value;
                OnPropertyChanged(nameof(IsHasOpenHour));
            }
        }
        public LocateUsDetailPage(LocateEntity locate, List<CustomPin> customPins, IList<Pin> Pins, string backPageName)
        {
            InitializeComponent();
            // Starts the map with an empty custom pin list, so GetPin can add to it later without
            // a null check.
            LocateUsMap.CustomPins = new List<CustomPin>();
            // A fixed starting view with a half-mile radius. MoveMapToSelectedLocation replaces it
            // on the first appearance.
            LocateUsMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(13.6771411, 100.5464543), Distance.FromMiles(0.5)));
            Locate = locate;
            TelephoneRowHeight = 0;
            TelephoneLineSeparateHeight = 0;
            // Copies the incoming pin list into a new List, so later changes to the caller's list
            // do not show up here.
            this.Pins = Pins.ToList();
            CustomPins = customPins;
            SetData();
            // Must follow SetData, because fullAddress, phoneNumber and the enable flags do not
            // notify when they change.
            BindingContext = this;
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Swaps latitude and longitude when they appear to be reversed.
        /// </summary>
        private LocateEntity LatLongSwapper(LocateEntity locate)
        {
            // Treats a latitude larger than the longitude as a reversed pair. For example,
            // latitude 100.5 and longitude 13.6 become latitude 13.6 and longitude 100.5. The
            // entity is changed in place and also returned. If either value is null the comparison
            // is false, so nothing is swapped.
            if (locate.YLatitude > locate.XLongtitude)
            {
                var tempYLat = locate.XLongtitude;
                var tempXLong = locate.YLatitude;
                locate.YLatitude = tempYLat;
                locate.XLongtitude = tempXLong;
            }

            return locate;
        }

        private void SetData()
        {
            try
            {

                // Starts from the visible row sizes. The branches below reset them to 0 when the
                // one- or two-number layout does not apply.
                TelephoneRowHeight = 64;
                TelephoneLineSeparateHeight = 1;
                fullAddress = Locate.CustomAddress;
                phoneNumberList = new List<string>();
                if (!string.IsNullOrEmpty(Locate.Phone))
                {
                    // A non-empty string always splits into at least one entry. For example,
                    // "02-111-2222, 02-333-4444" gives two trimmed numbers.
                    foreach (var phone in Locate.Phone.Split(','))
                    {
                        phoneNumberList.Add(phone.Trim());
                    }
                    if (phoneNumberList.Count == 1)
                    {
                        phoneNumber = phoneNumberList[0];
                        isPhone1Enable = true;
                    }
                    else if (phoneNumberList.Count == 2)
                    {
                        phoneNumber = phoneNumberList[0];
                        phoneNumber2 = phoneNumberList[1];
                        isPhone1Enable = true;
                        isPhone2Enable = true;
                    }
                    else
                    {
                        // Reached only with three or more numbers. The fixed phone rows collapse,
                        // and IsShowOtherNumber below turns on the list-based button instead.
                        TelephoneRowHeight = 0;
                        TelephoneLineSeparateHeight = 0;
                    }

                    if (phoneNumberList.Count > 2)
                    {
                        IsShowOtherNumber = true;
                    }
                    else
                    {
                        IsShowOtherNumber = false;
                    }
                }
                else
                {
                    TelephoneRowHeight = 0;
                    TelephoneLineSeparateHeight = 0;
                }
                // Picks the Thai opening hours when the current language is "th", and the English
                // text for any other language.
                if (PrinoMex.Current.Language == "th")
                    OpenHour = Locate.OpenHourTH;
                else
                    OpenHour = Locate.OpenHourEN;
                // IsHasOpenHour is only ever set to true here. If there are no hours, it stays at
                // its default of false.
                if (!string.IsNullOrEmpty(OpenHour))
                {
                    IsHasOpenHour = true;
                }
            }
            catch (Exception) { }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!IsInitPin)
            {
                // The swap runs before both the pin and the map move, so both use the corrected
                // coordinates.
                GetPin(LatLongSwapper(Locate));
                MoveMapToSelectedLocation();
                // Sends "UpdatePin" with this page as the sender, after the pin has been added to
                // the map.
                MessagingCenter.Send(this, "UpdatePin");
                IsInitPin = true;
            }
        }

        public async void ButtonPhone_Clicked(object sender, System.EventArgs e)
        {
            // Uses the first number split in SetData. The alert shows it as stored, and dashes are
            // removed only for the call.
            if (!string.IsNullOrEmpty(phoneNumberList[0]))
            {
                var answer = await DisplayAlert(null, phoneNumberList[0], "Call", "Cancel");
                if (phoneNumberList[0] != null && answer)
                {
                    var phoneNo1 = phoneNumberList[0].Replace("-", string.Empty);
                    DependencyService.Get<IPhoneCall>().MakeCall(phoneNo1);
                }
            }
        }

        public async void ButtonPhone2_Clicked(object sender, System.EventArgs e)
        {
            // Reads the second entry, which SetData only produces when Locate.Phone contains a
            // comma.
            if (!string.IsNullOrEmpty(phoneNumberList[1]))
            {
                var answer = await DisplayAlert(null, phoneNumberList[1], "Call", "Cancel");
                if (phoneNumberList[1] != null && answer)
                {
                    var phoneNo2 = phoneNumberList[1].Replace("-", string.Empty);
                    DependencyService.Get<IPhoneCall>().MakeCall(phoneNo2);
                }
            }
        }

        public async void ButtonOtherPhone_Clicked(object sender, System.EventArgs e)
        {
            // Formats every number for display. The sheet returns the chosen formatted string, or
            // the cancel text.
            List<string> phoneNumbers = new List<string>();
            foreach (var item in phoneNumberList)
            {
                phoneNumbers.Add(PhoneNumberFormat(item));
            }
            string phoneNo = await DisplayActionSheet(
                null,
                BrasaRex.Resources.LandingResources.contact_cancel,
                null,
                phoneNumbers.ToArray());
            if (!string.IsNullOrEmpty(phoneNo) && phoneNo != BrasaRex.Resources.LandingResources.contact_cancel)
            {
                // The choice is already formatted, so formatting it again leaves a nine-digit
                // number unchanged. Dashes are then removed before dialling.
                var formattedPhoneNo = PhoneNumberFormat(phoneNo);
                var answer = await DisplayAlert(null, formattedPhoneNo, "Call", "Cancel");
                if (phoneNo != null && answer)
                {
                    var phoneNo2 = phoneNo.Replace("-", string.Empty);
                    DependencyService.Get<IPhoneCall>().MakeCall(phoneNo2);
                }
            }
        }

        public void ButtonDirection_Clicked(object sender, System.EventArgs e)
        {
            // Only iOS and Android open a map. On any other platform the button does nothing.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    // Builds a URL of the form q=<name>@<lat,long>. The name and the coordinate
                    // pair are URL-encoded separately.
                    Device.OpenUri(
                      new Uri(
                        String.Format(
                          "http://maps.apple.com/?q={1}@{0}",
                          System.Net.WebUtility.UrlEncode(String.Format("{0},{1}", Locate.YLatitude, Locate.XLongtitude)),
                          System.Net.WebUtility.UrlEncode(Locate.CustomName))));
                    break;
                case Device.Android:
                    // Uses a geo: URI with a 0,0 anchor and the query "lat,long(name)", with both
                    // parts URL-encoded.
                    Device.OpenUri(
                      new Uri(
                        String.Format(
                          "geo:0,0?q={0}({1})",
                          System.Net.WebUtility.UrlEncode(String.Format("{0},{1}", Locate.YLatitude, Locate.XLongtitude)),
                          System.Net.WebUtility.UrlEncode(Locate.CustomName))));
                    break;
            }
        }

        private string PhoneNumberFormat(string phoneNum)
        {
            // Removes dashes first, so "02-123-4567" and "021234567" both count as nine digits and
            // come out as "02-123-4567". Any other length returns the input exactly as given,
            // dashes included.
            string phoneFormat = phoneNum.Replace("-", "");
            string phone;
            if (phoneFormat.Length == 9)
            {
                phone = phoneFormat.Substring(0, 2) + "-" + phoneFormat.Substring(2, 3) + "-" + phoneFormat.Substring(5, 4);
            }
            else
            {
                phone = phoneNum;
            }
            return phone;
        }

        private void MoveMapToSelectedLocation()
        {
            // Null coordinates fall back to 0. The one-mile radius is wider than the initial
            // half-mile view.
            LocateUsMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(Locate.YLatitude.GetValueOrDefault(0), Locate.XLongtitude.GetValueOrDefault(0)), Distance.FromMiles(1)));
        }

        private void GetPin(LocateEntity location)
        {

            // The pin's label and address always use the English fields, whatever the current
            // language.
            var pin = new Pin
            {
                Type = PinType.Place,
                Position = new Position(location.YLatitude.GetValueOrDefault(), location.XLongtitude.GetValueOrDefault()),
                Label = location.BranchNameEN,
                Address = location.AddressEN
            };

            var customPin = new CustomPin
            {
                Pin = pin,
                Id = location.LocationType.ToString(),
                LocationType = location.LocationType,
                LocateEntity = location,
            };


            System.Threading.Tasks.Task.Delay(1000);
            // On iOS the pin goes into both the standard Pins collection and CustomPins. On
            // Android it goes only into CustomPins.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    LocateUsMap.Pins.Add(customPin.Pin);
                    LocateUsMap.CustomPins.Add(customPin);
                    break;
                case Device.Android:
                    LocateUsMap.CustomPins.Add(customPin);
                    break;
            }
        }

        void SyrorelCloseNavigationBar_Clicked(object sender, EventArgs e)
        {
            // Pops this page off the navigation stack without awaiting the result.
            Navigation.PopAsync();
        }

    }
}
