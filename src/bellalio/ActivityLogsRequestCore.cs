/*
 * Builds GET requests to v1/activity_logs with a Bearer token. Each constructor turns a different
 * mix of filters into query parameters: activity types, paging, and before/after bounds. Types
 * come from the FilterType enum, lowercased and comma-joined into a single type parameter. The
 * static helpers run a request synchronously and return the parsed list, while ExecuteList hands
 * the list to a callback.
 */
using System;
using System.Collections.Generic;
using RestSharp;

namespace bellalio
{
	public class ActivityLogsRequestCore : NewGetRequest
	{
		/// <summary>
		/// Each name is sent lowercased, so BEACHVOLLEYBALL becomes beachvolleyball; renaming a
		/// member changes the value sent.
		/// </summary>
		public enum FilterType {
			AEROBICS ,
			ASCENDING,
			BACKPACKING,
			BADMINTON,
			BALLET,
			BALLROOMDANCE,
			BASEBALL,
			BASKETBALL,
			BEACHVOLLEYBALL,
			BICYCLING,
			BRUSHINGTEETH,
			CANOEING,
			CCSKI,
			CYCLE,
			DANCING,
			DOWNHILLSKI,
			FOOTBALL,
			FRISBEE,
			FURNITURE,
			GARDENING,
			GOLF,
			GROCERY,
			HANDBALL,
			HIKING,
			HORSEBACK,
			HOUSECLEANING,
			ICEHOCKEY,
			ICESKATE,
			INDOORSKI,
			IRONING,
			KARATE,
			KICKING,
			KISSING,
			LACROSSE,
			MOPPING,
			MOWING,
			PAINTING,
			PINGPONG,
			CARDS,
			PIANO,
			RACQUETBALL,
			RAFTING,
			RAKING,
			REPELLING,
			ROLLERBLADE,
			ROPEJUMPING,
			ROWING,
			RUGBY,
			RUN,
			SHOVELING,
			SLEEP,
			SLEDDING,
			SOCCER,
			SPINNING,
			STACKING,
			STAIRCLIMBING,
			STROLL,
			SURFING,
			SWIMMING,
			SWINGDANCING,
			TAEKWONDO,
			TAICHI,
			TENNIS,
			TENNISDOUBLES,
			VOLLEYBALL,
			WALK,
			WALKSTROLLER,
			WALKDOG,
			WASHINGCAR,
			WASHINGDISHES,
			WATCHINGTV,
			WATERAEROBICS,
			WATERPOLO,
			WATERSKIING,
			WEIGHTLIFTING,
			WORKINGOUT,
			YOGA,
		}

		public ActivityLogsRequestCore (string access_token) : base(access_token, "v1/activity_logs","Bearer")
		{
		}

		public ActivityLogsRequestCore (string access_token , FilterType filter) : base (access_token, "v1/activity_logs","Bearer")
		{
			AddParameter ("type", filter.ToString().ToLowerInvariant());
		}

		public ActivityLogsRequestCore (string access_token , FilterType filter , int perPage , int page) : base (access_token ,"v1/activity_logs","Bearer")
		{
			AddParameter ("per_page", string.Empty + perPage);
			AddParameter ("page",string.Empty + page);
			AddParameter ("type", filter.ToString ().ToLowerInvariant ());
		}

		/// <summary>
		/// Builds the type value by prefixing every entry after the first with a comma, so [RUN,
		/// WALK] gives run,walk. A null or empty list sends no type parameter, only paging.
		/// </summary>
		public ActivityLogsRequestCore (string access_token , List<FilterType> filter , int perPage , int page) : base (access_token , "v1/activity_logs","Bearer")
		{
			AddParameter ("per_page",string.Empty + perPage);
			AddParameter ("page", string.Empty + page);
			if (filter != null && filter.Count > 0) {
				string typeFilter = string.Empty;
				for (int count = 0; count < filter.Count; count++) {
					typeFilter += count == 0 ? filter [count].ToString ().ToLowerInvariant () : ","+filter [count].ToString ().ToLowerInvariant ();
				}
				AddParameter ("type", typeFilter);
			}
		}

		/// <summary>
		/// The only constructor that checks the token, throwing ArgumentException for null or
		/// empty. A zero before or after, or an empty type or workout_id, leaves that parameter
		/// out. A call with just a token binds to the one-argument constructor instead, because C#
		/// prefers an overload that needs no default arguments, so that call skips this check.
		/// </summary>
		public ActivityLogsRequestCore(string accessToken, long before = 0, long after = 0, string type = "", string workout_id = "") 
			: base(accessToken, "v1/activity_logs","Bearer") {
			
			if (accessToken == null || accessToken.Length == 0 ) {
				throw new ArgumentException("parameters cannot be null or empty " + GetType().Name);
			}
			
			if (before != 0) {
				AddParameter("before", before);
			}

			if (after != 0) {
				AddParameter("after", after);
			}

			if (type != string.Empty) {
				AddParameter("type", type);
			}
			if (workout_id != string.Empty) {
				AddParameter("workout_id", workout_id);
			}
		}

		/* Sample for getting before and after or any type data .
		 * Use this to get both before/after with limit or other filters if necessary.
		 * Better you use ActivityLogsRequestCore (accessToken, before, after, type, workoutuid) above.
		 */
		public ActivityLogsRequestCore (string access_token , List<FilterType> filter , int perPage , int page, long after = 0, long before = 0) : base (access_token , "v1/activity_logs","Bearer")
		{
			// In this signature after comes before before, the reverse of the constructor above. A
			// call giving only token, list, perPage and page binds to the four-parameter
			// constructor, so this one is reached only when after or before is passed.
			AddParameter ("per_page",string.Empty + perPage);
			AddParameter ("page", string.Empty + page);
			if (before != 0) {
				AddParameter ("before", before);
			}
			if (after != 0) {
				AddParameter ("after", after);
			}
			if (filter != null && filter.Count > 0) {
				string typeFilter = string.Empty;
				for (int count = 0; count < filter.Count; count++) {
					typeFilter += count == 0 ? filter [count].ToString ().ToLowerInvariant () : ","+filter [count].ToString ().ToLowerInvariant ();
				}
				AddParameter ("type", typeFilter);
			}
		}

		public class ActivityLogsBody
		{
			public string type { get; set; }

			public long duration { get; set; }

			public long endTime { get; set; }
		}

		/// <summary>
		/// The defaults ask for page 1 with 30 logs per page. The result is the Data of the
		/// synchronous response.
		/// </summary>
		public static List<ActivityLogsResponse> GetActivityLogsSynchronously(string access_token , FilterType filterType, int perPage = 30, int pageNumber = 1)
		{
			ActivityLogsRequestCore request = new ActivityLogsRequestCore(
				access_token, 
				filterType, 
				perPage,
				pageNumber);
			return request.ExecuteSynchronously<List<ActivityLogsResponse>>().Data;
		}

		public static List<ActivityLogsResponse> GetActivityLogsSynchronously(string access_token , List<FilterType> filterType, int perPage = 30, int pageNumber = 1)
		{
			ActivityLogsRequestCore request = new ActivityLogsRequestCore(
				access_token, 
				filterType, 
				perPage,
				pageNumber);
			return request.ExecuteSynchronously<List<ActivityLogsResponse>>().Data;
		}

		public void ExecuteList (Action<List<ActivityLogsResponse>> callback)
		{
			Execute<List<ActivityLogsResponse>> (response => {
				if (callback != null) {
					callback (response);
				}
			});
		}
	}
}
