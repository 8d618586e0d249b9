/*
 * Lists the foods queued for logging and lets the user change each one's serving, amount or meal,
 * plus the log date. Adapter events open a picker in a hidden drawer. Its Done button writes the
 * chosen indices back to the FoodToLog and refreshes the adapter. The check-mark button logs all
 * foods through the view model and quits. Back shows a warning first whenever foods are queued.
 * Views are looked up in OnViewCreated, and the date handlers are attached in OnAppear and
 * detached in OnDisappear.
 */
using System;
using System.Text;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using bellalio;

using FitnessBandAndroid;


namespace FitnessBandCore
{
	public class LogFoodScreen : LogNutritionFragmentBase
	{
		private TextView foodSearchDateTextView;
		private ListView foodsToLogListView;
		private CrossButton btnDone;
		private LinearLayout pickerContainer;
		private LinearLayout hiddenDrawer;
		private EventHandler pickerDoneHandler;

		RelativeLayout dateLayout;
		LinearLayout datePickerLayout;
		DatePicker datePicker;
		ProximaButton datePickerDoneButton;

		public bool isFromNutritionFacts;

		/// <summary>
		/// Limits date picker initialization to the first OnViewCreated of this fragment instance.
		/// </summary>
		bool notSetup = true;

		FoodDetailAdapter _adapter;
		LogFoodViewModel _viewModel;
		CrossPicker mPicker;

		public LogFoodScreen () : base()
		{
		}

		public override void OnCreate(Android.OS.Bundle savedInstanceState) 
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate(Resource.Layout.FoodListingLayout, container, false);

			return view;
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			AssignScreenObjects();

			_viewModel = Activity.GetLogFoodViewModel();

			_adapter = new FoodDetailAdapter(Activity, _viewModel);
			_adapter.OnServingSizeChangeRequested += (sender, e) => { SetupPickerForServing(e.FoodToLog); };
			_adapter.OnMealChangeRequested += (sender, e) => { SetupPickerForMeal(e.FoodToLog); };
			_adapter.OnAddAnotherFoodItemRequested += LogNutritionScreen.AddMoreFood;
			_adapter.OnNutritionFactsRequested += (sender, e) => LogNutritionScreen.ShowNutritionFacts(e.FoodToLog);
			foodsToLogListView.Adapter = _adapter;

			if (notSetup) 
			{
				notSetup = false;
				datePicker.UpdateDate(_viewModel.CurrentDate.Year, _viewModel.CurrentDate.Month, _viewModel.CurrentDate.Day);
				// MaxDate is the current time in milliseconds since the Unix epoch, so future
				// dates can't be picked.
				datePicker.MaxDate = (long)DateTime.UtcNow.Subtract (new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
				datePicker.DateTime = new DateTime(_viewModel.CurrentDate.Year, _viewModel.CurrentDate.Month, _viewModel.CurrentDate.Day, _viewModel.CurrentDate.Hour, _viewModel.CurrentDate.Minute, _viewModel.CurrentDate.Second, DateTimeKind.Local);
			}
		}

		protected override void OnAppear(bool animated)
		{
			base.OnAppear(animated);

			UpdateDateView();

			// Attaching here and detaching in OnDisappear keeps handlers from stacking up across
			// repeated appearances.
			dateLayout.Click += DateClicked;
			datePickerDoneButton.Click += DatePickerDoneClicked;
		}

		protected override void OnDisappear(bool animated)
		{
			base.OnDisappear(animated);

			dateLayout.Click -= DateClicked;
			datePickerDoneButton.Click -= DatePickerDoneClicked;
		}

		private void AssignScreenObjects()
		{
			TextView whenLabel = View.FindViewById<TextView> (Resource.Id.whenLabel);
			whenLabel.Text = Vernacular.Catalog.GetString ("when").ToUpper();

			foodsToLogListView = View.FindViewById<ListView> (Resource.Id.foodsToLogListView);
			foodSearchDateTextView = View.FindViewById<TextView> (Resource.Id.foodSearchDateTextView);

			dateLayout = View.FindViewById<RelativeLayout> (Resource.Id.foodSearchDateLayout);
			datePickerLayout = View.FindViewById<LinearLayout> (Resource.Id.foodSearchDatePickerLayout);
			datePicker = View.FindViewById<DatePicker> (Resource.Id.foodDatePicker);
			datePickerDoneButton = View.FindViewById<ProximaButton> (Resource.Id.foodSearchDatePickerDone);

			btnDone = (CrossButton)(Button)View.FindViewById<ProximaButton>(Resource.Id.btnDone);
			pickerContainer = View.FindViewById<LinearLayout>(Resource.Id.PickerContainer);
			hiddenDrawer = View.FindViewById<LinearLayout>(Resource.Id.HiddenDrawer);
		}

		protected override int LeftActionBarButtonResource()
		{
			return Resource.Drawable.BackButton;
		}

