/*
 * Fetches the workout-of-the-day history for one type, optionally narrowed to a software number,
 * from v1/workout_of_the_day/history. The constructors and the instance Execute are private, so
 * callers go through the three static entry points: an asynchronous call by type, a synchronous
 * call by type, and an asynchronous call by type and software number. The type segment is the enum
 * member's name exactly as declared. The two by-type entry points return null without sending
 * anything when the token is empty, while the software variant leaves that check to the
 * constructor, which throws.
 */
using System;
using System.Collections.Generic;
using RestSharp;

namespace bellalio
{
	public class WorkoutOfTheDayHistoryRequest : NewGetRequest
	{

		WorkoutOfTheDayHistoryRequest (string accessToken, NewWorkoutOfTheDayRequest.WorkoutOfTheDayType type) : base (accessToken, "v1/workout_of_the_day/history/{type}", "Bearer")
		{

			if (string.IsNullOrEmpty (accessToken)) {
				throw new ArgumentException ("parameters cannot be null");
			}

			RequestFormat = DataFormat.Json;
			// ToString keeps the member's declared casing; nothing lowercases it here.
			AddUrlSegment ("type", type.ToString ());
		}

		WorkoutOfTheDayHistoryRequest (string accessToken, NewWorkoutOfTheDayRequest.WorkoutOfTheDayType type, string softwareNumber) : base (accessToken, "v1/workout_of_the_day/history/{type}/{software_number}", "Bearer")
		{
			if (string.IsNullOrEmpty (accessToken)) {
				throw new ArgumentException ("parameters cannot be null");
			}

			RequestFormat = DataFormat.Json;
			AddUrlSegment ("type", type.ToString ());
			AddUrlSegment ("software_number", softwareNumber);
		}


		public static void GetWorkoutOfTheDayHistoryByType (string accessToken, NewWorkoutOfTheDayRequest.WorkoutOfTheDayType type, Action<List<NewWorkoutOfTheDayResponse>> callback)
		{
			if (string.IsNullOrEmpty (accessToken)) {
				// The callback is called directly here, so a null callback with an empty token
				// throws, while on the request path a null callback is skipped.
				callback (null);
				return;
			}
			WorkoutOfTheDayHistoryRequest request = new WorkoutOfTheDayHistoryRequest (accessToken, type);
			request.Execute (callback);
		}

		public static List<NewWorkoutOfTheDayResponse> GetWOTDHistorySync (string accessToken, NewWorkoutOfTheDayRequest.WorkoutOfTheDayType type)
		{
			if (string.IsNullOrEmpty (accessToken)) {
				return null;
			}
			WorkoutOfTheDayHistoryRequest request = new WorkoutOfTheDayHistoryRequest (accessToken, type);
			var response =request.ExecuteSynchronously < List<NewWorkoutOfTheDayResponse>> ();
			// Only the deserialized data is returned and the status is dropped, so null can mean
			// an empty token or a response without data.
			return response.Data;
		}

		public static void GetWorkoutOfTheDayHistoryByTypeAndSoftware (string accessToken, NewWorkoutOfTheDayRequest.WorkoutOfTheDayType type, string softwareNumber, Action<List<NewWorkoutOfTheDayResponse>> callback)
		{
			// With no token check first, an empty token throws ArgumentException from the
			// constructor instead of calling back with null.
			WorkoutOfTheDayHistoryRequest request = new WorkoutOfTheDayHistoryRequest (accessToken, type, softwareNumber);
			request.Execute (callback);
		}

		void Execute (Action<List<NewWorkoutOfTheDayResponse>> callback)
		{
			Execute<List<NewWorkoutOfTheDayResponse>> (response => {
				if (callback != null)
					callback (response);
			}, null);
		}
	}
}
