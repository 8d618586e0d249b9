/*
 * Reads the likes recorded for one list workout through a Bearer GET on v1/list_workouts/{id}/like
 * and passes the parsed reply to the callback.
 */
namespace bellalio {
	using System;

	public class GetListWorkoutLikesRequest : NewGetRequest {
		public GetListWorkoutLikesRequest(String accessToken, String workoutId) : base(accessToken, "v1/list_workouts/{id}/like", "Bearer") {
			// An empty workoutId throws before the path segment is filled.
			if (String.IsNullOrEmpty(workoutId)) {
				throw new ArgumentException("workoutId cannot be null or empty");
			}
      AddUrlSegment("id", workoutId);
		}

		public void Execute(Action<GetListWorkoutLikesResponse> callback) {
      Execute<GetListWorkoutLikesResponse>((response) => {
        if (callback != null) {
          callback(response);
        }
      }, null);
    }
	}
}
