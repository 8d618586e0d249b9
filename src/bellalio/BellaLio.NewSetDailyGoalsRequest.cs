/*
 * Sends the user's daily goals as a JSON array in a PUT to v1/daily_goal and hands the typed list
 * reply to the callback. A null callback lets the request run with its reply dropped.
 */
namespace bellalio {
  using System;
  using System.Collections.Generic;

  public class SetDailyGoalsRequest : NewPutRequest {
    public SetDailyGoalsRequest(String accessToken, List<NewDailyGoal> goals) :
      base(accessToken, "v1/daily_goal") {

      RequestFormat = RestSharp.DataFormat.Json;
      AddBody(goals);
    }
    public void Execute(Action<List<NewDailyGoalsResponse>> callback) {
      Execute<List<NewDailyGoalsResponse>>((response) => {
        if (callback != null) {
          callback(response);
        }
      }, null);
    }
  }
}
