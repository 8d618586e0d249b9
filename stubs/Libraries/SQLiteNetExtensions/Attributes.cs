// Stands in for SQLiteNetExtensions' relationship attributes (the library's own CascadeOperation,
// EnclosedType and ITextBlobSerializer are compiled from src/SQLiteNetExtensions).
// A relationship property is an IgnoreAttribute to sqlite-net, so CreateTable leaves it out; the
// *WithChildren extension methods fill and write it through the child's [ForeignKey] column.
using System;
using SQLite;

namespace SQLiteNetExtensions.Attributes
{
	// The column holds the primary key of a row of ForeignType (the parent).
	[AttributeUsage (AttributeTargets.Property)]
	public class ForeignKeyAttribute : Attribute
	{
		public ForeignKeyAttribute (Type foreignType)
		{
			ForeignType = foreignType;
		}

		public Type ForeignType { get; private set; }
	}

	[AttributeUsage (AttributeTargets.Property)]
	public abstract class RelationshipAttribute : IgnoreAttribute
	{
		public CascadeOperation CascadeOperations { get; set; }
	}

	// One child object whose [ForeignKey(typeof(parent))] column holds the parent's key.
	public class OneToOneAttribute : RelationshipAttribute
	{
	}

	// A List<T> of the children whose [ForeignKey(typeof(parent))] column holds the parent's key.
	public class OneToManyAttribute : RelationshipAttribute
	{
	}
}
