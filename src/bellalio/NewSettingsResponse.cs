/*
 * Holds the user's notification, privacy and device settings returned by the settings endpoint,
 * one boolean per setting, matched to the JSON by property name.
 */
namespace bellalio
{
	public class NewSettingsResponse : BaseResponse
	{
		public NewSettingsResponse ()
		{
		}

		/// <summary>
		/// A setting missing from the response keeps the bool default, false, so an absent flag and
		/// a false flag look the same.
		/// </summary>
		public bool workout_report { get; set; }
		public bool daily_activity_report { get; set; }
		public bool monthly_activity_report { get; set; }
		public bool new_comment { get; set; }
		public bool new_achievement { get; set; }
		public bool new_follower { get; set; }
		public bool does_my_workout { get; set; }
		public bool latest_news { get; set; }
		public bool latest_programs { get; set; }
		public bool latest_promotions { get; set; }
		public bool share_automatically { get; set; }
		public bool private_profile { get; set; }
		public bool approve_followers { get; set; }
		public bool recommend_workout_time { get; set; }
		public bool remind_to_sync { get; set; }
		public bool wear_while_using_outside_app { get; set; }
		public bool wear_while_using_equipment { get; set; }
		public bool calculate_steps_for_cycle { get; set; }
		public bool send_training_notifications { get; set; }
	}
}
