/*
 * The leaderboard (LeaderboardScreenActivity, nav drawer's Leaderboard item): the stored
 * leaderboard is shown at once, then the service's daily and all-time leaderboards are read,
 * stored and shown. The list holds one LeaderboardCell per person ranked for the chosen time
 * interval and stat type; the filter button of the action bar shows the filter list
 * (LeaderboardFilterListProvider) in place of it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

using FitnessBandAndroid;
using bellalio;
using Vernacular;

namespace FitnessBandCore
{
	/// <summary>
	/// A fragment that serves as both the list callbacks and the filter callbacks. Its two adapters
	/// read the current providers through these interfaces, and filter changes come back through
	/// ChangeFilter, which rebuilds the providers from the model.
	/// </summary>
	public class LeaderboardScreen : FitnessBandFragment, LeaderboardListCallbacks, LeaderboardFilterListCallbacks
	{
		/// <summary>
		/// Translated once, when the fragment is constructed.
		/// </summary>
		readonly string TITLE = Catalog.GetString ("LEADERBOARD");

		LeaderboardModel _model;
		LeaderboardListProvider _provider;
		LeaderboardFilterListProvider _filterProvider;
		/// <summary>
		/// The filter this screen starts with (daily window, most steps). It is handed to each new
		/// model and list provider.
		/// </summary>
		LeaderboardFilter _filter = new LeaderboardFilter (LeaderboardFilter.Window.DAILY, LeaderboardFilter.Category.MOST_STEPS);

		/// <summary>
		/// Two caches with the same sizes and the same default profile icon. The profile cache goes
		/// to each LeaderboardCell, and the web cache goes to the list provider.
		/// </summary>
		ProfileImageCache _profileImageCache;
		WebImageCache _webImageCache;

		ListView _leaderboardList;
		ListView _filterList;
		ImageView _filterButton;

		public LeaderboardScreen () : base ()
		{
		}

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			_profileImageCache = new ProfileImageCache (new LRUCache<string, CrossImage> (15), 10, new CrossImage (Resource.Drawable.default_profile_icon, Resources), BusinessLayer);
			_webImageCache = new WebImageCache (new LRUCache<string, CrossImage> (15), 10, new CrossImage (Resource.Drawable.default_profile_icon, Resources));
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Both lists sit at the same place in one FrameLayout. Only one is visible at a time,
			// and the filter list starts hidden.
			var layout = new FrameLayout (Activity);
			_leaderboardList = new ListView (Activity);
			_filterList = new ListView (Activity);
			_filterList.Visibility = ViewStates.Gone;
			layout.AddView (_leaderboardList);
			layout.AddView (_filterList);
			return layout;
		}

		protected override void SetupView (View view, Bundle savedInstanceState)
		{
			base.SetupView (view, savedInstanceState);
			SetupActionBar ();

			_filterList.ItemClick += FilterRowClicked;

			// The stored rows are shown first so the list fills at once. UpdateDataAsync then
			// replaces them when the service answers.
			ReloadFromDatabase ();
			UpdateDataAsync ();
		}

		void SetupActionBar ()
		{
			Activity.ActionBar.SetDisplayShowCustomEnabled (true);
			Activity.ActionBar.SetCustomView (Resource.Layout.BreadcrumbActionBarView);

			var title = Activity.ActionBar.CustomView.FindViewById<ProximaTextView> (Resource.Id.Breadcrumb_Title);
			_filterButton = Activity.ActionBar.CustomView.FindViewById<ImageView> (Resource.Id.Breadcrumb_Filter);

			title.Text = TITLE;
			_filterButton.SetImageResource (Resource.Drawable.CommunityFilterIcon);
			// Subscribed on each setup and removed in OnDisappear, so the handler is attached only
			// once while the screen is shown.
			_filterButton.Click += ToggleFilterShown;
		}

		protected override void OnDisappear (bool animated)
		{
			base.OnDisappear (animated);
			if (_filterButton != null)
				_filterButton.Click -= ToggleFilterShown;
			Activity.ActionBar.SetDisplayShowCustomEnabled (false);
		}

		void ToggleFilterShown (object sender, EventArgs e)
		{
			// Flips the two lists: if the filter list is visible it hides and the leaderboard
			// shows, and the other way round.
			bool show = _filterList.Visibility != ViewStates.Visible;
			_filterList.Visibility = show ? ViewStates.Visible : ViewStates.Gone;
			_leaderboardList.Visibility = show ? ViewStates.Gone : ViewStates.Visible;
		}

		void FilterRowClicked (object sender, AdapterView.ItemClickEventArgs e)
		{
			// Header rows are not filters, and the adapter also reports them as disabled.
			if (_filterProvider.IsHeaderCell (e.Position))
				return;
			_filterProvider.ToggleFilterForRow (e.Position);
		}

		#region Data
		/// <summary>
		/// Shows the leaderboard stored on the device.
		/// </summary>
		void ReloadFromDatabase ()
		{
			// Each call builds a new model from the user id, all stored leaderboard items and the
			// start filter, then rebuilds the lists from it.
			_model = new LeaderboardModel (BusinessLayer.UserSession.UserId, BusinessLayer.GetLeaderBoardItems (), _filter);
			ReloadTables ();
		}

		/// <summary>
		/// Reads the daily and all-time leaderboards of every stat type, stores them and shows
		/// them.
		/// </summary>
		async void UpdateDataAsync ()
		{
			// Without a signed-in user nothing is fetched and no progress is shown, so the stored
			// data stays on screen.
			if (!BusinessLayer.IsAuthenticated ())
				return;

			ShowProgress ();
			LeaderboardResponse response = null;
			try {
				// One request covers both windows and all four stat types. TimeoutAfter throws
				// TimeoutException when the request takes too long, which leaves response null.
				// Other exceptions are not caught here.
				response = await APIRequest.GetLeaderboardResponseAsync (true, true, "steps", "meters", "caloriesBurned", "caloriesConsumed").TimeoutAfter (APIRequest.DEFAULT_TIMEOUT);
			} catch (TimeoutException) {
				APIRequest.LogTimeout ("LeaderboardScreen GetLeaderboardResponseAsync", APIRequest.DEFAULT_TIMEOUT);
			}

			// Only a successful response is stored, so a failed one leaves the rows already on the
			// device.
			if (response != null && response.success) {
				StoreCategories (LeaderBoardItem.RecordType_Daily, response.daily);
				StoreCategories (LeaderBoardItem.RecordType_Alltime, response.allTime);
			}

			RunOnMainThread (() => {
				// Progress is hidden before the View check, so it is cleared even when the
				// fragment's view is gone. The list reloads from the database after either
				// outcome, showing fresh rows on success and the earlier stored ones on failure.
				HideProgress ();
				if (View == null)
					return;
				if (response == null || !response.success)
					ShowDialog (Catalog.GetString ("Connection Error"), Catalog.GetString ("Unable to load the leaderboard from the server. Please check your internet connection."), new[] { Catalog.GetString ("OK") }, null);
				ReloadFromDatabase ();
			});
		}

		void StoreCategories (string recordType, LeaderboardResponse.Categories categories)
		{
			if (categories == null)
				return;
			StoreCategory (recordType, LeaderBoardItem.RecordCategory_Steps, categories.steps);
			StoreCategory (recordType, LeaderBoardItem.RecordCategory_Meters, categories.meters);
			StoreCategory (recordType, LeaderBoardItem.RecordCategory_CaloriesBurned, categories.caloriesBurned);
			StoreCategory (recordType, LeaderBoardItem.RecordCategory_CaloriesConsumed, categories.caloriesConsumed);
		}

		/// <summary>
		/// Turns each person into a stored item tagged with the window and stat type, and marks it
		/// SyncedToWeb because it came from the service. The items are then passed to
		/// UpdateLocalLeaderboard for that window and type.
		/// </summary>
		void StoreCategory (string recordType, string recordCategory, List<LeaderboardResponse.Information> people)
		{
			if (people == null)
				return;
			var items = people.Select (p => new LeaderBoardItem {
				UserId = p._id,
				Name = p.name,
				RecordType = recordType,
				RecordCategory = recordCategory,
				Total = ParseTotal (p.total),
				LastUpdated = ParseTime (p.lastUpdated),
				SyncedToWeb = true
			}).ToList ();
			BusinessLayer.UpdateLocalLeaderboard (recordType, recordCategory, items);
		}

		static double ParseTotal (string total)
		{
			double value;
			// Reads the total with the invariant culture, so "1234.5" gives 1234.5 on any locale.
			// Null or unreadable text gives 0.
			return double.TryParse (total, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		/// <summary>
		/// The time of the last update in UTC, from milliseconds since 1970 or a date text.
		/// </summary>
		static DateTime ParseTime (string time)
		{
			double millis;
			if (double.TryParse (time, NumberStyles.Float, CultureInfo.InvariantCulture, out millis))
				return DateTimeUtils.UnixTimeMilliToDateTime (millis);
			DateTime parsed;
			// AssumeUniversal together with AdjustToUniversal reads text with no offset as UTC and
			// converts text that has an offset to UTC.
			if (DateTime.TryParse (time, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out parsed))
				return parsed;
			// If neither form parses, the current UTC time is returned.
			return DateTime.UtcNow;
		}

		void ReloadTables ()
		{
			// Each call creates fresh providers and adapters. The adapters keep no data and ask
			// this fragment for the current provider on every call.
			_provider = new LeaderboardListProvider (_model, BusinessLayer.IsUserMetric (), _filter, _webImageCache, BusinessLayer, Resources);
			_filterProvider = new LeaderboardFilterListProvider (_model, this);
			_leaderboardList.Adapter = new LeaderboardAdapter (this);
			_filterList.Adapter = new LeaderboardFilterAdapter (this);
		}
		#endregion

		#region LeaderboardListCallbacks
		public LeaderboardListProvider GetProvider ()
		{
			return _provider;
		}

		public ProfileImageCache GetProfileImageCache ()
		{
			return _profileImageCache;
		}

		public BusinessLayer GetBusinessLayer ()
		{
			return BusinessLayer;
		}
		#endregion

		#region LeaderboardFilterListCallbacks
		public LeaderboardFilterListProvider GetFilterProvider ()
		{
			return _filterProvider;
		}

		/// <summary>
		/// Both ChangeFilter overloads update the model and then rebuild the lists, so the rows and
		/// the filter check marks show the new choice.
		/// </summary>
		public void ChangeFilter (LeaderboardFilter.Category category)
		{
			_model.ChangeFilter (category);
			ReloadTables ();
		}

		public void ChangeFilter (LeaderboardFilter.Window window)
		{
			_model.ChangeFilter (window);
			ReloadTables ();
		}
		#endregion

		/// <summary>
		/// One LeaderboardCell per ranked person, or one telling that nobody is ranked.
		/// </summary>
		class LeaderboardAdapter : BaseAdapter
		{
			readonly LeaderboardListCallbacks _callbacks;

			public LeaderboardAdapter (LeaderboardListCallbacks callbacks)
			{
				_callbacks = callbacks;
			}

			public override int Count {
				get { return _callbacks.GetProvider ().GetRowCount (); }
			}

			public override Java.Lang.Object GetItem (int position)
			{
				// Rows are built from the provider's view models by position, so no item object is
				// returned.
				return null;
			}

			public override long GetItemId (int position)
			{
				return position;
			}

			public override View GetView (int position, View convertView, ViewGroup parent)
			{
				// A recycled LeaderboardCell is reused and refilled. Any other view is replaced by
				// a new cell that uses the profile image cache.
				var cell = convertView as LeaderboardCell ?? new LeaderboardCell (parent.Context, _callbacks.GetProfileImageCache ());
				cell.UpdateAsync (_callbacks.GetProvider ().ViewModelForRow (position));
				return cell;
			}
		}

		/// <summary>
		/// The filter rows: the headers, and the time intervals and stat types with a check mark on
		/// the chosen ones.
		/// </summary>
		class LeaderboardFilterAdapter : BaseAdapter
		{
			readonly LeaderboardFilterListCallbacks _callbacks;

			public LeaderboardFilterAdapter (LeaderboardFilterListCallbacks callbacks)
			{
				_callbacks = callbacks;
			}

			public override int Count {
				get { return _callbacks.GetFilterProvider ().GetRowCount (0); }
			}

			public override Java.Lang.Object GetItem (int position)
			{
				return null;
			}

			public override long GetItemId (int position)
			{
				return position;
			}

			public override bool IsEnabled (int position)
			{
				return !_callbacks.GetFilterProvider ().IsHeaderCell (position);
			}

			public override View GetView (int position, View convertView, ViewGroup parent)
			{
				var provider = _callbacks.GetFilterProvider ();
				var context = parent.Context;
				// 12 dp converted to pixels for the screen's density; for example, 24 px at
				// density 2.
				int padding = (int)TypedValue.ApplyDimension (ComplexUnitType.Dip, 12, context.Resources.DisplayMetrics);

				// A new row is built on every call, and convertView is not reused.
				var row = new LinearLayout (context);
				row.Orientation = Orientation.Horizontal;
				row.SetPadding (padding, padding, padding, padding);

				var text = new ProximaTextView (context);
				text.Text = provider.GetTextForRow (position);
				text.SetTextColor (provider.IsHeaderCell (position) ? CrossColor.TableSubTextColor.Color : CrossColor.TableTextColor.Color);
				row.AddView (text);

				// The check mark is added only to rows the provider reports as checked.
				if (provider.GetCheckedStatusForRow (position)) {
					var check = new ImageView (context);
					check.SetImageResource (Resource.Drawable.CheckMarkImage);
					row.AddView (check);
				}

				return row;
			}
		}
	}
}
