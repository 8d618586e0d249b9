/*
 * Builds GET requests for activity logs, filtered either by one workout id or by a before/after
 * window, and hands the parsed list of LogActivityResponse objects to a callback. The static
 * GetActivityLogs overloads only construct a request and execute it.
 */
using System;
using System.Collections.Generic;

//third party libs
using Newtonsoft.Json;
using RestSharp;

namespace bellalio
{
	public class NewGetActivityLogsRequest : NewGetRequest
	{
		#region Constructors

		public NewGetActivityLogsRequest(string accessToken, string workoutId)
			: base(accessToken, "v1/activity_logs", "Bearer")
		{
			// Both the token and the workout id are required here, while the time-window
			// constructor requires only the token.
			if (string.IsNullOrEmpty(accessToken) || string.IsNullOrEmpty(workoutId)) 
			{
				throw new ArgumentException("parameters cannot be null " + GetType().Name);
			}

			RequestFormat = DataFormat.Json;
			AddParameter ("workout_id", workoutId);
		}

		public NewGetActivityLogsRequest(string accessToken, long before, long after)
			: base(accessToken, "v1/activity_logs", "Bearer")
		{
			if (string.IsNullOrEmpty(accessToken))
			{
				throw new ArgumentException("accessToken cannot be null");
			}

			RequestFormat = DataFormat.Json;
			// Bounds of 0 or less are left out of the query, so before = 0 and after = 1000 sends
			// only "after", and 0 for both sends no time filter.
			if (before > 0)
			{
			 	AddParameter("before", before);
			}
			if (after > 0)
			{
				AddParameter("after", after);
			}
		}

		#endregion

		#region static methods to retrieve logs

		public static void GetActivityLogs (string accessToken, string workoutId, Action<List<LogActivityResponse>> callback)
		{
			var request = new NewGetActivityLogsRequest (accessToken, workoutId);
			request.Execute (callback);
		}

		public static void GetActivityLogs (string accessToken, long before, long after, Action<List<LogActivityResponse>> callback)
		{
			var request = new NewGetActivityLogsRequest (accessToken, before, after);
			request.Execute (callback);
		}

		public void Execute(Action<List<LogActivityResponse>> callback)
		{
			base.Execute<List<LogActivityResponse>> (response =>
				{
					if (callback != null) {
						callback(response);
					}
				}, null);
		}

		#endregion
	}
}
