/*
 * Bit flags, combined with bitwise OR, that choose options when a table is created.
 */
using System;

namespace SQLite
{
	[Flags]
	public enum CreateFlags
	{
		None = 0,
		ImplicitPK = 1,
		ImplicitIndex = 2,
		/// <summary>
		/// Equals ImplicitPK | ImplicitIndex (1 | 2 = 3); adding AutoIncPK gives 7.
		/// </summary>
		AllImplicit = 3, // do both above

		AutoIncPK = 4
	}
}
