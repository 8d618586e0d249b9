/*
 * Requests a page of community activity by copying the token and options from a profile-history
 * body into query-string parameters; the response is parsed as a profile-history response.
 */
using System;
using RestSharp;

namespace bellalio
{
	public class CommunityHistoryRequest : FenrevioGetRequest
	{

		public CommunityHistoryRequest (ProfileHistoryBody body) :base ("activities/community")
		{
			if (body == null || body.access_token == null || body.access_token.Length == 0)
			{
				throw new ArgumentException ("parameters cannot be null or empty " + GetType().Name);
			}
			//Force it to false as though it is a list activites occurring openly
			body.options.unique = false;

			// The unique flag set above is changed on the caller's own body object, so the caller
			// sees the new value afterwards.
			AddParameter ("access_token", body.access_token, ParameterType.QueryString);
			AddParameter ("options[startTime]", body.options.startTime, ParameterType.QueryString);
			AddParameter ("options[endTime]", body.options.endTime, ParameterType.QueryString);
			AddParameter ("options[page]", body.options.page, ParameterType.QueryString);
			AddParameter ("options[pageSize]", body.options.pageSize, ParameterType.QueryString);
			// filter and requireRelated must not be null. Each element becomes a repeated
			// options[filter][] or options[requireRelated][] parameter, and an empty list adds
			// none.
			body.options.filter.ForEach (x =>
				AddParameter ("options[filter][]", x, ParameterType.QueryString));
			body.options.requireRelated.ForEach (x =>
				AddParameter ("options[requireRelated][]", x, ParameterType.QueryString));
			RequestFormat = DataFormat.Json;
		}
		
		public void Execute (Action<ProfileHistoryResponse> callback)
		{
			Execute<ProfileHistoryResponse>(response =>
			                                {
				if (callback != null)
				{
					callback (response);
				}
			});
		}
	}
}
