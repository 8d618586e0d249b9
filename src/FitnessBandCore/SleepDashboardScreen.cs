using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
#if __ANDROID__
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Graphics;
using Android.Util;
using FitnessBandAndroid;
using bellalioandroid;
using Android.App;
#endif

using bellalio;
using Vernacular;

namespace FitnessBandCore
{
	public class SleepDashboardScreen : DetailDashboardScreenBase
	{
		ItemDetails placeholder;
		const int _minDotsValue = 1;

		/// <summary>
		/// Text color of the goals bar.
		/// </summary>
		const int GoalsBarTextColor = 0xEBEBEB;

		/// <summary>
		/// Text color of the detail items.
		/// </summary>
		const int DetailTextColor = 0x747474;

		/// <summary>
		/// White text color.
		/// </summary>
		const int WhiteTextColor = 0xFFFFFF;

		/// <summary>
		/// The sleep graph
		/// </summary>
		GoalsBar sleepGoalsBar;

		/// <summary>
		/// The to-bed item
		/// </summary>
		ItemDetails toBedItem;

		/// <summary>
		/// The light sleep item
		/// </summary>
		ItemDetails lightSleepItem;

		/// <summary>
		/// The wake up item
		/// </summary>
		ItemDetails wakeUpItem;

		/// <summary>
		/// The deep sleep item
		/// </summary>
		ItemDetails deepSleepItem;

		/// <summary>
		/// The woke up item
		/// </summary>
		ItemDetails wokeUpItem;

		/// <summary>
		/// The awake for item
		/// </summary>
		ItemDetails awakeForItem;

		/// <summary>
		/// The peak heart rate item
		/// </summary>
		ItemDetails peakHeartRateItem;

		/// <summary>
		/// The avg heart rate item
		/// </summary>
		ItemDetails avgHeartRateItem;

		/// <summary>
		/// The low heart rate item
		/// </summary>
		ItemDetails lowHeartRateItem;

		CrossButton sleepSettingsButton;

		/// <summary>
		/// The sleep items from today.
		/// </summary>
		IList<SleepItem> todaysSleepItems;
		SleepDataByNight sleepDataCurrentDate;

		/// <summary>
		/// The heart rate data.
		/// </summary>
		HeartRateData heartRateData;

		/// <summary>
		/// Initializes a new instance of the <see cref="FitnessBandCore.SleepDashboardScreen"/> class.
		/// </summary>
		public SleepDashboardScreen()
		{
		}

		/// <summary>
		/// Called when create view.
		/// </summary>
		/// <returns>The create view.</returns>
		/// <param name="inflater">Inflater.</param>
		/// <param name="container">Container.</param>
		/// <param name="savedInstanceState">Saved instance state.</param>
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			return inflater.Inflate (Resource.Layout.SleepDashboardScreen, container, false);
		}

