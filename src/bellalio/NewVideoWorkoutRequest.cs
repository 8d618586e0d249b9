/*
 * Fetches one video by id from v1/videos/{videoId} and returns it either through a callback or
 * synchronously; the static helpers only create the request and call Execute or
 * ExecuteSynchronously.
 */
using System;

namespace bellalio
{
	public class NewVideoWorkoutRequest : NewGetRequest
	{
		/// <summary>
		/// The id is appended directly to the path, so videoId "42" gives v1/videos/42.
		/// </summary>
		public NewVideoWorkoutRequest (string access_token, string videoId) : base (access_token, "v1/videos/" + videoId) {
		}

		public static NewVideoWorkoutResponse GetVideoWorkoutSync(string accessToken, string videoId) {
			return new NewVideoWorkoutRequest(accessToken, videoId).ExecuteSynchronously<NewVideoWorkoutResponse>().Data;
		}

		public static void GetVideoWorkout(string access_token, string videoId, Action<NewVideoWorkoutResponse> callback) {
			var request = new NewVideoWorkoutRequest(access_token, videoId);
			request.Execute(callback);
		}

		public void Execute(Action<NewVideoWorkoutResponse> callback) {
			Execute<NewVideoWorkoutResponse> ( 
				(NewVideoWorkoutResponse response) => {
					if (callback != null) {
						callback(response);
					}
				},
				null
			);
		}
	}
}
