/*
 * Saves an exception as the crash handler does, runs the crash manager with the app's
 * auto-uploading listener, then checks that the stacktrace left the crashes folder for its sent
 * subfolder.
 */
using System;
using System.IO;
using FitnessBandAndroid;
using HockeyApp;
using Xunit;

namespace FitnessBand.Tests
{
	public class CrashReportTests
	{
		[Fact]
		public void ASavedCrashIsSentAtTheNextStartByTheAppsAutoUploadingListener ()
		{
			TestApp.Init ();
			var folder = Path.Combine (Android.Content.Context.DataDirectory, "crashes");
			ManagedExceptionHandler.SaveException (new InvalidOperationException ("band sync crashed"));

			// Falls back to a new Application when no application context is set yet.
			CrashManager.Execute (Android.App.Application.Context ?? new Android.App.Application (), new AutoCrashListener ());

			Assert.Empty (Directory.GetFiles (folder, "*.stacktrace"));
			var sent = Assert.Single (Directory.GetFiles (Path.Combine (folder, "sent")));
			Assert.Contains ("band sync crashed", File.ReadAllText (sent));
		}
	}
}
