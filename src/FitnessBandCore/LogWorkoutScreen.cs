// Fragment for manually logging a workout, opened by StepsDashboardScreen's centre button. The user
// picks what they did (the web's activity types, ActivityTypePickerDialog), when they started
// (DateTimePickerDialog) and how long it took (WorkoutDurationPickerDialog); the calories follow from
// the activity's calorie rate (per minute). The check mark saves it as a WorkoutItem in the database,
// sends it to the web with the other unsynced workouts and refreshes the dashboards.
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using bellalio;
using FitnessBandAndroid;
using Vernacular;

namespace FitnessBandCore
{
	/// <summary>
	/// Keeps the chosen activity type, start time and duration in fields. Each picker writes its
	/// own fields and calls UpdateLabels, and the check mark validates and saves them.
	/// </summary>
	public class LogWorkoutScreen : FitnessBandFragment
	{
		CrossButton activityTypeButton;
		CrossButton startTimeButton;
		CrossButton durationButton;
		TextView calsBurnedLabel;

		/// <summary>
		/// Null until the activity types load from the web. While it is null, the type button
		/// retries the load instead of opening a picker.
		/// </summary>
		List<PossibleActivitiesResponse> activityTypes;
		PossibleActivitiesResponse activityType;
		DateTime startTime;
		/// <summary>
		/// The duration is held as hours plus minutes, and DurationMinutes combines them.
		/// </summary>
		int durationHours;
		int durationMinutes;

		public LogWorkoutScreen () : base ()
		{
		}

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			// Needed for OnCreateOptionsMenu to be called and add the check mark.
			HasOptionsMenu = true;
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate (Resource.Layout.LogWorkoutScreen, container, false);
		}

		public override void OnViewCreated (View view, Bundle savedInstanceState)
		{
			activityTypeButton = view.FindViewById<Button> (Resource.Id.activityType);
			startTimeButton = view.FindViewById<Button> (Resource.Id.startTime);
			durationButton = view.FindViewById<Button> (Resource.Id.duration);
			calsBurnedLabel = view.FindViewById<TextView> (Resource.Id.calsBurned);

			base.OnViewCreated (view, savedInstanceState);
		}

