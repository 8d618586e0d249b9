/*
 * Holds the two choices that narrow a leaderboard, a stat category and a day window, and turns
 * each one into a localized label for display.
 */
namespace FitnessBandCore
{
	public class LeaderboardFilter
	{
		#region LeaderboardFilterCategory
		/// <summary>
		/// The model matches each category to a record category string when it filters entries.
		/// </summary>
		public enum Category
		{
			MOST_STEPS,
			MOST_DISTANCE,
			MOST_CAL_BURNED,
			MOST_CAL_LOGGED
		}
		#endregion

		#region LeaderboardFilterDayWindow
		/// <summary>
		/// The day window allows you to filter on only the present day, or all time.
		/// </summary>
		public enum Window
		{
			DAILY,
			ALLTIME
		}
		#endregion

		public LeaderboardFilter(Window w, Category c)
		{
			window = w;
			category = c;
		}

		#region Properties
		/// <summary>
		/// Both properties are settable, and other classes change a shared filter in place instead
		/// of replacing it.
		/// </summary>
		public Window window
		{
			get;
			set;
		}
			
		public Category category
		{
			get;
			set;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Any category value outside the four cases yields an empty string.
		/// </summary>
		public string CategoryString()
		{
			var cat = string.Empty;

			switch (category) {
			case Category.MOST_CAL_BURNED:
				cat = Vernacular.Catalog.GetString ("Most Calories Burned");
				break;
			case Category.MOST_CAL_LOGGED:
				cat = Vernacular.Catalog.GetString ("Most Calories Logged");
				break;
			case Category.MOST_STEPS:
                cat = Vernacular.Catalog.GetString("Most Steps");
				break;
			case Category.MOST_DISTANCE:
				cat = Vernacular.Catalog.GetString ("Most Distance");
				break;
			}

			return cat;

		}

		/// <summary>
		/// A window value other than the two listed yields an empty string.
		/// </summary>
		public string WindowString()
		{
			var win = string.Empty;

			switch (window) {
			case LeaderboardFilter.Window.DAILY:
				win = Vernacular.Catalog.GetString ("Daily");
				break;
			case LeaderboardFilter.Window.ALLTIME:
				win = Vernacular.Catalog.GetString ("All-Time");
				break;
			}
			return win;
		}
		#endregion
	}
}
