namespace bellalio
{
    using Newtonsoft.Json;
    using RestSharp;

    public class NewUpdateUserSettingsResponse : FenrevioResponse
    {
        public bool workout_report { get; set; }

        public bool daily_activity_report { get; set; }

        public bool monthly_activity_report { get; set; }

        /// <summary>
        /// get and set whether user wants to report when comment is made.
        /// </summary>
        public bool new_comment { get; set; }

        /// <summary>
        /// get and set whether user wants to report when achievement is made.
        /// </summary>
        public bool new_achievement { get; set; }

        /// <summary>
        /// get and set whether user wants to report when new follower is gained.
        /// </summary>
        public bool new_follower { get; set; }

        /// <summary>
        /// get and set does my workout.
        /// </summary>
        public bool does_my_workout { get; set; }

        /// <summary>
        /// get and set whether user wants to get notified about latest news.
        /// </summary>
        public bool latest_news { get; set; }

        /// <summary>
        /// get and set whether user wants to get notified about latest programs.
        /// </summary>
        public bool latest_programs { get; set; }

        /// <summary>
        /// get and set whether user wants to get notified about latest promotions.
        /// </summary>
        public bool latest_promotions { get; set; }

        /// <summary>
        /// get and set whether user activities should be share automatically.
        /// </summary>
        public bool share_automatically { get; set; }

        /// <summary>
        /// get and set whether user profile is private.
        /// </summary>
        public bool private_profile { get; set; }

        /// <summary>
        /// get and set whether followers should be approved by user.
        /// </summary>
        public bool approve_followers { get; set; }

        /// <summary>
        /// get and set whether user wants to be reminded to sync on app launch
        /// </summary>
        public bool remind_to_sync { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [wear while using outside app].
        /// </summary>
        /// <value>
        /// <c>true</c> if [wear while using outside app]; otherwise, <c>false</c>.
        /// </value>
        public bool wear_while_using_outside_app { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [wear while using equipment].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [wear while using equipment]; otherwise, <c>false</c>.
        /// </value>
        public bool wear_while_using_equipment { get; set; }

        public bool calculate_steps_for_cycle { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [send training notifications].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [send training notifications]; otherwise, <c>false</c>.
        /// </value>
        public bool send_training_notifications { get; set; }

        /// <summary>
        /// get and set what time the user would like to be reminded to workout.
        /// </summary>
        public string recommend_workout_time { get; set; }
    }
}
