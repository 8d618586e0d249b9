/*
 * Shape of the unviewed-notification reply: a docs list whose entries carry ids, text, a target
 * URL, viewed and discarded flags, and a Meta block. Meta gathers workout figures, steps, a title,
 * a referenced user and an actions object into one class, so a single type can deserialize every
 * notification whatever its type string.
 */
using System.Collections.Generic;

namespace bellalio
{
	public class NotificationResponse: FenrevioResponse
	{
		public NotificationResponse()
		{
		}

		public List<Docs> docs { get; set; }

		public class Docs
		{
			public Docs()
			{
			}

			public string userId { get; set; }

			public string description { get; set; }

			public string targetUrl { get; set; }

			public Meta meta { get; set; }

			public string _id { get; set; }

			public string created { get; set; }

			public bool discarded { get; set; }

			public bool viewed { get; set; }

			public string type { get; set; }

			public class Meta
			{
				/// <summary>
				/// A public field, not a property, and Actions declares no members, so this holds
				/// no notification data.
				/// </summary>
				public Actions actions;

 				/// <summary>
 				/// Numeric meta values are doubles; any the reply omits stay at zero.
 				/// </summary>
 				public double calories { get; set; }

				public double duration { get; set; }

				public string type { get; set; }

				public string workoutId { get; set; }

				public double steps { get; set; }

				public string workoutName { get; set; }

 				public string title { get; set; }

				public User user { get; set; }

				public class User
				{
					public User()
					{
					}

					public string _id { get; set; }

					public string username { get; set; }

					public string name { get; set; }
				}

				public class Actions
				{
					public Actions()
					{
					}
				}
			}
		}
	}
}
