/*
 * Reads the user's logs of one type back from v1/user_logs with a Bearer token. before and after
 * are unix times in milliseconds bounding the log time; a null after leaves the lower bound open.
 * The type is sent lowercased, so WEIGHT asks for the weight logs that NewUserLogRequest posts.
 * The reply is the list of matching NewUserLogResponse entries, newest first, so the first one is
 * the latest log before that time.
 */
using System;
using System.Collections.Generic;

namespace bellalio
{
	public class UserLogsQueryRequest : NewGetRequest
	{
		/// <summary>
		/// Type - enum defining the types of UserLogs the query can ask for
		/// </summary>
		public enum Type { WEIGHT }

		public UserLogsQueryRequest (string access_token, ulong before, ulong? after, Type type) : base(access_token, "v1/user_logs") {
			if (access_token == null || access_token.Length == 0) {
				throw new System.ArgumentException ("access_token cannot be null or empty");
			}
			AddParameter ("before", before);
			if (after != null) {
				AddParameter ("after", after.Value);
			}
			AddParameter ("type", type.ToString ().ToLowerInvariant ());
		}

		public void Execute(Action<List<NewUserLogResponse>> callback)
		{
			Execute<List<NewUserLogResponse>>(
				(List<NewUserLogResponse> response) => {
					if (callback != null) {
						callback(response);
					}
				},
				null
			);
		}
	}
}
