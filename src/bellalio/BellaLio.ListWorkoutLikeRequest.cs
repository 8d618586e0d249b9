/*
 * Records a like or dislike for a list workout, with an optional comment, through a POST
 * authorised with a Bearer token, and returns the plain service reply.
 */
namespace bellalio {
  using System;

  public class ListWorkoutLikeRequest : NewPostRequest {
    public ListWorkoutLikeRequest(String accessToken, String workoutId, bool like, string comment = null)
      : base(accessToken, "v1/list_workouts/{id}/{like}", "Bearer") {

      AddUrlSegment("id", workoutId);
      // The verb becomes part of the path: workoutId "42" with like false gives
      // v1/list_workouts/42/dislike.
      AddUrlSegment("like", (like == true ? "like" : "dislike"));

      RequestFormat = RestSharp.DataFormat.Json;

      // A null or empty comment leaves the POST without a body; otherwise the body is {"comment":
      // ...}.
      if (!string.IsNullOrEmpty(comment)) {
        AddBody (new {
          comment
        });
      }
    }

    protected override bool RequestWithDatalessResponse() {
      return true;
    }

    public void Execute(Action<FenrevioResponse> callback) {
      Execute<FenrevioResponse>((response) => {
        if (callback != null) {
          callback(response);
        }
      }, null);
    }
  }
}
