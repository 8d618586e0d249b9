/*
 * Flat view of one feed item as handed to callers of BaseFeedBatchRequest.Execute. It holds the
 * item's user, timestamps, comments and kudos alongside activity, workout, food and user-log
 * fields. ResponseType and IsUserLog tell which group ConvertBatchResponse filled, and the fields
 * of the other groups keep their defaults.
 */
using System;
using System.Collections.Generic;


namespace bellalio {


	public class FeedBatchResponse {
		
		/// <summary>
		/// Comments starts as an empty list so ConvertBatchResponse can add to it directly;
		/// UserKudos has no such default and stays null when no kudos result was read.
		/// </summary>
		public FeedBatchResponse () {
			Comments = new List<Comment> ();
		}

		public FeedItemUser User { get; set; }

		/// <summary>
		/// Reads as Food, the enum's zero value, until set; ConvertBatchResponse sets it for each
		/// item it returns.
		/// </summary>
		public FeedResponseType ResponseType { get; set; }

		public enum FeedResponseType {
			Food,
			Activity,
			/// <summary>
			/// Given to ActivityLog items whose type is sleep in any letter case.
			/// </summary>
			Sleep
		}

		public string FeedId { get; set; }

		public string UserId { get; set; }

		public string RelatedId { get; set; }

		public string RelatedModel { get; set; }

		public string RelatedType { get; set; }

		public DateTime TimeStamp { get; set; }

		public class FeedItemUser {
			public FeedItemUser() {}
			public string id { get; set; }
			public string Username { get; set; }
			public string Firstname { get; set; }
			public string Lastname { get; set; }
			public string  Bio { get; set; }
			public bool Premium { get; set; }
			public bool Private { get; set; }
		}
			
		/// <summary>
		/// Replaced as a whole by the users list of the kudos result.
		/// </summary>
		public List<string> UserKudos { get; set; }

		/// <summary>
		/// Taken from the activity summary's total_calories, the food's calories, or a user log's
		/// value.
		/// </summary>
		public int Calories { get; set; }

		public string ImageUri { get; set; }

		public List<Comment> Comments { get; set; }

		public string WorkoutTitle { get; set; }

		public string WorkoutDescription { get; set; }

		public Dictionary<string, bool> Exists { get; set; }

		public string WorkoutId { get; set; }

		public string ListWorkoutId { get; set; }

		public bool IsRecommendedEquipmentWorkout { get; set; }

		public string WorkoutType { get; set; }

		public string WorkoutOwnerId { get; set; }

		public enum WorkoutTarget {
			Calorie,
			Distance,
			Time,
			None
		}

		/// <summary>
		/// Mapped from the workout result's target_type; reads as Calorie, the zero value, when no
		/// workout result set it.
		/// </summary>
		public WorkoutTarget TargetType { get; set; }

		/// <summary>
		/// Copied from a workout result's target_value; list workout results fill target_value
		/// below but not this.
		/// </summary>
		public long TargetValue { get; set; }

		public DateTime WorkoutCreated { get; set; }

		public List<Object> Media { get; set; }

		public int MovementCount { get; set; }

		public ListWorkoutResponse.ListWorkoutImages LWImages { get; set; }

		public string target_asset { get; set; }

		public class Comment {
			public Comment() {}
			public string UserId { get; set; }
			public string Name { get; set; }
			public string Text { get; set; }
			public DateTime TimeStamp { get; set; }
		}

		public int ActivityDuration { get; set; }

		public string ActivityType { get; set; }

		public DateTime ActivityStart { get; set; }

		public DateTime ActivityEnd { get; set; }

		public string software_number { get; set; }

		public bool Redundant { get; set; }

		public int Meters { get; set; }

		public double ElevationGain { get; set; }

		public int AverageBpm { get; set; }

		public int Steps { get; set; }

		public int MovementsCompleted { get; set; }

		public int MaxBpm { get; set; }

		public ActivityLogSplits Splits { get; set; } // for split information for activity detail
		public double AverageMPS { get; set; }

		public long FoodId { get; set; }

		public long ServingId { get; set; }

		public DateTime Date { get; set; }

		public string Meal { get; set; }

		public string Source { get; set; }

		public int Servings { get; set; }

		public int VitaminA { get; set; }

		public int VitaminC { get; set; }

		public int TransFat { get; set; }

		public int Sugar { get; set; }

		public int Sodium { get; set; }

		public int SaturatedFat { get; set; }

		public int Protein { get; set; }

		public int Potassium { get; set; }

		public int PolyFat { get; set; }

		public int MonoFat { get; set; }

		public string MeasurementDescription { get; set; }

		public string MetricServingAmount { get; set; }

		public string MetricServingUnit { get; set; }

		public string Units { get; set; }

		public string ServingDescription { get; set; }

		public int Iron { get; set; }

		public int Fiber { get; set; }

		public int Fat { get; set; }

		public int Cholesterol { get; set; }

		public int Carbs { get; set; }

		public int Calcium { get; set; }

		public string FoodType { get; set; }

		public string FoodName { get; set; }

		public string BrandName { get; set; }

		/// <summary>
		/// True when the activity has no workout_id, or once a workout or list workout result has
		/// been read.
		/// </summary>
		public bool IsComplete { get; set; }
		/// <summary>
		/// Raw target type: the workout's target_type or the list workout's duration_type.
		/// </summary>
		public string target_type { get; set; }
		/// <summary>
		/// The workout's target_value or the list workout's total_duration.
		/// </summary>
		public double target_value { get; set; }
		public string short_description { get; set; }
		/// <summary>
		/// Set for caloriesConsumed user logs, which otherwise share the Food response type.
		/// </summary>
		public bool IsUserLog { get; set; }
	}
}
