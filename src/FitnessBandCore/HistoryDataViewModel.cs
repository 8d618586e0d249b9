/*
 * Builds view models for a user's history feed. BaseHistoryViewModel pages through profile history
 * via an abstract fetch that subclasses supply, keeps only food entries and distance workouts in
 * FeedItems, and raises OnTableDataChanged after each page it accepts.
 * BaseHistoryFeedItemViewModel wraps one such item: it formats its title and timestamp and loads
 * its detail image through an LRU cache passed in by the caller. A static registry shared by all
 * item instances makes loads of the same URL run one at a time, so later callers find the image
 * already cached. A handler must be assigned to OnDetailImageBytesLoaded before
 * LoadDetailImageAsync runs, or the loaded image is not delivered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using bellalio;
using System.Net;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Xamarin.Social.Services;
using FitnessBandCore;

namespace FitnessBandCore
{
    public abstract class BaseHistoryFeedItemViewModel
    {
        /// <summary>
        /// Cache key for the placeholder image shown when an item has no image URL.
        /// </summary>
        private const string EmptyFoodImageName = "UserHistoryFeedItemView:EmptyFoodImage";
        protected const string Bucket = "ifit-workouts";

        public delegate Task DetailImageBytesLoadedEvent(
            BaseHistoryFeedItemViewModel viewModel,
            CrossImage crossImage);
        public delegate Task ProfilePictureBytesLoadedEvent(
            BaseHistoryFeedItemViewModel viewModel,
            byte[] bytes);

        protected ProfileHistoryResponse.Item _feedItem;
        protected int _index;
        protected LRUCache<string, CrossImage> _cache;

        public DetailImageBytesLoadedEvent OnDetailImageBytesLoaded;
        public ProfilePictureBytesLoadedEvent OnProfilePictureBytesLoaded;

        public BaseHistoryFeedItemViewModel(ProfileHistoryResponse.Item feedItem, int index, LRUCache<string, CrossImage> cache)
        {
            _feedItem = feedItem;
            _index = index;
            _cache = cache;
        }

        protected abstract string GetActionPrompt(ProfileHistoryResponse.Item feedItem);

        public string UserActionPrompt
        {
            get { return GetActionPrompt(_feedItem); }
        }

        public string FeedItemTypeDisplay
        {
            get
            {
                // Food items read related.food without a null check, so a food item must carry
                // food data.
                if (_feedItem.ItemType == ProfileHistoryResponse.Item.Type.FoodItem)
                {
                    // With a brand the result is brand, a space, then food name, e.g. brand "Acme"
                    // and name "Oats" give "Acme Oats".
                    if (!string.IsNullOrEmpty(_feedItem.related.food.brand_name))
                    {
                        return _feedItem.related.food.brand_name + " " + _feedItem.related.food.food_name;
                    }
                    else
                    {
                        return _feedItem.related.food.food_name;
                    }
                }

                if (_feedItem.ItemType == ProfileHistoryResponse.Item.Type.WorkoutItem && _feedItem.related.type != null)
                {
                    // Only the first character is uppercased, so "running" becomes "Running"; a
                    // one-character type is returned unchanged.
                    if (_feedItem.related.type.Length > 1)
                    {
                        return _feedItem.related.type[0].ToString().ToUpper() + _feedItem.related.type.Substring(1);
                    }
                    else
                    {
                        return _feedItem.related.type;
                    }
                }

                return string.Empty;
            }
        }

        public Uri ImageUrl
        {
            get
            {
                if (_feedItem.ItemType == ProfileHistoryResponse.Item.Type.WorkoutItem)
                {
                    // The base URL comes from the "workoutImages:baseUrl" preference, or the S3
                    // host when that is unset. It is followed by the bucket, "webImages", the
                    // workout id and "250x150.png".
                    return new Uri(string.Format((CrossPrefs.getString("workoutImages:baseUrl") ?? "https://s3.amazonaws.com/") + "{0}/webImages/{1}/250x150.png", Bucket, _feedItem.related.workoutId));
                }

                if (_feedItem.ItemType == ProfileHistoryResponse.Item.Type.FoodItem)
                {
                    // The full image is preferred over the square one. If img exists but both are
                    // empty, control falls through to the final null.
                    if (_feedItem.related.food.img != null)
                    {
                        if (!String.IsNullOrEmpty(_feedItem.related.food.img.full))
                        {
                            return new Uri(_feedItem.related.food.img.full);
                        }
                        else if (!String.IsNullOrEmpty(_feedItem.related.food.img.square))
                        {
                            return new Uri(_feedItem.related.food.img.square);
                        }
                    }
                    else
                    {
                        return null;
                    }
                }

                return null;
            }
        }

        public Uri ProfilePicture
        {
            get;
            set;
        }

        public string ItemUserId
        {
            get { return _feedItem.userId; }
        }

        public DateTime Timestamp
        {
            // startTime is in milliseconds and is divided down to whole seconds before conversion,
            // e.g. 1500000000123 becomes 1500000000; the result is shown in local time.
            get { return DateTimeUtils.UnixTimeToDateTime((int)(_feedItem.startTime / 1000)).ToLocalTime(); }
        }

        public string TimestampPretty
        {
            get
            {
                // The user's clock setting chooses between hour-minute with a lowercased AM/PM
                // designator and 24-hour time; both forms start with weekday, month abbreviation
                // and day.
                if (BusinessLayer.Instance.GetFitnessBandSetting().IsTwelveHourClock)
                {
                    return Timestamp.ToString(@"ddd MMM d h:mm") + " " + Timestamp.ToString(@"tt").ToLower();
                }
                else
                {
                    return Timestamp.ToString(@"ddd MMM d HH:mm");
                }
            }
        }

        public int Index
        {
            get { return _index; }
        }

        /// <summary>
        /// Maps each URL being loaded to a completion source that waiters await. It is static, so
        /// it is shared across all feed item instances.
        /// </summary>
        private static Dictionary<Uri, TaskCompletionSource<bool>> currentUrisBeingLoaded = new Dictionary<Uri, TaskCompletionSource<bool>>();
        public async Task LoadDetailImageAsync()
        {
            if (ImageUrl == null)
            {
                // no image for this food, must load and cache empty image
                var emptyImage = _cache.Get(EmptyFoodImageName);
                // The placeholder is decoded from the drawable resource only when it is missing
                // from the cache, including after the LRU has evicted it.
                if (emptyImage != null)
                {
                    DetailImageLoaded(emptyImage);
                }
                else
                {
                    emptyImage = new CrossImage(ImageHelper.DecodeResourceCarefully(Application.Context.Resources, Resource.Drawable.empty_food_image, "BaseHistoryFeed"));
                    _cache.Put(EmptyFoodImageName, emptyImage);
                    DetailImageLoaded(emptyImage);
                }
                return;
            }

            // Another load of this image runs: wait until none does (two waiters must not both start one).
            TaskCompletionSource<bool> loading;
            // The entry is checked again after each wait because another waiter may have
            // registered a new load in the meantime.
            while (currentUrisBeingLoaded.TryGetValue(ImageUrl, out loading))
            {
                await loading.Task;
            }
            // Registering before the cache check and download makes later callers for this URL
            // wait and then read the cache this load fills.
            currentUrisBeingLoaded[ImageUrl] = new TaskCompletionSource<bool>();

            var x = _cache.Get(ImageUrl.ToString());
            if (x == null)
            {
                byte[] imageBytes = null;
                try
                {
                    // A WebException leaves imageBytes null, so nothing is cached and no callback
                    // fires, but the registry entry is still released below.
                    imageBytes = await DownloadHelper.LoadBytesAsync(ImageUrl);
                }
                catch (WebException)
                {
                }
                if (imageBytes != null)
                {
                    var image = await ImageHelper.DecodeByteArrayAsyncCarefully(imageBytes, 0, imageBytes.Length, "BaseHistoryFeed");
                    x = new CrossImage(image);
                    _cache.Put(ImageUrl.ToString(), x);
                }
            }

            // The entry is removed before SetResult so that a waiter resumed by it finds no entry
            // and goes on to the cache.
            var source = currentUrisBeingLoaded[ImageUrl];
            currentUrisBeingLoaded.Remove(ImageUrl);
            source.SetResult(true);

            if (x != null)
            {
                DetailImageLoaded(x);
            }
        }

        private void DetailImageLoaded(CrossImage image)
        {
            if (OnDetailImageBytesLoaded != null)
            {
                OnDetailImageBytesLoaded(this, image);
            }
        }
    }

    public abstract class BaseHistoryViewModel : ViewModelBase
    {
        /// <summary>
        /// The fetch window set below spans 200 days back from construction time.
        /// </summary>
        protected const int MaxPreviousDays = 200;

        protected LRUCache<string, CrossImage> _lruCache;
        protected BusinessLayer _businessLayer;
        private string _userFullName;
        protected int _currentActivityCount = 0;

        protected List<ProfileHistoryResponse.Item> _feedItems = new List<ProfileHistoryResponse.Item>();

        public Action OnTableDataChanged;

        public BaseHistoryViewModel(BusinessLayer businessLayer)
        {
            _businessLayer = businessLayer;
            // Cache capacity is ten images.
            _lruCache = new LRUCache<string, CrossImage>(10);
        }

        protected abstract Task<ProfileHistoryResponse> GetHistoryResponse(
            BusinessLayer businessLayer,
            int page,
            DateTime startTime,
            DateTime endTime);

        public string UserFullName
        {
            get { return _userFullName ?? _businessLayer.GetUserFullName(); }
            set { _userFullName = value; }
        }

        protected int CurrentActivityCount
        {
            get { return _currentActivityCount; }
            // Clamped at zero, so extra decrements cannot make IsProcessingInBackground stay false
            // through a later increment.
            set { _currentActivityCount = Math.Max(value, 0); }
        }

        public bool IsProcessingInBackground
        {
            get { return CurrentActivityCount > 0; }
        }

        public List<ProfileHistoryResponse.Item> FeedItems
        {
            get { return _feedItems; }
        }

        protected int _currentMaxFeedPageRequested = 0;
        protected DateTime _startTime = DateTime.Now.AddDays(-200);
        protected DateTime _endTime = DateTime.Now;

        public DateTime StartTime
        {
            get { return _startTime; }
        }

        public DateTime EndTime
        {
            get { return _endTime; }
        }

        public int CurrentMaxFeedPageRequested
        {
            get { return _currentMaxFeedPageRequested; }
        }

        public int ValidFeedItemsReceived
        {
            get;
            set;
        }

        protected bool _canRequestNextFeedPage = true;

        public bool CanRequestNextFeedPage
        {
            get { return _canRequestNextFeedPage; }
        }

        public bool ProcessingBackground
        {
            get;
            set;
        }

        public async Task<bool> GetNextFeedPage()
        {
            if (!_canRequestNextFeedPage)
            {
                return false;
            }

            // Clearing the flag blocks overlapping calls. It is set again only after a successful
            // non-empty page, so a failed or empty page ends paging and later calls return false.
            _canRequestNextFeedPage = false;

            Console.WriteLine("requesting next page");

            CurrentActivityCount++;

            await Task.Delay(2);

            // _currentMaxFeedPageRequested is the zero-based page index, so the first call
            // requests page 0.
            var response = await GetHistoryResponse(_businessLayer, _currentMaxFeedPageRequested, _startTime, _endTime);

            if (response == null || !response.success || response.items.Count == 0)
            {
                CurrentActivityCount--;
                return false;
            }

            CurrentActivityCount--;
            _currentMaxFeedPageRequested++;

            _canRequestNextFeedPage = true;

            response.items.OrderBy(ri => ri.startTime);

            foreach (var item in response.items)
            {
                // Each item records the page it came from: after page 0 the counter is 1, so items
                // get fromPage 0.
                item.fromPage = _currentMaxFeedPageRequested - 1;

                // Only "caloriesConsumed" items with food data and "distance" items with a workout
                // id are kept. All other items are dropped, but the page still counts as received.
                if (item.type.Equals("caloriesConsumed") && item.related != null && item.related.food != null)
                {
                    _feedItems.Add(item);
                }
                else if (item.type.Equals("distance") && item.related != null && item.related.workoutId != null)
                {
                    _feedItems.Add(item);
                }
            }

            if (OnTableDataChanged != null)
            {
                OnTableDataChanged();
            }
            return true;
        }

        /// <summary>
        /// Converts a millisecond timestamp to whole seconds, e.g. 1700000000999 gives 1700000000.
        /// </summary>
        protected int TruncateZerosFromWebTime(long time)
        {
            return (int)(time / 1000);
        }

        /// <summary>
        /// Lifecycle hooks from ViewModelBase that do nothing here.
        /// </summary>
        public override void DidStart()
        {

        }

        public override void DidStop()
        {

        }
    }
}
