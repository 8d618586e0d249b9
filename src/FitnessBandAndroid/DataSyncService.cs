// The background sync: FitnessBandApp sets an alarm that starts this service 30 minutes out; it
// loads the signed-in user if the app has none yet and runs the band sync the app runs.
using Android.App;
using Android.Content;
using bellalio;
using FitnessBandCore;

namespace FitnessBandAndroid
{
	[Service]
	public class DataSyncService : IntentService
	{
		protected override void OnHandleIntent(Intent intent)
		{
			var layer = SyncingLayer.Instance;
			if (layer.UserSession.User == null)
				new BackgroundApplicationModel().setupUser(screen => { });

			if (layer.UserSession.User == null || !layer.IsAuthenticated())
			{
				Logger.L("SyncingLayer", "DataSyncService: no signed-in user, no background sync");
				return;
			}
			Logger.L("SyncingLayer", "DataSyncService: background sync");
			layer.SyncDeviceData();
		}
	}
}
