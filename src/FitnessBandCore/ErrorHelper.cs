using System;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Widget;
using Java.IO;
using Android.OS;
using bellalio;
using Vernacular;
using FitnessBandCore;


namespace FitnessBandCore
{
	public class ErrorHelper
	{
		public const String KEY_WHY_FAILED = "whyFailed";
		public const String KEY_ERROR_CODE = "errorCode";


		//100-199 = Unable to sync
		public const int CODE_BLUETOOTH_OFF = 100;
		public const int CODE_SCAN_SUCCESSFUL = 199;//this one isn't an error.  its just used for codes lower than 200 are errors

		//200-299 = Unable to Connect
		public const int CODE_DEVICE_SCAN_TIMED_OUT = 200;
		public const int CODE_CANT_CONNECT_TO_DEVICE_IN_LIST = 201; //with granular we know the reason this can happen
		public const int CODE_CANT_CONNECT_TO_KNOWN_DEVICE = 202; //with granular this can't happen, since the fetchDaily already tries to connect to a device and, on some calls, will automatically request a reconnection if none exist.  Also, should loop back around to Scan, which we have logging for.
		public const int CODE_NO_COMMAND_SERVICE_CHARACTERISTIC = 203; //With granular
		public const int CODE_NO_COMMAND_SERVICE_RETRY_SUCCEEDED = 204; //with Granularity this means there was no command service characteristic and then we looped back and got one.  This will be better than before because the retry will be faster.
		public const int CODE_NO_RESPONSE_TO_LINK_COMMAND = 205; // with granular fetchDaily will receive a successful connection, send a link command and get no response.  Therefore the next operation fails (setting time, or fetching daily, etc) and will be an no connection error code (202).
		public const int CODE_THREE_SUCCESSIVE_TIMEOUTS = 206;  //with granularity, this will only happen if there is a hidden device, connect keeps timing out, but there is a device in the scan results list as a potential reconnection.  Old sync would timeout and then get stuck trying to reconnect to that device because the mac addresses matched.
		//300-399 = Unable to send all daily data to server
		public const int CODE_LINK_FAIL = 300; //granyularity-enabled this won't happen, since fetching daily is no longer dependent on linking
		public const int CODE_399 = 399; //again not an error, used to split off error ranges
		//400-499 = Could not fetch all daily data from device
		public const int CODE_NO_DAILY_DATA_AKA_TIMEOUTS = 400;  //No daily data was sent by the device, settings will still try to set.  Haven't seen this happen without also seeing a 203, but since granular doesn't have a 203 for this now.
		public const int CODE_MISSING_TODAYS_HOURLIES = 401; //despite giving the device 500ms after sending the hourly data, some hourlies are still missing.  hourlies are still sent to server
		public const int CODE_BAD_RUN_DATA = 402;
		public const int CODE_BAD_SLEEP_DATA = 403;
		public const int CODE_INVALID_DAILY = 404; //fetch daily summary timeout, but daily marked invalid
		public const int CODE_INVALID_DAILY_RETRY_SUCCEEDED = 405;//fetch daily historical (activity) timeout and retried, but invalid daily was still present.  this is ignored by sync
		//500-599- Device fails data validation
		public const int CODE_DEVICE_SPAMMING_PACKETS = 500;//8000-12000 characters received with no newline in buffer, assumed to be a download loop-gone-bad
		public const int CODE_CALORIES_CHANGED = 501;  //this was implemented so we could determine if crashing the device with commands while downloading caused corrupt data.  Apparenlty it doesn't.
		public const int CODE_DAILY_SUM_NOT_EQUAL_TOTAL = 502; //for runs this means no hourlies were downloaded at all
		public const int CODE_DAILY_PACKET_MISSING = 503; //usually indicates an invalid daily summary
		public const int CODE_DUPLICATE_PACKET_ON_DAILY = 504;//this was supposed to fix our corrupt data problem. so far it fixes 'em.
		public const int CODE_HOURLY_INDEX_MISSING = 505;//Happens a lot on older devices, and is caused by the device not saving data for empty hour segements.  The server will interpolate data for the segment using the calories, steps, protein, and total time fields.
		public const int CODE_DAILY_MISSING_DATE = 506; // not sure when this occurs.  Possibly when the response to command invalid
		public const int CODE_SETTINGS_NOT_STICKING = 507; //we set something to the device via syncDevice, device disconnects (probably due to bug in device itself), reconnect to the device and the setting isn't stuck.
		public const int CODE_VIBRATION_SETTING_NOT_STICKING = 508;//same as 507, but specificially speaks of vibration setting
		//600-
		public const int CODE_STUCK_RETRYING_HERD = 601;  //encountered "timeout" after 31 seconds on 6 consecutive daily downloads.  Just stop trying.  No program is supposed to take that long to sync, no need for timeout to be longer.
		public static String ErrorStr(int errorCode)
		{
			if (!SyncingLayer.Instance.IsAppInForeground)
			{
				errorCode += 1000;
			}
			if (ErrorHelper.IsErrorActError())
			{
				errorCode += 50;
			}
			return Catalog.GetString("Error Code") + ": " + errorCode;

		}
		public static void LogError(int errorCode)
		{
			BandCommunicationAnalytics.LogSyncFailed(errorCode);
			if (!SyncingLayer.Instance.IsAppInForeground)
			{
				errorCode += 1000;
			}
			if (ErrorHelper.IsErrorActError())
			{
				errorCode += 50;
			}
			String phoneModelDeviceName = global::Android.OS.Build.Model;
			String osVersion = global::Android.OS.Build.VERSION.Release;
		
            GAUtil.LogErrorCode(errorCode, "(Device: " + phoneModelDeviceName + " OS: " + osVersion + ")");
            Logger.L("FitnessBandService", "ERROR CODE logged: " + errorCode + "(Device: " + phoneModelDeviceName + " OS: " + osVersion + ")");
		}
		public static Boolean IsErrorActError()
		{
			return "act".Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE));
		}
	}
}
