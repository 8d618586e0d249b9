/*
 * Fragment screen for a heart rate dashboard. It inflates its layout, binds every label, item
 * panel and zone bar in SetupView, fills fixed titles once in DrawStaticScreen, and lets
 * CrossRedraw fill the values from a HeartRateData object for the current date and chosen window.
 * The scroll bar's start fraction of the day sets where the interval begins, and the selected tab
 * sets its length: 8, 12 or 24 hours. Dragging across the chart moves the scroll bar, redraws the
 * data and shows a scrub line with a clock time and that hour's value. Tapping a zone row opens or
 * closes a popup. SetupView must run before any redraw, since CrossRedraw writes to the views it
 * binds.
 */
using System;
using System.Collections.Generic;

using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.App;
using Android.Runtime;
using Android.Content;
using Android.Net;

using bellalio;
using bellalioandroid;
using Android.Preferences;
using FitnessBandAndroid;

namespace FitnessBandCore
{
	/// <summary>
	/// Screen which controls the view of the heartrate dashboard. This dashboard is made up of a line chart showing heart rate
	/// stats over the course of either 8, 12 or 24 hours. In addition, there are panels which show detail information about the heart rate.
	/// </summary>
	public class HeartRateDashboardScreen : DetailDashboardScreenBase, ChartScrollerDelegate
	{
		/// <summary>
		/// Direction of a chart drag as GetChartMovement reports it. FirstTouch leaves the scroll
		/// bar where it is, Forward moves it by a positive amount and Backward by a negative one.
		/// </summary>
		private enum ChartMovement
		{
			FirstTouch,
			Forward,
			Backward
		}

		/// <summary>
		/// The scroll view whose current ScrollY is added to the zone popup's top margin, so the
		/// popup opens inside the visible area rather than at the top of the content.
		/// </summary>
		private ScrollView scrollView;
		/// <summary>
		/// Layout inside the scroll view that hosts the zone popup and, while the popup is shown,
		/// carries the click handler that closes it.
		/// </summary>
		private RelativeLayout scrollViewSubLayout;

		/// <summary>
		/// Factor applied to a drag distance in pixels before it reaches the scroll bar.
		/// MoveScrollBar uses it for both the 8 hour and the 24 hour chart, so a 100 pixel jump
		/// moves the bar by 45.
		/// </summary>
		const float MOVE_SPEED_8_HR = 0.45f;
		/// <summary>
		/// Used only while the 12 hour chart is selected; a 100 pixel jump then moves the bar by
		/// 50.
		/// </summary>
		const float MOVE_SPEED_12_HR = 0.5f;

		/// <summary>
		/// Full width of a zone bar, read from zone one's bar in SetupView. CrossRedraw scales all
		/// five bars against it, so it must be read before the first redraw narrows zone one's own
		/// bar.
		/// </summary>
		private int MAX_BAR_WIDTH;

		/// <summary>
		/// The check compares consecutive touch events, because lastPoint is updated on every
		/// event, so a slow drag of a few pixels per event never passes it.
		/// </summary>
		const float TOUCH_DIFF_THRESHOLD = 50.0f; // for chart and scroll bar movement; to prevent the tiny movements in a BPM heart rate touch from causing movement

		/// <summary>
		/// Passed to the chart's SetData together with the peak heart rate on every CrossRedraw.
		/// </summary>
		const float _maxDotsValue = 34;
		const float _minDotsValue= 1;

		/// <summary>
		/// Created lazily on the first CrossRedraw and reused afterwards; it supplies the chart
		/// dots, the zone limits and percentages and every value shown in the panels.
		/// </summary>
		private HeartRateData heartRateData;

        CrossLabel passiveHRLabel;
		CrossLabel workoutHRLabel;
		CrossLabel sleepHRLabel;
		CrossImageView heartTitleImage;
		CrossLabel heartRateZoneTitleLabel;
		CrossLabel heartRateZoneTimeInZonesLabel;
		HeartRateZoneView zoneOneContainer;
		HeartRateZoneView zoneTwoContainer;
		HeartRateZoneView zoneThreeContainer;
		HeartRateZoneView zoneFourContainer;
		HeartRateZoneView zoneFiveContainer;
		CrossImageView helpButton;
		CrossLabel footerLabel;

        GoalsBar heartRateGoalsBar;

		HeartRateDashboardTabButton chartTab24;
		HeartRateDashboardTabButton chartTab12;
		HeartRateDashboardTabButton chartTab8;

        TextView startTimeLabel;
        TextView endTimeLabel;

		HeartRateDashboardScrollBar scrollBar;
		/// <summary>
		/// Window chosen by the tabs. It starts at 24 hours, which is why the DisableTabs call in
		/// SetupView leaves only the 24 hour tab enabled.
		/// </summary>
		HeartRateChartType currentHeartRateChart = HeartRateChartType.Hour24;

		/// <summary>
		/// Interval bounds in Unix seconds, recalculated from the scroll bar on every CrossRedraw
		/// and read by ScrubTimeString to turn a touch position into a clock time.
		/// </summary>
		private int CurrentHeartRateIntervalStartTime;
		private int CurrentHeartRateIntervalEndTime;

        ItemDetails peakHRItem;
        ItemDetails averageHRItem;

        ItemDetails peakWorkoutHRItem;
        ItemDetails averageWorkoutHRItem;

        ItemDetails peakSleepHRItem;
        ItemDetails averageSleepHRItem;
        ItemDetails lowSleepHRItem;

        /// <summary>
        /// The zone popup while it is shown, null otherwise; ZoneClicked uses the null check to
        /// choose between opening and closing it.
        /// </summary>
        RelativeLayout hintView;
        
		const int _lineOnly = 0;
		const int _textOnly = 1;
		const int _bothTextAndLine = 2;
        
		public HeartRateDashboardScreen() : base()
		{

		}

        /// <summary>
        /// Xamarin - Load the HR dashboard into the corresponding fragment
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated without attaching to the container; the fragment framework attaches the
            // returned view itself.
            return inflater.Inflate (Resource.Layout.HeartRateDashboard, container, false);
        }

