// Stand-in for Android.Accounts (the device's accounts). The app only names the namespace
// (StatsScreen); nothing in it is called, so it holds just its entry point, with no accounts.
namespace Android.Accounts
{
	public class AccountManager : Java.Lang.Object
	{
		public const string KeyAccountName = "authAccount";
	}
}
