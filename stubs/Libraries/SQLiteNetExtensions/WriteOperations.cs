// Stands in for SQLiteNetExtensions' write extension methods (InsertOrReplaceWithChildren,
// UpdateWithChildren, Delete with children), over sqlite-net.
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
	public static class WriteOperations
	{
		// Stores the element (a new row when its auto-increment key is still unset, else insert-or-replace)
		// and writes its key into its children's foreign keys. recursive also stores the children, and
		// theirs, along the relationships that cascade inserts; otherwise only stored children are linked.
		public static void InsertOrReplaceWithChildren (this SQLiteConnection conn, object element, bool recursive = false)
		{
			var pk = conn.GetMapping (element.GetType ()).PK;
			if (pk.IsAutoInc && Equals (pk.GetValue (element), Activator.CreateInstance (pk.ColumnType)))
				conn.Insert (element);
			else
				conn.InsertOrReplace (element);

			var key = pk.GetValue (element);
			foreach (var relationship in Relationship.Of (element.GetType ())) {
				if (recursive && relationship.Cascades (CascadeOperation.CascadeInsert)) {
					foreach (var child in relationship.Children (element)) {
						relationship.SetForeignKey (child, key);
						conn.InsertOrReplaceWithChildren (child, true);
					}
				} else {
					LinkChildren (conn, relationship, element, key);
				}
			}
		}

		// Updates the element's row and writes its key into the foreign key of the children it holds
		// that are already stored (the children's other columns are not written).
		public static void UpdateWithChildren (this SQLiteConnection conn, object element)
		{
			conn.Update (element);
			var key = Relationship.PrimaryKey (conn, element);
			foreach (var relationship in Relationship.Of (element.GetType ()))
				LinkChildren (conn, relationship, element, key);
		}

		// Deletes the element's row; recursive first deletes, the same way, the stored children of the
		// relationships that cascade deletes.
		public static void Delete (this SQLiteConnection conn, object element, bool recursive)
		{
			if (recursive) {
				var key = Relationship.PrimaryKey (conn, element);
				foreach (var relationship in Relationship.Of (element.GetType ())) {
					if (!relationship.Cascades (CascadeOperation.CascadeDelete))
						continue;
					foreach (var child in relationship.Rows (conn, key))
						conn.Delete (child, true);
				}
			}
			conn.Delete (element);
		}

		static void LinkChildren (SQLiteConnection conn, Relationship relationship, object element, object key)
		{
			var mapping = conn.GetMapping (relationship.ChildType);
			var sql = string.Format ("update \"{0}\" set \"{1}\" = ? where \"{2}\" = ?", mapping.TableName, relationship.ForeignKeyColumn (mapping), mapping.PK.Name);
			foreach (var child in relationship.Children (element)) {
				relationship.SetForeignKey (child, key);
				conn.Execute (sql, relationship.ForeignKey.GetValue (child), mapping.PK.GetValue (child));
			}
		}
	}
}
