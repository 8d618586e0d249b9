/*
 * Sends a PUT for one event whose body sets available_on to today's local date, formatted as a
 * four-digit year, two-digit month and two-digit day separated by hyphens.
 */
using System;

//third party libs
using Newtonsoft.Json;
using RestSharp;

namespace bellalio
{
	public class NewPutEventAtTopOfQueueRequest : NewPutRequest
	{
		#region Constructor

		public NewPutEventAtTopOfQueueRequest(string access_token, string event_id) : 
			base(access_token, "v1/events/{id}")
		{
			// Fills the {id} placeholder with the event id.
			base.AddUrlSegment ("id", event_id);

			base.RequestFormat = DataFormat.Json;

			//The body needs to be a string, indicate that
			AddBody(new { available_on = DateTime.Now.ToString("yyyy-MM-dd") });

		}

		#endregion

		#region Execution

		public void Execute(Action<NewEventsResponse> callback)
		{
			base.Execute<NewEventsResponse> (response =>
				{
					if (callback != null) {
						callback(response);
					}
				}, null);
		}

		#endregion
	}
}
