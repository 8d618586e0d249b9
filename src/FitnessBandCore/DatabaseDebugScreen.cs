/*
 * Debug screen that lists the signed-in user's stored fitness records as a scrollable table, most
 * kinds filtered to one chosen day. A button opens a date picker whose callback updates
 * CurrentDate. Each data button clears contentArea, asks the data manager for that day's records
 * of one kind, and appends a header row plus one row per record. Rows are horizontal LinearLayouts
 * of fixed-width labels, striped white and grey. The Totals button instead sums four record kinds
 * for the day into one row, and a single touch listener drives both scroll views so wide rows can
 * be panned in two directions.
 */
namespace FitnessBandCore
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Android.App;
	using Android.Content;
	using Android.OS;
	using Android.Util;
	using Android.Views;
	using Android.Widget;
	using FitnessBandAndroid;
	using bellalio;
	using AlertDialog = Android.App.AlertDialog;
	using IOnDateSetListener = Android.App.DatePickerDialog.IOnDateSetListener;

	/// <summary>
	/// Fragment that is both the date picker's listener and the vertical scroll view's touch
	/// listener. OnViewCreated must have run before any button handler or OnTouch, since those use
	/// the fields it fills.
	/// </summary>
	public class DatabaseDebugScreen : FitnessBandFragment, IOnDateSetListener, View.IOnTouchListener
	{
		/// <summary>
		/// Built once per created view and reused every time the picker opens; its date is
		/// refreshed from CurrentDate just before each Show.
		/// </summary>
		private DatePickerDialogFragment dateFragment;
		/// <summary>
		/// Container that receives every table row; each listing clears it first, so only one table
		/// is shown at a time.
		/// </summary>
		private LinearLayout contentArea;
		private Button btnDate;
		private ScrollView verticalScrollView;
		private HorizontalScrollView horizontalScrollView;
		/// <summary>
		/// Selected day; only its year, month and day reach the queries, the time of day is dropped
		/// when the window is built. Until OnLoad or OnDateSet assigns it, it holds DateTime's
		/// default value.
		/// </summary>
		private DateTime CurrentDate;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Inflates without a parent, so the layout's root layout parameters are not resolved
			// against container.
			return inflater.Inflate(Resource.Layout.DatabaseDebugScreen, null);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			// The fragment gets this screen as its listener, so a confirmed date comes back
			// through OnDateSet.
			this.dateFragment = new DatePickerDialogFragment(
				this.Activity,
				DateTime.Now,
				this);
			
			contentArea = view.FindViewById<LinearLayout>(Resource.Id.contentArea);
			verticalScrollView = view.FindViewById<ScrollView>(Resource.Id.myScrollViewVertical);
			horizontalScrollView = view.FindViewById<HorizontalScrollView>(Resource.Id.myScrollViewHorizontal);
			// Only the vertical scroll view gets the listener; OnTouch passes each event on to the
			// horizontal one as well.
			verticalScrollView.SetOnTouchListener(this);
			btnDate = view.FindViewById<Button>(Resource.Id.btnDate);
			// Shows CurrentDate in long date format; if OnLoad has not set it yet, this is the
			// default DateTime.
			btnDate.Text = CurrentDate.ToString("D");
			btnDate.Click += (sender, e) => {
				// Copying the current selection first makes the picker open on the day already
				// shown rather than the day the fragment was built with. The IsFinishing check
				// keeps the dialog off an activity that is being torn down.
				this.dateFragment.date = this.CurrentDate;
				if (this.Activity != null && !((Activity) this.Activity).IsFinishing)
			        this.dateFragment.Show(this.FragmentManager, null);
			};

			// Each data button runs a full reload for one record kind; a date change does not
			// refresh the table until a button is pressed again.
			Button btnDailySteps = view.FindViewById<Button>(Resource.Id.btnDailySteps);
			btnDailySteps.Click += (sender, e) => {
				DailySteps();
			};

			Button btnDailyCalsOut = view.FindViewById<Button>(Resource.Id.btnDailyCalsOut);
			btnDailyCalsOut.Click += (sender, e) => {
				DailyCalsOut();
			};

			Button btnDailySleep = view.FindViewById<Button>(Resource.Id.btnDailySleep);
			btnDailySleep.Click += (sender, e) => {
				DailySleep();
			};

			Button btnDailyDist = view.FindViewById<Button>(Resource.Id.btnDailyDist);
			btnDailyDist.Click += (sender, e) => {
				DailyDist();
			};

			Button btnDailyCalsIn = view.FindViewById<Button>(Resource.Id.btnDailyCalsIn);
			btnDailyCalsIn.Click += (sender, e) => {
				DailyCalsIn();
			};

			Button btnWorkouts = view.FindViewById<Button>(Resource.Id.btnWorkouts);
			btnWorkouts.Click += (sender, e) => {
				Workouts();
			};

			// Totals does not go through RetrieveItemsAndAddToContent; it builds its own summary
			// row.
			Button btnTotals = view.FindViewById<Button>(Resource.Id.btnTotals);
			btnTotals.Click += (sender, e) => {
				Totals();
			};

			Button btnNotifications = view.FindViewById<Button>(Resource.Id.btnNotifications);
			btnNotifications.Click += (sender, e) =>
			{
				Notifications();
			};

			Button btnHeartRates = view.FindViewById<Button>(Resource.Id.btnHeartRates);
			btnHeartRates.Click += (sender, e) =>
			{
				HeartRates();
			};
		}

		/// <summary>
		/// Because this listener returns true, the framework skips the vertical scroll view's own
		/// touch handling, so it is called here directly. The same event is then dispatched to the
		/// horizontal scroll view, letting one gesture move the table both ways.
		/// </summary>
		public bool OnTouch(View v, MotionEvent e)
		{
			verticalScrollView.OnTouchEvent(e);
			horizontalScrollView.DispatchTouchEvent(e);
			return true;
		}

		public void RemoveCurrentContent()
		{
			// Clears every row before a new listing so tables of different kinds never mix.
			contentArea.RemoveAllViews();
		}

		public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
		{
			// DatePicker reports months from zero: a picker set to March gives monthOfYear 2,
			// which becomes month 3 here. Only the label changes; the table keeps its old content
			// until a data button is pressed.
			CurrentDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
			btnDate.Text = CurrentDate.ToString("D");
		}

		/// <summary>
		/// Makes one fixed-width table cell. width is in density-independent pixels and converted
		/// to physical pixels, so on a screen with density 2.0 a width of 50 becomes 100 pixels;
		/// the 10-pixel side padding is not scaled.
		/// </summary>
		private TextView CreateLabel(int width, string text)
		{
			TextView tv = new TextView(Activity);
			tv.Text = text;
			// A transparent cell lets the row background chosen in LinearLayoutWithTextViews show
			// through, which is what makes the striping visible.
			tv.SetBackgroundResource(Android.Resource.Color.Transparent);
			tv.SetPadding(10, 0, 10, 0);
			tv.SetWidth((int) TypedValue.ApplyDimension(ComplexUnitType.Dip, width, Resources.DisplayMetrics));
			return tv;
		}

		/// <summary>
		/// Joins cells into one horizontal row in the order given, so a row builder's argument
		/// order is the column order. gray picks the grey colour resource, otherwise white.
		/// </summary>
		private LinearLayout LinearLayoutWithTextViews(bool gray, params TextView[] tvs)
		{
			LinearLayout ll = new LinearLayout(Activity);
			ll.Orientation = Orientation.Horizontal;
			ll.SetBackgroundResource(gray ? Resource.Color.grey : Android.Resource.Color.White);
			for (int i=0; i<tvs.Length; i++)
				ll.AddView(tvs[i]);
			return ll;
		}

		/// <summary>
		/// Picks a row builder by the item's runtime type. rowNum 0 makes a header row, which
		/// prints column names and ignores the item's values. Odd rows are grey and even rows
		/// white, so rows 0, 1, 2, 3 come out white, grey, white, grey. An item of any other type,
		/// including the bare object passed for an empty list, gives a single No Data label.
		/// </summary>
		private void AddItemToContentArea(object item, int rowNum)
		{
			if (item is StepItem)
				contentArea.AddView(CreateStepRow(((StepItem)item), rowNum == 0, rowNum % 2 == 0 ? false : true));
			else if (item is CalorieBurnedItem)
				contentArea.AddView(CreateCalorieBurnedRow((CalorieBurnedItem)item, rowNum == 0, rowNum % 2 == 0 ? false : true));
			else if (item is SleepItem)
				contentArea.AddView(CreateSleepRow((SleepItem)item, rowNum == 0, rowNum % 2 == 0 ? false : true));
			else if (item is DistanceItem)
				contentArea.AddView(CreateDistanceRow((DistanceItem)item, rowNum == 0, rowNum % 2 == 0 ? false : true));
			else if (item is CalorieConsumedItem)
				contentArea.AddView(CreateCalConsumedRow((CalorieConsumedItem)item, rowNum == 0, rowNum % 2 == 0 ? false : true));
			else if (item is WorkoutItem)
				contentArea.AddView(CreateWorkoutRow((WorkoutItem)item, rowNum == 0, rowNum % 2 == 0 ? false : true));
			else if (item is NotificationListItemModel)
				contentArea.AddView(CreateNotificationRow((NotificationListItemModel)item, rowNum == 0, rowNum % 2 == 0 ? false : true));
			else if (item is HeartRateItem)
				contentArea.AddView(CreateHeartRateRow((HeartRateItem)item, rowNum == 0, rowNum % 2 == 0 ? false : true));
			else
				contentArea.AddView(CreateLabel(100, "No Data"));
		}

		/// <summary>
		/// Step record row. In each cell the header branch prints the column name and the other
		/// branch appends the value to an empty string. Time fields appear twice: as the stored
		/// Unix value and converted to local time in the general G format. Header and data rows
		/// share the same cells and widths, which keeps the columns aligned.
		/// </summary>
		private View CreateStepRow(StepItem item, bool header, bool gray)
		{

			TextView tv1 = CreateLabel(50, header ? "id" : "" + item.Id);
			TextView tv2 = CreateLabel(50, header ? "steps" : "" + item.Steps);
			TextView tv3 = CreateLabel(90, header ? "start time" : ""+item.StartTime);
			TextView tv4 = CreateLabel(160, header ? "start date" : "" + item.StartTime.UnixTimeToDateTime().ToLocalTime().ToString("G"));
			TextView tv5 = CreateLabel(90, header ? "end time" : "" + item.EndTime);
			TextView tv6 = CreateLabel(160, header ? "end date" : "" + item.EndTime.UnixTimeToDateTime().ToLocalTime().ToString("G"));
			TextView tv7 = CreateLabel(200, header ? "user id" : "" + item.UserId);
			TextView tv8 = CreateLabel(45, header ? "to web" : "" + item.SyncedToWeb);
			TextView tv9 = CreateLabel(45, header ? "from web" : "" + item.SyncedFromWeb);
			TextView tv10 = CreateLabel(45, header ? "mixed vals" : "" + item.HasMixedValues);
			TextView tv11 = CreateLabel(45, header ? "current hour" : "" + item.IsCurrentHour);
			TextView tv12 = CreateLabel(45, header ? "to device" : "" + item.SyncedToDevice);
			TextView tv13 = CreateLabel(45, header ? "diffval" : "" + item.WebDiffValue);
			TextView tv14 = CreateLabel(45, header ? "Deleted" : "" + item.Deleted);
			TextView tv15 = CreateLabel(45, header ? "Run Steps" : "" + item.RunSteps);
			TextView tv16 = CreateLabel(45, header ? "Walk Steps" : "" + item.WalkSteps);

			return LinearLayoutWithTextViews(gray, tv1, tv2, tv3, tv4, tv5, tv6, tv7, tv8, tv9, tv10, tv11, tv12, tv13, tv14, tv15, tv16);
		}

		/// <summary>
		/// Same layout as the step row with calories and burn type in place of steps, and without
		/// the run and walk columns.
		/// </summary>
		private View CreateCalorieBurnedRow(CalorieBurnedItem item, bool header, bool gray)
		{
			TextView tv1 = CreateLabel(50, header ? "id" : "" + item.Id);
			TextView tv2 = CreateLabel(50, header ? "calories" : "" + item.Calories);
			TextView tv3 = CreateLabel(50, header ? "type" : "" + item.BurnType);
			TextView tv4 = CreateLabel(90, header ? "start time" : "" + item.StartTime);
			TextView tv5 = CreateLabel(160, header ? "start date" : "" + item.StartTime.UnixTimeToDateTime().ToLocalTime().ToString("G"));
			TextView tv6 = CreateLabel(90, header ? "end time" : "" + item.EndTime);
			TextView tv7 = CreateLabel(160, header ? "end date" : "" + item.EndTime.UnixTimeToDateTime().ToLocalTime().ToString("G"));
			TextView tv8 = CreateLabel(200, header ? "user id" : "" + item.UserId);
			TextView tv9 = CreateLabel(45, header ? "to web" : "" + item.SyncedToWeb);
			TextView tv10 = CreateLabel(45, header ? "from web" : "" + item.SyncedFromWeb);
			TextView tv11 = CreateLabel(45, header ? "mixed vals" : "" + item.HasMixedValues);
			TextView tv12 = CreateLabel(45, header ? "current hour" : "" + item.IsCurrentHour);
			TextView tv13 = CreateLabel(45, header ? "ToDevice" : "" + item.SyncedToDevice);
			TextView tv14 = CreateLabel(45, header ? "DiffValue" : "" + item.WebDiffValue);
			TextView tv15 = CreateLabel(45, header ? "Deleted" : "" + item.Deleted);
			return LinearLayoutWithTextViews(gray, tv1, tv2, tv3, tv4, tv5, tv6, tv7, tv8, tv9, tv10, tv11, tv12, tv13, tv14, tv15);
		}

		/// <summary>
		/// Heart rate row; it has no current hour or diff value column, so its column count differs
		/// from the step and distance rows.
		/// </summary>
		private View CreateHeartRateRow(HeartRateItem item, bool header, bool gray)
		{
			TextView tv1 = CreateLabel(50, header ? "id" : "" + item.Id);
			TextView tv2 = CreateLabel(50, header ? "bpm" : "" + item.HeartRateBpm);
			TextView tv3 = CreateLabel(90, header ? "start time" : "" + item.StartTime);
			TextView tv4 = CreateLabel(160, header ? "start date" : "" + item.StartTime.UnixTimeToDateTime().ToLocalTime().ToString("G"));
			TextView tv6 = CreateLabel(90, header ? "end time" : "" + item.EndTime);
			TextView tv7 = CreateLabel(160, header ? "end date" : "" + item.EndTime.UnixTimeToDateTime().ToLocalTime().ToString("G"));
			TextView tv8 = CreateLabel(200, header ? "user id" : "" + item.UserId);
			TextView tv9 = CreateLabel(45, header ? "to web" : "" + item.SyncedToWeb);
			TextView tv10 = CreateLabel(45, header ? "from web" : "" + item.SyncedFromWeb);
			TextView tv11 = CreateLabel(45, header ? "mixed vals" : "" + item.HasMixedValues);
			TextView tv12 = CreateLabel(45, header ? "ToDevice" : "" + item.SyncedToDevice);
			TextView tv13 = CreateLabel(45, header ? "Deleted" : "" + item.Deleted);
			return LinearLayoutWithTextViews(gray, tv1, tv2, tv3, tv4, tv6, tv7, tv8, tv9, tv10, tv11, tv12, tv13);
		}

		/// <summary>
		/// Sleep row with eleven cells and no device, diff value or deleted columns.
		/// </summary>
		private View CreateSleepRow(SleepItem item, bool header, bool gray)
		{
			TextView tv1 = CreateLabel(50, header ? "id" : "" + item.Id);
			TextView tv2 = CreateLabel(50, header ? "type" : "" + item.GetType());
			TextView tv3 = CreateLabel(90, header ? "start time" : "" + item.StartTime);
			TextView tv4 = CreateLabel(160, header ? "start date" : "" + item.StartTime.UnixTimeToDateTime().ToLocalTime().ToString("G"));
			TextView tv5 = CreateLabel(90, header ? "end time" : "" + item.EndTime);
			TextView tv6 = CreateLabel(160, header ? "end date" : "" + item.EndTime.UnixTimeToDateTime().ToLocalTime().ToString("G"));
			TextView tv7 = CreateLabel(200, header ? "user id" : "" + item.UserId);
			TextView tv8 = CreateLabel(45, header ? "to web" : "" + item.SyncedToWeb);
			TextView tv9 = CreateLabel(45, header ? "from web" : "" + item.SyncedFromWeb);
			TextView tv10 = CreateLabel(45, header ? "mixed vals" : "" + item.HasMixedValues);
			TextView tv11 = CreateLabel(45, header ? "current hour" : "" + item.IsCurrentHour);
			return LinearLayoutWithTextViews(gray, tv1, tv2, tv3, tv4, tv5, tv6, tv7, tv8, tv9, tv10, tv11);
		}

		/// <summary>
		/// Distance row, parallel to the step row column for column, with meters in place of steps.
		/// </summary>
		private View CreateDistanceRow(DistanceItem item, bool header, bool gray)
		{
			TextView tv1 = CreateLabel(50, header ? "id" : "" + item.Id);
			TextView tv2 = CreateLabel(50, header ? "meters" : "" + item.Meters);
			TextView tv3 = CreateLabel(90, header ? "start time" : ""+item.StartTime);
			TextView tv4 = CreateLabel(160, header ? "start date" : "" + item.StartTime.UnixTimeToDateTime().ToLocalTime().ToString("G"));
			TextView tv5 = CreateLabel(90, header ? "end time" : "" + item.EndTime);
			TextView tv6 = CreateLabel(160, header ? "end date" : "" + item.EndTime.UnixTimeToDateTime().ToLocalTime().ToString("G"));
			TextView tv7 = CreateLabel(200, header ? "user id" : "" + item.UserId);
			TextView tv8 = CreateLabel(45, header ? "to web" : "" + item.SyncedToWeb);
			TextView tv9 = CreateLabel(45, header ? "from web" : "" + item.SyncedFromWeb);
			TextView tv10 = CreateLabel(45, header ? "mixed vals" : "" + item.HasMixedValues);
			TextView tv11 = CreateLabel(45, header ? "current hour" : "" + item.IsCurrentHour);
			TextView tv12 = CreateLabel(45, header ? "ToDevice" : "" + item.SyncedToDevice);
			TextView tv13 = CreateLabel(45, header ? "DiffValue" : "" + item.WebDiffValue);
			TextView tv14 = CreateLabel(45, header ? "Deleted" : "" + item.Deleted);
			TextView tv15 = CreateLabel(45, header ? "Meters Ran" : "" + item.RunMeters);
			TextView tv16 = CreateLabel(45, header ? "Meters Walked" : "" + item.WalkMeters);


			return LinearLayoutWithTextViews(gray, tv1, tv2, tv3, tv4, tv5, tv6, tv7, tv8, tv9, tv10, tv11, tv12, tv13, tv14, tv15, tv16);
		}

		private View CreateCalConsumedRow(CalorieConsumedItem item, bool header, bool gray)
		{
			TextView tv1 = CreateLabel(50, header ? "id" : "" + item.Id);
			TextView tv2 = CreateLabel(50, header ? "calories" : "" + item.Calories);
			// Calorie intake records carry a single Time rather than a start and end, so they get
			// one raw and converted pair.
			TextView tv3 = CreateLabel(90, header ? "time" : "" + item.Time);
			TextView tv4 = CreateLabel(160, header ? "date" : "" + item.Time.UnixTimeToDateTime().ToLocalTime().ToString("G"));
			TextView tv6 = CreateLabel(200, header ? "user id" : "" +item.UserId);
			TextView tv7 = CreateLabel(45, header ? "to web" : "" + item.SyncedToWeb);
			TextView tv8 = CreateLabel(45, header ? "from web" : "" + item.SyncedFromWeb);
			TextView tv9 = CreateLabel(45, header ? "mixed vals" : "" + item.HasMixedValues);
			TextView tv10 = CreateLabel(45, header ? "ToDevice" : "" + item.SyncedToDevice);
			TextView tv11 = CreateLabel(45, header ? "Deleted" : "" + item.Deleted);
			// A missing UniqueId is shown as the word Null rather than an empty cell.
			TextView tv12 = CreateLabel(200, header ? "UniqueId" : item.UniqueId == null ? "Null" : item.UniqueId);
			return LinearLayoutWithTextViews(gray, tv1, tv2, tv3, tv4, tv6, tv7, tv8, tv9, tv10, tv11, tv12);
		}

		/// <summary>
		/// Workout rows show start and end only as converted local dates, without the raw Unix
		/// values the other tables show.
		/// </summary>
		private View CreateWorkoutRow(WorkoutItem item, bool header, bool gray)
		{
			TextView tv1 = CreateLabel(50, header ? "id" : "" + item.Id);
			TextView tv2 = CreateLabel(160, header ? "start" : "" + item.StartTime.UnixTimeToDateTime().ToLocalTime().ToString("G"));
			TextView tv4 = CreateLabel(160, header ? "end" : "" + item.EndTime.UnixTimeToDateTime().ToLocalTime().ToString("G"));
			TextView tv5 = CreateLabel(60, header ? "avg k/h" : "" + item.AverageSpeedKph);
			TextView tv6 = CreateLabel(60, header ? "max k/h" : "" + item.MaxSpeedKph);
			TextView tv7 = CreateLabel(65, header ? "cals out" : "" + item.CaloriesBurned);
			TextView tv8 = CreateLabel(65, header ? "duration" : "" + item.Duration);
			TextView tv9 = CreateLabel(60, header ? "meters" : "" + item.Meters);
			TextView tv10 = CreateLabel(90, header ? "rest duration" : "" + item.RestDuration);
			TextView tv11 = CreateLabel(50, header ? "# rests" : "" + item.TimesRested);
			TextView tv12 = CreateLabel(50, header ? "steps" : "" + item.Steps);
			TextView tv13 = CreateLabel(45, header ? "to web" : "" + item.SyncedToWeb);
			TextView tv14 = CreateLabel(200, header ? "user id" : "" + item.UserId);
			TextView tv15 = CreateLabel(200, header ? "Web id" : "" + item.WebWorkoutId);
			
			return LinearLayoutWithTextViews(gray, tv1, tv2, tv4, tv5, tv6, tv7, tv8, tv9, tv10, tv11, tv12, tv13, tv14, tv15);
		}


		/// <summary>
		/// Notification row; TimeStamp and the two flags are printed with ToString rather than
		/// through Unix conversion.
		/// </summary>
		private View CreateNotificationRow(NotificationListItemModel item, bool header, bool gray)
		{
			TextView tv1 = CreateLabel(50, header ? "Id" : "" + item.Id);
			TextView tv2 = CreateLabel(200, header ? "WebId" : "" + item.WebId);
			TextView tv3 = CreateLabel(80, header ? "HasBeenViewed" : item.HasBeenViewed.ToString());
			TextView tv4 = CreateLabel(220, header ? "IconResouce" : "" + item.IconResource);
			TextView tv5 = CreateLabel(400, header ? "Msg" : "" + item.Msg);
			TextView tv6 = CreateLabel(180, header ? "TimeStamp" : "" + item.TimeStamp.ToString());
			TextView tv8 = CreateLabel(120, header ? "Title" : "" + item.Title);
			TextView tv9 = CreateLabel(80, header ? "IsDeleted" : item.IsDeleted.ToString());
			TextView tv11 = CreateLabel(200, header ? "WorkoutId" : "" + item.WorkoutId);
			TextView tv12 = CreateLabel(80, header ? "Steps" : "" + item.Steps);
			
			return LinearLayoutWithTextViews(gray, tv1, tv2, tv3, tv4, tv5, tv6, tv8, tv9, tv11, tv12);
		}

		/// <summary>
		/// Writes a header row, whose zero arguments are never shown because header is true,
		/// followed by one grey data row.
		/// </summary>
		private void AddTotalsToContentArea(DateTime date, int steps, int dist, int calsBurned, int calsConsumed)
		{
			contentArea.AddView(CreateTotalsRow(date, 0, 0, 0, 0, true, false));
			contentArea.AddView(CreateTotalsRow(date, steps, dist, calsBurned, calsConsumed, false, true));
		}

		/// <summary>
		/// date is printed in long date format; dist is whatever total the caller summed, which
		/// Totals builds from meters.
		/// </summary>
		private View CreateTotalsRow(DateTime date, int steps, int dist, int calsBurned, int calsConsumed, bool header, bool gray)
		{
			TextView tv1 = CreateLabel(160, header ? "date" : "" + date.ToString("D"));
			TextView tv2 = CreateLabel(50, header ? "steps" : "" + steps);
			TextView tv3 = CreateLabel(60, header ? "distance" : "" + dist);
			TextView tv4 = CreateLabel(65, header ? "cals out" : "" + calsBurned);
			TextView tv5 = CreateLabel(65, header ? "cals in" : "" + calsConsumed);

			return LinearLayoutWithTextViews(gray, tv1, tv2, tv3, tv4, tv5);
		}

		/// <summary>
		/// Called when [load].
		/// </summary>
		protected override void OnLoad()
		{
			base.OnLoad();
			// Starts the screen on today; the time part is ignored once a query window is built.
			this.CurrentDate = DateTime.Now;
			
		}

		/// <summary>
		/// Selects which record kind a listing fetches.
		/// </summary>
		private enum ItemType
		{
			Steps,
			CalsBurned,
			Sleep,
			Dist,
			CalsConsumed,
			Workout,
			Totals,
			Notifications,
			HeartRates,
		}

		/// <summary>
		/// Clears the table, then fills it for one kind. A null list, which GetItemList returns
		/// when no user is signed in, leaves the area empty; an empty list gives a No Data label.
		/// </summary>
		private void RetrieveItemsAndAddToContent(ItemType type)
		{
			RemoveCurrentContent();
			var items = GetItemList (type);
            if (items != null) {
                if (items.Count == 0) {
                    AddItemToContentArea(new object(), 0); // Create empty row
                } else {
                    // Runs Count + 1 times because row 0 is the header, built from items[0] only
                    // for its type, and row i then shows items[i - 1]. With three items the rows
                    // are header, items[0], items[1], items[2].
                    for (int i = 0; i < items.Count + 1; i++)
                        AddItemToContentArea(i == 0 ? items[0] : items[i - 1], i);
                }
            }
		}

		private IList GetItemList(ItemType type)
		{
			// The session is read before the check but only used once authentication has passed.
			UserSession userSession = SyncingLayer.Instance.UserSession;
			if (!SyncingLayer.Instance.IsAuthenticated())
				return null;
			// The query window is one whole local day: a CurrentDate at 14:30 gives a start at
			// 00:00 of that day and an end 24 hours later.
			DateTime startTime = new DateTime(CurrentDate.Year, CurrentDate.Month, CurrentDate.Day, 0, 0, 0);
			DateTime endTime = startTime.AddDays(1);
			
			// Each result is cast to the non-generic IList so one loop can walk any kind; the cast
			// throws InvalidCastException if the returned collection does not implement it.
			switch (type) {
			case ItemType.Steps:
				return (IList)SyncingLayer.Instance.FitnessBandDataManager.GetStepItems(userSession.UserId, startTime, endTime);
			case ItemType.CalsBurned:
				return (IList)SyncingLayer.Instance.FitnessBandDataManager.GetCalorieBurnedItems(userSession.UserId, startTime, endTime);
			case ItemType.Sleep:
				return (IList)SyncingLayer.Instance.FitnessBandDataManager.GetSleepItems(userSession.UserId, startTime, endTime);
			case ItemType.Dist:
				return (IList)SyncingLayer.Instance.FitnessBandDataManager.GetDistanceItems(userSession.UserId, startTime, endTime);
			case ItemType.CalsConsumed:
				return (IList)SyncingLayer.Instance.FitnessBandDataManager.GetCalorieConsumedItems(userSession.UserId, startTime, endTime);
			case ItemType.Workout:
				return (IList)SyncingLayer.Instance.FitnessBandDataManager.GetWorkoutItems(userSession.UserId, startTime, endTime, false);
			case ItemType.Totals:
				return (IList)SyncingLayer.Instance.FitnessBandDataManager.GetCalorieBurnedItems(userSession.UserId, startTime, endTime);
			case ItemType.Notifications:
				// Notifications are fetched without the user or the day window, so they do not
				// change with the selected date.
				return (IList)SyncingLayer.Instance.FitnessBandDataManager.GetNotifications();
			case ItemType.HeartRates:
				return (IList)SyncingLayer.Instance.FitnessBandDataManager.GetHeartRateItems(userSession.UserId, startTime, endTime);
			default:
				return null;
			}
		}

		/// <summary>
		/// The per-kind handlers only choose the ItemType; all fetching and drawing happens in
		/// RetrieveItemsAndAddToContent.
		/// </summary>
		private void DailySteps()
		{
			RetrieveItemsAndAddToContent(ItemType.Steps);
		}

		private void DailyCalsOut()
		{
			RetrieveItemsAndAddToContent(ItemType.CalsBurned);
		}

		private void DailySleep()
		{
			RetrieveItemsAndAddToContent(ItemType.Sleep);
		}

		private void DailyDist()
		{
			RetrieveItemsAndAddToContent(ItemType.Dist);
		}

		private void DailyCalsIn()
		{
			RetrieveItemsAndAddToContent(ItemType.CalsConsumed);
		}

		private void Workouts()
		{
			RetrieveItemsAndAddToContent(ItemType.Workout);
		}

		private void Notifications()
		{
			RetrieveItemsAndAddToContent(ItemType.Notifications);
		}

		private void HeartRates()
		{
			RetrieveItemsAndAddToContent(ItemType.HeartRates);
		}

		private void Totals()
		{
			// Clearing comes first, so with no signed-in user the area is simply left empty.
			RemoveCurrentContent();
			UserSession userSession = SyncingLayer.Instance.UserSession;
			if (SyncingLayer.Instance.IsAuthenticated())
			{
				DateTime startTime = new DateTime(CurrentDate.Year, CurrentDate.Month, CurrentDate.Day, 0, 0, 0);
				DateTime endTime = startTime.AddDays(1);
				// Four separate queries over the same day window are summed independently. An
				// empty list adds zero, so a day without records shows a row of zeros rather than
				// No Data.
				IList<StepItem> steps = SyncingLayer.Instance.FitnessBandDataManager.GetStepItems(userSession.UserId, startTime, endTime);
				IList<CalorieBurnedItem> cals = SyncingLayer.Instance.FitnessBandDataManager.GetCalorieBurnedItems(userSession.UserId, startTime, endTime);
				IList<DistanceItem> dist = SyncingLayer.Instance.FitnessBandDataManager.GetDistanceItems(userSession.UserId, startTime, endTime);
				IList<CalorieConsumedItem> calIn = SyncingLayer.Instance.FitnessBandDataManager.GetCalorieConsumedItems(userSession.UserId, startTime, endTime);
				int totalSteps = 0, totalCals = 0, totalDist = 0, totalCalsIn = 0;
				foreach (var item in steps)
					totalSteps += item.Steps;
				foreach (var item in cals)
					totalCals += item.Calories;
				foreach (var item in dist)
					totalDist += item.Meters;
				foreach (var item in calIn)
					totalCalsIn += item.Calories;
				// startTime is passed so the row shows the day that was actually queried.
				AddTotalsToContentArea(startTime, totalSteps, totalDist, totalCals, totalCalsIn);
			}
		}

		/// <summary>
		/// Dialog fragment wrapping the platform DatePickerDialog; the screen sets date before each
		/// Show so the dialog opens on that day.
		/// </summary>
		private class DatePickerDialogFragment : Android.Support.V4.App.DialogFragment
		{
			private readonly Context context;
			private readonly IOnDateSetListener listener;
			public DateTime date;

			/// <summary>
			/// Android re-creates fragments through a public parameterless constructor. An instance
			/// made this way starts on today and has no context or listener.
			/// </summary>
			public DatePickerDialogFragment()
			{
				this.date = DateTime.Now;
			}

			public DatePickerDialogFragment(Context context, DateTime date, IOnDateSetListener listener)
			{
				this.context = context;
				this.date = date;
				this.listener = listener;
			}

			public override Dialog OnCreateDialog(Bundle savedState)
			{
				// Falls back to the hosting Activity when no context was given. The month is
				// lowered by one because DatePickerDialog counts months from zero, the reverse of
				// the + 1 in OnDateSet.
				return new DatePickerDialog(context ?? Activity, listener, date.Year, date.Month - 1, date.Day);
			}
		}
	}
}
