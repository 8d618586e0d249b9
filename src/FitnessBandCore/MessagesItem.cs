/*
 * A SQLite row that holds a discussion id, its latest user and message, and a TempDelete flag;
 * unlike most entities here, it does not derive from FenrevioDbEntity.
 */
namespace FitnessBandCore {
	using System;

	using Newtonsoft.Json;

	using SQLite;

    public class MessagesItem
    {
		public MessagesItem() {
			// do nothing
		}

		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }

		public string UserId           { get; set; }
		public string DiscussionId     { get; set; }
		public string Updated          { get; set; }
		public DateTime TimeStamp      { get; set; }
		public string LatestUserID     { get; set; }
		public string LatestUserName   { get; set; }
		public string Message          { get; set; }
        public bool TempDelete         { get; set; }
 	}
}
