/*
 * Draws CustomMap pins as Google Maps markers and keeps them in step with a location-type filter
 * sent from LocateUsPage. OnElementChanged subscribes to the filter messages and requests the map.
 * OnMapReady stores the GoogleMap, wires the click and camera events and listens for UpdatePin. On
 * the first VisibleRegion change after the map is ready, each CustomPin becomes a MyMarker: the
 * first 50 are added at once and the rest one at a time with a 1 ms pause, until UnSubscribeAll
 * sets _isBreakAll. IsDrawPins stops later region changes from rebuilding the markers once any
 * pins have been drawn.
 */
using Android.Graphics.Drawables;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Views;
using BrasaRex.Droid.Views.Custom;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Locate;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Maps.Android;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomMap), typeof(MapCustomRenderer))]
namespace BrasaRex.Droid.Views.Custom
{
    /// <summary>
    /// Implements IOnMapReadyCallback itself so that GetMapAsync calls back into OnMapReady here.
    /// The base MapRenderer's own handler is then invoked through reflection.
    /// </summary>
    internal class MapCustomRenderer : MapRenderer, IOnMapReadyCallback
    {
        /// <summary>
        /// Null until OnMapReady runs, and VisibleRegion handling returns early while it is null.
        /// </summary>
        GoogleMap googleMap;
        List<CustomPin> CustomPins;
        public MapCustomRenderer(Android.Content.Context context) : base(context)
        {

        }

        /// <summary>
        /// Each entry holds the options built from a pin, the Marker added from them (null until
        /// added), the current visibility and the pin's location type.
        /// </summary>
        List<MyMarker> MyMarkers;
        CustomMap CustomMap;
        /// <summary>
        /// Number of markers added synchronously before the background loop adds the rest.
        /// </summary>
        int _initialPinCount = 50;
        /// <summary>
        /// Set once a pass has drawn at least one pin. It blocks further VisibleRegion rebuilds and
        /// makes the UpdatePin handler return early.
        /// </summary>
        bool IsDrawPins;
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Maps.Map> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                googleMap.MarkerClick -= OnMarkerClicked;
            }

