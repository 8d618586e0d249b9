/*
 * A typed series of stat values for one Stats row, owning a summary and its values. Both relations
 * cascade, so one recursive call handles Stats, its collections and their values.
 */
using System;
using SQLiteNetExtensions.Attributes;
using SQLite;
using System.Collections.Generic;

namespace alriNor
{
	public class StatsCollection : OutsideDatabaseObject
	{
		public StatsCollection ()
		{
		}
		[ForeignKey(typeof(Stats))]
		public int StatsId { get; set; }
		public string Type { get; set; }

		[OneToOne(CascadeOperations = CascadeOperation.All)]
		public StatsCollectionSummary Summary { get; set; }

		[OneToMany(CascadeOperations = CascadeOperation.All)]
		public List<StatValue> Values { get; set; }
	}
}
