/*
 * Drives a four-row filter list: a TIME INTERVAL header followed by Day, Week and Month options
 * whose row indices match the Cells enum. Check marks come from comparing the current filter
 * string returned by the callbacks. Tapping an option asks the callbacks to change the grouping
 * duration.
 */
using bellalio;

namespace FitnessBandCore
{
	public class StatsFilterListProvider
	{
		public enum Cells
		{
			TimeInterval,
			Day,
			Week,
			Month
		}

		public StatsFilterListCallbacks _callbacks;

		public StatsFilterListProvider (StatsFilterListCallbacks callbacks)
		{
			_callbacks = callbacks;
		}

		public int GetRowCount(int section)
		{
			return 4;
		}

		public int GetSectionCount()
		{
			return 1;
		}


		public string GetSectionHeaderText(int section)
		{
			return string.Empty;
		}

		public string GetSectionFooterText(int section)
		{
			return string.Empty;
		}

		/// <summary>
		/// Rows outside 0 to 3 fall through to an empty label.
		/// </summary>
		public string GetTextForRow(int row)
		{
			var retVal = string.Empty;
			switch (row) {
			case (int)Cells.TimeInterval:
				retVal = Vernacular.Catalog.GetString("TIME INTERVAL:");
				break;
			case (int)Cells.Day:
				retVal = Vernacular.Catalog.GetString("Day");
				break;

			case (int)Cells.Week:
				retVal =  Vernacular.Catalog.GetString("Week");
				break;

			case (int)Cells.Month:
				retVal = Vernacular.Catalog.GetString("Month");
				break;
			}
			return retVal;
		}

		/// <summary>
		/// The header row and out-of-range rows are never checked; for example row 2 is checked
		/// when the current filter is GROUP_BY_WEEK.
		/// </summary>
		public bool GetCheckedStatusForRow(int row)
		{
			var retVal = false;
			switch (row) {
			case (int)Cells.Day:
				retVal = (_callbacks.GetCurrentFilter () == "GROUP_BY_DAY");
				break;

			case (int)Cells.Week:
				retVal = (_callbacks.GetCurrentFilter () == "GROUP_BY_WEEK");
				break;

			case (int)Cells.Month:
				retVal = (_callbacks.GetCurrentFilter () == "GROUP_BY_MONTH");
				break;
			}
			return retVal;
		}

		public bool IsHeaderCell(int row)
		{
			var retVal = false;
			switch (row) {
			case (int)Cells.TimeInterval:
				retVal = true;
				break;
			}
			return retVal;
		}

		/// <summary>
		/// Tapping the header or an unknown row calls nothing.
		/// </summary>
		public void ToggleFilterForRow(int row)
		{
			switch (row) {
			case (int)Cells.Day:
				_callbacks.ChangeFilter (StatsDuration.Day);
				break;

			case (int)Cells.Week:
				_callbacks.ChangeFilter (StatsDuration.Week);
				break;

			case (int)Cells.Month:
				_callbacks.ChangeFilter (StatsDuration.Month);
				break;
			}
		}
	}

}
