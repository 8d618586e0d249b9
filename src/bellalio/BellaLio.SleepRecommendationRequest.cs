/*
 * Fetches a sleep tip with a Bearer token from /v1/recommendations/sleep and passes the parsed tip
 * to the callback; a null callback is skipped.
 */
namespace bellalio {
  using System;

  public class SleepRecommendationRequest : NewGetRequest {
    public SleepRecommendationRequest(String accessToken) :
    base(accessToken, "/v1/recommendations/sleep", "Bearer") {
    }
    public void Execute(Action<TipRecommendationResponse> callback) {
      Execute<TipRecommendationResponse>((response) => {
        if (callback != null) {
          callback(response);
        }
      }, null);
    }
  }
}
