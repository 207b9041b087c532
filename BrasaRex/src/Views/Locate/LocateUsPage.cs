/*
 * Event handlers for a page with a map and a sliding nearby-locations panel. The panel moves
 * through VIEW_FACILITIES_STATE values, and each state sets the panel height, the map offset and
 * the all-facilities button height together. The full list opens as AllFacilitiesPage, reached by
 * tapping the button while centred or by dragging the centred panel far enough up. Directions open
 * a platform map URI, and closing the page clears IsPageActive and, on Android, sends
 * "UnSubscribeAll".
 */
using System;
using System.Net;
using Xamarin.Forms;

using BrasaRex.DTO;
using BrasaRex.Services;
using Position = Xamarin.Forms.Maps.Position;

namespace BrasaRex.Views.Locate {
	public partial class LocateUsPage : ContentPage {

	/// <summary>
	/// Looks up the tapped row's LocateEntity in NearByList and hands its coordinates and name to
	/// the native maps app.
	/// </summary>
	private void OnDirectionTapped(object sender, EventArgs e) {
		var lo = (LocateEntity)((StackLayout)sender).BindingContext;
		var foundLocateEntity = new LocateEntity();

		foreach (LocateEntity l in NearByList)
		{
			// This compares references, so only the same instance matches; if none matches, the
			// blank entity created above is used.
			if ((object)lo == l)
			{
				foundLocateEntity = l;
			}
		}

		// Any platform other than iOS and Android opens nothing.
		switch (Device.RuntimePlatform)
		{
			case Device.iOS:
				// Latitude and longitude are joined as "lat,long" and URL-encoded, so 1.5 and 2.5
				// become "1.5%2C2.5" after the @, with the encoded name as q.
				Device.OpenUri(new Uri (string.Format("http://maps.apple.com/?q={1}@{0}", WebUtility.UrlEncode(string.Format("{0},{1}",foundLocateEntity.YLatitude,foundLocateEntity.XLongtitude)), WebUtility.UrlEncode(foundLocateEntity.CustomName))));
				break;
			case Device.Android:
				Device.OpenUri(new Uri (string.Format ("geo:0,0?q={0}({1})", WebUtility.UrlEncode (string.Format ("{0},{1}", foundLocateEntity.YLatitude, foundLocateEntity.XLongtitude)), WebUtility.UrlEncode (foundLocateEntity.CustomName))));
				break;
		}
	}


	/// <summary>
	/// Opens the detail page for the pin's entity and passes the map's custom pins and pins along
	/// with it.
	/// </summary>
	private async void Handle_PinClicked(LocateEntity e)
	{
		await Navigation.PushAsync(new LocateUsDetailPage(e, LocateUsMap.CustomPins, LocateUsMap.Pins, BrasaRex.Resources.LandingResources.locate_locate_us));
	}

