/*
 * Updates a user's profile and plan settings with a hand-built JSON body in a PUT to
 * v1/users/{id}, returning the updated user info. Each field is written only when its value passes
 * a range check. Callers therefore leave a field out by passing an out-of-range value, such as 0,
 * or by keeping the default weight of -1.
 */
namespace bellalio {
  using System;
  using System.Collections.Generic;
  using System.Globalization;

  public class MyFitnessPlanUserRequest : NewPutRequest {
    public MyFitnessPlanUserRequest(string accessToken, string userId, List<string> days,	int minWorkoutLength, int maxWorkoutLength, double targetWeightChange, double goalWeight, UserActivityLevel activityLevel, double weight = -1) :
      base(accessToken,  "v1/users/{id}") {
        if (accessToken == null || accessToken.Length == 0) {
          throw new ArgumentException("access_token cannot be null or empty");
        }

        RequestFormat = RestSharp.DataFormat.Json;
        AddUrlSegment("id", userId);

        string al = string.Empty;
        // veryhigh is spelled "very high". Any activity level not listed here leaves al empty,
        // which omits the key.
        switch(activityLevel) {
        case UserActivityLevel.low:
        case UserActivityLevel.moderate:
        case UserActivityLevel.high:
          al = activityLevel.ToString();
          break;
        case UserActivityLevel.veryhigh:
          al = "very high";
          break;
        }

        string returnString = "{";
        if (days != null && days.Count > 0) { returnString += "\"workout_days\": " + Newtonsoft.Json.JsonConvert.SerializeObject(days) + ","; }
        if (weight > 0) { returnString += "\"weight\": \"" + weight.ToString(CultureInfo.InvariantCulture) + "\","; }
        if (minWorkoutLength > 0) { returnString += "\"preferred_workout_length_min\": " + minWorkoutLength + ","; }
        if (maxWorkoutLength > 0) { returnString += "\"preferred_workout_length_max\": \"" + maxWorkoutLength + "\","; }
        // Sent only for values from -1 to 2 inclusive, so 3 or -1.5 leaves the field out.
        if (targetWeightChange <= 2 && targetWeightChange >= -1) { returnString += "\"target_weight_change\": \"" + targetWeightChange.ToString(CultureInfo.InvariantCulture) + "\","; }
        if (goalWeight > 0) { returnString += "\"goal_weight\": \"" + goalWeight.ToString(CultureInfo.InvariantCulture) + "\","; }
        if (!string.IsNullOrEmpty(al)) { returnString += "\"activity_level\": \"" + al + "\","; }
        // Every added field ends with a comma, so the last character is cut; with no fields the
        // string is just "{" and ends as "{}". For example, min length 30, level low and
        // targetWeightChange 5, with everything else out of range, give
        // {"preferred_workout_length_min": 30,"activity_level": "low"}.
        if (returnString.Length > 1) {
          returnString = returnString.Substring(0, returnString.Length - 1);
        }
        returnString += "}";
        AddParameter("application/json", returnString, RestSharp.ParameterType.RequestBody);
    }

    public void Execute(Action<NewUserInfoGetResponse> callback) {
      Execute<NewUserInfoGetResponse>((response) => {
        if (callback != null) {
          callback(response);
        }
      }, null);
    }
  }
}
