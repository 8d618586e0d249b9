// Stand-in for Android's dialogs: Dialog, AlertDialog (with its Builder), ProgressDialog and the
// date and time picker dialogs. A shown dialog is kept in Dialog.Showing until dismissed or hidden
// (the screen dump lists it, with its content view); the host taps an alert's button with Tap,
// which dismisses the alert and calls the button's listener (the picker dialogs' Set button tells
// their listener the picked date or time); Cancel is the back key on a cancelable dialog.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Content
{
	public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

	public interface IDialogInterface
	{
		void Dismiss ();
	}

	public interface IDialogInterfaceOnClickListener
	{
		void OnClick (IDialogInterface dialog, int which);
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs (int which) { Which = which; }
		public int Which { get; }
	}
}

namespace Android.App
{
	public class Dialog : Java.Lang.Object, IDialogInterface
	{
		static readonly List<Dialog> showing = new List<Dialog> ();
		/// <summary>The dialogs shown and not dismissed, oldest first.</summary>
		public static IReadOnlyList<Dialog> Showing { get { lock (showing) return showing.ToArray (); } }

		public Dialog (Context context) { Context = context; }
		public Context Context { get; }
		public string Title { get; private set; }
		public bool Cancelable { get; private set; } = true;
		public bool CanceledOnTouchOutside { get; private set; } = true;
		public bool IsShowing { get { lock (showing) return showing.Contains (this); } }
		public Window Window { get; } = new Window ();
		/// <summary>The dialog's own view, when it has one.</summary>
		public View ContentView { get; private set; }

		public event EventHandler DismissEvent;
		public event EventHandler CancelEvent;

		public void SetTitle (string title) { Title = title; }
		public void SetCancelable (bool flag) { Cancelable = flag; }
		public void SetCanceledOnTouchOutside (bool cancel) { CanceledOnTouchOutside = cancel; }
		/// <summary>The message sent on dismiss: none is sent here.</summary>
		public void SetDismissMessage (Android.OS.Message msg) { }
		public void SetContentView (int layoutResID) { SetContentView (LayoutInflater.From (Context).Inflate (layoutResID, null, false)); }
		public void SetContentView (View view) { ContentView = view; }

		public virtual void Show () { lock (showing) if (!showing.Contains (this)) showing.Add (this); }

		/// <summary>Takes the dialog off the screen; it can be shown again.</summary>
		public void Hide () { lock (showing) showing.Remove (this); }

		/// <summary>Closes the dialog; its dismiss listeners are told once.</summary>
		public virtual void Dismiss ()
		{
			bool was;
			lock (showing)
				was = showing.Remove (this);
			if (was)
				DismissEvent?.Invoke (this, EventArgs.Empty);
		}

		/// <summary>The back key on the dialog: a cancelable one is cancelled, then dismissed.</summary>
		public void Cancel ()
		{
			if (!Cancelable)
				return;
			CancelEvent?.Invoke (this, EventArgs.Empty);
			Dismiss ();
		}
	}

	public class AlertDialog : Dialog
	{
		readonly Dictionary<DialogButtonType, (string text, IDialogInterfaceOnClickListener listener)> buttons = new Dictionary<DialogButtonType, (string, IDialogInterfaceOnClickListener)> ();

		protected AlertDialog (Context context) : base (context) { }

		public string Message { get; private set; }
		public void SetMessage (string message) { Message = message; }
		/// <summary>The buttons' texts by kind.</summary>
		public IDictionary<DialogButtonType, string> Buttons {
			get { var texts = new Dictionary<DialogButtonType, string> (); foreach (var b in buttons) texts [b.Key] = b.Value.text; return texts; }
		}

		protected void SetButton (DialogButtonType which, string text, IDialogInterfaceOnClickListener listener) { buttons [which] = (text, listener); }

		/// <summary>The user taps a button: the alert closes, then its listener is told.</summary>
		public void Tap (DialogButtonType which)
		{
			var listener = buttons [which].listener;
			Dismiss ();
			listener?.OnClick (this, (int)which);
		}

		class ClickHandler : Java.Lang.Object, IDialogInterfaceOnClickListener
		{
			readonly EventHandler<DialogClickEventArgs> handler;
			public ClickHandler (EventHandler<DialogClickEventArgs> handler) { this.handler = handler; }
			public void OnClick (IDialogInterface dialog, int which) { handler?.Invoke (dialog, new DialogClickEventArgs (which)); }
		}

