/*
 * Creates a workout by POSTing a JSON body to "v1/workouts" with a bearer token and reads the
 * reply as NewWorkoutsResponse. The request can run through a callback, synchronously, or through
 * the static AddWorkout helper. NewAddWorkoutResponse is a separate shape holding an id and an
 * image_uri.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using RestSharp;


namespace bellalio
{
	public class NewAddWorkoutRequest : NewPostRequest 
	{
        /// <summary>
        /// Route geometry sent in the body, held in public fields: a type string and coordinates as
        /// a list of rows of doubles.
        /// </summary>
        public class Geo {
            public Path path;
            public class Path {
                public string type;
                public List<List<double>> coordinates;
            }
        }

		public NewAddWorkoutRequest(string access_token,string type, string title, string description, string target_type, string target_value, List<NewWorkoutsResponse.Control> controls, Geo geo):base(access_token, "v1/workouts","Bearer") 
		{
			// Only the token is checked; the other arguments may be null and go into the body as
			// given.
			if (access_token == null || access_token.Length == 0) {
				throw new ArgumentException ("access_token cannot be null or empty");
			}
			
			RequestFormat = RestSharp.DataFormat.Json;
            // An anonymous object takes its property names from the parameter names, so
            // target_type becomes the key "target_type"; renaming a parameter renames the JSON
            // key.
            var body = new { type, title, description, target_type, target_value, controls, geo };
			AddBody (body);
		}

		public static void AddWorkout(string access_token, string type, string title, string description, string target_type, string target_value, List<NewWorkoutsResponse.Control> controls, Geo geo,Action<NewWorkoutsResponse> callback)
		{
			NewAddWorkoutRequest req = new NewAddWorkoutRequest (access_token,type,title,description,target_type,target_value,controls,geo);
			req.Execute (callback);
		}

		/// <summary>
		/// Blocks the caller, sends the body built by the constructor, and returns only Data.
		/// </summary>
		public NewWorkoutsResponse AddWorkoutSynchronously()
		{
			var response = ExecuteSynchronously<NewWorkoutsResponse> ();
			return response.Data;
		}


		public void Execute (Action<NewWorkoutsResponse> callback)
		{
			Execute<NewWorkoutsResponse> (response => {
				if (callback != null) {
					callback (response);
				}
			}, null);
		}
	}

	public class NewAddWorkoutResponse : BaseResponse {

		public NewAddWorkoutResponse () { }

		[JsonProperty]
		public string id { get; set; }
		[JsonProperty]
		public string image_uri { get; set; }
	}
}
