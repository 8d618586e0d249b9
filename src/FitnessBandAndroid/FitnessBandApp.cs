/*
 * Sets up the Android process in OnCreate and tracks whether any activity is visible. OnCreate
 * wires crash reporting, handlers for unhandled and unobserved exceptions, logging and log
 * cleanup, the Vernacular string catalog, lifecycle callbacks, a one-shot sync alarm and
 * analytics, and it publishes the instance through _singleton. The started/stopped callbacks keep
 * a count of started activities. Its setter pushes the foreground state to SyncingLayer, and the
 * 0→1 and 1→0 changes notify the registered IForegroundListener objects. The first start also
 * renews the access token, and the last stop may queue a band disconnect.
 */
using System;
using Android.App;
using HockeyApp;
using bellalio;
using FitnessBandCore;
using Android.OS;
using Android.Util;
using Android.Content;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Net.Http;
using ZXing.Mobile;
using Newtonsoft.Json;
using ZXing;

namespace FitnessBandAndroid
{
	[Application]
	class FitnessBandApp : Application, Application.IActivityLifecycleCallbacks
	{
		/// <summary>
		/// Assigned in OnCreate, so GetInstance returns null until the Application has been
		/// created.
		/// </summary>
		public static FitnessBandApp _singleton;
		const string HOCKEYAPP_APPID = "YOUR_HOCKEYAPP_APP_ID";
		const string googleAnalyticsTrackingId = "YOUR_GA_TRACKING_ID"; 

		private DateTime _lastBleDisabledAlert; //keep track of last time we went into ble disabled alert scenario
		public DateTime lastBleDisabledAlert
		{
			get { return _lastBleDisabledAlert; }
			set { _lastBleDisabledAlert = value; }
		}

		//keeping track of GA timefill when entering foreground
		private DateTime _lastEnterForeground;
		public DateTime lastEnterForeground
		{
			get { return _lastEnterForeground; }
			set { _lastEnterForeground = value; }
		}

		private bool _shouldExit;
		public bool shouldExit
		{
			get { return _shouldExit; }
			set { _shouldExit = value; }
		}

		/// <summary>
		/// Xamarin.Android calls this handle constructor when the Java side creates the Application
		/// object.
		/// </summary>
		public FitnessBandApp(IntPtr handle, Android.Runtime.JniHandleOwnership transfer):base(handle, transfer)
		{
		}

		public static FitnessBandApp GetInstance()
		{
			return _singleton;
		}

		public override void OnCreate()
		{
			base.OnCreate();
			CrashManager.Initialize(this, HOCKEYAPP_APPID, new AutoCrashListener());
			_singleton = this;

			//Checking'if there is a significant difference between offsets (I am talking an offset that only has a difference in the whole digit).
			var now = DateTime.Now;
			// Two views of the local UTC offset are compared after truncation to whole hours. For
			// a +5:30 zone both give 5, so only a whole-hour mismatch is saved as an exception.
			var offsetA = TimeZoneInfo.Local.GetUtcOffset(now);
			var utcA = now.ToUniversalTime();
			var offsetB = now - utcA;
			if ((int)offsetB.TotalHours != (int)offsetA.TotalHours) 
			{
				ManagedExceptionHandler.SaveException(new Exception(string.Format("Something is terribly wrong with DateTime!! there is an offset discrepancy. The offset should be: {0} and it is actually: {1}", offsetA.TotalHours, offsetB.TotalHours)));
			}

			AppDomain.CurrentDomain.UnhandledException += (object sender, UnhandledExceptionEventArgs e) => {
					Logger.L("TrackAppCrashLogs", "UNHANDLED EXCEPTION THROWN.");
					Logger.L("TrackAppCrashLogs", "EXCEPTION MESSAGE: " + (e.ExceptionObject as Exception).Message);
					Logger.L("TrackAppCrashLogs", "EXCEPTION STACK TRACE: " + (e.ExceptionObject as Exception).StackTrace);
					ManagedExceptionHandler.SaveException(e.ExceptionObject);
			};

			// Catches exceptions from faulted tasks that nobody awaited or read; they are logged
			// and saved but not marked observed.
			TaskScheduler.UnobservedTaskException += (object sender, UnobservedTaskExceptionEventArgs e) => {
					Logger.L("TrackAppCrashLogs", "UNOBSERVED EXCEPTION THROWN.");
					Logger.L("TrackAppCrashLogs", "EXCEPTION MESSAGE: " + e.Exception.Message);
					Logger.L("TrackAppCrashLogs", "EXCEPTION STACK TRACE: " + e.Exception.StackTrace);
					ManagedExceptionHandler.SaveException(e.Exception);
			};

			LogController.InitLogging();
			// Not awaited: OnCreate carries on while old logs are cleaned up with force set to
			// false.
			CleanUpOldLogsAsync();

			// The catalog is installed here, before any activity runs, so views such as
			// DashboardActiveItem can look up strings through Vernacular.Catalog.
			Vernacular.Catalog.Implementation = new Vernacular.AndroidCatalog (Resources, typeof(Resource.String));
			// Registering this instance is what routes OnActivityStarted and OnActivityStopped
			// here to keep the refs count.
			RegisterActivityLifecycleCallbacks(this);
			SetUpBackgroundSyncs();
			InitializeGoogleAnalytics();
		}