		protected override int RightActionBarButtonResource()
		{
			return Resource.Drawable.CheckMarkImage;
		}

		protected override string ActionBarTitle()
		{
			return Vernacular.Catalog.GetString ("YOU HAD...");
		}

		protected override void OnLeftButtonTapped(object sender, EventArgs e)
		{
			Activity.OnBackPressed();
		}

		protected override void OnRightButtonTapped(object sender, EventArgs e)
		{
			// All queued foods are logged before the logging flow is closed.
			_viewModel.LogFoods();
			LogNutritionScreen.Quit();
		}

		public override bool HandleBackRequested()
		{
			// Returning true consumes the back press while the warning is shown. With nothing
			// queued, back proceeds normally.
			if (_viewModel.FoodLog.FoodItems.Count > 0)
			{
				WarnUserBeforeExiting();
				return true;
			}
			return false;
		}

		public void SetupPickerForMeal(FoodToLog food)
		{
			// The date row and date picker are hidden so only the meal picker is visible.
			datePickerLayout.Visibility = ViewStates.Gone;
			dateLayout.Visibility = ViewStates.Gone;

			// Any picker left from an earlier request is cleared before the new one is built.
			pickerContainer.RemoveAllViews();
			hiddenDrawer.Visibility = ViewStates.Visible;

			SelectMealDataSource dataSource = new SelectMealDataSource(food);
			mPicker = new CrossPicker(
				pickerContainer,
				dataSource.values,
				dataSource.GetColumns());
			mPicker.Pickers[0].Value = dataSource.GetInitialValue();

			// The previous Done handler is removed so the button applies only to the latest food.
			// The new handler also removes itself, so one tap applies the choice once.
			if (pickerDoneHandler != null) {
				btnDone.OnClick -= pickerDoneHandler;
			}
			pickerDoneHandler = (s, e) => {
				btnDone.OnClick -= pickerDoneHandler;
				DoneClicked(food, true);
			};
			btnDone.OnClick += pickerDoneHandler;
		}

		public void SetupPickerForServing(FoodToLog food)
		{
			datePickerLayout.Visibility = ViewStates.Gone;
			dateLayout.Visibility = ViewStates.Gone;

			pickerContainer.RemoveAllViews();
			hiddenDrawer.Visibility = ViewStates.Visible;

			SelectServingDataSource dataSource = new SelectServingDataSource(food);
			mPicker = new CrossPicker(
				pickerContainer, dataSource.values, false);
			// Column 0 holds the number of servings and column 1 the serving unit, matching how
			// DoneClicked reads them back.
			mPicker.Pickers[0].Value = dataSource.GetInitialValue(0);
			mPicker.Pickers[1].Value = dataSource.GetInitialValue(1);

			if (pickerDoneHandler != null) {
				btnDone.OnClick -= pickerDoneHandler;
			}
			pickerDoneHandler = (s, e) => {
				btnDone.OnClick -= pickerDoneHandler;
				DoneClicked(food, false);
			};
			btnDone.OnClick += pickerDoneHandler;
		}

		protected void DoneClicked(FoodToLog food, bool isMeal)
		{
			datePickerLayout.Visibility = ViewStates.Gone;
			// Restores the date row that was hidden when the picker opened.
			dateLayout.Visibility = ViewStates.Visible;

			hiddenDrawer.Visibility = ViewStates.Gone;

			if (isMeal) {
				// Picker values are indices, converted back to a meal or serving through
				// FoodDetailHelper.
				food.currentMeal = FoodDetailHelper.GetMealFromIndex (food, mPicker.Pickers[0].Value);
			} else {
				food.currentNumOfServings = FoodDetailHelper.GetServingNumFromIndex (food, mPicker.Pickers[0].Value);
				food.currentServing = FoodDetailHelper.GetServingFromIndex (food, mPicker.Pickers[1].Value);
			}

			((FoodDetailAdapter) foodsToLogListView.Adapter).UpdateAdapterView ();
		}

		private void DateClicked(object sender, EventArgs e)
		{
			datePickerLayout.Visibility = ViewStates.Visible;
			dateLayout.Visibility = ViewStates.Gone;
		}

		private void DatePickerDoneClicked(object sender, EventArgs e)
		{
			dateLayout.Visibility = ViewStates.Visible;
			datePickerLayout.Visibility = ViewStates.Gone;

			// The chosen date becomes the view model's date for logging, and the label is
			// refreshed from it.
			_viewModel.CurrentDate = datePicker.DateTime;

			UpdateDateView();
		}

		private void UpdateDateView()
		{
			// For example, a Tuesday in March 5 renders as "Tuesday, Mar 5".
			foodSearchDateTextView.Text = string.Format("{0}, {1}", _viewModel.CurrentDate.DayOfWeek, _viewModel.CurrentDate.ToString("MMM d"));
		}

		public void PopBarcodeView()
		{
			// Pops the top entry off the fragment back stack.
			FragmentManager.PopBackStack ();
		}
	}
}
