// Stand-in for Android's dialogs: Dialog, AlertDialog (with its Builder) and ProgressDialog. A
// shown dialog is kept in Dialog.Showing until dismissed (the screen dump lists it); the host taps
// an alert's button with Tap, which calls the button's listener and dismisses the alert.
using System;
using System.Collections.Generic;
using Android.Content;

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
		public bool IsShowing { get { lock (showing) return showing.Contains (this); } }

		public void SetTitle (string title) { Title = title; }
		public void SetCancelable (bool flag) { Cancelable = flag; }
		public virtual void Show () { lock (showing) if (!showing.Contains (this)) showing.Add (this); }
		public virtual void Dismiss () { lock (showing) showing.Remove (this); }
	}

	public class AlertDialog : Dialog
	{
		readonly Dictionary<DialogButtonType, (string text, IDialogInterfaceOnClickListener listener)> buttons = new Dictionary<DialogButtonType, (string, IDialogInterfaceOnClickListener)> ();

		AlertDialog (Context context) : base (context) { }

		public string Message { get; private set; }
		/// <summary>The buttons' texts by kind.</summary>
		public IDictionary<DialogButtonType, string> Buttons {
			get { var texts = new Dictionary<DialogButtonType, string> (); foreach (var b in buttons) texts [b.Key] = b.Value.text; return texts; }
		}

		/// <summary>The user taps a button: its listener is told, then the alert closes.</summary>
		public void Tap (DialogButtonType which)
		{
			var listener = buttons [which].listener;
			Dismiss ();
			listener?.OnClick (this, (int)which);
		}

		public class Builder : Java.Lang.Object
		{
			readonly AlertDialog dialog;
			public Builder (Context context) { dialog = new AlertDialog (context); }
			public Builder SetTitle (string title) { dialog.SetTitle (title); return this; }
			public Builder SetMessage (string message) { dialog.Message = message; return this; }
			public Builder SetCancelable (bool cancelable) { dialog.SetCancelable (cancelable); return this; }
			public Builder SetPositiveButton (string text, IDialogInterfaceOnClickListener listener) { return Button (DialogButtonType.Positive, text, listener); }
			public Builder SetNegativeButton (string text, IDialogInterfaceOnClickListener listener) { return Button (DialogButtonType.Negative, text, listener); }
			public Builder SetNeutralButton (string text, IDialogInterfaceOnClickListener listener) { return Button (DialogButtonType.Neutral, text, listener); }
			Builder Button (DialogButtonType which, string text, IDialogInterfaceOnClickListener listener) { dialog.buttons [which] = (text, listener); return this; }
			public AlertDialog Create () { return dialog; }
			public AlertDialog Show () { dialog.Show (); return dialog; }
		}
	}

	public class ProgressDialog : Dialog
	{
		public ProgressDialog (Context context) : base (context) { }
		public string Message { get; private set; }
		public void SetMessage (string message) { Message = message; }

		public static ProgressDialog Show (Context context, string title, string message, bool indeterminate, bool cancelable)
		{
			var dialog = new ProgressDialog (context);
			dialog.SetTitle (title);
			dialog.SetMessage (message);
			dialog.SetCancelable (cancelable);
			dialog.Show ();
			return dialog;
		}
	}
}