		/// <summary>
		/// Setups the view.
		/// </summary>
		/// <param name="view">View.</param>
		/// <param name="savedInstanceState">Saved instance state.</param>
		protected override void SetupView (View view, Android.OS.Bundle savedInstanceState)
		{
			base.SetupView (view, savedInstanceState);

            chartView = view.FindViewById<DotChartView>(Resource.Id.chartView);
            chartView.SetBackgroundColor(CrossColor.White);

            sleepGoalsBar = view.FindViewById<GoalsBar>(Resource.Id.SleepGraphView);
			toBedItem = view.FindViewById<ItemDetails> (Resource.Id.ToBedItem);
			lightSleepItem = view.FindViewById<ItemDetails> (Resource.Id.LightSleepItem);
			wakeUpItem = view.FindViewById<ItemDetails> (Resource.Id.WakeUpItem);
			deepSleepItem = view.FindViewById<ItemDetails> (Resource.Id.DeepSleepItem);
			wokeUpItem = view.FindViewById<ItemDetails> (Resource.Id.WokeUpItem);
			awakeForItem = view.FindViewById<ItemDetails> (Resource.Id.AwakeForItem);
			peakHeartRateItem = view.FindViewById<ItemDetails> (Resource.Id.PeakHeartRateItem);
			avgHeartRateItem = view.FindViewById<ItemDetails> (Resource.Id.AvgHeartRateItem);
			lowHeartRateItem = view.FindViewById<ItemDetails> (Resource.Id.LowHeartRateItem);

			var editSleepSettingsButton = view.FindViewById<Button> (Resource.Id.EditSleepSettingsButton);
			sleepSettingsButton = new CrossButton(editSleepSettingsButton);
			this.sleepSettingsButton.Text = Catalog.GetString ("Edit Sleep Settings");
			this.sleepSettingsButton.Button.SetMaxWidth (view.Width / 2);
			this.sleepSettingsButton.Button.SetTextColor (CrossColor.MediumBlue);
			this.sleepSettingsButton.Button.SetBackgroundColor (Android.Graphics.Color.Transparent);
			this.sleepSettingsButton.Button.SetTextSize (ComplexUnitType.Sp, 12);

			if (FitnessBandService.IsFenrevioAxis ()) { 
				this.sleepSettingsButton.Hidden = true;
			}

			placeholder = view.FindViewById<ItemDetails> (Resource.Id.PlaceholderItem);
			placeholder.Visibility = ViewStates.Invisible;

			toBedItem.hideVerticalSeparator (true);
			wakeUpItem.hideVerticalSeparator (true);
			wokeUpItem.hideVerticalSeparator (true);
			avgHeartRateItem.hideVerticalSeparator (true);
			placeholder.hideVerticalSeparator (true);

			if (!(BusinessLayer.Instance.NeedsHeartRate ())) {
				HideHeartRate ();
			}
		}

		protected override void Redraw ()
		{
			base.Redraw ();
			if (Activity == null) {
				return;
			}

			CrossRedraw ();
		}

		public override void UserTouchedChart (DotChartView chart, System.Drawing.PointF point)
		{
			lastScrubTime = System.DateTime.Now;
			(Activity as MainActivity).LockDrawer ();
			float widthPercentage = (point.X - chartView.GetStartX ()) / (24.0f * chartView.GetOffsetX ());

			if (scrubLine == null) {
				scrubLine = new ImageView (Activity);
				scrubLine.SetImageBitmap (new CrossImage (Resource.Drawable.ScrubberLine, Resources).Image);
				chartLayout.AddView (scrubLine);

				scrubIcon = new ImageView (Activity);
				scrubIcon.SetImageBitmap (new CrossImage (Resource.Drawable.weight_icon_scrubber, Resources).Image);
				chartLayout.AddView (scrubIcon);

				scrubLabel = new TextView (Activity);
				scrubLabel.SetBackgroundColor (CrossColor.Clear);
				scrubLabel.SetTextColor (CrossColor.Named747474);
				scrubLabel.Typeface = ProximaNova.GetTypeface (Activity, 2);
				scrubLabel.TextSize = 14;
				chartLayout.AddView (scrubLabel);

				GetTodaysSleepItems();
			}

			// the scrubber sits below the top image of the chart and the scrubber icon
			int scrubberIconHeight = 25;
			RelativeLayout.LayoutParams scrubLayout = (RelativeLayout.LayoutParams)scrubLine.LayoutParameters;
			scrubLayout.Height = chart.Height - 20 - (chart.topImageHeight + scrubberIconHeight);
			scrubLayout.TopMargin = 20 + chart.topImageHeight + scrubberIconHeight;
			scrubLayout.LeftMargin = (int)(widthPercentage * 24 * chartView.GetOffsetX ());
			scrubLine.LayoutParameters = scrubLayout;

			scrubLayout = (RelativeLayout.LayoutParams)scrubIcon.LayoutParameters;
			scrubLayout.Height = 19;
			scrubLayout.Width = 23;
			scrubLayout.TopMargin = chart.topImageHeight + scrubberIconHeight;
			scrubLayout.LeftMargin = (int)(widthPercentage * 24 * chartView.GetOffsetX ()) - 9;
			scrubIcon.LayoutParameters = scrubLayout;

			scrubLayout = (RelativeLayout.LayoutParams)scrubLabel.LayoutParameters;
			scrubLayout.Height = LinearLayout.LayoutParams.WrapContent;
			scrubLayout.Width = LinearLayout.LayoutParams.WrapContent;
			scrubLayout.TopMargin = -5 + chart.topImageHeight + scrubberIconHeight;
			scrubLayout.LeftMargin = (int)(widthPercentage * 24 * chartView.GetOffsetX ()) + 15;
			scrubLabel.LayoutParameters = scrubLayout;

			string scrubTime;
			float scrubTotalMins;
			ScrubTimeString (widthPercentage, out scrubTime, out scrubTotalMins);

			var width = scrubLabel.Paint.MeasureText (scrubTime);
			scrubLabel.Text = scrubTime;
			if (scrubLayout.LeftMargin + (int)width > chartView.Width) {
				scrubLabel.Gravity = GravityFlags.Right;

				scrubLayout.LeftMargin = (int)(widthPercentage * 24 * chartView.GetOffsetX ()) - 11 - (int)width;
			} else {
				scrubLabel.Gravity = GravityFlags.Left;
			}

			ChangeTextForScrubbing(widthPercentage, scrubTotalMins);
		}

