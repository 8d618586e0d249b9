/*
 * Opens the Track app. OpenTrack launches the TrackName package, falls back to TrackNameInhouse,
 * and if neither can be launched, sends the user to the store page for TrackName. CanOpenTrack
 * reports whether either package is installed, using package lookups that log and return false
 * when a package is missing.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Content.PM;

using bellalio;



namespace FitnessBandCore
{
	public static class TrackUtils
	{
        #region strings to catch on Track
		public static readonly string TrackName = "com.ifit.fitnessband";
		public static readonly string TrackNameInhouse = "com.ifit.fitnessband.inhouse";
		/// <summary>
		/// Prefix for a market: URI, which needs an installed store app to handle it.
		/// </summary>
		private static readonly string TrackGooglePlay = "market://details?id=";
		/// <summary>
		/// Web URL used when no activity handles the market: URI.
		/// </summary>
		private static readonly string TrackGooglePlayBrowser = "https://play.google.com/store/apps/details?id=";
        #endregion

	    public static bool CanOpenTrack ()
	    {
    		// Checks the in-house package first; true if either package is installed.
    		return CanOpenTrackInhouse () || CanOpenTrackApp ();
	    }
		
	    public static void OpenTrack ()
	    {
            if (OpenApplicationWithPackageName(TrackName))
            {
                return;
            }
            else
            {
                if (OpenApplicationWithPackageName(TrackNameInhouse))
                {
                    return;
                }
            }

			try 
			{
				// When no app handles the market scheme, StartActivity throws
				// ActivityNotFoundException and the browser URL is tried instead.
				OpenGooglePlayStoreWithUrl(TrackGooglePlay);
			}
			catch(ActivityNotFoundException)
			{
				OpenGooglePlayStoreWithUrl(TrackGooglePlayBrowser);
			}
	    }
		
		/// <summary>
		/// Attempts to open the google play store with the given market url + name param
		/// </summary>
		/// <param name="url">The market url to use</param>
		private static void OpenGooglePlayStoreWithUrl(string url)
		{
			// Both prefixes end in "id=", so appending the package name gives a complete store
			// link, always for TrackName whatever the prefix.
			var uri = Android.Net.Uri.Parse(url + TrackName);
			var intent = new Intent(Intent.ActionView, uri);
			// Needed because the activity is started from the application context, not from an
			// activity.
			intent.AddFlags(ActivityFlags.NewTask);
			global::Android.App.Application.Context.StartActivity(intent);
		}
		
		/// <summary>
		/// Attempts to open the given package name
		/// </summary>
		/// <param name="packageName">The package name to open</param>
		private static bool OpenApplicationWithPackageName (string packageName)
		{
			var pm = Android.App.Application.Context.PackageManager;
			try 
			{
				var appIntent = pm.GetLaunchIntentForPackage (packageName);
				// A null launch intent means the package is not installed or has no launcher
				// activity, so the caller moves on to its next fallback.
				if(appIntent == null)
				{
					return false;
				}
				appIntent.AddCategory (Intent.CategoryLauncher);
				Application.Context.StartActivity (appIntent);
				return true;
			}
			catch (PackageManager.NameNotFoundException)
			{
                Logger.L("UILogs", String.Format("Could not open application: {0}", packageName));
				return false;
			}
		}
        public static bool CanOpenTrackInhouse()
        {
            var pm = global::Android.App.Application.Context.PackageManager;
            try
            {
                // Flags of 0 request only basic package info; the call serves as an installed
                // check, throwing NameNotFoundException when the package is absent.
                pm.GetPackageInfo(TrackNameInhouse, (PackageInfoFlags)0);
                return true;
            }
            catch (global::Android.Content.PM.PackageManager.NameNotFoundException ex)
            {
                Logger.L("UILogs", "Cannot find Track Inhouse App.");
                return false;
            }
        }
        public static bool CanOpenTrackApp()
        {
         var pm = global::Android.App.Application.Context.PackageManager;
            try
            {
                // Same installed check as CanOpenTrackInhouse, for the regular package.
                pm.GetPackageInfo(TrackName, (PackageInfoFlags)0);
                return true;
            }
            catch (global::Android.Content.PM.PackageManager.NameNotFoundException ex)
            {
                Logger.L("UILogs", "Cannot find Track App.");
                return false;
            }
        }
    }
}
