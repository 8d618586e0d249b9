/*
 * Describes the reply to the feed batch request as classes shaped for JSON deserialization, one
 * set per nesting level. The root is a list of top-level results, each holding the page's feed
 * items in res.body and a nested list of ActivityLogRequest results, which in turn nest
 * NestedActivityLogRequest results. Each level's body class combines the fields of every kind of
 * result that can appear at that level. The request code picks the fields that fit each result,
 * and the rest stay at their defaults.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace bellalio {
	/// <summary>
	/// Deriving from List lets the reply's top-level JSON array map straight onto this type;
	/// BaseFeedBatchRequest reads only element 0.
	/// </summary>
	public class BaseFeedBatchResponse : List<BaseFeedBatchResponse.FeedItemRequest> {
		public BaseFeedBatchResponse () {}

		public class FeedItemRequest {
			public FeedItemRequest() {}

			public String method { get; set; }
			public String url { get; set; }
			/// <summary>
			/// First-level results for users, activity logs, foods and user logs, told apart by
			/// their url.
			/// </summary>
			public List<ActivityLogRequest> nested { get; set; }
			public FeedItemResponse res { get; set; }
		}

		public class FeedItemResponse {
			public FeedItemResponse(){}

			public int code { get; set; }
			/// <summary>
			/// The feed items of the requested page.
			/// </summary>
			public List<FeedItemBody> body { get; set; }
		}

		public class FeedItemBody {
			public FeedItemBody() {}

			public string id { get; set; } // this is the feed id... could be food, etc.
			public string user { get; set; } // this is user id here
			public string related_id { get; set; }
			public string related_model { get; set; }
			public string type { get; set; }
			/// <summary>
			/// Passed to DateTimeUtils.UnixTimeMilliToDateTime and then ToLocalTime by the request
			/// code.
			/// </summary>
			public long time { get; set; }
		}


		/// <summary>
		/// One first-level result. Its body is a single object, and its own nested list holds the
		/// comments, kudos, workout and list workout results.
		/// </summary>
		public class ActivityLogRequest {
			public ActivityLogRequest() {}

			public String method { get; set; }
			public String url { get; set; }
			public List<NestedActivityLogRequest> nested { get; set; }
			public ActivityLogResponse res { get; set; }
		}

		public class ActivityLogResponse {
			public ActivityLogResponse() {}

			public int code { get; set; }
			public ActivityLogBody body { get; set; }
		}

		/// <summary>
		/// Shared body for user, activity log, food and user log results; the request code chooses
		/// which fields to read from the model the feed item names.
		/// </summary>
		public class ActivityLogBody {
			public ActivityLogBody() {}

			public string id { get; set; }
			public string user_id { get; set; }
			public string username { get; set; }
			public string firstname { get; set; }
			public string lastname { get; set; }
			public string bio { get; set; }
			public bool premium { get; set; }
			/// <summary>
			/// Named Private because private is a C# keyword; Newtonsoft's default case-insensitive
			/// name matching still maps the JSON key to it.
			/// </summary>
			public bool Private { get; set; }

			public int duration { get; set; }
			public string type { get; set; }
			public long start { get; set; }
			public long end { get; set; }
			public string workout_id { get; set; }
			public string list_workout_id { get; set; }
			public ActivityLogSummary summary { get; set; }
			public Object software_number { get; set; }
			public bool redundant { get; set; }

			// the following is only included in a FOOD feed body
			public long food_id { get; set; }
			public long serving_id { get; set; }
			/// <summary>
			/// Text that the request code parses with DateTime.Parse.
			/// </summary>
			public string date { get; set; }
			public string meal { get; set; }
			public string source { get; set; }
			public int servings { get; set; }
			public long timestamp { get; set; }
			public int vitamin_a { get; set; }
			public int vitamin_c { get; set; }
			public int trans_fat { get; set; }
			public int sugar { get; set; }
			public int sodium { get; set; }
			public int saturated_fat { get; set; }
			public int protein { get; set; }
			public int potassium { get; set; }
			public int polyunsaturated_fat { get; set; }
			public int monounsaturated_fat { get; set; }
			public string measurement_description { get; set; }
			public string metric_serving_amount { get; set; }
			public string metric_serving_unit { get; set; }
			public string number_of_units { get; set; }
			public string serving_description { get; set; }
			public int iron { get; set; }
			public int fiber { get; set; }
			public int fat { get; set; }
			public int cholesterol { get; set; }
			public int carbohydrates { get; set; }
			public int calories { get; set; }
			public int calcium { get; set; }
			public string image_url { get; set; }
			public string food_type { get; set; }
			public string food_name { get; set; }
			public string brand_name { get; set; }

			// user log fields
			public long time { get; set; }
			public int value { get; set; }
			public string related_id { get; set; }
		}

		public class ActivityLogSummary {
			public ActivityLogSummary() {}
			public int total_calories { get; set; }
			public int total_meters { get; set; }
			public double total_elevation_gain { get; set; }
			public int average_bpm { get; set; }
			public int max_bpm { get; set; }
			public int total_steps { get; set; }
			public int total_movements { get; set; }
			public ActivityLogSplits splits { get; set; } // for split information for activity detail
		}

		public class NestedActivityLogRequest {
			public NestedActivityLogRequest() {}

			public String method { get; set; }
			public String url { get; set; }
			public NestedActivityLogResponse res { get; set; }
			public List<Object> nested { get; set; }
		}

		public class NestedActivityLogResponse {
			public NestedActivityLogResponse(){}
			/// <summary>
			/// The request code skips any result with err set.
			/// </summary>
			public bool err { get; set; }
			public int code { get; set; }
			/// <summary>
			/// body is read through ObjectToArrayConverter. The request code iterates every entry
			/// for comments but reads kudos, workout and list workout results through body[0].
			/// </summary>
			[JsonProperty]
			[JsonConverter(typeof(ObjectToArrayConverter<BaseFeedBatchResponse.NestedActivityLogBody>))]
			public List<NestedActivityLogBody> body { get; set; }
		}

		/// <summary>
		/// Combined body for comments, kudos, workouts and list workouts; which part is filled
		/// depends on the url of the enclosing result.
		/// </summary>
		public class NestedActivityLogBody {
			public NestedActivityLogBody() {}

			public string code { get; set; }
			public string message { get; set; }
			public string id { get; set; }
			public string related_id { get; set; }
			public string related_model { get; set; }

			// this section is only used on kudos
			public List<string> users { get; set; }

			// this section is for list workout
			public string title { get; set; }
			public string description { get; set; }
			public string type { get; set; }
		
			// this section is for workout
			public string owner_id { get; set; }
			public string image_uri { get; set; }
			public string target_type { get; set; }
			public long target_value { get; set; }
			public long created { get; set; }
			public List<Object> media { get; set; }
			public Dictionary<string, bool> _exists { get; set; }

			// List workout
			public List<ListWorkoutResponse.Movement> movements { get; set; }
			public string short_description { get; set; }
			public string thumbnail_url { get; set; }

			public ListWorkoutResponse.ListWorkoutImages images { get; set; }
			public int heart_rate { get; set; }
			public string duration_type { get; set; }
			public string target_asset { get; set; }
			public List<string> target_areas { get; set; }
			public int total_duration { get; set; }
			public string fitness_goal { get; set; }
			public string fitness_level { get; set; }
			public int calorie_estimate { get; set; }

			// this section is used for comments
			public string user_id { get; set; }
			public string name { get; set; }
			public string text { get; set; }
			public long time { get; set; }
		}
	}
}