        private void OnTapCenterBtn(object sender, EventArgs e)
		{
			var nav = Activity as NavigationDrawerActivity;
			if (nav is NavigationDrawerActivity) {
				nav.SetMainFragment (new LogSleepScreen (), addToBackStack: true);
			}
		}

		void OnEditSleepSettingsClicked (object sender, EventArgs e)
		{
			var command = new FragmentNavigationCommand (FragmentManager, typeof(SleepSettingsScreen));
			command.Execute ();
		}

		/// <summary>
		/// Hides the heart rate.
		/// </summary>
		void HideHeartRate ()
		{
			peakHeartRateItem.Visibility = ViewStates.Gone;
			avgHeartRateItem.Visibility = ViewStates.Gone;
			lowHeartRateItem.Visibility = ViewStates.Gone;
			placeholder.Visibility = ViewStates.Gone;
		}

		/// <summary>
		/// Called when load.
		/// </summary>
		protected override void OnLoad ()
		{
			base.OnLoad ();

			SetMainBtnImgAndListener();
			SetSleepSettingsListener();
		}

		/// <summary>
		/// Sets the sleep settings listener.
		/// </summary>
		void SetSleepSettingsListener ()
		{
            this.sleepSettingsButton.OnClick -= this.OnEditSleepSettingsClicked;
            this.sleepSettingsButton.OnClick += this.OnEditSleepSettingsClicked;
        }

		/// <summary>
		/// Sets to button image.
		/// </summary>
		void SetMainBtnImgAndListener ()
		{
            this.sleepGoalsBar.goalCenterButton.OnClick -= this.OnTapCenterBtn;
            this.sleepGoalsBar.setMainImg (ImageFromFile ("main_sleep.png",0.5f));
            this.sleepGoalsBar.goalCenterButton.OnClick += this.OnTapCenterBtn;
		}

