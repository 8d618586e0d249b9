/*
 * Models the activity-history reply as a list of Items. Each Item has a type string, timing,
 * value, comments and two RelatedObj references. RelatedObj puts food-log fields, including a
 * nested FoodDetailResponse food, and workout fields such as heart rate, elevation and splits into
 * one class. One type can therefore deserialize either kind of related entry, with the other
 * kind's fields left at defaults. The Item type constants are shared with ProfileHistoryBody,
 * which sends them as requireRelated.
 */
using System;
using System.Collections.Generic;

namespace bellalio
{
	public class ProfileHistoryResponse: FenrevioResponse
	{
		public ProfileHistoryResponse()
		{
		}

		public List<Item> items { get; set; }

		public class Item
		{
			/// <summary>
			/// Compared against type by ItemType and sent in requireRelated by
			/// ProfileHistoryBody.Options, so changing a value affects both the request and the
			/// classification.
			/// </summary>
			public const string FoodItemIndicator = "caloriesConsumed";
			public const string WorkoutItemIndicator = "distance";
			public enum Type
			{
				WorkoutItem,
				FoodItem,
				Other
			}

			public Item()
			{
			}

			/// <summary>
			/// Derived on each read from type with case-sensitive Equals. "caloriesConsumed" gives
			/// FoodItem, "distance" gives WorkoutItem, and anything else, such as "Distance" or
			/// "steps", gives Other. type must be set, because Equals is called on it.
			/// </summary>
			public Type ItemType
			{
				get
				{
					if (type.Equals (FoodItemIndicator))
						return Type.FoodItem;
					if (type.Equals (WorkoutItemIndicator))
						return Type.WorkoutItem;
					return Type.Other;
				}
			}

			public int fromPage { get; set; }

			public string userId { get; set; }

			public string type { get; set; }

			public string typeDetails { get; set; }

			public int value { get; set; }

			public long startTime { get; set; }

			public long endTime { get; set; }

			public long duration { get; set; }

			public string id { get; set; }

			public string relatedID { get; set; }

			public string _id { get; set; }

			public int __v { get; set; }

			public string userName { get; set; }

			public string entity { get; set; }

			/// <summary>
			/// relatedObj and related share the RelatedObj type and are filled independently.
			/// </summary>
			public RelatedObj relatedObj { get; set; }

			public Comments comments { get; set; }

			public RelatedObj related { get; set; }

			public string title { get; set; }
		}

		public class RelatedObj
		{
			public RelatedObj()
			{
			}

			public string userId { get; set; }

			public int servingId { get; set; }

			public string meal { get; set; }

			public int foodId { get; set; }

			public string date { get; set; }

			public int servings { get; set; }

			public string timestamp { get; set; }

			public int servingSize { get; set; }

			public string id { get; set; }

			public string workoutId { get; set; }

			public int difficulty { get; set; }

			public string workoutSessionId { get; set; }

			/// <summary>
			/// Here the start and end times are strings, while Item keeps its own as longs.
			/// </summary>
			public string startTime { get; set; }

			public string endTime { get; set; }

			public string source { get; set; }

			public string _id { get; set; }

			public int __v { get; set; }

			public bool domoInserted { get; set; }

			public bool completed { get; set; }

			public bool finished { get; set; }

			public int kudos { get; set; }

			public bool user_kudo { get; set; }

 			public int calories { get; set; }

			public double avg_hr { get; set; }

			public double min_hr { get; set; }

			public double max_hr { get; set; }

			public double elevation_loss { get; set; }

			public double elevation_gain { get; set; }

			public int distance { get; set; }

			public int duration { get; set; }

			public string type { get; set; }

			public bool manuallyLogged { get; set; }

			public bool imported { get; set; }

			public List<long> splits { get; set; }

			public FoodDetailResponse.FoodWrapper.Food food { get; set; }
		}

		public class Comments
		{
			public Comments()
			{
			}

 			public int count { get; set; }

			public List<Comment> comments { get; set; }
		}

		public class Comment
		{
			public Comment()
			{
			}

 			public string userId { get; set; }

			public string name { get; set; }

			public string comment { get; set; }

			public string _id { get; set; }

			public string time { get; set; }
		}
	}
}
