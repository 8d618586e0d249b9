/*
 * Holds one like record: the user, the related item and its model, the kind of record, and any
 * comments on it.
 */
namespace bellalio {
	using System.Collections.Generic;

	public class GetListWorkoutLikesResponse {
		public class Comment {
			public string comment;
			public long date;
			public string type;
		}

		public string user_id { get; set; }
		public string related_id { get; set; }
		public string related_model { get; set; }
		public List<Comment> comments  { get; set; }
		public string type { get; set; }
	}
}
