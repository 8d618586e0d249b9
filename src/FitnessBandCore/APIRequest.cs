/*
 * Wraps callback-based REST request objects and SyncingLayer calls in static methods, most of them
 * awaitable. Each async wrapper creates a TaskCompletionSource, passes its SetResult (or a lambda
 * calling it) as the callback, and awaits the task. The task completes only when that callback
 * runs, unless TimeoutAfter wraps it. Many methods first check
 * SyncingLayer.Instance.IsAuthenticated() and read the access token, and sometimes the user id,
 * from UserSession. When that check fails they return null or false instead of calling the
 * service. The callback-style methods report every failure through their callback, and their Async
 * twins bridge those callbacks into tasks.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using bellalio;
using System.Linq;

namespace FitnessBandCore
{
	public partial class APIRequest
	{
		/// <summary>
		/// Declared const rather than static readonly because GetFeedAsync uses it as a default
		/// parameter value, and C# accepts only compile-time constants there.
		/// </summary>
		public const int FEED_MAX_PER_PAGE = 10;

		/// <summary>
		/// Passed to TimeoutAfter by UserDetailsResponseWithTimeout and
		/// GetPossibleActivitiesWithTimeout below.
		/// </summary>
		public static readonly int DEFAULT_TIMEOUT = 10000; //10 seconds

		/// <summary>
		/// Writes one line under the "ApiDebugLog" tag, inserting the request name and the timeout
		/// value exactly as the caller passes them.
		/// </summary>
		public static void LogTimeout(string request, int timeout)
		{
			Logger.L("ApiDebugLog", string.Format ("{0} TIMED OUT AFTER {1} SECONDS", request, timeout));
		}
		#region OldBindings
		/// <summary>
		/// The finished ProfileHistoryResponse comes from GetFeed&lt;T&gt; calling tcs.SetResult.
		/// T, the filter, the paging values and the time range are forwarded unchanged. If GetFeed
		/// invoked its callback twice, the second SetResult would throw because the task is already
		/// complete.
		/// </summary>
		public static async Task<ProfileHistoryResponse> GetFeedAsync<T>(List <string> filter, int page, DateTime startTime, DateTime endTime, int pageSize = FEED_MAX_PER_PAGE) where T : BaseRestRequest
		{
			var tcs = new TaskCompletionSource<ProfileHistoryResponse>();
			GetFeed<T>(filter, page, startTime, endTime, tcs.SetResult, pageSize);
			return await tcs.Task;
		}
		public static List<string> GetFilterForProfileHistory()
		{
			// A new list is built on every call, so a caller can add to or remove from it without
			// affecting other callers.
			return new List<string> { "caloriesConsumed", "distance" };
		}
		/// <summary>
		/// Awaits the bool from DeleteFoodItem. Every failure path there, including missing
		/// authentication, yields false.
		/// </summary>
		public static async Task<bool> DeleteFoodItemAsync(String foodId)
		{
			var tcs = new TaskCompletionSource<bool>();
			DeleteFoodItem(foodId, (b)=>tcs.SetResult(b));
			return await tcs.Task;
		}
		/// <summary>
		/// Checks run in order: authentication, then a non-empty token and user id, then the
		/// network request. Each early exit reports false through the callback instead of throwing.
		/// True is reported only when the response is non-null and its success flag is set.
		/// </summary>
		public static void DeleteFoodItem(String foodId, Action<bool> callback){
			if (!SyncingLayer.Instance.IsAuthenticated ()) {
				callback (false);
				return;
			}
			string accessToken = SyncingLayer.Instance.UserSession.AccessToken;
			string userId = SyncingLayer.Instance.UserSession.UserId;

			// Equivalent to string.IsNullOrEmpty on both values. For example, an access token of
			// "" has Length 0, so the callback gets false and no request is built.
			if( (accessToken == null || accessToken.Length == 0) || 
				(userId == null || userId.Length ==0) ) {
				callback (false);
				return;
			}
			//execute call
			try {         
				var deleteFoodRequest = new DeleteFoodRequest (foodId, accessToken, userId);
				// A null response and a response with success false are both reported as false, so
				// the caller cannot tell them apart.
				deleteFoodRequest.Execute ((response) => {
					if (response != null && response.success) {
						callback (true);
					} else {
						callback (false);
					}					
				});
			} catch {
				// Any exception thrown by the DeleteFoodRequest constructor or by Execute becomes
				// a false result instead of propagating to the caller.
				callback (false);
			}
		}
		/// <summary>
		/// Awaits the bool that DeleteWorkoutItem reports. Failure paths give false, as with food
		/// deletion.
		/// </summary>
		public static async Task<bool> DeleteWorkoutItemAsync(String workoutId)
		{
			var tcs = new TaskCompletionSource<bool>();
			DeleteWorkoutItem(workoutId, (b)=>tcs.SetResult(b));
			return await tcs.Task;
		}
		/// <summary>
		/// Follows the same steps and results as DeleteFoodItem, but sends a
		/// DeleteWorkoutFromHistoryRequest and logs the two early-exit failures.
		/// </summary>
		public static void DeleteWorkoutItem(String workoutId, Action<bool> callback){
			if (!SyncingLayer.Instance.IsAuthenticated ()) {
				Logger.L("ApiDebugLog", "API DEBUG: Delete workout failed.");
				callback (false);
				return;
			}
			string accessToken = SyncingLayer.Instance.UserSession.AccessToken;
			string userId = SyncingLayer.Instance.UserSession.UserId;

			if( (accessToken == null || accessToken.Length == 0) || 
				(userId == null || userId.Length ==0) ) {
				// The token itself is never logged, only "(empty)" or "(hidden)". The user id is
				// written as is.
				Logger.L("ApiDebugLog", string.Format("API DEBUG: Delete workout failed. accessToken = {0} and userId = {1}", 
					string.IsNullOrEmpty(accessToken) ? "(empty)" : "(hidden)", userId));
				callback (false);
				return;
			}
			//execute call
			try {         
				var deleteWorkoutRequest = new DeleteWorkoutFromHistoryRequest (workoutId, accessToken, userId);
				deleteWorkoutRequest.Execute ((response) => {
					if (response != null && response.success) {
						callback (true);
					} else {
						callback (false);
					}					
				});
			} catch {
				callback (false);
			}
		}
		/// <summary>
		/// Checks only IsAuthenticated, not whether the token is empty. When not authenticated, the
		/// task is completed with null at once, so the await returns immediately.
		/// </summary>
		public static async Task<GetFoodByIdResponse> GetFoodById (string foodId){
			var tcs = new TaskCompletionSource<GetFoodByIdResponse>();
			if (SyncingLayer.Instance.IsAuthenticated ()) {
				string accessToken = SyncingLayer.Instance.UserSession.AccessToken;
				var request = new GetFoodByIdRequest (accessToken, foodId);
				request.Execute (tcs.SetResult);
			} else {
				tcs.SetResult (null);
			}
			return await tcs.Task;
		}
		/// <summary>
		/// The default values 0 and "" are passed straight to ActivityLogsRequestCore. ExecuteList
		/// delivers a list rather than a single response. The result is null when the user is not
		/// authenticated.
		/// </summary>
		public static async Task<List<ActivityLogsResponse>> GetActivityLogsAsync(long before = 0, long after = 0, string type = "", string workout_id = "")
		{

			var tcs = new TaskCompletionSource<List<ActivityLogsResponse>> ();
			if (SyncingLayer.Instance.IsAuthenticated ()) {	
				string accessToken = SyncingLayer.Instance.UserSession.AccessToken;
				var request = new ActivityLogsRequestCore (accessToken, before, after, type, workout_id);
				request.ExecuteList (tcs.SetResult);
			} else {
				tcs.SetResult (null);
			}
			return await tcs.Task;
		}
        public static async Task<LogActivityResponse> GetActivityLog(string activityLogId)
        {
            var tcs = new TaskCompletionSource<LogActivityResponse>();
            if (SyncingLayer.Instance.IsAuthenticated())
            {
                // Uses the static GetActivityLog helper on LogActivityRequest instead of building
                // a request instance.
                LogActivityRequest.GetActivityLog(SyncingLayer.Instance.UserSession.AccessToken, activityLogId, tcs.SetResult);
            }
            else
            {
                tcs.SetResult(null);
            }
            return await tcs.Task;
        }
		/// <summary>
		/// Returns null before any TaskCompletionSource or request is created. Note the argument
		/// order for WorkoutRequest: user id first, then the token.
		/// </summary>
		public static async Task<WorkoutResponse> GetWorkoutAsync(string workoutId)
		{
			if(!SyncingLayer.Instance.IsAuthenticated ()) {
				return null;
			}
			var tcs = new TaskCompletionSource<WorkoutResponse>();
			var request = new WorkoutRequest(SyncingLayer.Instance.UserSession.UserId, SyncingLayer.Instance.UserSession.AccessToken, workoutId);
			request.Execute(tcs.SetResult);
			return await tcs.Task;
		}
		/// <summary>
		/// Sends only the access token, and returns null when the user is not authenticated.
		/// </summary>
		public static async Task<UserRestingMetabolicRateResponse> GetUserRestingMetabolicRateAsync()
		{
			if(!SyncingLayer.Instance.IsAuthenticated ()) {
				return null;
			}
			var tcs = new TaskCompletionSource<UserRestingMetabolicRateResponse>();
			var request = new UserRestingMetabolicRateRequest(SyncingLayer.Instance.UserSession.AccessToken);
			request.Execute(tcs.SetResult);
			return await tcs.Task;
		}
        /// <summary>
        /// The workoutId parameter is forwarded with just the access token, with no user id, unlike
        /// GetWorkoutAsync.
        /// </summary>
        public static async Task<ListWorkoutResponse> GetListWorkoutAsync(string workoutId)
        {
            if (!SyncingLayer.Instance.IsAuthenticated())
            {
                return null;
            }
            var tcs = new TaskCompletionSource<ListWorkoutResponse>();
            var request = new GetListWorkoutRequest(SyncingLayer.Instance.UserSession.AccessToken, workoutId);
            request.Execute(tcs.SetResult);
            return await tcs.Task;
        }
		/// <summary>
		/// Unlike the other callback methods, this one allows a null callback and checks it on
		/// every path. A caller gets either the response or null and never an exception.
		/// </summary>
		public static void GetWorkout(string workoutId, Action<WorkoutResponse> callback)
		{
			if (!SyncingLayer.Instance.IsAuthenticated ()) {
				if (callback != null) {
					callback (null);
				}
				return;
			}
			string accessToken = SyncingLayer.Instance.UserSession.AccessToken;
			string userId = SyncingLayer.Instance.UserSession.UserId;

			if( (accessToken == null || accessToken.Length == 0) || 
				(userId == null || userId.Length ==0) ) {
				if (callback != null) {
					callback (null);
				}
				return;
			}
			//execute call
			try {              
				var workoutRequest = new WorkoutRequest (userId, accessToken, workoutId);
				workoutRequest.Execute ((response) => {
					// Both branches forward what arrived, so a null response reaches the caller as
					// null.
					if (response != null) {
						if (callback != null)
						{
							callback (response);
						}
					} else {
						if (callback != null) {
							callback (null);
						}
					}					
				});
			} catch {
				if (callback != null) {
					callback (null);
				}
			}
		}
		/// <summary>
		/// Completes with the Uri that GetUserProfileUri reports, or with null when there is no
		/// authentication or token.
		/// </summary>
		public static async Task<Uri> GetUserProfileAsync(string id, string size)
		{
			var tcs = new TaskCompletionSource<Uri>();
			GetUserProfileUri(id, size, tcs.SetResult);
			return await tcs.Task;
		}
		public static void GetUserProfileUri(string id, string size, Action<Uri> callback)
		{
			if (!SyncingLayer.Instance.IsAuthenticated ()) {
				callback (null);
				return;
			}
			string accessToken = SyncingLayer.Instance.UserSession.AccessToken;
			if( (accessToken == null || accessToken.Length == 0)){
				callback (null);
				return;
			}
			// The request reports both a user and a url. Only the url is passed on. The id and
			// size are forwarded unchanged.
			var request = new UserProfileRequest(accessToken, id, size);
			request.Execute((user, url) =>
				            {
								callback (url);
			});
		}

		/// <summary>
		/// Because SendComment always supplies a CommentResponse, the awaited value is never null
		/// from the paths shown here. Check its success flag instead.
		/// </summary>
		public static async Task<CommentResponse> SendCommentAsync(string entity, string comment)
		{
			var tcs = new TaskCompletionSource<CommentResponse>();
			SendComment(entity, comment, tcs.SetResult);
			return await tcs.Task;
		}
		/// <summary>
		/// Failures are turned into a CommentResponse with success false and an error text. Missing
		/// authentication and an empty token share one message. A null service response and a
		/// thrown exception each get their own message.
		/// </summary>
		public static void SendComment(string entity, string comment, Action<CommentResponse> callback)
		{
			if (!SyncingLayer.Instance.IsAuthenticated ()) {
                callback(new CommentResponse() { success = false, error = "Could not obtain an access token"});
				return;
			}
            string accessToken = SyncingLayer.Instance.UserSession.AccessToken;
            if (accessToken == null || accessToken.Length == 0)
            {
                callback(new CommentResponse() { success = false, error = "Could not obtain an access token" });
                return;
            }
            // The token travels inside the body with the comment text. The entity is passed
            // separately to the CommentRequest constructor.
            CommentBody body = new CommentBody();
            body.access_token = accessToken;
			body.comment = comment;
            try
            {
                var request = new CommentRequest(body, entity);
                request.Execute((response) =>
                {
                    if (response != null)
                    {
                        callback(response);
                    }
                    else
                    {
                        callback(new CommentResponse() { success = false, error = "No response from the web service" });
                    }
                });
            }
            catch (Exception ex)
            {
                callback(new CommentResponse() { success = false, error = "Exception was thrown: " + ex.Message });
            }
		}
		/// <summary>
		/// Unlike most methods here, it does not check IsAuthenticated first. It passes whatever
		/// token UserSession holds.
		/// </summary>
		public static async Task <UserLookupResponse> GetUserLookupAsync(string query){
			TaskCompletionSource<UserLookupResponse> tcs = new TaskCompletionSource<UserLookupResponse> ();
			//Create a request object...
			var request = new UserLookupRequest(SyncingLayer.Instance.UserSession.AccessToken, query);
			//Fire off the request...
			request.Execute ((response) => {
				tcs.SetResult (response);
			});
			//Await the request and return the response...
			return await tcs.Task;
		}
		public static async Task<UserDetailsResponse> GetUserDetailsAsync(){
			TaskCompletionSource<UserDetailsResponse> tcs = new TaskCompletionSource<UserDetailsResponse>();
			// Uses TrySetResult, so a second callback from GetUserDetails is ignored instead of
			// throwing as SetResult would.
			SyncingLayer.Instance.GetUserDetails (response => tcs.TrySetResult(response));
			return await tcs.Task;
		}
        public static async Task<UserDetailsResponse> GetUserDetailsByIdAsync(string id)
        {
            TaskCompletionSource<UserDetailsResponse> tcs = new TaskCompletionSource<UserDetailsResponse>();

            // No access token is passed; the request is built from the id alone.
            new UserDetailsRequest(id).Execute(response =>
            {
                tcs.SetResult(response);
            });

            return await tcs.Task;
        }
		public static async Task<DeviceGoals> GetUserGoalsFromWebAsync()
		{
			var tcs = new TaskCompletionSource<DeviceGoals>();
			// The result comes entirely from SyncingLayer.GetUserGoalsFromWeb.
			SyncingLayer.Instance.GetUserGoalsFromWeb(tcs.SetResult);
			return await tcs.Task;
		}
        #endregion

        #region OldStatics
        /// <summary>
        /// Gets the user details response with timeout.
        /// This is for metrics, the request times out after DEFAULT_TIMEOUT milliseconds.
        /// </summary>
        /// <returns>The user details response with timeout.</returns>
        public static async Task<UserDetailsResponse> UserDetailsResponseWithTimeout(string id)
		{
			// Builds the same request as GetUserDetailsByIdAsync. The only difference is the
			// TimeoutAfter wrapper on the awaited task.
			var tcs = new TaskCompletionSource<UserDetailsResponse>();
            new UserDetailsRequest(id).Execute(response =>
            {
                tcs.SetResult(response);
            });
            // TimeoutAfter receives only tcs.Task, so it cannot complete tcs itself. A callback
            // that arrives after the timeout still completes tcs without error.
            return await tcs.Task.TimeoutAfter<UserDetailsResponse>(DEFAULT_TIMEOUT);
		}
            
        /// <summary>
        /// Gets the possible activities with timeout.
        /// This is for checking day is valid.
        /// </summary>
        /// <returns>The possible activities with timeout.</returns>
        public static async Task<List<PossibleActivitiesResponse>> GetPossibleActivitiesWithTimeout()
		{
			var tcs = new TaskCompletionSource<List<PossibleActivitiesResponse>>();
            // Reads the token without an IsAuthenticated check, and awaits under the same
            // DEFAULT_TIMEOUT wrapper.
            new PossibleActivitiesRequest(SyncingLayer.Instance.UserSession.AccessToken).Execute(tcs.SetResult);
            return await tcs.Task.TimeoutAfter<List<PossibleActivitiesResponse>>(DEFAULT_TIMEOUT);
		}
		public static async Task<UserFollowingResponse> GetUserFollowingAsync()
		{
			var tcs = new TaskCompletionSource<UserFollowingResponse>();
			// All following data comes from SyncingLayer.GetUserFollowing. This method adds no
			// checks of its own.
			SyncingLayer.Instance.GetUserFollowing(response =>
			{
				tcs.SetResult(response);
			});
			return await tcs.Task;
		}
        public static async Task<NewUserFollowingResponse> GetUserFollowingByIdAsync(string userId)
        {
            var tcs = new TaskCompletionSource<NewUserFollowingResponse>();
			// Looks up the given user rather than the current one, and returns the
			// NewUserFollowingResponse type instead of UserFollowingResponse.
			SyncingLayer.Instance.GetUserFollowingById(userId, response =>
			{
				tcs.SetResult(response);
			});
			return await tcs.Task;
        }
		public static async Task<ConversationsForUserResponse> GetAllCurrentConversationsAsync()
		{
			var tcs = new TaskCompletionSource<ConversationsForUserResponse>();
			SyncingLayer.Instance.GetAllCurrentUserConversations(response => tcs.SetResult(response));
			return await tcs.Task;
		}
		public static async Task<NewConversationResponse> GetConversationAsync(string conversationId)
		{
			var tcs = new TaskCompletionSource<NewConversationResponse>();
			SyncingLayer.Instance.GetConversation(conversationId, response => tcs.SetResult(response));
			return await tcs.Task;
		}
		/// <summary>
		/// Fetches info for whichever user id is passed. The result is null when not authenticated.
		/// </summary>
		public static async Task<NewUserInfoGetResponse> GetRandomUser(string randomUserId)
		{
			var tcs = new TaskCompletionSource<NewUserInfoGetResponse>();
			if(SyncingLayer.Instance.IsAuthenticated()){
				//Create the request...
				var request = new NewUserInfoGetRequest(SyncingLayer.Instance.UserSession.AccessToken, randomUserId);
				//Execute the request...
				request.Execute((response)=>{
					tcs.SetResult(response);
				});
			} else {
				tcs.SetResult(null);
			}
			return await tcs.Task;
		}
		public static async Task<NewUserPreferencesResponse> GetUserPreferences(string userId)
		{
			var tcs = new TaskCompletionSource<NewUserPreferencesResponse>();
			// Same pattern as GetRandomUser: build the request, execute it, complete the task, or
			// complete it with null when not authenticated.
			if(SyncingLayer.Instance.IsAuthenticated()){
				//Create the request...
				var request = new UserPreferencesGetRequest(SyncingLayer.Instance.UserSession.AccessToken, userId);
				//Execute the request...
				request.Execute((response)=>{
					tcs.SetResult(response);
				});
			} else {
				tcs.SetResult(null);
			}
			return await tcs.Task;
		}
		/// <summary>
		/// Each entry in categories is appended to requestBody.options.categories, which must
		/// already exist after construction. For example, calling with (true, false, "a", "b") sets
		/// allTime, clears daily and adds two entries. Calling with no categories passes an empty
		/// array, so nothing is added.
		/// </summary>
		public static async Task<LeaderboardResponse> GetLeaderboardResponseAsync (bool allTime, bool daily, params string[] categories)
		{
			var tcs = new TaskCompletionSource<LeaderboardResponse>();
			LeaderboardRequestBody requestBody = new LeaderboardRequestBody (); 
			requestBody.options.allTime = allTime;
			requestBody.options.daily = daily;
            categories.ToList().ForEach(requestBody.options.categories.Add);
			SyncingLayer.Instance.GetLeaderboardInformation(requestBody, (leaderboard) =>
				{
					tcs.SetResult(leaderboard);
				});
			return await tcs.Task;
		}
		/// <summary>
		/// Completes with null when not authenticated. Otherwise it delivers the whole list that
		/// NewConversationsGetAllRequest reports.
		/// </summary>
		public static async Task<List<NewConversationResponse>>GetAllConversationsAsync()
		{
			var tcs = new TaskCompletionSource<List<NewConversationResponse>>();
			if(SyncingLayer.Instance.IsAuthenticated()){
				//Get all the conversations...
				var request = new NewConversationsGetAllRequest(SyncingLayer.Instance.UserSession.AccessToken);
				request.Execute((response) => {
					tcs.SetResult(response);
				});
			} else {
				tcs.SetResult(null);
			}
			return await tcs.Task;
		}
		public static async Task<FenrevioResponse> UnsubscribeFromMessage(string conversationId)
		{
			var tcs = new TaskCompletionSource<FenrevioResponse>();
			// Delegates to UnsubscribeFromConversation. NewUnsubscribeFromMessage below differs
			// only in calling NewUnsubscribeFromConversation.
			SyncingLayer.Instance.UnsubscribeFromConversation(conversationId, (response) => 
				{
					tcs.SetResult(response);
				});
			return await tcs.Task;
		}
		public static async Task<FenrevioResponse> NewUnsubscribeFromMessage(string conversationId)
		{
			var tcs = new TaskCompletionSource<FenrevioResponse>();
			SyncingLayer.Instance.NewUnsubscribeFromConversation(conversationId, (response) => 
				{
					tcs.SetResult(response);
				});
			return await tcs.Task;
		}
        //Method to send changes in notification settings to web
        public static async Task<bool> SendOtherProductsSettingsToWebAsync(string key, bool value)
		{
			// Returns response.success only when the user is authenticated and a non-null response
			// arrives. Every other path falls through to false.
			if (SyncingLayer.Instance.IsAuthenticated ()) {
				//Get the access token...
				var accessToken = SyncingLayer.Instance.UserSession.AccessToken;
				var tcs = new TaskCompletionSource<FenrevioResponse>();
				//Push this info to the web...
				new OtherProductsSettingsRequest(accessToken, key, value).Execute((response) => tcs.SetResult(response));
				//Await the result...
				var response = await tcs.Task;
				//Failing the task if response is null...
				if(response != null){
					return response.success;
				}
			}
			//Return false by default...
			return false;
		}
		/// <summary>
		/// Success here means any non-null response; no success flag is read, unlike
		/// SendOtherProductsSettingsToWebAsync. The single setting is wrapped in a one-element
		/// array.
		/// </summary>
		public static async Task<bool> NewUpdateUserSettingsRequestAsync(object setting)
		{
			//Response container...
			NewUpdateUserSettingsResponse response = null;
			//Load the stuff that we need...
			if(SyncingLayer.Instance.IsAuthenticated()){
				//Get the access token...
				var accessToken = SyncingLayer.Instance.UserSession.AccessToken;
				var tcs = new TaskCompletionSource<NewUpdateUserSettingsResponse>();
				//Push this info to the web...
				new NewUpdateUserSettingsRequest(accessToken, new object[] { setting }).Execute((r) => tcs.SetResult(r));
				//Await the result...
				var result = await tcs.Task;
				response = result;
			}
			//Set value that indicates success...
			var success = response != null ? true : false;

			//Return that value...
			return success;
		}
		/// <summary>
		/// The caller supplies the token, so there is no authentication check here. The response is
		/// delivered through ExecuteAsStream rather than Execute.
		/// </summary>
		public static async Task<DailyActivitiesResponse> GetDailyActivitiesRequestAsync(string accessToken, DateTime start, DateTime end)
		{
			var tcs = new TaskCompletionSource<DailyActivitiesResponse>();
			var request = new DailyActivitiesRequest(accessToken, start, end);
			request.ExecuteAsStream((response) => {
				tcs.SetResult(response);
			});
			return await tcs.Task;
		}

		public static async Task<NewWorkoutsResponse> NewWorkoutsRequestAsync (string id)
		{
			// Returns null without a request when not authenticated. Otherwise it forwards the id
			// with the session token.
			if(!SyncingLayer.Instance.IsAuthenticated ()) {
				return null;
			}
			var tcs = new TaskCompletionSource<NewWorkoutsResponse>();
			var request = new NewWorkoutsRequest(SyncingLayer.Instance.UserSession.AccessToken, id);
			request.Execute((response) => tcs.SetResult(response));
			return await tcs.Task;
		}
		public static async Task<NewEventsResponse> ScheduleEventForWorkout (DateTime date, string id)
		{
			if(!SyncingLayer.Instance.IsAuthenticated ()) {
				return null;
			}
			var tcs = new TaskCompletionSource<NewEventsResponse>();
			// The event type is fixed to WORKOUT. The date and id are forwarded unchanged.
			var request = new EventPostRequest(SyncingLayer.Instance.UserSession.AccessToken, date, id, EventPostRequest.EventType.WORKOUT);
			request.Execute(tcs.SetResult);
			return await tcs.Task;
		}
		/// <summary>
		/// Returns null when not authenticated. Otherwise it sends the type and value with the date
		/// converted by DateTimeUtils to Unix milliseconds and cast to ulong.
		/// </summary>
		public static async Task<NewUserLogResponse> LogUserDataType (NewUserLogRequest.Type type, DateTime date, double value)
		{
			if(!SyncingLayer.Instance.IsAuthenticated ()) {
				return null;
			}
			var tcs = new TaskCompletionSource<NewUserLogResponse>();
			//Create the request...
			var request = new NewUserLogRequest(SyncingLayer.Instance.UserSession.AccessToken, type, (ulong)DateTimeUtils.DateTimeToUnixTimeMilli(date), value);
			//Execute the request...
			request.Execute(tcs.SetResult);
			return await tcs.Task;
		}

		#endregion
    }
}
