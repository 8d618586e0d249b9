/*
 * Profile row for one user, joined to User through UserId, which SavePersonal sets to the current
 * user's _pk.
 */
using System;
using SQLiteNetExtensions.Attributes;
using SQLite;
namespace alriNor
{
	public class Personal : OutsideDatabaseObject
	{
		public Personal()
		{
		}

		[ForeignKey(typeof(User))]
		public int UserId { get; set; }

		public string Bio { get; set; }

		public double Weight { get; set; }

		/// <summary>
		/// Stored as text, because the connection turns off tick storage for DateTime values.
		/// </summary>
		public DateTime Birthday { get; set; }

		public string Country { get; set; }

		public string FirstName { get; set; }

		public string Gender { get; set; }

		public double Height { get; set; }

		public string LastName { get; set; }

		public string Locale { get; set; }

		public string Location { get; set; }

        public int TimeZoneOffset { get; set; }

		public string UnitSystem { get; set; }
	}
}
