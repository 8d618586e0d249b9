/*
 * Presents one leaderboard entry, or an empty placeholder, for a list row: its rank, name, trophy
 * image, a formatted line of totals and freshness, and a round profile picture fetched
 * asynchronously. Display strings are built on first use and kept for the life of the instance. A
 * later change to the filter or the clock is therefore not shown until a new view model is made.
 * Profile pictures come from the entry's stored URL when there is one. Otherwise they come from a
 * user profile request, whose URL is then saved on the entry for later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Globalization;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Content.Res;
using Android.App;
using ZXing;
using ZXing.Common;
using System.Threading.Tasks;
using bellalio;
using System.Text;

namespace FitnessBandCore
{
	public class LeaderboardItemViewModel
	{
		int _rank;
		LeaderBoardItem _item;
		LeaderboardFilter _filter;
		bool _isMetric;
		string _profilePicUrl;

		BusinessLayer _businessLayer;
		WebImageCache _webImageWorker;
		Resources _res;
		private CrossAttributedString _lastUpdated = null;
		private string _unitString;
		private string _prettyTimestamp;

		public LeaderboardItemViewModel(LeaderBoardItem item, int rank, LeaderboardFilter filter, bool IsMetric, WebImageCache webImageWorker, BusinessLayer businessLayer, Resources res)
		{
			_res = res;
			SetMembers(item, rank, filter, IsMetric, webImageWorker, businessLayer);
		}

		private void SetMembers(LeaderBoardItem item, int rank, LeaderboardFilter filter, bool IsMetric, WebImageCache webImageWorker, BusinessLayer businessLayer)
		{
			_webImageWorker = webImageWorker;
			_businessLayer = businessLayer;

			_filter = filter;
			_isMetric = IsMetric;

			_item = item;
			_rank = rank;
		}

		/// <summary>
		/// A null item marks the placeholder row created when no entries match; UserId and Name
		/// dereference the item, so check IsEmpty before reading them.
		/// </summary>
		public bool IsEmpty { get { return _item == null; } }
		public string UserId { get { return _item.UserId; } }
		public string Name { get { return _item.Name; } }

		public CrossImage ProfileImage { 
			get {
				if (_profilePicUrl == null) {
					return null;
				} else {
					var profileImage = _webImageWorker.GetDefaultImage ();
					return profileImage;
				}
			} 
		}

		public CrossImage DefaultProfileImage {
			get { return _webImageWorker.GetDefaultImage (); }
		}
		#region AdapterSpecificMethods

		/// <summary>
		/// With no stored URL, the business layer's callback is bridged to an awaitable task
		/// through a TaskCompletionSource, and a null URL completes it with a null image.
		/// </summary>
		public async Task<CrossImage> GetProfilePictureAsync(CancellationToken cancelToken)
		{
			if (_item.ProfilePicUrl == null) {
				var tcs = new TaskCompletionSource<CrossImage> ();
				_businessLayer.GetUserProfile (_item.UserId, "small", async (user, url) => {
					if (url == null) {
						tcs.SetResult(null);
						return;
					}

					// Saving the URL on the shared item lets later calls skip the profile request
					// and take the direct branch.
					_item.ProfilePicUrl = url.AbsoluteUri;
					tcs.SetResult(await _webImageWorker.GetImageWithUrl(url, cancelToken, PostProcessWebImage));
				});

				return await tcs.Task;
			} else {
				var uri = new Uri (_item.ProfilePicUrl);
				return await _webImageWorker.GetImageWithUrl (uri, cancelToken, PostProcessWebImage);
			}
		}
			
		/// <summary>
		/// Each fetched image is turned into a circular bitmap before it is returned.
		/// </summary>
		private CrossImage PostProcessWebImage(CrossImage image)
		{
			return new CrossImage (ImageHelper.GetCircularProfileBitmap (image.Image, 100, 2.0f));
		}

		static object cacheLock = new object ();
		private static void CacheImage (string id, CrossImage image, LRUCache<string, CrossImage> cache)
		{
			// Both cache helpers take one static lock, so puts and gets on an LRU cache are
			// serialized across all instances.
			lock (cacheLock) {
				cache.Put (id, image);
			}
		}

		static CrossImage GetCachedImage (string key, LRUCache<string, CrossImage> cache)
		{
			lock (cacheLock) {
				return cache.Get (key);
			}
		}
		#endregion

		/// <summary>
		/// Built once, and later reads return the same object. For example, 12345 steps under the
		/// en-US culture gives a bold "12,345 STEPS: " followed by the relative update time.
		/// </summary>
		public CrossAttributedString LastUpdated {
			get {
				if (_lastUpdated == null) {
					List<StringWithDifferentFonts> stringsHeader = new List<StringWithDifferentFonts> ();
					string formatter = "n0";
					// Distance uses two decimals, and every other category uses whole numbers.
					if (_filter.category == LeaderboardFilter.Category.MOST_DISTANCE) {
						formatter = "n2";
					}
					var ci = CultureInfo.CurrentCulture;
					var am = _item.Total;
					if (_filter.category == LeaderboardFilter.Category.MOST_DISTANCE) {
						if (_isMetric) {
							// Distance totals are in meters: metric shows kilometers by dividing
							// by 1000, and imperial shows miles through the converter.
							am = _item.Total / 1000;
						} else {
							am = Converter.MetersToMiles (_item.Total);
						}
					}
					stringsHeader.Add (new StringWithDifferentFonts (am.ToString (formatter, ci) + " " + GetUnitsString () + ": ", "ProximaNova-Bold", 12.0f, false, 0x929292, 255));
					stringsHeader.Add (new StringWithDifferentFonts (GetPrettyTimeStamp (_item.LastUpdated), "ProximaNova-Regular", 12.0f, false, 0x929292, 255));
					_lastUpdated = (CrossAttributedString)CrossAttributedString.FormatMyListOfStrings (stringsHeader, null);
				}
				return _lastUpdated;
			}
		}

		/// <summary>
		/// Uses the rank passed in, not this row's stored rank; only ranks 1 to 3 get a trophy, and
		/// all others return null.
		/// </summary>
		public CrossImage RankImageForRank(int rank)
		{
			if (rank == 1) {
				return new CrossImage (Resource.Drawable.ic_first_trophy, _res);
			} else if (rank == 2) {
				return new CrossImage (Resource.Drawable.ic_second_trophy, _res);
			} else if (rank == 3) {
				return new CrossImage (Resource.Drawable.ic_third_trophy, _res);
			} else {
				return null;
			}
		}

		/// <summary>
		/// Gives a localized heading line followed by "category - window", for example "Most Steps
		/// - Daily" in English.
		/// </summary>
		public string EmptyInformation
		{
			get
			{
				StringBuilder sb = new StringBuilder();

				sb.AppendLine(Vernacular.Catalog.GetString("No one has logged any data for", null));
				sb.Append(_filter.CategoryString());
				sb.Append(" - ");
				sb.Append(_filter.WindowString());

				return sb.ToString();
			}
		}

		public int Rank { get { return _rank; } }

		/// <summary>
		/// Computed once per instance, and both calorie categories share the same upper-cased unit.
		/// </summary>
		private string GetUnitsString()
		{
			if (string.IsNullOrEmpty(_unitString))
			{
				if (_filter.category == LeaderboardFilter.Category.MOST_CAL_BURNED) {
					_unitString = Vernacular.Catalog.GetString ("cals", null).ToUpper ();
				} else if (_filter.category == LeaderboardFilter.Category.MOST_CAL_LOGGED) {
					_unitString = Vernacular.Catalog.GetString ("cals", null).ToUpper ();
				} else if (_filter.category == LeaderboardFilter.Category.MOST_DISTANCE) {
					_unitString = _isMetric ? Vernacular.Catalog.GetString ("km", null).ToUpper () : Vernacular.Catalog.GetString ("miles", null).ToUpper ();
				} else if (_filter.category == LeaderboardFilter.Category.MOST_STEPS) {
					_unitString = Vernacular.Catalog.GetString ("steps", null).ToUpper ();
				} else {
					_unitString = string.Empty;
				}
			}

			return _unitString;
		}

		/// <summary>
		/// The first successful result is kept, so the wording is fixed when LastUpdated is first
		/// built.
		/// </summary>
		private string GetPrettyTimeStamp(DateTime updatedUtc)
		{
			if (string.IsNullOrEmpty(_prettyTimestamp))
			{
				try
				{
					// The UTC timestamp is converted to local time before it is subtracted from
					// the local now.
					var TimeSinceUpdate = DateTime.Now - updatedUtc.ToLocalTime();

					// A zero or negative gap, such as a timestamp slightly ahead of the device
					// clock, reads as moments ago.
					if (TimeSinceUpdate.TotalSeconds <= 0)
					{
						_prettyTimestamp = Vernacular.Catalog.GetString("Moments ago", null);
					}
					else if (TimeSinceUpdate.TotalSeconds < 60)
					{
						_prettyTimestamp = Vernacular.Catalog.Format(Vernacular.Catalog.GetString("Updated {0}s ago", "{0} is a placeholder for the number of seconds. s is an abbreviation for seconds"),TimeSinceUpdate.Seconds);
					}
					else if (TimeSinceUpdate.TotalMinutes < 60)
					{
						_prettyTimestamp = Vernacular.Catalog.Format(Vernacular.Catalog.GetString("Updated {0}m ago", "{0} is a placeholder for the number of minutes. m is an abbreviation for minutes"),TimeSinceUpdate.Minutes);
					}
					else if (TimeSinceUpdate.TotalHours< 24)
					{
						// For example, a gap of 90 minutes passes the minute check and gives
						// "Updated 1h 30m ago".
						_prettyTimestamp = Vernacular.Catalog.Format(Vernacular.Catalog.GetString("Updated {0}h {1}m ago", "{0} is a placeholder for the number of hours, {1} is a placeholder for the number of minutes. h is an abbreviation for hours, m is an abbreviation for minutes"),TimeSinceUpdate.Hours,TimeSinceUpdate.Minutes);
					}
					else
					{
						_prettyTimestamp = Vernacular.Catalog.Format(Vernacular.Catalog.GetString("Updated {0}d ago", "{0} is a placeholder for the number of days. d is an abbreviation for days"),TimeSinceUpdate.Days);
					}
				}
				catch (ArgumentOutOfRangeException)
				{
					// Leaving the value null means the next call tries again.
					_prettyTimestamp = null;
				}
			}
			return _prettyTimestamp;
		}
	}
}
