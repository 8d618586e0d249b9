/*
 * Maps the JSON array returned by v1/batch. Each entry holds its request's method and url, its
 * reply, and its nested entries, three levels deep. ConvertBatchResponse reads the feed items from
 * the first entry, matches nested entries by url and takes titles from the innermost replies.
 */
using Newtonsoft.Json;

namespace bellalio {
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// The reply is a bare JSON array, so this type is itself the list of top-level entries.
  /// </summary>
  public class CalendarBatchFeedResponse : List<CalendarBatchFeedResponse.FeedItemRequest> {
  	public class FeedItemRequest {
  		public string method { get; set; }
  		public string url { get; set; }
  		public List<ActivityLogRequest> nested { get; set; }
  		public FeedItemResponse res { get; set; }
  	}
  	public class FeedItemResponse {
  		public int code { get; set; }
  		public List<FeedItemBody> body { get; set; }
  	}
  	public class FeedItemBody {
  		public string id { get; set; }
  		public string user { get; set; }
  		public string related_id { get; set; }
  		public string related_model { get; set; }
  		public string type { get; set; }
  		public long time { get; set; }
  		public string workout_id { get; set; }
  	}
  	/// <summary>
  	/// Used for both activity log and food replies, so ActivityLogBody carries fields for both:
  	/// ids, start, end and type for logs, and date, meal and calories for foods.
  	/// </summary>
  	public class ActivityLogRequest {
  		public string method { get; set; }
  		public string url { get; set; }
  		public List<NestedActivityLogRequest> nested { get; set; }
  		public ActivityLogResponse res { get; set; }
  	}
  	public class ActivityLogResponse {
  		public int code { get; set; }
  		public ActivityLogBody body { get; set; }
  	}
  	public class ActivityLogBody {
  		public string id { get; set; }
  		public string user_id { get; set; }
  		public string workout_id { get; set; }
  		public string list_workout_id { get; set; }
  		public long start { get; set; }
  		public long end { get; set; }
  		public bool redundant { get; set; }
  		public string type { get; set; }

      public string date {get;set;}
      public string meal { get; set; }
      public int calories { get; set; }
    }

  	public class NestedActivityLogRequest {
  		public string method { get; set; }
  		public string url { get; set; }
  		public NestedActivityLogResponse res { get; set; }
  		public List<System.Object> nested { get; set; }
  	}

  	public class NestedActivityLogResponse {
  		public Boolean err { get; set; }
  		public int code { get; set; }

      /// <summary>
      /// The innermost body is read through ObjectToArrayConverter into a list;
      /// ConvertBatchResponse reads the title of its first element.
      /// </summary>
      [JsonConverter(typeof(ObjectToArrayConverter<NestedActivityLogBody>))]
      [JsonProperty]
  		public List<NestedActivityLogBody> body { get; set; }
  	}
  	public class NestedActivityLogBody {
  		public string code { get; set; }
  		public string message { get; set; }
  		public string id { get; set; }
  		public string title { get; set; }
  	}
  }
}
