/*
 * Models the user detail payload and also serves as a SQLite-net table row. The server fills the
 * nested objects (personal, privacy, fitnessBand and others), which are all marked Ignore, while
 * the flat PascalCase properties without Ignore become the stored columns. Each of those reads
 * through to a nested object, and its setter creates that object when it is null, so loading a row
 * rebuilds the nested shape. Several getters return defaults for missing values, and the
 * fitness-band getters throw instead.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace bellalio
{
    public class UserDetailsResponse : FenrevioResponse
    {
        public const string IS_AUTO_WORKOUT_ON_SET = "IsAutoWorkoutSet";

        public class User
        {
            /// <summary>
            /// The only key column; it is a view of _id, which is ignored so the id is stored once.
            /// </summary>
            [SQLite.PrimaryKey] public string UserId { get { return this._id; } set { this._id = value; } }

            [SQLite.Ignore]
            public string _id { get; set; }
            [SQLite.Ignore]
            public string es_firstname { get; set; }
            [SQLite.Ignore]
            public string es_lastname { get; set; }
            [SQLite.Ignore]
            public string es_lusername { get; set; }
            [SQLite.Ignore]
            public string es_username { get; set; }

            /// <summary>
            /// Flat columns over personal: the getters return null when personal is missing, and
            /// the setters create personal first so a value loaded from the table is kept.
            /// </summary>
            public string FirstName { get { return this.personal != null ? this.personal.firstname : null; } set { if (this.personal == null) { this.personal = new Personal(); } this.personal.firstname = value; } }
            public string LastName { get { return this.personal != null ? this.personal.lastname : null; } set { if (this.personal == null) { this.personal = new Personal(); } this.personal.lastname = value; } }
            /// <summary>
            /// UserName is stored from es_username, which is ignored as a separate column.
            /// </summary>
            public string UserName { get { return this.es_username; } set { this.es_username = value; } }

            [SQLite.Ignore]
            public string created { get; set; }
            [SQLite.Ignore]
            public string hash { get; set; }
            [SQLite.Ignore]
            public string crmUpdate { get; set; }
            [SQLite.Ignore]
            public string lastLoginIP { get; set; }
            [SQLite.Ignore]
            public string extendedFall2012 { get; set; }
            [SQLite.Ignore]
            public int userLandingPageViews { get; set; }
            [SQLite.Ignore]
            public bool tourComplete { get; set; }
            [SQLite.Ignore]
            public bool secondaryUser { get; set; }
            [SQLite.Ignore]
            public List<string> linkedUsers { get; set; }
            [SQLite.Ignore]
            public List<string> followRequests { get; set; }
            [SQLite.Ignore]
            public List<string> followers { get; set; }
            [SQLite.Ignore]
            public List<string> pendingFollowing { get; set; }
            [SQLite.Ignore]
            public List<string> following { get; set; }
            [SQLite.Ignore]
            public List<string> equipment { get; set; }

            /// <summary>
            /// When personal or its birthday is missing or empty, this returns a fixed 1 January
            /// 1991 UTC date formatted by DateTime.ToString() in the current culture, so the text
            /// differs between cultures. The setter stores whatever string it receives.
            /// </summary>
            public string Birthday { get { return this.personal != null && string.IsNullOrEmpty(this.personal.birthday) == false ? this.personal.birthday : new DateTime(1991, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToString(); } set { if (this.personal == null) { this.personal = new Personal(); } this.personal.birthday = value; } }
            [SQLite.Ignore]
            public List<string> acl { get; set; }

            [SQLite.Ignore]
            public Login login { get; set; }
            [SQLite.Ignore]
            public Health health { get; set; }
            [SQLite.Ignore]
            public Privacy privacy { get; set; }
            [SQLite.Ignore]
            public Calendar calendar { get; set; }
            [SQLite.Ignore]
            public Account account { get; set; }
            [SQLite.Ignore]
            public Sharing sharing { get; set; }
            [SQLite.Ignore]
            public Personal personal { get; set; }
            [SQLite.Ignore]
            public Fitnessband fitnessBand { get; set; }

            /// <summary>
            /// A missing privacy object reads as false for both flags; setting either flag creates
            /// privacy.
            /// </summary>
            public bool PrivateProfile { get { return this.privacy != null ? this.privacy.privateProfile : false; } set { if (this.privacy == null) { this.privacy = new Privacy(); } this.privacy.privateProfile = value; } }
            public bool ApproveFollowers { get { return this.privacy != null ? this.privacy.approveFollowers : false; } set { if (this.privacy == null) { this.privacy = new Privacy(); } this.privacy.approveFollowers = value; } }
            public string ProfilePicUrl { get; set; }
            
            public string Country { get { return this.personal != null ? this.personal.country : null; } set { if (this.personal == null) { this.personal = new Personal(); } this.personal.country = value; } }
            /// <summary>
            /// An absent or empty gender reads as "male", the same text as Personal.Male.
            /// </summary>
            public string Gender { get { return this.personal != null && string.IsNullOrEmpty(this.personal.gender) == false ? this.personal.gender : "male"; } set { if (this.personal == null) { this.personal = new Personal(); } this.personal.gender = value; } }
            /// <summary>
            /// A height of exactly 0.0 counts as unset and reads as 1.65, so a stored zero cannot
            /// be read back. Weight works the same way and falls back to DefaultWeight.
            /// </summary>
            public double HeightMeters { get { return this.personal != null && this.personal.height != 0.0 ? this.personal.height : 1.65; } set { if (this.personal == null) { this.personal = new Personal(); } this.personal.height = value; } }
            public double WeightKg { get { return this.personal != null && this.personal.weightKg != 0.0 ? this.personal.weightKg : UserDetailsResponse.DefaultWeight; } set { if (this.personal == null) { this.personal = new Personal(); } this.personal.weightKg = value; } }
            public string UnitSystem { get { return this.personal != null ? this.personal.unitSystem : null; } set { if (this.personal == null) { this.personal = new Personal(); } this.personal.unitSystem = value; } }
            public string TimeZone { get { return this.personal != null ? this.personal.timezone : null; } set { if (this.personal == null) { this.personal = new Personal(); } this.personal.timezone = value; } }
            public string Bio { get { return this.personal != null ? this.personal.bio : null; } set { if (this.personal == null) { this.personal = new Personal(); } this.personal.bio = value; } }

            /// <summary>
            /// These fitness-band getters throw UserDetailsException when fitnessBand is null
            /// instead of returning a default, so fitnessBand must exist before they are read; any
            /// of their setters creates it.
            /// </summary>
            public bool calculateStepsForCycle { get { if (this.fitnessBand == null) throw new UserDetailsException("Could not get calculateStepsForCycle because fitnessBand is null"); return this.fitnessBand.calculateStepsForCycle; } set { if (this.fitnessBand == null) this.fitnessBand = new Fitnessband(); this.fitnessBand.calculateStepsForCycle = value; } }
            public bool wearWhileUsingEquipment { get { if (this.fitnessBand == null) throw new UserDetailsException("Could not get wearWhileUsingEquipment because fitnessBand is null"); return this.fitnessBand.wearWhileUsingEquipment; } set { if (this.fitnessBand == null) this.fitnessBand = new Fitnessband(); this.fitnessBand.wearWhileUsingEquipment = value; } }
            public bool wearWhileUsingOutsideApp { get { if (this.fitnessBand == null) throw new UserDetailsException("Could not get wearWhileUsingOutsideApp because fitnessBand is null"); return this.fitnessBand.wearWhileUsingOutsideApp; } set { if (this.fitnessBand == null) this.fitnessBand = new Fitnessband(); this.fitnessBand.wearWhileUsingOutsideApp = value; } }
            /// <summary>
            /// Auto workout counts as on when recommendWorkoutTime is non-empty. Turning it on
            /// takes today's date at AutoWorkoutHour:AutoWorkoutMinute local time, converts it to
            /// UTC and stores it as two-digit "HH:mm"; for example, 20:30 local at UTC+2 becomes
            /// "18:30". Turning it off stores null.
            /// </summary>
            public bool IsAutoWorkoutOn { get { if (this.fitnessBand == null) throw new UserDetailsException("Could not get IsAutoWorkoutOn because fitnessBand is null"); return string.IsNullOrEmpty(this.fitnessBand.recommendWorkoutTime) == false; } set { if (this.fitnessBand == null) this.fitnessBand = new Fitnessband(); var date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, AutoWorkoutHour, AutoWorkoutMinute, 0, DateTimeKind.Local).ToUniversalTime(); this.fitnessBand.recommendWorkoutTime = value ? string.Format("{0}:{1}", date.TimeOfDay.Hours.ToString("0#"), date.TimeOfDay.Minutes.ToString("0#")) : null; } }
            /// <summary>
            /// Fallback hour, used when there is no fitness band or the stored time does not parse.
            /// </summary>
            int _autoWorkoutHour = 20;
            /// <summary>
            /// The getter parses the stored UTC "HH:mm" with TryParse, which gives today's date
            /// with unspecified kind. ToLocalTime treats that as UTC, so "18:30" at UTC+2 reads
            /// back as 20. The setter keeps the current minute and always writes a time, so setting
            /// the hour also turns auto workout on. An hour outside 0-23 makes the DateTime
            /// constructor throw.
            /// </summary>
            public int AutoWorkoutHour { get { if (this.fitnessBand == null) return _autoWorkoutHour; DateTime time; bool res = DateTime.TryParse(this.fitnessBand.recommendWorkoutTime, out time); return res ? time.ToLocalTime().TimeOfDay.Hours : _autoWorkoutHour; } set { _autoWorkoutHour = value; if (this.fitnessBand == null) this.fitnessBand = new Fitnessband(); var date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, value, AutoWorkoutMinute, 0, DateTimeKind.Local).ToUniversalTime(); this.fitnessBand.recommendWorkoutTime = string.Format("{0}:{1}", date.TimeOfDay.Hours.ToString("0#"), date.TimeOfDay.Minutes.ToString("0#")); } }
            /// <summary>
            /// Fallback minute, used in the same way as the hour fallback.
            /// </summary>
            int _autoWorkoutMinute = 30;
            /// <summary>
            /// Mirrors AutoWorkoutHour: the getter converts the stored UTC minute to local time,
            /// and the setter rebuilds the time with the current hour, so it also leaves auto
            /// workout on. A minute outside 0-59 throws.
            /// </summary>
            public int AutoWorkoutMinute { get { if (this.fitnessBand == null) return _autoWorkoutMinute; DateTime time; bool res = DateTime.TryParse(this.fitnessBand.recommendWorkoutTime, out time); return res ? time.ToLocalTime().TimeOfDay.Minutes : _autoWorkoutMinute; } set { _autoWorkoutMinute = value; if (this.fitnessBand == null) this.fitnessBand = new Fitnessband(); var date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, AutoWorkoutHour, value, 0, DateTimeKind.Local).ToUniversalTime(); this.fitnessBand.recommendWorkoutTime = string.Format("{0}:{1}", date.TimeOfDay.Hours.ToString("0#"), date.TimeOfDay.Minutes.ToString("0#")); } }
            /// <summary>
            /// Push notes read and write the band's remindToSync flag and throw like the other band
            /// getters when fitnessBand is null.
            /// </summary>
            public bool IsPushNoteOn { get { if (this.fitnessBand == null) throw new UserDetailsException("Could not get sendTrainingNotifications because fitnessBand is null"); return this.fitnessBand.remindToSync; } set { if (this.fitnessBand == null) this.fitnessBand = new Fitnessband(); this.fitnessBand.remindToSync = value; } }

            public string AccessToken { get; set; }
            public string FacebookAccessToken { get; set; }

            public string Password { get; set; }
        }

        public class Health
        {
            public string activityLevel { get; set; }
        }

        public class Privacy
        {
            public bool privateProfile { get; set; }
            public bool approveFollowers { get; set; }
        }

        public class Calendar
        {
            public string missedWorkout { get; set; }
            public List<string> workoutDays { get; set; }
        }

        public class Account
        {
            public string downgradeAccount { get; set; }
            public string subscriptionType { get; set; }
        }

        public class Sharing
        {
            public bool shareAutomatically { get; set; }
        }

        /// <summary>
        /// Fields that the flat User properties read through; HeightMeters and WeightKg read height
        /// and weightKg.
        /// </summary>
        public class Personal
        {
            public const string Male = "male";
            public const string Female = "female";

            public string birthday { get; set; }
            public string country { get; set; }
            public string firstname { get; set; }
            public string gender { get; set; }
            public double height { get; set; }
            public double weightKg { get; set; }
            public string lastname { get; set; }
            public string location { get; set; }
            public string tz { get; set; }
            public bool usesEquipment { get; set; }
            public List<string> geo { get; set; }
            public string unitSystem { get; set; }
            public string timezone { get; set; }
            public string locale { get; set; }
            public string bio { get; set; }
        }

        /// <summary>
        /// Sign-in data with nested Fenrevio and Facebook blocks next to a type string.
        /// </summary>
        public class Login
        {
            public string type { get; set; }
            public Fenrevio fenrevio { get; set; }
            public Facebook facebook { get; set; }
        }

        public class Fenrevio
        {
            public string email { get; set; }
            public string username { get; set; }
        }

        public class Facebook
        {
            public string userId { get; set; }
            public string username { get; set; }
            public string link { get; set; }
            public string authToken { get; set; }
        }

        /// <summary>
        /// Band settings behind the User fitness-band properties; recommendWorkoutTime holds the
        /// UTC "HH:mm" that IsAutoWorkoutOn and AutoWorkoutHour/Minute write and read.
        /// </summary>
        public class Fitnessband
        {
            public bool calculateStepsForCycle { get; set; }
            public bool wearWhileUsingEquipment { get; set; }
            public bool wearWhileUsingOutsideApp { get; set; }
            public bool remindToSync { get; set; }
            public bool sendTrainingNotifications { get; set; }
            public string recommendWorkoutTime { get; set; }
        }

        /// <summary>
        /// Thrown by the User fitness-band getters when fitnessBand is null.
        /// </summary>
        public class UserDetailsException : Exception
        {
            public UserDetailsException(string message) : base(message) { }
        }

        /// <summary>
        /// The deserialized user; all nested data hangs off it.
        /// </summary>
        public User user { get; set; }

        /// <summary>
        /// Weight that WeightKg returns when the stored weight is zero or personal is missing.
        /// </summary>
        public const double DefaultWeight = 54.4123456789;
    }
}
