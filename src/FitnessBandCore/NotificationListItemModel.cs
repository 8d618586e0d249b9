namespace FitnessBandCore {
	using System;

	using SQLite;

	// A row of the user's notification list: the web's notifications (WebId set) and the ones the
	// app makes itself (WebId null; IsSettings / IsHelp tell where they lead).
	public class NotificationListItemModel
	{
		public NotificationListItemModel() {
			// do nothing
		}

		public NotificationListItemModel(string iconResource, string title, string msg, string timeStamp, bool hasBeenViewed) {
			IconResource = iconResource;
			Title = title;
			Msg = msg;
			SetTimeStamp(timeStamp);
			HasBeenViewed = hasBeenViewed;
		}

		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }

		public string UserId          { get; set; }
		public string WebId           { get; set; }
		public string Title           { get; set; }
		public string Msg             { get; set; }
		public string IconResource    { get; set; }
		public DateTime TimeStamp     { get; set; }
		public bool HasBeenViewed     { get; set; }
		public bool IsDeleted         { get; set; }
		public string WorkoutId       { get; set; }
		public double Steps           { get; set; }
		public bool IsSettings        { get; set; }
		public bool IsHelp            { get; set; }
		public string ConversationID  { get; set; }

		// the web's "created" (ISO 8601) or the app's own DateTime.Now.ToString(); kept as it was when unreadable
		public void SetTimeStamp(string timeStamp) {
			DateTime time;
			if (DateTime.TryParse(timeStamp, out time)) {
				TimeStamp = time;
			}
		}
	}
}
