/*
 * Supplies the text, formatted numbers and images for the detail screen of a single community feed
 * item, which is either a food entry or a workout. Callers obtain an instance through Create,
 * which awaits InitAsync; for workouts, InitAsync loads the activity log and workout record that
 * the title and step count later read. Every label property branches on the two type flags set in
 * the constructor, and a type that is neither yields empty text. Profile pictures go through a
 * small per-instance byte cache keyed by user and size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Globalization;

using Vernacular;
using bellalio;

namespace FitnessBandCore
{
	public class CommunityDetailViewModel : ViewModelBase
	{
		/// <summary>
		/// Fallback stride lengths in centimetres, used when the band reports zero or when the item
		/// belongs to another user.
		/// </summary>
		private const int DEFAULT_WALK_STRIDE_CENTIMETERS = 68;
		private const int DEFAULT_RUN_STRIDE_CENTIMETERS = 83;
		private const double METERS_PER_CENTIMETER = 0.01;

		/// <summary>
		/// Private so that instances come only from Create, which also runs the asynchronous
		/// loading.
		/// </summary>
		private CommunityDetailViewModel(BusinessLayer businessLayer, ProfileHistoryResponse.Item feedItem)
		{
			BusinessLayer = businessLayer;
			FeedItem = feedItem;
			// The flags are fixed here, so assigning FeedItem later does not change which branch
			// the properties take.
			_isFoodItem = (feedItem.ItemType == ProfileHistoryResponse.Item.Type.FoodItem);
			_isWorkoutItem = (feedItem.ItemType == ProfileHistoryResponse.Item.Type.WorkoutItem);
			_profileBytesCache = new LRUCache<string, byte[]>(20);
		}
		public BusinessLayer BusinessLayer { get; set; }

		bool _isFoodItem;
		bool _isWorkoutItem;

		public ProfileHistoryResponse.Item FeedItem { get; set; }
		/// <summary>
		/// Builds a new reversed list for workouts, leaving the feed item's own list untouched;
		/// food comments keep their original order.
		/// </summary>
		public List<ProfileHistoryResponse.Comment> Comments { get { 
				List<ProfileHistoryResponse.Comment> comments = FeedItem.comments.comments; 
				if (_isWorkoutItem) {
					comments = Enumerable.Reverse (comments).ToList ();
				}
				return comments;
			}
		}
		public string DetailImageUrl { 
			get { 
				string url = string.Empty;
				if (_isFoodItem) {
					// For food, the full-size image is preferred over the square one, and a
					// missing image record gives an empty URL.
					url = FeedItem.related.food.img == null ? string.Empty : FeedItem.related.food.img.full ?? FeedItem.related.food.img.square;
				} else if (_isWorkoutItem) {
					// The base URL comes from a stored preference or a built-in default, and the
					// workout id is placed inside the path.
					url = String.Format ((CrossPrefs.getString ("workoutImages:baseUrl") ?? "https://media.example/") + "webImages/{0}/250x150.png", FeedItem.related.workoutId);
				}
				return url;
			}
		}
		public string TitleLabel { 
			get { 
				string title = string.Empty;
				if (_isFoodItem) {
					if (FeedItem == null || FeedItem.related == null || FeedItem.related.food == null || string.IsNullOrEmpty (FeedItem.related.food.food_name)) {
						title = Catalog.GetString ("Food Item");
					} else {
						title = FeedItem.related.food.food_name;
					}
				} else if (_isWorkoutItem) {
					// _workoutResponse is filled only by InitAsync, so without it, or after a
					// timeout there, the generic "Workout" title is shown.
					if (_workoutResponse == null || _workoutResponse.results == null || string.IsNullOrEmpty (_workoutResponse.results.title)) {
						title = Catalog.GetString ("Workout");
					} else {
						title = _workoutResponse.results.title;
					}
				}
				return title; 
			}
		}
		public string DetailsLabel1 { 
			get { 
				string text = string.Empty;
				if (_isFoodItem) {
					text = Catalog.GetString ("Calories");
				} else if (_isWorkoutItem) {
					text = Catalog.GetString ("Distance");
				}
				return text; 
			}
		}
		public string DetailsLabel2 { 
			get { 
				string text = string.Empty;
				if (_isFoodItem) {
					text = Catalog.GetString ("Fat");
				} else if (_isWorkoutItem) {
					text = Catalog.GetString ("Calories");
				}
				return text; 
			}
		}
		public string DetailsLabel3 { 
			get { 
				string text = string.Empty;
				if (_isFoodItem) {
					text = Catalog.GetString ("Protein");
				} else if (_isWorkoutItem) {
					text = Catalog.GetString ("Estimated Time");
				}
				return text; 
			}
		}
		public string DetailsLabel4 { 
			get { 
				string text = string.Empty;
				if (_isFoodItem) {
					text = Catalog.GetString ("Carbohydrates");
				} else if (_isWorkoutItem) {
					text = Catalog.GetString ("Steps");
				}
				return text; 
			}
		}
		public CrossAttributedString DetailsInfoLabel1 { 
			get { 
				List<StringWithDifferentFonts> strings = new List<StringWithDifferentFonts> ();
				string text = string.Empty;
				if (_isFoodItem) {
					// The "#,#" format prints nothing for zero, so a zero-calorie item shows only
					// the unit.
					text = FeedItem.value.ToString ("#,#");
					strings.Add (new StringWithDifferentFonts (text, "ProximaNova-Semibold", 17.0f, false, 0x424141, 255));
					strings.Add (new StringWithDifferentFonts ("/cals", "ProximaNova-Light", 12.0f, false, 0x424141, 255));
				} else if (_isWorkoutItem) {
					if (FeedItem != null && FeedItem.related != null) {
						bool metric = BusinessLayer.FitnessBandDataManager.GetFitnessBandSetting (BusinessLayer.UserSession.UserId).IsMetricUnits;
						// Distance is treated as metres: dividing by 1000 gives kilometres and by
						// 1609.34 gives miles, so 5000 becomes "5" km or "3.1" mi.
						text = (metric ? FeedItem.related.distance / 1000 : FeedItem.related.distance / 1609.34).ToString ("#,0.#");
						strings.Add (new StringWithDifferentFonts (text, "ProximaNova-Semibold", 17.0f, false, 0x424141, 255));
						strings.Add (new StringWithDifferentFonts (metric ? "/km" : "/mi", "ProximaNova-Light", 12.0f, false, 0x424141, 255));
					}
				}
				return CrossAttributedString.FormatMyListOfStrings (strings); 
			}
		}
		public CrossAttributedString DetailsInfoLabel2 { 
			get {
				List<StringWithDifferentFonts> strings = new List<StringWithDifferentFonts> ();
				string text = string.Empty;
				if (_isFoodItem) {
					// servingSize is a position in the food's serving list, and ElementAt throws
					// if it is past the end.
					var foodItem = FeedItem.related.food.servings.serving.ElementAt (FeedItem.related.servingSize);
					// The nutrient is stored as text and parsed with the invariant culture so
					// "3.5" reads the same in every locale; a null or malformed value throws.
					double totalFats = double.Parse (foodItem.fat, CultureInfo.InvariantCulture);
					double bandServings = FeedItem.related.servings;
					// Per-serving grams times the number of servings eaten: 3.5 g and 2 servings
					// give "7".
					text = (bandServings * totalFats).ToString ("#,0.#");
					strings.Add (new StringWithDifferentFonts (text, "ProximaNova-Semibold", 17.0f, false, 0x424141, 255));
					strings.Add (new StringWithDifferentFonts ("/g", "ProximaNova-Light", 12.0f, false, 0x424141, 255));
				} else if (_isWorkoutItem) {
					text = FeedItem.related.calories.ToString ("#,#");
					strings.Add (new StringWithDifferentFonts (text, "ProximaNova-Semibold", 17.0f, false, 0x424141, 255));  
					strings.Add (new StringWithDifferentFonts ("/cals", "ProximaNova-Light", 12.0f, false, 0x424141, 255));
				}
				return CrossAttributedString.FormatMyListOfStrings (strings); 
			}
		}

		public CrossAttributedString DetailsInfoLabel3 { 
			get {
				List<StringWithDifferentFonts> strings = new List<StringWithDifferentFonts> ();
				string text = string.Empty;
				if (_isFoodItem) {
					var foodItem = FeedItem.related.food.servings.serving.ElementAt (FeedItem.related.servingSize);
					double totalProtein = double.Parse (foodItem.protein, CultureInfo.InvariantCulture);
					double bandServings = FeedItem.related.servings;
					text = (bandServings * totalProtein).ToString ("#,0.#");
					strings.Add (new StringWithDifferentFonts (text, "ProximaNova-Semibold", 17.0f, false, 0x424141, 255));
					strings.Add (new StringWithDifferentFonts ("/g", "ProximaNova-Light", 12.0f, false, 0x424141, 255));
				} else if (_isWorkoutItem) {
					text = GetWorkoutDurationString ();
					strings.Add (new StringWithDifferentFonts (text, "ProximaNova-Semibold", 17.0f, false, 0x424141, 255));   
				} 
				return CrossAttributedString.FormatMyListOfStrings (strings); 
			}
		}
		public CrossAttributedString DetailsInfoLabel4 { 
			get { 
				List<StringWithDifferentFonts> strings = new List<StringWithDifferentFonts> ();
				string text = string.Empty;
				if (_isFoodItem) {
					var foodItem = FeedItem.related.food.servings.serving.ElementAt (FeedItem.related.servingSize);
					double totalCarbs = double.Parse (foodItem.carbohydrate, CultureInfo.InvariantCulture);
					double bandServings = FeedItem.related.servings;
					text = (bandServings * totalCarbs).ToString ("#,0.#");
					strings.Add (new StringWithDifferentFonts (text, "ProximaNova-Semibold", 17.0f, false, 0x424141, 255));
					strings.Add (new StringWithDifferentFonts ("/g", "ProximaNova-Light", 12.0f, false, 0x424141, 255));
				} else if (_isWorkoutItem) {
					int steps;
					// The recorded step count is preferred, taken from the last stats entry of the
					// log loaded in InitAsync.
					if (_logActivityResponse != null && _logActivityResponse.stats.steps.Count > 0) {
						steps = (int)_logActivityResponse.stats.steps.Last ().value;
					} else {
						double stride = GetStrideLength ();
						// Otherwise steps are estimated from distance over stride: 1000 m at a
						// 0.68 m walk stride gives 1470 after truncation.
						steps = (int)(FeedItem.related.distance / stride);
					}
					text = steps.ToString ("#,0");
					strings.Add (new StringWithDifferentFonts (text, "ProximaNova-Semibold", 17.0f, false, 0x424141, 255));
				}
				return CrossAttributedString.FormatMyListOfStrings (strings); 
			}
		}
		public string TextfieldPlaceholderText { 
			get {
				return Catalog.GetString ("Add a comment");
			}
		}
		public string SendButtonText { 
			get {
				return Catalog.GetString ("Send");
			}
		}

		/// <summary>
		/// Keys have the form "userId|size" and the cache is created with capacity 20.
		/// </summary>
		protected LRUCache<string, byte[]> _profileBytesCache;

		public async Task<byte[]> GetProfilePictureBytes(string userId, string size)
		{
			byte[] profileBytes = _profileBytesCache.Get(userId + "|" + size);
			if (profileBytes == null)
			{
				// A cache miss resolves the picture URI first, and only a non-null URI is
				// downloaded.
				Uri profileUri = await APIRequest.GetUserProfileAsync(userId, size);
				if (profileUri != null)
				{
					profileBytes = await DownloadHelper.DownloadBytesAsync(profileUri);
				}
				// Whatever was obtained is stored under the key, including a null result.
				_profileBytesCache.Put(userId + "|" + size, profileBytes);
			}
			return profileBytes;
		}

		public static async Task<CommunityDetailViewModel> Create(BusinessLayer businessLayer, ProfileHistoryResponse.Item feedItem)
		{
			var model = new CommunityDetailViewModel(businessLayer, feedItem);
			// Initialisation finishes before the model is returned, so the properties already see
			// any loaded workout data.
			await model.InitAsync ();
			return model;
		}

		private async Task InitAsync()
		{
			if (_isWorkoutItem)
			{
				try
				{
					string workoutId = FeedItem.related.workoutId;
					// Each request gets 10000 ms; a timeout is logged and leaves its field null,
					// while any other exception propagates out of Create.
					var logsList = await TaskExtensions.TimeoutAfter(
							APIRequest.GetActivityLogsAsync(0, 0, string.Empty, workoutId), 10000);
					// Only the first log returned is used, and a null list leaves the field null.
					_logActivityResponse = logsList?.FirstOrDefault();
				}
				catch (TimeoutException)
				{
					APIRequest.LogTimeout("GetActivityLogsAsync", 10000);
				}

				// This runs even when the log request above timed out, since each call has its own
				// try block.
				try
				{
					_workoutResponse = await TaskExtensions.TimeoutAfter(
						APIRequest.GetWorkoutAsync(FeedItem.related.workoutId), 10000);
				}
				catch (TimeoutException)
				{
					APIRequest.LogTimeout("GetWorkoutAsync", 10000);
				}
			}
		}

		private double GetStrideLength()
		{
			double strideLength;
			// Only the current user's own items use the band's configured strides; other users get
			// the defaults.
			if (FeedItem.userId == this.BusinessLayer.UserSession.UserId)
			{
				if (FeedItem.related.type == "run")
				{
					int runStride = BusinessLayer.GetFitnessBandRunStride();
					// A stride of zero means none is set, so the default is used: 83 cm becomes
					// 0.83 m.
					int runStrideCm = (runStride != 0) ? runStride : DEFAULT_RUN_STRIDE_CENTIMETERS;
					strideLength = (runStrideCm) * METERS_PER_CENTIMETER;
				}
				else
				{
					int walkStride = BusinessLayer.GetFitnessBandWalkStride();
					int walkStrideCm = (walkStride != 0) ? walkStride : DEFAULT_WALK_STRIDE_CENTIMETERS;
					strideLength = (walkStrideCm) * METERS_PER_CENTIMETER;
				}
			}
			else
			{
				int otherUserStrideCm = FeedItem.related.type == "run" ? DEFAULT_RUN_STRIDE_CENTIMETERS : DEFAULT_WALK_STRIDE_CENTIMETERS;
				strideLength = (otherUserStrideCm) * METERS_PER_CENTIMETER;
			}
			return strideLength;
		}

		WorkoutResponse _workoutResponse;
		ActivityLogsResponse _logActivityResponse;

		/// <summary>
		/// Returns null without any download when the item has no image URL.
		/// </summary>
		public async Task<byte[]> DetailImageBytes()
		{
			string detailImageUrl = this.DetailImageUrl;
			byte[] detailBytes = null;
			if (!string.IsNullOrEmpty(detailImageUrl))
			{
				detailBytes = await DownloadHelper.DownloadBytesAsync(new Uri(detailImageUrl));
			}
			return detailBytes;
		}

		public string GetCommentTime(string date)
		{
			string commentTime = string.Empty;
			DateTime lastDate;
			if (!DateTime.TryParse(date, out lastDate))
			{
				return commentTime;
			}

			// Compares against local time; a date in the future gives a negative span and falls
			// through to "Less than a minute ago".
			var timeDifference = DateTime.Now - lastDate;

			// Each unit is used only when the value is strictly above one and is then truncated:
			// 400 days gives "1 years ago", while exactly 24 hours is not more than one day and
			// gives "24 hours ago".
			if (timeDifference.TotalDays / 365 > 1)
			{
				commentTime = ((int)(timeDifference.TotalDays / 365)).ToString() + " " + Catalog.GetString("years ago");
			}
			else if (timeDifference.TotalDays > 1)
			{
				commentTime = ((int)timeDifference.TotalDays).ToString() + " " + Catalog.GetString("days ago");
			}
			else if (timeDifference.TotalHours > 1)
			{
				commentTime = ((int)timeDifference.TotalHours).ToString() + " " + Catalog.GetString("hours ago");
			}
			else if (timeDifference.TotalMinutes > 1)
			{
				commentTime = ((int)timeDifference.TotalMinutes).ToString() + " " + Catalog.GetString("minutes ago");
			}
			else
			{
				commentTime = Catalog.GetString("Less than a minute ago");
			}
			return commentTime;
		}

		public string GetWorkoutDurationString()
		{
			int totalSeconds = FeedItem.related.duration;
			// The duration is read as milliseconds and split into two-digit parts, so 3,725,000
			// gives "01:02:05"; ts.Hours leaves out whole days.
			TimeSpan ts = TimeSpan.FromMilliseconds(totalSeconds);

			string result = String.Format(
				"{0}:{1}:{2}",
				ts.Hours.ToString("00"),
				ts.Minutes.ToString("00"),
				ts.Seconds.ToString("00"));

			return result; 
		}

		public override void DidStart ()
		{
		}

		public override void DidStop ()
		{
		}
	}
}
