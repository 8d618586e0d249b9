/*
 * Holds the user's fitness and diet preferences: goal, level and diet as single strings, and
 * target areas, equipment, workout types, meat, cuisines and allergies as string lists.
 */
namespace bellalio {
	using System.Collections.Generic;

	public class NewUserPreferencesResponse {
		public string fitness_goal { get; set; }
		public string fitness_level { get; set; }
		public List<string> target_areas { get; set; }
		public List<string> equipment { get; set; }
		public List<string> workout_types { get; set; }
		public string diet { get; set; }
		public List<string> meat { get; set; }
		public List<string> cuisines { get; set; }
		public List<string> allergies { get; set; }
	}
}
