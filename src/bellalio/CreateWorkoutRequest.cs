/*
 * Creates a workout. The token and user id go in the query string and the workout definition goes
 * in the JSON body; the response echoes the stored workout with its id.
 */
using System;
using System.Collections.Generic;
using RestSharp;

namespace bellalio
{
	public class CreateWorkoutRequest : FenrevioPostRequest
	{
		public CreateWorkoutRequest (string accessToken, string userId, CreateWorkoutRequestObject requestObject) : base ("workouts/create")
		{
			// Arguments are added as given, without the emptiness checks the other request
			// constructors make.
			AddParameter ("access_token", accessToken, ParameterType.QueryString);
			AddParameter ("userId", userId, ParameterType.QueryString);
			RequestFormat = DataFormat.Json;
			AddBody (requestObject);
		}
		
		public void Execute (Action<CreateWorkoutResponse> callback)
		{
			Execute<CreateWorkoutResponse>(response =>
			{
				if (callback != null)
				{
					callback (response);
				}
			});
		}
	}
	
	public class CreateWorkoutRequestObject 
	{
		public Workout workout { get; set; }
		public class Workout {
			public string title { get; set; }
			public string description { get; set; }
			public string type { get; set; }
			public bool userDefined { get; set; }
			public string targetType { get; set; }
			public double targetValue { get; set; }
			public Geo geo { get; set; }
			/// <summary>
			/// controls is serialized as a JSON array in list order.
			/// </summary>
			public List <Control> controls { get; set; }
			public class Geo {
				public string routeId { get; set; }
			}
			public class Control {
				public string type { get; set; }
				public double at { get; set; }
				public double value { get; set; }
			}
		}
	}
	
	public class CreateWorkoutResponse : FenrevioResponse
	{
		public string baseFilename { get; set; }
		public string ownerId { get; set; }
		/// <summary>
		/// targetValue comes back as a string, although the request object sends it as a double.
		/// </summary>
		public string targetValue { get; set; }
		public string description { get; set; }
		public string title { get; set; }
		public string _id { get; set; }
		public Geo geo { get; set; }
		public string type { get; set; }
		/// <summary>
		/// The @ prefix lets the C# keyword private serve as the property name, matching a response
		/// field named private.
		/// </summary>
		public bool @private { get; set; }
		public string date { get; set; }
		public class Geo {
			public string routeId { get; set; }
		}
	}
}
