/*
 * Fetches an activity tip with a Bearer token from /v1/recommendations/activity and passes the
 * parsed tip to the callback; a null callback is skipped.
 */
namespace bellalio {
  using System;

  public class ActivityRecommendationRequest : NewGetRequest {
    public ActivityRecommendationRequest(String accessToken) :
    base(accessToken, "/v1/recommendations/activity", "Bearer") {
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
