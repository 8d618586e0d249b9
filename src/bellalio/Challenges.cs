/*
 * Queries "v1/challenges" with a bearer token in one of three forms: unfiltered, filtered by ids,
 * created, public, workout and type, or paged. The filtered and paged constructors chain to the
 * plain one and then add parameters. Results come back as a list of NewChallengeResponse, through
 * a callback or from the static synchronous helpers, which return only the response's Data.
 */
using System;
using RestSharp;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace bellalio
{
	
	public class NewChallengeRequest : NewGetRequest 
	{
        // v1/challenges (get)
		public NewChallengeRequest(string access_token) : base(access_token,"v1/challenges","Bearer")
        {
		}

		// v1/challenges?[ids][&created][&public][&workout_id][type]
		public NewChallengeRequest(string access_token, string ids, bool created, bool publicChallenges, string workoutId, string type = "run") : this(access_token) 
        {
			// Null or empty strings are left out instead of being sent empty.
			if (!String.IsNullOrEmpty (ids)) {
				this.AddParameter ("ids", ids);
			}
			// The flags are added only when true, as bool.ToString(), which gives "True"; passing
			// false is the same as not filtering.
			if (created) {
				this.AddParameter ("created", created.ToString());
			}
			if (publicChallenges) {
				this.AddParameter ("public", publicChallenges.ToString());
			}
			if (!String.IsNullOrEmpty (workoutId)) {
				this.AddParameter ("workout_id", workoutId);
			}
			// type is added unconditionally, so an explicit null is still passed to AddParameter.
			this.AddParameter ("type", type);
		}

		// v1/challenges?[per_page][&page][type]
		public NewChallengeRequest(string access_token, int perPage, int pageNumber, string type): this(access_token) 
        {
			// Prepending string.Empty turns the int into text, so perPage 20 is sent as "20";
			// there is no range check, so 0 or a negative number is sent as is.
			this.AddParameter ("per_page", string.Empty + perPage);
			this.AddParameter ("page", string.Empty + pageNumber);
			this.AddParameter ("type", type);
		}

		/// <summary>
		/// Blocks the calling thread and returns only Data; the status and error details on the
		/// response are discarded.
		/// </summary>
		public static List<NewChallengeResponse> GetChallengesSynchronously(string access_token, string ids, bool created, bool publicChallenges, string workoutId, string type ) {
			NewChallengeRequest request = new NewChallengeRequest (access_token, ids, created, publicChallenges, workoutId, type);
			IRestResponse<List<NewChallengeResponse>> response = request.ExecuteSynchronously<List<NewChallengeResponse>>();

			return response.Data;
		}

		/// <summary>
		/// Here type defaults to "run"; the filtered overload above requires the caller to pass it.
		/// </summary>
		public static List<NewChallengeResponse> GetChallengesSynchronously(string access_token, int perPage, int pageNumber, string type = "run")
        {
			NewChallengeRequest request = new NewChallengeRequest (access_token, perPage, pageNumber, type);
			IRestResponse<List<NewChallengeResponse>> response = request.ExecuteSynchronously<List<NewChallengeResponse>>();

			return response.Data;
		}

		public void Execute (Action<List<NewChallengeResponse>> callback)
		{
			Execute<List<NewChallengeResponse>> (response => {
				if (callback != null) {
					callback (response);
				}
			}, null);
		}
	}

	/// <summary>
	/// One challenge; start and end are kept as unparsed strings.
	/// </summary>
	public class NewChallengeResponse : BaseResponse {

		public NewChallengeResponse () { }

		[JsonProperty]
		public string id { get; set; }
		[JsonProperty]
		public string title { get; set; }
		[JsonProperty]
		public string type { get; set; }
		[JsonProperty]
		public string description { get; set; }
		[JsonProperty]
		public string creator_id { get; set; }
		[JsonProperty]
		public string workout_id { get; set; }
		[JsonProperty]
		public string start { get; set; }
		[JsonProperty]
		public string end { get; set; }
		[JsonProperty]
		public List<User> users { get; set; }

		/// <summary>
		/// A participant in the challenge; rank is a string, not a number.
		/// </summary>
		public class User {

			public User () {}

			[JsonProperty]
			public string id { get; set; }
			[JsonProperty]
			public string status { get; set; }
			[JsonProperty]
			public string rank { get; set; }
		}
	}
}
