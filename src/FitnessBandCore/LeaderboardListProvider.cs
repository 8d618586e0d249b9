/*
 * Wraps the model's filtered leaderboard entries in per-row view models for a single-section list.
 * Ranks follow the model's order, which is by descending total, so the first row is rank 1. An
 * empty result still yields one placeholder row, so the list can show its empty message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Content.Res;
using Android.App;
using ZXing;
using ZXing.Common;
using bellalio;
using System.Text;

namespace FitnessBandCore
{
	public class LeaderboardListProvider
	{
		public LeaderboardModel _model;
		private List<LeaderboardItemViewModel> _itemViewModels;

		public LeaderboardListProvider(LeaderboardModel model, bool isMetric, LeaderboardFilter filter, WebImageCache webImageCache, BusinessLayer businessLayer, Resources res) 
		{
			_model = model;
			_itemViewModels = _model.FilteredLeaderBoardItems.Select ((li, index) => new LeaderboardItemViewModel(li, index + 1, filter, isMetric, webImageCache, businessLayer, res)).ToList ();
			// The placeholder has a null item and rank 0, which its IsEmpty property reports.
			if (_itemViewModels.Count == 0)
				_itemViewModels.Add (new LeaderboardItemViewModel (null, 0, filter, isMetric, webImageCache, businessLayer, res));
		}

		public int GetRowCount()
		{
			// Matches the view model list: one row per entry, or a single row when there are none.
			return _model == null ? 1 : Math.Max(_model.FilteredLeaderBoardItems.Count, 1);
		}

		public int GetSectionCount()
		{
			return 1;
		}

		public string GetSectionHeaderText(int section)
		{
			return string.Empty;
		}

		public string GetSectionFooterText(int section)
		{
			return string.Empty;
		}

		public LeaderboardItemViewModel ViewModelForRow(int row) {
			return  _itemViewModels [row];
		}

		public bool IsRowCurrentUser(int row)
		{
			// In the empty case there is a row 0 but no entry, and the caught
			// ArgumentOutOfRangeException turns that into false.
			try {
				return _model.FilteredLeaderBoardItems [row].UserId.ToString () == _model.UserId;
			} catch (ArgumentOutOfRangeException) {
			}
			return false;
		}

		/// <summary>
		/// The row argument is not used, and the text comes from the model's current filter.
		/// </summary>
		public string GetEmptyInformation(int row)
		{
			StringBuilder sb = new StringBuilder ();

			sb.AppendLine (Vernacular.Catalog.GetString ("No one has logged any data for"));
			sb.Append (_model.Filter.CategoryString ());
			sb.Append (" - ");
			sb.Append (_model.Filter.WindowString ());

			return sb.ToString ();
		}
	}
}
