// Stand-in for Android.Net's ConnectivityManager: the active network is this machine's, connected
// when it has a network interface up.
namespace Android.Net
{
	public class NetworkInfo : Java.Lang.Object
	{
		public bool IsConnected { get { return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable (); } }
	}

	public class ConnectivityManager : Java.Lang.Object
	{
		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Register ()
		{
			Android.Content.SystemServices.Makers [Android.Content.Context.ConnectivityService] = () => new ConnectivityManager ();
		}

		public NetworkInfo ActiveNetworkInfo { get { return new NetworkInfo (); } }
	}
}