        /// <summary>
        ///  Xamarin - Sets up all of the UI elements present on the screen
        /// </summary>
        protected override void SetupView(View view, Bundle savedInstanceState)
        {
            // get the base set of UI elements
            base.SetupView(view, savedInstanceState);

            //set the titles of the tabs in the top tab bar
            this.chartTab24 = view.FindViewById<HeartRateDashboardTabButton>(Resource.Id.chartTab24);
            // Each tab gets its label and the chart type it stands for. DisableTabs and the
            // TabSelected handlers compare these types with currentHeartRateChart.
            this.chartTab24.SetText(Vernacular.Catalog.GetString("24 HRS", "HRS is an abbreviation for hours"));
            chartTab24.ChartType = FitnessBandCore.HeartRateChartType.Hour24;
            this.chartTab12 = view.FindViewById<HeartRateDashboardTabButton>(Resource.Id.chartTab12);
            this.chartTab12.SetText(Vernacular.Catalog.GetString("12 HRS", "HRS is an abbreviation for hours"));
            chartTab12.ChartType = FitnessBandCore.HeartRateChartType.Hour12;
            this.chartTab8 = view.FindViewById<HeartRateDashboardTabButton>(Resource.Id.chartTab8);
            this.chartTab8.SetText(Vernacular.Catalog.GetString("8 HRS", "HRS is an abbreviation for hours"));
            chartTab8.ChartType = FitnessBandCore.HeartRateChartType.Hour8;
            // Must run after all three ChartType values are set, since it compares each against
            // the current type, 24 hours at this point, to grey out the other two tabs.
            this.DisableTabs();
            this.SetupTabButtons();

            //set the time label colors
            this.startTimeLabel = view.FindViewById<TextView>(Resource.Id.startTimeLabel);
            this.startTimeLabel.SetTextColor((Color)CrossColor.FromRGB(155, 155, 155));
            this.endTimeLabel = view.FindViewById<TextView>(Resource.Id.endTimeLabel);
            this.endTimeLabel.SetTextColor((Color)CrossColor.FromRGB(155, 155, 155));

            //initalize scrollBar
            this.scrollBar = view.FindViewById<HeartRateDashboardScrollBar>(Resource.Id.hrdashboardscrollbar);
            // Registers this screen so the scroll bar reports touches to UserTouchedScroller.
            this.scrollBar.ScrollerDelegate = this;

            //laytout view
            this.scrollView = view.FindViewById<ScrollView>(Resource.Id.hrscrollview);
            this.scrollViewSubLayout = view.FindViewById<RelativeLayout>(Resource.Id.scrollviewsublayout);

            // initialize the chart
            this.chartView = view.FindViewById<DotChartView>(Resource.Id.heartRateChart);
            this.chartView.SetBackgroundColor(CrossColor.White);

            this.heartRateGoalsBar = view.FindViewById<GoalsBar>(Resource.Id.passiveGoalProgressBorder);

            this.passiveHRLabel = view.FindViewById<TextView>(Resource.Id.passiveGoalProgressBorderLabel1);

            this.peakHRItem = view.FindViewById<ItemDetails>(Resource.Id.peakHRItem);
            // Every item panel here and below hides its vertical separator. DrawStaticScreen fills
            // their titles and icons, and CrossRedraw fills their values.
            this.peakHRItem.hideVerticalSeparator(true);

            this.averageHRItem = view.FindViewById<ItemDetails>(Resource.Id.averageHRItem);
            this.averageHRItem.hideVerticalSeparator(true);

            this.workoutHRLabel = view.FindViewById<TextView>(Resource.Id.heartRateGoalsBorderLabel);

            this.peakWorkoutHRItem = view.FindViewById<ItemDetails>(Resource.Id.peakWorkoutHRItem);
            this.peakWorkoutHRItem.hideVerticalSeparator(true);

            this.averageWorkoutHRItem = view.FindViewById<ItemDetails>(Resource.Id.averageWorkoutHRItem);
            this.averageWorkoutHRItem.hideVerticalSeparator(true);

            this.heartTitleImage = view.FindViewById<ImageView>(Resource.Id.heartTitleImage);
            this.heartRateZoneTitleLabel = view.FindViewById<TextView>(Resource.Id.heartRateZoneTitleLabel);
            this.heartRateZoneTimeInZonesLabel = view.FindViewById<TextView>(Resource.Id.heartRateZoneTimeInZonesLabel);

            this.zoneOneContainer = view.FindViewById<HeartRateZoneView>(Resource.Id.zoneOneContainer);
            this.zoneTwoContainer = view.FindViewById<HeartRateZoneView>(Resource.Id.zoneTwoContainer);
            this.zoneThreeContainer = view.FindViewById<HeartRateZoneView>(Resource.Id.zoneThreeContainer);
            this.zoneFourContainer = view.FindViewById<HeartRateZoneView>(Resource.Id.zoneFourContainer);
            this.zoneFiveContainer = view.FindViewById<HeartRateZoneView>(Resource.Id.zoneFiveContainer);

            // Read here, before DrawStaticScreen and any redraw, because CrossRedraw later
            // overwrites this same bar's width with a scaled value.
            this.MAX_BAR_WIDTH = this.zoneOneContainer.ChartBar.LayoutParameters.Width;

            this.helpButton = view.FindViewById<ImageView>(Resource.Id.helpButton);
            this.footerLabel = view.FindViewById<TextView>(Resource.Id.helpLabel);

            this.sleepHRLabel = view.FindViewById<TextView>(Resource.Id.sleepHeartRateLabel);
            this.peakSleepHRItem = view.FindViewById<ItemDetails>(Resource.Id.peakSleepHRItem);
            this.peakSleepHRItem.hideVerticalSeparator(true);
            this.averageSleepHRItem = view.FindViewById<ItemDetails>(Resource.Id.averageSleepHRItem);
            this.averageSleepHRItem.hideVerticalSeparator(true);
            this.lowSleepHRItem = view.FindViewById<ItemDetails>(Resource.Id.lowSleepHRItem);
            this.lowSleepHRItem.hideVerticalSeparator(true);

            // A touch anywhere on the footer label opens the learn more link in whatever app
            // handles ACTION_VIEW for that URI. Only the Down action starts it, so the move and up
            // events of the same touch do not start further activities.
            footerLabel.TextView.Touch += (sender, e) => {
                if(e.Event.Action == MotionEventActions.Down)
                {
                    string url = HeartRateData.LearnMoreString;
                    Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
                    Activity.StartActivity(intent);
                }
            };
  

			// Fixed titles and icons are filled once here; everything that depends on the data and
			// interval comes from CrossRedraw.
			this.DrawStaticScreen();

			// Subscribes one handler per zone row; RemoveZoneClickHandlers detaches exactly these
			// five.
			this.AddZoneClickHandlers();
        }

