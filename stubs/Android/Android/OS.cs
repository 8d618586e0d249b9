// Stand-in for Android.OS: the one UI thread (a looper that runs posted work in order on a
// dedicated thread, or on the host's thread when the host makes it the UI thread; as on Xamarin.Android,
// an await begun on it goes on on it, and an error thrown there reaches the app's
// AppDomain.UnhandledException handlers and ends the app), handlers and bundles.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
	public sealed class Looper : Java.Lang.Object
	{
		static readonly Looper main = new Looper ();
		readonly List<(DateTime due, long seq, Action action, object owner)> queue = new List<(DateTime, long, Action, object)> ();
		long sequence;
		System.Threading.Thread thread;
		int busy;

		public static Looper MainLooper { get { main.EnsureStarted (); return main; } }
		public static Looper MyLooper () { return main.IsCurrentThread ? main : null; }
		internal bool IsCurrentThread { get { return thread == System.Threading.Thread.CurrentThread; } }
		public Java.Lang.Thread Thread { get { return null; } }

		void EnsureStarted ()
		{
			lock (queue) {
				if (thread != null)
					return;
				thread = new System.Threading.Thread (Loop) { IsBackground = true, Name = "main" };
				thread.Start ();
			}
		}

		internal void Post (Action action, long delayMillis = 0, object owner = null)
		{
			EnsureStarted ();
			lock (queue) {
				queue.Add ((DateTime.UtcNow.AddMilliseconds (delayMillis), sequence++, action, owner));
				queue.Sort ((a, b) => a.due != b.due ? a.due.CompareTo (b.due) : a.seq.CompareTo (b.seq));
				Monitor.PulseAll (queue);
			}
		}

		/// <summary>Drops the work that owner posted and that has not run yet.</summary>
		internal void Remove (object owner)
		{
			lock (queue)
				queue.RemoveAll (q => q.owner == owner);
		}

		/// <summary>Runs the action on the UI thread and waits for it (the host's way in).</summary>
		public static void Run (Action action)
		{
			if (main.IsCurrentThread) {
				action ();
				return;
			}
			System.Exception error = null;
			using (var done = new ManualResetEventSlim ()) {
				main.Post (() => { try { action (); } catch (System.Exception e) { error = e; } finally { done.Set (); } });
				done.Wait ();
			}
			if (error != null)
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture (error).Throw ();
		}

		/// <summary>
		/// Makes the calling thread (the host's) the UI thread instead of a thread of the looper's own:
		/// posted work then runs only while that thread runs RunPending. Called before anything is posted.
		/// </summary>
		public static void PrepareMainLooper ()
		{
			lock (main.queue) {
				if (main.thread != null && !main.IsCurrentThread)
					throw new InvalidOperationException ("The main looper already runs on another thread");
				main.thread = System.Threading.Thread.CurrentThread;
			}
			SynchronizationContext.SetSynchronizationContext (new UiContext ());
		}

		/// <summary>The UI thread's synchronization context (Xamarin.Android gives the main thread one): what an await begun there continues with is posted back to it.</summary>
		sealed class UiContext : SynchronizationContext
		{
			public override void Post (SendOrPostCallback d, object state) { main.Post (() => d (state)); }
			public override void Send (SendOrPostCallback d, object state) { Run (() => d (state)); }
			public override SynchronizationContext CreateCopy () { return this; }
		}

		/// <summary>On the UI thread that PrepareMainLooper made: runs the work due, and what falls due, for that long (0: only what is due now).</summary>
		public static void RunPending (int millis = 0)
		{
			if (!main.IsCurrentThread)
				throw new InvalidOperationException ("RunPending runs on the UI thread");
			var end = DateTime.UtcNow.AddMilliseconds (millis);
			while (true) {
				Action next;
				lock (main.queue) {
					var now = DateTime.UtcNow;
					if (main.queue.Count == 0 || main.queue [0].due > now) {
						if (now >= end)
							return;
						var wait = end - now;
						if (main.queue.Count > 0 && main.queue [0].due - now < wait)
							wait = main.queue [0].due - now;
						Monitor.Wait (main.queue, Math.Max (1, (int)wait.TotalMilliseconds));
						continue;
					}
					next = main.queue [0].action;
					main.queue.RemoveAt (0);
				}
				main.RunOne (next);
			}
		}

		/// <summary>Told of each error that posted work threw on the UI thread (the host shows them).</summary>
		public static event Action<System.Exception> UncaughtException;

		/// <summary>
		/// Ends the app after an error on the UI thread, once its handlers (AppDomain.UnhandledException)
		/// have seen it, as Android ends a crashed app's process: the host sets how (its process exits;
		/// in a test, whose process outlives the app, the app's screens close). Unset, the app goes on.
		/// </summary>
		public static Action<System.Exception> EndApp;

		/// <summary>True while nothing is due now and nothing runs.</summary>
		public static bool IsIdle {
			get {
				lock (main.queue)
					return main.busy == 0 && (main.queue.Count == 0 || main.queue [0].due > DateTime.UtcNow);
			}
		}

		void Loop ()
		{
			SynchronizationContext.SetSynchronizationContext (new UiContext ());
			while (true) {
				Action next;
				lock (queue) {
					while (queue.Count == 0 || queue [0].due > DateTime.UtcNow) {
						if (queue.Count == 0)
							Monitor.Wait (queue);
						else
							Monitor.Wait (queue, Math.Max (1, (int)(queue [0].due - DateTime.UtcNow).TotalMilliseconds));
					}
					next = queue [0].action;
					queue.RemoveAt (0);
					busy = 1;
				}
				try {
					RunOne (next);
				} finally {
					lock (queue)
						busy = 0;
				}
			}
		}

		void RunOne (Action next)
		{
			try {
				next ();
			} catch (System.Exception e) {
				Console.Error.WriteLine ("Uncaught exception on the UI thread, the app ends: " + e);
				System.Runtime.ExceptionServices.ExceptionHandling.RaiseAppDomainUnhandledExceptionEvent (e);
				UncaughtException?.Invoke (e);
				EndApp?.Invoke (e);
			}
		}
	}

	public class Handler : Java.Lang.Object
	{
		public Handler () { }
		public Handler (Looper looper) { }
		public bool Post (Action action) { Looper.MainLooper.Post (action, 0, this); return true; }
		public bool Post (Java.Lang.IRunnable runnable) { return Post (runnable.Run); }
		public bool PostDelayed (Action action, long delayMillis) { Looper.MainLooper.Post (action, delayMillis, this); return true; }
		public bool PostDelayed (Java.Lang.IRunnable runnable, long delayMillis) { return PostDelayed (runnable.Run, delayMillis); }
		/// <summary>With a null token, drops everything this handler posted that has not run yet (nothing is posted with a token).</summary>
		public void RemoveCallbacksAndMessages (Java.Lang.Object token) { if (token == null) Looper.MainLooper.Remove (this); }
	}

	public class Message : Java.Lang.Object { }

	public class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object> ();
		public Bundle () { }
		public bool ContainsKey (string key) { return values.ContainsKey (key); }
		public void PutString (string key, string value) { values [key] = value; }
		public void PutInt (string key, int value) { values [key] = value; }
		public void PutLong (string key, long value) { values [key] = value; }
		public void PutBoolean (string key, bool value) { values [key] = value; }
		public void PutDouble (string key, double value) { values [key] = value; }
		public void PutFloat (string key, float value) { values [key] = value; }
		public void PutParcelable (string key, IParcelable value) { values [key] = value; }
		public IParcelable GetParcelable (string key) { return values.TryGetValue (key, out var v) ? v as IParcelable : null; }
		public string GetString (string key) { return values.TryGetValue (key, out var v) ? v as string : null; }
		public string GetString (string key, string defaultValue) { return values.TryGetValue (key, out var v) ? v as string : defaultValue; }
		public int GetInt (string key, int defaultValue = 0) { return values.TryGetValue (key, out var v) ? Convert.ToInt32 (v) : defaultValue; }
		public long GetLong (string key, long defaultValue = 0) { return values.TryGetValue (key, out var v) ? Convert.ToInt64 (v) : defaultValue; }
		public bool GetBoolean (string key, bool defaultValue = false) { return values.TryGetValue (key, out var v) ? Convert.ToBoolean (v) : defaultValue; }
		public double GetDouble (string key, double defaultValue = 0) { return values.TryGetValue (key, out var v) ? Convert.ToDouble (v) : defaultValue; }
		public float GetFloat (string key, float defaultValue = 0) { return values.TryGetValue (key, out var v) ? Convert.ToSingle (v) : defaultValue; }
		public void PutAll (Bundle other) { foreach (var kv in other.values) values [kv.Key] = kv.Value; }
		public ICollection<string> KeySet () { return values.Keys; }
		public void PutStringArrayList (string key, IList<string> value) { values [key] = value == null ? null : new List<string> (value); }
		public IList<string> GetStringArrayList (string key) { return values.TryGetValue (key, out var v) ? v as IList<string> : null; }

		/// <summary>The value as a Java object (texts and numbers wrapped), or null.</summary>
		public Java.Lang.Object Get (string key)
		{
			switch (GetValue (key)) {
			case Java.Lang.Object o: return o;
			case string s: return new Java.Lang.String (s);
			case int i: return new Java.Lang.Integer (i);
			case long l: return new Java.Lang.Long (l);
			default: return null;
			}
		}

		internal object GetValue (string key) { return values.TryGetValue (key, out var v) ? v : null; }
		internal void Put (string key, object value) { values [key] = value; }
	}

	public static class Build
	{
		public static string Model { get { return "Stand-in"; } }
		public static string Manufacturer { get { return "Stand-in"; } }
		public static string Serial { get { return "0000"; } }
		public static class VERSION
		{
			public static BuildVersionCodes SdkInt { get { return BuildVersionCodes.Lollipop; } }
			public static string Release { get { return "5.0"; } }
		}
	}

	public enum BuildVersionCodes { IceCreamSandwich = 14, JellyBean = 16, JellyBeanMr2 = 18, Kitkat = 19, Lollipop = 21 }
}
