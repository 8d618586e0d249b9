/*
 * Wraps one community feed entry for the list view, adding the item type, the comment count and a
 * prompt sentence for the base view model. The prompt compares each entry's author name with the
 * signed-in user's full name, which is read once in the constructor.
 */
using bellalio;
using Vernacular;
using System;

namespace FitnessBandCore
{
	public class CommunityFeedItemViewModel : BaseHistoryFeedItemViewModel
	{
		private BusinessLayer _businessLayer;
		private string _userName;

		public CommunityFeedItemViewModel (ProfileHistoryResponse.Item feedItem, int index, LRUCache<string, CrossImage> cache, BusinessLayer businessLayer) : base(feedItem, index, cache)
		{
			_businessLayer = businessLayer;
			_userName = _businessLayer.GetUserFullName();
		}

		public ProfileHistoryResponse.Item.Type ItemType { 
			get {
				return _feedItem.ItemType;
			}
		}

		public string NumberOfComments { 
			get {
				int count = _feedItem.comments.count;
				return count.ToString ();
			}
		}

		protected override string GetActionPrompt (ProfileHistoryResponse.Item feedItem)
		{
			string prompt = string.Empty;
			if (feedItem.ItemType == ProfileHistoryResponse.Item.Type.FoodItem) {
				// Name equality decides between the "You" form and the author's name; two users
				// with the same full name would both get "You".
				prompt = (feedItem.userName == _userName) ? Catalog.GetString ("You had") : feedItem.userName + " " + Catalog.GetString ("had");
			} else if (feedItem.ItemType == ProfileHistoryResponse.Item.Type.WorkoutItem) {
				prompt = (feedItem.userName == _userName) ? Catalog.GetString ("You completed a workout") : feedItem.userName + " " + Catalog.GetString ("completed a workout") ;
			}
			return prompt;
		}
	}
}
