/*
 * Builds an authenticated POST to v1/events that places a workout, challenge, recipe or meal on a
 * given day. The constructor validates its input and serializes an anonymous JSON body of the
 * date, the item id and its order, adding a lowercase meal type for recipes and meals. Execute
 * sends it and hands the parsed NewEventsResponse to the callback when one is given.
 */
using System;
using RestSharp;

namespace bellalio
{
	public class EventPostRequest : NewPostRequest
	{
		public enum EventType
		{
			WORKOUT,
			CHALLENGE,
			RECIPE,
			MEAL
		}

		public enum MealType
		{
			NONE,
			BREAKFAST,
			LUNCH,
			DINNER,
			SNACK
		}

		/// <summary>
		/// order defaults to -1 and is sent as given.
		/// </summary>
		public EventPostRequest (string access_token, DateTime date, string id, EventType eventType, int order = -1, MealType mealType = MealType.NONE) : base (access_token, "v1/events", "Bearer")
		{
			if (access_token == null || access_token.Length == 0) {
				throw new ArgumentException ("access_token cannot be null or empty");
			}

			// Recipe and meal events need a meal slot, so MealType.NONE is rejected only for them;
			// workouts and challenges ignore mealType.
			if (mealType == MealType.NONE) {
				if (eventType == EventType.MEAL || eventType == EventType.RECIPE) {
					throw new ArgumentException ("must set a meal type if the event type is recipe or meal");
				}
			}
			// Only the calendar day is sent; the time of day and the DateTime's kind play no part.
			string newDate = date.ToString ("yyyy-MM-dd");

			RequestFormat = DataFormat.Json;

			switch (eventType) {
			case EventType.WORKOUT:
				AddBody (new {
					date = newDate,
					id,
					order
				});
				break;
			case EventType.CHALLENGE:
				AddBody (new {
					date = newDate,
					id,
					order
				});
				break;
			// e.g. MealType.BREAKFAST goes out as type "breakfast".
			case EventType.RECIPE:
				AddBody (new {
					date = newDate,
					id,
					order,
					type = mealType.ToString ().ToLowerInvariant ()
				});
				break;
			case EventType.MEAL:
				AddBody (new {
					date = newDate,
					id,
					order,
					type = mealType.ToString ().ToLowerInvariant ()
				});
				break;
			}
		}

		public void Execute (Action<NewEventsResponse> callback)
		{
			Execute<NewEventsResponse> (response => {
				if (callback != null)
					callback (response);
			}, null);
		}
	}
}
