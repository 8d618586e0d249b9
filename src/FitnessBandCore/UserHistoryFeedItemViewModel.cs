/*
 * Specializes the base feed item for history entries addressed as "You". It copies the gender from
 * the business layer once at construction and picks the action prompt by item type.
 */
using System;
using bellalio;

namespace FitnessBandCore
{
	public class UserHistoryFeedItemViewModel : BaseHistoryFeedItemViewModel
	{
		public UserHistoryFeedItemViewModel (ProfileHistoryResponse.Item feedItem, int index, LRUCache<string, CrossImage> cache, BusinessLayer businessLayer) : base(feedItem, index, cache)
		{
			UserGender = businessLayer.UserGender;
		}

		public string UserGender{ get; private set; }

		protected override string GetActionPrompt (ProfileHistoryResponse.Item feedItem)
		{
			// Food items read "You had", workouts read "You completed a workout", and any other
			// type gets an empty prompt.
			if (feedItem.ItemType == ProfileHistoryResponse.Item.Type.FoodItem) {
				return Vernacular.Catalog.GetString ("You had");
			} else if (feedItem.ItemType == ProfileHistoryResponse.Item.Type.WorkoutItem) {
				return Vernacular.Catalog.GetString ("You completed a workout");
			} else {
				return string.Empty;
			}
		}
	}
}
