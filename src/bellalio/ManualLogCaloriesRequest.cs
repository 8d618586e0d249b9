/*
 * Logs a calorie total for one meal on a given day as a JSON POST with source fixed to Core, and
 * returns the stored entry through Execute's callback.
 */
using RestSharp;
using System;
using System.Globalization;

namespace bellalio
{
    public class ManualLogCaloriesRequest : NewPostRequest
    {
        public ManualLogCaloriesRequest(string accessToken, int calories, DateTime date, WebMeal meal)
            : base(accessToken, "/v1/foods/calories", "Bearer")
        {
            this.RequestFormat = DataFormat.Json;
            // The invariant culture keeps the yyyy-MM-dd text independent of the device's culture.
            // meal is sent as its ToString text.
            this.AddBody(new
            {
                date = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                meal = meal.ToString(),
                source = "Core",
                calories = calories
            });
        }

        public void Execute(Action<ManualLogCaloriesResponse> callback)
        {
            Execute<ManualLogCaloriesResponse>(response =>
            {
                if (callback != null)
                {
                    callback(response);
                }
            });
        }
    }
}
