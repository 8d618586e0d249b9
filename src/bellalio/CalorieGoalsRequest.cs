/*
 * Requests calorie burn and intake goals, optionally for a given weight and target weight change,
 * and returns them through Execute's callback.
 */
using System;
using RestSharp;

namespace bellalio
{
    public class CalorieGoalsRequest : NewGetRequest
    {
        public CalorieGoalsRequest(string accessToken, double weight = double.MinValue, double targetWeightChange = double.MinValue)
            : base(accessToken, "/v1/recommendations/calorie_goals", "Bearer")
        {
            // double.MinValue marks an argument as not given. The pair is sent only when both are
            // given, so passing weight alone sends neither; a null callback is skipped.
            if (weight != double.MinValue && targetWeightChange != double.MinValue)
            {
                AddParameter("weight", weight);
                AddParameter("target_weight_change", targetWeightChange);
            }
        }

        /// <summary>
        /// Executes the asynchronous request. The callback will be called when the request
        /// succeeds or fails.
        /// </summary>
        /// <param name="callback">Callback.</param>
        public void Execute(Action<CalorieGoalsResponse> callback)
        {
            Execute<CalorieGoalsResponse>(response =>
            {
                if (callback != null)
                {
                    callback(response);
                }
            });
        }
    }
}
