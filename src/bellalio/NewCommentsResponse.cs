/*
 * Holds one comment returned by the comments endpoint: its id, author, text and time value.
 */
using System;

namespace bellalio
{
	public class NewCommentsResponse
	{
		public NewCommentsResponse()
		{
		}

		#region properties

		public String id { get; set; }

		public String user_id { get; set; }

		public String name { get; set; }

		public String text { get; set; }

		public long time { get; set; }

		#endregion
	}
}
