// Stand-in for Google Analytics v3 for Xamarin (Xamarin.GoogleAnalyticsV3): an analytics
// service is not rebuilt; the tracker keeps the events it was sent, in order.
using System.Collections.Generic;
using Android.Content;

namespace Xamarin.GoogleAnalyticsV3.Tracking
{
	public class EasyTracker : Java.Lang.Object
	{
		static readonly EasyTracker instance = new EasyTracker ();
		readonly List<IDictionary<string, string>> sent = new List<IDictionary<string, string>> ();

		public static EasyTracker GetInstance (Context context) { return instance; }

		/// <summary>The events sent so far.</summary>
		public IReadOnlyList<IDictionary<string, string>> Sent { get { lock (sent) return sent.ToArray (); } }

		public void Send (IDictionary<string, string> parameters) { lock (sent) sent.Add (parameters); }
	}

	public class MapBuilder : Java.Lang.Object
	{
		readonly Dictionary<string, string> values = new Dictionary<string, string> ();

		public static MapBuilder CreateEvent (string category, string action, string label, Java.Lang.Long value)
		{
			var builder = new MapBuilder ();
			builder.values ["&t"] = "event";
			builder.values ["&ec"] = category;
			builder.values ["&ea"] = action;
			builder.values ["&el"] = label;
			builder.values ["&ev"] = value?.ToString ();
			return builder;
		}

		public IDictionary<string, string> Build () { return new Dictionary<string, string> (values); }
	}
}
