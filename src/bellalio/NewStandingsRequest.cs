/*
 * Builds an authenticated GET for standings in one category over one time window. Both values are
 * sent as query parameters, and the parsed NewStandingsResponse goes to an optional callback.
 */
using RestSharp;
using System;

namespace bellalio
{
	public class NewStandingsRequest : NewGetRequest
	{
		public enum Category { steps, meters, calories_burned, calories_consumed }
		public enum Window { daily, alltime }

		public class NewStandingsRequestBody
        {
			public string 	access_token	{ get; set; }
			public string	group			{ get; set; }
			public string   window		{ get; set; }
			public string	category		{ get; set; }

        }

		public NewStandingsRequest(string accessToken, Category category, Window window) : 
            base(accessToken, "v1/standings", "Bearer")
        {


			if (String.IsNullOrEmpty(accessToken))
			{
				throw new ArgumentException("parameters cannot be null or empty " + GetType().Name);
			}

			RequestFormat = DataFormat.Json;
			
			// The enum names are sent lowercased, and they are already lowercase, so
			// Category.calories_burned and Window.alltime send calories_burned and alltime.
			AddParameter("category", category.ToString().ToLower());
			AddParameter("window", window.ToString().ToLower());

        }

		public void Execute(Action<NewStandingsResponse> callback)
        {

			Execute<NewStandingsResponse>(delegate(NewStandingsResponse response)
            {
				if (callback != null)
				{
					callback(response);
				}
            });

		}
	}
}