		/// <summary>
		/// Crosses the redraw.
		/// </summary>
		void CrossRedraw ()
		{
			SleepDataByNight sleepData = SleepDataByNight.GetNightData(this.ChartDataManager, ReloadScreenViewController.CurrentDate);

			if (heartRateData == null) {
				heartRateData = new HeartRateData ();
			}
			heartRateData.RefreshHeartRateData (ReloadScreenViewController.CurrentDate);

			float sleepGoal = SyncingLayer.Instance.GetDeviceGoals().SleepHours;		// Sleep goal in hours

			float wakeUpTime = sleepData.sleepWakeUp;		// the time of wake up. could be negative depending on the timestamps we get
			float toBedTime = sleepData.sleepToBed;		// the time the user went to bed.
			float sleepTotal = sleepData.sleepTotal;
			float lightSleepTotal = sleepData.sleepLightTotal;
			float deepSleepTotal = sleepData.sleepDeepTotal;
			float awakeTotal = sleepData.sleepAwakeTotal;

			// since toBedTime to wakeUpTime spans across days mostly
			float timeToScrollGraphTo = ((wakeUpTime + toBedTime) / 2 - 6);

			if (toBedTime < 0 || wakeUpTime < 0) //we didnt start tracking until we awoke
				timeToScrollGraphTo = 18;

			// convert to half-hour slots
			timeToScrollGraphTo = (float)Math.Round(timeToScrollGraphTo * 2);

			List<float> I = new List<float>();

			// take 24 half-hour slots starting at the scroll position
			for (int i = (int)timeToScrollGraphTo; i < (int)timeToScrollGraphTo + 24; ++i)
			{
				List<float> fArr = ChartDataManager.GetValueForHour(DateTimeUtils.DatePlusDays(ReloadScreenViewController.CurrentDate, i < 48 ? -1 : 0), "SLEEP_HALF_HOUR");
				int effectiveI = i % 48;
				if (effectiveI >= 0 && effectiveI < fArr.Count)
				{
					I.Add(fArr [effectiveI]);
				}
			}
            
            chartView.SetData(new List<float>(new float[24] { 24.5f, 24.5f, 24.5f, 24.5f, 24.5f, 24.5f,
                                                             24.5f, 24.5f, 24.5f, 24.5f, 24.5f, 24.5f,
                                                             24.5f, 24.5f, 24.5f, 24.5f, 24.5f, 24.5f,
                                                             24.5f, 24.5f, 24.5f, 24.5f, 24.5f, 24.5f}), 24.5f, _minDotsValue, 24.5f);

			List<int> list = new List<int>();

			List<int> now = new List<int>();
			List<int> no = new List<int>();

			for (int j = 0; j < I.Count; j++)
			{
				int Z = (int)Math.Round((double)I[j] * 2);

				// 100 was defined as CHART_PURPLE_DOT in xamarin ios
				if (Z == 100) { 
					now.Add (j);
				}
				// 101 was defined as CHART_BLUE_DOT in xamarin ios
				else if (Z == 101) {
					no.Add (j);
				}
				// add if not 0
				else if (Z != 0) {
					list.Add (j);
				}
			}

			chartView.SetMainImage (string.Empty);

			chartView.SetSideImage ("sleep_orange_dots_trimmed.png", list);
			chartView.SetSideImage ("sleep_blue_dots.png", no);
			chartView.SetSideImage ("sleep_purple_dots_trimmed.png", now);

			chartView.SetUpsideDown (false);
			chartView.SetTopStartImg ("bed_small.png");
			chartView.SetTopEndImg ("clock_small.png");

			float density = Activity.Resources.DisplayMetrics.Density;
		    chartView.SetStartAndOffsetX(5f * density, 13f * density);
			chartView.Redraw ();

			//
			// goals bar
			//
			List<StringWithDifferentFonts> scs = new List<StringWithDifferentFonts> ();

			scs.Add (new StringWithDifferentFonts (Catalog.GetString ("Sleep Time"),
				"ProximaNova-Regular",
				12.0f,
				false,
				GoalsBarTextColor,
				255));
			sleepGoalsBar.setLeftGoalTitle (CrossAttributedString.FormatMyListOfStrings (scs));

			scs.Clear ();

			int hours;
			int mins;
			GetHoursAndMinutesFromTotalHours (sleepTotal, out hours, out mins);

			scs.Add (new StringWithDifferentFonts (string.Empty + hours,
				"ProximaNova-Bold",
				24.0f,
				false,
				GoalsBarTextColor,
				255));

			scs.Add (new StringWithDifferentFonts ("/" + Catalog.GetString ("h", "hour abbreviation"), 
				"ProximaNova-Regular",
				17.5f,
				true,
				GoalsBarTextColor,
				255));

			scs.Add (new StringWithDifferentFonts (string.Empty + mins,
				"ProximaNova-Bold",
				24.0f,
				false,
				GoalsBarTextColor,
				255));

			scs.Add (new StringWithDifferentFonts ("/" + Catalog.GetString ("m", "minute abbreviation"),
				"ProximaNova-Regular",
				17.5f,
				false,
				GoalsBarTextColor,
				255));

			sleepGoalsBar.setLeftGoalPercent (CrossAttributedString.FormatMyListOfStrings (scs));
			sleepGoalsBar.setLeftGoalCompleteText (string.Empty);

			scs.Clear ();
			scs.Add (new StringWithDifferentFonts (Catalog.GetString ("Sleep Goal"),
				"ProximaNova-Regular",
				12.0f,
				false,
				GoalsBarTextColor,
				255));

			sleepGoalsBar.setRightGoalTitle (CrossAttributedString.FormatMyListOfStrings (scs));

			scs.Clear ();

			double percentComplete = Math.Round (sleepTotal / sleepGoal * 100);

			scs.Add (new StringWithDifferentFonts (string.Empty + percentComplete,
				"ProximaNova-Bold",
				24.0f,
				false,
				GoalsBarTextColor,
				255));

			scs.Add (new StringWithDifferentFonts ("%",
				"ProximaNova-Regular",
				24.0f,
				true,
				WhiteTextColor,
				255));

			sleepGoalsBar.setRightGoalPercent (CrossAttributedString.FormatMyListOfStrings (scs));

			if (percentComplete >= 100) {
				sleepGoalsBar.setRightGoalCompleteText (Catalog.GetString ("COMPLETE"));

			} else {

				string str = string.Format ("{0}: {1}h {2}m",
					Catalog.GetString ("goal"), 
					SyncingLayer.Instance.GetDeviceGoals ().SleepMinutes / 60,
					SyncingLayer.Instance.GetDeviceGoals ().SleepMinutes % 60);
				sleepGoalsBar.setRightGoalCompleteText (str);
			}

			SetFontsListWithTime (scs, toBedTime);

			toBedItem.infoWithUnits (CrossAttributedString.FormatMyListOfStrings (scs));
			toBedItem.fillFoodGroup (Catalog.GetString ("To Bed"));
			toBedItem.fillPercentConsumed (0.0f, false);
			toBedItem.fillFoodImg (ImageFromFile ("to_bed.png"));

			SetFontsListWithHours (scs, lightSleepTotal);

			lightSleepItem.infoWithUnits (CrossAttributedString.FormatMyListOfStrings (scs));
			lightSleepItem.fillFoodGroup (Catalog.GetString ("Light Sleep"));
			lightSleepItem.fillPercentConsumed (0.0f, false);
			lightSleepItem.fillFoodImg (ImageFromFile ("light_sleep.png"));

			SetFontsListWithTime (scs, wakeUpTime);

			wakeUpItem.infoWithUnits (CrossAttributedString.FormatMyListOfStrings (scs));
			wakeUpItem.fillFoodGroup (Catalog.GetString ("Wake Up"));
			wakeUpItem.fillPercentConsumed (0.0f, false);
			wakeUpItem.fillFoodImg (ImageFromFile ("wake_up.png"));

			SetFontsListWithHours (scs, deepSleepTotal);

			deepSleepItem.infoWithUnits (CrossAttributedString.FormatMyListOfStrings (scs));
			deepSleepItem.fillFoodGroup (Catalog.GetString ("Deep Sleep"));
			deepSleepItem.fillPercentConsumed (0.0f, false);
			deepSleepItem.fillFoodImg (ImageFromFile ("deep_sleep.png"));

			scs.Clear ();

			int numTimesWokeUp = sleepData.timesWokenUp;

			scs.Add (new StringWithDifferentFonts (string.Empty + numTimesWokeUp,
				"ProximaNova-Bold",
				17.5f,
				false,
				DetailTextColor,
				255));

			scs.Add (new StringWithDifferentFonts ("/" + Catalog.GetString ("times", "number of times"),
				"ProximaNova-Regular",
				12.0f,
				false,
				DetailTextColor,
				255));

			wokeUpItem.infoWithUnits (CrossAttributedString.FormatMyListOfStrings (scs));
			wokeUpItem.fillFoodGroup (Catalog.GetString ("Woke Up"));
			wokeUpItem.fillPercentConsumed (0.0f, false);
			wokeUpItem.fillFoodImg (ImageFromFile ("woke_up.png"));

			SetFontsListWithHours (scs, awakeTotal);

			awakeForItem.infoWithUnits (CrossAttributedString.FormatMyListOfStrings (scs));
			awakeForItem.fillFoodGroup (Catalog.GetString ("Awake For"));
			awakeForItem.fillPercentConsumed (0.0f, false);
			awakeForItem.fillFoodImg (ImageFromFile ("awake_for.png"));
			
			SetFontsListBPM (scs, heartRateData.SleepPeakHeartRate);

			peakHeartRateItem.infoWithUnits (CrossAttributedString.FormatMyListOfStrings (scs));
			peakHeartRateItem.fillFoodGroup (Catalog.GetString ("Peak Heart Rate"));
			peakHeartRateItem.fillPercentConsumed (0.0f, false);
			peakHeartRateItem.fillFoodImg (ImageFromFile ("heart_rate.png"));
			peakHeartRateItem.DisplayTag (ImageFromFile ("purple_rounded_rectangle.png"), "PEAK");

			SetFontsListBPM (scs, heartRateData.SleepAverageHeartRate);

			avgHeartRateItem.infoWithUnits (CrossAttributedString.FormatMyListOfStrings (scs));
			avgHeartRateItem.fillFoodGroup (Catalog.GetString ("Avg Heart Rate"));
			avgHeartRateItem.fillPercentConsumed (0.0f, false);
			avgHeartRateItem.fillFoodImg (ImageFromFile ("average_heart_rate.png"));

			SetFontsListBPM (scs, heartRateData.SleepLowHeartRate);

			lowHeartRateItem.infoWithUnits (CrossAttributedString.FormatMyListOfStrings (scs));
			lowHeartRateItem.fillFoodGroup (Catalog.GetString ("Low Heart Rate"));
			lowHeartRateItem.fillPercentConsumed (0.0f, false);
			lowHeartRateItem.fillFoodImg (ImageFromFile ("heart_rate.png"));
			lowHeartRateItem.DisplayTag (ImageFromFile ("purple_rounded_rectangle.png"), "LOW");

		}

