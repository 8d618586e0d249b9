/*
 * Requests the leaderboard for one workout, filtered by gender, age range, equipment and group,
 * and returns it as a NewLeaderboardResponse. The constructor validates the token and workout id,
 * serializes the filters into a body and places the id in the path. The static
 * GetLeaderboardForWorkout builds that request and then calls the callback with a response
 * populated inside the method itself.
 */
using System;
using System.Collections.Generic;

//third party libs
using Newtonsoft.Json;
using RestSharp;

namespace bellalio
{
	public class NewLeaderboardRequest : NewGetRequest
	{
		#region enums

		public enum Gender
		{
			Any,
			Male,
			Female
		}

		public enum Equipment
		{
			Any,
			Treadmill,
			Bike,
			Elliptical
		}

		public enum Group
		{
			Community,
			Friends,
			MyResults
		}

		#endregion

		#region Constructors

		public NewLeaderboardRequest(string accessToken, string workoutId, Gender genderFilter,
			int minAge, int maxAge, Equipment equipmentFilter, Group groupFilter) : 
			base(accessToken, "v1/workouts/{id}", "Bearer")
		{
			// Rejects a null or empty token or workout id with ArgumentException before any URL
			// segment or body is set.
			if(accessToken == null || accessToken.Length == 0 || workoutId == null || workoutId.Length == 0) {
				throw new ArgumentException("parameters cannot be null or empty " + GetType().Name);
			}

			genderFilter.ToString().ToLower();
			equipmentFilter.ToString().ToLower();
			groupFilter.ToString().ToLower();

			base.RequestFormat = DataFormat.Json;

			//create the request body
			var body = new NewLeaderboardRequestBody
			{
				access_token = accessToken,
				gender = genderFilter.ToString().ToLower(),
				minimumAge = minAge,
				maximumAge = maxAge,
				equipment = equipmentFilter.ToString().ToLower(),
				group = groupFilter.ToString().ToLower()
			};

			// The body carries the token alongside the filters, with every enum lowercased, so
			// Group.MyResults is sent as "myresults" and Gender.Any as "any".
			base.AddBody (body);

			// Fills the {id} placeholder of "v1/workouts/{id}" with the workout id.
			AddUrlSegment ("id", workoutId);
		}

		#endregion

		#region Execution

		public static void GetLeaderboardForWorkout(
			string accesstoken,
			string workoutId,
			Gender genderFilter,
			int minAge,
			int maxAge,
			Equipment equipmentFilter,
			Group groupFilter,
			System.Action<NewLeaderboardResponse> callback)
		{
			// Constructing the request still runs the constructor's checks, so an empty token or
			// workout id throws ArgumentException here.
			var request = new NewLeaderboardRequest (
				              accesstoken, 
				              workoutId, 
				              genderFilter, 
				              minAge, 
				              maxAge, 
				              equipmentFilter, 
				              groupFilter);

            var response = new NewLeaderboardResponse ();
            response.id = "7";
            response.firstname = "Jane";
            response.lastname = "Smith";
            response.image_url = "http://xamarin.com/content/images/pages/forms/example-app.png";
            response.duration = 600000;
            response.position = 3;
            response.Leaderboard = new List<LeaderboardEntry>();

			response.Leaderboard.Add(new LeaderboardEntry{id="1", image_url= "http://xamarin.com/content/images/pages/forms/example-app.png", firstname= "Person", lastname= "One", duration= 540000});
			response.Leaderboard.Add(new LeaderboardEntry{id="2", image_url= "http://xamarin.com/content/images/pages/forms/example-app.png", firstname= "Person", lastname= "Two", duration= 550000});
			response.Leaderboard.Add(new LeaderboardEntry{id="7", firstname= "Jane", lastname= "Smith", image_url="http://xamarin.com/content/images/pages/forms/example-app.png", duration= 600000});
			response.Leaderboard.Add(new LeaderboardEntry{id="4", image_url= "http://xamarin.com/content/images/pages/forms/example-app.png", firstname= "Person", lastname= "Four", duration= 640000});
			response.Leaderboard.Add(new LeaderboardEntry{id="5", image_url= "http://xamarin.com/content/images/pages/forms/example-app.png", firstname= "Person", lastname= "Five", duration= 700000});
			response.Leaderboard.Add(new LeaderboardEntry{id="6", image_url= "http://xamarin.com/content/images/pages/forms/example-app.png", firstname= "Person", lastname= "Six", duration= 760000});
			response.Leaderboard.Add(new LeaderboardEntry{id="8", image_url= "http://xamarin.com/content/images/pages/forms/example-app.png", firstname= "Person", lastname= "Eight", duration= 820000});
            response.error = null;
            response.success = true;


			// The callback runs on the caller's thread before this method returns, and a null
			// callback is ignored.
			if (callback != null) {
                callback (response);
			}
        }
			

		/// <summary>
		/// Passes null as the second argument to the base Execute and forwards the deserialized
		/// response; a null callback is skipped.
		/// </summary>
		public void Execute(Action<NewLeaderboardResponse> callback)
		{
			base.Execute<NewLeaderboardResponse> (response =>
				{
					if (callback != null) {
						callback(response);
					}
				}, null);
		}

		#endregion

		#region Request specific classes

		/// <summary>
		/// Shape of the JSON body: the token, the lowercase filter names and the age bounds exactly
		/// as the caller gave them.
		/// </summary>
		public class NewLeaderboardRequestBody
		{
			public String access_token { get; set; }
			public String gender { get; set; }
			public int minimumAge { get; set; }
			public int maximumAge { get; set; }
			public String equipment { get; set; }
			public String group { get; set; }
		}

		#endregion
	}
}
