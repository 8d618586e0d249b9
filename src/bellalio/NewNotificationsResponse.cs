/*
 * Holds one notification: id, description, type, viewed flag, created value and an attached
 * MetaData object.
 */
using System;

namespace bellalio
{
	public class NewNotificationsResponse
	{

		public NewNotificationsResponse()
		{
		}

		#region Properties

		public String id { get; set; }
		public String description { get; set; }
		public String type { get; set; }
		public bool viewed { get; set; }
		public long created { get; set; }

		public MetaData meta {get; set; }

		#endregion
	}
}