		/// <summary>
		/// Gets the hour from time in day.
		/// </summary>
		/// <returns>The hour from time in day.</returns>
		/// <param name="hourInDay">Hour in day.</param>
		int HourFromTimeInDay (float hourInDay)
		{
			int hours = (int)Math.Floor (hourInDay);
			hours = hours % 12;
			if (hours == 0) {
				hours = 12;
			}
			return hours;
		}

		/// <summary>
		/// Minutes from time in day.
		/// </summary>
		/// <returns>The from time in day.</returns>
		/// <param name="hourInDay">Hour in day.</param>
		string MinuteFromTimeInDay (float hourInDay)
		{
			int minutes = (int)Math.Round ((hourInDay - Math.Floor (hourInDay)) * 60);
			if (minutes < 10) {
				return "0" + minutes;
			}
			return string.Empty + minutes;
		}

		/// <summary>
		/// Ams the pm from time in day.
		/// </summary>
		/// <returns>The pm from time in day.</returns>
		/// <param name="hourInDay">Hour in day.</param>
		string AmPmFromTimeInDay (float hourInDay)
		{
			int hours = (int)Math.Floor (hourInDay);
			hours = hours % 24;
			if (hours >= 12) {
				return "pm";
			}
			return "am";
		}

		/// <summary>
		/// Gets the hours and minutes from total hours.
		/// </summary>
		/// <param name="totalHours">Total hours.</param>
		/// <param name="hours">Hours.</param>
		/// <param name="minutes">Minutes.</param>
		public static void GetHoursAndMinutesFromTotalHours (float totalHours, out int hours, out int minutes)
		{
			hours = (int)Math.Floor (totalHours);
			minutes = (int)Math.Round ((totalHours - Math.Floor (totalHours)) * 60);

			if (minutes == 60) {
				hours += 1;
				minutes = 0;
			}
		}

