// The main dashboard, the first screen of a signed-in user (ApplicationModel.SetupUser, MainActivity,
// login, the drawer's "Dashboard"). For the current day (ReloadScreenViewController.CurrentDate) it shows
// steps, calories consumed and sleep against the device goals, the net calories chart, the latest and
// resting heart rate and the band's battery, read from the database through ChartDataManager,
// SyncingLayer and HeartRateData. Pulling the page down syncs the band; tapping an item opens its
// detail dashboard (Steps, Calories, Sleep, HeartRate) through the activity's SetMainFragment; the
// band item's log icon opens Log Workout and its feed icon the News Feed.
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using bellalio;
using FitnessBandAndroid;
using Vernacular;

namespace FitnessBandCore
{
	public class DashboardScreen : ReloadScreenViewController
	{
		// Cleared when a user is set up (ApplicationModel.SetupUser): the chart data cache is then rebuilt
		// from the database the first time the dashboard draws.
		public static bool hasGottenChartData;

		DashboardScrollView scrollView;
		View refreshSlidingLayout;
		TextView pullToSyncText;
		DashboardProgressItem stepsItem;
		DashboardProgressItem caloriesItem;
		DashboardProgressItem sleepItem;
		DashboardHeartRateItem heartRateItem;
		DashboardChart dashboardChart;
		DashboardActiveItem activeItem;
		RefreshControl refreshControl;
		HeartRateData heartRateData;

		public DashboardScreen () : base ()
		{
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate (Resource.Layout.DashboardScreen, container, false);
		}

		protected override void SetupView (View view, Bundle savedInstanceState)
		{
			base.SetupView (view, savedInstanceState);

			scrollView = view.FindViewById<DashboardScrollView> (Resource.Id.dashboard_scroll_viewer);
			refreshSlidingLayout = view.FindViewById<View> (Resource.Id.dashboard_screen_refresh_sliding_layout);
			pullToSyncText = view.FindViewById<TextView> (Resource.Id.dashboard_screen_text_view_pull_to_sync);
			stepsItem = view.FindViewById<DashboardProgressItem> (Resource.Id.dashboard_screen_progress_bar_steps);
			caloriesItem = view.FindViewById<DashboardProgressItem> (Resource.Id.dashboard_screen_progress_bar_calories);
			sleepItem = view.FindViewById<DashboardProgressItem> (Resource.Id.dashboard_screen_progress_bar_sleep);
			heartRateItem = view.FindViewById<DashboardHeartRateItem> (Resource.Id.dashboard_screen_heart_rate_item);
			dashboardChart = view.FindViewById<DashboardChart> (Resource.Id.dashboard_screen_dashboard_chart);
			activeItem = view.FindViewById<DashboardActiveItem> (Resource.Id.active_item);

			pullToSyncText.Text = Catalog.GetString ("Pull to sync");

			stepsItem.SetIcon (ImageFromFile ("steps.png"));
			stepsItem.SetProgressItemLabel (Catalog.GetString ("Steps"));
			stepsItem.SetProgessBarColor (CrossColor.Named33CCFF);
			stepsItem.RunWhenTapped = () => ShowDetailDashboard (new StepsDashboardScreen ());

			caloriesItem.SetIcon (ImageFromFile ("calories.png"));
			caloriesItem.SetProgressItemLabel (Catalog.GetString ("Calories"));
			caloriesItem.SetProgessBarColor (CrossColor.Green);
			caloriesItem.RunWhenTapped = () => ShowDetailDashboard (new CaloriesDashboardScreen ());

			sleepItem.SetIcon (ImageFromFile ("sleep.png"));
			sleepItem.SetProgressItemLabel (Catalog.GetString ("Sleep"));
			sleepItem.SetProgessBarColor (CrossColor.Purple);
			sleepItem.RunWhenTapped = () => ShowDetailDashboard (new SleepDashboardScreen ());

			heartRateItem.SetIcon (ImageFromFile ("heart_rate.png"));
			heartRateItem.ShowDividerLine (false);
			heartRateItem.RunWhenTapped = () => ShowDetailDashboard (new HeartRateDashboardScreen ());

			// the band item's icons: log a workout (an activity log, as the Steps detail's centre button
			// does) and the news feed of activity logs (as the drawer's News Feed)
			activeItem.logIconTapHandler = () => (Activity as NavigationDrawerActivity)?.SetMainFragment (new LogWorkoutScreen (), true, false);
			activeItem.feedIconTapHandler = () => new DrawerNavigationCommand (typeof (CommunityScreenActivity), Activity).Execute ();

			dashboardChart.SetLeftArrowOnClick ((sender, e) => ChangeDay (-1));
			dashboardChart.SetRightArrowOnClick ((sender, e) => ChangeDay (1));

			// Pulling the page down a quarter of its height starts a band sync; the scroll view leaves the
			// touches to the pull while it lasts.
			scrollView.ShouldInterceptTouches = true;
			refreshControl = new RefreshControl (refreshSlidingLayout, 0.25f);
			refreshControl.SlideStartedEvent = () => scrollView.ShouldInterceptTouches = false;
			refreshControl.SlideReleaseEvent = () => scrollView.ShouldInterceptTouches = true;
			refreshControl.TargetReachedEvent += (sender, e) => StartSync ();
		}

