// The screens' side of the app (002) through the Android stand-in, as the program joins it.
using System;
using Android.Content;
using bellalio;
using FitnessBandAndroid;
using FitnessBandCore;
using Xunit;

namespace FitnessBand.Tests
{
	public class ScreenTests
	{
		/// <summary>The 30-minute background sync: DataSyncService, started as its alarm starts it, syncs the signed-in user's band.</summary>
		[Fact]
		public void TheBackgroundSyncServiceSyncsTheSignedInUsersBand ()
		{
			new BandSyncTests ().SignedInWithSavedBand ();
			var context = Android.App.Application.Context;
			BandSyncTests.WaitFor ("FINISHED_WEB_SYNC", () => BandSyncTests.WaitFor ("FINISHED_SYNC", () => context.StartService (new Intent (context, typeof (DataSyncService)))));
		}

		/// <summary>The dashboard a signed-in start lands on totals today's steps from the database against the steps goal.</summary>
		[Fact]
		public void TheDashboardTotalsTodaysStepsFromTheDatabase ()
		{
			TestApp.Init ();
			var layer = SyncingLayer.Instance;
			layer.Logout ();
			layer.UserSession.AccessToken = "token";
			layer.UserSession.UserId = "dashboard-user";
			layer.UserSession.User = new UserDetailsResponse.User { UserId = "dashboard-user", fitnessBand = new UserDetailsResponse.Fitnessband () };
			layer.FitnessBandDataManager.SaveUser (layer.UserSession.User);
			try {
				layer.DailyDataReceived (DataLayerTests.BandDay (DateTime.Today, 200, 150, 90), true);    // 5076 steps
				string percent = (int)Math.Round (5076f / layer.GetDeviceGoals ().Steps * 100) + "%";

				var screen = StartTests.WaitForScreen (StartTests.Launch (TestApp.Server.Url), "#dashboard_screen_progress_bar_steps");
				Assert.Contains ("\"Steps\"\n", screen);
				Assert.Contains ("#dashboardItemProgressPercent \"" + percent + "\"", screen.Substring (screen.IndexOf ("\"Steps\"")));
			} finally {
				layer.Logout ();
			}
		}
	}
}