	private async void OnNearbyPanUpdated(object sender, PanUpdatedEventArgs e)
	{

			// Drags act only while the panel is centred; in every other state they are ignored.
			if (CurrentViewFacilitiesState == LocateUsPage.VIEW_FACILITIES_STATE.ONCENTER)
			{
                switch (e.StatusType)
                {
                    case GestureStatus.Started:
                        // Saves the starting height, because TotalY is measured from the start of
                        // the drag, not from the previous event.
                        prevDetailListViewHeight = DetailListViewHeight;
                        ExtraListViewForiOSVisible = false;
                        break;

                    case GestureStatus.Running:
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            if (e.TotalY < 0)
                            {
                                // An upward drag has negative TotalY, so the panel grows: a start
                                // of 300 and a TotalY of -120 give 420.
                                DetailListViewHeight = prevDetailListViewHeight - e.TotalY;

                                // On iOS the drag must cover the whole prevMapHeight before the
                                // full list opens.
                                if (-e.TotalY >= prevMapHeight)
                                {
                                    if(CanNavigateAllFacility)
                                    {
                                        // Running events keep arriving during the awaited push,
                                        // and this flag lets only one of them navigate.
                                        CanNavigateAllFacility = false;
                                        await Navigation.PushAsync(new AllFacilitiesPage(NearByList, LocateUsMap, database, currentPose.Latitude, currentPose.Longitude));

                                        // After the pushed page returns, the panel goes back to
                                        // its height from the start of the drag.
                                        DetailListViewHeight = prevDetailListViewHeight;
                                        CanNavigateAllFacility = true;
                                    }
                                    
                                }
                            }
                        }
                        else
                        {

                            if (e.TotalY < 0)
                            {
                                DetailListViewHeight = prevDetailListViewHeight - e.TotalY;


                                // On Android half the screen height counts toward the threshold:
                                // with an 800 screen and a prevMapHeight of 800, a drag of -400
                                // gives 400 + 400 and opens the list.
                                if (-e.TotalY + (SAL.DeviceInfo.Current.ScreenHeight * 0.5) >= prevMapHeight)
                                {
                                    if (CanNavigateAllFacility)
                                    {
                                        CanNavigateAllFacility = false;
                                        await Navigation.PushAsync(new AllFacilitiesPage(NearByList, LocateUsMap, database, currentPose.Latitude, currentPose.Longitude));

                                        DetailListViewHeight = prevDetailListViewHeight;
                                        CanNavigateAllFacility = true;
                                    }
                                }
                            }
                        }
                        break;


                    case GestureStatus.Completed:

                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            ExtraListViewForiOSVisible = true;
                        }

                        // Releasing the drag without navigating always snaps the panel back to its
                        // starting height.
                        DetailListViewHeight = prevDetailListViewHeight;
                        break;

                }
			}

	}


	private void OnNearbyTapped(object sender, EventArgs e)
	{
			// A tap on the nearby header only raises the panel from the bottom to the centre.
			if (CurrentViewFacilitiesState == LocateUsPage.VIEW_FACILITIES_STATE.ONBUTTOM)
			{

				FilterListViewHeight = 0;
				DetailListViewHeight = SAL.DeviceInfo.Current.ScreenHeight * 0.5;
				MapOffsetHeight = DetailListViewHeight;
				AllFacilitiesButtonHeight = 60;


				CurrentViewFacilitiesState = LocateUsPage.VIEW_FACILITIES_STATE.ONCENTER;

				if (Device.RuntimePlatform == Device.iOS)
				{
					// The drag threshold for iOS excludes the panel height, while Android uses the
					// full map height.
					prevMapHeight = LocateUsMap.Height - DetailListViewHeight;
				}
				else
				{
					prevMapHeight = LocateUsMap.Height;
				}

			}
	}

	private void OnBackGridTapped(object sender, EventArgs e)
	{

			// Tapping the back area lowers a centred panel to the bottom and removes the map
			// offset.
			if (CurrentViewFacilitiesState == LocateUsPage.VIEW_FACILITIES_STATE.ONCENTER)
			{
				DetailListViewHeight = 0;
				MapOffsetHeight = 0;

				CurrentViewFacilitiesState = LocateUsPage.VIEW_FACILITIES_STATE.ONBUTTOM;

			}

	}

	/// <summary>
	/// Swaps the two fields in place when the latitude is larger, so latitude 100 and longitude 14
	/// become 14 and 100, then returns the same object.
	/// </summary>
	private LocateEntity LatLongSwapper(LocateEntity locate)
	{

			if (locate.YLatitude > locate.XLongtitude)
		{
			var temp = locate.YLatitude;
			locate.YLatitude = locate.XLongtitude;
			locate.XLongtitude = temp;
		}
		return locate;
	}

	private void ViewAllFacilitiesStateAction(LocateUsPage.VIEW_FACILITIES_STATE currentState)
	{

			switch (currentState)
			{
				case LocateUsPage.VIEW_FACILITIES_STATE.HIDDEN:
					AllFacilitiesButtonHeight = 0;
					DetailListViewHeight = 0;
					MapOffsetHeight = DetailListViewHeight;
					break;

				case LocateUsPage.VIEW_FACILITIES_STATE.ONBUTTOM:

					// The button shows at height 60 only once all data and the current location
					// have both been loaded.
					AllFacilitiesButtonHeight = (IsGetAllData && IsGetCurrentLocation) ? 60 : 0;
					DetailListViewHeight = 0;
					MapOffsetHeight = DetailListViewHeight;
					break;

				case LocateUsPage.VIEW_FACILITIES_STATE.ONCENTER:
					AllFacilitiesButtonHeight = (IsGetAllData && IsGetCurrentLocation) ? 60 : 0;
					DetailListViewHeight = SAL.DeviceInfo.Current.ScreenHeight * 0.5;
					MapOffsetHeight = DetailListViewHeight;
					break;

				case LocateUsPage.VIEW_FACILITIES_STATE.ONTOP:

					AllFacilitiesButtonHeight = (IsGetAllData && IsGetCurrentLocation) ? 60 : 0;
					// At the top the panel fills the screen except for 80 units.
					DetailListViewHeight = SAL.DeviceInfo.Current.ScreenHeight - 80;
					MapOffsetHeight = DetailListViewHeight;
					break;

			}

	}

	/// <summary>
	/// Each click moves one step: from the bottom to the centre, or from the centre to the top,
	/// which also opens AllFacilitiesPage. At the top or when hidden, a click does nothing.
	/// </summary>
	private async void OnViewAllFacilitiesClicked(object sender, EventArgs args)
	{
			switch (CurrentViewFacilitiesState)
			{

				case LocateUsPage.VIEW_FACILITIES_STATE.ONBUTTOM:
					CurrentViewFacilitiesState = LocateUsPage.VIEW_FACILITIES_STATE.ONCENTER;
					ViewAllFacilitiesStateAction(CurrentViewFacilitiesState);
					break;



				case LocateUsPage.VIEW_FACILITIES_STATE.ONCENTER:
					CurrentViewFacilitiesState = LocateUsPage.VIEW_FACILITIES_STATE.ONTOP;
					ViewAllFacilitiesStateAction(CurrentViewFacilitiesState);
					await Navigation.PushAsync(new AllFacilitiesPage(NearByList, LocateUsMap, database, currentPose.Latitude, currentPose.Longitude) );

					break;
			}

	}

	private void OnCurrentLocationPointButtonClicked(object sender, EventArgs e)
	{
			// Centres the map within half a mile of the current position and turns the pointer
			// blue.
			if (IsGetCurrentLocation && currentPose != null)
			{
				LocateUsMap.MoveToRegion(Xamarin.Forms.Maps.MapSpan.FromCenterAndRadius(new Position(currentPose.Latitude, currentPose.Longitude), Xamarin.Forms.Maps.Distance.FromMiles(0.5)));
				CurrentLocationPointerImageSource = ImageSource.FromResource("BrasaRex.Images.Locate.current_location_pointer_blue.png");
			}
	}


	private void LocateUsMap_CameraChanged(object sender, EventArgs e)
	{
			// Any camera change turns the pointer black, so blue shows the map was last centred by
			// the button.
			CurrentLocationPointerImageSource = ImageSource.FromResource("BrasaRex.Images.Locate.current_location_pointer_black.png");

	}

	async void SyrorelCloseNavigationBar_Clicked(object sender, EventArgs e)
	{
		// Clears the active flag before the page is popped.
		IsPageActive = false;
		if (Device.RuntimePlatform == Device.Android)
			MessagingCenter.Send(this, "UnSubscribeAll");

		await NavigationUtils.PopPage(this);
	}

	protected override bool OnBackButtonPressed()
	{
		// Leaving by the hardware back button does the same cleanup as the close button.
		IsPageActive = false;
		if (Device.RuntimePlatform == Device.Android)
			MessagingCenter.Send(this, "UnSubscribeAll");

		return base.OnBackButtonPressed();

	}
}
}
