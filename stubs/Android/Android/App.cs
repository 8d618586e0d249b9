// Stand-in for Android.App: the application object and activities. StartActivity makes the
// activity that the intent names and runs its lifecycle; Finish pops it (one started for a result
// then tells the one that started it, through OnActivityResult, that it was cancelled: no
// activity of the app sets a result).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Android.App
{
	public partial class Application : ContextWrapper
	{
		public static Context Context { get; internal set; }
		public Application () { Context = this; }
		public Application (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : this () { }
		public virtual void OnCreate () { }
	}

	public partial class Activity : ContextWrapper
	{
		public Activity () { }
		public Activity (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }
		public virtual Intent Intent { get; set; }
		public bool IsFinishing { get; private set; }

		Android.Views.View content;
		public Android.Views.View ContentView { get { return content; } }
		public virtual void SetContentView (int layoutResID) { SetContentView (Android.Views.LayoutInflater.From (this).Inflate (layoutResID, null, false)); }
		public virtual void SetContentView (Android.Views.View view) { content = view; }
		public Android.Views.View FindViewById (int id) { return content?.FindViewById (id); }
		public T FindViewById<T> (int id) where T : Android.Views.View { return FindViewById (id) as T; }
		public Android.Views.LayoutInflater LayoutInflater { get { return Android.Views.LayoutInflater.From (this); } }

		// As on Android: at once when already on the UI thread, else posted to it.
		public void RunOnUiThread (Action action) { if (Looper.MyLooper () != null) action (); else new Handler ().Post (action); }
		public void RunOnUiThread (Java.Lang.IRunnable action) { if (Looper.MyLooper () != null) action.Run (); else new Handler ().Post (action); }

		protected virtual void OnCreate (Bundle savedInstanceState) { }
		protected virtual void OnStart () { }
		protected virtual void OnResume () { }
		protected virtual void OnPause () { }
		protected virtual void OnStop () { }
		protected virtual void OnDestroy () { }
		protected internal virtual void OnActivityResult (int requestCode, Result resultCode, Intent data) { }

		/// <summary>Starts the activity; when it finishes, OnActivityResult gets its result.</summary>
		public virtual void StartActivityForResult (Intent intent, int requestCode) { ActivityStack.Start (this, intent, requestCode); }
		/// <summary>Starts the pending intent's activity as StartActivityForResult does.</summary>
		public void StartIntentSenderForResult (IntentSender intent, int requestCode, Intent fillInIntent, ActivityFlags flagsMask, ActivityFlags flagsValues, int extraFlags)
		{
			// Only the intent inside the sender is started; fillInIntent and all flag arguments
			// are ignored, unlike Android, which merges the fill-in intent and applies the flags
			// before sending.
			StartActivityForResult (intent.Intent, requestCode);
		}

		internal (Activity caller, int requestCode)? ResultTo;

		public virtual void Finish ()
		{
			IsFinishing = true;
			ActivityStack.Finish (this);
		}

		// Each step runs once per state change: a started activity is not started again, a stopped one not stopped again.
		bool started, resumed;
		/// <summary>
		/// The saved state is always null here, since no activity is ever recreated; Android passes
		/// the saved Bundle when it rebuilds one.
		/// </summary>
		internal void PerformCreate (Bundle state) { OnCreate (state); }
		internal void PerformStart () { if (started) return; started = true; OnStart (); Application.NotifyStarted (this); }
		internal void PerformResume () { if (resumed) return; resumed = true; OnResume (); fragmentManager?.ResumeAll (); }
		internal void PerformPause () { if (!resumed) return; resumed = false; fragmentManager?.PauseAll (); OnPause (); }
		internal void PerformStop () { PerformPause (); if (!started) return; started = false; OnStop (); Application.NotifyStopped (this); }
		internal void PerformDestroy () { PerformStop (); OnDestroy (); }
		internal void PerformNewIntent (Intent intent) { OnNewIntent (intent); }
	}

	public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

	/// <summary>
	/// The task's activities, newest last; the host reads the top one. Starting one pauses the top,
	/// creates, starts and resumes the new one, then stops the one below (ClearTask first finishes the
	/// whole task, ClearTop the activities above an earlier one of the same class, which with
	/// SingleTop gets the intent in OnNewIntent instead of being made anew). Finishing the top one
	/// brings the one below back (started and resumed).
	/// </summary>
	public static class ActivityStack
	{
		static readonly List<Activity> stack = new List<Activity> ();
		public static IReadOnlyList<Activity> Activities { get { return stack; } }
		public static Activity Top { get { return stack.Count == 0 ? null : stack [stack.Count - 1]; } }
		/// <summary>The last intent sent to another app (browser, mail…).</summary>
		public static Intent LastOutsideIntent { get; internal set; }

		/// <summary>
		/// An intent with no Component only lands in LastOutsideIntent and starts nothing, whereas
		/// Android resolves implicit intents by their filters or throws ActivityNotFoundException.
		/// </summary>
		internal static void Start (Context from, Intent intent, int requestCode = -1)
		{
			if (intent.Component == null) {
				LastOutsideIntent = intent;
				return;
			}
			var previous = Top;
			var finishing = new List<Activity> ();
			if ((intent.Flags & ActivityFlags.ClearTask) != 0)
				finishing.AddRange (stack);
			else if ((intent.Flags & ActivityFlags.ClearTop) != 0) {
				int index = stack.FindLastIndex (a => a.GetType () == intent.Component);
				if (index >= 0 && (intent.Flags & ActivityFlags.SingleTop) != 0) {
					var existing = stack [index];
					previous?.PerformPause ();
					existing.PerformNewIntent (intent);
					existing.PerformStart ();
					existing.PerformResume ();
					foreach (var above in stack.Skip (index + 1).ToList ())
						Remove (above);
					return;
				}
				if (index >= 0)
					finishing.AddRange (stack.Skip (index));
			}
			var activity = (Activity)Activator.CreateInstance (intent.Component);
			activity.Intent = intent;
			if (requestCode >= 0 && from is Activity caller)
				activity.ResultTo = (caller, requestCode);
			previous?.PerformPause ();
			stack.Add (activity);
			activity.PerformCreate (null);
			if (activity.IsFinishing) {
				previous?.PerformResume ();
				return;
			}
			activity.PerformStart ();
			activity.PerformPostCreate (null);
			activity.PerformResume ();
			foreach (var old in finishing)
				Remove (old);
			previous?.PerformStop ();
		}

		static void Remove (Activity activity)
		{
			if (stack.Remove (activity))
				activity.PerformDestroy ();
		}

		internal static void Finish (Activity activity)
		{
			bool wasTop = Top == activity;
			if (!stack.Contains (activity))
				return;
			activity.PerformPause ();
			stack.Remove (activity);
			if (activity.ResultTo is (Activity caller, int requestCode) && stack.Contains (caller))
				caller.OnActivityResult (requestCode, Result.Canceled, null);
			if (wasTop && Top != null) {
				Top.PerformStart ();
				Top.PerformResume ();
			}
			activity.PerformDestroy ();
		}
	}
}

namespace Android.Content
{
	public class ContextWrapper : Context
	{
	}

	public class Intent : Java.Lang.Object
	{
		readonly Bundle extras = new Bundle ();
		public Intent () { }
		public Intent (string action) { Action = action; }
		public Intent (string action, Android.Net.Uri uri) { Action = action; Data = uri; }
		public Intent (Context context, Type type) { Component = type; }
		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public Type Component { get; set; }
		public ActivityFlags Flags { get; set; }
		/// <summary>
		/// Never null in this stub, even before any extra is put, whereas Android's Extras is null
		/// until the intent holds extras.
		/// </summary>
		public Bundle Extras { get { return extras; } }
		readonly List<string> categories = new List<string> ();
		public const string CategoryLauncher = "android.intent.category.LAUNCHER";
		public Intent AddCategory (string category) { categories.Add (category); return this; }
		public Intent SetFlags (ActivityFlags flags) { Flags = flags; return this; }
		public Intent SetClass (Context context, Type type) { Component = type; return this; }
		public Intent SetData (Android.Net.Uri data) { Data = data; return this; }
		public Intent AddFlags (ActivityFlags flags) { Flags |= flags; return this; }
		public Intent PutExtra (string name, string value) { extras.PutString (name, value); return this; }
		public Intent PutExtra (string name, string[] value) { extras.Put (name, value); return this; }
		public Intent PutExtra (string name, IParcelable value) { extras.PutParcelable (name, value); return this; }
		public Intent PutExtras (Bundle values) { extras.PutAll (values); return this; }
		/// <summary>The MIME type of the data sent.</summary>
		public string Type { get; set; }
		public Intent SetType (string type) { Type = type; return this; }
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string ActionPick = "android.intent.action.PICK";
		public const string ExtraEmail = "android.intent.extra.EMAIL";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";
		public const string ExtraStream = "android.intent.extra.STREAM";
		public const string ExtraIntent = "android.intent.extra.INTENT";
		public const string ExtraTitle = "android.intent.extra.TITLE";

		/// <summary>Asks the user which app should take the intent.</summary>
		public static Intent CreateChooser (Intent target, string title)
		{
			var chooser = new Intent (ActionChooser);
			chooser.extras.Put (ExtraIntent, target);
			chooser.extras.PutString (ExtraTitle, title);
			return chooser;
		}
		public Intent PutExtra (string name, int value) { extras.PutInt (name, value); return this; }
		public Intent PutExtra (string name, long value) { extras.PutLong (name, value); return this; }
		public Intent PutExtra (string name, bool value) { extras.PutBoolean (name, value); return this; }
		public Intent PutExtra (string name, double value) { extras.PutDouble (name, value); return this; }
		public string GetStringExtra (string name) { return extras.GetString (name); }
		public int GetIntExtra (string name, int defaultValue) { return extras.GetInt (name, defaultValue); }
		public long GetLongExtra (string name, long defaultValue) { return extras.GetLong (name, defaultValue); }
		public bool GetBooleanExtra (string name, bool defaultValue) { return extras.GetBoolean (name, defaultValue); }
		public double GetDoubleExtra (string name, double defaultValue) { return extras.GetDouble (name, defaultValue); }
		public bool HasExtra (string name) { return extras.ContainsKey (name); }
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionSend = "android.intent.action.SEND";
		/// <summary>The action, data and type, then the extras (a chooser's intent in brackets).</summary>
		public override string ToString ()
		{
			var parts = new List<string> ();
			foreach (var part in new object[] { Action, Data, Type })
				if (part != null)
					parts.Add (part.ToString ());
			foreach (var key in extras.KeySet ()) {
				var value = extras.GetValue (key);
				parts.Add (key + "=" + (value is Intent inner ? "[" + inner + "]" : value is string[] list ? string.Join (",", list) : value?.ToString ()));
			}
			return string.Join (" ", parts);
		}
	}

	/// <summary>
	/// ActivityStack.Start acts only on ClearTask, ClearTop and SingleTop; NewTask and NoHistory
	/// are kept but have no effect, while Android would start a new task or drop a NoHistory
	/// activity once the user leaves it.
	/// </summary>
	[Flags]
	public enum ActivityFlags { NewTask = 0x10000000, ClearTop = 0x4000000, ClearTask = 0x8000, NoHistory = 0x40000000, SingleTop = 0x20000000 }
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object, IParcelable
	{
		readonly string value;
		Uri (string value) { this.value = value; }
		public static Uri Parse (string value) { return new Uri (value); }
		public static Uri FromFile (Java.IO.File file) { return new Uri (new System.Uri (System.IO.Path.GetFullPath (file.AbsolutePath)).AbsoluteUri); }
		public int DescribeContents () { return 0; }
		public void WriteToParcel (Parcel dest, ParcelableWriteFlags flags) { dest.WriteString (value); }
		public override string ToString () { return value; }
	}
}
