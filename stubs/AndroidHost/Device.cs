// The host's device: it does Android's part for the app built on the Android stand-in. It sets the
// app's data folder, presets shared preferences, puts a simulated band in range (which keeps what
// the app wrote to it across runs, beside its file), loads the app's resource table, makes the [Application] class and runs its OnCreate, starts the launcher activity
// ([Activity(MainLauncher = true)]) or another one, and then acts as the user: it reads the screen
// (the top activity's visible views with a field's error, a seek bar's progress and the picture an
// image view shows, dialogs, the latest toast, the last intent sent to another app, the
// notifications posted) and taps (a view by id, text or picture; "ID#N" is the Nth view with that
// id; a view its layout makes not clickable passes the tap to its parent), types (into a dialog's
// fields too), presses enter, picks list rows (a spinner's from its drop-down), turns number
// pickers, drags seek bars, pulls a view down, swipes a list row, presses back, picks menu items,
// starts activities, delivers push messages, lets time pass for the app's alarms and waits (a
// finger's stroke goes through the views' own touch handling, as Android sends it); it also turns
// the phone's Bluetooth off and on. A crash on the UI thread ends the app: in the host program the
// process ends (the next start sends the crash report), in a test the app's screens close.
// Everything it does runs on the stand-in's one UI thread (Looper.Run): the host's own thread when
// it made itself the UI thread (Looper.PrepareMainLooper, as Program does: posted work then runs
// in the device's acts and waits, and while Program waits for a command), else the looper's thread
// (as in tests). Before each act it
// lets the work due there run, and after it the work that the act posted. Program maps typed
// commands to it; tests drive it directly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace AndroidHost
{
	public class Device
	{
		const string AndroidNs = "http://schemas.android.com/apk/res/android";
		readonly List<Exception> uiErrors = new List<Exception> ();
		/// <summary>Whether the thread that made the device is the UI thread (Looper.PrepareMainLooper): the UI loop then runs only in its acts and waits.</summary>
		readonly bool hosted;
		int uiErrorsShown;

		/// <summary>The app's assembly, its [Application] class, its launcher activity and its Resource class.</summary>
		public Assembly App { get; }
		public Type ApplicationType { get; }
		public Type LauncherType { get; }
		public Type ResourceType { get; }

		/// <summary>
		/// Readies the device for the app: dataDir is the app's private folder (prefs, database, logs;
		/// default ./appdata), prefs are shared preferences preset in the app's default preferences,
		/// bandFile a simulated band (JSON) put in range. app is the app's assembly (default: FitnessBand).
		/// </summary>
		public Device (string dataDir = null, IEnumerable<KeyValuePair<string, string>> prefs = null, string bandFile = null, Assembly app = null)
		{
			hosted = Looper.MyLooper () != null;
			Context.DataDirectory = Path.GetFullPath (dataDir ?? "appdata");
			Directory.CreateDirectory (Context.DataDirectory);

			App = app ?? Assembly.Load ("FitnessBand");
			var types = TypesOf (App);
			ApplicationType = types.FirstOrDefault (t => typeof (Application).IsAssignableFrom (t) && t.GetCustomAttribute<ApplicationAttribute> () != null)
				?? throw new InvalidOperationException ("No [Application] class in " + App.GetName ().Name);
			LauncherType = types.FirstOrDefault (t => typeof (Activity).IsAssignableFrom (t) && t.GetCustomAttribute<ActivityAttribute> ()?.MainLauncher == true);
			ResourceType = App.GetType (ApplicationType.Namespace + ".Resource")
				?? types.First (t => t.Name == "Resource" && t.GetNestedType ("Layout") != null);
			Android.Content.Res.ResourceTable.Load (ResourceType);

			if (prefs != null) {
				var editor = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences (null).Edit ();
				foreach (var pref in prefs) {
					if (bool.TryParse (pref.Value, out var flag))
						editor.PutBoolean (pref.Key, flag);
					else if (int.TryParse (pref.Value, out var number))
						editor.PutInt (pref.Key, number);
					else
						editor.PutString (pref.Key, pref.Value);
				}
				editor.Commit ();
			}
			if (bandFile != null)
				Android.Bluetooth.SimulatedBand.Load (Path.GetFullPath (bandFile), keepState: true);

			Looper.UncaughtException += e => { lock (uiErrors) uiErrors.Add (e); };
			// A crash ends the app: the host program's process exits; a test outlives the app, whose screens close (the next Launch starts it again).
			Looper.EndApp = hosted ? (Action<Exception>)(e => System.Environment.Exit (1)) : e => CloseApp ();
		}

		/// <summary>Closes the app's dialogs and activities (on the UI thread).</summary>
		static void CloseApp ()
		{
			foreach (var dialog in Dialog.Showing)
				dialog.Dismiss ();
			foreach (var activity in ActivityStack.Activities.Reverse ().ToList ())
				activity.Finish ();
		}

		static Type[] TypesOf (Assembly assembly)
		{
			try {
				return assembly.GetTypes ();
			} catch (ReflectionTypeLoadException e) {
				return e.Types.Where (t => t != null).ToArray ();
			}
		}

		/// <summary>The activity in front.</summary>
		public Activity Current { get { return ActivityStack.Top; } }

		/// <summary>The errors that work run on the UI thread threw (the app's own uncaught errors).</summary>
		public IReadOnlyList<Exception> UiErrors { get { lock (uiErrors) return uiErrors.ToArray (); } }

		/// <summary>
		/// Starts the app as the launcher does: the application (made once a process, OnCreate run),
		/// then the launcher activity, or the activity named (a launcher shortcut), in a new task.
		/// </summary>
		public void Launch (string activityClass = null)
		{
			var type = activityClass == null ? LauncherType ?? throw new InvalidOperationException ("No [Activity(MainLauncher = true)] in the app") : ActivityType (activityClass);
			OnUi (() => {
				CloseApp ();
				if (!ApplicationType.IsInstanceOfType (Application.Context)) {
					Application app;
					try {
						app = (Application)(ApplicationType.GetConstructor (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null) != null
							? Activator.CreateInstance (ApplicationType, true)
							: Activator.CreateInstance (ApplicationType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
								new object[] { IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer }, null));
					} catch (TargetInvocationException e) {
						System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
						throw;
					}
					app.OnCreate ();
				}
				var intent = new Intent (Application.Context, type) { Action = "android.intent.action.MAIN" };
				intent.AddCategory (Intent.CategoryLauncher);
				intent.AddFlags (ActivityFlags.NewTask);
				Application.Context.StartActivity (intent);
			});
		}

		/// <summary>Starts an activity of the app by class name (full, or the bare name when only one class has it).</summary>
		public void Start (string activityClass)
		{
			var type = ActivityType (activityClass);
			OnUi (() => {
				var from = (Context)Current ?? Application.Context;
				from.StartActivity (new Intent (from, type));
			});
		}

		Type ActivityType (string name)
		{
			var type = App.GetType (name);
			if (type == null) {
				var named = TypesOf (App).Where (t => t.Name == name && typeof (Activity).IsAssignableFrom (t)).ToList ();
				if (named.Count > 1)
					throw new ArgumentException ("More than one activity is called " + name + ": " + string.Join (", ", named.Select (t => t.FullName)));
				type = named.FirstOrDefault ();
			}
			if (type == null || !typeof (Activity).IsAssignableFrom (type))
				throw new ArgumentException ("No activity " + name + " in the app");
			return type;
		}

		/// <summary>Turns the phone's Bluetooth on or off, as its settings do (off drops the band's link; the app hears of it by broadcast).</summary>
		public void Bluetooth (bool on)
		{
			OnUi (() => Android.Bluetooth.BluetoothAdapter.DefaultAdapter.State = on ? Android.Bluetooth.State.On : Android.Bluetooth.State.Off);
		}

		/// <summary>
		/// Delivers a push message as Google's push service does: a RECEIVE broadcast with these
		/// extras (e.g. alert, message, badge; type, description) to the app's receivers.
		/// </summary>
		public void Push (IEnumerable<KeyValuePair<string, string>> extras)
		{
			OnUi (() => {
				var intent = new Intent ("com.google.android.c2dm.intent.RECEIVE");
				foreach (var extra in extras)
					intent.PutExtra (extra.Key, extra.Value);
				Application.Context.SendBroadcast (intent);
			});
		}

		/// <summary>
		/// The person's part on the Facebook login page that the app shows: signs in there as firstName
		/// lastName and allows the app, or declines (firstName null); the page goes on to the address the app gave it.
		/// </summary>
		public void Facebook (string firstName, string lastName)
		{
			OnUi (() => {
				NoDialog ();
				var page = Visible ().OfType<Android.Webkit.WebView> ().FirstOrDefault (v => v.Url != null && v.Url.StartsWith ("https://www.facebook.com/dialog/oauth"))
					?? throw new InvalidOperationException ("No Facebook page is shown");
				page.Navigate (global::Facebook.FacebookClient.LoginPageAnswer (page.Url, firstName, lastName));
			});
		}

		/// <summary>Lets that many minutes pass for the alarms the app set: those due within them go off now.</summary>
		public void Later (int minutes)
		{
			OnUi (() => ((AlarmManager)Application.Context.GetSystemService (Context.AlarmService)).Later (TimeSpan.FromMinutes (minutes)));
		}

		/// <summary>Runs the UI loop for that long (posted and delayed work, answers from background threads).</summary>
		public void Wait (int millis)
		{
			if (hosted)
				Looper.RunPending (Math.Max (0, millis));
			else
				Thread.Sleep (Math.Max (0, millis));
			Settle ();
		}

		/// <summary>Runs action on the UI thread once the work due there has run, then lets the work it posted for now run too.</summary>
		void OnUi (Action action)
		{
			Settle ();
			Looper.Run (action);
			Settle ();
		}

		T OnUi<T> (Func<T> func)
		{
			T result = default (T);
			OnUi (() => { result = func (); });
			return result;
		}

		/// <summary>Until nothing is due on the UI thread (at most a few seconds: work that keeps posting is left running).</summary>
		void Settle ()
		{
			if (hosted) {
				Looper.RunPending ();
				return;
			}
			var end = DateTime.UtcNow.AddSeconds (5);
			do
				Looper.Run (() => { });
			while (!Looper.IsIdle && DateTime.UtcNow < end);
		}

		// ---- reading the screen ----

		/// <summary>
		/// The screen as text: the activity in front (and the task below it), its action bar, its
		/// visible view tree (type, #id name, "text", error, progress/max, @picture, checked, disabled; a list's rows numbered),
		/// the dialogs open, the latest toast, the last intent to another app, and the errors the
		/// app threw on the UI thread since the last screen.
		/// </summary>
		public string Screen ()
		{
			return OnUi (() => {
				var s = new StringBuilder ();
				var top = Current;
				if (top == null)
					s.AppendLine ("activity: none");
				else {
					s.AppendLine ("activity: " + top.GetType ().FullName);
					if (ActivityStack.Activities.Count > 1)
						s.AppendLine ("task: " + string.Join (" > ", ActivityStack.Activities.Select (a => a.GetType ().Name)));
					var bar = top.ActionBar;
					if (bar != null && bar.IsShowing) {
						var title = bar.DisplayShowCustomEnabled && bar.CustomView != null ? Line (bar.CustomView)
							: bar.DisplayShowTitleEnabled ? Quote (bar.Title ?? top.Title ?? top.GetType ().GetCustomAttribute<ActivityAttribute> ()?.Label) : "(no title)";
						s.AppendLine ("action bar: " + title + (bar.DisplayHomeAsUpEnabled ? " [home]" : ""));
					}
					if (top.ContentView != null)
						Dump (s, top.ContentView, 1, null);
				}
				foreach (var dialog in Dialog.Showing) {
					s.AppendLine ("dialog: " + DialogLine (dialog));
					if (dialog.ContentView != null)
						Dump (s, dialog.ContentView, 1, null);
				}
				if (Toast.LastShown != null)
					s.AppendLine ("toast: " + Quote (Toast.LastShown));
				if (ActivityStack.LastOutsideIntent != null)
					s.AppendLine ("outside intent: " + ActivityStack.LastOutsideIntent.Action + " " + ActivityStack.LastOutsideIntent.Data);
				var notifications = ((NotificationManager)Application.Context?.GetSystemService (Context.NotificationService))?.Posted;
				if (notifications != null)
					lock (notifications)
						foreach (var posted in notifications.OrderBy (n => n.Key))
							s.AppendLine ("notification " + posted.Key + ": " + Quote (posted.Value.Title) + " " + Quote (posted.Value.Text));
				lock (uiErrors) {
					foreach (var e in uiErrors.Skip (uiErrorsShown))
						s.AppendLine ("error: " + e.GetType ().Name + ": " + e.Message);
					uiErrorsShown = uiErrors.Count;
				}
				return s.ToString ();
			});
		}

		void Dump (StringBuilder s, View view, int depth, string prefix)
		{
			s.Append (' ', depth * 2).Append (prefix).AppendLine (Line (view));
			if (!(view is ViewGroup group))
				return;
			var drawers = group as Android.Support.V4.Widget.DrawerLayout;
			for (int i = 0; i < group.ChildCount; i++) {
				var child = group.GetChildAt (i);
				if (child.Visibility != ViewStates.Visible || MovedOut (group, child))
					continue;
				if (drawers != null && i > 0 && !drawers.IsDrawerOpen (DrawerSide (child))) {
					s.Append (' ', (depth + 1) * 2).AppendLine ("(" + SideName (DrawerSide (child)) + " drawer, closed)");
					continue;
				}
				Dump (s, child, depth + 1, group is AdapterView ? "[" + i + "] " : drawers != null && i > 0 ? "(" + SideName (DrawerSide (child)) + " drawer) " : null);
			}
		}

		/// <summary>A drawer layout's child after the first is a drawer: at the end when its layout_gravity says so, else at the start.</summary>
		static int DrawerSide (View child)
		{
			var gravity = Android.Views.LayoutInflater.AttributesOf (child)?.GetAttributeValue (AndroidNs, "layout_gravity") ?? "";
			return gravity.Contains ("end") || gravity.Contains ("right") ? Android.Support.V4.View.GravityCompat.End : Android.Support.V4.View.GravityCompat.Start;
		}

		/// <summary>A child moved sideways out of its parent (a swiped row's front view) is out of sight.</summary>
		static bool MovedOut (ViewGroup group, View child) => group.Width > 0 && Math.Abs (child.TranslationX) >= group.Width;

		static string SideName (int side) { return side == Android.Support.V4.View.GravityCompat.End ? "end" : "start"; }

		string Line (View view)
		{
			var s = new StringBuilder (view.GetType ().Name);
			var id = IdName (view.Id);
			if (id != null)
				s.Append (" #").Append (id);
			if (view is TextView text) {
				s.Append (' ').Append (Quote (text.Text));
				if (string.IsNullOrEmpty (text.Text) && !string.IsNullOrEmpty (text.Hint))
					s.Append (" hint=").Append (Quote (text.Hint));
				if (!string.IsNullOrEmpty (text.Error))
					s.Append (" error=").Append (Quote (text.Error));
			}
			if (view is SeekBar seek)
				s.Append (' ').Append (seek.Progress).Append ('/').Append (seek.Max);
			if (view is NumberPicker picker)
				s.Append (' ').Append (Quote (Entries (picker).ElementAtOrDefault (picker.Value - picker.MinValue)));
			if (DrawableName (view) is string picture)
				s.Append (" @").Append (picture);
			var check = view.GetType ().GetProperty ("Checked", typeof (bool));
			if (check != null)
				s.Append ((bool)check.GetValue (view) ? " checked" : " unchecked");
			if (!view.Enabled)
				s.Append (" disabled");
			return s.ToString ();
		}

		/// <summary>The name of the drawable resource an image view shows (the picture a phone shows), if it shows one.</summary>
		static string DrawableName (View view) =>
			(view as ImageView)?.Drawable is Android.Graphics.Drawables.ResourceDrawable drawable ? Android.Views.LayoutInflater.ResourceName ("drawable", drawable.Id) : null;

		static string IdName (int id)
		{
			if (id == -1 || id == 0)
				return null;
			return Android.Views.LayoutInflater.ResourceName ("id", id) ?? id.ToString ();
		}

		static string Quote (string text)
		{
			return "\"" + (text ?? "").Replace ("\\", "\\\\").Replace ("\"", "\\\"").Replace ("\n", "\\n") + "\"";
		}

		static string DialogLine (Dialog dialog)
		{
			var s = new StringBuilder (dialog.GetType ().Name);
			if (!string.IsNullOrEmpty (dialog.Title))
				s.Append (" title=").Append (Quote (dialog.Title));
			if (dialog is AlertDialog alert) {
				if (!string.IsNullOrEmpty (alert.Message))
					s.Append (' ').Append (Quote (alert.Message));
				foreach (var button in alert.Buttons.OrderBy (b => b.Key))
					s.Append (" [").Append (button.Value).Append (']');
			} else if (dialog is ProgressDialog progress && !string.IsNullOrEmpty (progress.Message))
				s.Append (' ').Append (Quote (progress.Message));
			return s.ToString ();
		}

		// ---- finding views ----

		/// <summary>The visible views of the screen in front, in tree order (the action bar's own view first).</summary>
		IEnumerable<View> Visible ()
		{
			var top = Current;
			if (top == null)
				yield break;
			var dialog = OpenContentDialog ();
			if (dialog != null) {
				foreach (var v in Visible (dialog.ContentView))
					yield return v;
				yield break;
			}
			if (top.ActionBar != null && top.ActionBar.IsShowing && top.ActionBar.DisplayShowCustomEnabled && top.ActionBar.CustomView != null)
				foreach (var v in Visible (top.ActionBar.CustomView))
					yield return v;
			if (top.ContentView != null)
				foreach (var v in Visible (top.ContentView))
					yield return v;
		}

		IEnumerable<View> Visible (View view)
		{
			if (view.Visibility != ViewStates.Visible)
				yield break;
			yield return view;
			if (!(view is ViewGroup group))
				yield break;
			var drawers = group as Android.Support.V4.Widget.DrawerLayout;
			for (int i = 0; i < group.ChildCount; i++) {
				var child = group.GetChildAt (i);
				if (drawers != null && i > 0 && !drawers.IsDrawerOpen (DrawerSide (child)) || MovedOut (group, child))
					continue;
				foreach (var v in Visible (child))
					yield return v;
			}
		}

		/// <summary>A visible view by its id name (or "ID#N", the Nth with it), else by its text (exact, then ignoring case), else by its picture's name.</summary>
		public View Find (string idOrText)
		{
			return OnUi (() => FindOnUi (idOrText));
		}

		View FindOnUi (string idOrText)
		{
			var views = Visible ().ToList ();
			return views.FirstOrDefault (v => IdName (v.Id) == idOrText)
				?? NthWithId (views, idOrText)
				?? views.FirstOrDefault (v => v is TextView t && (t.Text ?? "").Trim () == idOrText.Trim ())
				?? views.FirstOrDefault (v => v is TextView t && string.Equals ((t.Text ?? "").Trim (), idOrText.Trim (), StringComparison.OrdinalIgnoreCase))
				?? views.FirstOrDefault (v => DrawableName (v) == idOrText)
				?? throw new ArgumentException ("No visible view " + idOrText);
		}

		/// <summary>"ID#N": the Nth (from 1) visible view with that id name, where several share it.</summary>
		static View NthWithId (List<View> views, string idAndN)
		{
			int hash = idAndN.LastIndexOf ('#');
			if (hash <= 0 || !int.TryParse (idAndN.Substring (hash + 1), out var n) || n < 1)
				return null;
			return views.Where (v => IdName (v.Id) == idAndN.Substring (0, hash)).ElementAtOrDefault (n - 1);
		}

		/// <summary>The dialog on top when it shows a view of its own (an alert too, given one: a date or time picker): touches go to its views.</summary>
		static Dialog OpenContentDialog ()
		{
			var open = Dialog.Showing;
			var top = open.Count > 0 ? open [open.Count - 1] : null;
			return top != null && top.ContentView != null ? top : null;
		}

		/// <summary>A dialog on top takes the touch: none may be showing unless the act is on it.</summary>
		static void NoDialog ()
		{
			var open = Dialog.Showing;
			if (open.Count > 0 && OpenContentDialog () == null)
				throw new InvalidOperationException ("A dialog is open: " + DialogLine (open [open.Count - 1]));
		}

		// ---- acting ----

		/// <summary>
		/// Taps a button of the dialog on top by its text, else the visible view with that id name or
		/// text: the touch goes to the first of it and its parents that handles a touch or a click (a
		/// list row picks the row).
		/// </summary>
		public void Tap (string idOrText)
		{
			OnUi (() => {
				var open = Dialog.Showing;
				if (open.Count > 0 && open [open.Count - 1] is AlertDialog alert) {
					var button = alert.Buttons.FirstOrDefault (b => string.Equals (b.Value?.Trim (), idOrText.Trim (), StringComparison.OrdinalIgnoreCase));
					if (button.Value != null) {
						alert.Tap (button.Key);
						return;
					}
				}
				NoDialog ();
				var view = FindOnUi (idOrText);
				if (!view.Enabled)
					throw new InvalidOperationException (idOrText + " is disabled");
				for (var v = view; v != null; v = v.Parent as View) {
					if (NotClickable (v))
						continue;
					if (v.Parent is AdapterView list && !(v is AdapterView)) {
						int position = list.IndexOfChild (v);
						if (Touch (v) || v.PerformClick () || list.PerformItemClick (v, position, ItemId (list, position)))
							return;
						continue;
					}
					if (Touch (v) || v.PerformClick ())
						return;
				}
				throw new InvalidOperationException ("Nothing answers a tap on " + idOrText);
			});
		}

		/// <summary>A view its layout makes not clickable (android:clickable="false") takes no tap: it goes to its parent.</summary>
		static bool NotClickable (View view) =>
			Android.Views.LayoutInflater.AttributesOf (view)?.GetAttributeValue (AndroidNs, "clickable") == "false";

		/// <summary>A finger down and up on the view: true if its touch listener (or its own touch handling) took them.</summary>
		static bool Touch (View view) =>
			view.DispatchTouchEvent (new MotionEvent (MotionEventActions.Down)) & view.DispatchTouchEvent (new MotionEvent (MotionEventActions.Up));

		/// <summary>
		/// Types text into the visible text field with that id name ("ID#N": the Nth with it; or showing
		/// that hint), as a keyboard does: its text events fire. A dialog on top with a view of its own
		/// (an alert's too) takes the typing into its fields.
		/// </summary>
		public void Type (string id, string text)
		{
			OnUi (() => {
				var open = Dialog.Showing;
				var dialog = open.Count > 0 && open [open.Count - 1].ContentView != null ? open [open.Count - 1] : null;
				if (dialog == null)
					NoDialog ();
				var views = (dialog != null ? Visible (dialog.ContentView) : Visible ()).ToList ();
				var field = (views.FirstOrDefault (v => IdName (v.Id) == id) ?? NthWithId (views, id)) as TextView
					?? views.OfType<EditText> ().FirstOrDefault (v => string.Equals (v.Hint, id, StringComparison.OrdinalIgnoreCase))
					?? throw new ArgumentException ("No visible text field " + id);
				if (!field.Enabled)
					throw new InvalidOperationException (id + " is disabled");
				field.Text = text;
			});
		}

		/// <summary>Presses the keyboard's enter key (down, then up) in the visible text field with that id name ("ID#N": the Nth with it).</summary>
		public void Enter (string id)
		{
			OnUi (() => {
				NoDialog ();
				var views = Visible ().ToList ();
				var field = (views.OfType<TextView> ().FirstOrDefault (v => IdName (v.Id) == id) ?? NthWithId (views, id) as TextView) ?? throw new ArgumentException ("No visible text field " + id);
				field.DispatchKeyEvent (new KeyEvent (KeyEventActions.Down, Keycode.Enter));
				field.DispatchKeyEvent (new KeyEvent (KeyEventActions.Up, Keycode.Enter));
			});
		}

		/// <summary>Taps row n (from 0) of the visible list with that id name: the row's touch listener, else the list's item click, else the row's click (a spinner: picks item n of its drop-down).</summary>
		public void Row (string listId, int n)
		{
			OnUi (() => {
				NoDialog ();
				var list = Visible ().OfType<AdapterView> ().FirstOrDefault (v => IdName (v.Id) == listId)
					?? throw new ArgumentException ("No visible list " + listId);
				int rows = list is Spinner ? list.Count : list.ChildCount;    // a spinner shows its selected row only; its drop-down holds them all
				if (n < 0 || n >= rows)
					throw new ArgumentException (listId + " has " + rows + " rows");
				var row = list.GetChildAt (list is Spinner ? 0 : n);
				bool touched = !(list is Spinner) && Touch (row);
				if (!touched && !list.PerformItemClick (row, n, ItemId (list, n)) && !row.PerformClick ())
					throw new InvalidOperationException ("Nothing answers a tap on row " + n + " of " + listId);
			});
		}

		/// <summary>Turns visible number picker n (from 0) to the entry with that text, as a finger turns its wheel.</summary>
		public void Pick (int n, string text)
		{
			OnUi (() => {
				NoDialog ();
				var picker = Visible ().OfType<NumberPicker> ().ElementAtOrDefault (n) ?? throw new ArgumentException ("No visible number picker " + n);
				int i = Array.FindIndex (Entries (picker), e => string.Equals (e.Trim (), text.Trim (), StringComparison.OrdinalIgnoreCase));
				picker.Value = picker.MinValue + (i >= 0 ? i : throw new ArgumentException ("Number picker " + n + " has no " + text));
			});
		}

		/// <summary>Moves the seek bar that is, or is first inside, the visible view with that id name (or text) to that progress, as a finger drags it: its change handlers hear it.</summary>
		public void Seek (string idOrText, int progress)
		{
			OnUi (() => {
				NoDialog ();
				var bar = Visible (FindOnUi (idOrText)).OfType<SeekBar> ().FirstOrDefault () ?? throw new ArgumentException ("No seek bar in " + idOrText);
				if (!bar.Enabled)
					throw new InvalidOperationException (idOrText + " is disabled");
				bar.Progress = progress;
			});
		}

		/// <summary>
		/// Pulls the visible view with that id name (or text) down, as a finger does: put on it near
		/// its top, drawn half the screen down in small steps, lifted.
		/// </summary>
		public void Pull (string idOrText)
		{
			OnUi (() => {
				NoDialog ();
				var view = FindOnUi (idOrText);
				Place (view);
				float height = Current.WindowManager.DefaultDisplay.Height;
				var points = Enumerable.Range (0, 26).Select (i => (view.Width / 2f, height * (0.05f + 0.02f * i))).ToArray ();
				if (!Stroke (view, points))
					throw new InvalidOperationException ("Nothing answers a pull on " + idOrText);
			});
		}

		/// <summary>
		/// Swipes row n (from 0) of the visible list with that id name to the left (or to the right),
		/// as a finger does: put on the row, drawn most of the way across it in small steps, lifted.
		/// </summary>
		public void Swipe (string listId, int n, bool right = false)
		{
			OnUi (() => {
				NoDialog ();
				var list = Visible ().OfType<AdapterView> ().FirstOrDefault (v => IdName (v.Id) == listId)
					?? throw new ArgumentException ("No visible list " + listId);
				if (n < 0 || n >= list.ChildCount)
					throw new ArgumentException (listId + " has " + list.ChildCount + " rows");
				var row = list.GetChildAt (n);
				Place (row);
				var points = Enumerable.Range (0, 11).Select (i => (row.Width * (right ? 0.1f + 0.08f * i : 0.9f - 0.08f * i), row.Height / 2f)).ToArray ();
				if (!Stroke (row, points))
					throw new InvalidOperationException ("Nothing answers a swipe on row " + n + " of " + listId);
			});
		}

		/// <summary>
		/// Gives the view and its parents a place on the screen where they have none (the stand-in lays
		/// out nothing), as a phone's layout would: a view fills its parent (the top one the screen), a
		/// list's rows stand one under the other, a tenth of the list high.
		/// </summary>
		void Place (View view)
		{
			var parent = view.Parent as View;
			if (parent != null)
				Place (parent);
			if (view.Width > 0 || view.Height > 0)
				return;
			var display = Current.WindowManager.DefaultDisplay;
			if (parent is AdapterView list) {
				int row = list.Height / 10, i = list.IndexOfChild (view);
				view.Layout (0, i * row, list.Width, (i + 1) * row);
			} else
				view.Layout (0, 0, parent?.Width ?? display.Width, parent?.Height ?? display.Height);
		}

		/// <summary>
		/// A finger put on the view at the first point (in the view's own coordinates), moved through the
		/// others and lifted at the last, each event sent as Android sends it: every group from the root
		/// down may take it (OnInterceptTouchEvent; the view that had the stroke then gets a cancel), else
		/// the view that took the first event gets it; the first goes to the view, then, while none takes
		/// it, to its parents in turn. False if none takes the first.
		/// </summary>
		static bool Stroke (View view, (float X, float Y)[] points)
		{
			var path = new List<View> ();
			for (var v = view; v != null; v = v.Parent as View)
				path.Insert (0, v);
			// the point in the coordinates of the view at k on the path
			MotionEvent At (int k, MotionEventActions action, (float X, float Y) p)
			{
				for (int i = path.Count - 1; i > k; i--) {
					p.X += path [i].Left - path [i - 1].ScrollX;
					p.Y += path [i].Top - path [i - 1].ScrollY;
				}
				return new MotionEvent (action, p.X, p.Y);
			}
			int target = -1;
			for (int n = 0; n < points.Length; n++) {
				var action = n == 0 ? MotionEventActions.Down : n == points.Length - 1 ? MotionEventActions.Up : MotionEventActions.Move;
				int taker = -1;
				for (int k = 0; k < (n == 0 ? path.Count - 1 : target) && taker < 0; k++)
					if (path [k] is ViewGroup group && group.OnInterceptTouchEvent (At (k, action, points [n])))
						taker = k;
				if (n == 0) {
					for (target = taker >= 0 ? taker : path.Count - 1; target >= 0; target--)
						if (path [target].DispatchTouchEvent (At (target, action, points [n])))
							break;
					if (target < 0)
						return false;
				} else if (taker >= 0) {
					path [target].DispatchTouchEvent (At (target, MotionEventActions.Cancel, points [n]));
					target = taker;
				} else
					path [target].DispatchTouchEvent (At (target, action, points [n]));
			}
			return true;
		}

		/// <summary>A number picker's entries: its displayed values, else its numbers.</summary>
		static string[] Entries (NumberPicker picker) =>
			picker.GetDisplayedValues () ?? Enumerable.Range (picker.MinValue, picker.MaxValue - picker.MinValue + 1).Select (v => v.ToString ()).ToArray ();

		static long ItemId (AdapterView list, int position)
		{
			var adapter = list.GetType ().GetProperty ("Adapter")?.GetValue (list) as IAdapter;
			try {
				return adapter != null && position < adapter.Count ? adapter.GetItemId (position) : position;
			} catch (Exception) {
				return position;
			}
		}

		/// <summary>
		/// The back button: it cancels the dialog on top (when cancelable), else closes an open drawer,
		/// else the activity in front handles it (OnBackPressed; an activity without one finishes).
		/// </summary>
		public void Back ()
		{
			OnUi (() => {
				var open = Dialog.Showing;
				if (open.Count > 0) {
					var dialog = open [open.Count - 1];
					if (dialog.Cancelable)
						dialog.Dismiss ();
					return;
				}
				var top = Current;
				if (top == null)
					return;
				var drawers = top.ContentView as Android.Support.V4.Widget.DrawerLayout ?? Visible ().OfType<Android.Support.V4.Widget.DrawerLayout> ().FirstOrDefault ();
				if (drawers != null && (drawers.IsDrawerOpen (Android.Support.V4.View.GravityCompat.Start) || drawers.IsDrawerOpen (Android.Support.V4.View.GravityCompat.End))) {
					drawers.CloseDrawers ();
					return;
				}
				if (Method (top, "OnBackPressed") != null)
					Invoke<object> (top, "OnBackPressed");
				else
					top.Finish ();
			});
		}

		/// <summary>
		/// Picks the options-menu item with that title: "home" is the action bar's home button (it
		/// opens the navigation drawer); other items are those the activity and its fragments with an
		/// options menu put in the menu. The activity hears it first, then the fragments.
		/// </summary>
		public void Menu (string title)
		{
			OnUi (() => {
				NoDialog ();
				var top = Current ?? throw new InvalidOperationException ("No activity");
				var menu = MenuProxy.Create ();
				if (string.Equals (title, "home", StringComparison.OrdinalIgnoreCase))
					menu.Items.Add (new MenuProxy.Item (Android.Resource.Id.Home, "home"));
				else
					FillMenu (top, menu);
				var picked = menu.Items.FirstOrDefault (i => i.Visible && i.Enabled && string.Equals (i.Title?.Trim (), title.Trim (), StringComparison.OrdinalIgnoreCase))
					?? throw new ArgumentException ("No menu item " + title + (menu.Items.Count == 0 ? "" : "; the menu has " + string.Join (", ", menu.Items.Select (i => i.Title))));
				var item = picked.AsMenuItem ();
				if (Invoke<bool> (top, "OnOptionsItemSelected", item))
					return;
				foreach (var fragment in MenuFragments (top))
					if (Invoke<bool> (fragment, "OnOptionsItemSelected", item))
						return;
			});
		}

		void FillMenu (Activity top, MenuProxy menu)
		{
			var imenu = menu.AsMenu ();
			Invoke<object> (top, "OnCreateOptionsMenu", imenu);
			var inflater = top.GetType ().GetProperty ("MenuInflater")?.GetValue (top)
				?? (typeof (View).Assembly.GetType ("Android.Views.MenuInflater") is Type t && t.GetConstructor (new[] { typeof (Context) }) is ConstructorInfo c ? c.Invoke (new object[] { top }) : null);
			foreach (var fragment in MenuFragments (top))
				if (inflater != null)
					Invoke<object> (fragment, "OnCreateOptionsMenu", imenu, inflater);
			Invoke<object> (top, "OnPrepareOptionsMenu", imenu);
		}

		static IEnumerable<Android.Support.V4.App.Fragment> MenuFragments (Activity top)
		{
			if (!(top is Android.Support.V4.App.FragmentActivity fa))
				return Enumerable.Empty<Android.Support.V4.App.Fragment> ();
			return fa.SupportFragmentManager.Fragments.Where (f => f.HasOptionsMenu && f.IsResumed).ToList ();
		}

		/// <summary>Calls the most derived public or protected method of that name taking those arguments, if there is one.</summary>
		static T Invoke<T> (object target, string name, params object[] args)
		{
			var method = Method (target, name, args);
			if (method == null)
				return default (T);
			try {
				var result = method.Invoke (target, args);
				return result is T r ? r : default (T);
			} catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
				throw;
			}
		}

		static MethodInfo Method (object target, string name, params object[] args)
		{
			return target.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where (m => m.Name == name && m.GetParameters ().Length == args.Length
					&& m.GetParameters ().Zip (args, (p, a) => a == null || p.ParameterType.IsInstanceOfType (a)).All (ok => ok))
				.OrderByDescending (m => Depth (m.DeclaringType))
				.FirstOrDefault ();
		}

		static int Depth (Type t)
		{
			int depth = 0;
			for (; t != null; t = t.BaseType)
				depth++;
			return depth;
		}
	}
}
