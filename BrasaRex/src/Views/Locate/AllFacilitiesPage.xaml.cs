/*
 * Shows a list of locations handed in by the caller. The user can narrow it by type through an
 * action sheet, or search it by keyword against a local SQLite table, then open a detail page or
 * the platform maps app for a location. The page is its own BindingContext, so the XAML follows
 * the notifying properties for row heights, list heights, underline colour and header text. Tap,
 * focus and text events all go through SearchStateAction. It switches between the detail list and
 * the search-result list by giving one a height of zero and the other the screen height minus 128.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using SQLite;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Locate
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllFacilitiesPage : ContentPage
    {
        /// <summary>
        /// Supplied by the caller and used only by the SEARCH state, which queries the LocateEntity
        /// table directly.
        /// </summary>
        readonly SQLiteConnection _database;
        public ObservableCollection<LocateEntity> Contents { get; set; }
        public ObservableCollection<LocateEntity> SearchedList { get; set; }
        /// <summary>
        /// Unfiltered source for the type filter; the constructor assigns the caller's collection
        /// instance itself, not a copy.
        /// </summary>
        public ObservableCollection<LocateEntity> NearByList { get; set; }
        /// <summary>
        /// Backing list for what the detail list shows: either the NearByList instance or a
        /// filtered copy made in FilterTapped.
        /// </summary>
        ObservableCollection<LocateEntity> _filterNearby;
        /// <summary>
        /// The inequality check compares references, so assigning a new filtered collection always
        /// notifies, even when its items match the current ones.
        /// </summary>
        public ObservableCollection<LocateEntity> FilterNearby
        {
            set
            {
                if (_filterNearby != value)
                {
                    _filterNearby = value;
                    OnPropertyChanged(nameof(FilterNearby));
                }
            }
            get => _filterNearby;
        }

        string _viewFacilitiesHeader;
        /// <summary>
        /// Header text, also passed to LocateUsDetailPage; it holds the label of the last filter
        /// chosen.
        /// </summary>
        public string ViewFacilitiesHeader
        {
            set
            {
                if (_viewFacilitiesHeader != value)
                {
                    _viewFacilitiesHeader = value;
                    OnPropertyChanged(nameof(ViewFacilitiesHeader));
                }
            }
            get => _viewFacilitiesHeader;
        }

        readonly CustomMap LocateUsMap;
        Color _searchUnderlineColor;
        public Color SearchUnderlineColor
        {
            set
            {
                if (_searchUnderlineColor != value)
                {
                    _searchUnderlineColor = value;
                    OnPropertyChanged(nameof(SearchUnderlineColor));
                }
            }
            get => _searchUnderlineColor;
        }

        string _searchText;
        public string SearchText
        {
            set
            {
                if (_searchText != value)
                {
                    _searchText = value;
                    OnPropertyChanged(nameof(SearchText));
                }
            }
            get => _searchText;
        }

        double _detailListViewHeight;
        public double DetailListViewHeight
        {
            set
            {
                if (_detailListViewHeight != value)
                {
                    _detailListViewHeight = value;
                    OnPropertyChanged(nameof(DetailListViewHeight));
                }
            }
            get => _detailListViewHeight;
        }

        double _filterListViewHeight;
        public double FilterListViewHeight
        {
            set
            {
                if (_filterListViewHeight != value)
                {
                    _filterListViewHeight = value;
                    OnPropertyChanged(nameof(FilterListViewHeight));
                }
            }
            get => _filterListViewHeight;
        }

        /// <summary>
        /// Holds 64 when the collapsed search-button row is visible and 0 when the search entry row
        /// is open; SearchOpenRowHeight is always set to the opposite.
        /// </summary>
        double _searchCloseRowHeight;
        public double SearchCloseRowHeight
        {
            set
            {
                if (_searchCloseRowHeight != value)
                {
                    _searchCloseRowHeight = value;
                    OnPropertyChanged(nameof(SearchCloseRowHeight));
                }
            }
            get => _searchCloseRowHeight;
        }

        double _searchOpenRowHeight;
        public double SearchOpenRowHeight
        {
            set
            {
                if (_searchOpenRowHeight != value)
                {
                    _searchOpenRowHeight = value;
                    OnPropertyChanged(nameof(SearchOpenRowHeight));
                }
            }
            get => _searchOpenRowHeight;
        }

        #region Find your location step 2
        /// <summary>
        /// The user's position given to the constructor; it is the origin for every distance worked
        /// out in OnItemTapped.
        /// </summary>
        double _currentLat;
        double _currentLong;
        #endregion Find your location step 2

        /// <summary>
        /// Contents, NearByList and FilterNearby all receive the same LocateList instance.
        /// BindingContext is set last, so the bindings read the values already set by
        /// searchButtonInit and the header assignment.
        /// </summary>
        public AllFacilitiesPage(ObservableCollection<LocateEntity> LocateList, CustomMap customMap, SQLiteConnection database, double currentLat, double currentLong)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            searchButtonInit();

            Contents = LocateList;
            NearByList = LocateList;
            FilterNearby = LocateList;
            _database = database;

            #region Find your location step 3
            _currentLat = currentLat;
            _currentLong = currentLong;
            #endregion Find your location step 3
            SearchedList = new ObservableCollection<LocateEntity>();
            LocateUsMap = customMap;
            ViewFacilitiesHeader = LandingResources.locate_all_facilities;
            BindingContext = this;
        }

        void searchButtonInit()
        {
            // Initial and closed layout: the detail list fills the screen minus 128, the result
            // list is hidden and the underline is gray.
            DetailListViewHeight = DeviceInfo.Current.ScreenHeight - 128;
            FilterListViewHeight = 0;
            SearchCloseRowHeight = 64;
            SearchOpenRowHeight = 0;

            SearchUnderlineColor = (Color)App.Current.Resources["GrayColor"];
        }
        void SearchButtonTapped(object sender, EventArgs args)
        {
            // Opening the row comes before Focus so the entry is laid out when it receives focus.
            SearchStateAction(SEARCH_STATE.OPEN);
            SearchEntry.Focus();
        }
        void CancelButtonTapped(object sender, EventArgs args)
        {
            SearchStateAction(SEARCH_STATE.CLOSE);
            // Clearing SearchText happens after CLOSE has restored the default heights.
            SearchText = "";
        }
        public void OnFocused(object sender, FocusEventArgs args)
        { 
            SearchStateAction(SEARCH_STATE.FOCUS);
        }
        public void OnUnFocused(object sender, FocusEventArgs args)
        {
            SearchStateAction(SEARCH_STATE.UNFOCUS);
        }

        async void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item != null)
            {
                LocateEntity locate = (LocateEntity)e.Item;
                // Missing coordinates fall back to 0. The 'K' unit gives kilometres, and the
                // result is written onto the tapped entity itself, so it stays on the object in
                // the list.
                locate.Distance = NearByDistance(_currentLat, _currentLong, locate.YLatitude.GetValueOrDefault(0), locate.XLongtitude.GetValueOrDefault(0), 'K');

                await Navigation.PushAsync(new LocateUsDetailPage(locate, LocateUsMap.CustomPins, LocateUsMap.Pins, ViewFacilitiesHeader));

                // Allow user to select other pins
                listViewFilter.SelectedItem = null;
            }
        }

        void OnTextChanged(object sender, EventArgs args)
        {
            // A search needs at least two characters: "a" only keeps the focused styling, while
            // "ab" runs the query.
            if (SearchText.Length > 1)
            {
                SearchStateAction(SEARCH_STATE.SEARCH);
            }
            else
            {
                SearchStateAction(SEARCH_STATE.FOCUS);
            }
        }

        /// <summary>
        /// Maps each search UI event to property changes; only SEARCH touches the database.
        /// </summary>
        void SearchStateAction(SEARCH_STATE currentState)
        {
            switch (currentState)
            {
                case SEARCH_STATE.OPEN:
                    SearchCloseRowHeight = 0;
                    SearchOpenRowHeight = 64;
                    FilterListViewHeight = 0;
                    break;
                case SEARCH_STATE.FOCUS:
                    SearchUnderlineColor = (Color)App.Current.Resources["YellowColor"];
                    break;
                case SEARCH_STATE.UNFOCUS:
                    SearchUnderlineColor = (Color)App.Current.Resources["GrayColor"];
                    break;
                case SEARCH_STATE.SEARCH:
                    // On an empty table the method returns before clearing, so earlier results and
                    // list heights stay as they were.
                    if (_database.Table<LocateEntity>().FirstOrDefault() == null)
                    {
                        return;
                    }
                    SearchedList.Clear();
                    // Wrapping the text in % makes LIKE match it anywhere. For example, "sil"
                    // becomes "%sil%" and is tested against AddressEN, AddressTH and LocationName
                    // through bound ? parameters rather than string concatenation.
                    var keyword = '%' + SearchText + '%';
                    var queryResult = _database.Query<LocateEntity>($@"select * from LocateEntity where (AddressEN like ?) OR (AddressTH like ?) or LocationName like ?", keyword, keyword, keyword).ToList();
                    // SearchedList is an auto-property without notification, so replacing the
                    // collection needs the explicit OnPropertyChanged on the next line.
                    SearchedList = new ObservableCollection<LocateEntity>(queryResult);
                    OnPropertyChanged(nameof(SearchedList));
                    // Swaps the lists: results take the space and the detail list collapses to 0.
                    FilterListViewHeight = DeviceInfo.Current.ScreenHeight - 128;
                    DetailListViewHeight = 0;
                    break;
                case SEARCH_STATE.CLOSE:
                    // searchButtonInit sets these same row heights again and also restores the
                    // list heights and the gray underline.
                    SearchCloseRowHeight = 64;
                    SearchOpenRowHeight = 0;
                    searchButtonInit();
                    break;
                default: break;
            }
        }

        enum SEARCH_STATE { OPEN, FOCUS, UNFOCUS, SEARCH, CLOSE }

        async void FilterTapped(object sender, EventArgs args)
        {
            // The action sheet returns the label of the pressed button, so the branches below
            // compare against the same resource strings.
            var btnType = await DisplayActionSheet(null, LandingResources.contact_cancel, null, LandingResources.locate_all_facilities, LandingResources.locate_atms, LandingResources.locate_branches);
            if (btnType != LandingResources.contact_cancel)
            {
                // The header takes the chosen label before the list is filtered.
                ViewFacilitiesHeader = btnType;
                if (btnType == LandingResources.locate_all_facilities)
                {
                    FilterNearby = NearByList;
                }
                else if (btnType == LandingResources.locate_atms)
                {
                    // The ATM choice keeps LocationType 2; the branch choice keeps types 1 and 3;
                    // all facilities reuses NearByList unchanged.
                    FilterNearby = new ObservableCollection<LocateEntity>(NearByList.Where(x => x.LocationType == 2));
                }
                else if (btnType == LandingResources.locate_branches)
                {
                    FilterNearby = new ObservableCollection<LocateEntity>(NearByList.Where(x => x.LocationType == 1 || x.LocationType == 3));
                }
            }
        }

        async void OnDetailTapped(object sender, EventArgs e)
        {
            // The entity comes from the tapped StackLayout's BindingContext. Unlike OnItemTapped,
            // this path does not recompute Distance.
            LocateEntity selectedLocate = (LocateEntity)((StackLayout)sender).BindingContext;
            if (selectedLocate != null)
            {
                await Navigation.PushAsync(new LocateUsDetailPage(selectedLocate, LocateUsMap.CustomPins, LocateUsMap.Pins, ViewFacilitiesHeader));

                // Allow user to select other pins
                listViewFilter.SelectedItem = null;
            }
        }

        void OnDirectionTapped(object sender, EventArgs e)
        {
            LocateEntity selectedLocate = (LocateEntity)((StackLayout)sender).BindingContext;
            // Platforms other than iOS and Android fall through the switch and nothing is opened.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    // Apple Maps gets the name and coordinates as "name@lat,long", each
                    // URL-encoded separately.
                    Device.OpenUri(
                            new Uri($"http://maps.apple.com/?q={System.Net.WebUtility.UrlEncode(selectedLocate.CustomName)}@{System.Net.WebUtility.UrlEncode($"{selectedLocate.YLatitude},{selectedLocate.XLongtitude}")}"));
                    break;

                case Device.Android:
                    // The Android geo URI places the encoded coordinates in q and the encoded name
                    // in parentheses as the pin label.
                    Device.OpenUri(
                            new Uri($"geo:0,0?q={System.Net.WebUtility.UrlEncode($"{selectedLocate.YLatitude},{selectedLocate.XLongtitude}")}({System.Net.WebUtility.UrlEncode(selectedLocate.CustomName)})"));
                    break;
            }
        }

        #region Find your location step 4
        /// <summary>
        /// Uses the spherical law of cosines: the central angle is converted to degrees, multiplied
        /// by 60 and 1.1515 to get statute miles, then scaled for 'K' or 'N'. Any other unit
        /// returns miles. For example, points one degree apart on the same meridian give 60 ×
        /// 1.1515 = 69.09 miles, or about 111.19 km with 'K'.
        /// </summary>
        double NearByDistance(double currentLatitude, double currentLongitude, double promotionLatitude, double promotionLongitude, char unit)
        {
            double distance = 0;
            // Any exception leaves distance at its initial 0, so callers receive 0 instead of an
            // error.
            try
            {
                double degree = 60;
                double km2mile = 1.609344;
                double miles = 1.1515;
                double miles2nauticalmiles = 0.8684;
                double theta = currentLongitude - promotionLongitude;

                // Cosine of the central angle between the two points; theta is their longitude
                // difference in degrees.
                distance = (Math.Sin(deg2rad(currentLatitude)) * Math.Sin(deg2rad(promotionLatitude))) + (Math.Cos(deg2rad(currentLatitude)) * Math.Cos(deg2rad(promotionLatitude)) * Math.Cos(deg2rad(theta)));
                distance = Math.Acos(distance);
                distance = rad2deg(distance);
                distance *= (degree * miles);
                if (unit == 'K')
                {
                    distance *= km2mile;
                }
                else if (unit == 'N')
                {
                    distance *= miles2nauticalmiles;
                }
            }
            catch (Exception) { }
            return distance;
        }
        private double rad2deg(double rad)
        {
            // Converts radians to degrees, as rad2deg does for the central angle in
            // NearByDistance.
            return rad * (180.0 / Math.PI);
        }

        private double deg2rad(double deg)
        {
            // Converts degrees to radians; every latitude and theta passes through it before the
            // trigonometric calls.
            return deg * (Math.PI / 180.0);
        }
        #endregion Find your location step 4
    }
}
