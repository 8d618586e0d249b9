/*
 * Shows two stacked dot charts of tracked values, such as steps, calories, sleep or distance,
 * across horizontally scrolling pages of date columns grouped by day, week or month. SetupView
 * sizes the columns from screen density and width, binds the views, builds the percentage overlays
 * and wires the filter drawer. OnLoad then picks the default chart types and grouping, adds
 * NUM_PAGES page sections and later scrolls to the end and fills the charts. RedrawCharts gives
 * each page a start date, and PopulateChartView and PopulateGroups fill its values and column
 * labels. The column DEFAULT_COL columns from the visible left edge counts as selected and drives
 * the shared value, goal and star views. The picker and the filter drawer change chart types or
 * grouping, and each change ends in a redraw.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Widget;
using FitnessBandAndroid;
using Vernacular;
using bellalio;
using bellalioandroid;
using Android.Graphics;
using System.Threading;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Content.Res;
using Android.Views.Animations;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Content;

namespace FitnessBandCore
{
	public class StatsScreen : FitnessBandFragment, StatsFilterListCallbacks, IStatsScreen
	{

		#region - Constants
		/// <summary>
		/// Localized once per instance, when the fragment is constructed.
		/// </summary>
		private readonly string TITLE =  Catalog.GetString ("STATS");
		#endregion

		#region - Private Variables
		private LinearLayout mHiddenDrawer;
		private CrossButton mDoneButton;
		private RelativeLayout topContainer, bottomContainer;
		private LinearLayout topPercentOverlay, bottomPercentOverlay, topLineOverLay, bottomLineOverlay, selectionOverlayTop, selectionOverlayBottom;

		/// <summary>
		/// Drawer holding the stats filter list at its End edge; see ToggleFilterShown.
		/// </summary>
		private DrawerLayout _drawerLayout;
		private ImageView _filterButton;
		private ListView lvStatsFilter;
		private StatsFilterListProvider provider;
		private StatsFilterAdapter adapter;

		private CrossContainer mPagesContainer;
		private CrossPicker mPicker;
		private CrossHorizontalScrollView mScrollView;
		private CrossLabel mTopChartLabel, mBottomChartLabel, mTopGoalLabel, mBottomGoalLabel;
		private CrossImageView mTopIconImageView, mBottomIconImageView, mTopGoldStar, mBottomGoldStar;
		private CrossButton mTopButton, mBottomButton;
		#endregion
		public StatsScreen() : base () {}

		/// <summary>
		/// Group keys compared with == throughout; currentGroupType always holds one of these three
		/// once OnLoad has run.
		/// </summary>
		public const string GROUP_BY_DAY   = "GROUP_BY_DAY";
		public const string GROUP_BY_WEEK  = "GROUP_BY_WEEK";
		public const string GROUP_BY_MONTH = "GROUP_BY_MONTH";

		/// <summary>
		/// Only NUM_PAGES keeps its initial value; SetupView overwrites DATES_PER_PAGE,
		/// PIXELS_PER_COL, DEFAULT_COL and SCALE_CONVERSTION from the device metrics.
		/// </summary>
		public int NUM_PAGES = 6;
		public int DATES_PER_PAGE = 9;
		public int PIXELS_PER_COL = 32;
		public int DEFAULT_COL = 7;
		public float SCALE_CONVERSTION = 1;
		/// <summary>
		/// Width of one page section, rounded down to a whole number of columns.
		/// </summary>
		private int PAGE_WIDTH;

		private ChartDataManager chartData;
		public DateTime currentDate;
		/// <summary>
		/// Top and bottom chart types are string keys such as "STEPS" or "SLEEP"; the picker reads
		/// and writes them through StatsPickerViewDelegate.CHART_DATA.
		/// </summary>
		public string currentGroupType, topChartDataType, bottomChartDataType;

		#region - IChildView Implementation
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.fitness_band_stats_screen, container, false);
		}

		protected override void SetupView(View view, Bundle savedInstanceState) 
		{
			base.SetupView (view, savedInstanceState);

			SetupActionBar ();

			// Column metrics come from screen density and width. Example: density 2 and width 1080
			// give PIXELS_PER_COL 64 and DATES_PER_PAGE 16 (1080/64 rounded down). They also give
			// PAGE_WIDTH 1080 - 56 = 1024 and DEFAULT_COL 14, the selected column two columns in
			// from the right.
			SCALE_CONVERSTION = Activity.Resources.DisplayMetrics.Density;
			PIXELS_PER_COL = (int)(SCALE_CONVERSTION * 32);
			DATES_PER_PAGE = Activity.WindowManager.DefaultDisplay.Width / PIXELS_PER_COL;
			PAGE_WIDTH = Activity.WindowManager.DefaultDisplay.Width - Activity.WindowManager.DefaultDisplay.Width % PIXELS_PER_COL;
			DEFAULT_COL = DATES_PER_PAGE - 2;

			mHiddenDrawer = view.FindViewById<LinearLayout> (Resource.Id.stats_screen_hidden_drawer);
			mDoneButton = (CrossButton)view.FindViewById<ProximaButton> (Resource.Id.stats_screen_picker_done_button);
			var pickerContainer = view.FindViewById<LinearLayout> (Resource.Id.stats_screen_picker_container);
			// The picker is built from StatsPickerViewDelegate.VALUES with two wheels, one for the
			// top chart and one for the bottom chart.
			mPicker = new CrossPicker(pickerContainer, StatsPickerViewDelegate.VALUES, 2, false, 100);
			mScrollView = (CrossHorizontalScrollView)view.FindViewById<StoppingHorizontalScrollView> (Resource.Id.stats_screen_scroll_view);
			mPagesContainer = new CrossContainer (Activity);

			mTopIconImageView = (CrossImageView)view.FindViewById<ImageView> (Resource.Id.stats_screen_top_chart_icon_image_view);
			mBottomIconImageView = (CrossImageView)view.FindViewById<ImageView> (Resource.Id.stats_screen_bottom_chart_icon_image_view);
			mTopGoalLabel = (CrossLabel)view.FindViewById<ProximaTextView> (Resource.Id.stats_screen_top_chart_goal_label);
			mBottomGoalLabel = (CrossLabel)view.FindViewById<ProximaTextView> (Resource.Id.stats_screen_bottom_chart_goal_label);
			mTopGoldStar = (CrossImageView)view.FindViewById<ImageView> (Resource.Id.stats_screen_top_chart_gold_star);
			mBottomGoldStar = (CrossImageView)view.FindViewById<ImageView> (Resource.Id.stats_screen_bottom_chart_gold_star);
			mTopChartLabel = (CrossLabel)view.FindViewById<ProximaTextView> (Resource.Id.stats_screen_top_chart_label);
			mBottomChartLabel = (CrossLabel)view.FindViewById<ProximaTextView> (Resource.Id.stats_screen_bottom_chart_label);

			topContainer = view.FindViewById<RelativeLayout>(Resource.Id.stats_top_container);
			bottomContainer = view.FindViewById<RelativeLayout>(Resource.Id.stats_bottom_container);

			topPercentOverlay = view.FindViewById<LinearLayout>(Resource.Id.top_percent_overlay);
			bottomPercentOverlay = view.FindViewById<LinearLayout>(Resource.Id.bottom_percent_overlay);

			topLineOverLay = view.FindViewById<LinearLayout>(Resource.Id.top_line_overlay);
			bottomLineOverlay = view.FindViewById<LinearLayout>(Resource.Id.bottom_line_overlay);

			selectionOverlayTop = view.FindViewById<LinearLayout>(Resource.Id.selection_overlay_top);
			selectionOverlayBottom = view.FindViewById<LinearLayout>(Resource.Id.selection_overlay_bottom);

			// Needs the overlay containers found above, because it adds children to them.
			SetUpPercentageOverlay();

			lvStatsFilter = this.View.FindViewById<ListView>(Resource.Id.stats_screen_filter_list);
			_drawerLayout = this.View.FindViewById<DrawerLayout>(Resource.Id.stats_drawerlayout);

			// The handler reads provider when a click happens, so it can be attached before
			// LoadFilterView creates the provider.
			lvStatsFilter.ItemClick += (sender, e) => {
				provider.ToggleFilterForRow (e.Position);
			};

			LoadFilterView ();
		}

		/// <summary>
		/// Creates the filter provider and adapter, both bound to this screen through its callback
		/// interfaces, and attaches the adapter to the filter list.
		/// </summary>
		public void LoadFilterView() {
			provider = new StatsFilterListProvider (this);
			adapter = new StatsFilterAdapter (this.View.Context, this);
			lvStatsFilter.Adapter = adapter;
			adapter.NotifyDataSetChanged ();
		}

		/// <summary>
		/// Swaps in a custom action bar layout with a title and a filter icon; tapping the icon
		/// toggles the filter drawer.
		/// </summary>
		private void SetupActionBar() {
			this.Activity.ActionBar.SetDisplayShowCustomEnabled (true);
			this.Activity.ActionBar.SetCustomView (Resource.Layout.action_bar_title_and_button);
			ProximaTextView title = this.Activity.ActionBar.CustomView.FindViewById<ProximaTextView> (Resource.Id.actionbar_stats_title_textview);
			_filterButton = this.Activity.ActionBar.CustomView.FindViewById<ImageView> (Resource.Id.actionbar_stats_filter_imageview);

			title.Text = TITLE;
			_filterButton.SetImageResource (Resource.Drawable.stats_filter_icon);
			_filterButton.Click += ToggleFilterShown;
		}

		/// <summary>
		/// Opening the filter drawer (End edge) locks the Start-edge drawer closed, and closing it
		/// unlocks that drawer again, so both drawers are never open together.
		/// </summary>
		public void ToggleFilterShown(object sender, EventArgs e) {
			if (_drawerLayout.IsDrawerOpen ((int)GravityFlags.End)) {
				_drawerLayout.CloseDrawer ((int)GravityFlags.End);
				_drawerLayout.SetDrawerLockMode (DrawerLayout.LockModeUnlocked, (int)GravityFlags.Start);
			} else {
				_drawerLayout.OpenDrawer ((int)GravityFlags.End);
				_drawerLayout.SetDrawerLockMode (DrawerLayout.LockModeLockedClosed, (int)GravityFlags.Start);
			}
		}

		/// <summary>
		/// Builds 22 rows: counters 0 to 10 go to the top overlays and 11 to 21 to the bottom ones.
		/// Each row adds a percent label, a weighted spacer, a 1dp line and a spacer to the line
		/// overlay. It also adds a spacer, a 10dp tick at each side and a spacer to the selection
		/// overlay.
		/// </summary>
		private void SetUpPercentageOverlay() {
			for (int counter = 0; counter < 22; counter++) {
				TextView tv = new ProximaTextView (this.Activity);
				LinearLayout.LayoutParams params1 = new LinearLayout.LayoutParams (-2, -2);
				params1.Gravity = GravityFlags.CenterVertical;
				params1.Weight = 1;
				params1.RightMargin = (int)TypedValue.ApplyDimension (global::Android.Util.ComplexUnitType.Dip, 5, this.View.Context.Resources.DisplayMetrics);

				tv.LayoutParameters = params1;
				// Top labels sit at the bottom of their slot and bottom labels at the top, so both
				// scales meet at the 0% row near the middle.
				tv.Gravity = counter <= 10 ? GravityFlags.Bottom : GravityFlags.Top;
				tv.TextSize = 9f;
				tv.SetTextColor ((global::Android.Graphics.Color)CrossColor.Named424242);
				tv.TextAlignment = TextAlignment.TextStart;
				if (counter <= 10) {
					// Top scale counts down: counter 0 gives 100% and counter 10 gives 0%. The
					// bottom scale counts up: counter 11 gives 0% and counter 21 gives 100%, which
					// mirrors the upside-down bottom chart.
					tv.Text = String.Format ("{0}%", ((10 - counter) % 11) * 10);
				} else {
					tv.Text = String.Format ("{0}%", (counter % 11) * 10);
				}
				// This adds the text invidually.
				if (counter <= 10) {
					topPercentOverlay.AddView (tv);
				} else {
					bottomPercentOverlay.AddView (tv);
				}

				View v_solid = new View (this.Activity);
				View v_line = new View (this.Activity);
				View v_clear = new View (this.Activity);

				LinearLayout.LayoutParams params3 = new LinearLayout.LayoutParams (-1, (int)TypedValue.ApplyDimension (global::Android.Util.ComplexUnitType.Dip, 1, this.View.Context.Resources.DisplayMetrics));
				LinearLayout.LayoutParams params2 = new LinearLayout.LayoutParams (-2, -2);

				// Zero height with weight 1 lets the spacers share the free height equally, which
				// spreads the 1dp lines evenly between them.
				params2.Height = 0;
				params2.Weight = 1;
				v_line.LayoutParameters = params3;
				v_solid.LayoutParameters = params2;
				v_clear.LayoutParameters = params2;

				v_line.SetBackgroundColor( Android.Graphics.Color.ParseColor("#E7E7E7"));

				if (counter <= 10) {
					topLineOverLay.AddView (v_solid);
					topLineOverLay.AddView (v_line);
					topLineOverLay.AddView (v_clear);
				} else {
					bottomLineOverlay.AddView(v_solid);
					bottomLineOverlay.AddView(v_line);
					bottomLineOverlay.AddView(v_clear);
				}
					
				// Selection overlay
				RelativeLayout selectionThing = new RelativeLayout (this.Activity);
				RelativeLayout.LayoutParams leftInnerParams = new RelativeLayout.LayoutParams (-1, -2);
				RelativeLayout.LayoutParams rightInnerParams = new RelativeLayout.LayoutParams (-1, -2);
				View viewInnerLeft = new View (this.Activity);
				leftInnerParams.AddRule (LayoutRules.AlignParentLeft);
				leftInnerParams.Width = (int)TypedValue.ApplyDimension (global::Android.Util.ComplexUnitType.Dip, 10, this.View.Context.Resources.DisplayMetrics);
				leftInnerParams.Height = (int)TypedValue.ApplyDimension (global::Android.Util.ComplexUnitType.Dip, 1, this.View.Context.Resources.DisplayMetrics);
				viewInnerLeft.LayoutParameters = leftInnerParams;
				viewInnerLeft.SetBackgroundColor ((Android.Graphics.Color)CrossColor.Named424242);
				selectionThing.AddView (viewInnerLeft);

				View viewInnerRight = new View (this.Activity);
				rightInnerParams.AddRule (LayoutRules.AlignParentRight);
				rightInnerParams.Width = (int)TypedValue.ApplyDimension (global::Android.Util.ComplexUnitType.Dip, 10, this.View.Context.Resources.DisplayMetrics);
				rightInnerParams.Height = (int)TypedValue.ApplyDimension (global::Android.Util.ComplexUnitType.Dip, 1, this.View.Context.Resources.DisplayMetrics);
				viewInnerRight.LayoutParameters = rightInnerParams;
				viewInnerRight.SetBackgroundColor ((Android.Graphics.Color)CrossColor.Named424242);
				selectionThing.AddView (viewInnerRight);

				v_solid = new View (this.Activity);
				v_clear = new View(this.Activity);

				LinearLayout.LayoutParams paramsSelectionHorzLine = new LinearLayout.LayoutParams (-2, (int)TypedValue.ApplyDimension (global::Android.Util.ComplexUnitType.Dip, 1, this.View.Context.Resources.DisplayMetrics));
				LinearLayout.LayoutParams paramsClearSelection = new LinearLayout.LayoutParams (-2, -2);
				paramsClearSelection.Height = 0;
				paramsClearSelection.Weight = 1;
				selectionThing.LayoutParameters = paramsSelectionHorzLine;
				v_solid.LayoutParameters = paramsClearSelection;
				v_clear.LayoutParameters = paramsClearSelection;

				if (counter <= 10) {
					selectionOverlayTop.AddView (v_solid);
					selectionOverlayTop.AddView (selectionThing);
					selectionOverlayTop.AddView (v_clear);
				} else {
					selectionOverlayBottom.AddView (v_solid);
					selectionOverlayBottom.AddView (selectionThing);
					selectionOverlayBottom.AddView (v_clear);
				}

			}

		}

		/// <summary>
		/// Handlers attached here are detached in OnDisappear, so repeated appear/disappear cycles
		/// never stack duplicate handlers.
		/// </summary>
		protected override void OnAppear (bool animated)
		{ 
			mDoneButton.OnClick += PickerDoneButtonClick;
			topContainer.Click += ShowPicker;
			bottomContainer.Click += ShowPicker;

			SetTouchListener(); 
		}

		protected override void OnDisappear (bool animated)
		{ 
			mDoneButton.OnClick -= PickerDoneButtonClick;
			topContainer.Click -= ShowPicker;
			bottomContainer.Click -= ShowPicker;

			// Clears the touch listener set by SetTouchListener so taps are ignored while the
			// screen is hidden.
			mScrollView.ScrollView.SetOnTouchListener((Action<View, MotionEvent>)null);
		}

		/// <summary>
		/// Opens the picker drawer with each wheel on the current chart type. Array.IndexOf returns
		/// -1 if the type is not in CHART_DATA.
		/// </summary>
		private void ShowPicker(object sender, EventArgs e) {
			RunOnMainThread(()=> {
				this.mHiddenDrawer.Visibility = ViewStates.Visible;
				this.mPicker.Pickers[0].Value = Array.IndexOf(StatsPickerViewDelegate.CHART_DATA, this.topChartDataType);
				this.mPicker.Pickers[1].Value = Array.IndexOf(StatsPickerViewDelegate.CHART_DATA, this.bottomChartDataType);
			});
		}

		/// <summary>
		/// Hides the picker and applies both wheel choices as the new chart types, then redraws.
		/// </summary>
		private void PickerDoneButtonClick(object sender, EventArgs e) {
			RunOnMainThread(()=>{
				this.mHiddenDrawer.Visibility = ViewStates.Gone;
				this.topChartDataType = StatsPickerViewDelegate.CHART_DATA[mPicker.Pickers[0].Value];
				this.bottomChartDataType = StatsPickerViewDelegate.CHART_DATA[mPicker.Pickers[1].Value];
				ReloadCharts();
			});
		}

		/// <summary>
		/// Set to true just before a tap-triggered snap scroll starts.
		/// </summary>
		public bool snapNextScrollAnimationEnded;
		/// <summary>
		/// On a tap release while the scroll view is idle, scrolls so the tapped column lands in
		/// the DEFAULT_COL slot. Example with PIXELS_PER_COL 64 and DEFAULT_COL 14: a tap at x 500
		/// with offset 3000 gives pointX 3436. That gives (3436 - 896) / 64 = 39.7, rounded to 40,
		/// so newX is 2560.
		/// </summary>
		private void SetTouchListener() {
			Action<View, MotionEvent> a = (v, e)=>{
				// Taps are ignored while the picker drawer is showing.
				if (mHiddenDrawer.Visibility == ViewStates.Visible) {
					return;
				}
				if (e.Action == MotionEventActions.Up && mScrollView.ScrollView.ScrollState == ScrollState.Idle) {
					float pointX = e.GetX() + mScrollView.ContentOffsetX - PIXELS_PER_COL;
					float newX   = (float)Math.Round(((pointX - (DEFAULT_COL * PIXELS_PER_COL)) / PIXELS_PER_COL)) * PIXELS_PER_COL;
					// Taps that would scroll before the start or past the content width do
					// nothing.
					if (newX < 0 || newX > mScrollView.ContentWidth) {
						return;
					}
					snapNextScrollAnimationEnded = true;
					RunOnMainThread (()=>{
						mScrollView.SetContentOffset (newX, 0, true);
					});
				}
			};
			mScrollView.ScrollView.SetOnTouchListener(a);
		}


		#endregion

		#region - iStatsScreen Implementation
		/// <summary>
		/// Always false here, so PopulateChartView always calls SetUseViewHeight(true).
		/// </summary>
		public bool Is4Inch() {
			return false;
		}

		public void SetTitle(string title) {
			RunOnMainThread (()=> {
				this.Activity.ActionBar.Title = title;
			});
		}

		public void SetTitleBackgroundColor(CrossColor color) {}
		/// <summary>
		/// Positions page index at index * PAGE_WIDTH plus leftHack, which is the screen width
		/// minus two columns. Example: width 1080 and PIXELS_PER_COL 64 give leftHack 952. Page 0
		/// then starts at 952 and page 1 at 1976.
		/// </summary>
		public StatsSectionViewContainer CreateStatsSection(CrossHorizontalScrollView mScrollView, int index) {
			Point windowPoint = new Point ();
			this.Activity.WindowManager.DefaultDisplay.GetSize (windowPoint);
			int leftHack = windowPoint.X - (PIXELS_PER_COL * 2);

			StatsSectionViewContainer statsSection = new StatsSectionViewContainer (this.Activity);
			RelativeLayout.LayoutParams box1params = new RelativeLayout.LayoutParams ( PAGE_WIDTH, -1);
			box1params.LeftMargin = index * PAGE_WIDTH + leftHack;
			statsSection.LayoutParameters = box1params;
			return statsSection;
		}

		#region - Labels
		/// <summary>
		/// With a rect, the label gets the rect's width and left margin, is centered vertically and
		/// has centered text. Without one, it keeps default layout.
		/// </summary>
		public CrossLabel CreateFontedCrossLabel(CrossRectF rectf = null) {
			CrossLabel label = (CrossLabel)new ProximaTextView (this.Activity);
			if (rectf != null) {
				RelativeLayout.LayoutParams layoutParams = new RelativeLayout.LayoutParams ((int)rectf.GetWidth(), ViewGroup.LayoutParams.WrapContent);
				layoutParams.LeftMargin = (int)rectf.GetX();
				layoutParams.AddRule(LayoutRules.CenterVertical);
				label.TextView.LayoutParameters = layoutParams;
				label.TextView.Gravity = GravityFlags.Center;
			}

			return label;
		}
		#endregion

		#region - Filter functions
		/// <summary>
		/// Runs synchronously: the TaskCompletionSource is completed inside the switch, so the
		/// await returns at once. The result is true for Day, Week or Month and false for any other
		/// duration, which leaves the grouping as it is.
		/// </summary>
		public async Task<bool> ChangeFilterTask (StatsDuration duration) 
		{
			var tcs = new TaskCompletionSource<bool>();

			switch (duration) {
			case StatsDuration.Day:
				this.HandleDurationChange (StatsDuration.Day);
				tcs.SetResult(true);
				break;
			case StatsDuration.Week:
				this.HandleDurationChange (StatsDuration.Week);
				tcs.SetResult(true);
				break;
			case StatsDuration.Month:
				this.HandleDurationChange (StatsDuration.Month);
				tcs.SetResult(true);
				break;
			default:
				tcs.SetResult(false);
				break;
			}

			return await tcs.Task;
		}

		public string GetCurrentFilter ()
		{
			return this.currentGroupType;
		}

		/// <summary>
		/// async void, so callers cannot await it. It shows progress, switches the grouping, then
		/// refreshes the filter list so it reflects the new grouping and hides progress.
		/// </summary>
		public async void ChangeFilter (StatsDuration duration) {
			RunOnMainThread(()=>{
				this.ShowProgress(null, null, false);
			});

			await ChangeFilterTask(duration);

			RunOnMainThread(()=>{
				this.adapter.NotifyDataSetChanged();
				this.HideProgress();
			});

		}

		public StatsFilterListProvider GetFilterProvider()
		{
			return this.provider;
		}
		#endregion

		#endregion

		#region - Core
		/// <summary>
		/// Returns a new rect offset by the given deltas. Example: (10,0,32,30) with plusX 5 and
		/// plusWidth -2 gives (15,0,30,30).
		/// </summary>
		private CrossRectF ResizeRect(CrossRectF rect, float plusX, float plusY, float plusWidth, float plusHeight) {
			return new CrossRectF (rect.GetX() + plusX, rect.GetY() + plusY, rect.GetWidth() + plusWidth, rect.GetHeight() + plusHeight);
		}

		/// <summary>
		/// Requires SetupView to have run first; CheckForProperInitialization throws if key views
		/// are missing.
		/// </summary>
		protected override void OnLoad ()
		{
			base.OnLoad ();

			CheckForProperInitialization();

			this.SetTitle(Catalog.GetString("STATS"));
			this.SetTitleBackgroundColor (CrossColor.Clear);
			this.chartData = SyncingLayer.Instance.ChartDataManager;
			// Default pairing is steps on top and calories burned below, grouped by day.
			topChartDataType = "STEPS";
			bottomChartDataType = "CALORIES_BURNED";
			currentDate = DateTime.Now;
			currentGroupType = GROUP_BY_DAY;
			mScrollView.SetDelegate (new StatsScrollDelegate (this));
			mScrollView.AddView (mPagesContainer);

			// Adds NUM_PAGES page sections, each offset by CreateStatsSection.
			for (int i = 0; i < NUM_PAGES; i++) {
				mPagesContainer.AddChild (CreateStatsSection(mScrollView, i));
			}
			// Queued to the thread pool and then posted back to the main thread, so the first
			// scroll to the end and chart fill happen after OnLoad returns.
			ThreadPool.QueueUserWorkItem ((o)=>{
				RunOnMainThread(()=>{
					ResetScrollToEnd();
					ReloadCharts ();
				});
			});
		}

		/// <summary>
		/// Called after picker changes and on first load.
		/// </summary>
		public void ReloadCharts() {
			RedrawCharts ();
		}

		/// <summary>
		/// Gives each page a start date in units of the current group. With NUM_PAGES 6 and
		/// DATES_PER_PAGE 9, page 0 starts at -52 and page 5 at -7. Page 5 then covers -7 through
		/// +1 units from now. The page is then passed to both charts and its column labels.
		/// </summary>
		public void RedrawCharts() {
			for (int i = 0; i < mPagesContainer.ChildCount; i++) {
				View innerView = mPagesContainer.GetContainedView(i);
				// Only children that are StatsSectionViewContainer are filled; others are skipped.
				if (innerView is StatsSectionViewContainer) {
					var view = innerView as StatsSectionViewContainer;
					int daysPastYesterday = ((i - NUM_PAGES) * DATES_PER_PAGE) + 2;
					DateTime date = (this.DateAddTimeFunc (this.currentGroupType))(DateTime.Now, daysPastYesterday);
					this.PopulateChartView(true, this.topChartDataType, DailyGoalForChartDataType(this.topChartDataType, this.currentGroupType), date, this.currentGroupType, view, this.Is4Inch());
					this.PopulateChartView(false, this.bottomChartDataType, DailyGoalForChartDataType(this.bottomChartDataType, this.currentGroupType), date, this.currentGroupType, view, this.Is4Inch());
					this.PopulateGroups(date, this.currentGroupType, view);
				}
			}
		}
		#endregion

		#region - Helpers

		/// <summary>
		/// Throws NullReferenceException naming the first missing view, before any of them is used.
		/// </summary>
		private void CheckForProperInitialization() {
			if (this.mPagesContainer == null) {
				throw new NullReferenceException("mPagesContainer must be initialized before calling OnViewShown()!");
			}
			if (this.mPicker == null) {
				throw new NullReferenceException("mPicker must be initialized before calling OnViewShown()!");
			}
			if (this.mScrollView == null) {
				throw new NullReferenceException("mScrollView must be initialized before calling OnViewShown()!");
			}
			if (this.mTopChartLabel == null) {
				throw new NullReferenceException("mTopChartLabel must be initialized before calling OnViewShown()!");
			}
			if (this.mBottomChartLabel == null) {
				throw new NullReferenceException("mBottomChartLabel must be initialized before calling OnViewShown()!");
			}
			if (this.mTopIconImageView == null) {
				throw new NullReferenceException("mTopIconImageView must be initialized before calling OnViewShown()!");
			}
			if (this.mBottomIconImageView == null) {
				throw new NullReferenceException("mBottomIconImageView must be initialized before calling OnViewShown()!");
			}
		}

		/// <summary>
		/// Falls back to built-in goals when the syncing layer has none. Types that are not matched
		/// below, including "CALORIES_CONSUMED", use the calories-consumed goal. The daily goal is
		/// scaled by the screen's currentGroupType: ×7 for weeks and ×30 for months. Example: a
		/// 5000-step goal becomes 35000 per week.
		/// </summary>
		private float DailyGoalForChartDataType(String chartDataType, String groupType) {

			DeviceGoals goals = SyncingLayer.Instance.GetDeviceGoals ();

			if (goals == null) {
				goals = new DeviceGoals ();
				goals.CaloriesBurned = 1000;
				goals.CaloriesConsumed = 1000;
				goals.Steps = 5000;
			}

			float value = goals.CaloriesConsumed;
			if (chartDataType == "CALORIES_BURNED") {
				value = goals.CaloriesBurned;
			} else if (chartDataType == "SLEEP") {
				value = goals.SleepHours;
			} else if (chartDataType == "STEPS") {
				value = goals.Steps;
			} else if (chartDataType == "DISTANCE") {
				value = goals.Meters;
			}

			if (currentGroupType == GROUP_BY_WEEK) {
				value *= 7;
			} else if (currentGroupType == GROUP_BY_MONTH) {
				value *= 30;
			}
			return value;
		}

		/// <summary>
		/// Fills one chart of a page with DATES_PER_PAGE values starting at date. The column lines
		/// up with the DEFAULT_COL slot of the snapped scroll position becomes the selected column.
		/// Only the page holding that column writes to the shared top or bottom value label, icon,
		/// goal label and star, so these show the selected column.
		/// </summary>
		private void PopulateChartView(bool isTop, String chartDataType, float dailyGoal, DateTime date, String groupType, StatsSectionViewContainer container, bool is4Inch = false) {
			StatsSectionView view = container.SectionView;
			DotChartView chartView = isTop ? view.TopChartView : view.BottomChartView;
			CrossLabel label = isTop ? mTopChartLabel : mBottomChartLabel;
			CrossLabel goalLabel = isTop ? mTopGoalLabel : mBottomGoalLabel;
			CrossImageView iconView = isTop ? mTopIconImageView : mBottomIconImageView;
			CrossImageView goalView = isTop ? mTopGoldStar : mBottomGoldStar;
			// The bottom chart is drawn upside down so its dots grow away from the center line.
			bool upsideDown = !isTop;
			float containerX = container.PositionX;

			int selectedCol = -1;

			float scrollX = ScrollX();

			List<float> valuesForChartView = new List<float> ();
			Func<DateTime, int, DateTime> dateComputer = DateAddTimeFunc (groupType);
			Func<DateTime, String, float> valueGetter = GetValueFunc (groupType, chartDataType);
			for (int i = 0; i < DATES_PER_PAGE; i++) {

				valuesForChartView.Add(valueGetter((dateComputer(date, i)), chartDataType));

				float colSumX = containerX + ((float)i * PIXELS_PER_COL);
				// A column is selected when its whole-column index matches that of scrollX +
				// DEFAULT_COL columns. At most one column per page can match.
				if (Math.Floor(colSumX / PIXELS_PER_COL) == Math.Floor((scrollX + (DEFAULT_COL * PIXELS_PER_COL)) / PIXELS_PER_COL)) {
					selectedCol = i;
				}
			}

			double selectedValue = 0;
			if (selectedCol >= 0) {
				// Sleep keeps one decimal, and every other type is rounded to a whole number.
				if (chartDataType == "SLEEP") {
					selectedValue = Math.Round (valuesForChartView [selectedCol], 1);
				} else {
					selectedValue = (int)Math.Round(valuesForChartView[selectedCol]);
				}
			}

			chartView.SetData (valuesForChartView, dailyGoal, 0, 21, true);

			if (!is4Inch) {
				chartView.SetUseViewHeight (true);
			}

			chartView.SetMainImage (this.MainImage (chartDataType));
			chartView.SetUpsideDown (upsideDown);
			chartView.SetStartAndOffsetX(13 * SCALE_CONVERSTION, 32 * SCALE_CONVERSTION);
			chartView.Redraw();

			if (selectedCol >= 0) {
				iconView.ImageFromFile(this.IconImage(chartDataType));
				iconView.SetFrame(new CrossRectF(
					iconView.GetCenterX() - 10, 
					iconView.GetCenterY() - 10,
					20,
					20
				));
				// For non-metric users, distance value and goal go from meters to miles at
				// 0.000621371 miles per meter. Example: 8000 m becomes 4.971 mi.
				if (chartDataType == "DISTANCE" && !SyncingLayer.Instance.IsUserMetric()) {
					selectedValue = Math.Round (selectedValue * 0.000621371, 3); // from meters to miles
					dailyGoal = (float)Math.Round (dailyGoal * 0.000621371, 3);
				}
				label.Text = TypeUnits (chartDataType) + ": " + FormatValue (selectedValue, chartDataType);
				label.TextColor = CrossColor.Named424242;

				// The star shows only when a positive goal is met or passed.
				goalView.Visibility = (dailyGoal > 0 && selectedValue >= dailyGoal) ? true : false;
				// Percent is the ratio rounded to two places times 100. Example: 4000 of 5000
				// gives 0.8, shown as 80. A goal of zero or less shows 0.
				goalLabel.Text = Catalog.Format(Catalog.GetString("Goal: {0}%", "keep the semicolon. '{0}' is a placeholder, keep it. And '%' is just a percent sign"), dailyGoal > 0 ? Math.Round(selectedValue / dailyGoal, 2)* 100 : 0);
			}
		}

		/// <summary>
		/// Labels the columns of one page. It creates them on the first pass and reuses them by
		/// index on later redraws, so the container must already hold at least DATES_PER_PAGE
		/// labels once it has any. The selected column's label turns white.
		/// </summary>
		private void PopulateGroups(DateTime date, String groupType, StatsSectionViewContainer sectionContainer) {
			float scrollX = ScrollX();
			float containerX = sectionContainer.PositionX;
			CrossContainer labelContainer = sectionContainer.SectionView.LabelContainer;

			String[] dayNames = new String[] { Catalog.GetString("SUN", "Sunday"), Catalog.GetString("MON", "Monday"), Catalog.GetString("TUE", "Tuesday"),
				Catalog.GetString("WED", "Wednesday"), Catalog.GetString("THU", "Thursday"), Catalog.GetString("FRI", "Friday"), Catalog.GetString("SAT", "Saturday")
			};

			String[] monthNames = new String[] { Catalog.GetString("JAN", "January"), Catalog.GetString("FEB", "February"), Catalog.GetString("MAR", "March"),
				Catalog.GetString("APR", "April"), Catalog.GetString("MAY", "May"), Catalog.GetString("JUN", "June"), Catalog.GetString("JUL", "July"), 
				Catalog.GetString("AUG", "August"), Catalog.GetString("SEP", "September"), Catalog.GetString("OCT", "October"), 
				Catalog.GetString("NOV", "November"), Catalog.GetString("DEC", "December"),
			};


			Func<DateTime, int, DateTime> dateComputer = DateAddTimeFunc(groupType);

			bool hasChildren = labelContainer.ChildCount > 0;
			for (int i = 0; i < DATES_PER_PAGE; i++) {

				CrossLabel label;
				if (hasChildren) {
					label = (CrossLabel)labelContainer.GetContainedView(i);
				} else {
					CrossRectF labelFrame = new CrossRectF((float)(i * PIXELS_PER_COL), 0f, PIXELS_PER_COL, 30f);
					label = CreateFontedCrossLabel(labelFrame);
				}

				label.FontSize = 9;
				label.BackgroundColor = CrossColor.Clear;
				float labelX = containerX + ((float)i * PIXELS_PER_COL);
				if (Math.Floor(labelX/PIXELS_PER_COL) == Math.Floor((scrollX + (DEFAULT_COL * PIXELS_PER_COL)) / PIXELS_PER_COL)) {
					label.TextColor = CrossColor.White;
				} else {
					label.TextColor = CrossColor.Named424242;
				}

				DateTime daysDate = dateComputer (date, i);

				if (this.currentGroupType == GROUP_BY_DAY) {
					// Day labels show the day number over the weekday, with DayOfWeek indexing
					// dayNames from Sunday.
					label.Text = String.Format("{0}\n{1}", daysDate.Day, dayNames[(int)daysDate.DayOfWeek]);
				} else if (this.currentGroupType == GROUP_BY_WEEK) {
					// Week labels show the start and end day numbers. The month name is added only
					// when the week crosses into a new month. Example: a week starting the 29th
					// and ending the 4th shows "29-4" over the new month.
					DateTime nextDay = DateTimeUtils.DatePlusDays(daysDate, 6);
					string nextMonth = nextDay.Day < daysDate.Day ? monthNames[nextDay.Month - 1] : "   ";
					label.Text = String.Format("{0}-{1}\n{2}", daysDate.Day, nextDay.Day, nextMonth);
				} else if (this.currentGroupType == GROUP_BY_MONTH) {
					// Month labels show the month name, with the year added only under January.
					label.Text = String.Format("{0}\n{1}", monthNames[daysDate.Month - 1], (daysDate.Month == 1) ? daysDate.Year.ToString() : "   ");
				}
				label.Lines = 2;
				label.TextAlignment = CrossLabelAlignment.Center;

				if (!hasChildren) {
					labelContainer.AddChild(label);
				}
			}
		}

		private void ResetScrollToEnd() {
			RunOnMainThread(()=>{
				// Scrolls so the right edge of the content is visible, where the latest columns
				// are.
				mScrollView.SetContentOffset(mScrollView.ContentWidth - mScrollView.FrameWidth, 0, false); // doAnimate = false so we can scroll on load without visual artifact
			});
		}

		/// <summary>
		/// Snaps the scroll offset, relative to the pages container, to a whole column. Example:
		/// offset 3010, position 0 and 64 px columns give 47.03, rounded to 47, so the result is
		/// 3008.
		/// </summary>
		private float ScrollX () {
			return (float)Math.Round ((mScrollView.ContentOffsetX - mPagesContainer.PositionX) / PIXELS_PER_COL) * PIXELS_PER_COL;
		}

		/// <summary>
		/// Seconds from the 1970 epoch, taken as UTC and converted to local time, to value, rounded
		/// and cast to int.
		/// </summary>
		private int Timestamp(DateTime value) {
			TimeSpan span = value - new DateTime(1970, 1, 1, 0, 0, 0).ToLocalTime();
			return (int)Math.Round(span.TotalSeconds);
		}

		/// <summary>
		/// Local offset from UTC in seconds, rounded to absorb the small gap between the two clock
		/// reads. Example: UTC+2 gives 7200.
		/// </summary>
		private int TimeZoneOffset() {
			return (int)Math.Round ((DateTime.Now - DateTime.UtcNow).TotalSeconds);
		}

		/*
		 * "Value for..." Methods
		 */
		public float GetValueForDay(DateTime day, string itemType) {
			// Sleep totals come from SleepDataByNight rather than chartData's own getters.
			// GetValueFunc picks these three methods only for "SLEEP".
			SleepDataByNight sleepDataByNight = SleepDataByNight.GetNightData(chartData, day);
			return sleepDataByNight.sleepTotal;
		}

		public float GetValueForWeek(DateTime sunday, string itemType) {
			float value = SleepDataByNight.getWeekSleepData(chartData, sunday);
			return value;
		}

		public float GetValueForMonth(DateTime firstDayInMonth, string itemType) {
			float value = SleepDataByNight.getMonthSleepData(chartData, firstDayInMonth);
			return value;
		}

		/// <summary>
		/// Dot image by type: pink for sleep, green for calories consumed and blue otherwise.
		/// Example: "STEPS" gives "stats_blue_dots.png".
		/// </summary>
		private string MainImage (String chartDataType) {
			string mainImage = "blue";
			if (chartDataType == "SLEEP") {
				mainImage = "pink";
			} else if (chartDataType == "CALORIES_CONSUMED") {
				mainImage = "green";
			}
			return String.Format("stats_{0}_dots.png", mainImage);
		}

		/// <summary>
		/// Icon file by type. Sleep and food have their own icons, and every other type uses the
		/// blue activity icon.
		/// </summary>
		private string IconImage (String chartDataType) {
			string mainImage = "_activity_blue";
			if (chartDataType == "SLEEP") {
				mainImage = "_sleep_purple";
			} else if (chartDataType == "CALORIES_BURNED") {
				mainImage = "_activity_blue";
			} else if (chartDataType == "CALORIES_CONSUMED") {
				mainImage = "_food_green";
			}
			return String.Format("icon{0}.png", mainImage);
		}

		/// <summary>
		/// Localized unit caption by type. Steps is the default, and distance depends on whether
		/// the user uses metric units.
		/// </summary>
		private String TypeUnits(string chartDataType) {
			string units = Catalog.GetString("Steps");
			if (chartDataType == "SLEEP") {
				units = Catalog.GetString("Hours of Sleep");
			} else if (chartDataType == "CALORIES_BURNED") {
				units = Catalog.GetString("Calories Burned");
			} else if (chartDataType == "CALORIES_CONSUMED") {
				units = Catalog.GetString("Calories Consumed");
			} else if (chartDataType == "DISTANCE") {
				units = SyncingLayer.Instance.IsUserMetric() ? Catalog.GetString("Meters") : Catalog.GetString("Miles");
			}
			return units;
		}

		/// <summary>
		/// Durations other than Day, Week and Month leave the grouping unchanged.
		/// </summary>
		private void HandleDurationChange(StatsDuration newDuration) {
			switch (newDuration) {
			case StatsDuration.Day:
				SetupGroupType(GROUP_BY_DAY);
				break;
			case StatsDuration.Week:
				SetupGroupType(GROUP_BY_WEEK);
				break;
			case StatsDuration.Month:
				SetupGroupType(GROUP_BY_MONTH);
				break;
			}
		}

		/*
		 * 
		 * Methods that return Funcs
		 * 
		 */
		public Func<DateTime, int, DateTime> DateAddTimeFunc (String groupType) {
			// Step function used with page and column offsets; any group other than day or week
			// counts in months.
			if (groupType == GROUP_BY_DAY) { return DateTimeUtils.DatePlusDays; }
			if (groupType == GROUP_BY_WEEK) { return DateTimeUtils.DatePlusWeeks; }
			return DateTimeUtils.DatePlusMonths;
		}

		/// <summary>
		/// Sleep uses this screen's SleepDataByNight getters. All other types use chartData's
		/// getters for the chosen grouping, with months as the fallback.
		/// </summary>
		private Func<DateTime, String, float> GetValueFunc (String groupType, string chartDataType) {
			if (chartDataType == "SLEEP") {
				if (groupType == GROUP_BY_DAY) {
					return GetValueForDay;
				} else if (groupType == GROUP_BY_WEEK) {
					return GetValueForWeek;
				} else {
					return GetValueForMonth;	
				}
			}
			if (groupType == GROUP_BY_DAY) {
				return chartData.GetValueForDay;
			}
			if (groupType == GROUP_BY_WEEK) {
				return chartData.GetValueForWeek;
			}
			return chartData.GetValueForMonth;
		}

		/// <summary>
		/// Maps a type key to its filter row, in the same order as ChartDataTypeForRow. Unknown
		/// keys map to row 0.
		/// </summary>
		private int RowForChartDataType(string chartDataType) {
			if (chartDataType == "CALORIES_BURNED") return 0;
			if (chartDataType == "CALORIES_CONSUMED") return 1;
			if (chartDataType == "SLEEP") return 2;
			if (chartDataType == "STEPS") return 3;
			if (chartDataType == "DISTANCE") return 4;
			return 0;
		}
		/// <summary>
		/// Inverse of RowForChartDataType; rows outside 0 to 4 fall back to "CALORIES_BURNED".
		/// </summary>
		private string ChartDataTypeForRow(int row) {
			string[] dataTypes = new String[] { "CALORIES_BURNED", "CALORIES_CONSUMED", "SLEEP", "STEPS", "DISTANCE"};
			if (row >= 0 && row < dataTypes.Length) {
				return dataTypes[row];
			}
			return "CALORIES_BURNED";
		}

		private void SetupGroupType(String newGroupType) {
			// Choosing the current grouping again does nothing, so there is no scroll reset or
			// redraw.
			if (newGroupType == this.currentGroupType) return;
			ResetScrollToEnd();
			this.currentGroupType = newGroupType;
			RedrawCharts();
		}

		/// <summary>
		/// "N1" formats sleep and imperial distance to one decimal, and "N0" formats the rest as
		/// whole numbers. Both add culture group separators, so 12345 shows as "12,345" under
		/// en-US.
		/// </summary>
		private string FormatValue(double value, string chartDataType) {
			if (chartDataType == "SLEEP") {
				return value.ToString("N1");
			}
			if (chartDataType == "DISTANCE" && !SyncingLayer.Instance.IsUserMetric()) {
				return value.ToString("N1");
			}
			return value.ToString("N0");
		}
		#endregion

	}
}
