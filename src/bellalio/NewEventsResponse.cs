/*
 * Holds one event from the list the events request deserializes: its calendar, title, date, linked
 * workout, challenge and program ids, and a daily video.
 */
namespace bellalio
{
	public class NewEventsResponse : BaseResponse
	{
		public class DailyVideo {
			public string program_id;
			public string video_id;
			public string brightcove_video_id;
			public string thumbnail_url;
		}
		public NewEventsResponse() {
		}
		public string id { get; set; }
		public string calendar { get; set; }
		public string title { get; set; }
		public string date { get; set; }
		public string workout_id { get; set; }
		public string challenge_id { get; set; }
		public string program_id { get; set; }
		public DailyVideo daily_video { get; set; }
	}
}
