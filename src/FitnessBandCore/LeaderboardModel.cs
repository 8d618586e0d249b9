/*
 * Keeps the full set of leaderboard entries and a filtered, sorted view of them chosen by a
 * LeaderboardFilter. Each ChangeFilter overload ends in the one that takes a filter. That overload
 * maps the window to "daily" or "alltime" and the category to a record category string, then
 * rebuilds FilteredLeaderBoardItems. The category and window overloads change the current Filter
 * object in place, so the constructor must run first to set it.
 */
using System.Collections.Generic;
using System.Linq;

using Android.Content.Res;
using bellalio;

namespace FitnessBandCore
{
	public class LeaderboardModel
	{
		public LeaderboardFilter Filter;

		#region Properties
		public List<LeaderBoardItem> FilteredLeaderBoardItems
		{
			get;
			set;
		}

		public List<LeaderBoardItem> AllLeaderBoardItems
		{
			get;
			set;
		}

		public string UserId
		{
			get;
			set;
		}
		#endregion

		#region Constructors
		public LeaderboardModel(string currentUser, List<LeaderBoardItem> leaderboard, LeaderboardFilter filter)
		{
			UserId = currentUser;
			AllLeaderBoardItems = leaderboard;
			ChangeFilter(filter);
		}
		#endregion

		#region Private Methods
		private void SetPeopleToFilteredContent(string recordType, string recordCategory)
		{
			// Keeps only entries that match both strings, with the highest Total first.
			FilteredLeaderBoardItems
				= AllLeaderBoardItems.Where(i => i.RecordType == recordType && i.RecordCategory == recordCategory).OrderByDescending(i => i.Total).ToList();
		}
		#endregion

		#region Public Methods
		public void ChangeFilter(LeaderboardFilter filter)
		{
			Filter = filter;
			// Any window other than DAILY maps to "alltime".
			var recordType = filter.window == LeaderboardFilter.Window.DAILY ? "daily" : "alltime";

			switch (filter.category)
			{
				case LeaderboardFilter.Category.MOST_STEPS:
					SetPeopleToFilteredContent(recordType, "steps");
					break;

				case LeaderboardFilter.Category.MOST_DISTANCE:
					SetPeopleToFilteredContent(recordType, "meters");
					break;

				case LeaderboardFilter.Category.MOST_CAL_BURNED:
					SetPeopleToFilteredContent(recordType, "calories_burned");
					break;

				case LeaderboardFilter.Category.MOST_CAL_LOGGED:
					SetPeopleToFilteredContent(recordType, "calories_consumed");
					break;
			}
		}

		public void ChangeFilter(LeaderboardFilter.Category category)
		{
			Filter.category = category;
			ChangeFilter(Filter);
		}

		public void ChangeFilter(LeaderboardFilter.Window window)
		{
			Filter.window = window;
			ChangeFilter(Filter);
		}

		public LeaderBoardItem FindUser(string id)
		{
			// Searches only the filtered entries and returns null when the id is not among them.
			return FilteredLeaderBoardItems.FirstOrDefault(li => li.UserId == id);
		}

		#endregion
	}
}
