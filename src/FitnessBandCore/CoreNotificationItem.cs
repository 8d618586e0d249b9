/*
 * Turns a notification response into a flat row for a SQLite table keyed by an auto-incremented
 * _pk. It copies the top-level fields and, when present, the nested meta and relatedItem fields.
 * Strings taken from the response pass through checkForNull, so null becomes an empty string.
 * Fields whose source object is missing keep their default null. The parameterless constructor
 * leaves every property at its default, which sqlite-net needs when it builds rows read back from
 * a query.
 */
using SQLite;
using System;
namespace FitnessBandCore
{
	public class CoreNotificationItem :  bellalio.FenrevioDbEntity
	{
		public CoreNotificationItem (string currentUser, bellalio.NewNotificationsResponse response)
		{
			// UserId comes from the caller, not the response, so each row records the user passed
			// in alongside the response.
			UserId = checkForNull (currentUser);
			NotificationId = checkForNull (response.id);
			Type = checkForNull (response.type);
			Viewed = response.viewed;
			Created = response.created;
			Action = checkForNull (response.description);
			// Without meta, the Meta*, FromUserId and related-item fields stay null rather than
			// empty, so readers must handle both null and empty.
			if (response.meta != null) {
				FromUserId = checkForNull (response.meta.userId);
				MetaFromUserName = checkForNull (response.meta.userName);
				MetaAction = checkForNull (response.meta.action);
				MetaConversationId = checkForNull (response.meta.conversationId);
				MetaWorkoutId = checkForNull (response.meta.workoutId);
				// relatedItem is checked on its own, so meta can be present while RelatedItemId
				// and RelatedModel stay null.
				if (response.meta.relatedItem != null) {
					RelatedItemId = checkForNull (response.meta.relatedItem.relatedId);
					RelatedModel = checkForNull (response.meta.relatedItem.relatedModel);
				}
				MetaNotificationType = checkForNull (response.meta.notificationType);
				MetaTitle = checkForNull (response.meta.title);
			}
		}

		public CoreNotificationItem ()
		{
		}

		/// <summary>
		/// Local row key assigned by SQLite on insert; it is separate from NotificationId, which is
		/// the response's own id.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public int _pk { get; set; }

		public string UserId { get; set; }

		/// <summary>
		/// The response constructor never sets this, so a new item starts with false.
		/// </summary>
		public bool SyncedToWeb { get; set; }

		public string NotificationId { get; set; }

		public string FromUserId { get; set; }

		public string RelatedObjectId { get; set; }

		public string Subject { get; set; }

		public string Action { get; set; }

		public string Object { get; set; }

		public string AdditionalDescription { get; set; }

		public string Type { get; set; }

		public bool Viewed { get; set; }
        
		public long Created { get; set; }

		public string MetaFromUserName {get;set;}

		public string MetaAction { get; set; }

		public string MetaConversationId { get; set; }

		public string MetaWorkoutId { get; set; }

		public string RelatedItemId { get; set; }

		public string RelatedModel { get; set; }

		public string MetaNotificationType { get; set; }

		public string MetaTitle { get; set; }

		/// <summary>
		/// Treats null and empty alike and returns string.Empty for both; any other value comes
		/// back unchanged, e.g. "abc" gives "abc".
		/// </summary>
		private string checkForNull(string s){
			if (string.IsNullOrEmpty (s))
				return string.Empty;
			return s;
		}
	}
}
