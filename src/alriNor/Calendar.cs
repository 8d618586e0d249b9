/*
 * Table row for a user's calendar, linked to User by UserId and owning the Event rows whose
 * CalendarId points back here.
 */
using SQLiteNetExtensions.Attributes;
using SQLite;
using System.Collections.Generic;

namespace alriNor
{
	public class Calendar : OutsideDatabaseObject
	{
		public Calendar ()
		{
		}

		[ForeignKey(typeof(User))]
		public int UserId { get; set; }

		public string Id { get; set; }

		public string TextColor { get; set; }

		public string Title { get; set; }

		public string TodayTextColor { get; set; }

		public string UserProgram { get; set; }

		public bool Visible { get; set; }

		/// <summary>
		/// No cascade is declared, so recursive operations on the calendar do not follow into its
		/// events.
		/// </summary>
		[OneToMany]
		public List<Event> Events { get; set; }
	}
}
