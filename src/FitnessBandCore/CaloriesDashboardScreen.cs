/*
 * Builds the calories dashboard for the current date: two hourly dot charts for calories burned
 * and consumed, a goals bar showing daily totals, a row of markers for hours with logged food, and
 * nutrient tiles summed from that day's food items. OnCreateView inflates the layout. SetupView
 * binds the views and makes this screen the scrub delegate of both hourly charts, and OnLoad wires
 * the goals-bar center button. Redraw then rebuilds everything through CrossRedraw while an
 * Activity is attached. A touch on a chart reaches UserTouchedChart, which turns the touch X into
 * a fraction of the day, places a scrub line, icon and time label, and calls
 * ChangeTextForScrubbing to swap the goals-bar totals for that hour's values. Hourly values come
 * from SyncingLayer's ChartDataManager and food items from its FitnessBandDataManager, both keyed
 * by ReloadScreenViewController.CurrentDate.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using FitnessBandAndroid;
using ImageView = Android.Widget.ImageView;
using TextView = Android.Widget.TextView;
using bellalio;
using bellalioandroid;

namespace FitnessBandCore
{
	/// <summary>
	/// SetupView must run before CrossRedraw, UserTouchedChart or SetMainBtnImgAndListener, because
	/// all of them dereference the views it binds.
	/// </summary>
	public class CaloriesDashboardScreen : DetailDashboardScreenBase
	{
		// UI Elements
		CrossLabel lblGoForIt;
		CrossLabel lblTreadLightly;
		CrossLabel lblHoldOn;
		CrossLabel lblNutritionFacts;
		MoonSunHeaderView timeIcons;

		/// <summary>
		/// Scale ceiling passed to SetData for both hourly charts. It is also the substitute peak
		/// when the day's highest hourly value equals _minDotsValue.
		/// </summary>
		private const int _maxDotsValue = 12;
		/// <summary>
		/// Peak value that CrossRedraw replaces with _maxDotsValue. For example, a day whose
		/// busiest hour holds exactly 1 is drawn against a scale of 12, not 1.
		/// </summary>
		private const int _minDotsValue = 1;

		// Date going into the graphs is constant (though input new each time)
		// This variable sets the grouping (EG by Day or by Week)

		const string GROUP_BY_DAY  = "GROUP_BY_DAY";
		const string GROUP_BY_WEEK = "GROUP_BY_WEEK";
		public string currentGroupType;
		public string topChartDataType;
		public string bottomChartDataType;

		/// <summary>
		/// The left slots hold calories consumed and the right slots calories burned. CrossRedraw
		/// fills the values with daily totals, and ChangeTextForScrubbing overwrites them with one
		/// hour's figures until the next redraw.
		/// </summary>
		GoalsBar calGoalsBar;

		/// <summary>
		/// One tile per nutrient. CrossRedraw gives each a total with its unit, a label, an icon
		/// and a percentage of a USDA reference value.
		/// </summary>
		ItemDetails fiberFoodItem;
		ItemDetails unsaturatedFoodItem;
		ItemDetails otherCarbFoodItem;
		ItemDetails proteinFoodItem;
		ItemDetails sugarFoodItem;
		ItemDetails saturatedFoodItem;
		ItemDetails sodiumFoodItem;
		ItemDetails cholesterolFoodItem;

		Separator haveMoreSeparator;
		Separator treadLightlySeparator;
		Separator tooManySeparator;
		Separator bottomSeparator;
		Separator numItemsWithInfoSeparator;
		CrossLabel warningSeparator;

		/// <summary>
		/// topChart shows hourly calories burned and bottomChart hourly calories consumed.
		/// calGreenApplesChart marks the hours in which food was logged, and blackCircleIconChart
		/// only receives a background color here.
		/// </summary>
		DotChartView topChart;
		DotChartView bottomChart;
		DotChartView blackCircleIconChart;
		DotChartView calGreenApplesChart;

		public CaloriesDashboardScreen ()
		{
		}

		/// <summary>
		/// Inflates without attaching to container (false). SetupView later binds the children of
		/// the returned view.
		/// </summary>
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.Dashboard_Calories, container, false);
		}

		/// <summary>
		/// Binds every view by resource id. FindViewById returns null when an id is missing from
		/// the inflated layout, and the calls that follow would then throw.
		/// </summary>
		protected override void SetupView(View view, Bundle savedInstanceState) {

			base.SetupView (view, savedInstanceState);

			timeIcons = view.FindViewById<MoonSunHeaderView> (Resource.Id.moon_and_sun_header_view_calories);
			timeIcons.SetBackgroundColor (CrossColor.White);

			topChart            = view.FindViewById<DotChartView>(Resource.Id.cal_top_chart);
			topChart.SetBackgroundColor (CrossColor.White);
			bottomChart         = view.FindViewById<DotChartView>(Resource.Id.cal_bottom_chart);
			bottomChart.SetBackgroundColor (CrossColor.White);
			blackCircleIconChart = view.FindViewById<DotChartView>(Resource.Id.cool_fit_calories_dash_black_circle_icons);
			blackCircleIconChart.SetBackgroundColor (CrossColor.White);
			calGreenApplesChart = view.FindViewById<DotChartView>(Resource.Id.cool_fit_calories_dash_green_apples);


			// With this screen as delegate, a touch on either hourly chart calls UserTouchedChart
			// with the touched chart and point.
			topChart.ScrubberDelegate    = this;
			bottomChart.ScrubberDelegate = this;

			calGoalsBar = view.FindViewById<GoalsBar> (Resource.Id.calGoalsBar);

			fiberFoodItem        = view.FindViewById<ItemDetails>(Resource.Id.fiberFoodItem);
			unsaturatedFoodItem  = view.FindViewById<ItemDetails>(Resource.Id.unsaturatedFoodItem);
			otherCarbFoodItem    = view.FindViewById<ItemDetails>(Resource.Id.otherCarbFoodItem);
			proteinFoodItem      = view.FindViewById<ItemDetails>(Resource.Id.proteinFoodItem);
			sugarFoodItem        = view.FindViewById<ItemDetails>(Resource.Id.sugarFoodItem);
			saturatedFoodItem    = view.FindViewById<ItemDetails>(Resource.Id.saturatedFoodItem);
			sodiumFoodItem       = view.FindViewById<ItemDetails>(Resource.Id.sodiumFoodItem);
			cholesterolFoodItem  = view.FindViewById<ItemDetails>(Resource.Id.cholesterolFoodItem);


			fiberFoodItem.hideVerticalSeparator(true);
			unsaturatedFoodItem.hideVerticalSeparator(true);
			unsaturatedFoodItem.hideVerticalSeparator(true);
			otherCarbFoodItem.hideVerticalSeparator(true);
			proteinFoodItem.hideVerticalSeparator(true);
			sugarFoodItem.hideVerticalSeparator(true);
			saturatedFoodItem.hideVerticalSeparator(true);
			sodiumFoodItem.hideVerticalSeparator(true);
			cholesterolFoodItem.hideVerticalSeparator(true);

			// The labels are fetched as TextView and cast to CrossLabel, so the cast throws
			// InvalidCastException if the layout holds a different view type at that id.
			lblGoForIt       = (CrossLabel)view.FindViewById<TextView>(Resource.Id.label_Go_For_It);
			lblTreadLightly  = (CrossLabel)view.FindViewById<TextView>(Resource.Id.label_TreadLightly);
			lblHoldOn        = (CrossLabel)view.FindViewById<TextView>(Resource.Id.label_HoldOn);
			lblNutritionFacts= (CrossLabel)view.FindViewById<TextView>(Resource.Id.label_NutritionFacts);

		}

		/// <summary>
		/// Base redraw runs first. The rebuild is skipped while no Activity is attached, because
		/// CrossRedraw reads Activity.Resources for the display density.
		/// </summary>
		protected override void Redraw()
		{
			base.Redraw ();
			if (Activity == null) {
				return;
			}
			CrossRedraw ();
		}


		/// <summary>
		/// Opens the nutrition logging screen with a slide-in-from-bottom transition. This happens
		/// only when the host is a NavigationDrawerActivity; otherwise the tap does nothing.
		/// </summary>
		private void OnTapCenterBtn(object sender, EventArgs e)
		{
			if (Activity is NavigationDrawerActivity) {
				Intent intent = new Intent (Activity, typeof (LogNutritionActivity));
				Activity.StartActivity (intent);
				Activity.OverridePendingTransition (Resource.Animation.hold, Resource.Animation.slide_in_from_bottom);
			}
		}

		/// <summary>
		/// Turns a touch on either chart into an hour of the day, moves the scrub indicator there,
		/// and shows that hour's values.
		/// </summary>
		public override void UserTouchedChart(DotChartView chart, System.Drawing.PointF point) {

			// used by tutorial
			lastScrubTime = DateTime.Now;

			((MainActivity)Activity).LockDrawer ();

			// Fraction of the 24-hour plot lying left of the touch: the plot starts at GetStartX
			// and each hour spans GetOffsetX. With a start of 32 and an offset of 12.3, the width
			// is 295.2, so a touch at X 179.6 gives 0.5 (noon). Touches outside the plot give
			// values below 0 or above 1, which ScrubTimeString clamps.
			float frac = (point.X - chart.GetStartX()) / (24.0f * chart.GetOffsetX());

			// The scrub line, icon and label are created once, added to chartLayout, and reused by
			// later touches. Their LayoutParameters are cast to RelativeLayout.LayoutParams below,
			// which requires chartLayout to be a RelativeLayout.
			if (scrubLine == null) {

				scrubLine = new Android.Widget.ImageView(Activity);
				scrubLine.SetImageBitmap (new CrossImage(Resource.Drawable.scrub_line, Resources).Image);
				chartLayout.AddView(scrubLine);

				scrubIcon = new Android.Widget.ImageView(Activity);
				scrubIcon.SetImageBitmap (new CrossImage(Resource.Drawable.scrubber_icon, Resources).Image);
				chartLayout.AddView(scrubIcon);

				scrubLabel = new Android.Widget.TextView(Activity);
				scrubLabel.SetBackgroundColor (CrossColor.Clear);
				scrubLabel.SetTextColor (CrossColor.Named747474);
				scrubLabel.Typeface = ProximaNova.GetTypeface (Activity, 2);
				scrubLabel.TextSize = 14.0f;
				chartLayout.AddView(scrubLabel);
			}

			Android.Widget.RelativeLayout.LayoutParams scrubLineLayoutParams = (Android.Widget.RelativeLayout.LayoutParams)scrubLine.LayoutParameters;
			// The line leaves 20 px free at the top, the same size as the 20 by 20 px scrub icon
			// placed there.
			scrubLineLayoutParams.Height     = chartLayout.Height - 20;
			scrubLineLayoutParams.TopMargin  = 20;
			// Maps frac back to pixels so the line sits at the touch X. In the example above, 0.5
			// × 295.2 truncates to 147, and adding the start of 32 gives 179.
			scrubLineLayoutParams.LeftMargin = (int)(frac * 24 * chart.GetOffsetX()) + (int)chart.GetStartX();
			scrubLine.LayoutParameters = scrubLineLayoutParams;

			int lineLeftMargin = scrubLineLayoutParams.LeftMargin;

			Android.Widget.RelativeLayout.LayoutParams scrubIconLayoutParams = (Android.Widget.RelativeLayout.LayoutParams)scrubIcon.LayoutParameters;
			scrubIconLayoutParams.Height     = 20;
			scrubIconLayoutParams.Width      = 20;
			// Shifted 7 px left of the line so the 20 px icon sits over it; in the example this is
			// 172.
			scrubIconLayoutParams.LeftMargin = (int)(frac * 24 * chart.GetOffsetX()) - 7 + (int)chart.GetStartX();
			scrubIcon.LayoutParameters = scrubIconLayoutParams;

			Android.Widget.RelativeLayout.LayoutParams scrubberLabelLayoutParams = (Android.Widget.RelativeLayout.LayoutParams)scrubLabel.LayoutParameters;
			scrubberLabelLayoutParams.Height = RelativeLayout.LayoutParams.WrapContent;
			scrubberLabelLayoutParams.Width  = RelativeLayout.LayoutParams.WrapContent;
			scrubberLabelLayoutParams.TopMargin = -5;
			// By default the label starts 15 px right of the line, which is 194 in the example.
			// The overflow case is handled below.
			scrubberLabelLayoutParams.LeftMargin = (int)(frac * 24 * chart.GetOffsetX()) + 15 + (int)chart.GetStartX();
			scrubLabel.LayoutParameters = scrubberLabelLayoutParams;

			String scrubTimeStr;
			int hourIndex;
			// Produces the displayed clock text and the floored hour index for this fraction.
			ScrubTimeString(frac, out scrubTimeStr, out hourIndex);

			float textWidth = scrubLabel.Paint.MeasureText (scrubTimeStr);
			scrubLabel.Text = scrubTimeStr;

			// If the label would run past the chart's right edge, it moves to the line's left
			// side: line position − 11 − text width. For example, a 60 px label with a line at 280
			// (248 + start 32) on a 300 px chart would end at 355. It is therefore placed at 248 −
			// 11 − 60 + 32 = 209, right-aligned.
			if (scrubberLabelLayoutParams.LeftMargin + textWidth > chart.Width) {
				scrubLabel.Gravity = GravityFlags.Right;
				scrubberLabelLayoutParams.LeftMargin = (int)(frac * 24 * chart.GetOffsetX()) - 11 - (int)textWidth + (int)chart.GetStartX();
			} else {
				scrubLabel.Gravity = GravityFlags.Left;
			}

			// Replaces the goals-bar values with the burned and consumed calories of the touched
			// hour.
			ChangeTextForScrubbing (hourIndex);
		}


		protected override void OnLoad ()
		{
			base.OnLoad ();
			// Runs after base loading so the goals bar's center button exists before its image and
			// handler are set.
			SetMainBtnImgAndListener ();
		}

		private void SetMainBtnImgAndListener()
		{
			// Removing the handler before adding it keeps repeated OnLoad calls from stacking
			// handlers, so one tap opens one activity.
			this.calGoalsBar.goalCenterButton.OnClick -= OnTapCenterBtn;
			calGoalsBar.setMainImg (ImageFromFile ("main_calories.png", 0.5f)); 
			this.calGoalsBar.goalCenterButton.OnClick += OnTapCenterBtn;
		}

		/// <summary>
		/// Redraw()'s sub-method
		/// <summary>
		private void CrossRedraw()
		{
			// Rebuilds every widget for ReloadScreenViewController.CurrentDate: goals-bar totals,
			// the two hourly charts, the food-hour markers, the nutrient tiles and the labels. Two
			// string lists are reused throughout and cleared before each piece of styled text is
			// composed.
			ChartDataManager cdm = SyncingLayer.Instance.ChartDataManager;

			// we'll be adding calories burned and calories consumed
			string cb = "CALORIES_BURNED";
			// Data-type keys passed to ChartDataManager; ChangeTextForScrubbing uses the same
			// literals.
			string cc = "CALORIES_CONSUMED";

			// ########### Get Food Information for nutrition label ##################
			IList<FoodItem> items = new List<FoodItem> ();
			// One slot per hour of the day, each starting at 0.
			List<float> itemHourValues = new List<float>(new float[24]);

			// Without an authenticated session and a valid user id, items stays empty. Every
			// nutrient total is then 0, every percentage is 0, and no food hour is marked.
			if (SyncingLayer.Instance.IsAuthenticated() && SyncingLayer.Instance.UserIdIsValid())
			{
				items = SyncingLayer.Instance.FitnessBandDataManager.GetFoodItems (SyncingLayer.Instance.UserSession.UserId, ReloadScreenViewController.CurrentDate);
			}

			foreach (FoodItem item in items)
			{
				// Unix timestamps are converted to local time, so each item marks the local hour
				// it was logged in. Several items in the same hour still leave that slot at 1.
				int hour = DateTimeUtils.UnixTimeToDateTime (item.UnixTime).ToLocalTime ().Hour;
				itemHourValues [hour] = 1f;
			}

			// ########### Update Goals Bar values ##################

			string calConsumedGoal = StringUtils.FormatInt ((int)cdm.GetDailyTotalForToday (cdm.GetValueForDay (ReloadScreenViewController.CurrentDate, cc), ReloadScreenViewController.CurrentDate, cc) );
			string calBurnedGoal =  StringUtils.FormatInt ((int)cdm.GetDailyTotalForToday (cdm.GetValueForDay (ReloadScreenViewController.CurrentDate, cb), ReloadScreenViewController.CurrentDate, cb) );

			// retrieve float values for the dots
			List<float> topDotValues = cdm.GetValueForHour (ReloadScreenViewController.CurrentDate, cb);
			List<float> bottomDotValues = cdm.GetValueForHour (ReloadScreenViewController.CurrentDate, cc);

			// Enumerable.Max throws on an empty list, so GetValueForHour must return at least one
			// value.
			float topMaxValue = topDotValues.Max();
			float bottomMaxValue = bottomDotValues.Max();

			// A peak of exactly 1 becomes 12, and any other peak is kept. The next lines then
			// floor the peak at 1, so an all-zero day gets a scale of 1 rather than 0. Examples:
			// peak 0 gives 1, peak 1 gives 12, and peak 250 stays 250.
			if(topMaxValue == _minDotsValue)
			{
				topMaxValue = _maxDotsValue;
			}
			if(bottomMaxValue == _minDotsValue)
			{
				bottomMaxValue = _maxDotsValue;
			}
			topMaxValue = Math.Max (topMaxValue, 1f);
			bottomMaxValue = Math.Max (bottomMaxValue, 1f);

            // The fractional peak is truncated to int when passed, so a peak of 250.9 becomes 250.
            topChart.SetData (topDotValues, (int)topMaxValue, 1, _maxDotsValue, false);
			bottomChart.SetData (bottomDotValues, (int)bottomMaxValue, 1, _maxDotsValue, false);

			var caloriesConsumedAttributedString = new List<StringWithDifferentFonts>();
			// Each goals-bar side gets a small colored title, then a large total followed by a
			// "/cal" unit in a smaller font.
			caloriesConsumedAttributedString.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString("Calories Consumed"), "ProximaNova-Regular", 12, false, 0x99CC00, 255)); 

			calGoalsBar.setLeftGoalTitle (CrossAttributedString.FormatMyListOfStrings(caloriesConsumedAttributedString, null));

			caloriesConsumedAttributedString.Clear();
			caloriesConsumedAttributedString.Add(new StringWithDifferentFonts(calConsumedGoal, "ProximaNova-Bold", 24, false, 0xEBEBEB, 255)); 
			caloriesConsumedAttributedString.Add(new StringWithDifferentFonts("/"+Vernacular.Catalog.GetString("cal", "calories abbreviation"), "ProximaNova-Regular", (float)17.5, false, 0xEBEBEB, 255));
			calGoalsBar.setLeftGoalPercent(CrossAttributedString.FormatMyListOfStrings(caloriesConsumedAttributedString, null));
			calGoalsBar.setLeftGoalCompleteText (string.Empty);

			var caloriesBurnedAttributedString = new List<StringWithDifferentFonts>();
			caloriesBurnedAttributedString.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString("Calories Burned"), "ProximaNova-Regular", 12, false, 0x33CCFF, 255));

			calGoalsBar.setRightGoalTitle (CrossAttributedString.FormatMyListOfStrings(caloriesBurnedAttributedString, null));

			caloriesBurnedAttributedString.Clear();
			caloriesBurnedAttributedString.Add(new StringWithDifferentFonts(calBurnedGoal, "ProximaNova-Bold", 24, false, 0xEBEBEB, 255)); 
			caloriesBurnedAttributedString.Add(new StringWithDifferentFonts ("/"+Vernacular.Catalog.GetString("cal", "calories abbreviation"), "ProximaNova-Regular", (float)17.5, false, 0xEBEBEB, 255));
			calGoalsBar.setRightGoalPercent(CrossAttributedString.FormatMyListOfStrings(caloriesBurnedAttributedString, null));
			calGoalsBar.setRightGoalCompleteText (string.Empty);

			//  ####### Update Top Nutrition facts  #######

			caloriesBurnedAttributedString.Clear ();
			int numItemHourValues = items.Count;
			// The singular wording is used only for exactly one item; zero and two or more items
			// both use the plural.
			if (numItemHourValues == 1) {
				caloriesBurnedAttributedString.Add(new StringWithDifferentFonts(String.Empty+numItemHourValues + " " + Vernacular.Catalog.GetString("item logged with nutritional info"), "ProximaNova-Semibold", (float)9, false, 0x424242, 255)); 
			} else {
				caloriesBurnedAttributedString.Add(new StringWithDifferentFonts(String.Empty+numItemHourValues + " " + Vernacular.Catalog.GetString("items logged with nutritional info"), "ProximaNova-Semibold", (float)9, false, 0x424242, 255)); 
			}
			caloriesBurnedAttributedString.Clear ();
			caloriesBurnedAttributedString.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString("GO FOR IT, HAVE MORE"), "ProximaNova-Regular", (float)8, false, 0x747474, 255)); 
			lblGoForIt.AttributedText = CrossAttributedString.FormatMyListOfStrings (caloriesBurnedAttributedString, null);


			// ####### Update Bottom Nutrition facts  #######

			// Fiber
			caloriesBurnedAttributedString.Clear ();
			// Each nutrient block sums one integer field over all items, shows "total/unit", and
			// sets a percentage of the matching USDA constant. The same pattern repeats for all
			// eight tiles.
			int fiberDailyTotal = 0;
			foreach (FoodItem food in items)
			{
				fiberDailyTotal = fiberDailyTotal + food.Fiber;
			}
			caloriesBurnedAttributedString.Add (new StringWithDifferentFonts (String.Empty + fiberDailyTotal, "ProximaNova-Bold", (float)17.5, false, 0x747474, 255));
			caloriesBurnedAttributedString.Add(new StringWithDifferentFonts("/"+Vernacular.Catalog.GetString("g", "grams abbreviation"), "ProximaNova-Regular", (float)12, false, 0x747474, 255));
			fiberFoodItem.infoWithUnits (CrossAttributedString.FormatMyListOfStrings (caloriesBurnedAttributedString, null));
			fiberFoodItem.fillFoodGroup (Vernacular.Catalog.GetString("Fiber"));
			// Percentage is total ÷ reference × 100, rounded to a whole number. For example, 14 g
			// against a reference of 25 gives 56. Math.Round rounds halves to even, so 12.5
			// becomes 12. Totals above the reference give values over 100, which are passed on
			// unchanged.
			float fiberPercentConsumed = (float)Math.Round(((float)fiberDailyTotal / (float)USDA.FIBER) * 100d);
			fiberFoodItem.fillPercentConsumed (fiberPercentConsumed, true);
			fiberFoodItem.fillFoodImg (ImageFromFile("icon_fiber.png"));

			// Unsaturated Fat
			caloriesBurnedAttributedString.Clear ();
			int unsaturatedFatDailyTotal = 0;
			foreach (FoodItem food in items) 
			{
				unsaturatedFatDailyTotal = unsaturatedFatDailyTotal + food.UnsaturatedFat;
			}
			caloriesBurnedAttributedString.Add (new StringWithDifferentFonts (String.Empty + unsaturatedFatDailyTotal, "ProximaNova-Bold", (float)17.5, false, 0x747474, 255));
			caloriesBurnedAttributedString.Add (new StringWithDifferentFonts ("/"+Vernacular.Catalog.GetString("g", "grams abbreviation"), "ProximaNova-Regular", (float)12, false, 0x747474, 255));
			unsaturatedFoodItem.infoWithUnits (CrossAttributedString.FormatMyListOfStrings (caloriesBurnedAttributedString, null));
			unsaturatedFoodItem.fillFoodGroup (Vernacular.Catalog.GetString("Unsaturated Fat"));
			float unsaturatedFatPercentConsumed = (float)Math.Round(((float)unsaturatedFatDailyTotal / (float)USDA.UNSATURATED_FAT) * 100d);
			unsaturatedFoodItem.fillPercentConsumed (unsaturatedFatPercentConsumed, true);
			unsaturatedFoodItem.fillFoodImg (ImageFromFile("icon_unsaturated.png"));

			caloriesBurnedAttributedString.Clear ();
			caloriesBurnedAttributedString.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString("EASY, TREAD LIGHTLY"), "ProximaNova-Regular", (float)8, false, 0x747474, 255)); 
			lblTreadLightly.AttributedText = CrossAttributedString.FormatMyListOfStrings (caloriesBurnedAttributedString, null);

			// Other Carbs
			caloriesBurnedAttributedString.Clear ();
			int otherCarbDailyTotal = 0;
			foreach (FoodItem food in items) 
			{
				otherCarbDailyTotal = otherCarbDailyTotal + food.OtherCarbs;
			}
			caloriesBurnedAttributedString.Add (new StringWithDifferentFonts (String.Empty + otherCarbDailyTotal, "ProximaNova-Bold", (float)17.5, false, 0x747474, 255));
			caloriesBurnedAttributedString.Add (new StringWithDifferentFonts ("/"+Vernacular.Catalog.GetString("g", "grams abbreviation"), "ProximaNova-Regular", (float)12, false, 0x747474, 255));

			otherCarbFoodItem.infoWithUnits (CrossAttributedString.FormatMyListOfStrings (caloriesBurnedAttributedString, null));
			otherCarbFoodItem.fillFoodGroup (Vernacular.Catalog.GetString("Other Carbs"));
			float otherCarbPercentConsumed = (float)Math.Round(((float)otherCarbDailyTotal / (float)USDA.OTHER_CARBS) * 100d);
			otherCarbFoodItem.fillPercentConsumed (otherCarbPercentConsumed, true);
			otherCarbFoodItem.fillFoodImg (ImageFromFile("icon_carbs.png"));

			// Protein
			caloriesBurnedAttributedString.Clear ();
			int proteinDailyTotal = 0;
			foreach (FoodItem food in items) 
			{
				proteinDailyTotal = proteinDailyTotal + food.Protein;
			}
			caloriesBurnedAttributedString.Add (new StringWithDifferentFonts (String.Empty + proteinDailyTotal, "ProximaNova-Bold", (float)17.5, false, 0x747474, 255));
			caloriesBurnedAttributedString.Add (new StringWithDifferentFonts ("/"+Vernacular.Catalog.GetString("g", "grams abbreviation"), "ProximaNova-Regular", (float)12, false, 0x747474, 255));

			proteinFoodItem.infoWithUnits (CrossAttributedString.FormatMyListOfStrings (caloriesBurnedAttributedString, null));
			proteinFoodItem.fillFoodGroup (Vernacular.Catalog.GetString("Protein"));
			float proteinPercentConsumed = (float)Math.Round(((float)proteinDailyTotal / (float)USDA.PROTEIN) * 100d);
			proteinFoodItem.fillPercentConsumed (proteinPercentConsumed, true);
			proteinFoodItem.fillFoodImg (ImageFromFile("icon_protein.png"));


			caloriesBurnedAttributedString.Clear ();
			caloriesBurnedAttributedString.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString("HOLD ON, TOO MANY IS NOT GOOD"), "ProximaNova-Regular", (float)8, false, 0x747474, 255)); 
			lblHoldOn.AttributedText = CrossAttributedString.FormatMyListOfStrings (caloriesBurnedAttributedString, null);


			caloriesBurnedAttributedString.Clear ();
			// sugar
			int sugarDailyTotal = 0;
			foreach (FoodItem food in items) 
			{
				sugarDailyTotal = sugarDailyTotal + food.Sugar;
			}
			caloriesBurnedAttributedString.Add (new StringWithDifferentFonts (String.Empty + sugarDailyTotal, "ProximaNova-Bold", (float)17.5, false, 0x747474, 255));
			caloriesBurnedAttributedString.Add (new StringWithDifferentFonts ("/"+Vernacular.Catalog.GetString("g", "grams abbreviation"), "ProximaNova-Regular", (float)12, false, 0x747474, 255));

			sugarFoodItem.infoWithUnits (CrossAttributedString.FormatMyListOfStrings (caloriesBurnedAttributedString, null));
			sugarFoodItem.fillFoodGroup (Vernacular.Catalog.GetString("Sugar"));
			float sugarPercentConsumed = (float)Math.Round(((float)sugarDailyTotal / (float)USDA.SUGAR) * 100d);
			sugarFoodItem.fillPercentConsumed (sugarPercentConsumed, true);
			sugarFoodItem.fillFoodImg (ImageFromFile("icon_sugar.png"));

			// saturatedFat
			caloriesBurnedAttributedString.Clear ();
			int saturatedFatDailyTotal = 0;
			foreach (FoodItem food in items) 
			{
				saturatedFatDailyTotal = saturatedFatDailyTotal + food.SaturatedFat;
			}
			caloriesBurnedAttributedString.Add (new StringWithDifferentFonts (String.Empty+saturatedFatDailyTotal, "ProximaNova-Bold", (float)17.5, false, 0x747474, 255));
			caloriesBurnedAttributedString.Add (new StringWithDifferentFonts ("/"+Vernacular.Catalog.GetString("g", "grams abbreviation"), "ProximaNova-Regular", (float)12, false, 0x747474, 255));

			saturatedFoodItem.infoWithUnits (CrossAttributedString.FormatMyListOfStrings (caloriesBurnedAttributedString, null));
			saturatedFoodItem.fillFoodGroup (Vernacular.Catalog.GetString("Saturated Fat"));
			float saturatedFatPercentConsumed = (float)Math.Round(((float)saturatedFatDailyTotal / (float)USDA.SATURATED_FAT) * 100d);
			saturatedFoodItem.fillPercentConsumed (saturatedFatPercentConsumed, true);
			saturatedFoodItem.fillFoodImg (ImageFromFile("icon_saturated.png"));

			// sodium
			caloriesBurnedAttributedString.Clear ();
			// Sodium, like cholesterol below, is shown in milligrams, while the six tiles above
			// use grams.
			int sodiumDailyTotal = 0;
			foreach (FoodItem food in items) 
			{
				sodiumDailyTotal = sodiumDailyTotal + food.Sodium;
			}
			caloriesBurnedAttributedString.Add (new StringWithDifferentFonts (String.Empty + sodiumDailyTotal, "ProximaNova-Bold", (float)17.5, false, 0x747474, 255));
			caloriesBurnedAttributedString.Add (new StringWithDifferentFonts ("/"+Vernacular.Catalog.GetString("mg", "milligrams abbreviation"), "ProximaNova-Regular", (float)12, false, 0x747474, 255));

			sodiumFoodItem.infoWithUnits (CrossAttributedString.FormatMyListOfStrings (caloriesBurnedAttributedString, null));
			sodiumFoodItem.fillFoodGroup (Vernacular.Catalog.GetString("Sodium"));
			float sodiumPercentConsumed = (float)Math.Round(((float)sodiumDailyTotal / (float)USDA.SODIUM) * 100d);
			sodiumFoodItem.fillPercentConsumed (sodiumPercentConsumed, true);
			sodiumFoodItem.fillFoodImg (ImageFromFile ("icon_sodium.png"));

			// cholesterol
			caloriesBurnedAttributedString.Clear ();
			int cholesterolDailyTotal = 0;
			foreach (FoodItem food in items) 
			{
				cholesterolDailyTotal = cholesterolDailyTotal + food.Cholesterol;
			}
			caloriesBurnedAttributedString.Add (new StringWithDifferentFonts (String.Empty + cholesterolDailyTotal, "ProximaNova-Bold", (float)17.5, false, 0x747474, 255));
			caloriesBurnedAttributedString.Add (new StringWithDifferentFonts ("/"+Vernacular.Catalog.GetString("mg", "milligrams abbreviation"), "ProximaNova-Regular", (float)12, false, 0x747474, 255));

			cholesterolFoodItem.infoWithUnits (CrossAttributedString.FormatMyListOfStrings (caloriesBurnedAttributedString, null));
			cholesterolFoodItem.fillFoodGroup (Vernacular.Catalog.GetString("Cholesterol"));
			float cholesterolPercentConsumed = (float)Math.Round(((float)cholesterolDailyTotal / (float)USDA.CHOLESTEROL) * 100d);
			cholesterolFoodItem.fillPercentConsumed (cholesterolPercentConsumed, true);
			cholesterolFoodItem.fillFoodImg (ImageFromFile ("icon_cholesterol.png"));


			caloriesBurnedAttributedString.Clear ();
			caloriesBurnedAttributedString.Add(new StringWithDifferentFonts(String.Empty, "ProximaNova-Regular", (float)9, false, 0x747474, 255)); 

			caloriesBurnedAttributedString.Clear ();
			caloriesBurnedAttributedString.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString("Nutrition Facts - % based on USDA daily recommendations"), "ProximaNova-Regular", (float)9, false, 0x747474, 255)); 
			lblNutritionFacts.AttributedText = CrossAttributedString.FormatMyListOfStrings (caloriesBurnedAttributedString, null);

			// Density converts the chart start of 16 (14 for the food markers) into pixels for
			// this screen. The 12.3 per-hour offset is passed without scaling.
			float density = Activity.Resources.DisplayMetrics.Density;
			int extraSpaceVal = 1;

			// Both hourly charts use the same start and offset, so an hour's dots line up
			// vertically between them. Only the bottom chart is flagged upside down.
			topChart.SetMainImage("cal_blue_dots.png");
			topChart.SetSideImage("cal_blue_dots.png", new List<int>() {extraSpaceVal});
			topChart.SetUpsideDown(false);
			topChart.SetStartAndOffsetX(16f*density, 12.3f);
			topChart.Redraw();


			bottomChart.SetMainImage("cal_green_dots.png");
			bottomChart.SetSideImage("cal_green_dots.png", new List<int>() {extraSpaceVal});
			bottomChart.SetUpsideDown(true);
			bottomChart.SetStartAndOffsetX(16f*density, 12.3f);
			bottomChart.Redraw();

			// Passes the 24 flags of 0 or 1 with a peak of 1. The third argument is 0 here, where
			// the hourly charts pass 1.
			calGreenApplesChart.SetData(itemHourValues, 1, 0, 1, false);
			calGreenApplesChart.SetMainImage("icon_clear_calories_consumed_reversed.png");
			calGreenApplesChart.SetSideImage("icon_clear_calories_consumed_reversed.png", new List<int>() {extraSpaceVal});
			calGreenApplesChart.SetUpsideDown(false);
			calGreenApplesChart.SetStartAndOffsetX(14f*density, 12.3f);
			calGreenApplesChart.Redraw();

		}

		/// <summary>
		/// The index is clamped to 0–23 because ScrubTimeString returns 24 when the fraction
		/// reaches 1, and index 24 would throw. The burned value then goes to the right side and
		/// the consumed value to the left, each rounded to the nearest whole calorie (87.6 shows as
		/// 88). Both stay until the next CrossRedraw restores the daily totals.
		/// </summary>
		public void ChangeTextForScrubbing(int hourIndex) {

			if (hourIndex > 23) {
				hourIndex = 23;
			}

			if (hourIndex < 0) {
				hourIndex = 0;
			}

			List<StringWithDifferentFonts> goalsBarText = new List<StringWithDifferentFonts> ();

			ChartDataManager cdm = SyncingLayer.Instance.ChartDataManager;

			List<float> topDotValues = cdm.GetValueForHour (ReloadScreenViewController.CurrentDate, "CALORIES_BURNED");
			int topValue = (int)Math.Round (topDotValues [hourIndex]);
			goalsBarText.Clear ();
			goalsBarText.Add(new StringWithDifferentFonts(StringUtils.FormatInt(topValue), "ProximaNova-Bold",  24, false, 0xEBEBEB, 255)); 
			goalsBarText.Add(new StringWithDifferentFonts ("/"+Vernacular.Catalog.GetString("cal", "calories abbreviation"), "ProximaNova-Regular", (float)17.5, false, 0xEBEBEB, 255));
			calGoalsBar.setRightGoalPercent(CrossAttributedString.FormatMyListOfStrings(goalsBarText, null));

			List<float> bottomDotValues = cdm.GetValueForHour (ReloadScreenViewController.CurrentDate, "CALORIES_CONSUMED");
			int bottomValue = (int)Math.Round (bottomDotValues [hourIndex]);
			goalsBarText.Clear ();
			goalsBarText.Add(new StringWithDifferentFonts(StringUtils.FormatInt(bottomValue), "ProximaNova-Bold",  24, false, 0xEBEBEB, 255)); 
			goalsBarText.Add(new StringWithDifferentFonts ("/"+Vernacular.Catalog.GetString("cal", "calories abbreviation"), "ProximaNova-Regular", (float)17.5, false, 0xEBEBEB, 255));
			calGoalsBar.setLeftGoalPercent(CrossAttributedString.FormatMyListOfStrings(goalsBarText, null));
		}

		/// <summary>
		/// Converts a day fraction into the displayed time and the floored hour index. The time
		/// reads "h:mm am/pm" on a 12-hour clock, or "H:mm " with a trailing space in 24-hour mode.
		/// </summary>
		private void ScrubTimeString(float frac, out String scrubTime, out int hourIndex) {

			float hourCurrent = frac * 24;
			// Clamps to 0–24 so touches outside the plot map to midnight at either end.
			if (hourCurrent > 24) {
				hourCurrent = 24;
			}
			if (hourCurrent < 0) {
				hourCurrent = 0;
			}
			// The floor gives 0–24. For example, 0.5 of the day gives 12, and a fraction of 1 or
			// more gives 24.
			hourIndex = (int)Math.Floor(hourCurrent);

			// On a 12-hour clock, hours from 12 up to but not including 24 are pm. Exactly 24
			// falls through to "am" and is shown below as 12:00 am.
			String meridianString = twentyFourHourClock ? string.Empty : hourCurrent >= 12 && hourCurrent < 24 ? "pm" : "am";

			// Hours of 13 and above drop 12 (18.5 becomes 6.5), and hours below 1 gain 12 (0.48
			// becomes 12.48). Hours from 12 to 13 stay unchanged, so noon reads 12:xx pm.
			if (!twentyFourHourClock && hourCurrent >= 13) {
				hourCurrent -= 12;
			} else if (!twentyFourHourClock && hourCurrent >= 0 && hourCurrent < 1) {
				hourCurrent += 12;
			}

			// Minutes are truncated: 12.48 h gives 748 minutes, shown as "12:28 am". In 24-hour
			// mode 18.5 gives "18:30 " with an empty meridian. D1 leaves the hour unpadded, and D2
			// pads minutes to two digits.
			int minutesCurrent = (int)(hourCurrent * 60);
			scrubTime = string.Format("{0:D1}:{1:D2} {2}", minutesCurrent / 60, minutesCurrent % 60, meridianString);
		}

	}
}