		private void SetUpBackgroundSyncs()
		{
			Context c = this;

			// 30 × 60 × 1000 = 1,800,000 ms.
			long thirtyMinutesInMilliseconds = 30 * 60 * 1000;

			AlarmManager alarmManager = (AlarmManager) GetSystemService("alarm");
			Intent serviceIntent = new Intent (c, typeof(DataSyncService));
			// Cancelling a matching PendingIntent (same request code 9001 and intent) before Set
			// leaves a single pending alarm. It fires DataSyncService once, 30 minutes of elapsed
			// time after process start, and wakes the device if needed.
			PendingIntent servicePendingIntent = PendingIntent.GetService(c, 9001, serviceIntent, PendingIntentFlags.OneShot);
			alarmManager.Cancel (servicePendingIntent);
			alarmManager.Set (AlarmType.ElapsedRealtimeWakeup, SystemClock.ElapsedRealtime () + thirtyMinutesInMilliseconds, servicePendingIntent);
		}

		private void InitializeGoogleAnalytics()
		{
			Logger.L (Util.SCREEN_CONSTANTS.BASE_SCREEN, "InitializeGoogleAnalytics");
			GAUtil.androidContext = this;
			GAUtil.TrackingId = googleAnalyticsTrackingId;
			GAUtil.LogAppLaunch ();
		}

		/// <summary>
		/// Deletes the old logs. 
		/// </summary>
		private async void CleanUpOldLogsAsync() {
			await LogController.CleanUpOldLogsAsync (force: false);
		}

		public override void OnLowMemory()
		{
			base.OnLowMemory();
			Logger.L("Memory", "OnLowMemory");
		}

		public override void OnTrimMemory(TrimMemory level)
		{
			base.OnTrimMemory(level);
			Logger.L("Memory", "OnTrimMemory: " + level);
		}

		/// <summary>
		/// Count of started activities. The setter recomputes IsInForeground on every change, so
		/// each ++ or -- in the lifecycle callbacks updates SyncingLayer.
		/// </summary>
		private int _refs = 0;
		private int refs {
			get {return _refs; }
			set {
				_refs = value;
				FitnessBandCore.SyncingLayer.Instance.IsAppInForeground = IsInForeground();
			}
		}

		public bool IsInForeground()
		{
			return refs > 0;
		}

		public bool IsInBackground()
		{
			return refs == 0;
		}

		/// <summary>
		/// Listeners are called in the order they were added; an exception from one is logged and
		/// the rest are still called.
		/// </summary>
		List<IForegroundListener> listeners = new List<IForegroundListener>();
		public void addListener(IForegroundListener listener)
		{
			listeners.Add(listener);
		}

		public void removeListener(IForegroundListener listener)
		{
			listeners.Remove(listener);
		}

		public void OnActivityCreated(Activity activity, Android.OS.Bundle savedInstanceState)
		{
		}

		public void OnActivityDestroyed(Activity activity)
		{
		}

		public void OnActivityPaused(Activity activity)
		{
		}

		public void OnActivityResumed(Activity activity)
		{
		}

		public void OnActivitySaveInstanceState(Activity activity, Android.OS.Bundle outState)
		{
		}

		/// <summary>
		/// Only the change from 0 to 1 counts as entering the foreground. For example, A starts (1,
		/// foreground), B starts before A stops (2, "still foreground"), A stops (1).
		/// </summary>
		public void OnActivityStarted(Activity activity)
		{
			// if already started no need to do in or start again
			if (++refs == 1)
			{
				foreach (IForegroundListener listener in listeners)
				{
					try
					{
						listener.OnBecameForeground();
					}
					catch (Exception e)
					{
						Logger.L(Util.SCREEN_CONSTANTS.BASE_SCREEN, string.Format("Foreground Listener threw exception! {0}", e));
					}
				}
				this.lastEnterForeground = DateTime.Now;

				Logger.L(Util.SCREEN_CONSTANTS.BASE_SCREEN, "Entering foreground");
				Logger.L( "AppInitialization", "Renewing access token in OnBecameForeground");
				// On each foreground entry a token renewal is requested; band location is logged
				// to analytics only for an authenticated user.
				BusinessLayer.Instance.RenewAccessToken(null, true); 

				if (BusinessLayer.Instance.IsAuthenticated())
				{
					BusinessLayer.Instance.LogBandLocationToGA(false, "daily_update");
				}
			}
			else
			{
				Logger.L(Util.SCREEN_CONSTANTS.BASE_SCREEN, "Is still foreground");
				return;
			}
		}

		/// <summary>
		/// Android starts the next activity before stopping the previous one, so moving between
		/// screens never drops the count to 0; only the last visible activity stopping does.
		/// </summary>
		public void OnActivityStopped(Activity activity)
		{

			// subtract and check if we've already entered background and just don't know it
			if (--refs == 0)
			{
				// The band is queued for disconnect only when it does not hard-pair to the phone
				// and neither the calls nor the texts preference is on. This happens before
				// background listeners run.
				if (!(FitnessBandCore.FitnessBandService.DeviceHardPairsToPhone()
                      || UserPrefs.GetBool (PrefConsts.CALLS_ON_DEVICE)
					  || UserPrefs.GetBool (PrefConsts.TEXTS_ON_DEVICE))) {
					((FitnessBandConnector)BusinessLayer.Instance.FitnessBandConnection).QueueDisconnect();
				}

				foreach (IForegroundListener listener in listeners)
				{
					try
					{
						listener.OnBecameBackground();
					}
					catch (Exception e)
					{
						Logger.L(Util.SCREEN_CONSTANTS.BASE_SCREEN, string.Format("Background Listener threw exception! {0}", e));
					}
				}

				Logger.L(Util.SCREEN_CONSTANTS.BASE_SCREEN, "Entering background");
			}
			else
			{
				Logger.L(Util.SCREEN_CONSTANTS.BASE_SCREEN, "Is still foreground");
				return;
			}
		}

	}
}
