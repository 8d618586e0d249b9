/*
 * Groups the StatsCollection rows for an ActivityLog. All operations cascade, so recursive saves
 * and deletes carry through to each collection.
 */
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;
using SQLite;

namespace alriNor
{
	public class Stats : OutsideDatabaseObject
	{
		public Stats ()
		{
		}

		[ForeignKey(typeof(ActivityLog))]
		public int ActivityLogId { get; set; }

		[OneToMany(CascadeOperations = CascadeOperation.All)]
		public List<StatsCollection> StatCollections { get; set; }

	}
}
