/*
 * Describes a user's profile, body metrics and workout preferences as returned by
 * NewUserInfoGetRequest.
 */
namespace bellalio
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    public class NewUserInfoGetResponse : BaseResponse
    {
        public NewUserInfoGetResponse() { }

        public string id { get; set; }

        public string username { get; set; }

        public string firstname { get; set; }

        public string lastname { get; set; }

        public string email { get; set; }

        public string gender { get; set; }

        public string image_url { get; set; }

        public string interest { get; set; }

        public string bio { get; set; }

        public string country { get; set; }

        public string location { get; set; }

        public string birthday { get; set; }

        public double height { get; set; }

        public string locale { get; set; }

        public string timezone { get; set; }

        public string units { get; set; }

        public string facebook { get; set; }

        public bool premium { get; set; }

        /// <summary>
        /// Capitalized because private is a C# keyword. Newtonsoft.Json matches names
        /// case-insensitively by default when deserializing, so a lowercase key can still fill it.
        /// </summary>
        public bool Private { get; set; }

        public string expiration { get; set; }

        public double weight { get; set; }

        public string activity_level { get; set; }

        public double goal_weight { get; set; }

        /// <summary>
        /// The start and end of the weight goal are longs, not strings like birthday and
        /// expiration.
        /// </summary>
        public long weight_goal_start { get; set; }

        public double target_weight_change { get; set; }

        public long weight_goal_end { get; set; }

        /// <summary>
        /// Null unless the payload supplies a list of days.
        /// </summary>
        public List<string> workout_days { get; set; }

        public string on_missed_workout { get; set; }

        /// <summary>
        /// The minimum and maximum are separate ints, and nothing here checks that min is not above
        /// max.
        /// </summary>
        public int preferred_workout_length_min { get; set; }

        public int preferred_workout_length_max { get; set; }
    }
}
