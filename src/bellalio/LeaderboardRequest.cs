/*
 * Builds a GET request for the leaderboard and sends it through the inherited
 * Execute<LeaderboardResponse>. The token, the daily and all-time switches and every category from
 * a LeaderboardRequestBody become query-string parameters. The two run methods differ only in the
 * one-at-a-time flag they set and in whether the callback also gets the request as an
 * IRestRequestLocker.
 */
using System;
using System.Collections.Generic;
using RestSharp;

namespace bellalio
{
	public class LeaderboardRequest: FenrevioGetRequest
	{
		/// <summary>
		/// Read by ShouldOnlyExecuteOneAtATime. Each run method sets it just before Execute, so the
		/// override reports the mode of the most recent call.
		/// </summary>
		private bool shouldOnlyExecuteOne;

		public LeaderboardRequest(LeaderboardRequestBody body): base("/activities/leaderboard/")
		{
			if (body.access_token == null || body.access_token.Length == 0)
			{
				throw new System.ArgumentException("parameters cannot be null or empty " + this.GetType().Name);
			}

			this.AddParameter("access_token", body.access_token, ParameterType.QueryString);
			this.AddParameter("options[daily]", body.options.daily, ParameterType.QueryString);
			this.AddParameter("options[allTime]", body.options.allTime, ParameterType.QueryString);
			// Each category becomes its own repeated options[categories][] parameter, so steps and
			// meters give two. The default empty list adds none.
			body.options.categories.ForEach((x) =>
				this.AddParameter("options[categories][]", x, ParameterType.QueryString)
			);
		}

		public void ExecuteWithoutLock(Action<LeaderboardResponse> callback)
		{
			shouldOnlyExecuteOne = false;
			this.Execute<LeaderboardResponse>((response) =>
			{
				if (callback != null)
				{
					callback(response);
				}
			});
		}

		public void ExecuteWithLock(Action<LeaderboardResponse, IRestRequestLocker> callback)
		{
			shouldOnlyExecuteOne = true;
			this.Execute<LeaderboardResponse>((response) =>
			{
				if (callback != null)
				{
					// The request itself is passed as the IRestRequestLocker argument alongside
					// the response.
					callback(response, this);
				}
			});
		}

		protected override bool ShouldOnlyExecuteOneAtATime() {
			return shouldOnlyExecuteOne;
		}
	}

	public class LeaderboardRequestBody
	{
		public Options options = new Options();

		public string access_token { get; set;}

		public class Options
		{
			public List<string> categories = new List<string>();

			public bool daily { get; set;}

			public bool allTime { get; set;}
		}
	}
}
