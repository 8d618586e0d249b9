// Stand-in for Android's services and their kin: Service / IntentService (StartService makes the
// service named by the intent; an IntentService handles each intent on a worker thread),
// BroadcastReceiver, PendingIntent, NotificationManager (keeps what was posted), PowerManager wake
// locks (counted, nothing more) and org.json's JSONObject (over System.Text.Json).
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

	public abstract class Service : ContextWrapper
	{
		static readonly Dictionary<Type, Service> running = new Dictionary<Type, Service> ();

		public static ComponentName Start (Intent intent)
		{
			Service service;
			bool created = false;
			lock (running) {
				if (!running.TryGetValue (intent.Component, out service)) {
					running [intent.Component] = service = (Service)Activator.CreateInstance (intent.Component);
					created = true;
				}
			}
			if (created) {
				service.OnCreate ();
			}
			service.OnStartCommand (intent, 0, 0);
			return new ComponentName (intent.Component);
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
		public virtual StartCommandResult OnStartCommand (Intent intent, int flags, int startId) { return StartCommandResult.Sticky; }
		public virtual void OnDestroy () { }
		public void StopSelf () { Stop (GetType ()); }
	}

	public enum StartCommandResult { NotSticky = 2, Sticky = 1, RedeliverIntent = 3 }

	public abstract class IntentService : Service
	{
		public override StartCommandResult OnStartCommand (Intent intent, int flags, int startId)
		{
			new Thread (() => OnHandleIntent (intent)).Start ();
			return StartCommandResult.NotSticky;
		}

		protected abstract void OnHandleIntent (Intent intent);
	}

	public partial class PendingIntent : Java.Lang.Object
	{
		public Intent Intent { get; private set; }

		public static PendingIntent GetActivity (Context context, int requestCode, Intent intent, int flags)
		{
			return new PendingIntent { Intent = intent };
		}
	}

	public class Notification : Java.Lang.Object
	{
		public string Title;
		public string Text;
		public PendingIntent ContentIntent;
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

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive (Context context, Intent intent);
	}
}

namespace Android.OS
{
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
	}
}
