/*
 * Updates a user's fitness goal, level and equipment with a JSON PUT to /v1/users/{id}/preferences
 * and hands the stored preferences to the callback.
 */
namespace bellalio {
	using System;
	using System.Collections.Generic;

	public class MyFitnessPlanUserPreferenceRequest : NewPutRequest {

		/// <summary>
		/// Only these three fields are sent; the other preference fields in the reply type are not
		/// part of this body.
		/// </summary>
		public class PreferenceObject {
			public string fitness_goal { get; set; }
			public string fitness_level { get; set; }
			public List<string> equipment { get; set; }
		}

		public MyFitnessPlanUserPreferenceRequest(string accessToken, string userId, UserPreferenceFitnessLevels fitnessLevel, UserPreferenceFitnessGoals fitnessGoals, List<UserPreferenceEquipment> equipment) : base(accessToken, "/v1/users/{id}/preferences") {
			if (accessToken == null || accessToken.Length == 0) {
				throw new ArgumentException("access_token cannot be null or empty");
			}
			RequestFormat = RestSharp.DataFormat.Json;
			AddUrlSegment("id", userId);

			// Each enum value is sent as its member name through ToString.
			PreferenceObject preferenceObj = new PreferenceObject(){fitness_goal = fitnessGoals.ToString(), fitness_level = fitnessLevel.ToString()};

			preferenceObj.equipment = new List<string>();

			// A null equipment list throws here; an empty one sends an empty array.
			foreach(UserPreferenceEquipment item in equipment) {
				preferenceObj.equipment.Add(item.ToString());
			}

			AddBody(preferenceObj);
		}

		public void Execute(Action<NewUserPreferencesResponse> callback) {
      Execute<NewUserPreferencesResponse>((response) => {
        if (callback != null) {
          callback(response);
        }
      }, null);
    }
	}
}
