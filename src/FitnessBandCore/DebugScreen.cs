// The "Debug" item of the Settings debug list (SettingsScreenModel opens it as a fragment). Its
// buttons (layout DebugScreen) print into txtText today's figures as ChartDataManager hands them to
// the dashboards: daily and hourly steps, calories out, sleep and distance, calories in; and, from
// the database, today's calories burned by type and today's workouts. DatabaseDebugScreen shows
// the raw rows instead.
namespace FitnessBandCore
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using Android.OS;
	using Android.Views;
	using Android.Widget;
	using FitnessBandAndroid;
	using bellalio;

	public class DebugScreen : FitnessBandFragment
	{
		/// <summary>
		/// Shared output field; every button overwrites its whole text with the latest result.
		/// </summary>
		private TextView txtText;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.DebugScreen, null);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			txtText = view.FindViewById<TextView>(Resource.Id.txtText);

			// Each daily and hourly button passes its ChartDataManager key, and that key is also
			// printed as the heading of the output.
			AddButton(view, Resource.Id.btnDailySteps, () => Daily(ChartDataManager.STEPS));
			AddButton(view, Resource.Id.btnDailyCalsOut, () => Daily(ChartDataManager.CALORIES_BURNED));
			AddButton(view, Resource.Id.btnDailySleep, () => Daily(ChartDataManager.SLEEP));
			AddButton(view, Resource.Id.btnDailyDistance, () => Daily(ChartDataManager.DISTANCE));
			AddButton(view, Resource.Id.btnDailyCalsIn, () => Daily(ChartDataManager.CALORIES_CONSUMED));
			AddButton(view, Resource.Id.btnCalsBreakdown, CalsBreakdown);
			AddButton(view, Resource.Id.btnHourlySteps, () => Hourly(ChartDataManager.STEPS));
			AddButton(view, Resource.Id.btnHourlyCalsOut, () => Hourly(ChartDataManager.CALORIES_BURNED));
			AddButton(view, Resource.Id.btnHourlySleep, () => Hourly(ChartDataManager.SLEEP));
			AddButton(view, Resource.Id.btnHourlyDistance, () => Hourly(ChartDataManager.DISTANCE));
			AddButton(view, Resource.Id.btnWorkout, Workouts);
		}

		/// <summary>
		/// Looks up the button by its id and runs the given action on each click.
		/// </summary>
		private void AddButton(View view, int id, Action action)
		{
			Button button = view.FindViewById<Button>(id);
			button.Click += (sender, e) => action();
		}

		private void Daily(string itemType)
		{
			// Takes the total for the day that contains the current moment, then prints the key,
			// the long date and the value.
			float value = ChartDataManager.GetValueForDayWithDailyTotal(DateTime.Now, itemType);
			txtText.Text = string.Format("{0} {1}: {2}", itemType, DateTime.Now.ToString("D"), value);
		}

		private void Hourly(string itemType)
		{
			// The list index is printed as the hour; for example, index 7 with value 120 prints
			// the line "07:00  120".
			List<float> values = ChartDataManager.GetValueForHour(DateTime.Now, itemType);
			StringBuilder text = new StringBuilder(itemType + " " + DateTime.Now.ToString("D") + "\n");
			for (int hour = 0; hour < values.Count; hour++)
				text.AppendFormat("{0:00}:00  {1}\n", hour, values[hour]);
			txtText.Text = text.ToString();
		}

		private void CalsBreakdown()
		{
			// When no user is signed in, the method returns and the earlier text stays on screen.
			if (!SyncingLayer.Instance.IsAuthenticated())
				return;
			// The range runs from local midnight today to the next midnight.
			DateTime startTime = DateTime.Today;
			IList<CalorieBurnedItem> items = SyncingLayer.Instance.FitnessBandDataManager.GetCalorieBurnedItems(SyncingLayer.Instance.UserSession.UserId, startTime, startTime.AddDays(1));
			StringBuilder text = new StringBuilder("CALORIES_BURNED " + startTime.ToString("D") + "\n");
			// Calories are summed per BurnType and then over all items; for example, two types
			// with 100 and 50 each get a line, followed by "total: 150".
			foreach (var burnType in items.GroupBy(x => x.BurnType))
				text.AppendFormat("{0}: {1}\n", burnType.Key, burnType.Sum(x => x.Calories));
			text.AppendFormat("total: {0}", items.Sum(x => x.Calories));
			txtText.Text = text.ToString();
		}

		private void Workouts()
		{
			if (!SyncingLayer.Instance.IsAuthenticated())
				return;
			DateTime startTime = DateTime.Today;
			IList<WorkoutItem> items = SyncingLayer.Instance.FitnessBandDataManager.GetWorkoutItems(SyncingLayer.Instance.UserSession.UserId, startTime, startTime.AddDays(1), false);
			StringBuilder text = new StringBuilder("WORKOUTS " + startTime.ToString("D") + ": " + items.Count + "\n");
			foreach (var item in items)
				text.AppendFormat("{0}  {1} s  {2} cal  {3} m  {4} steps\n", item.StartTime.UnixTimeToDateTime().ToLocalTime().ToString("t"), item.Duration, item.CaloriesBurned, item.Meters, item.Steps);
			txtText.Text = text.ToString();
		}
	}
}
