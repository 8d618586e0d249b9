// The food-logging activity, opened by CaloriesDashboardScreen's centre button. It hosts the
// LogNutrition*/LogFood/NutritionFacts/SearchFood* screens (LogNutritionFragmentBase) one at a time in
// its frame, under the food search bar (FoodSearchView) and an action bar each screen describes with an
// ActionBarDelegate. All screens share one list of foods to log (FoodsToLog): picked by category, from
// the food library, by search or by barcode, then logged from LogFoodScreen.
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using bellalio;
using FitnessBandCore;
using Vernacular;
using ZXing.Mobile;

namespace FitnessBandAndroid
{
	/// <summary>
	/// OnBackPressed handles back in order of priority: first the front screen's own
	/// HandleBackRequested, then shrinking a widened search bar, then popping one screen, and only
	/// when the back stack is empty does it quit. The search callbacks and ShowMessage feed the
	/// same message dialog.
	/// </summary>
	[Activity (Label = "LogNutritionActivity", Theme = "@style/WhiteDesignCustomTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, WindowSoftInputMode = SoftInput.StateHidden)]
	public class LogNutritionActivity : BaseFitnessBandActivity
	{
		// What a hosted screen shows in the action bar: the two buttons' images (-1: no button), their
		// handlers and the title.
		public class ActionBarDelegate
		{
			public int LeftButtonResource { get; set; }
			public int RightButtonResource { get; set; }
			public EventHandler LeftButtonTapped { get; set; }
			public EventHandler RightButtonTapped { get; set; }
			public string Title { get; set; }
		}

		/// <summary>
		/// Timeout passed to FetchFoodDetails and SearchForFoodByBarcode, and the same value is
		/// reported to APIRequest.LogTimeout when either call times out.
		/// </summary>
		const int SearchTimeout = 10000;

		/// <summary>
		/// One view model is shared by the search bar and the logging calls, and the hosted screens
		/// get its parts through the Get...ViewModel methods, so a food selected on one screen is
		/// seen by the next.
		/// </summary>
		QuickFoodViewModel _viewModel;
		/// <summary>
		/// SelectCategory sets this just before the item-list screen is pushed, and
		/// GetQuickFoodItemViewModel reads it, so it is null until a category has been picked.
		/// </summary>
		QuickFoodCategory _selectedCategory;
		FoodSearchView _foodSearchView;
		ImageButton _leftButton;
		ImageButton _rightButton;
		TextView _titleTextView;
		/// <summary>
		/// Holds the delegate whose handlers are attached to the two buttons, so the setter can
		/// detach exactly those before the next screen's delegate is applied.
		/// </summary>
		ActionBarDelegate _actionBarDelegate;
		/// <summary>
		/// The bar visibility the front screen asked for; OnBackPressed restores it after typing or
		/// a search has widened the bar to fully visible.
		/// </summary>
		FoodSearchView.FoodSearchViewVisibility _foodSearchViewBaseVisibility;
		MobileBarcodeScanner _scanner;

		/// <summary>
		/// ShowNutritionFacts sets this before NutritionFactsScreen is pushed, so the screen can
		/// read it from the activity.
		/// </summary>
		public FoodToLog NutritionFactsFoodItem { get; private set; }

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			SetContentView (Resource.Layout.LogNutritionScreen);

			// The custom action-bar layout supplies the two buttons and the title that
			// LogNutritionActionBarDelegate fills in for each screen.
			ActionBar.SetCustomView (Resource.Layout.SearchFoodActionBar);
			ActionBar.SetDisplayShowCustomEnabled (true);
			_leftButton = ActionBar.CustomView.FindViewById<ImageButton> (Resource.Id.searchFoodLeftButton);
			_rightButton = ActionBar.CustomView.FindViewById<ImageButton> (Resource.Id.searchFoodRightButton);
			_titleTextView = ActionBar.CustomView.FindViewById<TextView> (Resource.Id.searchFoodTitleTextView);

			_viewModel = new QuickFoodViewModel (this, BusinessLayer);

			_foodSearchView = FindViewById<FoodSearchView> (Resource.Id.foodSearchView);
			_foodSearchView.ViewModel = _viewModel;
			// Starting to type widens the bar; back or the next FoodSearchViewBaseVisibility
			// assignment returns it to the screen's base visibility.
			_foodSearchView.OnEditingStarted = () => _foodSearchView.CustomVisibility = FoodSearchView.FoodSearchViewVisibility.FullyVisible;
			_foodSearchView.OnBarcodeButtonTapped = ShowScanner;
			_foodSearchView.OnSearchTimeout = () => ShowMessage (Catalog.GetString ("The search timed out. Please check your internet connection and try again."));
			_foodSearchView.OnSearchError = () => ShowMessage (Catalog.GetString ("No foods were found. Please try another search."));
			// A tapped search result goes through LogFood, so it is fetched in full and added like
			// a barcode or library food.
			_foodSearchView.OnFoodSearchItemSelected += async (sender, e) => await LogFood (e.FoodDetails.food_id);

			// The category list is the root and is not added to the back stack, so popping every
			// entry returns to it, and back from it quits.
			ShowScreen (new LogNutritionCategoryListScreen (), false);
		}

		public ActionBarDelegate LogNutritionActionBarDelegate
		{
			get { return _actionBarDelegate; }
			set {
				// Old handlers must be removed first; otherwise they stay attached and one tap
				// would also run the handlers of earlier screens. A null value only detaches them
				// and leaves the images and title as they were.
				if (_actionBarDelegate != null) {
					_leftButton.Click -= _actionBarDelegate.LeftButtonTapped;
					_rightButton.Click -= _actionBarDelegate.RightButtonTapped;
				}
				_actionBarDelegate = value;
				if (value == null)
					return;

				SetButton (_leftButton, value.LeftButtonResource, value.LeftButtonTapped);
				SetButton (_rightButton, value.RightButtonResource, value.RightButtonTapped);
				_titleTextView.Text = value.Title;
			}
		}

		static void SetButton (ImageButton button, int imageResource, EventHandler tapped)
		{
			// -1 hides the button but keeps its space (Invisible rather than Gone), so the title
			// does not shift, and no handler is attached to a hidden button.
			if (imageResource == -1) {
				button.Visibility = ViewStates.Invisible;
				return;
			}
			button.Visibility = ViewStates.Visible;
			button.SetImageResource (imageResource);
			if (tapped != null)
				button.Click += tapped;
		}

		// how much of the search bar the screen in front shows when no search is going on
		public FoodSearchView.FoodSearchViewVisibility FoodSearchViewBaseVisibility
		{
			get { return _foodSearchViewBaseVisibility; }
			set {
				_foodSearchViewBaseVisibility = value;
				_foodSearchView.RemoveFocus ();
				_foodSearchView.CustomVisibility = value;
			}
		}

		public QuickFoodViewModel GetQuickFoodCategoryViewModel ()
		{
			return _viewModel;
		}

		public QuickFoodItemListViewModel GetQuickFoodItemViewModel ()
		{
			// A new item-list view model is requested on each call, for the category
			// SelectCategory stored.
			return _viewModel.GetQuickFoodItemListViewModel (_selectedCategory);
		}

		public FoodLibraryViewModel GetMyLibraryViewModel ()
		{
			return _viewModel.GetFoodLibraryViewModel ();
		}

		public LogFoodViewModel GetLogFoodViewModel ()
		{
			return _viewModel.GetLogFoodViewModel ();
		}

		public void SelectCategory (QuickFoodCategory category)
		{
			_selectedCategory = category;
			ShowScreen (new LogNutritionQuickFoodItemListScreen ());
		}

		public void ShowFoodLibrary ()
		{
			ShowScreen (new LogNutritionMyLibraryScreen ());
		}

		// a quick food is a ready-made search
		public async Task SelectQuickFoodItem (QuickFoodItem item)
		{
			_foodSearchView.CustomVisibility = FoodSearchView.FoodSearchViewVisibility.FullyVisible;
			await _foodSearchView.SearchByString (item.SearchText);
		}

		public async Task DoSearch ()
		{
			_foodSearchView.CustomVisibility = FoodSearchView.FoodSearchViewVisibility.FullyVisible;
			await _foodSearchView.SearchByString ();
			// The keyboard is raised only after the parameterless search has been awaited.
			_foodSearchView.BringUpKeyboard ();
		}

		// fetches the food's details, adds it to the foods to log and shows them
		public async Task LogFood (string foodId)
		{
			FoodDetailFormatted food = null;
			// The dialog is indeterminate and not cancelable; the finally block dismisses it
			// whether the fetch succeeds, times out or throws.
			var progress = ProgressDialog.Show (this, string.Empty, Catalog.GetString ("Loading..."), true, false);
			try {
				food = await _viewModel.FetchFoodDetails (foodId, SearchTimeout);
			} catch (TimeoutException) {
				APIRequest.LogTimeout ("FetchFoodDetails", SearchTimeout);
			} finally {
				progress.Dismiss ();
			}
			AddFoodAndShowLog (food);
		}

		public async Task DoSearchByBarcode (string barcode)
		{
			FoodDetailFormatted food = null;
			var progress = ProgressDialog.Show (this, string.Empty, Catalog.GetString ("Loading..."), true, false);
			try {
				food = await _viewModel.SearchForFoodByBarcode (barcode, SearchTimeout);
				// Returning here skips AddFoodAndShowLog, so only this message appears, and the
				// finally block still dismisses the dialog.
				if (food == null) {
					ShowMessage (Catalog.GetString ("No food was found for this barcode."));
					return;
				}
			} catch (ArgumentException e) {
				// The exception's own message is shown instead of the generic load failure, and
				// nothing is added.
				ShowMessage (e.Message);
				return;
			} catch (TimeoutException) {
				APIRequest.LogTimeout ("SearchForFoodByBarcode", SearchTimeout);
			} finally {
				progress.Dismiss ();
			}
			AddFoodAndShowLog (food);
		}

		void AddFoodAndShowLog (FoodDetailFormatted food)
		{
			// Null comes from a timeout or a fetch that returned nothing. Otherwise the food
			// becomes the view model's selection, the search results are cleared and LogFoodScreen
			// is pushed.
			if (food == null) {
				ShowMessage (Catalog.GetString ("The food could not be loaded. Please check your internet connection and try again."));
				return;
			}
			_viewModel.SelectFood (food);
			_foodSearchView.ClearFoods ();
			ShowScreen (new LogFoodScreen ());
		}

		// scans a barcode with the camera; the overlay's keyboard button leads to typing it instead
		public async void ShowScanner ()
		{
			var overlay = new SearchFoodBarcodeView (this);
			// Each call builds a fresh scanner and overlay, and the overlay is handed the scanner
			// it belongs to.
			_scanner = new MobileBarcodeScanner (this);
			_scanner.UseCustomOverlay = true;
			_scanner.CustomOverlay = overlay;
			overlay.scanner = _scanner;
			overlay.OnManualKeyboardEntryRequested = () => RunOnUiThread (() => ShowScreen (new SearchFoodKeyboardScreen ()));

			var result = await _scanner.Scan ();
			// A null result ends the scan quietly, without a message.
			if (result == null)
				return;

			// A null from ConvertBarcode means the scan cannot be searched, so the user is asked
			// to try again.
			var barcode = _viewModel.ConvertBarcode (result);
			if (barcode == null) {
				ShowMessage (Catalog.GetString ("The barcode could not be scanned. Please try again."));
				return;
			}
			await DoSearchByBarcode (barcode);
		}

		// leaves the typed-barcode screen
		public void CancelBarcode ()
		{
			// Pops only when the keyboard-entry screen is in front, so a call from anywhere else
			// leaves the stack alone.
			if (SupportFragmentManager.FindFragmentById (Resource.Id.logNutritionFrame) is SearchFoodKeyboardScreen)
				SupportFragmentManager.PopBackStackImmediate ();
		}

		// back to the first screen to pick one more food for the same log
		public void AddMoreFood ()
		{
			// A null name with Inclusive pops every entry, leaving the root category list, which
			// was never on the stack; the view model and its selected foods are untouched.
			SupportFragmentManager.PopBackStack (null, (int)Android.Support.V4.App.PopBackStackFlags.Inclusive);
		}

		public void ShowNutritionFacts (FoodToLog food)
		{
			NutritionFactsFoodItem = food;
			ShowScreen (new NutritionFactsScreen ());
		}

		public void Quit ()
		{
			Finish ();
			// The underlying screen holds still while this one slides out downwards.
			OverridePendingTransition (Resource.Animation.hold, Resource.Animation.abc_slide_out_bottom);
		}

		public override void OnBackPressed ()
		{
			var screen = SupportFragmentManager.FindFragmentById (Resource.Id.logNutritionFrame) as LogNutritionFragmentBase;
			if (screen != null && screen.HandleBackRequested ())
				return;

			// Restoring through the property also removes focus from the bar before it shrinks.
			if (_foodSearchView.CustomVisibility != _foodSearchViewBaseVisibility) {
				FoodSearchViewBaseVisibility = _foodSearchViewBaseVisibility;
				return;
			}

			if (SupportFragmentManager.BackStackEntryCount > 0)
				SupportFragmentManager.PopBackStack ();
			else
				Quit ();
		}

		void ShowScreen (LogNutritionFragmentBase screen, bool addToBackStack = true)
		{
			var transaction = SupportFragmentManager.BeginTransaction ();
			if (addToBackStack)
				transaction.AddToBackStack (screen.GetType ().Name);
			// Stack entries and fragment tags use the type name. CommitAllowingStateLoss lets the
			// switch go ahead even after the activity's state has been saved, for example when an
			// awaited fetch finishes late; the change may then not be restored.
			transaction.Replace (Resource.Id.logNutritionFrame, screen, screen.GetType ().Name).CommitAllowingStateLoss ();
		}

		void ShowMessage (string message)
		{
			// Posted with RunOnUiThread because callers include async continuations and the search
			// view's callbacks; the dialog has a single OK button.
			RunOnUiThread (() => CrossScreen.ShowDialog (this, string.Empty, message, new[] { Catalog.GetString ("OK") }, null, true));
		}
	}
}
