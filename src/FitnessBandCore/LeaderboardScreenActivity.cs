/*
 * An activity, locked to portrait, that hosts the LeaderboardScreen fragment. The keyboard starts
 * hidden, and orientation and screen-size changes are handled without recreating the activity.
 * SetupView installs the fragment as the main content.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using FitnessBandAndroid;

namespace FitnessBandCore
{
    [Activity(Label = "LeaderboardScreenActivity", Theme="@style/WhiteDesignCustomTheme", WindowSoftInputMode=SoftInput.StateHidden, ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = (Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize))]
    public class LeaderboardScreenActivity : FitnessBandActivityWithDrawers, NavigationDrawerActivity
    {	
		public LeaderboardScreenActivity ()
		{
		}
        protected override void SetupView (Bundle savedInstanceState)
        {
			SetMainFragment ((Android.Support.V4.App.Fragment) new LeaderboardScreen (), false, true);
		}
	}
}
