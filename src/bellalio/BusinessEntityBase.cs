/*
 * Base for SQLite-stored entities, giving each subclass an auto-incremented integer primary key
 * ID.
 */
using SQLite;

namespace bellalio
{
	public abstract class BusinessEntityBase : IBusinessEntity
	{
		public BusinessEntityBase ()
		{
		}

		[AutoIncrement, PrimaryKey]
		public int ID { get; set; }
	}
}
