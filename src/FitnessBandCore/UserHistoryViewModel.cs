/*
 * The user's own activity feed (UserHistoryScreen): pages of the user's food and workouts read
 * through APIRequest.GetFeedAsync with the profile history request, one
 * UserHistoryFeedItemViewModel per item for UserHistoryFeedAdapter, and deleting an item from the
 * history on the service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using bellalio;

namespace FitnessBandCore
{
	public class UserHistoryViewModel : BaseHistoryViewModel
	{
		List<UserHistoryFeedItemViewModel> _viewModels = new List<UserHistoryFeedItemViewModel> ();

		/// <summary>
		/// Raised when an item cannot be deleted because it is neither food nor a workout.
		/// </summary>
		public event Action OnDeleteItemFailed;

		/// <summary>
		/// Raised when the service does not delete a workout.
		/// </summary>
		public event Action OnDeleteWorkoutFailed;

		/// <summary>
		/// Raised when the service does not delete a food item.
		/// </summary>
		public event Action OnDeleteFoodFailed;

		public UserHistoryViewModel (BusinessLayer businessLayer) : base (businessLayer)
		{
		}

		protected override async Task<ProfileHistoryResponse> GetHistoryResponse (BusinessLayer businessLayer, int page, DateTime startTime, DateTime endTime)
		{
			return await APIRequest.GetFeedAsync<ProfileHistoryRequest> (APIRequest.GetFilterForProfileHistory (), page, startTime, endTime);
		}

		/// <summary>
		/// One view model per feed item, in a new list; reset rebuilds those made before.
		/// </summary>
		public List<UserHistoryFeedItemViewModel> ViewModelsForFeedItems (bool resetViewModels)
		{
			if (resetViewModels || _viewModels.Count > _feedItems.Count)
				_viewModels = new List<UserHistoryFeedItemViewModel> ();

			for (int i = _viewModels.Count; i < _feedItems.Count; i++)
				_viewModels.Add (new UserHistoryFeedItemViewModel (_feedItems [i], i, _lruCache, _businessLayer));

			return _viewModels.ToList ();
		}

		/// <summary>
		/// Deletes the feed item at an index from the history on the service, and from the feed
		/// when that succeeds.
		/// </summary>
		public async Task DeleteItem (int index)
		{
			if (index < 0 || index >= _feedItems.Count) {
				OnDeleteItemFailed?.Invoke ();
				return;
			}

			var item = _feedItems [index];
			bool deleted;
			switch (item.ItemType) {
			case ProfileHistoryResponse.Item.Type.FoodItem:
				deleted = await APIRequest.DeleteFoodItemAsync (item.relatedID);
				if (!deleted)
					OnDeleteFoodFailed?.Invoke ();
				break;
			case ProfileHistoryResponse.Item.Type.WorkoutItem:
				deleted = await APIRequest.DeleteWorkoutItemAsync (item.relatedID);
				if (!deleted)
					OnDeleteWorkoutFailed?.Invoke ();
				break;
			default:
				deleted = false;
				OnDeleteItemFailed?.Invoke ();
				break;
			}

			if (deleted)
				_feedItems.RemoveAt (index);
		}
	}
}
