/*
 * One numeric sample in a StatsCollection, positioned by Offset and reached through
 * StatsCollection.Values.
 */
using SQLiteNetExtensions.Attributes;
using SQLite;

namespace alriNor
{
	public class StatValue : OutsideDatabaseObject
	{
		public StatValue ()
		{
		}
		[ForeignKey(typeof(StatsCollection))]
		public int StatsCollectionId { get; set; }
		public double Offset { get; set; }

		public double Value { get; set; }

		public bool Calculated { get; set; }
	}
}
