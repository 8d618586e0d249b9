/*
 * Drives a one-section, eight-row list for choosing leaderboard filters. Row positions are fixed:
 * rows 0 and 3 are headers, rows 1 and 2 pick the day window, and rows 4 to 7 pick the stat
 * category. Check marks are read from the model's current filter. A tap notifies the callbacks and
 * then writes the choice into that same filter object.
 */
using Android.Content.Res;

namespace FitnessBandCore
{
	public class LeaderboardFilterListProvider
	{
		/// <summary>
		/// Values are declared in row order, so each one's numeric value equals its row index,
		/// although the methods below switch on raw row numbers.
		/// </summary>
		public enum Cells
		{
			TimeInterval,
			Daily,
			AllTime,
			StatTypes,
			MostSteps,
			MostDistance,
			MostCaloriesBurned,
			MostCaloriesLogged
		}

		public LeaderboardModel _model;
		public LeaderboardFilterListCallbacks _callbacks;

		public LeaderboardFilterListProvider (LeaderboardModel model, LeaderboardFilterListCallbacks callbacks) {
			_model = model;
			_callbacks = callbacks;
		}

		#region Public Methods
		/// <summary>
		/// The section argument is ignored, and the list always has eight rows.
		/// </summary>
		public int GetRowCount(int section) {
		    return 8;
		}

		public int GetSectionCount() {
		    return 1;
		}

		public string GetSectionHeaderText(int section) {
			return string.Empty;
		}

		public string GetSectionFooterText(int section) {
			return string.Empty;
		}

		/// <summary>
		/// Rows outside 0 to 7 get an empty label.
		/// </summary>
		public string GetTextForRow (int row) {
			var label = string.Empty;

			switch (row) {
			case 0:
				label = Vernacular.Catalog.GetString("TIME INTERVAL:");
				break;
			case 1:
				label = Vernacular.Catalog.GetString("Daily");
				break;
			case 2:
				label = Vernacular.Catalog.GetString("All-Time");
				break;

			case 3:
				label = Vernacular.Catalog.GetString("STAT TYPES:");
				break;

			case 4:
				label = Vernacular.Catalog.GetString("Most Steps");
				break;
			case 5:
				label = Vernacular.Catalog.GetString("Most Distance");
				break;
			case 6:
				label = Vernacular.Catalog.GetString("Most Calories Burned");
				break;
			case 7:
				label = Vernacular.Catalog.GetString("Most Calories Logged");
				break;
			default:
				break;
			}

			return label;
		}

		/// <summary>
		/// Within each group exactly one row is checked, because the window and the category each
		/// hold a single value; header rows and unknown rows are never checked.
		/// </summary>
		public bool GetCheckedStatusForRow (int row) {
			var isChecked = false;

			switch (row) {
			case 1:
				isChecked = _model.Filter.window == LeaderboardFilter.Window.DAILY;
				break;
			case 2:
				isChecked = _model.Filter.window == LeaderboardFilter.Window.ALLTIME;
				break;
			case 4:
				isChecked = _model.Filter.category == LeaderboardFilter.Category.MOST_STEPS;
				break;
			case 5:
				isChecked = _model.Filter.category == LeaderboardFilter.Category.MOST_DISTANCE;
				break;
			case 6:
				isChecked = _model.Filter.category == LeaderboardFilter.Category.MOST_CAL_BURNED;
				break;
			case 7:
				isChecked = _model.Filter.category == LeaderboardFilter.Category.MOST_CAL_LOGGED;
				break;
			default:
				break;
			}

			return isChecked;
		}

		/// <summary>
		/// Only rows 0 and 3 are headers.
		/// </summary>
		public bool IsHeaderCell (int row) {
			bool result = false;
			switch (row) {
			case 0:
			case 3:
				result = true;
				break;
			default:
				break;
			}
			return result;
		}

		/// <summary>
		/// Each case calls the callback with the new value before storing it on _model.Filter, and
		/// header or out-of-range rows do nothing. Storing the value alone does not recompute the
		/// model's filtered list, which only its ChangeFilter methods do.
		/// </summary>
		public void ToggleFilterForRow(int row)
		{
			switch (row)
			{
			case 1:
				_callbacks.ChangeFilter(LeaderboardFilter.Window.DAILY);
				_model.Filter.window = LeaderboardFilter.Window.DAILY;
				break;
			case 2:
				_callbacks.ChangeFilter(LeaderboardFilter.Window.ALLTIME);
				_model.Filter.window = LeaderboardFilter.Window.ALLTIME;
				break;
			case 4:
				_callbacks.ChangeFilter(LeaderboardFilter.Category.MOST_STEPS);
				_model.Filter.category = LeaderboardFilter.Category.MOST_STEPS;
				break;
			case 5:
				_callbacks.ChangeFilter(LeaderboardFilter.Category.MOST_DISTANCE);
				_model.Filter.category = LeaderboardFilter.Category.MOST_DISTANCE;
				break;
			case 6:
				_callbacks.ChangeFilter(LeaderboardFilter.Category.MOST_CAL_BURNED);
				_model.Filter.category = LeaderboardFilter.Category.MOST_CAL_BURNED;
				break;
			case 7:
				_callbacks.ChangeFilter(LeaderboardFilter.Category.MOST_CAL_LOGGED);
				_model.Filter.category = LeaderboardFilter.Category.MOST_CAL_LOGGED;
				break;
			default:
				break;
			}
		}
		#endregion
	}
}
