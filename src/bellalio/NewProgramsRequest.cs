/*
 * Builds a GET to v1/programs that sends a type filter plus per_page and page parameters, and
 * yields the decoded program list. The constructor maps the chosen enum value to its tag and adds
 * paging. Execute and GetProgramsSynchronously then run the same request, either with a callback
 * or with a blocking call.
 */
using System;
using System.Collections.Generic;

namespace bellalio
{
	/// <summary>
	/// Programs request allows you to return a set of workout programs. You may filter by program types.
	/// </summary>
	public class NewProgramsRequest : NewGetRequest
	{
		/// <summary>
		/// ProgramType - enum class that identifies the types of programs in this request 
		/// </summary>
		public enum ProgramType {
			Map,
			Training,
			Trainer,
			Compete,
			LoseWeight,
			Video
		}

		/// <summary>
		/// Query parameter name shared by every filter; each tag field below is the value sent with
		/// it.
		/// </summary>
		private readonly string TagType = "type";

		private readonly string MapTypeTag = "map";

		private readonly string TrainingTypeTag = "training";

		private readonly string TrainerTypeTag = "trainer";

		private readonly string CompeteTypeTag = "compete";

		private readonly string LoseWeightTypeTag = "lose-weight";

		private readonly string VideoTypeTag = "video";

		public NewProgramsRequest (string access_token, ProgramType filterType, int perPage = 30, int pageNumber = 1) : base (access_token, "v1/programs")
		{
			// Every ProgramType member has a case, so each filter adds exactly one type parameter;
			// a value outside the enum adds no type parameter.
			switch (filterType)
			{
			case ProgramType.Map:
				AddParameter (TagType, MapTypeTag);
				break;
			case ProgramType.Training:
				AddParameter (TagType, TrainingTypeTag);
				break;
			case ProgramType.Trainer:
				AddParameter (TagType, TrainerTypeTag);
				break;
			case ProgramType.Compete:
				AddParameter (TagType, CompeteTypeTag);
				break;
			case ProgramType.LoseWeight:
				AddParameter (TagType, LoseWeightTypeTag);
				break;
			case ProgramType.Video:
				AddParameter (TagType, VideoTypeTag);
				break;
			}
			// Paging values are sent as decimal strings, e.g. perPage 30 and pageNumber 2 give
			// per_page=30 and page=2.
			AddParameter ("per_page", "" + perPage);
			AddParameter ("page", "" + pageNumber);
		}

		public void Execute(Action<List<NewProgramsResponse>> callback) {
			// A null callback is skipped, so callers may fire the request without handling the
			// result.
			Execute<List<NewProgramsResponse>>( 
				(List<NewProgramsResponse> response) => {
				if (callback != null) {
					callback(response);
				}
			},
				null
			);
		}

		public static List<NewProgramsResponse> GetProgramsSynchronously(string access_token, ProgramType filterType, int perPage = 30, int pageNumber = 1) {
			NewProgramsRequest request = new NewProgramsRequest(access_token, filterType, perPage, pageNumber);
			// Returns only the deserialized Data of the synchronous result, not the rest of the
			// response.
			return request.ExecuteSynchronously<List<NewProgramsResponse>>().Data;
		}
	}
}
