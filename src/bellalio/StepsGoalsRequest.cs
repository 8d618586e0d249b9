using System;

namespace bellalio
{
	public class StepsGoalsRequest : NewGetRequest
	{
		public StepsGoalsRequest(string accessToken)
			: base(accessToken, "/v1/recommendations/steps", "Bearer")
		{
		}
		
		/// <summary>
		/// Executes the asynchronous request. The callback will be called when the request
		/// succeeds or fails.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void Execute(Action<StepsGoalsResponse> callback)
		{
			Execute<StepsGoalsResponse> (response => {
				if (callback != null) {
					callback(response);
				}
			});
		}
	}
}
