/*
 * A SQLite row for a single message within a conversation, with SyncedToWeb and ShowOnLeft stored
 * as ordinary columns.
 */
namespace FitnessBandCore {
	using System;

	using SQLite;

	using Newtonsoft.Json;

	using bellalio;

    public class SimpleMessageItem : FenrevioDbEntity
    {
        public SimpleMessageItem() {
			// do nothing
		}

		// list of all variables

		[PrimaryKey, AutoIncrement]
        public int Id               { get; set; }
		/// <summary>
		/// Only web sync is tracked here; there are no from-web or device sync flags.
		/// </summary>
		public bool SyncedToWeb     { get; set; }

		public string UserId        { get; set; }
		public string ConversationId        { get; set; }
		public string MessageUserId        { get; set; }
		public string MessagerName        { get; set; }
		public string Message       { get; set; }

		public bool ShowOnLeft      { get; set; }
		public DateTime TimeStamp        { get; set; }
	}
}
