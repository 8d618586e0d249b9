// Stand-in for the HockeyApp SDK's CrashManager and ManagedExceptionHandler (net.hockeyapp.android).
// No crash-report service is rebuilt: saved exceptions wait as files in the app's private folder
// (crashes/), and Execute hands them to the listener's callbacks, found by the Java names the
// binding registers them under (the SDK calls them through JNI). An auto-uploading listener has its
// reports "sent" into crashes/sent/ with the listener's user, contact and description.
using System;
using System.IO;
using System.Reflection;
using Android.Runtime;

namespace HockeyApp
{
	public class CrashManager
	{
		static string appIdentifier;

		internal static string Folder { get { return Path.Combine (global::Android.Content.Context.DataDirectory, "crashes"); } }

		public static void Initialize (global::Android.Content.Context context, string appId, Java.Lang.Object listener)
		{
			appIdentifier = appId;
		}

		public static void Execute (global::Android.Content.Context context, Java.Lang.Object listener)
		{
			var reports = Directory.Exists (Folder) ? Directory.GetFiles (Folder, "*.stacktrace") : new string [0];
			if (reports.Length == 0)
				return;
			Call (listener, "onNewCrashesFound");
			if (!(bool)Call (listener, "shouldAutoUploadCrashes")) {
				// The SDK would ask the user now; the stand-in has no dialog, so the reports wait.
				Call (listener, "onCrashesNotSent");
				return;
			}
			var sent = Directory.CreateDirectory (Path.Combine (Folder, "sent")).FullName;
			foreach (var report in reports) {
				var header = "App: " + appIdentifier + "\nUser: " + Call (listener, "getUserID") + "\nContact: " + Call (listener, "getContact") + "\n";
				if ((bool)Call (listener, "includeDeviceData"))
					header += "Package: " + context.PackageName + "\nAndroid: " + global::Android.OS.Build.VERSION.Release + "\nModel: " + global::Android.OS.Build.Model + "\n";
				File.WriteAllText (Path.Combine (sent, Path.GetFileName (report)), header + File.ReadAllText (report) + "\n" + Call (listener, "getDescription"));
				File.Delete (report);
			}
			Call (listener, "onCrashesSent");
		}

		// Calls the listener member that the binding registers under this Java name.
		static object Call (Java.Lang.Object listener, string javaName)
		{
			foreach (var method in listener.GetType ().GetMethods ())
				if (method.GetCustomAttribute<RegisterAttribute> ()?.Name == javaName)
					return method.Invoke (listener, null);
			return null;
		}
	}

	public static class ManagedExceptionHandler
	{
		/// <summary>Keeps the exception as a crash report for the next CrashManager.Execute.</summary>
		public static void SaveException (object exception)
		{
			Directory.CreateDirectory (CrashManager.Folder);
			File.WriteAllText (Path.Combine (CrashManager.Folder, Guid.NewGuid () + ".stacktrace"), "Date: " + DateTime.Now.ToString ("o") + "\n\n" + exception);
		}
	}
}

namespace HockeyApp.Android
{
	/// <summary>The same CrashManager, under the namespace that newer SDKs use.</summary>
	public class CrashManager : global::HockeyApp.CrashManager
	{
	}
}
