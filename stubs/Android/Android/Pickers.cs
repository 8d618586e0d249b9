// Stand-in for Android.Widget.DatePicker and its CalendarView, and TimePicker, with the wheels a
// phone shows (NumberPickers the host's `pick` turns): the date picker holds a date (months counted
// from 0 as Android does), shows it on its day, month and year wheels, and its calendar tells
// DateChange when the date is set or a wheel is turned; the time picker holds an hour and minute,
// shows them on its hour and minute wheels (and AM/PM unless it is a 24-hour view) and tells
// TimeChanged when either changes.
using System;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public class CalendarView : FrameLayout
	{
		public CalendarView (Context context) : base (context) { }
		public CalendarView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public event EventHandler<DateChangeEventArgs> DateChange;
		internal void OnDateChange (int year, int month, int dayOfMonth) { DateChange?.Invoke (this, new DateChangeEventArgs (this, year, month, dayOfMonth)); }

		public class DateChangeEventArgs : EventArgs
		{
			public DateChangeEventArgs (CalendarView view, int year, int month, int dayOfMonth) { View = view; Year = year; Month = month; DayOfMonth = dayOfMonth; }
			public CalendarView View { get; }
			public int Year { get; }
			public int Month { get; }
			public int DayOfMonth { get; }
		}
	}

	public class DatePicker : FrameLayout
	{
		readonly NumberPicker dayWheel, monthWheel, yearWheel;
		bool showing;

		public DatePicker (Context context) : this (context, null) { }
		public DatePicker (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			CalendarView = new CalendarView (context);
			dayWheel = Wheels.Add (this, 1, 31, null, Turned);
			monthWheel = Wheels.Add (this, 0, 11, CultureInfo.InvariantCulture.DateTimeFormat.AbbreviatedMonthNames.Take (12).ToArray (), Turned);
			yearWheel = Wheels.Add (this, 1900, 2100, null, Turned);
			ShowDate ();
		}

		public CalendarView CalendarView { get; }
		public bool CalendarViewShown { get; set; }
		/// <summary>The latest date that may be picked, in milliseconds since 1970.</summary>
		public long MaxDate { get; set; } = long.MaxValue;
		DateTime date = DateTime.Today;
		public DateTime DateTime { get { return date; } set { UpdateDate (value.Year, value.Month - 1, value.Day); } }

		/// <summary>Sets the date (month from 0; a month or day past its end runs on, as Android's calendar does), held to MaxDate.</summary>
		public void UpdateDate (int year, int month, int dayOfMonth)
		{
			var date = new DateTime (year, 1, 1).AddMonths (month).AddDays (dayOfMonth - 1);
			var epoch = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			var max = MaxDate >= (DateTime.MaxValue - epoch).Ticks / TimeSpan.TicksPerMillisecond ? DateTime.MaxValue.Date : epoch.AddMilliseconds (MaxDate).ToLocalTime ().Date;
			this.date = date > max ? max : date;
			ShowDate ();
			CalendarView.OnDateChange (DateTime.Year, DateTime.Month - 1, DateTime.Day);
		}

		/// <summary>A wheel turned by the user: the day stays within its month, as on a phone.</summary>
		void Turned ()
		{
			if (!showing)
				UpdateDate (yearWheel.Value, monthWheel.Value, Math.Min (dayWheel.Value, DateTime.DaysInMonth (yearWheel.Value, monthWheel.Value + 1)));
		}

		void ShowDate ()
		{
			showing = true;
			dayWheel.MaxValue = DateTime.DaysInMonth (date.Year, date.Month);
			dayWheel.Value = date.Day;
			monthWheel.Value = date.Month - 1;
			yearWheel.Value = date.Year;
			showing = false;
		}
	}

	public class TimePicker : FrameLayout
	{
		int hour = DateTime.Now.Hour, minute = DateTime.Now.Minute;
		bool is24HourView, showing;
		readonly NumberPicker hourWheel, minuteWheel, amPmWheel;

		public TimePicker (Context context) : this (context, null) { }
		public TimePicker (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			hourWheel = Wheels.Add (this, 1, 12, null, Turned);
			minuteWheel = Wheels.Add (this, 0, 59, Enumerable.Range (0, 60).Select (m => m.ToString ("00")).ToArray (), Turned);
			amPmWheel = Wheels.Add (this, 0, 1, new[] { "AM", "PM" }, Turned);
			ShowTime ();
		}

		public bool Is24HourView { get { return is24HourView; } set { is24HourView = value; ShowTime (); } }
		public Java.Lang.Integer CurrentHour { get { return new Java.Lang.Integer (hour); } set { Set (value.IntValue (), minute); } }
		public Java.Lang.Integer CurrentMinute { get { return new Java.Lang.Integer (minute); } set { Set (hour, value.IntValue ()); } }

		public event EventHandler<TimeChangedEventArgs> TimeChanged;

		void Set (int newHour, int newMinute)
		{
			if (newHour == hour && newMinute == minute)
				return;
			hour = newHour;
			minute = newMinute;
			ShowTime ();
			TimeChanged?.Invoke (this, new TimeChangedEventArgs (this, hour, minute));
		}

		/// <summary>A wheel turned by the user: the hour of the day is the hour wheel's, after noon when PM is shown.</summary>
		void Turned ()
		{
			if (!showing)
				Set (is24HourView ? hourWheel.Value : hourWheel.Value % 12 + 12 * amPmWheel.Value, minuteWheel.Value);
		}

		void ShowTime ()
		{
			showing = true;
			hourWheel.MinValue = is24HourView ? 0 : 1;
			hourWheel.MaxValue = is24HourView ? 23 : 12;
			hourWheel.Value = is24HourView ? hour : (hour + 11) % 12 + 1;
			minuteWheel.Value = minute;
			amPmWheel.Value = hour / 12;
			amPmWheel.Visibility = is24HourView ? ViewStates.Gone : ViewStates.Visible;
			showing = false;
		}

		public class TimeChangedEventArgs : EventArgs
		{
			public TimeChangedEventArgs (TimePicker view, int hourOfDay, int minute) { View = view; HourOfDay = hourOfDay; Minute = minute; }
			public TimePicker View { get; }
			public int HourOfDay { get; }
			public int Minute { get; }
		}
	}

	/// <summary>The wheels of the date and time pickers: number pickers in the picker that tell it when they are turned.</summary>
	static class Wheels
	{
		internal static NumberPicker Add (ViewGroup picker, int min, int max, string[] names, Action turned)
		{
			var wheel = new NumberPicker (picker.Context) { MinValue = min, MaxValue = max };
			wheel.SetDisplayedValues (names);
			wheel.ValueChanged += (sender, e) => turned ();
			picker.AddView (wheel);
			return wheel;
		}
	}
}
