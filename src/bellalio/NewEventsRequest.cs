using System;
using System.Collections.Generic;

namespace bellalio
{
	/// <summary>
	/// Events request allows you to request a list of the current user's events that will occur in the 
	/// future. You may optionally filter by calendar type or request multiple. 
	/// </summary>
	public class NewEventsRequest : NewGetRequest
	{
		/// <summary>
		/// CalenderType - enum defining the available calendars that are UserLog-able (base + program)
		/// </summary>
		public enum CalenderType {
			Challenge,
			Workout,
			Program,
			All
		}

		public NewEventsRequest (string access_token) : base (access_token, "v1/events") { }

		static public List<NewEventsResponse> GetEventsSynchronously(string access_token, CalenderType filterType, int perPage = 30, int pageNumber = 1) {
			NewEventsRequest request = new NewEventsRequest(access_token, filterType, perPage, pageNumber);
			return request.ExecuteSynchronously<List<NewEventsResponse>>().Data;
		}

		public NewEventsRequest (string access_token, CalenderType filterType, int perPage = 30, int pageNumber = 1) : this(access_token) {
			switch (filterType) {
			case CalenderType.Challenge:
				AddParameter("calendar", "challenge");
				break;
			case CalenderType.Workout:
				AddParameter("calendar", "workout");
				break;
			case CalenderType.Program:
				AddParameter("calendar", "program");
				break;
			}
			AddParameter("per_page", "" + perPage);
			AddParameter("page", "" + pageNumber);
		}

		/// <summary>
		/// Another version of the existing request. This version is for getting events after and/or before a specific date.
		/// Empty dates are not sent.
		/// </summary>
		/// <param name="access_token">Access_token.</param>
		/// <param name="filterType">Filter type.</param>
		/// <param name="perPage">Per page.</param>
		/// <param name="pageNumber">Page number.</param>
		/// <param name="afterDate">After date.</param> 
		/// <param name="beforeDate">Before date.</param>
		public NewEventsRequest (string access_token, CalenderType filterType, int perPage = 30, int pageNumber = 1, string afterDate = "", string beforeDate = "") : this(access_token) {
			switch (filterType) {
			case CalenderType.Challenge:
				AddParameter("calendar", "challenge");
				break;
			case CalenderType.Workout:
				AddParameter("calendar", "workout");
				break;
			case CalenderType.Program:
				AddParameter("calendar", "program");
				break;
			}
			AddParameter("per_page", "" + perPage);
			AddParameter("page", "" + pageNumber);
			if (!string.IsNullOrEmpty(afterDate)) {
				AddParameter("date_after", afterDate);
			}

			if (!string.IsNullOrEmpty(beforeDate)) {
				AddParameter("date_before", beforeDate);
			}
		}

		public static List<NewEventsResponse> GetEventsSynchronously(string access_token, CalenderType filterType, int perPage = 30, int pageNumber = 1, string afterDate = "") {
			NewEventsRequest request = new NewEventsRequest(access_token, filterType, perPage, pageNumber, afterDate, string.Empty);
			return request.ExecuteSynchronously<List<NewEventsResponse>>().Data;
		}

		public void Execute(Action<List<NewEventsResponse>> callback) {
			Execute<List<NewEventsResponse>>( 
				(List<NewEventsResponse> response) => {
				if (callback != null) {
					callback(response);
				}
			},
				null
			);
		}
	}
}
