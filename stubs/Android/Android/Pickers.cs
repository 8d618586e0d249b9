// Stand-in for Android.Widget.DatePicker and its CalendarView, and TimePicker: the date picker
// holds a date (months counted from 0 as Android does) and its calendar tells DateChange when the
// date is set; the time picker holds an hour and minute and tells TimeChanged when either changes.
using System;
using Android.Content;
using Android.Util;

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
		public DatePicker (Context context) : base (context) { CalendarView = new CalendarView (context); }
		public DatePicker (Context context, IAttributeSet attrs) : base (context, attrs) { CalendarView = new CalendarView (context); }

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
			var epoch = new DateTime (1970, 1, 1);
			var max = MaxDate >= (DateTime.MaxValue - epoch).Ticks / TimeSpan.TicksPerMillisecond ? DateTime.MaxValue.Date : epoch.AddMilliseconds (MaxDate).Date;
			this.date = date > max ? max : date;
			CalendarView.OnDateChange (DateTime.Year, DateTime.Month - 1, DateTime.Day);
		}
	}

	public class TimePicker : FrameLayout
	{
		int hour = DateTime.Now.Hour, minute = DateTime.Now.Minute;

		public TimePicker (Context context) : base (context) { }
		public TimePicker (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public bool Is24HourView { get; set; }
		public Java.Lang.Integer CurrentHour { get { return new Java.Lang.Integer (hour); } set { Set (value.IntValue (), minute); } }
		public Java.Lang.Integer CurrentMinute { get { return new Java.Lang.Integer (minute); } set { Set (hour, value.IntValue ()); } }

		public event EventHandler<TimeChangedEventArgs> TimeChanged;

		void Set (int newHour, int newMinute)
		{
			if (newHour == hour && newMinute == minute)
				return;
			hour = newHour;
			minute = newMinute;
			TimeChanged?.Invoke (this, new TimeChangedEventArgs (this, hour, minute));
		}

		public class TimeChangedEventArgs : EventArgs
		{
			public TimeChangedEventArgs (TimePicker view, int hourOfDay, int minute) { View = view; HourOfDay = hourOfDay; Minute = minute; }
			public TimePicker View { get; }
			public int HourOfDay { get; }
			public int Minute { get; }
		}
	}
}