        /// <summary>
        /// Xamarin - Method to refreash the static portion of the screen
        /// </summary>
		private void DrawStaticScreen()
		{
			// One list is reused for every label, so each block clears it before adding. Skipping
			// a Clear would append the previous label's runs to the next label.
			List<StringWithDifferentFonts> strings = new List<StringWithDifferentFonts>();

            strings.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString("Latest Heart Rate"), "ProximaNova-Regular", 12.0f, false, 0xEBEBEB, 255));
            this.heartRateGoalsBar.setLeftGoalTitle(CrossAttributedString.FormatMyListOfStrings(strings));

            strings.Clear();
            strings.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString("Resting Heart Rate"), "ProximaNova-Regular", 12.0f, false, 0xEBEBEB, 255));
            this.heartRateGoalsBar.setRightGoalTitle(CrossAttributedString.FormatMyListOfStrings(strings));

            strings.Clear();
            strings.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString("PASSIVE HEART RATE"), "ProximaNova-Semibold", 9.0f, false, 0x424242, 255));
            this.passiveHRLabel.AttributedText = CrossAttributedString.FormatMyListOfStrings(strings);

            // Each panel gets a title, an icon and a starting value of zero. Peak and low panels
            // also get a coloured tag: yellow for passive, red for workout and purple for sleep.
            this.peakHRItem.fillFoodGroup(Vernacular.Catalog.GetString("Peak HR", "HR - Heart Rate"));
            this.peakHRItem.fillPercentConsumed(0.0f, false);
            this.peakHRItem.fillFoodImg(ImageFromFile("heart_rate.png"));
            this.peakHRItem.DisplayTag(ImageFromFile("yellow_rounded_rectangle.png"), "PEAK");

            this.averageHRItem.fillFoodGroup(Vernacular.Catalog.GetString("Avg HR", "HR - Heart Rate"));
            this.averageHRItem.fillPercentConsumed(0.0f, false);
            this.averageHRItem.fillFoodImg(ImageFromFile("average_heart_rate.png"));

            strings.Clear();
            strings.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString("TODAY'S WORKOUT"), "ProximaNova-Semibold", 9.0f, false, 0x424242, 255));
            this.workoutHRLabel.AttributedText = CrossAttributedString.FormatMyListOfStrings(strings);

            this.peakWorkoutHRItem.fillFoodGroup(Vernacular.Catalog.GetString("Peak HR", "HR - Heart Rate"));
            this.peakWorkoutHRItem.fillPercentConsumed(0.0f, false);
            this.peakWorkoutHRItem.fillFoodImg(ImageFromFile("heart_rate.png"));
            this.peakWorkoutHRItem.DisplayTag(ImageFromFile("red_rounded_rectangle.png"), "PEAK");

            this.averageWorkoutHRItem.fillFoodGroup(Vernacular.Catalog.GetString("Avg HR", "HR - Heart Rate"));
            this.averageWorkoutHRItem.fillPercentConsumed(0.0f, false);
            this.averageWorkoutHRItem.fillFoodImg(ImageFromFile("average_heart_rate.png"));

            strings.Clear();

            heartTitleImage.ImageFromFile("heart_rate.png");

            strings.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString("TIME AND % IN HR ZONES"), "ProximaNova-Bold", 9.0f, false, 0x424242, 255));
            this.heartRateZoneTitleLabel.AttributedText = CrossAttributedString.FormatMyListOfStrings(strings);

            strings.Clear();
            // Each zone label is built from two runs: the bold zone number in dark grey, then the
            // zone name in a lighter grey regular font.
            strings.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString("ZONE 1"), "ProximaNova-Bold", 9.0f, false, 0x424242, 255));
            strings.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString(" - FAT BURNING"), "ProximaNova-Regular", 9.0f, false, 0x747474, 255));
            this.zoneOneContainer.ZoneLabel.AttributedText = CrossAttributedString.FormatMyListOfStrings(strings);

            strings.Clear();
            strings.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString("ZONE 2"), "ProximaNova-Bold", 9.0f, false, 0x424242, 255));
            strings.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString(" - ENDURANCE TRAINING"), "ProximaNova-Regular", 9.0f, false, 0x747474, 255));
            this.zoneTwoContainer.ZoneLabel.AttributedText = CrossAttributedString.FormatMyListOfStrings(strings);

            strings.Clear();
            strings.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString("ZONE 3"), "ProximaNova-Bold", 9.0f, false, 0x424242, 255));
            strings.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString(" - CARDIOVASCULAR HEALTH"), "ProximaNova-Regular", 9.0f, false, 0x747474, 255));
            this.zoneThreeContainer.ZoneLabel.AttributedText = CrossAttributedString.FormatMyListOfStrings(strings);

            strings.Clear();
            strings.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString("ZONE 4"), "ProximaNova-Bold", 9.0f, false, 0x424242, 255));
            strings.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString(" - THRESHOLD DEVELOPMENT"), "ProximaNova-Regular", 9.0f, false, 0x747474, 255));
            this.zoneFourContainer.ZoneLabel.AttributedText = CrossAttributedString.FormatMyListOfStrings(strings);

            strings.Clear();
            strings.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString("ZONE 5"), "ProximaNova-Bold", 9.0f, false, 0x424242, 255));
            strings.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString(" - PEAK PERFORMANCE"), "ProximaNova-Regular", 9.0f, false, 0x747474, 255));
            this.zoneFiveContainer.ZoneLabel.AttributedText = CrossAttributedString.FormatMyListOfStrings(strings);

            strings.Clear();
            // The text ends with a blue bold run. The Touch handler in SetupView reacts to the
            // whole label, not only to that run.
            strings.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString("Want to find out how heart rate data can improve your training?"), "ProximaNova-Regular", 12.0f, false, 0x424242, 255));
            strings.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString(" LEARN MORE"), "ProximaNova-Bold", 12.0f, false, 0x4996D2, 255));

            this.helpButton.ImageFromFile("help_icon.png");
            this.footerLabel.AttributedText = CrossAttributedString.FormatMyListOfStrings(strings);

            strings.Clear();
            strings.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString("SLEEP HEART RATE"), "ProximaNova-Semibold", 9.0f, false, 0x424242, 255));
            this.sleepHRLabel.AttributedText = CrossAttributedString.FormatMyListOfStrings(strings);

            this.peakSleepHRItem.fillFoodGroup(Vernacular.Catalog.GetString("Peak HR", "HR - Heart Rate"));
            this.peakSleepHRItem.fillPercentConsumed(0.0f, false);
            this.peakSleepHRItem.fillFoodImg(ImageFromFile("heart_rate.png"));
            this.peakSleepHRItem.DisplayTag(ImageFromFile("purple_rounded_rectangle.png"), "PEAK");

            this.averageSleepHRItem.fillFoodGroup(Vernacular.Catalog.GetString("Avg HR", "HR - Heart Rate"));
            this.averageSleepHRItem.fillPercentConsumed(0.0f, false);
            this.averageSleepHRItem.fillFoodImg(ImageFromFile("average_heart_rate.png"));

            this.lowSleepHRItem.fillFoodGroup(Vernacular.Catalog.GetString("Low HR", "HR - Heart Rate"));
            this.lowSleepHRItem.fillPercentConsumed(0.0f, false);
            this.lowSleepHRItem.fillFoodImg(ImageFromFile("heart_rate.png"));
            this.lowSleepHRItem.DisplayTag(ImageFromFile("purple_rounded_rectangle.png"), "LOW");
        }

		void AddZoneClickHandlers()
		{
			// Each handler only forwards its fixed zone number, 1 to 5, to ZoneClicked.
			zoneOneContainer.ZoneClicked += OnZoneOneClicked;
			zoneTwoContainer.ZoneClicked += OnZoneTwoClicked;
			zoneThreeContainer.ZoneClicked += OnZoneThreeClicked;
			zoneFourContainer.ZoneClicked += OnZoneFourClicked;
			zoneFiveContainer.ZoneClicked += OnZoneFiveClicked;
		}

		void RemoveZoneClickHandlers()
		{
			zoneOneContainer.ZoneClicked -= OnZoneOneClicked;
			zoneTwoContainer.ZoneClicked -= OnZoneTwoClicked;
			zoneThreeContainer.ZoneClicked -= OnZoneThreeClicked;
			zoneFourContainer.ZoneClicked -= OnZoneFourClicked;
			zoneFiveContainer.ZoneClicked -= OnZoneFiveClicked;

		}

		void OnZoneOneClicked(object sender, System.EventArgs e)
		{
			ZoneClicked(1);
		}

		void OnZoneTwoClicked(object sender, System.EventArgs e)
		{
			ZoneClicked(2);
		}

		void OnZoneThreeClicked(object sender, System.EventArgs e)
		{
			ZoneClicked(3);
		}

		void OnZoneFourClicked(object sender, System.EventArgs e)
		{
			ZoneClicked(4);
		}

		void OnZoneFiveClicked(object sender, System.EventArgs e)
		{
			ZoneClicked(5);
		}

		/// <summary>
		/// Toggles the popup. With no popup shown it opens one for the clicked zone; otherwise it
		/// closes the current popup whatever zone was clicked, so switching zones takes two clicks.
		/// </summary>
		void ZoneClicked(int zone)
		{
			if (hintView == null)
			{
				CreateHintView(zone);
			}
			else
			{
				DismissInfoView();
			}
		}

        /// <summary>
        /// Pops up a view describing the current zone on the heart rate screen
        /// </summary>
        /// <param name="zone">The heart rate zone to describe</param>
		void CreateHintView(int zone)
		{
            // load view
            hintView = new RelativeLayout(Android.App.Application.Context);
            // Built in code with a rounded white background rather than inflated from a layout.
            hintView.SetBackgroundResource(Resource.Drawable.white_8_corner);

            RelativeLayout.LayoutParams hintViewLayout = new RelativeLayout.LayoutParams(0, 0);
			// A width of 75% with a 12.5% left margin centres the popup horizontally. On a 1080
			// pixel wide screen it is 810 pixels wide starting at 135, leaving 135 on the right.
			hintViewLayout.Width = (int)((this.Resources.DisplayMetrics.WidthPixels) * .75);
			// -2 is WrapContent, so the popup grows to fit its two labels. The bottom padding of
			// 5% of the screen height adds space under the info text.
			hintViewLayout.Height = -2;
            // Adding ScrollY puts the popup 10% of the screen height below the top of what is
            // visible. With ScrollY 600 on a 2000 pixel tall screen the top margin is 800.
            hintViewLayout.TopMargin = scrollView.ScrollY + (int)((this.Resources.DisplayMetrics.HeightPixels) * 0.1);
            hintViewLayout.LeftMargin = (int)((this.Resources.DisplayMetrics.WidthPixels) * 0.125);
            hintView.LayoutParameters = hintViewLayout;
            hintView.SetPadding(0, 0, 0, (int)((this.Resources.DisplayMetrics.HeightPixels) * 0.05));

            // Added to the sublayout so it scrolls with the content; as the last child added, it
            // is drawn above the views added earlier.
            scrollViewSubLayout.AddView(hintView);

            //create label
            CrossLabel acuteLabel = new TextView(Android.App.Application.Context);
            RelativeLayout.LayoutParams acuteLabelLayout = new RelativeLayout.LayoutParams(0, 0);
            acuteLabelLayout.Width = -1;
            acuteLabelLayout.Height = -2;
            acuteLabelLayout.TopMargin = (int)((this.Resources.DisplayMetrics.HeightPixels) * 0.05);
            acuteLabelLayout.LeftMargin = (int)((this.Resources.DisplayMetrics.WidthPixels) * 0.05);
            // A generated id is needed so the info label's Below rule can refer to this title
            // label.
            acuteLabel.TextView.Id = View.GenerateViewId();
            acuteLabel.TextView.LayoutParameters = acuteLabelLayout;

            List<StringWithDifferentFonts> strings = new List<StringWithDifferentFonts>();
            strings.Add(new StringWithDifferentFonts(Vernacular.Catalog.Format("ZONE {0}", zone), "ProximaNova-Bold", 14.0f, false, 0x424242, 255));
            acuteLabel.AttributedText = CrossAttributedString.FormatMyListOfStrings(strings);

            hintView.AddView(acuteLabel.TextView);

            // create info label
            CrossLabel infoLabel = new TextView(Android.App.Application.Context);
            RelativeLayout.LayoutParams infoLabelLayout = new RelativeLayout.LayoutParams(0, 0);
            // Keeps the info text under the zone title instead of overlapping it at the top of the
            // popup.
            infoLabelLayout.AddRule(LayoutRules.Below, acuteLabel.TextView.Id);
            infoLabelLayout.Width = -1;
            infoLabelLayout.Height = -2;
            infoLabelLayout.TopMargin = (int)((this.Resources.DisplayMetrics.HeightPixels) * 0.05);
            infoLabelLayout.LeftMargin = (int)((this.Resources.DisplayMetrics.WidthPixels) * 0.05);
            infoLabelLayout.RightMargin = (int)((this.Resources.DisplayMetrics.WidthPixels) * 0.05);
            infoLabel.TextView.LayoutParameters = infoLabelLayout;

            int startBpm = 0;
            int endBpm = 0;
            string infoString = string.Empty;
            string time = string.Empty;

            // Each zone's range runs from its own minimum to the next zone's minimum, and zone 5
            // ends at the maximum heart rate. A number outside 1 to 5 would leave the range at 0 -
            // 0 with empty texts.
            switch (zone)
            {
                case 1:
                    startBpm = heartRateData.ZoneOneMinimum;
                    endBpm = heartRateData.ZoneTwoMinimum;
                    infoString = HeartRateData.ZoneOneInfoString;
                    time = Vernacular.Catalog.GetString("Unlimited");
                    break;

                case 2:
                    startBpm = heartRateData.ZoneTwoMinimum;
                    endBpm = heartRateData.ZoneThreeMinimum;
                    infoString = HeartRateData.ZoneTwoInfoString;
                    time = Vernacular.Catalog.GetString("< 90 minutes");
                    break;

                case 3:
                    startBpm = heartRateData.ZoneThreeMinimum;
                    endBpm = heartRateData.ZoneFourMinimum;
                    infoString = HeartRateData.ZoneThreeInfoString;
                    time = Vernacular.Catalog.GetString("30 - 45 minutes");
                    break;

                case 4:
                    startBpm = heartRateData.ZoneFourMinimum;
                    endBpm = heartRateData.ZoneFiveMinimum;
                    infoString = HeartRateData.ZoneFourInfoString;
                    time = Vernacular.Catalog.GetString("10 - 20 minutes");
                    break;

                case 5:
                    startBpm = heartRateData.ZoneFiveMinimum;
                    endBpm = heartRateData.MaxHeartRate;
                    infoString = HeartRateData.ZoneFiveInfoString;
                    time = Vernacular.Catalog.GetString("< 5 minutes");
                    break;
            }

            strings.Clear();
            // The range and duration lines come first in a thin grey font. The zone description is
            // then looked up through the catalog and shown in a larger dark font.
            strings.Add(new StringWithDifferentFonts(Vernacular.Catalog.Format("Range: {0} - {1}\nDuration: {2}\n", startBpm, endBpm, time), "ProximaNovaT-Thin", 12.0f, false, 0x747474, 255));
            strings.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString(infoString), "ProximaNova-Regular", 14.0f, false, 0x424242, 255));
            infoLabel.AttributedText = CrossAttributedString.FormatMyListOfStrings(strings);

            hintView.AddView(infoLabel.TextView);

            // Any click on the sublayout now closes the popup. DismissInfoView removes this
            // handler again, so handlers do not pile up across repeated openings.
            scrollViewSubLayout.Click += OnDismissInfoView;
        }

		void OnDismissInfoView(object sender, System.EventArgs e)
		{
			DismissInfoView();
		}

		/// <summary>
		/// Unsubscribing, removing the view and clearing the field together restore the state
		/// ZoneClicked needs to open the next popup.
		/// </summary>
		void DismissInfoView()
		{
			scrollViewSubLayout.Click -= OnDismissInfoView;
			scrollViewSubLayout.RemoveView(hintView);
			hintView = null;
		}

        /// <summary>
        /// Refreshes the screen
        /// </summary>
		protected override void Redraw()
		{
			// The base redraw runs before the attachment check, so it runs even when the fragment
			// has left its activity.
			base.Redraw();

            // if we are not longer viewing this fragment, break.
            if (Activity == null)
            {
                return;
            }
			
			// CrossRedraw uses views and Resources that belong to the attached activity, so it
			// runs only while Activity is set.
			CrossRedraw();

		}

        /// <summary>
        /// X of the previous chart touch event in pixels. 0 marks the start of a new touch, both
        /// for GetChartMovement and after UserStoppedTouchingChart resets it.
        /// </summary>
        float lastPoint = 0;
        /// <summary>
        /// Draws the scrubbing lines on the chart and moves the scroll bar alongside the user drag direction
        /// </summary>
        /// <param name="chart">The heart rate dot chart</param>
        /// <param name="point">Sets the active line x and y on the screen</param>
		public override void UserTouchedChart(DotChartView chart, System.Drawing.PointF point)
		{
			// Records when scrubbing last happened in the shared lastScrubTime field, then locks
			// the main activity's drawer.
			lastScrubTime = DateTime.Now;
            (Activity as MainActivity).LockDrawer();

            //set the direction of the chart movement by the user
            ChartMovement chartMovement = GetChartMovement(lastPoint, point.X);
            float pointDiff = Math.Abs(point.X - lastPoint);
            lastPoint = point.X;
            

            //move scrollbar based on user direction and distance
            if ((pointDiff > TOUCH_DIFF_THRESHOLD))
            {
                // Only a jump of more than 50 pixels between two events gets here. On the first
                // event lastPoint is 0, so pointDiff equals point.X and may pass the check, but
                // the direction is FirstTouch: the bar stays and only the chart data is refreshed.
                this.MoveScrollBar(chartMovement, pointDiff);
                this.UpdateChartData();
            }

            // set the percent across the chart the user's finger is touching
            float percentAcross = point.X / chartView.Width;

            //if scrubline has yet to be drawn, draw the scrubline onto the chart 
            if (scrubLine == null)
            {
                // add scrub indcator line
                scrubLine = new ImageView(Activity);
                // The scrub line, icon and label are created only on the first touch and added to
                // chartLayout; later touches only move them through their layout parameters.
                scrubLine.SetImageBitmap(new CrossImage(Resource.Drawable.ITArrow86x9, this.Resources).Image);
                this.chartLayout.AddView(scrubLine);

                // add scrub icon
                this.scrubIcon = new ImageView(Activity);
                this.scrubIcon.SetImageBitmap(new CrossImage(Resource.Drawable.chart_scrub_icon, this.Resources).Image);
                chartLayout.AddView(scrubIcon);

                // add scrub label
                this.scrubLabel = new TextView(Activity);
                this.scrubLabel.SetBackgroundColor(CrossColor.Clear);
                this.scrubLabel.SetTextColor(CrossColor.Named747474);
                this.scrubLabel.Typeface = ProximaNova.GetTypeface(Activity, 2);
                this.scrubLabel.TextSize = 14;
                chartLayout.AddView(scrubLabel);
            }

            //set scrubline layout parameters
            var scrublineLayoutParams = (RelativeLayout.LayoutParams)this.scrubLine.LayoutParameters;
            // The line starts 50 pixels down and fills the rest of the chart height, leaving the
            // top band for the icon and the time label.
            scrublineLayoutParams.Height = chart.Height - 50;
            scrublineLayoutParams.TopMargin = 50;
            scrublineLayoutParams.LeftMargin = (int)(percentAcross * chartView.Width);
            this.scrubLine.LayoutParameters = scrublineLayoutParams;

            // set scrub icon layout params
            var scrubIconLayoutParams = (RelativeLayout.LayoutParams)this.scrubIcon.LayoutParameters;
            scrubIconLayoutParams.Height = 20;
            scrubIconLayoutParams.Width = 20;
            scrubIconLayoutParams.TopMargin = 25;
            // The 20 pixel icon sits 25 pixels from the top, shifted 7 pixels left of the touch x.
            scrubIconLayoutParams.LeftMargin = (int)(percentAcross * chartView.Width) - 7;
            this.scrubIcon.LayoutParameters = scrubIconLayoutParams;

            // set scrub label layout params initially
            var scrubLabelLayoutParams = (RelativeLayout.LayoutParams)this.scrubLabel.LayoutParameters;
            scrubLabelLayoutParams.Height = -2;
            scrubLabelLayoutParams.Width = -2;
            scrubLabelLayoutParams.TopMargin = 10;
            // The label starts 15 pixels right of the line plus the chart's start x. A touch at x
            // 400 with a start x of 16 places it at 431.
            scrubLabelLayoutParams.LeftMargin = (int)(percentAcross * chartView.Width) + 15 + (int)chart.GetStartX();
            this.scrubLabel.LayoutParameters = scrubLabelLayoutParams;

            string scrubTime;
            int hourIndex;
            this.ScrubTimeString(percentAcross, out scrubTime, out hourIndex);
            // The text width is measured first so the overflow check below can decide which side
            // of the line the label goes on.
            var widthOfScrub = this.scrubLabel.Paint.MeasureText(scrubTime);
            this.scrubLabel.Text = scrubTime;

            //update scrub label layout params if scrub line extends out of frame
            if((scrubLabelLayoutParams.LeftMargin + widthOfScrub) > chart.Width)
            {
                // When the label would run past the chart's right edge it flips to the left of the
                // line. With a chart 1000 wide, touch x 900, start x 16 and a 120 pixel label, 931
                // + 120 = 1051 overflows, so the left margin becomes 900 - 11 - 120 = 769.
                this.scrubLabel.Gravity = GravityFlags.Right;
                scrubLabelLayoutParams.LeftMargin = (int)(percentAcross * chartView.Width) - 11 - (int)widthOfScrub;
                this.scrubLabel.LayoutParameters = scrubLabelLayoutParams;
            }
            else {
                this.scrubLabel.Gravity = GravityFlags.Left;
            }

            // Runs last, using the hour index that ScrubTimeString produced for this touch.
            this.ChangeTextForScrubbing(hourIndex);
        }

        /// <summary>
		/// Fires when the user stops touching the chart.
		/// </summary>
		/// <param name="chart">Chart.</param>
		public override void UserStoppedTouchingChart(DotChartView chart)
		{
            // Resetting to 0 makes the next touch start as FirstTouch, so lifting and touching
            // elsewhere is not read as one long drag that jumps the scroll bar.
            lastPoint = 0;
			base.UserStoppedTouchingChart(chart);
		}

        /// <summary>
        /// Creates and sets actions for the dashboard screen tabs.
        /// </summary>
		private void SetupTabButtons()
		{
			// Each handler sets currentHeartRateChart before DisableTabs, since DisableTabs greys
			// out every tab whose type differs from it. The scroll bar width and the chart data
			// then follow the new window.
			this.chartTab24.TabSelected = () => {
                this.chartTab24.EnableTab();
                currentHeartRateChart = HeartRateChartType.Hour24;
                this.DisableTabs();
                this.ChangeScrollBarWidth();
                this.UpdateChartData();

			};

			this.chartTab12.TabSelected = () => {
                this.chartTab12.EnableTab();
                currentHeartRateChart = HeartRateChartType.Hour12;
                this.DisableTabs();
                this.ChangeScrollBarWidth();
                this.UpdateChartData();
			};

			this.chartTab8.TabSelected = () => {
                this.chartTab8.EnableTab();
                currentHeartRateChart = HeartRateChartType.Hour8;
                this.DisableTabs();
                this.ChangeScrollBarWidth();
                this.UpdateChartData();
			};
		}

        /// <summary>
        /// Switch to blue tabs if not in the current range
        /// </summary>
        void DisableTabs()
        {
            // Only disables tabs. Enabling the selected tab is left to its TabSelected handler, so
            // this method never re-enables anything.
            if (chartTab24.ChartType != currentHeartRateChart)
            {
                chartTab24.DisableTab();
            }

            if (chartTab12.ChartType != currentHeartRateChart)
            {
                chartTab12.DisableTab();
            }

            if (chartTab8.ChartType != currentHeartRateChart)
            {
                chartTab8.DisableTab();
            }
        }

        /// <summary>
        /// Updates the chart with the latest heart rate data
        /// </summary>
        void UpdateChartData()
        {
            // The data object must know the chart type before SetPeakHeartRateByChartType runs;
            // CrossRedraw then rebuilds the interval and the chart from it.
            heartRateData.currentChartType = currentHeartRateChart;
            heartRateData.SetPeakHeartRateByChartType();
            this.CrossRedraw();
        }

        /// <summary>
        /// Sets current interval time segments according to scrollbar horizontal movement for 8 hour, 12 hour and 24 hour heart rate charts
        /// </summary>
		private void SetCurrentIntervalTimes()
        {
            // The bar's start as a fraction of the whole day. The interval length comes from the
            // selected tab, not from the bar's width.
            float start = scrollBar.GetBarStartPercent();
            // 86400 is the number of seconds in a day. A start of 0.5 gives 43200 seconds, noon
            // local time, and with the 8 hour tab the end is 28800 seconds later, at 20:00.
            int startSeconds = (int)(start * 86400);
            int datestamp = DateTimeUtils.BeginningOfDayLocal(ReloadScreenViewController.CurrentDate.ToLocalTime());
            CurrentHeartRateIntervalStartTime = datestamp + startSeconds;
            CurrentHeartRateIntervalEndTime = CurrentHeartRateIntervalStartTime + GetTimeIncrease();
            // Both labels show local short times converted from the Unix seconds just computed.
            SetTimeText(DateTimeUtils.UnixTimeToDateTime(CurrentHeartRateIntervalStartTime).ToLocalTime().ToShortTimeString(), DateTimeUtils.UnixTimeToDateTime(CurrentHeartRateIntervalEndTime).ToLocalTime().ToShortTimeString() );
        }

        /// <summary>
        /// Sets current interval time segments according to time increases for 8 hour, 12 hour and 24 hour heart rate charts
        /// </summary>
		private int GetTimeIncrease()
		{
            if(currentHeartRateChart == HeartRateChartType.Hour8)
            {
                // 28800 seconds.
                return 60 * 60 * 8;
            }
            if (currentHeartRateChart == HeartRateChartType.Hour12)
            {
                // 8 * 1.5 hours is 12 hours, 43200 seconds.
                return (int)(60 * 60 * (8 * 1.5f));
            }
            // 86400 seconds, used for Hour24 and for any other type.
            return 60 * 60 * 24;
		}

        /// <summary>
        /// Determine the user's direction on the chart. Either forward, backward or first touch onto the chart.
        /// </summary>
        /// <param name="last">Last x value user's finger was at</param>
        /// <param name="current">Current x value user's finger is at</param>
        /// <returns>ChartMovement</returns>
		private ChartMovement GetChartMovement(float last, float current)
		{
			// A last x of 0 means a new touch, and an unchanged x gives no direction, so both
			// count as FirstTouch.
			if (last == 0 || last == current)
			{
				return ChartMovement.FirstTouch;
			}

			// Dragging right counts as Backward and dragging left as Forward, so the scroll bar
			// moves against the finger's direction.
			if (current > last) // drag right 
			{
				return ChartMovement.Backward;
			}

			return ChartMovement.Forward;// drag left
		}

        /// <summary>
        /// Move the scroll bar depending on direction user is dragging.
        /// </summary>
        /// <param name="direction">Direction to move the scroll bar</param>
        /// <param name="diff">How far to move the scroll bar</param>
		private void MoveScrollBar(ChartMovement direction, float diff)
		{
			// Default speed for the 8 and 24 hour charts. A 12 hour drag of 80 pixels to the left
			// moves the bar by 0.5 * 80 = 40, and to the right by -40.
			float speed = MOVE_SPEED_8_HR;
			if(currentHeartRateChart == HeartRateChartType.Hour12)
            {
                speed = MOVE_SPEED_12_HR;
            }
			if(direction == ChartMovement.Forward)
			{
				// FirstTouch matches neither branch, so the bar is not moved.
				this.scrollBar.MoveBar(speed * diff);
			}
			else if(direction == ChartMovement.Backward)
			{
				this.scrollBar.MoveBar(-speed * diff);
			}
		}
        
        /// <summary>
        /// Updates the part of the UI that does not change depending on the interval user has selected.
        /// </summary>
        public void CrossRedraw()
        {
            // First call only: creates the data object and presets the times and labels to the
            // whole day. SetCurrentIntervalTimes below replaces them from the scroll bar on this
            // and every later call.
            if (heartRateData == null)
            {
                heartRateData = new HeartRateData();
                CurrentHeartRateIntervalStartTime = DateTimeUtils.BeginningOfDayLocal(ReloadScreenViewController.CurrentDate.ToLocalTime());
                CurrentHeartRateIntervalEndTime = DateTimeUtils.EndOfDayLocal(ReloadScreenViewController.CurrentDate.ToLocalTime());
                SetTimeText(DateTimeUtils.BeginningOfDayDateTime(ReloadScreenViewController.CurrentDate.ToLocalTime()).ToShortTimeString(), DateTimeUtils.EndOfDayDateTime(ReloadScreenViewController.CurrentDate.ToLocalTime()).ToShortTimeString());
            }

            // Data is reloaded for the selected date on every redraw, before the interval is
            // worked out and the chart is filled.
            heartRateData.RefreshHeartRateData(ReloadScreenViewController.CurrentDate);

            this.SetCurrentIntervalTimes();
            // Fills the chart dots for the interval that starts at the scroll bar position, so
            // SetCurrentIntervalTimes must run first.
            this.heartRateData.PopulateChartDataByRange(CurrentHeartRateIntervalStartTime);
            this.chartView.SetData(heartRateData.HeartRateChartDotData, heartRateData.PeakHeartRate, 1, _maxDotsValue, false);
            this.chartView.SetMainImage(string.Empty);
            // The side images are passed the awake and sleep hour values from the data.
            this.chartView.SetSideImage("passive_workout_graph2.png", heartRateData.AwakeHeartRateHours);
            this.chartView.SetSideImage("sleep_graph2.png", heartRateData.SleepHeartRateHours);
            this.chartView.SetUpsideDown(false);
            this.chartView.SetStartAndOffsetX(16, 12.3f);
            this.chartView.Redraw();

            //set passive goal values and colors
            List<StringWithDifferentFonts> strings = new List<StringWithDifferentFonts>();

            strings.Clear();
            // Sets the "Latest Heart Rate" title and clears the complete text again, because
            // ChangeTextForScrubbing replaces them with a peak title and a bpm label while
            // scrubbing.
            strings.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString("Latest Heart Rate"), "ProximaNova-Regular", 12.0f, false, 0xEBEBEB, 255));
            this.heartRateGoalsBar.setLeftGoalTitle(CrossAttributedString.FormatMyListOfStrings(strings));

            strings.Clear();
            strings.Add(new StringWithDifferentFonts(this.heartRateData.LatestHeartRate.ToString(), "ProximaNova-Bold", 24.0f, false, 0xEBEBEB, 255));
            strings.Add(new StringWithDifferentFonts("/" + Vernacular.Catalog.GetString("bpm", "Heart Rate 'Beats Per Minute'"), "ProximaNova-Regular", 17.5f, false, 0xEBEBEB, 255));
            this.heartRateGoalsBar.setLeftGoalPercent(CrossAttributedString.FormatMyListOfStrings(strings));
            this.heartRateGoalsBar.setLeftGoalCompleteText(string.Empty);

            strings.Clear();
            strings.Add(new StringWithDifferentFonts(this.heartRateData.RestingHeartRate.ToString(), "ProximaNova-Bold", 24.0f, false, 0xEBEBEB, 255));
            strings.Add(new StringWithDifferentFonts("/" + Vernacular.Catalog.GetString("bpm", "Heart Rate 'Beats Per Minute'"), "ProximaNova-Regular", 17.5f, false, 0xEBEBEB, 255));
            this.heartRateGoalsBar.setRightGoalPercent(CrossAttributedString.FormatMyListOfStrings(strings));
            this.heartRateGoalsBar.setRightGoalCompleteText(string.Empty);

            //set passive item details values
            strings.Clear();
            strings.Add(new StringWithDifferentFonts(StringUtils.FormatInt(this.heartRateData.PeakHeartRate), "ProximaNova-Bold", 17.5f, false, 0x747474, 255));
            strings.Add(BPMString);
            this.peakHRItem.infoWithUnits(CrossAttributedString.FormatMyListOfStrings(strings));

            strings.Clear();
            strings.Add(new StringWithDifferentFonts(StringUtils.FormatInt(this.heartRateData.AverageHeartRate), "ProximaNova-Bold", 17.5f, false, 0x747474, 255));
            strings.Add(BPMString);
            this.averageHRItem.infoWithUnits(CrossAttributedString.FormatMyListOfStrings(strings));

            strings.Clear();
            // A workout value of zero or less shows "--" instead of a number; the sleep values
            // further down are formatted without this check.
            string peakWorkoutHR = heartRateData.WorkoutPeakHeartRate > 0 ? StringUtils.FormatInt(heartRateData.WorkoutPeakHeartRate) : "--";
            strings.Add(new StringWithDifferentFonts(peakWorkoutHR, "ProximaNova-Bold", 17.5f, false, 0x747474, 255));
            strings.Add(BPMString);
            this.peakWorkoutHRItem.infoWithUnits(CrossAttributedString.FormatMyListOfStrings(strings));

            strings.Clear();
            string averageWorkoutHR = heartRateData.WorkoutAverageHeartRate > 0 ? StringUtils.FormatInt(heartRateData.WorkoutAverageHeartRate) : "--";
            strings.Add(new StringWithDifferentFonts(averageWorkoutHR, "ProximaNova-Bold", 17.5f, false, 0x747474, 255));
            strings.Add(BPMString);
            this.averageWorkoutHRItem.infoWithUnits(CrossAttributedString.FormatMyListOfStrings(strings));

            strings.Clear();

            //set workout time and zone % in bar chart
            strings.Clear();
            strings.Add(new StringWithDifferentFonts(this.heartRateData.GetWorkoutDurationString(), "ProximaNova-Bold", 18f, false, 0x424242, 255));
            this.heartRateZoneTimeInZonesLabel.AttributedText = CrossAttributedString.FormatMyListOfStrings(strings);

            strings.Clear();
            strings.Add(new StringWithDifferentFonts(StringUtils.FormatInt(this.heartRateData.PercentForBarOne) + "%", "ProximaNova-Bold", 16.0f, false, 0x424242, 255));
            // Bar width is the full width scaled by the zone percentage: with a full width of 300
            // and 42 percent, 3.0 * 42 rounds to 126 pixels. The other four zones follow the same
            // rule.
            zoneOneContainer.ChartBar.LayoutParameters.Width = (int)System.Math.Round(((double)this.MAX_BAR_WIDTH / 100.0) * this.heartRateData.PercentForBarOne);
            zoneOneContainer.PercentageLabel.AttributedText = CrossAttributedString.FormatMyListOfStrings(strings);

            strings.Clear();
            strings.Add(new StringWithDifferentFonts(StringUtils.FormatInt(this.heartRateData.PercentForBarTwo) + "%", "ProximaNova-Bold", 16.0f, false, 0x424242, 255));
            zoneTwoContainer.ChartBar.LayoutParameters.Width = (int)System.Math.Round(((double)this.MAX_BAR_WIDTH / 100.0) * this.heartRateData.PercentForBarTwo);
            zoneTwoContainer.PercentageLabel.AttributedText = CrossAttributedString.FormatMyListOfStrings(strings);

            strings.Clear();
            strings.Add(new StringWithDifferentFonts(StringUtils.FormatInt(this.heartRateData.PercentForBarThree) + "%", "ProximaNova-Bold", 16.0f, false, 0x424242, 255));
            zoneThreeContainer.ChartBar.LayoutParameters.Width = (int)System.Math.Round(((double)this.MAX_BAR_WIDTH / 100.0) * this.heartRateData.PercentForBarThree);
            zoneThreeContainer.PercentageLabel.AttributedText = CrossAttributedString.FormatMyListOfStrings(strings);

            strings.Clear();
            strings.Add(new StringWithDifferentFonts(StringUtils.FormatInt(this.heartRateData.PercentForBarFour) + "%", "ProximaNova-Bold", 16.0f, false, 0x424242, 255));
            zoneFourContainer.ChartBar.LayoutParameters.Width = (int)System.Math.Round(((double)this.MAX_BAR_WIDTH / 100.0) * this.heartRateData.PercentForBarFour);
            zoneFourContainer.PercentageLabel.AttributedText = CrossAttributedString.FormatMyListOfStrings(strings);

            strings.Clear();
            strings.Add(new StringWithDifferentFonts(StringUtils.FormatInt(this.heartRateData.PercentForBarFive) + "%", "ProximaNova-Bold", 16.0f, false, 0x424242, 255));
            zoneFiveContainer.ChartBar.LayoutParameters.Width = (int)System.Math.Round(((double)this.MAX_BAR_WIDTH / 100.0) * this.heartRateData.PercentForBarFive);
            zoneFiveContainer.PercentageLabel.AttributedText = CrossAttributedString.FormatMyListOfStrings(strings);

            strings.Clear();
            strings.Add(new StringWithDifferentFonts(StringUtils.FormatInt(this.heartRateData.SleepPeakHeartRate), "ProximaNova-Bold", 17.5f, false, 0x747474, 255));
            strings.Add(BPMString);
            this.peakSleepHRItem.infoWithUnits(CrossAttributedString.FormatMyListOfStrings(strings));

            strings.Clear();
            strings.Add(new StringWithDifferentFonts(StringUtils.FormatInt(this.heartRateData.SleepAverageHeartRate), "ProximaNova-Bold", 17.5f, false, 0x747474, 255));
            strings.Add(BPMString);
            this.averageSleepHRItem.infoWithUnits(CrossAttributedString.FormatMyListOfStrings(strings));

            strings.Clear();
            strings.Add(new StringWithDifferentFonts(StringUtils.FormatInt(this.heartRateData.SleepLowHeartRate), "ProximaNova-Bold", 17.5f, false, 0x747474, 255));
            strings.Add(BPMString);
            this.lowSleepHRItem.infoWithUnits(CrossAttributedString.FormatMyListOfStrings(strings));
        }

        /// <summary>
        /// Update labels after the chart has been touched (scrubbing)
        /// </summary>
        /// <param name="hourIndex"> Index of data stored after the chart has been scrubbed</param>
        public void ChangeTextForScrubbing(int hourIndex)
        {
            // Clamps the index to 0 through 23. ScrubTimeString can return 24 when the touch
            // reaches the right edge, and that becomes 23 here. HeartRateChartDotData must hold at
            // least 24 entries for the highest index.
            hourIndex = hourIndex > 23 ? 23 : hourIndex;
            hourIndex = hourIndex < 0 ? 0 : hourIndex;
           
            // The dot value for that hour, truncated to a whole number of beats per minute.
            int hr = (int)this.heartRateData.HeartRateChartDotData[hourIndex];

            //Change top left goal title to Peak
            List<StringWithDifferentFonts> strings = new List<StringWithDifferentFonts>();
            // While scrubbing, the left goal shows this hour's value under a "Peak Heart Rate"
            // title; CrossRedraw restores the latest value.
            strings.Add(new StringWithDifferentFonts(Vernacular.Catalog.GetString("Peak Heart Rate"), "ProximaNova-Regular", 12.0f, false, 0xEBEBEB, 255));
            this.heartRateGoalsBar.setLeftGoalTitle(CrossAttributedString.FormatMyListOfStrings(strings));

            //Change text in left label
            strings.Clear();
            strings.Add(new StringWithDifferentFonts(hr.ToString(), "ProximaNova-Bold", 24.0f, false, 0xEBEBEB, 255));
            this.heartRateGoalsBar.setLeftGoalPercent(CrossAttributedString.FormatMyListOfStrings(strings));

            //Change bpm text in left label
            this.heartRateGoalsBar.setLeftGoalCompleteText(Vernacular.Catalog.GetString("bpm"));
        }

        /// <summary>
        /// Calculate the time label from touching the chart
        /// </summary>
        /// <param name="frac">the percent across the screen the user is dragging the heart rate chart</param>
        /// <param name="scrubTime">the result of the time based on their drag, will be string formatted ex: 12:54</param>
        /// <param name="hourIndex">the result of the index of the chart data to show heart rate data for the selected time</param>
        private void ScrubTimeString(float frac, out string scrubTime, out int hourIndex)
        {
            // The touch fraction maps linearly onto the interval. For 12:00 to 20:00 (28800
            // seconds) a fraction of 0.25 adds 7200 seconds, giving 14:00.
            int totalSeconds = CurrentHeartRateIntervalEndTime - CurrentHeartRateIntervalStartTime;
            float secondDiff = ((float)totalSeconds * frac);
            DateTime time = DateTimeUtils.UnixTimeToDateTime(CurrentHeartRateIntervalStartTime + (int)secondDiff).ToLocalTime();

            //set chart data hour so data populates accordingly when moving through chart
            float fracHour = frac * 24.0f;
            // The hour index always spreads the fraction over 24 slots, whatever the chart window.
            // A fraction of 0.25 gives 6, and a fraction of 1 gives 24, which
            // ChangeTextForScrubbing clamps to 23.
            fracHour = fracHour > 24 ? 24 : fracHour;
            fracHour = fracHour < 0 ? 0 : fracHour;
            int outputHour = (int)Math.Floor(fracHour);

            // "t" is the .NET short time pattern for the current culture; the twentyFourHourClock
            // flag forces hours and minutes in 24 hour form instead.
            string hourMinStringFormat = twentyFourHourClock ? "HH:mm" : "t";
            scrubTime = time.ToString(hourMinStringFormat);
            hourIndex = (int)outputHour;
        }

        #region Time and Bpm Strings
        private StringWithDifferentFonts BPMString
        {
            get
            {
                // Builds a new "/bpm" run in a small grey font on every access, so each label gets
                // its own instance.
                return new StringWithDifferentFonts("/" + Vernacular.Catalog.GetString("bpm", "Heart Rate 'Beats Per Minute'"), "ProximaNova-Regular", 10.0f, false, 0x747474, 255);
            }
        }

        #endregion

		#region ChartScrollerDelegate implementation

        /// <summary>
        /// Resizes the heart rate scroller dependent on whether it is showing heart rate data for 8 hours, 12 hours or 24 hours
        /// </summary>
		private void ChangeScrollBarWidth()
		{
			// The 24 hour window keeps the full width. Otherwise the width is divided by three or
			// by two: a 900 wide bar becomes 300 for 8 hours and 450 for 12 hours.
			float fracScrollerWidth = this.scrollBar.GetWidth();
            if(currentHeartRateChart == HeartRateChartType.Hour8)
            {
                fracScrollerWidth = fracScrollerWidth / 3;
            }
			if(currentHeartRateChart == HeartRateChartType.Hour12)
			{
				fracScrollerWidth = fracScrollerWidth / 2;
			}


			// The resize is handed to RunOnMainThread because it changes the scroll bar view.
			this.RunOnMainThread (() => {
				this.scrollBar.ChangeScrollBarWidth(fracScrollerWidth);
			});
		}

        /// <summary>
        /// Method called when UI element scroll bar gets touched. Sets the scroll bar x coordinate to the user's finger and updates the chart
        /// </summary>
        /// <param name="scroller">The touched scroll bar</param>
        /// <param name="point">The touched point</param>
		public void UserTouchedScroller(HeartRateDashboardScrollBar scroller, System.Drawing.PointF point)
		{
            (Activity as MainActivity).LockDrawer();
            // The bar is centred on the touch through RunOnMainThread, and UpdateChartData then
            // recalculates the interval from the bar's start.
            this.RunOnMainThread (() => {
				scroller.CenterOnPoint(point.X);
			});
			this.UpdateChartData();
		}

        void SetTimeText(string start, string end)
        {
            // Shows the interval bounds on either side of the chart.
            this.startTimeLabel.Text = start;
            this.endTimeLabel.Text = end;
        }


        #endregion

        /// <summary>
        /// The loading sequence of the screen.
        /// </summary>
        protected override void OnLoad ()
		{
			// The base load runs first, then the centre button gets its image and tap handler.
			base.OnLoad();
			this.SetMainBtnImageAndListener();
		}

        /// <summary>
        /// Sets the main button's (goals) image and the listener that fires when it is touched.
        /// </summary>
		private void SetMainBtnImageAndListener()
		{
			// Removing before adding keeps exactly one subscription, however many times OnLoad
			// runs.
			this.heartRateGoalsBar.goalCenterButton.OnClick -= this.OnTapCenterBtn;
			this.heartRateGoalsBar.goalCenterButton.OnClick += this.OnTapCenterBtn;
			this.heartRateGoalsBar.setMainImg(ImageFromFile("hr_recommendations_btn.png", 0.5f));
		}

        /// <summary>
        /// Handles the touchevent of the user touching the main button on the screen.
        /// </summary>
		private void OnTapCenterBtn(object sender, System.EventArgs e)
		{
			// Only writes a line to the console; no screen is opened.
			System.Console.WriteLine("GO TO HEARTRATE RECOMMENDATION SCREEN");
		}
	}
}
