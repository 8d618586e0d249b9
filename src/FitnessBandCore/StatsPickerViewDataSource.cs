/*
 * Fixed stats picker dimensions: two columns and five rows.
 */
namespace FitnessBandCore
{
	public class StatsPickerViewDataSource
	{
		public const int COLUMN_COUNT = 2;
		public const int ROW_COUNT = 5;
	}
}
