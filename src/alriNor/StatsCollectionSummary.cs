/*
 * Holds the average, maximum, minimum and time span of one StatsCollection, linked back by
 * StatsCollectionId and reached as StatsCollection.Summary.
 */
using SQLiteNetExtensions.Attributes;
using SQLite;
namespace alriNor
{
	public class StatsCollectionSummary : OutsideDatabaseObject
	{
		public StatsCollectionSummary ()
		{
		}
		[ForeignKey(typeof(StatsCollection))]
		public int StatsCollectionId { get; set; }
		public double Average { get; set; }

		public double EndTime { get; set; }

		public double Max { get; set; }

		public double Min { get; set; }

		public double StartTime { get; set; }

	}
}
