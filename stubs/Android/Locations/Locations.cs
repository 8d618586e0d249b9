// Stand-in for Android.Locations: the location service (LocationManager, the "location" system
// service), fixes (Location), provider criteria, the listener, and the Geocoder with its Address.
// Plain: this machine has no GPS or network location, so no fix arrives unless one is set with
// SetTestProviderLocation; it then reaches the provider's listeners on the UI thread. The Geocoder
// has no backend and finds no address.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;

namespace Android.Locations
{
	public enum Accuracy { NoRequirement = 0, Fine = 1 }

	public enum Power { NoRequirement = 0 }

	public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }

	public interface ILocationListener
	{
		void OnLocationChanged (Location location);
		void OnProviderDisabled (string provider);
		void OnProviderEnabled (string provider);
		void OnStatusChanged (string provider, Availability status, Bundle extras);
	}

	public class Criteria : Java.Lang.Object
	{
		public Accuracy Accuracy { get; set; }
		public Power PowerRequirement { get; set; }
	}

	/// <summary>A fix: where, how high, how fast, which way, and how sure.</summary>
	public class Location : Java.Lang.Object
	{
		const double EarthRadiusMeters = 6371008.8;

		public Location (string provider) { Provider = provider; }

		public string Provider { get; set; }
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public double Altitude { get; set; }
		public float Speed { get; set; }
		public float Accuracy { get; set; }
		public float Bearing { get; set; }

		/// <summary>Great-circle distance in metres to the other fix.</summary>
		public float DistanceTo (Location dest)
		{
			double lat1 = Latitude * Math.PI / 180, lat2 = dest.Latitude * Math.PI / 180;
			double dLat = lat2 - lat1, dLon = (dest.Longitude - Longitude) * Math.PI / 180;
			double a = Math.Sin (dLat / 2) * Math.Sin (dLat / 2) + Math.Cos (lat1) * Math.Cos (lat2) * Math.Sin (dLon / 2) * Math.Sin (dLon / 2);
			return (float)(2 * EarthRadiusMeters * Math.Asin (Math.Min (1, Math.Sqrt (a))));
		}
	}

	public class LocationManager : Java.Lang.Object
	{
		public const string GpsProvider = "gps";
		public const string NetworkProvider = "network";
		public const string PassiveProvider = "passive";

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Register ()
		{
			SystemServices.Makers ["location"] = () => new LocationManager ();
		}

		readonly List<(string provider, ILocationListener listener)> requests = new List<(string, ILocationListener)> ();

		/// <summary>The providers meeting the criteria: only GPS gives fine accuracy. All are enabled.</summary>
		public IList<string> GetProviders (Criteria criteria, bool enabledOnly)
		{
			if (criteria.Accuracy == Accuracy.Fine)
				return new List<string> { GpsProvider };
			return new List<string> { GpsProvider, NetworkProvider, PassiveProvider };
		}

		public void RequestLocationUpdates (string provider, long minTime, float minDistance, ILocationListener listener)
		{
			lock (requests)
				if (!requests.Contains ((provider, listener)))
					requests.Add ((provider, listener));
		}

		/// <summary>Stops every update sent to the listener, from all providers.</summary>
		public void RemoveUpdates (ILocationListener listener)
		{
			lock (requests)
				requests.RemoveAll (r => r.listener == listener);
		}

		/// <summary>Sets the provider's fix (the host's or a test's doing): each listener of that
		/// provider (and of the passive provider) gets it on the UI thread.</summary>
		public void SetTestProviderLocation (string provider, Location location)
		{
			List<ILocationListener> listeners;
			lock (requests)
				listeners = requests.Where (r => r.provider == provider || r.provider == PassiveProvider).Select (r => r.listener).ToList ();
			foreach (var listener in listeners)
				new Handler ().Post (() => {
					lock (requests)
						if (!requests.Any (r => r.listener == listener))
							return;
					listener.OnLocationChanged (location);
				});
		}
	}

	public class Address : Java.Lang.Object
	{
		readonly List<string> lines = new List<string> ();

		public int MaxAddressLineIndex { get { return lines.Count - 1; } }

		public string GetAddressLine (int index) { return index >= 0 && index < lines.Count ? lines [index] : null; }
	}

	/// <summary>Reverse geocoding with no geocoding backend: no address is ever found.</summary>
	public class Geocoder : Java.Lang.Object
	{
		public Geocoder (Context context) { }

		public Task<IList<Address>> GetFromLocationAsync (double latitude, double longitude, int maxResults)
		{
			return Task.FromResult<IList<Address>> (new List<Address> ());
		}
	}
}
