/*
 * Sections and rows of FriendsScreen's list, read by FriendAdapter and FriendItemView: with
 * alphabetical sorting the friends are grouped under their initial, otherwise they are one
 * section without a header. Rows are counted in the order of the model's Friends.
 */
using System.Collections.Generic;
using System.Linq;
using bellalio;

namespace FitnessBandCore
{
	public class FriendsListProvider
	{
		public enum SortingTypes
		{
			None,
			Alphabetical
		}

		public FriendsModel _model;
		readonly SortingTypes _sorting;
		readonly List<string> _sectionTitles = new List<string> ();
		readonly List<int> _sectionCounts = new List<int> ();

		public FriendsListProvider (FriendsModel model, SortingTypes sorting)
		{
			_model = model;
			_sorting = sorting;

			if (_sorting == SortingTypes.Alphabetical) {
				_model.SortAlphabetically ();
				foreach (var friend in _model.Friends) {
					string initial = Initial (friend);
					if (_sectionTitles.Count == 0 || _sectionTitles [_sectionTitles.Count - 1] != initial) {
						_sectionTitles.Add (initial);
						_sectionCounts.Add (0);
					}
					_sectionCounts [_sectionCounts.Count - 1]++;
				}
			} else {
				_sectionTitles.Add (string.Empty);
				_sectionCounts.Add (_model.Friends.Count);
			}
		}

		static string Initial (FriendModel friend)
		{
			return string.IsNullOrEmpty (friend.FullName) ? "#" : friend.FullName.Substring (0, 1).ToUpper ();
		}

		public int GetSectionCount ()
		{
			return _sectionCounts.Count;
		}

		public int GetRowCount (int section)
		{
			return _sectionCounts [section];
		}

		public string GetSectionHeaderText (int section)
		{
			return _sectionTitles [section];
		}

		FriendModel GetFriend (int section, int row)
		{
			int index = row;
			for (int s = 0; s < section; s++)
				index += _sectionCounts [s];
			return _model.Friends [index];
		}

		public string GetTextForRow (int section, int row)
		{
			return GetFriend (section, row).FullName;
		}

		/// <summary>
		/// The number of users followed in common; it holds "-1" when that is not known yet.
		/// </summary>
		public string GetDetailTextForRow (int section, int row)
		{
			return Vernacular.Catalog.Format (Vernacular.Catalog.GetString ("{0} mutual friends"), GetFriend (section, row).MutualFriends);
		}

		public bool GetFriendStatus (int section, int row)
		{
			return GetFriend (section, row).IsFriend;
		}
	}
}