		/// <summary>
		/// Sets the fonts list for beats per minute.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="bpm">Bpm.</param>
		void SetFontsListBPM (List<StringWithDifferentFonts> list, int bpm)
		{
			list.Clear ();

			list.Add (new StringWithDifferentFonts (string.Empty + bpm,
				"ProximaNova-Bold",
				17.5f,
				false,
				DetailTextColor,
				255));

			list.Add (new StringWithDifferentFonts ("/" + Catalog.GetString ("bpm"),
				"ProximaNova-Regular",
				12.0f,
				false,
				DetailTextColor,
				255));
		}

		/// <summary>
		/// Sets the fonts list with hours.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="totalHours">Total hours.</param>
		void SetFontsListWithHours (List<StringWithDifferentFonts> list, float totalHours)
		{
			int hours;
			int minutes;

			GetHoursAndMinutesFromTotalHours (totalHours, out hours, out minutes);

			list.Clear ();

			list.Add (new StringWithDifferentFonts (string.Empty + hours,
				"ProximaNova-Bold",
				17.5f,
				false,
				DetailTextColor,
				255));

			list.Add (new StringWithDifferentFonts ("/" + Catalog.GetString ("h", "hour abbreviation") + " ",
				"ProximaNova-Regular",
				12.0f,
				false,
				DetailTextColor,
				255));

			list.Add (new StringWithDifferentFonts (string.Empty + minutes,
				"ProximaNova-Bold",
				17.5f,
				false,
				DetailTextColor,
				255));

			list.Add (new StringWithDifferentFonts ("/" + Catalog.GetString ("m", "minute abbreviation"),
				"ProximaNova-Regular",
				12.0f,
				false,
				DetailTextColor,
				255));

		}

