// The service that keeps the band reachable while calls and texts are shown on it. The Advanced
// settings screen starts it when the user turns "calls and texts on the band" on (and stops it when
// turned off); DeviceSettingsScreen stops it when the band is forgotten. While it runs it listens to
// the phone's Bluetooth state (BTStateReceiver, which sends "BLUETOOTH_TURNED_ON"), asks the user to
// turn Bluetooth on when it is off, and connects to the saved band once Bluetooth is on.
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using bellalio;
using FitnessBandCore;

namespace FitnessBandAndroid
{
	[Service]
	public class FitnessBandBluetoothActivationService : Service
	{
		BTStateReceiver bluetoothStateReceiver;

		public override void OnCreate ()
		{
			base.OnCreate ();

			bluetoothStateReceiver = new BTStateReceiver ();
			RegisterReceiver (bluetoothStateReceiver, new IntentFilter ("android.bluetooth.adapter.action.STATE_CHANGED"));
			MessageManager.AddListener (this, (obj) => ConnectToBand (), "BLUETOOTH_TURNED_ON");
		}

		public override StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId)
		{
			var adapter = BluetoothAdapter.DefaultAdapter;
			if (adapter != null && adapter.State != State.On) {
				Logger.L ("FitnessBandBluetoothActivationService", "Bluetooth is off, asking the user to turn it on");
				var enableIntent = new Intent ("android.bluetooth.adapter.action.REQUEST_ENABLE");
				enableIntent.AddFlags (ActivityFlags.NewTask);
				StartActivity (enableIntent);
			} else {
				ConnectToBand ();
			}

			return StartCommandResult.Sticky;
		}

		void ConnectToBand ()
		{
			var businessLayer = BusinessLayer.Instance;
			if (!businessLayer.IsFitnessBandConnected () && !businessLayer.FitnessBandConnection.IsConnecting ()) {
				Logger.L ("FitnessBandBluetoothActivationService", "Connecting to the band for calls and texts");
				businessLayer.AutoConnectFitnessBand (null);
			}
		}

		public override void OnDestroy ()
		{
			MessageManager.RemoveListener (this, "BLUETOOTH_TURNED_ON");
			if (bluetoothStateReceiver != null) {
				UnregisterReceiver (bluetoothStateReceiver);
				bluetoothStateReceiver = null;
			}

			base.OnDestroy ();
		}

		public override IBinder OnBind (Intent intent)
		{
			return null;
		}
	}
}
