/*
 * A started, sticky Android service that listens for location fixes and passes each one to
 * subscribers through its LocationChanged event. Binding returns a LocationServiceBinder that
 * wraps the service. Updates begin only when a client calls StartLocationUpdates, and OnDestroy
 * unregisters the listener.
 */
using System;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Widget;
using Android.Locations;
using bellalio;
using Android.Util;


namespace FitnessBandAndroid
{
    [Service]
    public class MyService : Service, ILocationListener
    {
        /// <summary>
        /// Starts with an empty delegate, so raising the event with no subscribers does not throw.
        /// </summary>
        public event EventHandler<Location> LocationChanged = delegate {  };
        public static readonly string TAG = "MyService";

        private IBinder binder;

        /// <summary>
        /// Fetched from the application context when the service object is constructed.
        /// </summary>
        private LocationManager locMgr = Application.Context.GetSystemService(Context.LocationService) as LocationManager;

        public override IBinder OnBind (Intent intent)
        {
            // Each bind creates a new binder that wraps this same service.
            binder = new LocationServiceBinder(this);
            return binder;
        }

        public override StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId)
        {
            Logger.L ("OnStartCommand");
            // Sticky asks the system to recreate the service if it is killed after being started.
            return StartCommandResult.Sticky;
        }

        public override void OnDestroy ()
        {
            locMgr.RemoveUpdates (this);
            base.OnDestroy ();
            Logger.L ("OnDestroy");
        }

        public void StartLocationUpdates ()
        {
            Criteria locationCriteria = new Criteria ();
            locationCriteria.Accuracy = Accuracy.NoRequirement;
            locationCriteria.PowerRequirement = Power.NoRequirement;

            // Uses the network provider, with a 2000 ms minimum interval and a 0 m minimum
            // distance, so time alone limits how often updates arrive.
            locMgr.RequestLocationUpdates (LocationManager.NetworkProvider, 2000, 0, this);
        }
        public void Stop()
        {
            StopSelf();
        }

        #region ILocationListener implementation
        public void OnLocationChanged (Location location)
        {
            // Subscribers are notified before the fix is logged.
            LocationChanged (this, location);
            Log.Debug (TAG, string.Format ("Latitude is {0}", location.Latitude));
            Log.Debug (TAG, string.Format ("Longitude is {0}", location.Longitude));
            Log.Debug (TAG, string.Format ("Altitude is {0}", location.Altitude));
            Log.Debug (TAG, string.Format ("Speed is {0}", location.Speed));
            Log.Debug (TAG, string.Format ("Accuracy is {0}", location.Accuracy));
            Log.Debug (TAG, string.Format ("Bearing is {0}", location.Bearing));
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
    }


}
