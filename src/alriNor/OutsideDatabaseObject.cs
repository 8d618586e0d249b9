/*
 * Base row type supplying the auto-incremented integer primary key _pk.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
namespace alriNor
{
	public class OutsideDatabaseObject
	{
		public OutsideDatabaseObject ()
		{
		}
		[PrimaryKey, AutoIncrement]
		public int _pk { get; set; }

	}
}
