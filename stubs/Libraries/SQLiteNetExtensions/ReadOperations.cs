// Stands in for SQLiteNetExtensions' read extension methods (GetWithChildren), over sqlite-net.
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
	public static class ReadOperations
	{
		// The row with the primary key, with its relationship properties filled from the child tables;
		// recursive also fills the children's own relationships along those that cascade reads.
		public static T GetWithChildren<T> (this SQLiteConnection conn, object pk, bool recursive = false) where T : new()
		{
			var element = conn.Get<T> (pk);
			GetChildren (conn, element, recursive);
			return element;
		}

		static void GetChildren (SQLiteConnection conn, object element, bool recursive)
		{
			var key = Relationship.PrimaryKey (conn, element);
			foreach (var relationship in Relationship.Of (element.GetType ())) {
				var children = relationship.Rows (conn, key);
				if (recursive && relationship.Cascades (CascadeOperation.CascadeRead)) {
					foreach (var child in children)
						GetChildren (conn, child, true);
				}
				relationship.SetChildren (element, children);
			}
		}
	}
}
