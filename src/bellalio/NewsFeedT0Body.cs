/*
 * Builds the options body of a news feed request, with paging, a time range and a user filter. The
 * filter starts empty, and related data is required by default for food and workout items.
 */
using System.Collections.Generic;

namespace bellalio 
{
	public class NewsFeedT0Body {
		public Options options = new Options ();

		public NewsFeedT0Body () 
		{
		}

		public class Options {
			public List<string> filter;
			public List<string> requireRelated;

			public Options () 
			{
				filter = new List<string>();
				requireRelated = new List<string>() {NewsFeedT0Response.Item.FoodItemIndicator, NewsFeedT0Response.Item.WorkoutItemIndicator};
			}

			public bool unique 		{get; set;}
      public string userId		{get; set;}
			public long startTime		{get; set;}
			public long endTime 		{get; set;}
			public int page 		{get; set;}
			public int pageSize 		{get; set;}
		}

    }
}
