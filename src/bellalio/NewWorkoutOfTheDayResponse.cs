/*
 * Describes the workout of the day record. Its dates and ids are kept as raw strings.
 */
namespace bellalio
{
    public class NewWorkoutOfTheDayResponse : BaseResponse
    {
        public NewWorkoutOfTheDayResponse() { }

        public string id { get; set; }

        public string image_uri { get; set; }

        public string schedule_date { get; set; }

        public string user_type { get; set; }

        public string workout_id { get; set; }

        public string workout_type { get; set; }
    }
}
