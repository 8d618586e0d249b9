/*
 * Builds a one-day steps dashboard for ReloadScreenViewController.CurrentDate. SetupView looks up
 * the charts, goals bar and detail tiles. Redraw then calls CrossRedraw, which reads totals,
 * goals, hourly steps and workouts from the SyncingLayer singleton. It fills the tiles, plots
 * hourly steps on chartView and marks workout hours on chartIcons. Touching the chart places a
 * scrub line, icon and label over the touched hour, and ChangeTextForScrubbing switches the goals
 * bar to that hour's distance and steps. CrossRedraw uses the fields set in SetupView, and
 * ChangeTextForScrubbing reads the chartData field that CrossRedraw assigns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Widget;
using Android.OS;
using Android.Support.V4.App;
using Android.Content.PM;
using FitnessBandAndroid;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;
using bellalio;
using Vernacular;
using bellalioandroid;
using Color = Android.Graphics.Color;
using Point = System.Drawing.PointF;

namespace FitnessBandCore
{
	public class StepsDashboardScreen : DetailDashboardScreenBase
	{
		MoonSunHeaderView timeIcons;
		/// <summary>
		/// These two are passed as the minimum and maximum dot arguments when the hourly steps are
		/// plotted on chartView.
		/// </summary>
		const float _maxDotsValue = 24.50f;
		const float _minDotsValue = 0.50f;

		const string GROUP_BY_DAY = "GROUP_BY_DAY";
		const string GROUP_BY_WEEK = "GROUP_BY_WEEK";
		/// <summary>
		/// Assigned on every CrossRedraw from SyncingLayer and read again by ChangeTextForScrubbing
		/// while the user scrubs.
		/// </summary>
		ChartDataManager chartData;

		public string currentGroupType;
		public string chartDataType;

		/// <summary>
		/// Only its background is set here; no data is ever given to it.
		/// </summary>
		DotChartView chartRunningMan;
		/// <summary>
		/// Shows one marker for each hour of the day that had a workout, from the 0/1 list built in
		/// CrossRedraw.
		/// </summary>
		DotChartView chartIcons;
		/// <summary>
		/// Shows the daily distance and step goal percentages, and while scrubbing shows the
		/// touched hour's figures instead.
		/// </summary>
		GoalsBar stepsGoalsBar;
		/// <summary>
		/// Detail tiles, each filled in CrossRedraw with a value, a unit suffix, a title and an
		/// icon.
		/// </summary>
		ItemDetails totalBurnItem;
		ItemDetails stepsItem;
		ItemDetails restingBurnItem;
		ItemDetails distanceItem;
		ItemDetails activeBurnItem;
		ItemDetails workoutTimeItem;
		ItemDetails avgHeartRateItem;
		ItemDetails maxHeartRateItem;

		public StepsDashboardScreen() : base()
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// attachToRoot is false because the fragment framework adds the returned view to the
			// container itself.
			View rootView = inflater.Inflate(Resource.Layout.StepsDashboardScreen, container, false);
			return rootView;
		}

		protected override void SetupView(View view, Bundle savedInstanceState)
		{
			// The base setup runs first, then the inherited chartView field is pointed at this
			// layout's steps chart.
			base.SetupView(view, savedInstanceState);
			timeIcons = view.FindViewById<MoonSunHeaderView>(Resource.Id.timeIconsSteps);
			timeIcons.SetBackgroundColor(bellalio.CrossColor.White);
			chartView = view.FindViewById<DotChartView>(Resource.Id.stepsDashboardChart);
			chartView.SetBackgroundColor(bellalio.CrossColor.White);
			chartRunningMan = view.FindViewById<DotChartView>(Resource.Id.runningManChartSteps);
			chartRunningMan.SetBackgroundColor(bellalio.CrossColor.White);
			chartIcons = view.FindViewById<DotChartView>(Resource.Id.iconChartSteps);
			chartIcons.SetBackgroundColor(bellalio.CrossColor.White);
			stepsGoalsBar = view.FindViewById<GoalsBar>(Resource.Id.goalsBarSteps);

			totalBurnItem = view.FindViewById<ItemDetails>(Resource.Id.totalBurnItemStepsDashboard);
			stepsItem = view.FindViewById<ItemDetails>(Resource.Id.stepsItemStepsDashboard);
			restingBurnItem = view.FindViewById<ItemDetails>(Resource.Id.restingBurnItemStepsDashboard);
			distanceItem = view.FindViewById<ItemDetails>(Resource.Id.distanceItemStepsDashboard);
			activeBurnItem = view.FindViewById<ItemDetails>(Resource.Id.activeBurnItemStepsDashboard);
			workoutTimeItem = view.FindViewById<ItemDetails>(Resource.Id.workoutTimeItemStepsDashboard);
			avgHeartRateItem = view.FindViewById<ItemDetails>(Resource.Id.avgHeartRateItemStepsDashboard);
			maxHeartRateItem = view.FindViewById<ItemDetails>(Resource.Id.maxHeartRateItemStepsDashboard);

			// Only these three tiles hide their vertical separator; the other five keep theirs.
			stepsItem.hideVerticalSeparator(true);
			distanceItem.hideVerticalSeparator(true);
			workoutTimeItem.hideVerticalSeparator(true);
		}

		protected override void Redraw()
		{
			base.Redraw();
			// A detached fragment has no Activity, and CrossRedraw reads this.Activity.Resources,
			// so the redraw stops here.
			if (Activity == null) {
				return;
			}
			CrossRedraw();
		}

		public override void UserTouchedChart(DotChartView chart, Point point)
		{
			// Stamped on every touch, so lastScrubTime holds the time of the latest scrub.
			lastScrubTime = DateTime.Now;
			((MainActivity)this.Activity).LockDrawer();
			// The chart is treated as 24 equal hour columns, each GetOffsetX wide, starting at
			// GetStartX. With start 16 and offset 12.3 the span is 295.2, so a touch at X 163.6
			// gives (163.6 − 16) / 295.2 = 0.5, which is noon.
			float touchFraction = (point.X - chartView.GetStartX()) / (24f * chartView.GetOffsetX());
			// The scrub line, icon and label are created once, added to chartLayout, and then only
			// moved on later touches.
			if (scrubLine == null) {
				scrubLine = new ImageView(this.Activity);
				scrubLine.SetImageBitmap(new CrossImage(Resource.Drawable.scrub_line, Resources).Image);
				chartLayout.AddView(scrubLine);
				scrubIcon = new ImageView(this.Activity);
				scrubIcon.SetImageBitmap(new CrossImage(Resource.Drawable.steps_white_dot, Resources).Image);
				chartLayout.AddView(scrubIcon);
				scrubLabel = new TextView(this.Activity);
				scrubLabel.SetBackgroundColor(bellalio.CrossColor.Clear);
				scrubLabel.SetTextColor(bellalio.CrossColor.Named747474);
				scrubLabel.Typeface = ProximaNova.GetTypeface(this.Activity, 2);
				scrubLabel.TextSize = 14f;
				chartLayout.AddView(scrubLabel);
			}
			// The casts expect chartLayout to give its children RelativeLayout.LayoutParams.
			RelativeLayout.LayoutParams scrubLineLayoutParams = (RelativeLayout.LayoutParams)scrubLine.LayoutParameters;
			scrubLineLayoutParams.Height = chart.Height - 20;
			scrubLineLayoutParams.TopMargin = 20;
			// The line margin has no start offset added. For fraction 0.5 and offset 12.3, it is
			// 147.6, truncated to 147.
			scrubLineLayoutParams.LeftMargin = (int)((touchFraction * 24f * chartView.GetOffsetX()));
			scrubLine.LayoutParameters = scrubLineLayoutParams;
			scrubLineLayoutParams = (RelativeLayout.LayoutParams)scrubIcon.LayoutParameters;
			scrubLineLayoutParams.Height = 20;
			scrubLineLayoutParams.Width = 20;
			// The 20×20 icon sits 7 pixels left of the line's margin.
			scrubLineLayoutParams.LeftMargin = (int)((touchFraction * 24f * chartView.GetOffsetX())) - 7;
			scrubIcon.LayoutParameters = scrubLineLayoutParams;
			scrubLineLayoutParams = (RelativeLayout.LayoutParams)scrubLabel.LayoutParameters;
			scrubLineLayoutParams.Height = WindowManagerLayoutParams.WrapContent;
			scrubLineLayoutParams.Width = WindowManagerLayoutParams.WrapContent;
			scrubLineLayoutParams.TopMargin = -5;
			// The label sits 15 pixels right of the line plus the chart start. With the numbers
			// above, that is 147 + 15 + 16 = 178.
			scrubLineLayoutParams.LeftMargin = (int)(touchFraction * 24f * chart.GetOffsetX()) + 15 + (int)chart.GetStartX();
			scrubLabel.LayoutParameters = scrubLineLayoutParams;

			string outString = string.Empty;
			int hourIndex = 0;
			// Returns both the label text and the floor of the touched hour. The hour can reach 24
			// when the fraction is 1 or more.
			ScrubTimeString(touchFraction, out outString, out hourIndex);
			var width = scrubLabel.Paint.MeasureText(outString);
			scrubLabel.Text = outString;
			// If the label would run past the chart's right edge, it moves to the left of the
			// line, ending 11 pixels before it, and is right-aligned.
			if ((scrubLineLayoutParams.LeftMargin + width) > chart.Width) {
				scrubLabel.Gravity = GravityFlags.Right;
				scrubLineLayoutParams.LeftMargin = (int)((touchFraction * 24f * chart.GetOffsetX())) - 11 - (int)width;
			}else {
				scrubLabel.Gravity = GravityFlags.Left;
			}
			// Overwrites the goals bar texts with the touched hour's values until the next
			// CrossRedraw.
			ChangeTextForScrubbing(hourIndex);

		}

		void OnTapCenterBtn(object sender, EventArgs e)
		{
			// The log-workout screen is opened only when the host is a NavigationDrawerActivity;
			// any other host ignores the tap.
			if (this.Activity is NavigationDrawerActivity) {
				(this.Activity as NavigationDrawerActivity).SetMainFragment(new LogWorkoutScreen(), true, false);
			}
		}

		public float convertMetersToMiles(float distanceInMeters)
		{
			// 0.000621371 miles per meter, so 1609 m gives about 1.0 mile.
			return distanceInMeters * 0.000621371f;
		}

		protected override void OnLoad()
		{
			base.OnLoad();
			SetMainBtnImgAndListener();
		}

		void SetMainBtnImgAndListener()
		{
			// Removing the handler before adding it means repeated OnLoad calls leave one
			// subscription, not a growing stack.
			stepsGoalsBar.goalCenterButton.OnClick -= OnTapCenterBtn;
			stepsGoalsBar.setMainImg(ImageFromFile("main_steps.png", 0.5f));
			stepsGoalsBar.goalCenterButton.OnClick += OnTapCenterBtn;
		}

		public void CrossRedraw()
		{
			chartData = SyncingLayer.Instance.ChartDataManager;
			// Stays empty when the user is not authenticated, so no workout hours are marked and
			// the summed workout calories are 0.
			List<CalorieBurnedItem> calorieBurnedItems = new List<CalorieBurnedItem>();
			// One slot per hour of the day, all starting at 0.
			List<float> exerciseList = new List<float>(new float[24]);
			if (SyncingLayer.Instance.IsAuthenticated()) {
				var userId = SyncingLayer.Instance.UserSession.UserId;
				var beginningOfDay = DateTimeUtils.BeginningOfDayLocal(ReloadScreenViewController.CurrentDate);
				var endOfDay = DateTimeUtils.EndOfDayLocal(ReloadScreenViewController.CurrentDate);
				// Only calorie burn items with a RelatedId are kept.
				calorieBurnedItems = SyncingLayer.Instance.FitnessBandDataManager.GetCalorieBurnedItems(userId, beginningOfDay, endOfDay).Where(x => x.RelatedId != null).ToList();
				var workoutsToAdd = SyncingLayer.Instance.FitnessBandDataManager.GetWorkoutItems(userId, beginningOfDay, endOfDay, false).ToList();
				// Drops every workout whose WebWorkoutId matches a kept item's RelatedId. A
				// workout already represented by a burn item is then not counted twice.
				foreach (var item in calorieBurnedItems) {
					workoutsToAdd = workoutsToAdd.Where(x => x.WebWorkoutId != item.RelatedId).ToList();
				}
				// Each remaining workout is added as a burn item with its own calories and start
				// and end times.
				foreach (var workout in workoutsToAdd) {
					calorieBurnedItems.Add(new CalorieBurnedItem() { Calories = workout.CaloriesBurned, StartTime = workout.StartTime, EndTime = workout.EndTime });
				}
			}
			// Each item sets the slot for the local hour of its end time. An end at 14:30 marks
			// slot 14, and several items in one hour still give 1.
			foreach (var item in calorieBurnedItems) {
				DateTime endDate = DateTimeUtils.UnixTimeToDateTime(item.EndTime).ToLocalTime();
				int hour = endDate.Hour;
				exerciseList[hour] = 1.0f;
			}
			// Each daily figure is read as a stored day value and then passed through
			// GetDailyTotalForToday with the same date and key.
			float todayusersteps = this.chartData.GetValueForDay(ReloadScreenViewController.CurrentDate, "STEPS");
			todayusersteps = chartData.GetDailyTotalForToday(todayusersteps, ReloadScreenViewController.CurrentDate, "STEPS");
			float totalDuration = SyncingLayer.Instance.GetWorkoutDurationForDay(ReloadScreenViewController.CurrentDate);
			float todayuserdistance = this.chartData.GetValueForDay(ReloadScreenViewController.CurrentDate, "DISTANCE");
			todayuserdistance = chartData.GetDailyTotalForToday(todayuserdistance, ReloadScreenViewController.CurrentDate, "DISTANCE");
			float todayuserdistanceinmiles = convertMetersToMiles(todayuserdistance);
			double metabolicHourlyBurn = ActiveCalorieCalculations.GetHourlyMetabolicCalorieBurnRate(SyncingLayer.Instance.UserSession.User);
			double sleepingHourlyBurn = ActiveCalorieCalculations.GetSleepingHourlyMetabolicCalorieBurnRate(
				SyncingLayer.Instance.UserSession.User);
			// The lower of the waking and sleeping hourly rates is the per-hour resting estimate.
			double lowerMetabolicCalories = Math.Min(metabolicHourlyBurn, sleepingHourlyBurn);

			var currentDate = ReloadScreenViewController.CurrentDate;
			// For today this is the hours since midnight, for example 9.5 at 09:30; any other date
			// counts the full 24 hours.
			double hoursCalcElapsed = currentDate.Date == DateTime.Today ? (DateTime.Now - DateTime.Today).TotalHours : 24.0;
			double hoursUpToNow = hoursCalcElapsed;

			double metabolicCaloriesActualToNow = hoursUpToNow * lowerMetabolicCalories;

			// DefaultIfEmpty gives a sum of 0 when there are no items.
			int activeCalForDay =
				calorieBurnedItems.Select(x => x.Calories).DefaultIfEmpty(0).Sum();
			float todayuserTotalBurn = this.chartData.GetValueForDay(ReloadScreenViewController.CurrentDate, "CALORIES_BURNED");
			todayuserTotalBurn = chartData.GetDailyTotalForToday(todayuserTotalBurn, ReloadScreenViewController.CurrentDate, "CALORIES_BURNED");
			var calorieBurnedNow = (int)Math.Round(todayuserTotalBurn);
			// Resting burn is the smaller of the elapsed resting estimate and the total minus
			// workout calories, and active burn is the rest. With total 1800, workouts 300 and
			// estimate 570, resting is 570 and active is 1230. With workouts 1500, resting drops
			// to 300 and active is 1500.
			var metabolicCaloriesAcutal = (int)Math.Min(metabolicCaloriesActualToNow, calorieBurnedNow - activeCalForDay);
			var activeCaloriesAcutal = calorieBurnedNow - metabolicCaloriesAcutal;
			int averageHeartRate, maxHeartRate;

            BusinessLayer.AvgMaxHeartRateByDay(ReloadScreenViewController.CurrentDate, out averageHeartRate, out maxHeartRate);

			DeviceGoals deviceGoals = SyncingLayer.Instance.GetDeviceGoals();
			float todaysStepsGoal = deviceGoals.Steps;
			float todaysDistanceGoal = deviceGoals.Meters;
			float todaysDistanceGoalInMiles = convertMetersToMiles(todaysDistanceGoal);
			float todaysCalBurnGoal = deviceGoals.CaloriesBurned;

			List<float> dataPoints = this.chartData.GetValueForHour(ReloadScreenViewController.CurrentDate, "STEPS");

			// The hourly maximum scales the dot chart. Max needs dataPoints to have at least one
			// entry.
			float maxSteps = dataPoints.Max();
			// Screen density is used only to turn chartIcons' 9.5 start offset into pixels, for
			// example 19 at density 2.
			float mp = this.Activity.Resources.DisplayMetrics.Density;
			int beginningDotIcon = 1;
			this.chartView.SetData(dataPoints, maxSteps, _minDotsValue, _maxDotsValue, false);
			Logger.L("Bluetooth", "Steps Dashboard: maxSteps: " + maxSteps + " minDots: " + _minDotsValue + " maxDots: " + _maxDotsValue);
			var text = "Hours: ";
			// Builds a log line of hour:value pairs such as "0:12, 1:0, ".
			for (int i = 0; i < dataPoints.Count; i++) {
				text += string.Empty + i + ":" + dataPoints[i] + ", ";
			}
			Logger.L("Bluetooth", text);
			this.chartView.SetMainImage("steps_blue_dots.png");
			this.chartView.SetSideImage("steps_blue_dots.png", new List<int>(new int[] { beginningDotIcon }));
			this.chartView.SetUpsideDown(false);
			// UserTouchedChart reads back this start and column width through GetStartX and
			// GetOffsetX to map touches to hours.
			this.chartView.SetStartAndOffsetX(16.00f, 12.3f);
			this.chartView.Redraw();

			// One list is reused for every attributed string below and cleared before each use.
			List<StringWithDifferentFonts> leftGoalTitle = new List<StringWithDifferentFonts>();
			leftGoalTitle.Add(new StringWithDifferentFonts("Distance Goal".Translate(), "ProximaNova-Regular", 12f, false, 0xEBEBEB, 255));
			stepsGoalsBar.setLeftGoalTitle(CrossAttributedString.FormatMyListOfStrings(leftGoalTitle, null));

			leftGoalTitle.Clear();
			// Both sides are in miles, so the units cancel. The percentage is truncated, for
			// example 2.4 of 5 miles gives 48%.
			leftGoalTitle.Add(new StringWithDifferentFonts(((int)((todayuserdistanceinmiles / todaysDistanceGoalInMiles) * 100)) + "%", "ProximaNova-Bold", 24f, false, 0xEBEBEB, 255));
			stepsGoalsBar.setLeftGoalPercent(CrossAttributedString.FormatMyListOfStrings(leftGoalTitle, null));

			stepsGoalsBar.setLeftGoalCompleteText("COMPLETE".Translate());

			leftGoalTitle.Clear();
			leftGoalTitle.Add(new StringWithDifferentFonts("Steps Goal".Translate(), "ProximaNova-Regular", 12f, false, 0xEBEBEB, 255));
			stepsGoalsBar.setRightGoalTitle(CrossAttributedString.FormatMyListOfStrings(leftGoalTitle, null));

			leftGoalTitle.Clear();
			// Truncated percentage of the step goal, for example 7,500 of 10,000 gives 75%.
			leftGoalTitle.Add(new StringWithDifferentFonts(((int)(todayusersteps / todaysStepsGoal * 100)) + "%", "ProximaNova-Bold", 24f, false, 0xEBEBEB, 255));
			stepsGoalsBar.setRightGoalPercent(CrossAttributedString.FormatMyListOfStrings(leftGoalTitle, null));

			stepsGoalsBar.setRightGoalCompleteText("COMPLETE".Translate());

			stepsGoalsBar.setMainImg(ImageFromFile("main_steps.png", 0.5f));

			leftGoalTitle.Clear();
			leftGoalTitle.Add(new StringWithDifferentFonts(StringUtils.FormatInt(calorieBurnedNow), "ProximaNova-Bold", 17.5f, false, 0x747474, 255));
			leftGoalTitle.Add(new StringWithDifferentFonts("/"+"cal".TranslateFromContext("calories abbreviation"), "ProximaNova-regular", 12f, false, 0x747474, 255));
			totalBurnItem.infoWithUnits(CrossAttributedString.FormatMyListOfStrings(leftGoalTitle, null));
			totalBurnItem.fillFoodGroup("Total Burn".Translate());
			totalBurnItem.fillPercentConsumed(0f, false);
			totalBurnItem.fillFoodImg(this.ImageFromFile("total_burn.png"));
			
			leftGoalTitle.Clear();
			leftGoalTitle.Add(new StringWithDifferentFonts(StringUtils.FormatFloat(todayusersteps), "ProximaNova-Bold", 17.5f, false, 0x747474, 255));
			stepsItem.infoWithUnits(CrossAttributedString.FormatMyListOfStrings(leftGoalTitle, null));
			stepsItem.fillFoodGroup("Steps".Translate());
			stepsItem.fillPercentConsumed(0f, false);
			stepsItem.fillFoodImg(this.ImageFromFile("steps.png"));

			leftGoalTitle.Clear();
			leftGoalTitle.Add(new StringWithDifferentFonts(StringUtils.FormatInt(activeCaloriesAcutal), "ProximaNova-Bold", 17.5f, false, 0x747474, 255));
			leftGoalTitle.Add(new StringWithDifferentFonts("/"+"cal".TranslateFromContext("calories abbreviation"), "ProximaNova-regular", 12f, false, 0x747474, 255));
			activeBurnItem.infoWithUnits(CrossAttributedString.FormatMyListOfStrings(leftGoalTitle, null));
			activeBurnItem.fillFoodGroup("Active Burn".Translate());
			activeBurnItem.fillPercentConsumed(0f, false);
			activeBurnItem.fillFoodImg(this.ImageFromFile("active_burn.png"));

			leftGoalTitle.Clear();
			// Imperial users see miles and metric users see kilometers. In both cases the value
			// has one decimal, and anything under 0.1 is shown as "0". For example, 3.47 mi shows
			// "3.5" and 0.06 shows "0".
			if (!SyncingLayer.Instance.IsUserMetric())
			{
				if (todayuserdistanceinmiles >= 0.1)
				{
					leftGoalTitle.Add(new StringWithDifferentFonts(((float)todayuserdistanceinmiles).ToString("0.#"), "ProximaNova-Bold", 17.5f, false, 0x747474, 255));
				}
				else
				{
					leftGoalTitle.Add(new StringWithDifferentFonts("0", "ProximaNova-Bold", 17.5f, false, 0x747474, 255));
				}
				leftGoalTitle.Add(new StringWithDifferentFonts("/" + "mi".TranslateFromContext("mile abbreviation"), "ProximaNova-Regular", 12f, false, 0x747474, 255));
				distanceItem.infoWithUnits(CrossAttributedString.FormatMyListOfStrings(leftGoalTitle, null));

			}
			else
			{
				// Meters are divided by 1000, so 2450 m shows "2.5" and 80 m shows "0".
				if (todayuserdistance / 1000.0 >= 0.1)
				{
					leftGoalTitle.Add(new StringWithDifferentFonts((todayuserdistance / 1000.0).ToString("0.#"), "ProximaNova-Bold", 17.5f, false, 0x747474, 255));
				}
				else
				{
					leftGoalTitle.Add(new StringWithDifferentFonts("0", "ProximaNova-Bold", 17.5f, false, 0x747474, 255));
				}
				leftGoalTitle.Add(new StringWithDifferentFonts("/" + "km".TranslateFromContext("kilometer abbreviation"), "ProximaNova-Regular", 12f, false, 0x747474, 255));
				distanceItem.infoWithUnits(CrossAttributedString.FormatMyListOfStrings(leftGoalTitle, null));
			}
			distanceItem.fillFoodGroup("Distance".Translate());
			distanceItem.fillPercentConsumed(0f, false);
			distanceItem.fillFoodImg(this.ImageFromFile("distance.png"));

			leftGoalTitle.Clear();
			leftGoalTitle.Add(new StringWithDifferentFonts(StringUtils.FormatInt(metabolicCaloriesAcutal), "ProximaNova-Bold", 17.5f, false, 0x747474, 255));
			leftGoalTitle.Add(new StringWithDifferentFonts("/"+"cal".TranslateFromContext("calories abbreviation"), "ProximaNova-regular", 12f, false, 0x747474, 255));
			restingBurnItem.infoWithUnits(CrossAttributedString.FormatMyListOfStrings(leftGoalTitle, null));
			restingBurnItem.fillFoodGroup("Resting Burn".Translate());
			restingBurnItem.fillPercentConsumed(0f, false);
			restingBurnItem.fillFoodImg(this.ImageFromFile("resting_burn.png"));

			leftGoalTitle.Clear();
			// The workout duration is read as seconds. Hours appear only when at least one whole
			// hour has passed, and minutes are the 0–59 remainder. For example, 5400 s shows 1 h
			// 30 m and 2700 s shows only 45 m.
			TimeSpan t = TimeSpan.FromSeconds(totalDuration);
			int totalHours = (int)t.TotalHours;
			int totalMinutes = (int)t.Minutes;
			if (totalHours > 0) {
				leftGoalTitle.Add(new StringWithDifferentFonts(StringUtils.FormatInt(totalHours), "ProximaNova-Bold", 17.5f, false, 0x747474, 255));
				leftGoalTitle.Add(new StringWithDifferentFonts("/" + "h".TranslateFromContext("hour abbreviation"), "ProximaNova-regular", 12f, true, 0x747474, 255));
			}
			leftGoalTitle.Add(new StringWithDifferentFonts(StringUtils.FormatInt(totalMinutes), "ProximaNova-Bold", 17.5f, false, 0x747474, 255));
			leftGoalTitle.Add(new StringWithDifferentFonts("/" + "m".TranslateFromContext("minute abbreviation"), "ProximaNova-regular", 12f, false, 0x747474, 255));
			workoutTimeItem.infoWithUnits(CrossAttributedString.FormatMyListOfStrings(leftGoalTitle, null));
			workoutTimeItem.fillFoodGroup("Workout Time".Translate());
			workoutTimeItem.fillPercentConsumed(0f, false);
			workoutTimeItem.fillFoodImg(this.ImageFromFile("active.png"));

			leftGoalTitle.Clear();
			// The average and maximum from AvgMaxHeartRateByDay are printed as plain integers.
			leftGoalTitle.Add(new StringWithDifferentFonts(averageHeartRate+"", "ProximaNova-Bold", 17.5f, false, 0x747474, 255));
			leftGoalTitle.Add(new StringWithDifferentFonts("/" + "bpm".TranslateFromContext("calories abbreviation"), "ProximaNova-regular", 12f, false, 0x747474, 255));
			avgHeartRateItem.infoWithUnits(CrossAttributedString.FormatMyListOfStrings(leftGoalTitle, null));
			avgHeartRateItem.fillFoodGroup("Avg Heart Rate".Translate());
			avgHeartRateItem.fillPercentConsumed(0f, false);
			avgHeartRateItem.fillFoodImg(this.ImageFromFile("average_heart_rate.png"));

			leftGoalTitle.Clear();
			leftGoalTitle.Add(new StringWithDifferentFonts(maxHeartRate + "", "ProximaNova-Bold", 17.5f, false, 0x747474, 255));
			leftGoalTitle.Add(new StringWithDifferentFonts("/" + "bpm".TranslateFromContext("calories abbreviation"), "ProximaNova-regular", 12f, false, 0x747474, 255));
			maxHeartRateItem.infoWithUnits(CrossAttributedString.FormatMyListOfStrings(leftGoalTitle, null));
			maxHeartRateItem.fillFoodGroup("Max Heart Rate".Translate());
			maxHeartRateItem.fillPercentConsumed(0f, false);
			maxHeartRateItem.fillFoodImg(this.ImageFromFile("heart_rate.png"));

			// A top value of 1 with a dot range of 0 to 1 draws a marker only in hours set to 1.
			chartIcons.SetData(exerciseList, 1.0f, 0f, 1f, false);
			chartIcons.SetMainImage("icon_clear_activity_reversed.png");
			chartIcons.SetSideImage("icon_clear_activity_reversed.png", new List<int>(new int[] { beginningDotIcon }));
			chartIcons.SetUpsideDown(false);
			chartIcons.SetStartAndOffsetX(9.5f*mp, 12.4f);
			chartIcons.Redraw();
		}

		public void ChangeTextForScrubbing(int hourIndex)
		{
			// Keeps the index inside the 24 hourly entries, since ScrubTimeString can return 24
			// for a touch at or past the right end.
			hourIndex = hourIndex > 23 ? 23 : hourIndex;
			hourIndex = hourIndex < 0 ? 0 : hourIndex;

			List<bellalio.StringWithDifferentFonts> myStringFontList = new List<bellalio.StringWithDifferentFonts>();
			List<float> todayusersteps = chartData.GetValueForHour(ReloadScreenViewController.CurrentDate, "STEPS");
			List<float> todayuserdistance = chartData.GetValueForHour(ReloadScreenViewController.CurrentDate, "DISTANCE");
			// Steps for the hour are rounded to a whole number.
			int hourstep = (int)Math.Round(todayusersteps[hourIndex]);
			double hourdistance = todayuserdistance[hourIndex];
			myStringFontList.Add(new StringWithDifferentFonts("Distance".Translate(), "ProximaNova-Regular", 12f, false, 0xEBEBEB, 255));
			stepsGoalsBar.setLeftGoalTitle(CrossAttributedString.FormatMyListOfStrings(myStringFontList, null));
			myStringFontList.Clear();
			// The hour's meters become kilometers for metric users and miles otherwise.
			hourdistance = SyncingLayer.Instance.IsUserMetric() ? hourdistance / 1000 : Converter.MetersToMiles(hourdistance);
			// Values under 0.005 show "0". Others are rounded to two decimals without trailing
			// zeros, so 1.234 shows "1.23" and 0.5 shows "0.5".
			if (hourdistance >= 0.005)
			{
				myStringFontList.Add(new StringWithDifferentFonts(Math.Round(hourdistance, 2).ToString("0.##"), "ProximaNova-Bold", 24f, false, 0xEBEBEB, 255));
			}
			else
			{
				myStringFontList.Add(new StringWithDifferentFonts("0", "ProximaNova-Bold", 24f, false, 0xEBEBEB, 255));
			}
			if (SyncingLayer.Instance.IsUserMetric())
			{
				myStringFontList.Add(new StringWithDifferentFonts("/" + "km".TranslateFromContext("kilometer abbreviation"), "ProximaNova-Regular", 17.5f, false, 0xEBEBEB, 255));
			}
			else
			{
				myStringFontList.Add(new StringWithDifferentFonts("/" + "mi".TranslateFromContext("mile abbreviation"), "ProximaNova-Regular", 17.5f, false, 0xEBEBEB, 255));
			}
			stepsGoalsBar.setLeftGoalPercent(CrossAttributedString.FormatMyListOfStrings(myStringFontList, null));

			// The completion texts are blanked because hourly values are shown instead of goal
			// percentages.
			stepsGoalsBar.setLeftGoalCompleteText(string.Empty);
			myStringFontList.Clear();
			myStringFontList.Add(new StringWithDifferentFonts("Steps".Translate(), "ProximaNova-Regular", 12f, false, 0xEBEBEB, 255));
			stepsGoalsBar.setRightGoalTitle(CrossAttributedString.FormatMyListOfStrings(myStringFontList, null));

			myStringFontList.Clear();
			myStringFontList.Add(new StringWithDifferentFonts(StringUtils.FormatInt(hourstep), "ProximaNova-Bold", 24f, false, 0xEBEBEB, 255));
			stepsGoalsBar.setRightGoalPercent(CrossAttributedString.FormatMyListOfStrings(myStringFontList, null));
			stepsGoalsBar.setRightGoalCompleteText(String.Empty);
		}

		private void ScrubTimeString(float frac, out string scrubTime, out int hourIndex)
		{
			// The fraction is scaled to hours and clamped to 0–24. The hour index is its floor, so
			// fraction 0.5625 gives 13.5 and index 13.
			float time = frac * 24.0f;
			time = time > 24.0f ? 24.0f : time;
			time = time < 0.0f ? 0.0f : time;
			hourIndex = (int)Math.Floor(time);
			// On a 12-hour clock, hours 12 up to 24 are "pm". Everything else, including exactly
			// 24, is "am".
			string meridian = twentyFourHourClock ? string.Empty : time >= 12.0f && time < 24.0f ? "pm" : "am";
			// Hours from 13 drop by 12, and the first hour gains 12. So 13.5 becomes 1.5, giving
			// "1:30 pm", and 0.48 becomes 12.48, giving "12:28 am".
			if (!twentyFourHourClock && time >= 13.0f)
				time -= 12.0f;
			else if (!twentyFourHourClock && time >= 0.0f && time < 1.0f)
				time += 12.0f;
			// Truncation to whole minutes means 1.5 hours gives 90. That is 1 hour and 30 minutes,
			// and minutes are always printed with two digits.
			int localIntTime = (int)(time * 60.0f);
			scrubTime = String.Format("{0:D1}:{1:D2} {2}", localIntTime / 60, localIntTime % 60, meridian);
		}
	}
}