		/// <summary>
		/// Sets the fonts list with time.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="hours">Hours.</param>
		void SetFontsListWithTime (List<StringWithDifferentFonts> list, float hours)
		{
			list.Clear ();
			if (hours >= 0) {
				int h = HourFromTimeInDay (hours);
				string m = MinuteFromTimeInDay (hours);

				if ("60".Equals (m)) {
					hours = hours + 1; 
					h = HourFromTimeInDay (hours);
					m = "00";
				}

				if (SyncingLayer.Instance.GetFitnessBandSetting ().IsTwelveHourClock) {
					list.Add (new StringWithDifferentFonts (h + ":" + m,
						"ProximaNova-Bold",
						17.5f,
						false,
						DetailTextColor,
						255));

					list.Add (new StringWithDifferentFonts ("/" + AmPmFromTimeInDay (hours),
						"ProximaNova-Regular",
						12.0f,
						false,
						DetailTextColor,
						255));
				} else {
					int ht = (int)Math.Floor (hours);
					if (ht == 24) {
						ht = 0;
					} else if (ht > 24) {
						ht = ht - 24;
					}

					list.Add (new StringWithDifferentFonts (ht + ":" + m,
						"ProximaNova-Bold",
						17.5f,
						false,
						DetailTextColor,
						255));
				}

			} else {
				list.Add (new StringWithDifferentFonts ("00:00",
					"ProximaNova-Regular",
					12.0f,
					false,
					DetailTextColor,
					255));
			}
		}

		/// <summary>
		/// Gets the todays sleep items.
		/// </summary>
		public void GetTodaysSleepItems() 
		{
			string userId = SyncingLayer.Instance.UserSession.UserId;
			int ComputeDate = DateTimeUtils.BeginningOfDayLocal(ReloadScreenViewController.CurrentDate.AddDays(-1)) + (18 * 3600);
			int EndTime = ComputeDate + (24 * 3600 - 1);
			todaysSleepItems = SyncingLayer.Instance.FitnessBandDataManager.GetSleepItems(userId, ComputeDate, EndTime);
			sleepDataCurrentDate = SleepDataByNight.GetNightData (this.ChartDataManager, ReloadScreenViewController.CurrentDate);
		}