            if (e.NewElement != null)
            {
                var formsMap = (CustomMap)e.NewElement;
                CustomPins = formsMap.CustomPins;
                Control.GetMapAsync(this);
                CustomMap = formsMap;
                MyMarkers = new List<MyMarker>();


                // Filter codes are: 0 shows everything, 1 shows location types 1 and 3, and 2
                // shows type 2 only. Each message recomputes the visibility of the markers already
                // added.
                MessagingCenter.Subscribe<LocateUsPage>(this, "FilterAll", (sender) =>
                {
                    try
                    {
                        FilterLocationType = 0;
                        DrawVisiblePinByFilter();
                    }
                    catch (Exception ex)
                    {
                    }
                });
                MessagingCenter.Subscribe<LocateUsPage>(this, "FilterBranch", (sender) =>
                {
                    try
                    {
                        FilterLocationType = 1;
                        DrawVisiblePinByFilter();
                    }
                    catch (Exception ex)
                    {
                    }
                });
                MessagingCenter.Subscribe<LocateUsPage>(this, "FilterATM", (sender) =>
                {
                    try
                    {
                        FilterLocationType = 2;
                        DrawVisiblePinByFilter();
                    }
                    catch (Exception ex)
                    {
                    }
                });
                // Stops the background marker loop at its next check and removes every message
                // subscription this renderer made, including UpdatePin from OnMapReady.
                MessagingCenter.Subscribe<LocateUsPage>(this, "UnSubscribeAll", (sender) =>
                {
                    _isBreakAll = true;
                    MessagingCenter.Unsubscribe<LocateUsPage>(this, "FilterAll");
                    MessagingCenter.Unsubscribe<LocateUsPage>(this, "FilterBranch");
                    MessagingCenter.Unsubscribe<LocateUsPage>(this, "FilterATM");
                    MessagingCenter.Unsubscribe<LocateUsPage>(this, "UnSubscribeAll");
                    MessagingCenter.Unsubscribe<LocateUsDetailPage>(this, "UpdatePin");
                });
            }
        }

        bool _isBreakAll;
        /// <summary>
        /// Current filter code; it stays 0 until a filter message arrives, so markers start
        /// visible.
        /// </summary>
        int FilterLocationType;

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            var count = CustomPins.Count;
            if (e.PropertyName.Equals("VisibleRegion") && !IsDrawPins)
            {
                if (googleMap == null)
                {
                    return;
                }

                // Removes the markers already on the map before the full set is added again.
                googleMap.Clear();
                googleMap.UiSettings.ZoomControlsEnabled = false;

                BitmapDescriptor pinBranch = BitmapDescriptorFactory.FromResource(2131165567);
                BitmapDescriptor pinATM = BitmapDescriptorFactory.FromResource(2131165566);
                BitmapDescriptor pinBranchAutoLoan = BitmapDescriptorFactory.FromResource(2131165568);
                // A pin whose LocationType is not 1, 2 or 3 keeps the default marker icon.
                CustomPins.ForEach(pin =>
                {
                    var marker = new MarkerOptions();
                    marker.SetPosition(new LatLng(pin.Pin.Position.Latitude, pin.Pin.Position.Longitude));
                    if (pin.LocationType == 1)
                    {
                        marker.SetIcon(pinBranch);
                    }
                    else if (pin.LocationType == 2)
                    {
                        marker.SetIcon(pinATM);
                    }
                    else if (pin.LocationType == 3)
                    {
                        marker.SetIcon(pinBranchAutoLoan);
                    }

                    MyMarkers.Add(new MyMarker { MarkerOptions = marker, IsVisible = true, LocationType = pin.LocationType });
                });

                // With 120 pins, the first call adds markers 0–49 at once and the second adds
                // 50–119. AddmarkerAsync is not awaited, so it returns at its first await, and
                // IsDrawPins is set while markers are still being added.
                AddInitialMarker(_initialPinCount);
                AddmarkerAsync(_initialPinCount);

                // With no pins, IsDrawPins stays false, so the next VisibleRegion change tries
                // again.
                if (CustomPins.Count != 0)
                {
                    IsDrawPins = true;
                }
            }
        }

        /// <summary>
        /// Adds markers from index 0 up to initialPinCount or the list size, whichever is smaller,
        /// and applies the current filter to each as it is created.
        /// </summary>
        private void AddInitialMarker(int initialPinCount)
        {
            for (int i = 0; i < initialPinCount && i < MyMarkers.Count; i++)
            {
                var mar = googleMap.AddMarker(MyMarkers[i].MarkerOptions);
                MyMarkers[i].Marker = mar;
                // Filter test shared by the visibility paths: with filter 1 a type-3 marker is
                // visible, while with filter 2 a type-3 marker is hidden.
                bool isVisiblePinFilter = FilterLocationType == 0 || (FilterLocationType == 1 ? (MyMarkers[i].LocationType == 1 || MyMarkers[i].LocationType == 3) : FilterLocationType == MyMarkers[i].LocationType);
                MyMarkers[i].IsVisible = isVisiblePinFilter;
                MyMarkers[i].Marker.Visible = isVisiblePinFilter;
            }
        }

        /// <summary>
        /// Continues where AddInitialMarker stopped. Each Task.Delay(1) returns control between
        /// markers, and the stop flag is checked after every marker.
        /// </summary>
        private async void AddmarkerAsync(int initialPinCount)
        {
            for (int i = initialPinCount; i < MyMarkers.Count; i++)
            {
                var mar = googleMap.AddMarker(MyMarkers[i].MarkerOptions);
                MyMarkers[i].Marker = mar;
                bool isVisiblePinFilter = FilterLocationType == 0 || (FilterLocationType == 1 ? (MyMarkers[i].LocationType == 1 || MyMarkers[i].LocationType == 3) : FilterLocationType == MyMarkers[i].LocationType);
                MyMarkers[i].IsVisible = isVisiblePinFilter;
                MyMarkers[i].Marker.Visible = isVisiblePinFilter;
                await System.Threading.Tasks.Task.Delay(1);
                if (_isBreakAll)
                {
                    break;
                }
            }
        }

        private void DrawVisiblePinByFilter()
        {
            // Changes are collected first, and only markers whose visibility actually differs are
            // updated, in one main-thread batch. Markers not yet added have a null Marker and are
            // skipped; AddmarkerAsync applies the filter to them when it creates them.
            Dictionary<MyMarker, bool> ChangeVisible = new Dictionary<MyMarker, bool>();
            foreach (MyMarker marker in MyMarkers)
            {
                if (marker.Marker != null)
                {
                    bool isVisiblePinFilter = FilterLocationType == 0 || (FilterLocationType == 1 ? (marker.LocationType == 1 || marker.LocationType == 3) : FilterLocationType == marker.LocationType);
                    if (isVisiblePinFilter != marker.IsVisible)
                    {
                        ChangeVisible.Add(marker, isVisiblePinFilter);
                    }
                }
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                foreach (MyMarker marker in ChangeVisible.Keys.ToList())
                {
                    var isVisible = ChangeVisible[marker];
                    marker.Marker.Visible = isVisible;
                    marker.IsVisible = isVisible;
                }
            });
        }

        /// <summary>
        /// Shows markers inside the given region and hides those outside, then returns true.
        /// </summary>
        private bool DrawVisiblePin(Android.Gms.Maps.Model.VisibleRegion vr)
        {
            foreach (MyMarker marker in MyMarkers)
            {
                var isVisible = IsVisibleArea(vr, marker.MarkerOptions.Position);

                if (isVisible != marker.IsVisible)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        marker.Marker.Visible = isVisible;
                        marker.IsVisible = isVisible;
                    });
                }
            }
            return true;
        }

        /// <summary>
        /// The bounds checks are strict, so a marker lying exactly on an edge counts as outside.
        /// </summary>
        private bool IsVisibleArea(VisibleRegion vr, LatLng markerLatLng)
        {
            var left = vr.LatLngBounds.Southwest.Longitude;
            var top = vr.LatLngBounds.Northeast.Latitude;
            var right = vr.LatLngBounds.Northeast.Longitude;
            var bottom = vr.LatLngBounds.Southwest.Latitude;

            LatLng latLng = markerLatLng;
            if (latLng.Latitude < top && latLng.Latitude > bottom && latLng.Longitude < right && latLng.Longitude > left)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the base MapRenderer's private, final OnMapReady, named either plainly or as an
        /// explicit interface implementation ending in ".OnMapReady", and calls it so the base
        /// map-ready logic still runs. Any exception from the call is swallowed.
        /// </summary>
        void InvokeOnMapReadyBaseClassHack(GoogleMap googleMap)
        {
            MethodInfo onMapReadyMethodInfo = null;

            foreach (var methodInfo in typeof(MapRenderer).GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance))
            {
                if (methodInfo.IsFinal && methodInfo.IsPrivate)
                {
                    if (string.Equals(methodInfo.Name, "OnMapReady", StringComparison.Ordinal))
                    {
                        onMapReadyMethodInfo = methodInfo;
                        break;
                    }
                    else if (methodInfo.Name.EndsWith(".OnMapReady", StringComparison.Ordinal))
                    {
                        onMapReadyMethodInfo = methodInfo;
                        break;
                    }
                }
            }

            if (onMapReadyMethodInfo != null)
            {
                try
                {
                    onMapReadyMethodInfo.Invoke(this, new object[] { googleMap });
                }
                catch (Exception ex)
                {
                }
            }
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            // The base logic runs before this class attaches its own events.
            InvokeOnMapReadyBaseClassHack(googleMap);
            this.googleMap = googleMap;
            this.googleMap.MarkerClick += OnMarkerClicked;
            this.googleMap.MapClick += OnMapClicked;
            this.googleMap.CameraChange += CameraChanged;
            // Rebuilds all markers on the main thread, with title and address snippet, unless pins
            // were already drawn. The subscription is removed only after a run that is not cut
            // short by the IsDrawPins check.
            MessagingCenter.Subscribe<LocateUsDetailPage>(this, "UpdatePin", (sender) =>
            {
                try
                {
                    if (IsDrawPins)
                    {
                        return;
                    }
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        googleMap.Clear();
                        googleMap.UiSettings.ZoomControlsEnabled = false;
                        if (CustomPins != null)
                        {
                            foreach (var pin in CustomPins)
                            {
                                var marker = new MarkerOptions();
                                marker.SetPosition(new LatLng(pin.Pin.Position.Latitude, pin.Pin.Position.Longitude));
                                marker.SetTitle(pin.Pin.Label);
                                marker.SetSnippet(pin.Pin.Address);
                                if (pin.LocationType == 1)
                                {
                                    marker.SetIcon(BitmapDescriptorFactory.FromResource(2131165567));
                                }
                                else if (pin.LocationType == 2)
                                {
                                    marker.SetIcon(BitmapDescriptorFactory.FromResource(2131165566));
                                }
                                else if (pin.LocationType == 3)
                                {
                                    marker.SetIcon(BitmapDescriptorFactory.FromResource(2131165568));
                                }

                                MyMarkers.Add(new MyMarker
                                {
                                    MarkerOptions = marker,
                                    IsVisible = true,
                                    LocationType = pin.LocationType,
                                });
                            }
                            // Adds a map marker for every entry in MyMarkers, not only the entries
                            // just built.
                            foreach (var marker in MyMarkers)
                            {
                                var mar = googleMap.AddMarker(marker.MarkerOptions);
                                marker.Marker = mar;
                            }
                            if (CustomPins.Count != 0)
                            {
                                IsDrawPins = true;
                            }
                        }
                    });
                }
                catch (Exception ex)
                {
                }
                MessagingCenter.Unsubscribe<LocateUsDetailPage>(this, "UpdatePin");
            });
        }

        void OnMapClicked(object sender, GoogleMap.MapClickEventArgs e)
        {

        }


        /// <summary>
        /// Finds the CustomPin at the clicked marker's exact coordinates. With no filter the last
        /// match is used; with a filter, the first match that passes it. PinClick is raised only
        /// when a pin is found.
        /// </summary>
        void OnMarkerClicked(object sender, GoogleMap.MarkerClickEventArgs e)
        {
            CustomPin pin = null;
            if (CustomPins != null)
            {
                if (FilterLocationType == 0)
                {
                    pin = CustomPins.Where(x => x.LocateEntity.YLatitude == e.Marker.Position.Latitude && x.LocateEntity.XLongtitude == e.Marker.Position.Longitude).LastOrDefault();
                }
                else
                {
                    pin = CustomPins.Where(x => x.LocateEntity.YLatitude == e.Marker.Position.Latitude && x.LocateEntity.XLongtitude == e.Marker.Position.Longitude && (FilterLocationType == 1 ? (x.LocationType == 1 || x.LocationType == 3) : FilterLocationType == x.LocationType)).FirstOrDefault();
                }
            }

            if (pin != null)
            {
                CustomMap.PinClick(pin.LocateEntity);
            }
        }

        void CameraChanged(object sender, GoogleMap.CameraChangeEventArgs e)
        {
            if (CustomMap != null)
            {
                CustomMap.CameraChange();
            }
        }

        /// <summary>
        /// Removes each added marker from the map, detaches the three GoogleMap handlers and clears
        /// the map, then drops the references before base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (MyMarkers != null)
            {
                foreach (var marker in MyMarkers)
                {
                    if (marker.MarkerOptions != null)
                    {
                        marker.MarkerOptions = null;
                    }

                    if (marker.Marker != null)
                    {
                        marker.Marker.Remove();
                    }
                }
            }

            if (googleMap != null)
            {
                googleMap.MarkerClick -= OnMarkerClicked;
                googleMap.MapClick -= OnMapClicked;
                googleMap.CameraChange -= CameraChanged;
                googleMap.Clear();
            }

            CustomPins = null;
            CustomMap = null;
            MyMarkers = null;
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Links a pin's options to the map Marker created from them. Marker stays null until the
    /// marker is added, which the filter code checks for.
    /// </summary>
    public class MyMarker
    {
        public MarkerOptions MarkerOptions { get; set; }
        public Marker Marker { get; set; }
        public bool IsVisible { get; set; }

        public int LocationType { get; set; }
    }
}
