/*
 * The news feed's data (CommunityScreen, with its filter drawer CommunityFilterAdapter): pages of
 * the community activity (the user's and the followed users' food and workouts) read through
 * APIRequest.GetFeedAsync, filtered by the post types chosen in the drawer, and one
 * CommunityFeedItemViewModel per item for CommunityFeedAdapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using bellalio;

namespace FitnessBandCore
{
	public class CommunityViewModel : BaseHistoryViewModel
	{
		[Flags]
		public enum CommunityFilterOptions
		{
			None = 0,
			MyProfile = 1,
			MyFitnessTribe = 2,
			Nutrition = 4,
			Workouts = 8
		}

		List<CommunityFeedItemViewModel> _viewModels = new List<CommunityFeedItemViewModel> ();

		public CommunityViewModel (BusinessLayer businessLayer) : base (businessLayer)
		{
		}

		/// <summary>
		/// Whose activity the feed shows (MyProfile, MyFitnessTribe) and which post types
		/// (Nutrition, Workouts; neither chosen shows both).
		/// </summary>
		public CommunityFilterOptions FilterOptions { get; set; }

		/// <summary>
		/// Set while a page is asked for; the screen completes it when it has set up its table
		/// with the page, and a filter change waits for it first.
		/// </summary>
		public TaskCompletionSource<bool> SettingUpTableTcs { get; set; }

		protected override async Task<ProfileHistoryResponse> GetHistoryResponse (BusinessLayer businessLayer, int page, DateTime startTime, DateTime endTime)
		{
			SettingUpTableTcs = new TaskCompletionSource<bool> ();

			var filter = new List<string> ();
			if (FilterOptions.HasFlag (CommunityFilterOptions.Nutrition))
				filter.Add (ProfileHistoryResponse.Item.FoodItemIndicator);
			if (FilterOptions.HasFlag (CommunityFilterOptions.Workouts))
				filter.Add (ProfileHistoryResponse.Item.WorkoutItemIndicator);
			if (filter.Count == 0)
				filter = APIRequest.GetFilterForProfileHistory ();

			// Without the followed users only the user's own activity is asked for.
			if (FilterOptions.HasFlag (CommunityFilterOptions.MyFitnessTribe))
				return await APIRequest.GetFeedAsync<CommunityHistoryRequest> (filter, page, startTime, endTime);
			return await APIRequest.GetFeedAsync<ProfileHistoryRequest> (filter, page, startTime, endTime);
		}

		/// <summary>
		/// Toggles the post type of a filter drawer cell (CommunityFilterViewModel.Cells), then
		/// reads the feed again from its first page.
		/// </summary>
		public async Task FilterChanged (int index)
		{
			switch ((CommunityFilterViewModel.Cells)index) {
			case CommunityFilterViewModel.Cells.Nutrition:
				FilterOptions ^= CommunityFilterOptions.Nutrition;
				break;
			case CommunityFilterViewModel.Cells.Workout:
				FilterOptions ^= CommunityFilterOptions.Workouts;
				break;
			default:
				return;
			}

			await Refresh ();
		}

		/// <summary>
		/// Drops the pages read and reads the feed again from its first page.
		/// </summary>
		public async Task Refresh ()
		{
			_feedItems.Clear ();
			_currentMaxFeedPageRequested = 0;
			_canRequestNextFeedPage = true;
			await GetNextFeedPage ();
		}

		/// <summary>
		/// One view model per feed item, in a new list; reset rebuilds those made before.
		/// </summary>
		public List<CommunityFeedItemViewModel> ViewModelsForFeedItems (bool resetViewModels)
		{
			if (resetViewModels || _viewModels.Count > _feedItems.Count)
				_viewModels = new List<CommunityFeedItemViewModel> ();

			for (int i = _viewModels.Count; i < _feedItems.Count; i++)
				_viewModels.Add (new CommunityFeedItemViewModel (_feedItems [i], i, _lruCache, _businessLayer));

			return _viewModels.ToList ();
		}
	}
}
