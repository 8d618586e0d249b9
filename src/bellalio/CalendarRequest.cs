/*
 * Fetches a user's calendars and their events. The constructor checks both arguments and attaches
 * them as request parameters, Execute passes the parsed response to the callback, and the nested
 * classes mirror the JSON the server returns.
 */
using System;
using RestSharp;
using System.Collections.Generic;

namespace bellalio
{
	public class CalendarRequest : FenrevioGetRequest
	{
		public CalendarRequest (string userId, string accessToken) : base ("calendar/get_calendars")
		{
			// Both arguments must be non-empty; a null or empty value throws before any parameter
			// is added.
			if (userId == null || userId.Length == 0 ||
				accessToken == null || accessToken.Length == 0 )
			{
				throw new ArgumentException ("parameters cannot be null " + GetType().Name);
			}

			AddParameter ("userId", userId);
			AddParameter ("_", accessToken); // Yes, only the access token goes in this parameter
		}
					
		public void Execute (Action<CalendarResponse> callback)
		{
			// The wrapper only guards against a null callback; a null response after an error is
			// still passed on to it.
			Execute<CalendarResponse> (response =>
			                            {
				                            if (callback != null)
				                            {
					                            callback (response);
				                            }
			                            });
		}
	}

	public class CalendarResponse : FenrevioResponse 
	{
		public List <Calendar> cals { get; set; }
	}

	/// <summary>
	/// Every value, including flags such as visible, editable and allDay, is kept as the raw string
	/// the server sends, so callers parse dates and booleans themselves.
	/// </summary>
	public class Calendar
	{
		public string userId { get; set; }
		public string title { get; set; }
		public string textColor { get; set; }
		public string _id { get; set; }
		public List<Event> events { get; set; }
		public string visible { get; set; }
		public string todayTextColor { get; set; }

		/// <summary>
		/// Event.
		/// </summary>
		public class Event
		{
			public string url { get; set; }
			public string title { get; set; }
			public string userId { get; set; }
			public string start { get; set; }
			public string end { get; set; }
			public string calendar { get; set; }
			public string _id { get; set; }
			public Workout workout { get; set; }
			public string editable { get; set; }
			public string allDay { get; set; }
			public string checkedCompleted { get; set; }
			public string completed { get; set; }

			/// <summary>
			/// Workout details embedded in an event; like the outer classes, numeric values such as
			/// calories, distance and duration stay strings.
			/// </summary>
			public class Workout
			{
				public string type { get; set; }
				public string calories { get; set; }
				public string distance { get; set; }
				public string duration { get; set; }
				public string title { get; set; }
				public string wid { get; set; }
				public string workoutEventId { get; set; }
				public string workoutCollection { get; set; }
				public string start { get; set; }
				public string end { get; set; }
				public string allDay { get; set; }
				public string maxIncline { get; set; }
				public string userId { get; set; }
				public string routeId { get; set; }
			}
		}
	}
}
