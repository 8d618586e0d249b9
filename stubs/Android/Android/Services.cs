// Stand-in for Android's services and their kin: Service / IntentService (StartService makes the
// service named by the intent; an IntentService handles each intent on a worker thread; BindService
// makes it if asked and hands its OnBind binder to the connection on the UI thread, another app's
// service is looked up by its bind action; a service that only bindings made is destroyed when the
// last one unbinds), BroadcastReceiver (and the receivers the app declares with [BroadcastReceiver]
// and [IntentFilter]: SendBroadcast makes one for each broadcast that matches), PendingIntent,
// TaskStackBuilder (the pending intent of its last intent), broadcast receivers (registered with an
// intent filter; a broadcast, such as the Bluetooth adapter's state change, reaches them on the UI
// thread), notifications (Notification.Builder;
// NotificationManager keeps what was posted), PowerManager wake locks (counted, nothing more) and
// org.json's JSONObject (over System.Text.Json).
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;

namespace Android.App
{
	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute
	{
	}

	/// <summary>The broadcasts a receiver declared to the system takes: those with one of these actions.</summary>
	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute (string[] actions) { Actions = actions; }
		public string[] Actions { get; }
	}

	public abstract class Service : ContextWrapper
	{
		static readonly Dictionary<Type, Service> running = new Dictionary<Type, Service> ();
		static readonly Dictionary<IServiceConnection, Type> bindings = new Dictionary<IServiceConnection, Type> ();
		bool started;

		static Service Running (Type type, bool create)
		{
			Service service;
			bool created = false;
			lock (running) {
				if (!running.TryGetValue (type, out service) && create) {
					running [type] = service = (Service)Activator.CreateInstance (type);
					created = true;
				}
			}
			if (created) {
				service.OnCreate ();
			}
			return service;
		}

		public static ComponentName Start (Intent intent)
		{
			var service = Running (intent.Component, true);
			service.started = true;
			service.OnStartCommand (intent, 0, 0);
			return new ComponentName (intent.Component);
		}

		internal static bool BindTo (Intent intent, IServiceConnection conn, Bind flags)
		{
			if (intent.Component == null) {
				// Another app's service, found under its bind action among the system services' makers.
				var outside = intent.Action == null ? null : SystemServices.Get (intent.Action) as Android.OS.IBinder;
				if (outside == null)
					return false;
				new Android.OS.Handler ().Post (() => conn.OnServiceConnected (null, outside));
				return true;
			}
			var service = Running (intent.Component, (flags & Bind.AutoCreate) != 0);
			if (service == null)
				return false;
			lock (running)
				bindings [conn] = intent.Component;
			var binder = service.OnBind (intent);
			new Android.OS.Handler ().Post (() => conn.OnServiceConnected (new ComponentName (intent.Component), binder));
			return true;
		}

		internal static void Unbind (IServiceConnection conn)
		{
			Type type;
			bool last;
			lock (running) {
				if (!bindings.TryGetValue (conn, out type))
					return;
				bindings.Remove (conn);
				last = !bindings.ContainsValue (type);
			}
			var service = Running (type, false);
			if (last && service != null && !service.started)
				Stop (type);
		}

		public static bool Stop (Type type)
		{
			Service service;
			lock (running) {
				if (!running.TryGetValue (type, out service)) {
					return false;
				}
				running.Remove (type);
			}
			service.OnDestroy ();
			return true;
		}

		public virtual void OnCreate () { }
		public virtual StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId) { return StartCommandResult.Sticky; }
		public virtual Android.OS.IBinder OnBind (Intent intent) { return null; }
		public virtual void OnDestroy () { }
		public void StopSelf () { Stop (GetType ()); }
	}

	public enum StartCommandResult { NotSticky = 2, Sticky = 1, RedeliverIntent = 3 }

	[Flags]
	public enum StartCommandFlags { None = 0, Redelivery = 1, Retry = 2 }

	public abstract class IntentService : Service
	{
		public override StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId)
		{
			new Thread (() => OnHandleIntent (intent)).Start ();
			return StartCommandResult.NotSticky;
		}

		protected abstract void OnHandleIntent (Intent intent);
	}

	public partial class PendingIntent : Java.Lang.Object
	{
		public Intent Intent { get; private set; }
		public IntentSender IntentSender { get { return new IntentSender (Intent); } }

		public static PendingIntent GetActivity (Context context, int requestCode, Intent intent, int flags)
		{
			return new PendingIntent { Intent = intent, context = context, requestCode = requestCode };
		}
	}

	public class Notification : Java.Lang.Object
	{
		public string Title;
		public string Text;
		public int Number;
		public PendingIntent ContentIntent;

		public class Builder : Java.Lang.Object
		{
			readonly Notification notification = new Notification ();

			public Builder (Context context) { }
			public Builder SetAutoCancel (bool autoCancel) { return this; }
			public Builder SetContentIntent (PendingIntent intent) { notification.ContentIntent = intent; return this; }
			public Builder SetContentTitle (string title) { notification.Title = title; return this; }
			public Builder SetContentText (string text) { notification.Text = text; return this; }
			public Builder SetNumber (int number) { notification.Number = number; return this; }
			public Builder SetSmallIcon (int icon) { return this; }
			public Notification Build () { return notification; }
		}
	}

	/// <summary>Builds the back stack of a notification's activity; its pending intent starts the last intent added.</summary>
	public class TaskStackBuilder : Java.Lang.Object
	{
		readonly Context context;
		readonly List<Intent> intents = new List<Intent> ();

		TaskStackBuilder (Context context) { this.context = context; }
		public static TaskStackBuilder Create (Context context) { return new TaskStackBuilder (context); }

		/// <summary>No activity of the app declares a parent: nothing is added.</summary>
		public TaskStackBuilder AddParentStack (Java.Lang.Class sourceActivityClass) { return this; }
		public TaskStackBuilder AddNextIntent (Intent nextIntent) { intents.Add (nextIntent); return this; }

		public PendingIntent GetPendingIntent (int requestCode, PendingIntentFlags flags)
		{
			return intents.Count == 0 ? null : PendingIntent.GetActivity (context, requestCode, intents [intents.Count - 1], (int)flags);
		}
	}

	public class NotificationManager : Java.Lang.Object
	{
		public readonly Dictionary<int, Notification> Posted = new Dictionary<int, Notification> ();

		public void Notify (int id, Notification notification)
		{
			lock (Posted) {
				Posted [id] = notification;
			}
		}
	}
}

