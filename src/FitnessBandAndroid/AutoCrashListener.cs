using HockeyApp;

namespace FitnessBandAndroid
{
	// HockeyApp crash listener of the app: crash reports found at start are sent on their own,
	// without asking the user.
	public class AutoCrashListener : CrashManagerListener
	{
		public override bool ShouldAutoUploadCrashes()
		{
			return true;
		}
	}
}
