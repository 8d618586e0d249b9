/*
 * Fetches the daily goals for the holder of an access token from v1/daily_goal and sorts each goal
 * type string into one of three categories. A caller either uses a static GetDailyGoals helper,
 * which builds the request and runs it, or builds a NewDailyGoalsRequest and calls Execute. The
 * overload chosen decides whether the JSON is read as a list of category groups or as a single
 * group. Each group holds a category name and its NewDailyGoalThing items, and CategoryForType
 * maps the NewDailyGoalType constants onto the category constants.
 */
using System;
using System.Collections.Generic;
using RestSharp;
using Newtonsoft.Json;

namespace bellalio
{
	public class NewDailyGoalsRequest : NewGetRequest
	{
		public NewDailyGoalsRequest (string accessToken) : 
			base(accessToken, "v1/daily_goal", "Bearer")
		{
			// The check runs after the base constructor has already received the token; a null or
			// empty token throws ArgumentException.
			if (string.IsNullOrEmpty (accessToken)) {
				throw new ArgumentException("accessToken cannot be null");
			}
			RequestFormat = DataFormat.Json;
		}

		public static void GetDailyGoals(string accessToken, Action<List<NewDailyGoalsResponse>> callback) {
			NewDailyGoalsRequest req = new NewDailyGoalsRequest (accessToken);
			req.Execute (callback);
		}

		/// <summary>
		/// A null callback still sends the request, and the parsed result is then dropped.
		/// </summary>
		public void Execute(Action<List<NewDailyGoalsResponse>> callback) {
			Execute<List<NewDailyGoalsResponse>> (
				(response) => {
					if(callback != null) {
						callback (response);
					}
				},null
			);
		}

		public static void GetDailyGoals(string accessToken, Action<NewDailyGoalsResponse> callback) {
			NewDailyGoalsRequest req = new NewDailyGoalsRequest (accessToken);
			req.Execute (callback);
		}

		public void Execute(Action<NewDailyGoalsResponse> callback) {
			Execute<NewDailyGoalsResponse> (
				(response) => {
					if(callback != null) {
						callback (response);
					}
				},null
			);
		}
	}

	public class NewDailyGoalThing
	{
		public string type {get; set;}
		public double target {get; set;}
		public double current {get; set;}

		public NewDailyGoalThing ()
		{
		}
	}

	public class NewDailyGoalCategory
	{
		public const string ACTIVITY = "activity";
		public const string NUTRITION = "nutrition";
		public const string SLEEP = "sleep";

		/// <summary>
		/// Any type not listed, including null or an unknown string, falls to the default and
		/// counts as activity: "net_calories" gives "nutrition", while "swim" gives "activity".
		/// </summary>
		public static string CategoryForType(string type) {
			switch (type) {
			case NewDailyGoalType.CALORIES_BURNED:
				return ACTIVITY;
			case NewDailyGoalType.STEPS:
				return ACTIVITY;
			case NewDailyGoalType.METERS:
				return ACTIVITY;
			case NewDailyGoalType.ELEVATION_GAIN:
				return ACTIVITY;
			case NewDailyGoalType.AVERAGE_WATTS:
				return ACTIVITY;
			case NewDailyGoalType.AVERAGE_SPEED:
				return ACTIVITY;
			case NewDailyGoalType.TIME:
				return ACTIVITY;
			case NewDailyGoalType.AVERAGE_PACE:
				return ACTIVITY;
			case NewDailyGoalType.WORKOUT_CALORIE_BURN:
				return ACTIVITY;
			case NewDailyGoalType.HEART_RATE:
				return ACTIVITY;


			case NewDailyGoalType.CALORIES_CONSUMED:
				return NUTRITION;
			case NewDailyGoalType.NET_CALORIES:
				return NUTRITION;

			case NewDailyGoalType.SLEEP_TIME:
				return SLEEP;
			default:
				return ACTIVITY;
			}
		}
	}

	public class NewDailyGoalType
	{
		public const string CALORIES_BURNED = "calories_burned";
		public const string STEPS = "steps";
		public const string METERS = "meters";
		public const string ELEVATION_GAIN = "elevation_gain";
		public const string AVERAGE_WATTS = "average_watts";
		public const string AVERAGE_SPEED = "average_speed";
		public const string TIME = "time";
		public const string AVERAGE_PACE = "average_pace";
		public const string WORKOUT_CALORIE_BURN = "workout_calorie_burn";
		public const string HEART_RATE = "heart_rate";
		public const string CALORIES_CONSUMED = "calories_consumed";
		public const string NET_CALORIES = "net_calories";
		public const string SLEEP_TIME = "sleep_time";
	}

	public class NewDailyGoalsResponse
	{
		public string category {get; set;}
		public List<NewDailyGoalThing> goals {get; set;}
	}
}
