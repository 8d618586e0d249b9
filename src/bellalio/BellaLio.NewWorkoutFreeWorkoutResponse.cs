/*
 * Fetches the free preview list workout with a Bearer token from /v1/list_workouts/free_preview
 * and hands the parsed list workout to the callback.
 */
namespace bellalio
{
  using System;

  using RestSharp;
  using Newtonsoft.Json;

  public class FreeWorkoutRequest : NewGetRequest {
    public FreeWorkoutRequest (String accessToken) : base(accessToken, "/v1/list_workouts/free_preview", "Bearer") {}

		public void Execute(Action<ListWorkoutResponse> callback) {
      Execute<ListWorkoutResponse>((response) => {
        if (callback != null) {
          callback(response);
        }
      }, null);
    }
	}
}
