using System;
using System.Collections.Generic;
using bellalio;

namespace FitnessBandCore
{
	/*
	 * The feed part of APIRequest: one page of activity feed items between two times, asked with the
	 * request type T (ProfileHistoryRequest for the user's own history, CommunityHistoryRequest for
	 * the community), both built from a ProfileHistoryBody. The callback gets null when signed out.
	 */
	public partial class APIRequest
	{
		public static void GetFeed<T>(List<string> filter, int page, DateTime startTime, DateTime endTime, Action<ProfileHistoryResponse> callback, int pageSize = FEED_MAX_PER_PAGE) where T : BaseRestRequest
		{
			if (!SyncingLayer.Instance.IsAuthenticated ()) {
				callback (null);
				return;
			}
			var body = new ProfileHistoryBody { access_token = SyncingLayer.Instance.UserSession.AccessToken };
			body.options.filter = filter;
			body.options.page = page;
			body.options.pageSize = pageSize;
			body.options.startTime = DateTimeUtils.DateTimeToUnixTimeMilli (startTime);
			body.options.endTime = DateTimeUtils.DateTimeToUnixTimeMilli (endTime);

			// both request types take the body and answer through Execute(Action<ProfileHistoryResponse>)
			dynamic request = Activator.CreateInstance (typeof(T), body);
			request.Execute (callback);
		}
	}
}