		/// <summary>
		/// Changes the text for scrubbing.
		/// </summary>
		public void ChangeTextForScrubbing(float frac, float touchedTime) 
		{
			float hourRounded = (int)(touchedTime * 2) / 2.0f;
			int startTime = (int)((DateTimeUtils.BeginningOfDayLocal(ReloadScreenViewController.CurrentDate) + ((hourRounded * 3600))) / 3600 * 3600);
	        if (touchedTime >= frac * 12 + 12){
                startTime = startTime - 86400;
	        }
	        startTime = startTime - (startTime % 1800);
			int endTime = startTime + 1799;

			int currentOJTime = 0;
			int currentSleepTime = 0;
			int currentAwakeTime = 0;

			foreach (SleepItem si in todaysSleepItems) 
			{
				if ((si.StartTime >= startTime && si.StartTime <= endTime) ||
					(si.EndTime >= startTime && si.EndTime <= endTime) ||
					(si.StartTime < startTime && si.EndTime > endTime))
				{
					int duration = si.EndTime - si.StartTime;
					if (startTime > si.StartTime) {
						duration = duration - Math.Abs(startTime - si.StartTime);
					}
					if ((endTime+1) < si.EndTime) {
						duration = duration - Math.Abs((endTime+1) - si.EndTime);
					}
					if (SleepItem.TYPE_AWAKE.Equals(si.Type)) 
					{
						currentAwakeTime += duration / 60;
					} 
					else if (SleepItem.TYPE_DEEP.Equals(si.Type)) 
					{	
						currentSleepTime += duration / 60;
					} 
					else if (SleepItem.TYPE_LIGHT.Equals(si.Type)) 
					{
						currentOJTime += duration / 60;
					} 
					else 
					{
						currentOJTime += duration / 60;
					}
				}
			}
			List<StringWithDifferentFonts> list = new List<StringWithDifferentFonts>();
			this.SetFontsListWithHours(list, (float)(currentOJTime / 60.0f));
			lightSleepItem.infoWithUnits(CrossAttributedString.FormatMyListOfStrings(list));
			this.SetFontsListWithHours(list, (float)(currentSleepTime / 60.0f));
			deepSleepItem.infoWithUnits(CrossAttributedString.FormatMyListOfStrings(list));
			this.SetFontsListWithHours(list, (float)(currentAwakeTime / 60.0f));
			awakeForItem.infoWithUnits(CrossAttributedString.FormatMyListOfStrings(list));
		}

		/// <summary>
		/// Scrubs the time string.
		/// </summary>
		void ScrubTimeString (float frac, 
							  out string scrubTime, 
							  out float touchedTime)
		{
			float timeToScrollGraphTo = ((sleepDataCurrentDate.sleepWakeUp + sleepDataCurrentDate.sleepToBed) / 2 - 6);

			if (sleepDataCurrentDate.sleepToBed < 0 || sleepDataCurrentDate.sleepWakeUp < 0) //we didnt start tracking until we awoke
				timeToScrollGraphTo = 18;

			timeToScrollGraphTo = (float)Math.Round (timeToScrollGraphTo * 2) / 2;
			touchedTime = timeToScrollGraphTo + frac * 12;
			if (touchedTime >= 24.0f) {
				touchedTime = touchedTime - 24;
			}
			float displayTime = touchedTime;
			if (!twentyFourHourClock && displayTime >= 0f && displayTime < 1)
				displayTime = displayTime + 12;

			string amOrPm = twentyFourHourClock ? string.Empty : ((touchedTime >= 12.0f) ? "pm" : "am");
			if (!twentyFourHourClock && displayTime >= 13) {
				displayTime = displayTime - 12;
			}
			else if (!twentyFourHourClock && displayTime >= 0 && displayTime < 1){
				displayTime = displayTime + 12;
			}

			int num = (int)(displayTime * 60.0f);

			scrubTime = string.Format ("{0:D1}:{1:D2} {2}", num / 60, num % 60, amOrPm);
		}
	}
}