		public override void OnResume ()
		{
			base.OnResume ();
			Activity.ActionBar.Show ();
			date.OnClick -= DateClicked;
			date.OnClick += DateClicked;
		}

		public override void OnPause ()
		{
			base.OnPause ();
			date.OnClick -= DateClicked;
		}

		protected override void OnAppear (bool animated)
		{
			base.OnAppear (animated);

			// MainActivity asks for a sync when it lands here after signing in or starting up
			if (Activity != null && Activity.ShouldStartSync) {
				Activity.ShouldStartSync = false;
				StartSync ();
			}
		}

		public override void ReloadView (object obj)
		{
			if (Activity != null) {
				Activity.RunOnUiThread (Redraw);
			}
		}

		public override void OnDateSet (DatePicker view, int year, int monthOfYear, int dayOfMonth)
		{
			CurrentDate = new DateTime (year, monthOfYear + 1, dayOfMonth, 0, 0, 0, DateTimeKind.Utc);
			ReloadView (null);
		}

		void ChangeDay (int days)
		{
			var day = CurrentDate.AddDays (days);
			if (day.Date > DateTime.Today) {
				return;
			}
			CurrentDate = day;
			ReloadView (null);
		}

		void StartSync ()
		{
			if (SyncingLayer.Instance.IsAuthenticated () && SyncingLayer.Instance.SyncStateManager.ShouldStartAnotherSync ()) {
				BusinessLayer.SyncDeviceData ();
			}
		}

		void ShowDetailDashboard (DetailDashboardScreenBase screen)
		{
			screen.rootDashboard = this;
			var activity = Activity as NavigationDrawerActivity;
			if (activity != null) {
				activity.SetMainFragment (screen, true, false);
			}
		}

		void Redraw ()
		{
			if (Activity == null || View == null) {
				return;
			}

			if (CurrentDate == DateTime.MinValue) {
				CurrentDate = DateTime.Now;
			}
			date.Text = DateTimeUtils.WkdayMonthDay (CurrentDate);
			date.TextColor = CrossColor.Named424242;

			activeItem.SetBatteryLevel ();

			if (!SyncingLayer.Instance.IsAuthenticated ()) {
				return;
			}

			if (!hasGottenChartData) {
				hasGottenChartData = true;
				MessageManager.SendMessage ("REFRESH_DATA_CACHE", null);
			}

			var chartData = SyncingLayer.Instance.ChartDataManager;
			var goals = SyncingLayer.Instance.GetDeviceGoals ();

			float steps = chartData.GetValueForDayWithDailyTotal (CurrentDate, ChartDataManager.STEPS);
			float caloriesConsumed = chartData.GetValueForDayWithDailyTotal (CurrentDate, ChartDataManager.CALORIES_CONSUMED);
			float caloriesBurned = chartData.GetValueForDayWithDailyTotal (CurrentDate, ChartDataManager.CALORIES_BURNED);
			float sleepHours = SleepDataByNight.GetNightData (chartData, CurrentDate).sleepTotal;    // the night's, as the Sleep detail and Stats count it

			stepsItem.SetProgressPrecent (goals.Steps > 0 ? steps / goals.Steps : 0f);
			caloriesItem.SetProgressPrecent (goals.CaloriesConsumed > 0 ? caloriesConsumed / goals.CaloriesConsumed : 0f);
			sleepItem.SetProgressPrecent (goals.SleepHours > 0 ? sleepHours / goals.SleepHours : 0f);

			// net calories: above zero more was eaten than burned
			int netCalories = (int)Math.Round (caloriesConsumed - caloriesBurned);
			int dots = goals.CaloriesBurned > 0 ? (int)Math.Round ((float)netCalories / goals.CaloriesBurned * DashboardChart.MAX_DOTS) : 0;
			dots = Math.Max (-DashboardChart.MAX_DOTS, Math.Min (DashboardChart.MAX_DOTS, dots));
			dashboardChart.SetCalories (netCalories);
			dashboardChart.SetChartDotsAnimated (dots);

			if (heartRateData == null) {
				heartRateData = new HeartRateData ();
			}
			heartRateData.RefreshHeartRateData (CurrentDate);
			heartRateItem.SetLatestHeartRate (heartRateData.LatestHeartRate);
			heartRateItem.SetRestingHeartRate (heartRateData.RestingHeartRate);
		}
	}
}