namespace Android.Content
{
	public class ComponentName : Java.Lang.Object
	{
		public ComponentName (Type type) { ClassName = type.FullName; }
		public string ClassName { get; private set; }
	}

	[Flags]
	public enum Bind { None = 0, AutoCreate = 1, DebugUnbind = 2, NotForeground = 4 }

	public interface IServiceConnection
	{
		void OnServiceConnected (ComponentName name, Android.OS.IBinder service);
		void OnServiceDisconnected (ComponentName name);
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive (Context context, Intent intent);
	}

	/// <summary>A receiver the app declares to the system (with its intent filters): made for each broadcast that matches.</summary>
	[AttributeUsage (AttributeTargets.Class)]
	public sealed class BroadcastReceiverAttribute : Attribute
	{
		/// <summary>The permission a sender must hold (the system's push service holds its own).</summary>
		public string Permission { get; set; }
	}

	/// <summary>What a pending intent hands out to be started by another.</summary>
	public class IntentSender : Java.Lang.Object
	{
		internal IntentSender (Intent intent) { Intent = intent; }
		internal Intent Intent { get; }
	}

	public class IntentFilter : Java.Lang.Object
	{
		readonly List<string> actions = new List<string> ();
		public IntentFilter (string action) { actions.Add (action); }
		public bool HasAction (string action) { return actions.Contains (action); }
	}

	/// <summary>
	/// The receivers registered by the app; a broadcast reaches those whose filter has its action, on
	/// the UI thread, and a new instance of each receiver the app declares ([BroadcastReceiver] in the
	/// application's assembly) with an [IntentFilter] naming the action.
	/// </summary>
	static class Broadcasts
	{
		static readonly List<(BroadcastReceiver receiver, IntentFilter filter, Context context)> registered = new List<(BroadcastReceiver, IntentFilter, Context)> ();

		internal static void Register (Context context, BroadcastReceiver receiver, IntentFilter filter) { lock (registered) registered.Add ((receiver, filter, context)); }
		internal static void Unregister (BroadcastReceiver receiver) { lock (registered) registered.RemoveAll (r => r.receiver == receiver); }

		internal static void Send (Intent intent)
		{
			(BroadcastReceiver receiver, IntentFilter filter, Context context)[] all;
			lock (registered)
				all = registered.ToArray ();
			foreach (var (receiver, filter, context) in all)
				if (filter.HasAction (intent.Action))
					new Android.OS.Handler ().Post (() => receiver.OnReceive (context, intent));
			var app = Android.App.Application.Context;
			if (app == null)
				return;
			foreach (var type in app.GetType ().Assembly.GetTypes ())
				if (typeof (BroadcastReceiver).IsAssignableFrom (type) && !type.IsAbstract && type.IsDefined (typeof (BroadcastReceiverAttribute), false)
					&& Array.Exists ((Android.App.IntentFilterAttribute[])type.GetCustomAttributes (typeof (Android.App.IntentFilterAttribute), false), f => Array.IndexOf (f.Actions, intent.Action) >= 0))
					new Android.OS.Handler ().Post (() => ((BroadcastReceiver)Activator.CreateInstance (type)).OnReceive (app, intent));
		}
	}
}

namespace Android.OS
{
	/// <summary>A service's binder: what OnBind hands to the connections.</summary>
	public class Binder : Java.Lang.Object, IBinder
	{
	}

	/// <summary>An interface a binder serves (a bound service's remote interface).</summary>
	public interface IInterface : Android.Runtime.IJavaObject
	{
	}

	[Flags]
	public enum WakeLockFlags { Partial = 1 }

	public class PowerManager : Java.Lang.Object
	{
		public static PowerManager FromContext (Android.Content.Context context)
		{
			return (PowerManager)context.GetSystemService (Android.Content.Context.PowerService);
		}

		public WakeLock NewWakeLock (WakeLockFlags flags, string tag)
		{
			return new WakeLock ();
		}

		public class WakeLock : Java.Lang.Object
		{
			public int HeldCount { get; private set; }
			public void Acquire () { HeldCount++; }
			public void Release () { HeldCount--; }
		}
	}
}

namespace Org.Json
{
	public class JSONObject : Java.Lang.Object
	{
		readonly System.Text.Json.JsonElement element;

		public JSONObject (string json) : this (System.Text.Json.JsonDocument.Parse (json).RootElement) { }

		JSONObject (System.Text.Json.JsonElement element) { this.element = element; }

		public JSONObject GetJSONObject (string name) { return new JSONObject (element.GetProperty (name)); }

		public string GetString (string name) { return element.GetProperty (name).ToString (); }

		/// <summary>The member's text, or "" when it is missing or null.</summary>
		public string OptString (string name)
		{
			return element.ValueKind == System.Text.Json.JsonValueKind.Object && element.TryGetProperty (name, out var v) && v.ValueKind != System.Text.Json.JsonValueKind.Null ? v.ToString () : "";
		}
	}
}
