// The screens' side of the app (002) through the Android stand-in, as the program joins it.
using Android.Content;
using FitnessBandAndroid;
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

	}
}
