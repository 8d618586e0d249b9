/*
 * Models a workout leaderboard result: one user's position, name, image and duration at the top
 * level, plus a list of LeaderboardEntry rows with the same fields except position.
 */
using System;
using System.Collections.Generic;

namespace bellalio
{
	public class NewLeaderboardResponse : FenrevioResponse
	{
		public NewLeaderboardResponse()
		{
		}

		#region Properties

		public String id { get; set; }
		public int position { get; set; }
		public String firstname { get; set; }
		public String lastname { get; set; }
		public String image_url { get; set; }
		public long duration { get; set; }

		public List<LeaderboardEntry> Leaderboard { get; set;}

		#endregion
	}

	/// <summary>
	/// One leaderboard row.
	/// </summary>
	public class LeaderboardEntry
	{
		public LeaderboardEntry()
		{
		}

		#region properties

		public String id { get; set; }
		public String firstname { get; set; }
		public String lastname { get; set; }
		public String image_url { get; set; }
		public long duration { get; set; }
		#endregion
	}
}
