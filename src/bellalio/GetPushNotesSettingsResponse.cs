/*
 * Holds the user id and one on/off flag per push-notification category;
 * PutPushNotesSettingsRequest sends the same shape back.
 */
namespace bellalio
{
	public class GetPushNotesSettingsResponse
	{
		public GetPushNotesSettingsResponse ()
		{
		}

		public string user_id { get; set; }

		public PushNotificationTypes push_notification_types { get; set; }

		/// <summary>
		/// A flag absent from the data keeps the bool default, false.
		/// </summary>
		public class PushNotificationTypes
		{
			public PushNotificationTypes ()
			{
			}

			public bool feedback { get; set; }

			public bool workout_completed { get; set; }

			public bool suggested_workout { get; set; }

			public bool secondary_user { get; set; }

			public bool new_club_member { get; set; }

			public bool message { get; set; }

			public bool new_challenger { get; set; }

			public bool challenge_invitation { get; set; }

			public bool challenge_completed { get; set; }

			public bool follow_request { get; set; }

			public bool follow { get; set; }
		}
	}
}
