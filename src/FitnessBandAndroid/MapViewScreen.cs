/*
 * Shows a Google map that follows the device's location, lets the user tap points to draw a route,
 * and reports the total distance between received fixes. OnCreate wires the buttons and picks a
 * location provider. OnResume configures the map and starts updates from that provider, and
 * OnPause stops every update sent to this listener. Each fix flows through OnLocationChanged,
 * which appends it to the fix history, recentres the camera, redraws the marker, circle and
 * overlay, and recalculates the distance. The activity is also the map's info-window adapter and
 * supplies a custom view for marker titles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Locations;
using bellalio;

namespace FitnessBandAndroid
{
    [Activity (Label = "MapViewScreen")]			
    public class MapViewScreen : Activity, ILocationListener, GoogleMap.IInfoWindowAdapter
    {
        /// <summary>
        /// Most recent fix; it stays null until the first update arrives, and the address lookup
        /// checks for that.
        /// </summary>
        private Location currentLocation;
        private LocationManager locationManager;

        private TextView lblLocation;
        private TextView lblAddress;
        private TextView lblDistance;
        private MapFragment mapFragment;
        /// <summary>
        /// Every fix received since creation, in arrival order. It is only ever appended to, so the
        /// distance covers the whole lifetime of this activity instance.
        /// </summary>
        private List<Location> locations = new List<Location>();
        /// <summary>
        /// Points the user tapped on the map, in tap order; together they form the drawn route.
        /// </summary>
        private List<LatLng> userPoints = new List<LatLng>();
        private bool mapHandlersAdded;

        /// <summary>
        /// Enabled fine-accuracy provider chosen at startup, or an empty string when none
        /// qualifies.
        /// </summary>
        private string locationProvider;

        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView (Resource.Layout.map_view);

            lblAddress = FindViewById<TextView>(Resource.Id.mapViewLblAddress);
            lblLocation = FindViewById<TextView>(Resource.Id.mapViewLblLocation);
            lblDistance = FindViewById<TextView>(Resource.Id.mapViewLblDistance);
            mapFragment = (MapFragment)FragmentManager.FindFragmentById(Resource.Id.mapViewMap);

            Button btnGetLocation = FindViewById<Button>(Resource.Id.mapViewBtnGetLocation);
            btnGetLocation.Click += (sender,e) => { btnGetLocationPressed(); };

            Button btnRequestLocation = FindViewById<Button>(Resource.Id.mapViewBtnRequestLocation);
            // Adds network-provider updates on top of the chosen provider; both feed the same
            // OnLocationChanged.
            btnRequestLocation.Click += (sender, e) => requestNetworkLocationUpdates();

            Button btnMapType = FindViewById<Button>(Resource.Id.mapViewBtnChangeMapType);
            // The button text names the type the next press will switch to, so it is flipped along
            // with the map type.
            btnMapType.Click += (sender,e) => { 
                if (mapFragment.Map.MapType == GoogleMap.MapTypeSatellite)
                {
                    mapFragment.Map.MapType = GoogleMap.MapTypeNormal;
                    btnMapType.Text = "Satellite Map";
                }
                else
                {
                    mapFragment.Map.MapType = GoogleMap.MapTypeSatellite;
                    btnMapType.Text = "Normal Map";
                }
            };

            // Runs in OnCreate so that locationProvider is set before the first OnResume reads it.
            InitializeLocationManager();
        }

        protected override void OnResume()
        {
            base.OnResume();

            SetupMap();

            if (locationProvider != null && locationProvider.Length > 0)
            {
                Logger.L("MapViewScreen","using locationProvider \"" + locationProvider + "\"");
                // A minimum time of zero and a minimum distance of zero ask for every fix the
                // provider produces, so each one reaches OnLocationChanged.
                locationManager.RequestLocationUpdates(locationProvider, 0, 0, this);
                if (locationProvider == LocationManager.GpsProvider)
                {
                    lblLocation.Text = "using gps might not work inside";
                }
            }
            else
            {
                lblLocation.Text = "Unable to determine your location";
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Removes all updates for this listener, including the network updates added by the
            // request button.
            locationManager.RemoveUpdates(this);
        }

        void requestNetworkLocationUpdates()
        {
            if (locationManager != null)
            {
                locationManager.RequestLocationUpdates(LocationManager.NetworkProvider, 0,0,this);
            }
        }
            
        void InitializeLocationManager()
        {
            locationManager = (LocationManager)GetSystemService(LocationService);
            // Only enabled providers that meet fine accuracy are returned (the second argument is
            // true), and the first one is used.
            Criteria criteriaForLocationService = new Criteria
            {
                Accuracy = Accuracy.Fine
            };
             
            IList<string> acceptableLocationProviders = locationManager.GetProviders(criteriaForLocationService, true);
             
            if (acceptableLocationProviders.Any())
            {
                foreach (var x in acceptableLocationProviders)
                {
                    Logger.L("MapViewScreen",x);
                }
                locationProvider = acceptableLocationProviders.First();
            }
            else
            {
                // Empty rather than null so that OnResume's length check reports that no location
                // is available.
                locationProvider = string.Empty;
            }
        }
            
        void SetupMap()
        {
            if (mapFragment.Map != null)
            {
                GoogleMap map = mapFragment.Map;
                map.UiSettings.MyLocationButtonEnabled = true;
                map.MyLocationEnabled = true;
                map.UiSettings.TiltGesturesEnabled = false;
                if (mapHandlersAdded)
                {
                    return;
                }
                mapHandlersAdded = true;
                map.MarkerClick += (object sender, GoogleMap.MarkerClickEventArgs e) =>
                {
                    // With the default suppressed, the info window is shown and the camera is
                    // animated to the marker here instead.
                    e.Handled = true; //stop default markerClick action
                    Marker marker = e.Marker;
                    marker.ShowInfoWindow();
                    map.AnimateCamera(CameraUpdateFactory.NewLatLng(new LatLng(marker.Position.Latitude, marker.Position.Longitude)));

                };

                map.MapClick += (object sender, GoogleMap.MapClickEventArgs e) => { 
                    LatLng latLng = e.Point;
                    // Each tap extends the route by one point and redraws it.
                    userPoints.Add(latLng);
                    DrawUserPoints();
                };

                map.InfoWindowClick += (object sender, GoogleMap.InfoWindowClickEventArgs e) => { 
                    Toast.MakeText(this,e.Marker.Title,ToastLength.Short).Show();
                };
            }
        }

        /// <summary>
        /// Builds one polyline through all tapped points in order and adds it as a new shape.
        /// Earlier polylines are not removed here; AddMarkerAtLocation's Clear wipes them all on
        /// the next fix, until another tap redraws the route.
        /// </summary>
        void DrawUserPoints()
        {
            PolylineOptions lineOptions = new PolylineOptions();
            foreach (LatLng point in userPoints)
            {
                lineOptions.Add(point);
            }
            mapFragment.Map.AddPolyline(lineOptions);
        }

        /// <summary>
        /// Reverse-geocodes the latest fix, asking for up to 10 matches and using only the first.
        /// Each address line is written followed by a comma and a line break.
        /// </summary>
        async void btnGetLocationPressed()
        {
            // No fix yet, so there are no coordinates to look up.
            if (currentLocation == null)
            {
                lblAddress.Text = "Can't determine the current address";
                return;
            }

            Geocoder geocoder = new Geocoder(this);
            IList<Address> addressList;
            try
            {
                addressList = await geocoder.GetFromLocationAsync(currentLocation.Latitude, currentLocation.Longitude, 10);
            }
            catch (Java.IO.IOException)
            {
                lblAddress.Text = "Unable to determine the address";
                return;
            }

            Address address = addressList.FirstOrDefault();
            if (address != null)
            {
                StringBuilder devicelocation = new StringBuilder();
                for (int i = 0; i <= address.MaxAddressLineIndex; i++)
                {
                    devicelocation.Append(address.GetAddressLine(i))
                        .AppendLine(",");
                }
                lblAddress.Text = devicelocation.ToString();
            }
            else
            {
                lblAddress.Text = "Unable to determine the address";
            }
        }

        /// <summary>
        /// Sums straight-line distances between consecutive fixes. For fixes A, B and C, with A to
        /// B 10.2 m and B to C 15.256 m, the label reads "25.46 meters travelled; 3 points". With
        /// zero or one fix the total stays 0.
        /// </summary>
        void CalcDistanceTravelled()
        {
            float dist = 0;
            if (locations.Count > 1)
            {
                for (int i = 1; i < locations.Count; i++)
                {
                    Location loc1 = locations.ElementAt(i-1);
                    Location loc2 = locations.ElementAt(i);
                    dist += loc1.DistanceTo(loc2);
                }
            }
            lblDistance.Text = string.Format("{0:0.##} meters travelled; {1} points",dist,locations.Count);
        }

        /// <summary>
        /// Moves the camera without animation to the fix at zoom level 15; nothing happens if the
        /// map is not available.
        /// </summary>
        void MoveToLocation(Location loc)
        {
            LatLng currentPosition = new LatLng(loc.Latitude, loc.Longitude);
            CameraPosition.Builder builder = CameraPosition.InvokeBuilder();
            builder.Target(currentPosition);
            builder.Zoom(15);
            CameraPosition cameraPosition = builder.Build();
            CameraUpdate cameraUpdate = CameraUpdateFactory.NewCameraPosition(cameraPosition);
            GoogleMap map = mapFragment.Map;
            if (map != null)
            {
                map.MoveCamera(cameraUpdate);
            }
        }

        /// <summary>
        /// Redraws the map's shapes for a new fix. Clear removes every existing shape, including
        /// the tapped route, before a 50 m circle, a titled marker and a fixed ground overlay are
        /// added.
        /// </summary>
        void AddMarkerAtLocation(Location loc)
        {
            GoogleMap map = mapFragment.Map;
            if (map != null)
            {
                // Registers this activity so that tapped markers show the layout from
                // GetInfoWindow.
                map.SetInfoWindowAdapter(this);

                MarkerOptions markerOpt = new MarkerOptions();
                markerOpt.SetPosition(new LatLng(loc.Latitude, loc.Longitude));
                markerOpt.InvokeIcon(BitmapDescriptorFactory.FromResource(Android.Resource.Drawable.IcMenuCompass));
                markerOpt.SetTitle("Your current location");

                CircleOptions circleOpt = new CircleOptions();
                circleOpt.InvokeCenter(new LatLng(loc.Latitude, loc.Longitude));
                circleOpt.InvokeRadius(50);
                // Colours are given as red, green, blue and alpha: a red fill at alpha 85 of 255
                // and a blue outline at 170.
                Color fillColor = new Color(255,0,0,85);
                Color strokeColor = new Color(0,0,255,170);
                circleOpt.InvokeFillColor(fillColor);
                circleOpt.InvokeStrokeColor(strokeColor);
                circleOpt.InvokeStrokeWidth(5);

                BitmapDescriptor icon = BitmapDescriptorFactory.FromResource(Resource.Drawable.plaque);
                GroundOverlayOptions overlayOpt = new GroundOverlayOptions();
                // The overlay is placed at fixed coordinates rather than at the fix, and spans 62
                // m by 29 m.
                overlayOpt.Position(new LatLng(41.706, -111.8594), 62f, 29f);
                overlayOpt.InvokeImage(icon);

                map.Clear();
                map.AddCircle(circleOpt);
                map.AddMarker(markerOpt);
                map.AddGroundOverlay(overlayOpt);
            }
        }

        #region ILocationListener implementation
        public void OnLocationChanged (Location location)
        {
            // The fix is stored before the null check, so the history and the distance are updated
            // on every call.
            locations.Add(location);
            currentLocation = location;
            if (currentLocation == null)
            {
                lblLocation.Text = "Unable to determine your location";
            }
            else
            {
                lblLocation.Text = string.Format("{0}, {1}",currentLocation.Latitude, currentLocation.Longitude);
                MoveToLocation(location);
                AddMarkerAtLocation(location);
            }
            CalcDistanceTravelled();
        }

        public void OnProviderDisabled (string provider)
        {
        }

        public void OnProviderEnabled (string provider)
        {
        }

        public void OnStatusChanged (string provider, Availability status, Bundle extras)
        {
        }
        #endregion

        #region IInfoWindowAdapter implementation
        /// <summary>
        /// Consulted only when GetInfoWindow returns null; returning null here then keeps the
        /// default contents.
        /// </summary>
        public Android.Views.View GetInfoContents (Marker p0)
        {
            return null;
        }

        /// <summary>
        /// Supplies the whole info window: the inflated layout, with its title view set to the
        /// marker's title. A non-null view replaces the default frame.
        /// </summary>
        public Android.Views.View GetInfoWindow (Marker p0)
        {
            View v = LayoutInflater.Inflate(Resource.Layout.layout_infowindow,null);
            if (v != null)
            {
                TextView tv = v.FindViewById<TextView>(Resource.Id.infoWindowTxtTitle);
                tv.Text = p0.Title;
            }

            return v;
        }
        #endregion
     
    } // end class
} // end namespace
