/*
 * Shows live location readings from a background service. OnCreate starts MyService so that it
 * runs as a started service, not only while bound. Each OnResume binds to it and each OnPause
 * detaches and unbinds. When the connection arrives, the activity keeps the LocationServiceBinder,
 * asks the service to start location updates and subscribes HandleLocationChanged. That handler
 * copies each fix onto six labels on the UI thread. OnDestroy stops the service through the
 * binder, if one was ever received.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Locations;
using Android.Util;

namespace FitnessBandAndroid
{
    /// <summary>
    /// Handed out by MyService.OnBind. It lets the activity reach the service object directly,
    /// because both run in the same process.
    /// </summary>
    public class LocationServiceBinder : Binder
    {
        public LocationServiceBinder (MyService service)
        {
            this.service = service;
        }
        public MyService service { get; set; }
        /// <summary>
        /// Set true on connect and false on disconnect. It is only written in this file.
        /// </summary>
        public bool IsBound { get; set; }
    }

    [Activity (Label = "MultiTaskingScreen")]			
    public class MultiTaskingScreen : Activity, IServiceConnection
    {
        #region Fields

        public static readonly string TAG = "MultiTaskingScreen";
        private TextView lblLatitude ;
        private TextView lblLongitude ;
        private TextView lblSpeed;
        private TextView lblAltitude ;
        private TextView lblBearing ;
        private TextView lblAccuracy ;
        /// <summary>
        /// Stays null until the first OnServiceConnected. The null checks in OnPause and OnDestroy
        /// depend on this.
        /// </summary>
        private LocationServiceBinder binder;

        #endregion

        // Activity lifecycle
        #region onCreate
        protected override void OnCreate (Bundle savedInstanceState)
        {
            Log.Debug (TAG, "OnCreate called, Activity is becoming Active");
            base.OnCreate (savedInstanceState);
            // Set our view from the "main" layout resource
            SetContentView (Resource.Layout.MultiTaskingScreen);

            // Get our TextView controls
            lblLatitude = FindViewById<TextView>(Resource.Id.lblLatitude);
            lblLongitude = FindViewById<TextView>(Resource.Id.lblLongitude);
            lblSpeed = FindViewById<TextView>(Resource.Id.lblSpeed);
            lblAltitude = FindViewById<TextView>(Resource.Id.lblAltitude);
            lblBearing = FindViewById<TextView>(Resource.Id.lblBearing);
            lblAccuracy = FindViewById<TextView>(Resource.Id.lblAccuracy);

            // Start background service for location
            var locationServiceIntent = new Intent (this, typeof(MyService));
            // Starting, not just binding, keeps the service alive between OnPause's unbind and the
            // next OnResume's bind.
            StartService (locationServiceIntent);
        }
        #endregion

        #region onStart
        protected override void OnStart ()
        {
            Log.Debug (TAG, "OnStart called, App is Active");
            base.OnStart ();
        }
        #endregion

        #region onResume
        // bind the activity to the servie in order to receive location updates
        protected override void OnResume ()
        {
            Log.Debug (TAG, "OnResume called, app is ready to interact with the user");
            base.OnResume ();

            // Start our main service
            // Intents are the glue that bind a service to an activity 
            var locationServiceIntent = new Intent (this, typeof(MyService));
            // AutoCreate creates the service if it is not already running. The connection arrives
            // later in OnServiceConnected, not during this call.
            BindService (locationServiceIntent, this, Bind.AutoCreate);
        }
        #endregion

        #region onPause
        protected override void OnPause ()
        {
            Log.Debug (TAG, "OnPause called, App is moving to background");
            // The handler below is removed with a fresh delegate. This works because C# delegates
            // compare equal when their target and method match.
            base.OnPause ();
            // when app is pused, stop listening to the connection
            if (binder != null)
                binder.service.LocationChanged -= new EventHandler<Location>(HandleLocationChanged);

            UnbindService (this);
        }
        #endregion

        #region onStop
        protected override void OnStop ()
        {
            Log.Debug (TAG, "OnStop called, App is in the background");
            base.OnStop ();
        }
        #endregion

        #region onDestroy
        protected override void OnDestroy ()
        {
            base.OnDestroy ();
            // If no connection ever arrived, binder is null and the service is not stopped here.
            Log.Debug (TAG, "OnDestroy called, App is Terminating");
            if (binder != null)
                binder.service.Stop (); // this stops the service when the app closes
        }
        #endregion


        // this is bound to the service in OnResume, after the service has found a location
        public void HandleLocationChanged (object sender, Location e)
        {
            // Changes to views must run on the UI thread, so all six label updates are posted
            // there together.
            RunOnUiThread (() => {
                lblLatitude.Text = String.Format ("Latitude: {0}", e.Latitude);
                lblLongitude.Text = string.Format ("Longitude: {0}", e.Longitude);
                lblAltitude.Text = string.Format ("Altitude: {0}", e.Altitude);
                lblSpeed.Text = string.Format ("Speed: {0}", e.Speed);
                lblAccuracy.Text = string.Format ("Accuracy: {0}", e.Accuracy);
                lblBearing.Text = string.Format ("Bearing: {0}", e.Bearing);
            });
        }
        #region Binding Service connection
        public void OnServiceConnected (ComponentName name, IBinder service)
        {
            // A binder of any other type is ignored, which leaves binder unchanged.
            var demoServiceBinder = service as LocationServiceBinder;
            if (demoServiceBinder != null) 
            {
                binder = demoServiceBinder;
                binder.IsBound = true;

                // start our location service;
                // Register for the location service event. 
                demoServiceBinder.service.StartLocationUpdates ();
                // Each reconnect after a resume subscribes again. OnPause and
                // OnServiceDisconnected remove the subscription, so handlers do not pile up.
                demoServiceBinder.service.LocationChanged += new EventHandler<Location>(HandleLocationChanged);
            }
        }
        #endregion
        #region Binding Service disConnected
        public void OnServiceDisconnected (ComponentName name)
        {
            // Expects a prior successful connect, because binder is used without a null check.
            binder.IsBound = false;
            binder.service.LocationChanged -= new EventHandler<Location>(HandleLocationChanged);
        }
        #endregion
    }
}
