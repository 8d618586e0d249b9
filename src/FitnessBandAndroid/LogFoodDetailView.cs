/*
 * An expandable food row for the log screen: a header with the food's name and a circular
 * thumbnail, and a details section with serving, meal and nutrient values plus a large picture.
 * Setting ViewModel stores its FoodToLog, subscribes to its image-loaded event, refreshes the
 * labels and then starts the image load. The event handler reuses cached bitmaps or decodes the
 * image bytes, and shows them or placeholders. Touches on the header, serving row, meal row and
 * nutrition-facts button raise the matching public handler with the current food. Decoded bitmaps,
 * placeholders included, are kept in the shared BitmapCache for five minutes under keys derived
 * from the image URL.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using FitnessBandCore;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Vernacular;
using bellalio;
using bellalioandroid;

namespace FitnessBandAndroid
{
	/// <summary>
	/// Food detail view. Widgets are named as the model field, hungarian notation sucks and views should not be whatever there were.
	/// </summary>
	public class LogFoodDetailView : LinearLayout
	{
		/// <summary>
		/// Cache keys for the placeholder bitmaps; they are fixed strings, so every view sharing
		/// the same BitmapCache reuses one decoded placeholder of each size.
		/// </summary>
		const string EmptyLargeFoodImageKey = "FoodDetail:LargeImageEmpty";
		const string EmptySmallFoodImageKey = "FoodDetail:SmallImageEmpty";

		ProximaTextView FoodName;
		ProximaTextView ServingAmount;
		ProximaTextView ServingInfo;
		ProximaTextView MealInfo;
		ProximaTextView CaloriesValue;
		ProximaTextView CalorieDescription;
		ProximaTextView ProteinValue;
		ProximaTextView ProteinDescription;
		ProximaTextView FatsValue;
		ProximaTextView FatDescription;
		ProximaTextView CarbsValue;
		ProximaTextView CarbDescription;
		RelativeLayout foodRow;
		ProgressBar LargeImageProgressBar;
		ImageView SmallCircleImageView;
		ImageView LargeImageView;
		LinearLayout detailsSection;
		ImageView visibilityArrow;

		/// <summary>
		/// Value labels in a fixed order, built once in Initialize and handed unchanged to
		/// FoodDetailHelper.UpdateView on each refresh.
		/// </summary>
		List<CrossLabel> labelList;

		/// <summary>
		/// Public delegate fields raised through FireItemSelectionHandler when a touch is released;
		/// each may be null, in which case that touch does nothing.
		/// </summary>
		public EventHandler<FoodDetailItemSelectionArgs> OnFoodItemHeaderClicked;
		public EventHandler<FoodDetailItemSelectionArgs> OnServingSizeChangeRequested;
		public EventHandler<FoodDetailItemSelectionArgs> OnMealChangeRequested;
		public EventHandler<FoodDetailItemSelectionArgs> OnNutritionFactsRequested;

		#region model interaction

		/// <summary>
		/// Food taken from the current view model whenever ViewModel is set; every event argument
		/// and label refresh reads this field.
		/// </summary>
		FoodToLog _food;

		/// <summary>
		/// Food detail view model holding <c>FoodToLog</c> datum 
		/// </summary>
		/// <value>The view model.</value>
		FoodDetailViewModel _viewModel;
		public FoodDetailViewModel ViewModel {
			get {
				return _viewModel;
			}
			// Detaches from the previous model first so its image callbacks no longer reach this
			// view, then attaches to the new one. The new value must not be null, since its Food
			// is read straight away. UpdateView runs last, after the subscription, so an image
			// loaded by that call is delivered to this view.
			set {
				if (_viewModel != null)
				{
					_viewModel.OnFoodImageLoaded -= OnFoodImageLoaded;	
				}
				_viewModel = value;
				_food = _viewModel.Food;
				// subscribe for callbacks
				_viewModel.OnFoodImageLoaded += OnFoodImageLoaded;

				UpdateView ();
			}
		}

		/// <summary>
		/// Shared cache passed in by the constructor; it holds the decoded large, circular small
		/// and placeholder bitmaps.
		/// </summary>
		protected BitmapCache _bitmapCache;

		#endregion

		/// <summary>
		/// The only usable constructor, since the two attribute-set constructors throw; the cache
		/// is stored before Initialize inflates the layout.
		/// </summary>
		public LogFoodDetailView (Context context, BitmapCache bitmapCache) : base(context)
		{
			_bitmapCache = bitmapCache;
			Initialize ();
		}

		public LogFoodDetailView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			throw new Exception ("unsupported constructor");
		}

		public LogFoodDetailView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			throw new Exception ("unsupported constructor");
		}

		/// <summary>
		/// Diameter used when cropping the circular thumbnail: the image view's width once it has
		/// been laid out, otherwise 80. For example, before the first layout pass Width is 0, so 80
		/// is used.
		/// </summary>
		public int SmallPicSize {
			get {
				// default value if image size unknown
				if (SmallCircleImageView != null && SmallCircleImageView.Width > 0) {
					return SmallCircleImageView.Width;
				} else {
					return 80;
				}
			}
		}

		/// <summary>
		/// Inflates the layout into this view, so it has to run before any FindViewById lookup. It
		/// then sets the localized fixed labels (for example "meal" becomes "MEAL:"), keeps
		/// references to the value widgets and wires the touch handlers.
		/// </summary>
		void Initialize() 
		{
			// inflate the layout
			Inflate (Context, Resource.Layout.LogFoodDetailViewLayout, this);

			// setup meal details labels
			var mealLabel = FindViewById<ProximaTextView> (Resource.Id.logFoodDetailMealLabel);
			mealLabel.Text = Catalog.GetString ("meal", null).ToUpper() + ":";

			// setup nutrition info labels
			var nutritionInfoLabel = FindViewById<ProximaTextView> (Resource.Id.logFoodDetailNutritionInfoLabel);
			nutritionInfoLabel.Text = Catalog.GetString ("nutrition info", null).ToUpper() + ":";

			// setup serving details labels
			var servingLabel = FindViewById<ProximaTextView> (Resource.Id.logFoodDetailServingLabel);
			servingLabel.Text = Catalog.GetString ("serving size", null).ToUpper() + ":";

			// setup nutrition labels
			var caloriesLabel = FindViewById<ProximaTextView> (Resource.Id.logFoodDetailCaloriesLabel);
			caloriesLabel.Text = Catalog.GetString ("Calories", null);
			var proteinLabel = FindViewById<ProximaTextView> (Resource.Id.logFoodDetailProteinLabel);
			proteinLabel.Text = Catalog.GetString ("Protein", null);
			var totalFatLabel = FindViewById<ProximaTextView> (Resource.Id.logFoodDetailFatLabel);
			totalFatLabel.Text = Catalog.GetString ("Total Fat", null);
			var totalCarbLabel = FindViewById<ProximaTextView> (Resource.Id.logFoodDetailCarbsLabel);
			totalCarbLabel.Text = Catalog.GetString ("Total Carb", "Carb is short for carbohydrate");

			// setup food details widgets maps
			FoodName = FindViewById<ProximaTextView> (Resource.Id.logFoodDetailFoodNameValueLabel);
			ServingAmount = FindViewById<ProximaTextView> (Resource.Id.logFoodDetailServingAmountValueLabel);
			ServingInfo = FindViewById<ProximaTextView> (Resource.Id.logFoodDetailServingInfoValueLabel);
			MealInfo = FindViewById<ProximaTextView> (Resource.Id.logFoodDetailMealInfoValueLabel);

			// setup nutrition labels widget maps
			CaloriesValue = FindViewById<ProximaTextView> (Resource.Id.logFoodDetailCaloriesValueLabel);
			CalorieDescription = FindViewById<ProximaTextView> (Resource.Id.logFoodDetailCaloriesUnitsLabel);
			ProteinValue = FindViewById<ProximaTextView> (Resource.Id.logFoodDetailProteinValueLabel);
			ProteinDescription = FindViewById<ProximaTextView> (Resource.Id.logFoodDetailProteinUnitsLabel);
			FatsValue = FindViewById<ProximaTextView> (Resource.Id.logFoodDetailFatValueLabel);
			FatDescription = FindViewById<ProximaTextView> (Resource.Id.logFoodDetailFatUnitsLabel);
			CarbsValue = FindViewById<ProximaTextView> (Resource.Id.logFoodDetailCarbsValueLabel);
			CarbDescription = FindViewById<ProximaTextView> (Resource.Id.logFoodDetailCarbsUnitLabel);

			// setup food image view
			LargeImageProgressBar = FindViewById<ProgressBar> (Resource.Id.foodImageProgressBar);
			SmallCircleImageView = FindViewById<ImageView> (Resource.Id.circler_imageview);
			LargeImageView = FindViewById<ImageView> (Resource.Id.largeFoodImageView);

			// setup details section
			detailsSection = FindViewById<LinearLayout>(Resource.Id.logFoodDetailExtraDetailsView);

			// setup down arrow
			visibilityArrow = FindViewById<ImageView>(Resource.Id.logFoodDetailExpandDetailsImageView);

			// setup food row
			foodRow = FindViewById<RelativeLayout>(Resource.Id.logFoodDetailMainRowContainer);
			// Acts only on the release of a touch (Up), so a tap raises the header handler once
			// rather than on the press and move events as well.
			foodRow.Touch += delegate(object sender, TouchEventArgs e) {
				if (e.Event.Action == MotionEventActions.Up) {
					ClickRowHeader();
				}
			};

			var servingSizeButton = FindViewById<RelativeLayout>(Resource.Id.logFoodDetailServingRow);
			servingSizeButton.Touch += delegate(object sender, TouchEventArgs e) {
				if (e.Event.Action == MotionEventActions.Up) {
					ChangeServingSize();
				}
			};

			var changeMealButton = FindViewById<RelativeLayout>(Resource.Id.logFoodDetailMealRow);
			changeMealButton.Touch += delegate(object sender, TouchEventArgs e) {
				if (e.Event.Action == MotionEventActions.Up) {
					ChangeMeal();
				}
			};

			var viewNutritionFactsButton = FindViewById<TextView>(Resource.Id.logFoodDetailNutritionFactsButton);
			viewNutritionFactsButton.Text = Catalog.GetString("View All Nutrition Facts", null);
			viewNutritionFactsButton.Touch += delegate(object sender, TouchEventArgs e) {
				if (e.Event.Action == MotionEventActions.Up) {
					RequestNutritionFacts();
				}
			};

			labelList = new List<CrossLabel>() 
			{
				// details
				(TextView)FoodName,(TextView)ServingAmount,(TextView)ServingInfo,(TextView)MealInfo,
				// nutrition
				(TextView)CaloriesValue,(TextView)CalorieDescription,(TextView)ProteinValue,(TextView)ProteinDescription,
				(TextView)FatsValue,(TextView)FatDescription,(TextView)CarbsValue,(TextView)CarbDescription,
			};
		}

		/// <summary>
		/// Fills the labels, sets the arrow and shows or hides the details section from
		/// shouldDisplayDetails, then awaits the model's image load, whose result arrives through
		/// OnFoodImageLoaded.
		/// </summary>
		async Task UpdateView() 
		{
			FoodDetailHelper.UpdateView (labelList, _food);
			FoodDetailHelper.shouldDisplayDownArrow (this.visibilityArrow, _food.shouldDisplayDetails);
			detailsSection.Visibility =  _food.shouldDisplayDetails ? ViewStates.Visible : ViewStates.Gone;

			await _viewModel.LoadFoodImage();
		}

		/// <summary>
		/// Null image data means there is no picture, so both placeholders are shown. Otherwise
		/// each size is looked up by the food's image_url plus a suffix; a URL u gives the keys
		/// u_large and u_small. Only a cache miss decodes the bytes. The small copy is decoded
		/// separately and cropped to a circle of SmallPicSize before both are cached for five
		/// minutes.
		/// </summary>
		void OnFoodImageLoaded(object sender, FoodDetailViewModel.FoodImageLoadedEventArgs e) {
			if (e.ImageData != null) 
			{
				Bitmap largeBitmap;
				string largeImageUrl = _viewModel.Food.foodDetails.image_url + "_large";
				if (_bitmapCache.TryGet (largeImageUrl, out largeBitmap)) {
					// use the cached large image
				} else
				{
					largeBitmap = ImageHelper.DecodeByteArrayCarefully(e.ImageData, 0, e.ImageData.Length, "Food");
					// add to the cache
					_bitmapCache.AddOrUpdate(largeImageUrl, largeBitmap, TimeSpan.FromMinutes(5));
				}

				Bitmap smallBitmap;
				// small image
				string smallImageUrl = _viewModel.Food.foodDetails.image_url + "_small";
				if (_bitmapCache.TryGet (smallImageUrl, out smallBitmap)) {
					// use the cached small image
				}
				else {
					smallBitmap = ImageHelper.DecodeByteArrayCarefully(e.ImageData, 0, e.ImageData.Length, "Food");
					smallBitmap = ImageHelper.CropBitmapToCircle (smallBitmap, this.SmallPicSize, 4);
					// cache the image
					_bitmapCache.AddOrUpdate(smallImageUrl, smallBitmap, TimeSpan.FromMinutes(5));
				}

				// set the food images
				SetFoodImages(largeBitmap, smallBitmap);
			} else 
			{
				// set the food images
				SetFoodImages(null, null);
			}
		}

		/// <summary>
		/// Event data carrying the food the view held at the moment the touch was handled.
		/// </summary>
		public class FoodDetailItemSelectionArgs : EventArgs {
			public FoodDetailItemSelectionArgs(FoodToLog food) {
				Food = food;
			}

			public FoodToLog Food { get; set; }
		}

		void ClickRowHeader() {
			// fire off to the delegate
			FireItemSelectionHandler (OnFoodItemHeaderClicked);
		}

		void ChangeServingSize() {
			// fire off to the delegate
			FireItemSelectionHandler (OnServingSizeChangeRequested);
		}

		void ChangeMeal() {
			// fire off to the delegate
			FireItemSelectionHandler (OnMealChangeRequested);
		}

		void RequestNutritionFacts() {
			// fire off to the delegate
			FireItemSelectionHandler (OnNutritionFactsRequested);
		}

		/// <summary>
		/// Always hides the progress bar first. If either bitmap is missing, both are replaced by
		/// placeholders, even when the other one loaded. The placeholders come from the cache or
		/// are decoded from the filler drawable, with the small one cropped to a circle, and are
		/// then cached for five minutes.
		/// </summary>
		void SetFoodImages(Bitmap large, Bitmap small) {
			// hide the spin wheel
			LargeImageProgressBar.Visibility = ViewStates.Gone;

			// if either small or large image is null
			if (large == null || small == null) {
				// set empty food image bitmap as the placeholder
				if (_bitmapCache.TryGet(EmptyLargeFoodImageKey, out large)) {
					SetLargeImage (large);
				} else
				{
					// decode the image
					large = ImageHelper.DecodeResourceCarefully(this.Resources, Resource.Drawable.image_foodfiller, null);
					// add to the cache
					_bitmapCache.AddOrUpdate(EmptyLargeFoodImageKey, large, TimeSpan.FromMinutes(5));
					// set the image
					SetLargeImage (large);
				}
				// set the empty food image, this only happens if the search image is null
				if (_bitmapCache.TryGet(EmptySmallFoodImageKey, out small)) {
					SetSmallImage (small);
				}
				else {
					// decode the image
					small = ImageHelper.DecodeResourceCarefully(this.Resources, Resource.Drawable.image_foodfiller, null);
					// crop the image to small circle
					small = ImageHelper.CropBitmapToCircle(small, this.SmallPicSize, 4);
					// add to the cache
					_bitmapCache.AddOrUpdate(EmptySmallFoodImageKey, small, TimeSpan.FromMinutes(5));
					// set the image
					SetSmallImage (small);
				}
			}
			else {
				SetLargeImage (large);
				SetSmallImage (small);
			}
		}

		void SetLargeImage(Bitmap bitmap) {
			LargeImageView.SetImageBitmap (bitmap);
		}

		void SetSmallImage(Bitmap bitmap) {
			SmallCircleImageView.SetImageBitmap (bitmap);
		}

		/// <summary>
		/// Builds the arguments from the current food and invokes the handler with this view as
		/// sender, only when a handler is assigned.
		/// </summary>
		void FireItemSelectionHandler(EventHandler<FoodDetailItemSelectionArgs> handler) {
			// fire off to the delegate
			var args = 	new FoodDetailItemSelectionArgs(_food);
			if (handler != null) {
				handler(this, args);
			}
		}

	}
}
