/*
 * Holds one participant's status in a challenge: who they are plus the same workout metrics that
 * ChallengeStatusBody sends. Both constructors run InitializeStrings, so every string field starts
 * as empty rather than null.
 */
namespace bellalio
{
    public class NewChallengeStatusResponse : BaseResponse
    {
        public NewChallengeStatusResponse()
        {
            this.InitializeStrings();
        }

        /// <summary>
        /// Used when only the user name is known. The other strings stay empty and the numbers stay
        /// zero.
        /// </summary>
        public NewChallengeStatusResponse(string username)
        {
            this.InitializeStrings();   
            // This assignment must come after InitializeStrings, or the reset would overwrite it
            // with an empty string.
            this.username = username;
        }

        public string id { get; set; }

        public string username { get; set; }

        public string challenge_id { get; set; }

        public string user_id { get; set; }

        public string workout_id { get; set; }

        public string firstname { get; set; }

        public string lastname { get; set; }

        public string image_url { get; set; }

        public int time { get; set; }

        public int bpm { get; set; }

        public double meters { get; set; }

        public double mps { get; set; }

        public double calories { get; set; }

        public double incline { get; set; }

        public double resistance { get; set; }

        public double elevation { get; set; }

        public double lat { get; set; }

        public double lng { get; set; }

        /// <summary>
        /// A plain int kept beside the payload fields. It starts at 0 unless something sets it.
        /// </summary>
        public int imageResource { get; set; }

        /// <summary>
        /// Only strings need resetting to avoid nulls. The numeric fields already default to 0, and
        /// imageResource is set to 0 explicitly.
        /// </summary>
        void InitializeStrings()
        {
            this.id = string.Empty;
            this.username = string.Empty;
            this.challenge_id = string.Empty;
            this.user_id = string.Empty;
            this.workout_id = string.Empty;
            this.firstname = string.Empty;
            this.lastname = string.Empty;
            this.image_url = string.Empty;
            this.imageResource = 0;
        }
    }
}
