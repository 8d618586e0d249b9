/*
 * Posts a query for a user's activity history. The whole ProfileHistoryBody, token included, is
 * serialized as the JSON body, and the reply comes back as a ProfileHistoryResponse.
 */
using System;
using System.Collections.Generic;
using RestSharp;

namespace bellalio
{
	public class ProfileHistoryRequest: FenrevioPostRequest
	{
		public ProfileHistoryRequest(ProfileHistoryBody body): base("activities/profile")
		{
			if (body == null || body.access_token == null || body.access_token.Length == 0)
			{
				throw new System.ArgumentException("parameters cannot be null or empty " + this.GetType().Name);
			}

			// Always overrides the caller's unique value with false, changing the caller's own
			// body object before serialization.
			body.options.unique = false;

			this.RequestFormat = DataFormat.Json;
			this.AddBody(body);
		}

		public void Execute(Action<ProfileHistoryResponse> callback)
		{
			this.Execute<ProfileHistoryResponse>((ProfileHistoryResponse response) =>
				{
					if (callback != null)
					{
						callback(response);
					}
				}
			);
		}

	}

	public class ProfileHistoryBody
	{
		public Options options = new Options();
		public string access_token { get; set;}
		public class Options
		{
			public bool unique { get; set;}

			public long startTime { get; set;}

			public long endTime { get; set;}

			public int page { get; set;}

			public int pageSize { get; set;}

			public List<string> filter;

			public List<string> requireRelated;

			/// <summary>
			/// Defaults: no filter entries, and requireRelated set to the two type strings that
			/// ProfileHistoryResponse.Item.ItemType recognizes as food and workout items. Paging
			/// and time fields start at zero unless the caller sets them.
			/// </summary>
			public Options ()
			{
				filter = new List<string> ();
				requireRelated = new List<string>
				{
					ProfileHistoryResponse.Item.FoodItemIndicator,
					ProfileHistoryResponse.Item.WorkoutItemIndicator
				};
			}
		}
	}
}
