/*
 * Models the JSON news feed response as a list of items, where each item may carry a related food
 * or workout record plus its comments and kudos. Item classifies itself from its own type string.
 * The two indicator strings it uses are also what NewsFeedT0Body asks the server to attach related
 * data for, so the two files must change together. RelatedObj merges the fields of food and
 * workout records into one shape, so fields that don't fit an item's kind stay at their defaults.
 */
using System;
using System.Collections.Generic;

namespace bellalio
{
	public class NewsFeedT0Response : FenrevioResponse
	{
		public NewsFeedT0Response ()
		{
		}

		public List<Item> items { get; set; }

		// The Response's various types:

		public class Item
		{
			/// <summary>
			/// These type values double as the default requireRelated list of the request body, so
			/// changing one changes both how items are classified and what the server is asked to
			/// attach.
			/// </summary>
			public const string FoodItemIndicator   = "caloriesConsumed";
			public const string WorkoutItemIndicator = "distance";

			public enum Type { WorkoutItem, FoodItem, Other };
			/// <summary>
			/// Compares type by exact, case-sensitive match: "distance" gives WorkoutItem, while
			/// "Distance" or "steps" gives Other. Since Equals is called on type, type must not be
			/// null when this is read.
			/// </summary>
			public Type ItemType { get
				{
					if (type.Equals(FoodItemIndicator)) return Type.FoodItem;
					if (type.Equals(WorkoutItemIndicator)) return Type.WorkoutItem;
					return Type.Other;
				}
			}
			
			public int          fromPage     { get; set; }
            public string       userId       { get; set; }
            public string       type         { get; set; }
            public string       typeDetails  { get; set; }
            public int          value        { get; set; }
            public long         startTime    { get; set; }
            public long         endTime      { get; set; }
            public long         duration     { get; set; }
            public string       id           { get; set; }
            public string       relatedID    { get; set; }
            public string       _id          { get; set; }
            public int          __v          { get; set; }
            public string       userName     { get; set; }
            public string       entity       { get; set; }
			public RelatedObj   relatedObj   { get; set; }
			public Comments     comments     { get; set; }
			public List<string> kudos        { get; set; }

			public RelatedObj related { get; set; }
			public string title { get; set; }

		}

		public class RelatedObj
		{
            public RelatedObj() { }

            public string           userId         { get; set; }
		    public int              servingId      { get; set; }
		    public string           meal           { get; set; }
		    public int              foodId         { get; set; }
		    public string           date           { get; set; }
		    public int              servings       { get; set; }
		    public string           timestamp      { get; set; }
		    public int              servingSize    { get; set; }
		    public string           id             { get; set; }
		    public string           workoutId      { get; set; }
		    public int              difficulty     { get; set; }
		    public string           workoutSessionId { get; set; }
		    public string           startTime      { get; set; }
		    public string           endTime        { get; set; }
		    public string           source         { get; set; }
		    public string           _id            { get; set; }
		    public int              __v            { get; set; }
		    public bool             domoInserted   { get; set; }
		    public bool             completed      { get; set; }
		    public bool             finished       { get; set; }
		    public int              calories       { get; set; }
		    public double           avg_hr         { get; set; }
		    public double           min_hr         { get; set; }
		    public double           max_hr         { get; set; }
		    public double           elevation_loss { get; set; }
		    public double           elevation_gain { get; set; }
		    public int              distance       { get; set; }
		    public int              duration       { get; set; }
		    public string           type           { get; set; }
		    public bool             manuallyLogged { get; set; }
		    public List<long>       km_splits      { get; set; }
		    public List<long>       mile_splits	   { get; set; }

		    public bool             imported       { get; set; }

		    /// <summary>
		    /// Reuses the food type of FoodDetailResponse, so a food item in the feed has the same
		    /// shape as the result of a food detail lookup.
		    /// </summary>
		    public FoodDetailResponse.FoodWrapper.Food food { get; set; }
        }

		public class Comments
		{
			public Comments() { }

			/// <summary>
			/// Read apart from the list, and nothing here ties count to comments.Count, so the two
			/// may differ.
			/// </summary>
			public int          count    { get; set; }
			public List<Comment> comments { get; set; }
		}

		public class Comment
		{
			public Comment() { }

			public string userId   { get; set; }
			public string name     { get; set; }
			public string comment  { get; set; }
			public string _id      { get; set; }
			public string time     { get; set; }
		}
	}
}
