// Stand-in for Android's AlarmManager and the PendingIntent that starts a service or an activity: an
// alarm is kept (the host and tests read Alarms) and, when its time comes, sends its intent; Later
// lets time pass for the alarms (those due within it go off now).
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;

namespace Android.App
{
	[Flags]
	public enum PendingIntentFlags { OneShot = 0x40000000, NoCreate = 0x20000000, CancelCurrent = 0x10000000, UpdateCurrent = 0x8000000 }

	public enum AlarmType { RtcWakeup = 0, Rtc = 1, ElapsedRealtimeWakeup = 2, ElapsedRealtime = 3 }

	public partial class PendingIntent
	{
		Context context;
		int requestCode;

		public static PendingIntent GetService (Context context, int requestCode, Intent intent, PendingIntentFlags flags)
		{
			return new PendingIntent { Intent = intent, context = context, requestCode = requestCode };
		}

		/// <summary>Starts what the intent names: an activity (a notification's) or a service (an alarm's).</summary>
		public void Send ()
		{
			if (Intent.Component != null && typeof (Activity).IsAssignableFrom (Intent.Component))
				context.StartActivity (Intent);
			else
				context.StartService (Intent);
		}

		/// <summary>Two pending intents are the same when they name the same component with the same request code.</summary>
		internal bool Matches (PendingIntent other) { return other != null && other.requestCode == requestCode && other.Intent?.Component == Intent?.Component; }
	}

	public class AlarmManager : Java.Lang.Object
	{
		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Register ()
		{
			SystemServices.Makers [Context.AlarmService] = () => new AlarmManager ();
		}

		readonly List<(PendingIntent operation, long triggerAtMillis, Timer timer, DateTime due)> alarms = new List<(PendingIntent, long, Timer, DateTime)> ();

		/// <summary>The alarms set and not yet gone off: when (elapsed-realtime millis) and what.</summary>
		public IList<(PendingIntent operation, long triggerAtMillis)> Alarms {
			get { lock (alarms) return alarms.ConvertAll (a => (a.operation, a.triggerAtMillis)); }
		}

		public void Set (AlarmType type, long triggerAtMillis, PendingIntent operation)
		{
			Cancel (operation);
			var now = type == AlarmType.Rtc || type == AlarmType.RtcWakeup ? DateTimeOffset.UtcNow.ToUnixTimeMilliseconds () : Android.OS.SystemClock.ElapsedRealtime ();
			Timer timer = null;
			timer = new Timer (_ => {
				lock (alarms)
					alarms.RemoveAll (a => a.timer == timer);
				operation.Send ();
			}, null, Timeout.Infinite, Timeout.Infinite);
			lock (alarms)
				alarms.Add ((operation, triggerAtMillis, timer, DateTime.UtcNow.AddMilliseconds (Math.Max (0, triggerAtMillis - now))));
			timer.Change (Math.Max (0, triggerAtMillis - now), Timeout.Infinite);
		}

		/// <summary>Lets that much time pass for the alarms: those due within it go off now.</summary>
		public void Later (TimeSpan time)
		{
			lock (alarms)
				foreach (var a in alarms.FindAll (a => a.due <= DateTime.UtcNow + time))
					a.timer.Change (0, Timeout.Infinite);
		}

		public void Cancel (PendingIntent operation)
		{
			lock (alarms) {
				foreach (var a in alarms.FindAll (a => a.operation.Matches (operation)))
					a.timer.Dispose ();
				alarms.RemoveAll (a => a.operation.Matches (operation));
			}
		}
	}
}

namespace Android.OS
{
	public static class SystemClock
	{
		static readonly System.Diagnostics.Stopwatch sinceBoot = System.Diagnostics.Stopwatch.StartNew ();
		public static long ElapsedRealtime () { return sinceBoot.ElapsedMilliseconds; }
	}
}
