// Part of the SQLiteNetExtensions stand-in: how a [OneToOne] / [OneToMany] property of a parent
// type reaches its children, found from the child type's [ForeignKey(typeof(parent))] property.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
	/// <summary>
	/// Pairs each [OneToOne] or [OneToMany] property of a parent type with its child type, cascade
	/// flags and the child's [ForeignKey] property, which ReadOperations and WriteOperations use to
	/// load, link and store children. The key is sought on the child alone, unlike the library,
	/// whose one-to-one may keep it on the parent.
	/// </summary>
	class Relationship
	{
		public PropertyInfo Property;
		public Type ChildType;
		public bool IsList;
		public PropertyInfo ForeignKey;
		public CascadeOperation Cascade;

		public static IEnumerable<Relationship> Of (Type parentType)
		{
			foreach (var property in parentType.GetProperties ()) {
				var attribute = property.GetCustomAttribute<RelationshipAttribute> (true);
				if (attribute == null)
					continue;
				var isList = attribute is OneToManyAttribute;
				var childType = isList ? property.PropertyType.GetGenericArguments ()[0] : property.PropertyType;
				yield return new Relationship {
					Property = property,
					ChildType = childType,
					IsList = isList,
					Cascade = attribute.CascadeOperations,
					ForeignKey = childType.GetProperties ().First (p => {
						var key = p.GetCustomAttribute<ForeignKeyAttribute> (true);
						return key != null && key.ForeignType.IsAssignableFrom (parentType);
					}),
				};
			}
		}

		public bool Cascades (CascadeOperation operation)
		{
			return (Cascade & operation) == operation;
		}

		// the children the parent object holds in the property
		public IEnumerable<object> Children (object parent)
		{
			var value = Property.GetValue (parent);
			if (value == null)
				return Enumerable.Empty<object> ();
			return IsList ? ((IEnumerable)value).Cast<object> () : new[] { value };
		}

		public void SetChildren (object parent, List<object> children)
		{
			if (IsList) {
				var list = (IList)Activator.CreateInstance (Property.PropertyType);
				foreach (var child in children)
					list.Add (child);
				Property.SetValue (parent, list);
			} else {
				Property.SetValue (parent, children.FirstOrDefault ());
			}
		}

		public void SetForeignKey (object child, object parentKey)
		{
			ForeignKey.SetValue (child, Convert.ChangeType (parentKey, ForeignKey.PropertyType));
		}

		public string ForeignKeyColumn (TableMapping childMapping)
		{
			return childMapping.FindColumnWithPropertyName (ForeignKey.Name).Name;
		}

		// the stored children: rows of the child table whose foreign key holds the parent's key
		public List<object> Rows (SQLiteConnection conn, object parentKey)
		{
			var mapping = conn.GetMapping (ChildType);
			var sql = string.Format ("select * from \"{0}\" where \"{1}\" = ?", mapping.TableName, ForeignKeyColumn (mapping));
			return conn.Query (mapping, sql, parentKey);
		}

		public static object PrimaryKey (SQLiteConnection conn, object element)
		{
			return conn.GetMapping (element.GetType ()).PK.GetValue (element);
		}
	}
}
