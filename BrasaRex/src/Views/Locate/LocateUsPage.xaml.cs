/*
 * Shows a map and a list of locations near the user, with text search and a facility-type filter.
 * On first appearance Loading starts a geolocation lookup and a background data load.
 * UpdateLocateDetailToSQLite replaces the cached LocateEntity table and sets IsGetAllData;
 * MoveMapToCurrentLocation sets IsGetCurrentLocation. Each then calls UpdateDistance, which does
 * its work only once both flags are set and NearByList is still empty, so whichever finishes
 * second builds the pins and the nearby list. Search reads the same SQLite table. Layout is driven
 * by bound height and visibility properties, with the page as its own BindingContext.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Locate
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LocateUsPage : ContentPage
	{
		/// <summary>
		/// Taken from PrinoMex.Current when the page is constructed; every network call on this
		/// page goes through this one connection.
		/// </summary>
		SyrorelConnection connection = PrinoMex.Current.Connection;

		/// <summary>
		/// Holds the locations under 2 km, nearest first, once UpdateDistance has run; it is
		/// replaced, not refilled, and raises no change notification of its own.
		/// </summary>
		public ObservableCollection<LocateEntity> NearByList { get; set; }
        /// <summary>
        /// Backing store for the list the user sees; FilterClicked swaps it between NearByList and
        /// type-filtered copies of it.
        /// </summary>
        private ObservableCollection<LocateEntity> _filterNearby;
		public ObservableCollection<LocateEntity> FilterNearby
		{
			get
			{
				return _filterNearby;
			}
			set
			{
				_filterNearby = value;
				OnPropertyChanged("FilterNearby");
			}
		}

        public ObservableCollection<LocateEntity> SearchedList { get; set; }

        private string _nearByString;
		public string NearbyString
		{
			get
			{
				return _nearByString;
			}
			set
			{
				_nearByString = value;
				OnPropertyChanged("NearbyString");
			}
		}

		/// <summary>
		/// Created in the constructor; the map's own CustomPins list is what GetPin fills and what
		/// the filters read.
		/// </summary>
		List<CustomPin> AllPins;

		private bool _ExtraListViewForiOSVisible;
		public bool ExtraListViewForiOSVisible
		{
			get
			{
				return _ExtraListViewForiOSVisible;
			}
			set
			{
				_ExtraListViewForiOSVisible = value;
				OnPropertyChanged("ExtraListViewForiOSVisible");
			}
		}

		private Color _searchUnderlineColor;
		public Color SearchUnderlineColor
		{
			get
			{
				return _searchUnderlineColor;
			}
			set
			{
				_searchUnderlineColor = value;
				OnPropertyChanged("SearchUnderlineColor");
			}
		}

		private string _searchText;
		public string SearchText
		{
			get
			{
				return _searchText;
			}
			set
			{
				_searchText = value;
				OnPropertyChanged("SearchText");
			}
		}

		private bool _isIndicatorRunning;
		public bool IsIndicatorRunning
		{
			get
			{
				return _isIndicatorRunning;
			}
			set
			{
				_isIndicatorRunning = value;
				OnPropertyChanged("IsIndicatorRunning");
			}
		}

		private double _detailListViewHeight;
		public double DetailListViewHeight
		{
			get
			{
				return _detailListViewHeight;
			}
			set
			{
				_detailListViewHeight = value;
				OnPropertyChanged("DetailListViewHeight");
			}
		}

		private double _filterListViewHeight;
		public double FilterListViewHeight
		{
			get
			{
				return _filterListViewHeight;
			}
			set
			{
				_filterListViewHeight = value;
				OnPropertyChanged("FilterListViewHeight");
			}
		}

		double prevDetailListViewHeight;
		double prevMapHeight;

		private double _allFacilitiesButtonHeight;
		public double AllFacilitiesButtonHeight
		{
			get
			{
				return _allFacilitiesButtonHeight;
			}
			set
			{
				_allFacilitiesButtonHeight = value;
				OnPropertyChanged("AllFacilitiesButtonHeight");
			}
		}

		private double _searchCloseRowHeight;
		public double SearchCloseRowHeight
		{
			get
			{
				return _searchCloseRowHeight;
			}
			set
			{
				_searchCloseRowHeight = value;
				OnPropertyChanged("SearchCloseRowHeight");
			}
		}

		private double _searchOpenRowHeight;
		public double SearchOpenRowHeight
		{
			get
			{
				return _searchOpenRowHeight;
			}
			set
			{
				_searchOpenRowHeight = value;
				OnPropertyChanged("SearchOpenRowHeight");
			}
		}

		private string _viewFacilitiesHeader;
		public string ViewFacilitiesHeader
		{
			get
			{
				return _viewFacilitiesHeader;
			}
			set
			{
				_viewFacilitiesHeader = value;
				OnPropertyChanged("ViewFacilitiesHeader");
			}
		}

		/// <summary>
		/// The constructor overwrites this start value with HIDDEN before the page is shown.
		/// </summary>
		private VIEW_FACILITIES_STATE CurrentViewFacilitiesState = VIEW_FACILITIES_STATE.ONBUTTOM;

		private double _mapOffsetHeight;
		public double MapOffsetHeight
		{
			get
			{
				return _mapOffsetHeight;
			}
			set
			{
				_mapOffsetHeight = value;
				OnPropertyChanged("MapOffsetHeight");
			}
		}

		private bool _isAdditionCurrentLocationButtonVisible;
		public bool IsAdditionCurrentLocationButtonVisible
		{
			get
			{
				return _isAdditionCurrentLocationButtonVisible;
			}
			set
			{
				_isAdditionCurrentLocationButtonVisible = value;
				OnPropertyChanged("IsAdditionCurrentLocationButtonVisible");
			}
		}

		public Location currentPose;
		/// <summary>
		/// Set by MoveMapToCurrentLocation even when no position was obtained, so UpdateDistance is
		/// not held up by a failed lookup.
		/// </summary>
		bool IsGetCurrentLocation = false;
		bool CanNavigateAllFacility = true;
		/// <summary>
		/// Together with IsGetCurrentLocation this gates UpdateDistance and the height of the
		/// all-facilities button.
		/// </summary>
		bool IsGetAllData = false;
		bool IsMapDataLoaded = false;

		private ImageSource _currentLocationPointerImageSource;
		public ImageSource CurrentLocationPointerImageSource
		{
			get
			{
				return _currentLocationPointerImageSource;
			}
			set
			{
				_currentLocationPointerImageSource = value;
				OnPropertyChanged("CurrentLocationPointerImageSource");
			}
		}

		private bool _isClose = true;
		public bool IsClose
		{
			get
			{
				return _isClose;
			}
			set
			{
				_isClose = value;
				OnPropertyChanged("IsClose");
			}
		}

		private bool _isOpen = false;
		public bool IsOpen
		{
			get
			{
				return _isOpen;
			}
			set
			{
				_isOpen = value;
				OnPropertyChanged("IsOpen");
			}
		}

		public static int UpdateDistanceCount = 0;


		public bool IsPageActive = true;

		/// <summary>
		/// Opened through the platform ISQLite service when the page is constructed; the
		/// LocateEntity table here is both the cache written after a fetch and the source for
		/// distances and search.
		/// </summary>
		global::SQLite.SQLiteConnection database = DependencyService.Get<ISQLite>().GetConnection();

		public LocateUsPage()
		{
			InitializeComponent();
			AllPins = new List<CustomPin>();
			NavigationPage.SetHasNavigationBar(this, false);

			// Runs before any data flags are set, so the all-facilities button starts at height 0.
			searchButtonInit();

			NearByList = new ObservableCollection<LocateEntity>();
			SearchedList = new ObservableCollection<LocateEntity>();
			FilterNearby = new ObservableCollection<LocateEntity>();

			// A fixed start region with a half-mile radius, shown until MoveMapToCurrentLocation
			// can recenter on the device position.
			LocateUsMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(13.6771411, 100.5464543), Distance.FromMiles(0.5)));
            LocateUsMap.CustomPins = new List<CustomPin>();

			CurrentViewFacilitiesState = VIEW_FACILITIES_STATE.HIDDEN;
			ViewFacilitiesHeader = LandingResources.locate_view_all_facilities;

			ExtraListViewForiOSVisible = true;
			// Only iOS shows the extra current-location button with its pointer image; other
			// platforms leave both at their defaults apart from the Android flag.
			switch (Device.RuntimePlatform)
			{
				case Device.iOS:
					IsAdditionCurrentLocationButtonVisible = true;
					CurrentLocationPointerImageSource = ImageSource.FromResource("BrasaRex.Images.Locate.current_location_pointer_black.png");
					break;
				case Device.Android:
					IsAdditionCurrentLocationButtonVisible = false;
					break;
			}

			IsPageActive = true;
			BindingContext = this;
		}

		/// <summary>
		/// Guards OnAppearing so Loading runs on the first appearance only, not on every return
		/// from a detail page.
		/// </summary>
		bool _isLoaded = false;

		/// <summary>
		/// On success (of the fetch or its retry), replaces every LocateEntity row (all deletes, then
		/// all inserts) and then calls PutLocate for each new item, in that order. IsMapDataLoaded is
		/// set only on this path.
		/// </summary>
		async void UpdateLocateDetailToSQLite()
		{
			try
			{
				var Locate = await connection.GetNearBy();

				// On error, ErrorHandler decides whether to retry. A successful retry's locations
				// take the failed fetch's place and replace the table below.
				if (Locate.IsError())
				{
					try
					{
						if (await connection.ErrorHandler(Locate))
						{
							var newLocate = await connection.GetNearBy();
							if (!newLocate.IsError())
							{
								Locate = newLocate;
							}
						}
					}
					catch (Exception ex)
					{
						// An UnauthorizedAccessException from ErrorHandler still earns a single
						// retry of the fetch; other exceptions fall through with the failed
						// result.
						if (ex is UnauthorizedAccessException)
						{
							var newLocate = await connection.GetNearBy();
							if (!newLocate.IsError())
							{
								Locate = newLocate;
							}
						}
					}

					// Both retry paths leave Locate as the failed result unless the retry
					// succeeded, so this return keeps the table untouched after any failure.
					if (Locate.IsError())
						return;
				}


				var newLocateEntity = Locate.Location;

				// All old rows are read and deleted before the new ones go in, so the table never
				// mixes two fetches once this block completes.
				var locationRemoveLists = database.Table<LocateEntity>().ToList();

				locationRemoveLists.ForEach(item => database.Delete(item));
				newLocateEntity.ForEach(item => database.Insert(item));

				// Each PutLocate is awaited in turn, so the flags below are set only after every
				// item has been sent.
				foreach (var item in newLocateEntity)
				{
					await connection.PutLocate(item.ID, item.LocationType);
				}

				IsMapDataLoaded = true;
				IsGetAllData = true;
				// May be the second of the two callers, in which case this is the call that builds
				// pins and the nearby list.
				UpdateDistance();

			}
			catch (Exception ex)
			{
				// Failures are only logged; the flags stay unset and the indicator keeps running.
				Debug.Write(ex.StackTrace, "locate");
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Loading is started without awaiting, so OnAppearing returns at once.
			if (!_isLoaded)
			{
				_isLoaded = true;
				Loading();

			}
			// The analytics calls run on every appearance, unlike Loading.
			PrinoMex.Current.SendAnalyticsScreen("Location");
			PrinoMex.Current.FirePageView("FindLocationLanding", "FindLocation", new string[] { "FindLocation" });
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
		}

		/// <summary>
		/// Puts the search bar in its closed layout with gray underline and hides both list views;
		/// the button height is 60 only when data and location are both in.
		/// </summary>
		private void searchButtonInit()
		{
			DetailListViewHeight = 0;
			FilterListViewHeight = 0;
			AllFacilitiesButtonHeight = IsGetAllData && IsGetCurrentLocation ? 60 : 0;
			SearchCloseRowHeight = 60;
			IsClose = true;
			SearchOpenRowHeight = 0;
			IsOpen = false;
			SearchUnderlineColor = (Color)Application.Current.Resources["GrayColor"];

		}

		/// <summary>
		/// Builds one map pin from the LatLongSwapper result, with missing coordinates falling back
		/// to 0. The pin's Id is the location type as a string.
		/// </summary>
		private void GetPin(LocateEntity location)
		{
			location = LatLongSwapper(location);

			Pin pin = new Pin()
			{
				Position = new Position(location.YLatitude ?? 0.0, location.XLongtitude ?? 0),
				Label = location.BranchNameEN,
				Address = location.AddressEN,
				Type = PinType.Place
			};


			CustomPin customPin = new CustomPin()
			{
				Id = location.LocationType.ToString(),
				Pin = pin,
				LocationType = location.LocationType,
				LocateEntity = location
			};

			// On iOS the plain Pin is added to Pins as well, because the iOS filter code rebuilds
			// Pins from CustomPins; on Android only CustomPins is filled.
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

		/// <summary>
		/// Loading is async void; callers cannot await it, and exceptions from it are not observed
		/// by OnAppearing.
		/// </summary>
		private async void Loading()
		{
			// The indicator is set through the main thread; UpdateDistance clears it again once it
			// has run.
			Device.BeginInvokeOnMainThread(() =>
			{
				IsIndicatorRunning = true;
			});

			// The location lookup is not awaited, so it runs alongside the data load started
			// below.
			if (!IsGetCurrentLocation)
			{
				MoveMapToCurrentLocation();
            }
            // FirstLoadDataAsync is async void, so this await finishes as soon as that
            // method reaches its first await, not when the table has been refreshed.
            await Task.Run(() =>
            {
                if (!IsMapDataLoaded)
                    FirstLoadDataAsync();
            });


			// A list left open at the top is returned to the bottom position, and the indicator is
			// cleared here rather than by UpdateDistance.
			if (CurrentViewFacilitiesState == VIEW_FACILITIES_STATE.ONTOP)
			{
				CurrentViewFacilitiesState = VIEW_FACILITIES_STATE.ONBUTTOM;
				ViewAllFacilitiesStateAction(CurrentViewFacilitiesState);
				IsIndicatorRunning = false;
			}

			if (CurrentViewFacilitiesState == VIEW_FACILITIES_STATE.ONCENTER)
			{
				ViewAllFacilitiesStateAction(CurrentViewFacilitiesState);
			}

			// Re-enables navigation to the all-facilities view and, on iOS, shows the extra list
			// view again.
			CanNavigateAllFacility = true;
			if (Device.RuntimePlatform == Device.iOS)
			{
				ExtraListViewForiOSVisible = true;
			}
		}


		/// <summary>
		/// Any exception from the geolocation request is swallowed, leaving currentPose as it was
		/// (null on the first run).
		/// </summary>
		private async void MoveMapToCurrentLocation()
		{
			try
			{
				currentPose = await Geolocation.GetLocationAsync();
			}
			catch (Exception)
			{

			}

			// The map is moved only when a position exists; otherwise it keeps the start region.
			Device.BeginInvokeOnMainThread(() =>
			{
                if (currentPose != null)
                    LocateUsMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(currentPose.Latitude, currentPose.Longitude), Distance.FromMiles(.5)));
			});
			// The flag is set whether or not a position was obtained, so UpdateDistance can still
			// run with currentPose null and publish an empty nearby list.
			IsGetCurrentLocation = true;
			UpdateDistance();
		}

		/// <summary>
		/// Computes great-circle distance by the spherical law of cosines and returns miles, or
		/// kilometres for 'K', or nautical miles for 'N'. Example: two equator points one degree of
		/// longitude apart give acos(cos 1°) = 1°, 1 × 69.09 = 69.09 miles, × 1.609344 ≈ 111.19 km.
		/// </summary>
		private double NearByDistance(double currentLatitude, double currentLongitude, double promotionLatitude, double promotionLongitude, char unit)
		{
			double dist = 0;
			try
			{
				double theta = currentLongitude - promotionLongitude;
				// 60 nautical miles per degree times 1.1515 statute miles per nautical mile.
				double degToMile = 60 * 1.1515; // 1 Degree to Mile.
				double toKM = 1.609344; // Mile to Km
				double nauticalMile = 0.8684; // Mile to Nautical Mile
				dist = Math.Sin(deg2rad(currentLatitude)) * Math.Sin(deg2rad(promotionLatitude)) + Math.Cos(deg2rad(currentLatitude)) * Math.Cos(deg2rad(promotionLatitude)) * Math.Cos(deg2rad(theta));
				dist = Math.Acos(dist);
				dist = rad2deg(dist);
				dist = dist * degToMile;

				if (unit == 'K')
				{
					dist = dist * toKM;
				}
				else if (unit == 'N')
				{
					dist = dist * nauticalMile;
				}
			}
			catch (Exception ex)
			{
				new Exception("Distance occurs an error. " + ex.Message);
			}

			// Returns 0 when an exception is caught before dist is assigned.
			return dist;
		}

		private double rad2deg(double rad)
		{
			return (rad * 180.0 / Math.PI);
		}

		private double deg2rad(double deg)
		{

			return (deg * Math.PI / 180.0);
		}

		/// <summary>
		/// Does its work only once both data and location flags are set and NearByList is empty.
		/// Each location then gets its distance in km and is sorted into bands: a 1.5 km site goes
		/// into the nearby list and the under-5 km band, a 3 km site only into the under-5 km band,
		/// and a 7 km site into the remaining band.
		/// </summary>
		private void UpdateDistance()
		{
			double mapRadiusMaximum = 2;

			if (IsGetAllData && IsGetCurrentLocation && NearByList.Count == 0)
			{
				var __tmpLocate = new List<LocateEntity>();
				var _in20KLocate = new List<LocateEntity>();
				var _allLocate = new List<LocateEntity>();
				// With no position the loop is skipped, so every list stays empty and no pins are
				// made.
				if (currentPose != null)
				{
					foreach (var item in database.Table<LocateEntity>())
					{
						var newitem = item;
						newitem = LatLongSwapper(newitem);
						double distance = NearByDistance(currentPose.Latitude, currentPose.Longitude, newitem.YLatitude ?? 0, newitem.XLongtitude ?? 0, 'K');
						// The computed distance and the swapped coordinates are written onto the
						// row object, so later code sees corrected coordinates.
						item.Distance = distance;

						item.YLatitude = newitem.YLatitude;
						item.XLongtitude = newitem.XLongtitude;

						if (distance < mapRadiusMaximum)
						{
							__tmpLocate.Add(item);
						}
						if (distance < 5)
						{
							_in20KLocate.Add(item);
						}
						else
						{
							_allLocate.Add(item);
                        }
                        // Checked after each row; leaving early publishes nothing and leaves the
                        // indicator running.
                        if (!IsPageActive)
                        {
                            return;
                        }
                    }
                }
                _in20KLocate = _in20KLocate.OrderBy(o => o.Distance).ToList();
                _allLocate = _allLocate.OrderBy(o => o.Distance).ToList();
				Device.BeginInvokeOnMainThread(() =>
				{

                    // Pins are made only when at least one location is 5 km or more away. The
                    // under-5 km band is pinned first, then the rest, each nearest first.
                    if(_allLocate.Count>0)
                    {
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            foreach (var item in _in20KLocate)
                            {
                                GetPin(item);
                            }
                            foreach(var item in _allLocate)
                            {
                                GetPin(item);
                            }
                        }
                        else
                        {
                            foreach (var item in _in20KLocate.OrderBy(o => o.Distance).ToList())
                            {
                                GetPin(item);
                            }
                            foreach (var item in _allLocate)
                            {
                                GetPin(item);
                            }
                        }
                    }

                    // A new collection is assigned rather than filled, so NearByList.Count == 0
                    // stays the guard for re-running this method; nearest first, as the pin bands.
                    NearByList = new ObservableCollection<LocateEntity>(__tmpLocate.OrderBy(o => o.Distance));
					// With an empty nearby list, FilterNearby, NearbyString and the view state
					// keep their earlier values; only the indicator is cleared.
					if (NearByList.Count != 0)
					{
						FilterNearby = NearByList;
						NearbyString = FilterNearby.Count.ToString() + " " + LandingResources.locate_nearby;

						CurrentViewFacilitiesState = VIEW_FACILITIES_STATE.ONBUTTOM;
						ViewAllFacilitiesStateAction(CurrentViewFacilitiesState);
					}
					IsIndicatorRunning = false;
				});
			}
		}

		/// <summary>
		/// Ignored while loading. Any open detail list is reset first, then the search bar opens
		/// and the entry takes focus, which also fires OnFocused.
		/// </summary>
		void SearchButtonTapped(object sender, EventArgs args)
		{
			if (IsIndicatorRunning)
				return;
			OnBackGridTapped(null, null);
			SearchStateAction(SEARCH_STATE.OPEN);
			SearchEntry.Focus();
		}

		/// <summary>
		/// Closing the layout first and then clearing the text means OnTextChanged sees an empty
		/// string, which only sets the focus underline.
		/// </summary>
		void CancelButtonTapped(object sender, EventArgs args)
		{
			SearchStateAction(SEARCH_STATE.CLOSE);
			SearchText = "";
		}

		/// <summary>
		/// Offers all facilities, ATMs or branches. A dismissed sheet returns null or empty and
		/// Cancel returns its label; either leaves everything unchanged.
		/// </summary>
		async void FilterClicked(object sender, EventArgs e)
		{
			OnBackGridTapped(null, null);
			var action = await DisplayActionSheet(null, LandingResources.contact_cancel, null, LandingResources.locate_all_facilities,
			  LandingResources.locate_atms,
			  LandingResources.locate_branches);

			if (string.IsNullOrEmpty(action))
				return;

			if (action != LandingResources.contact_cancel)
			{
				if (action != LandingResources.locate_all_facilities)
				{
					// English puts a space between the header prefix and the facility name; other
					// languages join them directly.
					if (PrinoMex.Current.Language == "en")
					{
						ViewFacilitiesHeader = LandingResources.locate_view + " " + action;
					}
					else
					{
						ViewFacilitiesHeader = LandingResources.locate_view + action;
					}
				}
				else
				{
					if (PrinoMex.Current.Language == "en")
					{
						ViewFacilitiesHeader = LandingResources.locate_view + " " + LandingResources.locate_all_facilities_small;
					}
					else
					{
						ViewFacilitiesHeader = LandingResources.locate_view + LandingResources.locate_all_facilities_small;
					}
				}

				// Filters apply to the nearby list only, never to the wider set of pins. Android
				// pins are filtered by the map renderer in response to the MessagingCenter
				// message; iOS rebuilds Pins from CustomPins here.
				if (action == LandingResources.locate_all_facilities)
				{
					FilterNearby = NearByList;
					NearbyString = FilterNearby.Count.ToString() + " " + LandingResources.locate_nearby;
                    try
                    {
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            MessagingCenter.Send<LocateUsPage>(this, "FilterAll");
                        }
                        else
                        {
                            LocateUsMap.Pins.Clear();
                            foreach (var item in LocateUsMap.CustomPins)
                            {
                                LocateUsMap.Pins.Add(item.Pin);
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
				else if (action == LandingResources.locate_atms)
				{
					// ATM matches the ATM type only.
					FilterNearby = new ObservableCollection<LocateEntity>(NearByList.Where(x => x.LocationType == (int)LOCATION_TYPE.ATM));
					NearbyString = FilterNearby.Count.ToString() + " " + LandingResources.locate_nearby;

					if (Device.RuntimePlatform == Device.Android)
					{
						MessagingCenter.Send<LocateUsPage>(this, "FilterATM");
					}
					else
					{
						LocateUsMap.Pins.Clear();
						var atms = LocateUsMap.CustomPins.Where(x => x.LocationType == (int)LOCATION_TYPE.ATM).ToList();
						foreach (var item in atms)
						{
							LocateUsMap.Pins.Add(item.Pin);
						}
					}
				}
				else if (action == LandingResources.locate_branches)
				{
					// The branch filter takes both BRANCH and CENTER types.
					FilterNearby = new ObservableCollection<LocateEntity>(NearByList.Where(x => x.LocationType == (int)LOCATION_TYPE.BRANCH || x.LocationType == (int)LOCATION_TYPE.CENTER));
					NearbyString = FilterNearby.Count.ToString() + " " + LandingResources.locate_nearby;

					if (Device.RuntimePlatform == Device.Android)
					{
						MessagingCenter.Send<LocateUsPage>(this, "FilterBranch");
					}
					else
					{
						LocateUsMap.Pins.Clear();
						var filteredMap = LocateUsMap.CustomPins.Where(x => x.LocationType == (int)LOCATION_TYPE.BRANCH || x.LocationType == (int)LOCATION_TYPE.CENTER).ToList();

						foreach (var item in filteredMap)
						{
							LocateUsMap.Pins.Add(item.Pin);
						}
					}
				}
			}
		}

		public void OnFocused(object sender, FocusEventArgs args)
		{
			SearchStateAction(SEARCH_STATE.FOCUS);
		}

		public void OnUnFocused(object sender, FocusEventArgs args)
		{
			SearchStateAction(SEARCH_STATE.UNFOCUS);
		}

		void OnTextChanged(object sender, EventArgs args)
		{
			// Searching starts at two characters; shorter text only keeps the focus underline.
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
		/// Maps each search state to the bound row heights, visibility flags and underline color;
		/// only SEARCH touches the database.
		/// </summary>
		private void SearchStateAction(SEARCH_STATE currentState)
		{
			switch (currentState)
			{
				case SEARCH_STATE.OPEN:
					SearchCloseRowHeight = 0;
					SearchOpenRowHeight = 64;
					FilterListViewHeight = 0;
					IsClose = false;
					IsOpen = true;
					break;

				case SEARCH_STATE.FOCUS:
					SearchUnderlineColor = (Color)Application.Current.Resources["YellowColor"];
					break;

				case SEARCH_STATE.UNFOCUS:
					SearchUnderlineColor = (Color)Application.Current.Resources["GrayColor"];
					break;

				case SEARCH_STATE.SEARCH:


					// Returns without changing the layout when the table is empty, for example
					// before the first successful fetch.
					var locateData = database.Table<LocateEntity>().FirstOrDefault();
					if (locateData == null)
						return;

					SearchedList.Clear();

					// The text is wrapped in % and passed as three query parameters, so "ban"
					// matches any row whose English address, Thai address or LocationName contains
					// it.
					var SQLiteSearchText = "%" + SearchText + "%";
					var _searchedList = database.Query<LocateEntity>("select * from LocateEntity where (AddressEN like ?) OR (AddressTH like ?) or LocationName like ?", SQLiteSearchText, SQLiteSearchText, SQLiteSearchText);
					// A new collection is assigned, so the explicit notification is what makes the
					// bound list pick it up.
					SearchedList = new ObservableCollection<LocateEntity>(_searchedList);
					OnPropertyChanged("SearchedList");

					// The result list takes the screen height less 128, and the detail list and
					// button are collapsed.
					FilterListViewHeight = (Device.RuntimePlatform == Device.iOS) ? (SAL.DeviceInfo.Current.ScreenHeight - 128) : (SAL.DeviceInfo.Current.ScreenHeight - 128);
					DetailListViewHeight = 0;
					AllFacilitiesButtonHeight = 0;
					break;

				case SEARCH_STATE.CLOSE:

					IsClose = true;
					IsOpen = false;
					SearchCloseRowHeight = 64;
					SearchOpenRowHeight = 0;
					FilterListViewHeight = 0;
					DetailListViewHeight = 0;
					// The all-facilities button returns only when data, location and at least one
					// nearby location are all present.
					AllFacilitiesButtonHeight = (IsGetAllData && IsGetCurrentLocation && NearByList.Count != 0) ? 60 : 0;
					break;
			}
		}

		async void OnItemTapped(object sender, ItemTappedEventArgs e)
		{
			if (e.Item != null)
			{
				var item = (LocateEntity)e.Item;

                // Distance is recomputed in km for the detail page; with no position it is set to
                // 0.
                if (currentPose != null)
                    item.Distance = NearByDistance(currentPose.Latitude, currentPose.Longitude, item.YLatitude ?? 0, item.XLongtitude ?? 0, 'K');
                else
                    item.Distance = 0;

                await Navigation.PushAsync(new LocateUsDetailPage(item, LocateUsMap.CustomPins, LocateUsMap.Pins, LandingResources.locate_locate_us));
				// Clearing the selection after the page is pushed lets the same row be tapped
				// again.
				listViewFilter.SelectedItem = null;
			}
		}

		async void OnDetailTapped(object sender, EventArgs e)
		{
			var item = (LocateEntity)((StackLayout)sender).BindingContext;
			var itemSender = new LocateEntity();

			// Finds the tapped row in NearByList by reference; the last match is passed on,
			// otherwise the fresh LocateEntity created above.
			foreach (var i in NearByList)
			{
				if ((object)item == (object)i)
				{
					itemSender = i;
				}
			}


			if (item != null)
			{
				await Navigation.PushAsync(new LocateUsDetailPage(itemSender, LocateUsMap.CustomPins, LocateUsMap.Pins, LandingResources.locate_locate_us));
				listViewFilter.SelectedItem = null;
			}
		}
	}
}
