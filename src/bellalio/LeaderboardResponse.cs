/*
 * Holds the deserialized leaderboard, with all-time and daily sections. Each section lists entries
 * for four categories, and each entry has its totals and update time as strings.
 */
using System.Collections.Generic;

namespace bellalio
{
	public class LeaderboardResponse: FenrevioResponse
	{
		public LeaderboardResponse()
		{
		}

		public Categories allTime { get; set;}

		public Categories daily { get; set;}

		public class Categories
		{
			public List<Information> caloriesConsumed { get; set;}

			public List<Information> steps { get; set;}

			public List<Information> caloriesBurned { get; set;}

			public List<Information> meters { get; set;}
		}

		public class Information
		{
			public string _id { get; set;}

			public string total { get; set;}

			public string lastUpdated { get; set;}

			public string name { get; set;}
		}
	}
}