		public class Builder : Java.Lang.Object
		{
			readonly AlertDialog dialog;
			public Builder (Context context) { dialog = new AlertDialog (context); }
			public Builder SetTitle (string title) { dialog.SetTitle (title); return this; }
			public Builder SetMessage (string message) { dialog.SetMessage (message); return this; }
			public Builder SetView (View view) { dialog.SetContentView (view); return this; }
			public Builder SetCancelable (bool cancelable) { dialog.SetCancelable (cancelable); return this; }
			public Builder SetPositiveButton (string text, IDialogInterfaceOnClickListener listener) { return Button (DialogButtonType.Positive, text, listener); }
			public Builder SetNegativeButton (string text, IDialogInterfaceOnClickListener listener) { return Button (DialogButtonType.Negative, text, listener); }
			public Builder SetNeutralButton (string text, IDialogInterfaceOnClickListener listener) { return Button (DialogButtonType.Neutral, text, listener); }
			public Builder SetPositiveButton (string text, EventHandler<DialogClickEventArgs> handler) { return Button (DialogButtonType.Positive, text, new ClickHandler (handler)); }
			public Builder SetNegativeButton (string text, EventHandler<DialogClickEventArgs> handler) { return Button (DialogButtonType.Negative, text, new ClickHandler (handler)); }
			public Builder SetNeutralButton (string text, EventHandler<DialogClickEventArgs> handler) { return Button (DialogButtonType.Neutral, text, new ClickHandler (handler)); }
			Builder Button (DialogButtonType which, string text, IDialogInterfaceOnClickListener listener) { dialog.SetButton (which, text, listener); return this; }
			public AlertDialog Create () { return dialog; }
			public AlertDialog Show () { dialog.Show (); return dialog; }
		}
	}

	public class ProgressDialog : AlertDialog
	{
		public ProgressDialog (Context context) : base (context) { }
		public bool Indeterminate { get; set; }

		public static ProgressDialog Show (Context context, string title, string message, bool indeterminate, bool cancelable)
		{
			var dialog = new ProgressDialog (context);
			dialog.SetTitle (title);
			dialog.SetMessage (message);
			dialog.Indeterminate = indeterminate;
			dialog.SetCancelable (cancelable);
			dialog.Show ();
			return dialog;
		}
	}

	/// <summary>An alert holding a DatePicker; its Set button tells the listener the date (month from 0).</summary>
	public class DatePickerDialog : AlertDialog
	{
		public DatePickerDialog (Context context, IOnDateSetListener listener, int year, int monthOfYear, int dayOfMonth) : base (context)
		{
			DatePicker = new Android.Widget.DatePicker (context);
			DatePicker.UpdateDate (year, monthOfYear, dayOfMonth);
			SetContentView (DatePicker);
			SetButton (DialogButtonType.Positive, "Set", new SetListener (this, listener));
			SetButton (DialogButtonType.Negative, "Cancel", null);
		}

		public Android.Widget.DatePicker DatePicker { get; }

		public interface IOnDateSetListener
		{
			void OnDateSet (Android.Widget.DatePicker view, int year, int monthOfYear, int dayOfMonth);
		}

		class SetListener : Java.Lang.Object, IDialogInterfaceOnClickListener
		{
			readonly DatePickerDialog owner;
			readonly IOnDateSetListener listener;
			public SetListener (DatePickerDialog owner, IOnDateSetListener listener) { this.owner = owner; this.listener = listener; }
			public void OnClick (IDialogInterface dialog, int which)
			{
				var date = owner.DatePicker.DateTime;
				listener?.OnDateSet (owner.DatePicker, date.Year, date.Month - 1, date.Day);
			}
		}
	}

	/// <summary>An alert holding a TimePicker; its Set button raises TimeSet with the picked time.</summary>
	public class TimePickerDialog : AlertDialog
	{
		public TimePickerDialog (Context context, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView) : base (context)
		{
			TimePicker = new Android.Widget.TimePicker (context) { Is24HourView = is24HourView };
			UpdateTime (hourOfDay, minute);
			SetContentView (TimePicker);
			if (callBack != null)
				TimeSet += callBack;
			SetButton (DialogButtonType.Positive, "Set", new SetListener (this));
			SetButton (DialogButtonType.Negative, "Cancel", null);
		}

		public Android.Widget.TimePicker TimePicker { get; }
		public event EventHandler<TimeSetEventArgs> TimeSet;

		public void UpdateTime (int hourOfDay, int minuteOfHour)
		{
			TimePicker.CurrentHour = new Java.Lang.Integer (hourOfDay);
			TimePicker.CurrentMinute = new Java.Lang.Integer (minuteOfHour);
		}

		public class TimeSetEventArgs : EventArgs
		{
			public TimeSetEventArgs (Android.Widget.TimePicker view, int hourOfDay, int minute) { View = view; HourOfDay = hourOfDay; Minute = minute; }
			public Android.Widget.TimePicker View { get; }
			public int HourOfDay { get; }
			public int Minute { get; }
		}

		class SetListener : Java.Lang.Object, IDialogInterfaceOnClickListener
		{
			readonly TimePickerDialog owner;
			public SetListener (TimePickerDialog owner) { this.owner = owner; }
			public void OnClick (IDialogInterface dialog, int which)
			{
				var picker = owner.TimePicker;
				owner.TimeSet?.Invoke (owner, new TimeSetEventArgs (picker, picker.CurrentHour.IntValue (), picker.CurrentMinute.IntValue ()));
			}
		}
	}
}