		public override void OnCreateOptionsMenu (IMenu menu, MenuInflater inflater)
		{
			inflater.Inflate (Resource.Menu.CheckmarkMenu, menu);
		}

		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			if (item.ItemId == Resource.Id.checkmark) {
				OnCheckMarkClicked ();
			}
			// The base handler runs for every item, the check mark included.
			return base.OnOptionsItemSelected (item);
		}

		protected override void OnLoad ()
		{
			base.OnLoad ();

			SetProximaTitleView (Catalog.GetString ("LOG WORKOUT"));

			durationHours = 0;
			durationMinutes = 30;
			var now = DateTime.Now;
			// Defaults to a 30-minute workout ending at the current minute. At 14:37:52, for
			// example, the seconds are dropped and the start becomes 14:07.
			startTime = new DateTime (now.Year, now.Month, now.Day, now.Hour, now.Minute, 0, DateTimeKind.Local).AddMinutes (-durationMinutes);

			activityTypeButton.OnClick += OnActivityTypeClicked;
			startTimeButton.OnClick += OnStartTimeClicked;
			durationButton.OnClick += OnDurationClicked;

			UpdateLabels ();
			// The labels are set first with the placeholder type, then set again once the types
			// arrive.
			LoadActivityTypes ();
		}

		async void LoadActivityTypes ()
		{
			try {
				var types = await APIRequest.GetPossibleActivitiesWithTimeout ();
				if (types == null || types.Count == 0) {
					Alert (Catalog.GetString ("Unable to load the workout types. Please check your internet connection."), false);
					return;
				}
				activityTypes = types;
				// A type the user has already picked is kept on reload. Otherwise the first type
				// becomes the default.
				if (activityType == null)
					activityType = types [0];
				// UpdateLabels is posted to the main thread because it writes to views.
				RunOnMainThread (UpdateLabels);
			} catch (TimeoutException) {
				Alert (Catalog.GetString ("Unable to load the workout types. Please check your internet connection."), false);
			}
		}

		void OnActivityTypeClicked (object sender, EventArgs e)
		{
			if (activityTypes == null) {
				LoadActivityTypes ();
				return;
			}

			// The picker opens on the current type, and a null choice leaves that type unchanged.
			var provider = new ActivityTypePickerProvider (activityTypes) { InitialType = activityType };
			var picker = new ActivityTypePickerDialog (provider, type => {
				if (type == null)
					return;
				activityType = type;
				UpdateLabels ();
			});
			// The picker is shown only while the activity exists and is not finishing.
			if (Activity != null && !Activity.IsFinishing)
				picker.Show (Activity.FragmentManager, null);
		}

		void OnStartTimeClicked (object sender, EventArgs e)
		{
			var picker = new DateTimePickerDialog (startTime, (s, date) => {
				// A date later than now is clamped to now.
				startTime = date > DateTime.Now ? DateTime.Now : date;
				UpdateLabels ();
			}, enforcePresent: true);
			if (Activity != null && !Activity.IsFinishing)
				picker.Show (Activity.FragmentManager, null);
		}

		void OnDurationClicked (object sender, EventArgs e)
		{
			// The move-time picker provider is reused for the duration and starts on the current
			// hours and minutes.
			var provider = new MoveTimePickerProvider { InitialHour = durationHours, InitialMinute = durationMinutes };
			var picker = new WorkoutDurationPickerDialog (provider, (hours, minutes) => {
				durationHours = hours;
				durationMinutes = minutes;
				UpdateLabels ();
			});
			if (Activity != null && !Activity.IsFinishing)
				picker.Show (Activity.FragmentManager, null);
		}

		int DurationMinutes {
			get { return durationHours * 60 + durationMinutes; }
		}

		int CaloriesBurned {
			// Calories are the activity's per-minute rate times the total minutes, rounded. For
			// example, 7.5 cal/min for 1h 30m gives 7.5 × 90 = 675.
			get { return activityType == null ? 0 : (int)Math.Round (activityType.calorieRate * DurationMinutes); }
		}

		void UpdateLabels ()
		{
			activityTypeButton.Text = activityType != null ? activityType.name : Catalog.GetString ("What did you do?");
			startTimeButton.Text = StringUtils.MonthDayTimeFormat (startTime);
			durationButton.Text = Catalog.Format ("{0}h {1}m", durationHours, durationMinutes);
			calsBurnedLabel.Text = Catalog.Format ("{0} {1}", StringUtils.FormatInt (CaloriesBurned), Catalog.GetString ("cal", "calories abbreviation"));
		}

		void OnCheckMarkClicked ()
		{
			// The end time is worked out before the checks because the future and overlap checks
			// both use it.
			var endTime = startTime.AddMinutes (DurationMinutes);

			// The checks run in order and only the first failure is shown: no type, zero duration,
			// an end after now, then an overlap with a recorded workout.
			if (activityType == null) {
				Alert (Catalog.GetString ("Please choose what you did."), false);
			} else if (DurationMinutes <= 0) {
				Alert (Catalog.GetString ("Please enter how long your workout lasted."), false);
			} else if (endTime > DateTime.Now) {
				Alert (Catalog.GetString ("Cannot log a workout in the future."), false);
			} else if (SyncingLayer.Instance.WorkoutExists (startTime, endTime)) {
				Alert (Catalog.GetString ("A workout has already been recorded during this time."), false);
			} else {
				var workout = new WorkoutItem ();
				workout.UserId = BusinessLayer.UserSession.UserId;
				workout.Title = activityType.name;
				// Times are stored as Unix time and the duration in seconds, so 90 minutes becomes
				// 5400.
				workout.StartTime = DateTimeUtils.DateTimeToUnixTime (startTime);
				workout.EndTime = DateTimeUtils.DateTimeToUnixTime (endTime);
				workout.Duration = DurationMinutes * 60;
				workout.CaloriesBurned = CaloriesBurned;
				// SyncedToWeb false and FromBand false mark the workout as an unsynced entry made
				// in the app.
				workout.SyncedToWeb = false;
				workout.FromBand = false;

				// save to the db, then send it to the web with the other unsynced workouts
				SyncingLayer.Instance.FitnessBandDataManager.SaveWorkoutItem (workout);
				SyncingLayer.Instance.SyncUnsyncedWorkoutsToWeb ();

				// refresh the cache and the UI across all fragments
				MessageManager.SendMessage ("REFRESH_DATA_CACHE", startTime);
				MessageManager.SendMessage ("UPDATE_VIEW_DATA", null);

				Alert (Catalog.GetString ("Workout has been logged"), false);

				// After the confirmation alert, the screen closes itself by popping the back
				// stack.
				Activity.SupportFragmentManager.PopBackStack ();
			}
		}
	}
}
