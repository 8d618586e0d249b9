/*
 * A dialog fragment that lets the user pick a date and a time and passes the combined DateTime to
 * a handler supplied by the caller. The constructor stores the starting value and the callback,
 * and OnViewCreated fills the DatePicker and TimePicker from them, optionally capping the date at
 * the present. The Set button merges the picked date with the hour and minute tracked from
 * TimeChanged events, drops seconds, calls the handler and dismisses. An instance made through the
 * empty constructor has no callback and dismisses itself on resume.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Math = System.Math;

using Catalog = Vernacular.Catalog;

namespace FitnessBandAndroid
{
	public class DateTimePickerDialog : DialogFragment
	{
		private DateTime Date;
		private EventHandler<DateTime> Callback;

		public DatePicker DatePicker;
		public TimePicker TimePicker;
		/// <summary>
		/// Hour and minute last picked, taken from TimeChanged events rather than read from the
		/// TimePicker on Set; they start from the initial date.
		/// </summary>
		int Hour, Minute;
		bool EnforceNoFuture;

		public DateTimePickerDialog ()
		{
		}

		public DateTimePickerDialog (DateTime initialDate, EventHandler<DateTime> callback, bool enforcePresent = false)
		{
			Date = initialDate;
			Hour = Date.Hour;
			Minute = Date.Minute;

			Callback = callback;

			EnforceNoFuture = enforcePresent;
		}

		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			var dialog = new Dialog(Activity);
			dialog.Window.RequestFeature(WindowFeatures.NoTitle);
			dialog.SetContentView(Resource.Layout.DatePicker);

			return dialog;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.DatePicker, container);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			DatePicker = view.FindViewById<DatePicker>(Resource.Id.date_picker_date_input);
			DatePicker.DateTime = Date;

			// Only allow dates up to now. Cannot log sleep in the future.
			if (EnforceNoFuture)
			{
				// Caps the calendar at the current moment, in milliseconds since the epoch. The
				// time picker has no such limit, so a later time on today can still be chosen.
				DatePicker.MaxDate = Java.Lang.JavaSystem.CurrentTimeMillis();
			}

			TimePicker = view.FindViewById<TimePicker>(Resource.Id.date_picker_time_input);
			TimePicker.CurrentHour = new Java.Lang.Integer(Date.Hour);
			TimePicker.CurrentMinute = new Java.Lang.Integer(Date.Minute);
			TimePicker.TimeChanged += OnTimeChanged;

			Button CancelButton = view.FindViewById<Button>(Resource.Id.date_picker_button_cancel);
			CancelButton.Text = Catalog.GetString("Cancel");
			CancelButton.Click += OnCancelClick;

			Button SetButton = view.FindViewById<Button>(Resource.Id.date_picker_button_set);
			SetButton.Text = Catalog.GetString("Set");
			SetButton.Click += OnSetClick;
		}

		public override void OnResume()
		{
			base.OnResume();
			// The parameterless constructor, which Android uses when it recreates a fragment,
			// leaves Callback null. Such an instance closes itself instead of offering a Set it
			// could not report.
			if (Callback == null)
				Dismiss ();
		}

		/// <summary>
		/// Android API 23 callback
		/// </summary>
		private void OnTimeChanged(object sender, TimePicker.TimeChangedEventArgs e)
		{
			this.Hour = e.HourOfDay;
			this.Minute = e.Minute;
		}

		private void OnCancelClick(object sender, EventArgs e)
		{
			Dismiss ();
		}

		private void OnSetClick(object sender, EventArgs e)
		{
			var date = DatePicker.DateTime;
			// For example, the picked day with Hour 23 and Minute 15 gives 23:15:00 on that day;
			// seconds are always zero and no DateTimeKind is set.
			Date = new DateTime(date.Year, date.Month, date.Day, Hour, Minute, 0);
			// The handler runs before Dismiss, and the sender is this dialog, so the handler can
			// still reach TimePicker.
			Callback (this, Date);
			Dismiss ();
		}
	}
}
