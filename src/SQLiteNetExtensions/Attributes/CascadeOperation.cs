/*
 * Combinable flags; All ORs 0x2, 0x4 and 0x8, giving 0xE (14).
 */
using System;

namespace SQLiteNetExtensions.Attributes
{
	[Flags]
	public enum CascadeOperation
	{
		None,
		CascadeRead = 0x2,
		CascadeInsert = 0x4,
		CascadeDelete = 0x8,

		All = CascadeRead | CascadeInsert | CascadeDelete,
	}
}
